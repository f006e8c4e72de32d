/*
 * Drives a colour palette control in a shown window through its mouse, click and key handlers,
 * with a host that records the colour it is given. Clicking a filled cell passes that cell's
 * colour to the host. Keys pressed over the hot cell either store the host's colour there or
 * remove it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Lanviro;
using Lanviro.Coloring.Controls;
using Xunit;

public class PaletteTests
{
	class Host : IColoring
	{
		public Color active = Color.Red;
		public bool wheelChange;
		public void SetActiveColor(Color curColor) { active = curColor; }
		public void SetActiveColor(Color curColor, bool doColorWheelChange) { active = curColor; wheelChange = doColorWheelChange; }
		public Color GetActiveColor() { return active; }
	}

	// The palette driven as a user drives it: the mouse over a cell, a click, a key.
	class Palette : ColorPaletteControl
	{
		public void MoveTo(int cell)
		{
			// The cell's column is cell % GridsPerRow and its row is cell / GridsPerRow. Adding 7
			// places the point inside the cell rather than on its edge.
			Point p = new Point(cell % GridsPerRow * PaletteGridSize + 7, cell / GridsPerRow * PaletteGridSize + 7);
			Cursor.Position = PointToScreen(p);
			OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
		}
		public void ClickOn(int cell) { MoveTo(cell); OnClick(EventArgs.Empty); }
		public void Press(char key) { OnKeyPress(new KeyPressEventArgs(key)); }
	}

	static Palette Show(Host host)
	{
		Form window = new Form();
		window.StartPosition = FormStartPosition.Manual;
		window.Location = new Point(120, 90);
		Palette palette = new Palette();
		palette.coloringHosting = host;
		window.Controls.Add(palette);
		window.Show();
		// DoEvents lets the window be created and shown, so PointToScreen has real screen
		// coordinates.
		Application.DoEvents();
		return palette;
	}

	[Fact]
	public void ClickOnASwatchMakesItTheHostsColour()
	{
		Host host = new Host();
		Palette palette = Show(host);
		Assert.Equal(4, palette.GetPaletteArray().Length);

		palette.ClickOn(2);
		Assert.Equal(2, palette.currentGridNumber);
		Assert.Equal((Color)palette.PaletteHT[2], host.active);
		Assert.True(host.wheelChange);

		host.active = Color.Red;
		palette.ClickOn(9);
		Assert.Equal(9, palette.currentGridNumber);
		// Clicking cell 9 is expected to make it current but leave the host's colour as it was.
		Assert.Equal(Color.Red, host.active);
		palette.FindForm().Close();
	}

	[Fact]
	public void KeysStoreAndRemoveTheHostsColourInTheHotCell()
	{
		Host host = new Host();
		Palette palette = Show(host);
		foreach (char store in "a-")
		{
			palette.MoveTo(10);
			palette.Press(store);
			Assert.Equal(Color.Red, palette.PaletteHT[10]);
			Assert.Contains(Color.Red, palette.GetPaletteArray());
			// Storing twice into the same cell still leaves five colours, not six, so the second
			// store replaces the first.
			Assert.Equal(5, palette.GetPaletteArray().Length);
		}
		foreach (char remove in "d+")
		{
			// Cell 10 is refilled before each key, so each removal key is checked on its own.
			palette.PaletteHT[10] = Color.Red;
			palette.Press(remove);
			Assert.False(palette.PaletteHT.ContainsKey(10));
			Assert.Equal(4, palette.GetPaletteArray().Length);
		}
		palette.FindForm().Close();
	}
}
