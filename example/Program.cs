using System;
using System.Drawing;
using System.Windows.Forms;
using Lanviro;
using Lanviro.Coloring.Controls;

namespace Example
{
	/// <summary>
	/// A window that hosts the palette and shows the active colour as its BackColor. Given a
	/// filter plug-in's path, it inspects that plug-in instead.
	/// </summary>
	public class ExampleWindow : Form, IColoring
	{
		public ExampleWindow()
		{
			Text = "Lanviro palette";
			ColorPaletteControl palette = new ColorPaletteControl();
			palette.coloringHosting = this;
			Controls.Add(palette);
		}

		public void SetActiveColor(Color curColor)
		{
			BackColor = curColor;
		}

		public void SetActiveColor(Color curColor, bool doColorWheelChange)
		{
			SetActiveColor(curColor);
		}

		public Color GetActiveColor()
		{
			return BackColor;
		}

		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length > 0)
				Kernel32.show8BF(args[0]);
			else
				Application.Run(new ExampleWindow());
		}
	}
}
