/*
 * A WinForms palette that lays a grid of square cells over the control and keeps cell colors in a
 * hashtable keyed by cell index. It paints each cell with a bevel, fills the cells that hold a
 * color, and outlines the hovered cell. Mouse moves track the hovered cell and repaint only when
 * it changes. A click passes that cell's color to the attached IColoring host, and key presses
 * store the host's active color in that cell or remove the cell's color. Clicks and stores do
 * nothing until coloringHosting is set.
 */
namespace Lanviro.Coloring.Controls
{
    using System;
    using System.Drawing;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;

    public class ColorPaletteControl : UserControl
    {
        #region class member
        /// <summary>
        /// Only whole cells count, because both factors use integer division; at the default 128x50
        /// size this is 8 * 3 = 24.
        /// </summary>
        public int MaxGrids
        {
            get
            {
                return GridsPerRow * Rows;
            }
        }
        public int GridsPerRow
        {
            get
            {
                return this.Width / PaletteGridSize;
            }
        }
        public int Rows
        {
            get
            {
                return this.Height / PaletteGridSize;
            }
        }
        /// <summary>
        /// Keys are boxed ints. The array is filled from its end backwards in the hashtable's
        /// enumeration order, so element order does not follow cell indices.
        /// </summary>
        public Color[] GetPaletteArray()
        {
            IEnumerator enumerator = PaletteHT.Keys.GetEnumerator();
            Color[]		myColorArray = new Color[PaletteHT.Count];
            int			index = 0;
            while ( enumerator.MoveNext() )
            {
                myColorArray[PaletteHT.Count - index-1] = (Color)PaletteHT[(Int32)enumerator.Current];
                index ++;
            }

            return myColorArray;
        }
        #endregion

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Receives picked colors and supplies the color to store; while null, clicks and the store
		/// keys have no effect.
		/// </summary>
		public IColoring	coloringHosting;
        #region class member
        /// <summary>
        /// Cell side length in pixels, including the one-pixel bevel on each side.
        /// </summary>
        public int		PaletteGridSize = 15;
        
        /// <summary>
        /// Index of the hovered or last clicked cell, counted row by row from the top-left corner.
        /// </summary>
        public int		currentGridNumber;
        /// <summary>
        /// Maps a cell index (int) to a Color; an index with no key is an empty cell.
        /// </summary>
        public Hashtable PaletteHT = new Hashtable();
        #endregion
        public ColorPaletteControl()
		{
			InitializeComponent();

            // Double Buffer Settings:
            SetStyle( 
                ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint | 
                ControlStyles.DoubleBuffer
                , true );

            // Init Palette:
            DefaultPaletteGen();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if(components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			//
			// ColorPaletteControl
			//
			this.Name = "ColorPaletteControl";
			this.Size = new System.Drawing.Size(128, 50);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ColorPaletteControl_KeyPress);
			this.Click += new System.EventHandler(this.ColorPaletteControl_Click);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ColorPaletteControl_MouseMove);
		}
        /// <summary>
        /// Runs in the constructor at the 128x50 size, so MaxGrids is 24 and 24 / 5 gives 4 random
        /// colors at indices 0 to 3. random.Next(255) returns 0 to 254 for each channel. Add throws
        /// on an existing key, so calling this again without clearing PaletteHT fails at index 0.
        /// </summary>
        public void DefaultPaletteGen()
        {
            Random random = new Random();
            
            for ( int i = 0; i < this.MaxGrids/5; i ++ )
            {
                // Fill Random Colors
                PaletteHT.Add( i , Color.FromArgb ( random.Next( 255 ), random.Next( 255 ), random.Next( 255 ) ) );
            }
        }

