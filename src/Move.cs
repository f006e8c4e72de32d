/*
 * Three moves, forward, left and right, numbered from zero.
 */
namespace Lanviro
{
	public enum Move
	{
		FORWARD = 0,
		LEFT = 1,
		RIGHT = 2,
	}
}
