/*
 * ColorPaletteControl calls the two-argument overload with true on click and reads GetActiveColor
 * when storing a cell.
 */
namespace Lanviro
{
	using System.Drawing;

	public interface IColoring
	{
		void SetActiveColor(Color curColor);
		void SetActiveColor(Color curColor, bool doColorWheelChange);
		Color GetActiveColor();
	}
}
