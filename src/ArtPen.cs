/*
 * Serializable set of four pen styles, numbered zero through three.
 */
namespace Lanviro
{
	using System;

	[Serializable]
	public enum ArtPen
	{
		solidPen = 0,
		dotPen = 1,
		hollowPen = 2,
		flowerPen = 3,
	}
}
