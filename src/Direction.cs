/*
 * Four directions (right, left, up and down) numbered from zero.
 */
namespace Lanviro
{
	public enum Direction
	{
		RIGHT = 0,
		LEFT = 1,
		UP = 2,
		DOWN = 3,
	}
}
