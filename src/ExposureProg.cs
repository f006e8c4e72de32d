/*
 * Exposure program codes stored as unsigned 16-bit values zero through nine.
 */
namespace Lanviro
{
	public enum ExposureProg : ushort
	{
		Undefined = 0,
		Manual = 1,
		Normal = 2,
		Aperture = 3,
		Shutter = 4,
		Creative = 5,
		Action = 6,
		Portrait = 7,
		Landscape = 8,
		Reserved = 9,
	}
}
