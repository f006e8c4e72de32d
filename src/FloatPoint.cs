/*
 * A mutable point with double-precision X and Y fields that both default to zero.
 */
namespace Lanviro
{
	public struct FloatPoint
	{
		public double X;
		public double Y;
	}
}
