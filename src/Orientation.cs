/*
 * Orientation codes one to eight stored as ushort, with no member for zero.
 */
namespace Lanviro
{
	public enum Orientation : ushort
	{
		TopLeft = 1,
		TopRight = 2,
		BottomLeft = 3,
		BottomRight = 4,
		LeftTop = 5,
		RightTop = 6,
		RightBottom = 7,
		LeftBottom = 8,
	}
}
