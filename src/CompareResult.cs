/*
 * Three comparison outcomes: success, a pixel mismatch, or a size mismatch.
 */
namespace Lanviro
{
	public enum CompareResult
	{
		ciCompareOk = 0,
		ciPixelMismatch = 1,
		ciSizeMismatch = 2,
	}
}
