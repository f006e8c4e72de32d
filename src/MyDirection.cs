namespace Lanviro
{
	using System;

	/// <summary>
	/// Serializable compass directions plus STILL, with the four diagonals taking the first values.
	/// </summary>
	[Serializable]
	public enum MyDirection
	{
		SE = 0,
		NE = 1,
		SW = 2,
		NW = 3,
		E = 4,
		W = 5,
		N = 6,
		S = 7,
		STILL = 8,
	}
}