        #region Scan Codes
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint (e);
            DoubleBufferPaint( e.Graphics );
        }
        /// <summary>
        /// Each cell gets black top and left edges and white right and bottom edges. The fill is
        /// inset by one pixel on each side, so it covers PaletteGridSize - 2 pixels and leaves the
        /// edges visible.
        /// </summary>
        public void DoubleBufferPaint( Graphics g )
        {
            // painting table grids
            
            for ( int i = 0; i < this.Rows; i ++ )
                for ( int j = 0; j < this.GridsPerRow; j ++ )
                {
                    g.DrawLine( Pens.Black, 
                        new Point ( j * PaletteGridSize, i * PaletteGridSize ), 
                        new Point ( ( j + 1 ) * PaletteGridSize - 1, i * PaletteGridSize ) );
                    g.DrawLine( Pens.Black, 
                        new Point ( j * PaletteGridSize, i * PaletteGridSize ), 
                        new Point ( j * PaletteGridSize, ( i + 1 ) * PaletteGridSize - 1 ) );
                    g.DrawLine( Pens.White, 
                        new Point ( ( j + 1 ) * PaletteGridSize - 1, ( i + 1 ) * PaletteGridSize - 1 ), 
                        new Point ( ( j + 1 ) * PaletteGridSize - 1, i * PaletteGridSize ) );
                    g.DrawLine( Pens.White, 
                        new Point ( ( j + 1 ) * PaletteGridSize - 1, ( i + 1 ) * PaletteGridSize - 1 ), 
                        new Point ( j * PaletteGridSize, ( i + 1 ) * PaletteGridSize - 1 ) );
                    // Filling Colors...
                    if ( PaletteHT.ContainsKey( i * GridsPerRow + j ) )
                    {
                        using ( SolidBrush myBrush = new SolidBrush ( (Color)PaletteHT[i * GridsPerRow + j] ) )
                        g.FillRectangle( 
                            myBrush , 
                            j * PaletteGridSize + 1, i * PaletteGridSize + 1, PaletteGridSize - 2, PaletteGridSize - 2 );
                    }
                    
                }
            

            // Painting hot grid:
            if ( GridsPerRow >= 1 )
            {
                int r = this.currentGridNumber / GridsPerRow;
                int c = this.currentGridNumber % GridsPerRow;
                if ( PaletteHT.ContainsKey( currentGridNumber ) )
                {
                    Color myColor = (Color)PaletteHT[currentGridNumber];
                    Pen myPen = new Pen ( myColor );
                    g.DrawLine( myPen, 
                        new Point ( c * PaletteGridSize, r * PaletteGridSize ), 
                        new Point ( ( c + 1 ) * PaletteGridSize - 1, r * PaletteGridSize ) );
                    g.DrawLine( myPen, 
                        new Point ( c * PaletteGridSize, r * PaletteGridSize ), 
                        new Point ( c * PaletteGridSize, ( r + 1 ) * PaletteGridSize - 1 ) );
                    g.DrawLine( myPen, 
                        new Point ( ( c + 1 ) * PaletteGridSize - 1, ( r + 1 ) * PaletteGridSize - 1 ), 
                        new Point ( ( c + 1 ) * PaletteGridSize - 1, r * PaletteGridSize ) );
                    g.DrawLine( myPen, 
                        new Point ( ( c + 1 ) * PaletteGridSize - 1, ( r + 1 ) * PaletteGridSize - 1 ), 
                        new Point ( c * PaletteGridSize, ( r + 1 ) * PaletteGridSize - 1 ) );
                    myPen.Dispose();
                }
            }
        }

        /// <summary>
        /// Integer division snaps the point to a cell. Example: point (40, 20) with 15-pixel cells
        /// and 8 per row gives row 1, column 2, so index 10. The partial strip at the right edge
        /// counts as the row's last cell.
        /// </summary>
        public int GetCurrentPointGridNumber(Point p)
        {
            return p.Y / PaletteGridSize * GridsPerRow + Math.Min( p.X / PaletteGridSize, GridsPerRow - 1 );
        }
        /// <summary>
        /// Returns Color.Empty for a cell with no entry, and callers test IsEmpty to tell it apart.
        /// </summary>
        public Color GetCurrentPointColor(Point p)
        {
            if ( PaletteHT.ContainsKey( GetCurrentPointGridNumber( p ) ) )
            {
                return (Color)PaletteHT[GetCurrentPointGridNumber( p )];
            }
            return System.Drawing.Color.Empty;
        }
        #endregion
		private void ColorPaletteControl_Click(object sender, System.EventArgs e)
		{
            if ( coloringHosting != null )
            {
                // The cursor position comes from User32 because a plain Click carries no
                // coordinates.
                Point p = User32.getCursorPosToClient();
                Color curColor = GetCurrentPointColor( p );
                if ( !curColor.IsEmpty )
                {
                    coloringHosting.SetActiveColor ( curColor, true );
                }
                // The hovered index is updated even when the cell is empty. No repaint is
                // requested here.
                this.currentGridNumber = GetCurrentPointGridNumber( p );
                
            }
		}

		private void ColorPaletteControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
            // Takes focus so that the key presses handled below reach this control while the
            // pointer is over it.
            this.Focus();

            // For Painting, So I update the current grid...
            int oldNumber = currentGridNumber;
            Point p = User32.getCursorPosToClient();
            this.currentGridNumber = GetCurrentPointGridNumber( p );
            // Repaints only when the pointer crosses into another cell, not on every pixel of
            // movement.
            if ( oldNumber != currentGridNumber )
            {
                this.Invalidate();
            }
		}

		private void ColorPaletteControl_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            // Matching is case-sensitive, so 'A' and 'D' do nothing.
            switch ( e.KeyChar )
            {
                case '_': case 'a':
                    // Add the current grid.
                    if ( coloringHosting != null )
                    {
                        // The indexer adds the key or overwrites it, so storing on a filled cell
                        // replaces its color.
                        PaletteHT[currentGridNumber] = coloringHosting.GetActiveColor();
                        this.Invalidate();
                    }
                    break;
                case '-':
                    if ( coloringHosting != null )
                    {
                        PaletteHT[currentGridNumber] = coloringHosting.GetActiveColor();
                        this.Invalidate();
                    }
                    break;
                case 'd': case '=':
                    // Del
                    PaletteHT.Remove( currentGridNumber );
                    this.Invalidate();
                    break;
                case '+':
                    // Del
                    PaletteHT.Remove( currentGridNumber );
                    this.Invalidate();
                    break;
            }
		}
	}
}
