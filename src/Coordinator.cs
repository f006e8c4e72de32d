/*
 * Four values numbered zero to three, named COOR1 through COOR4.
 */
namespace Lanviro
{
	public enum Coordinator
	{
		COOR1 = 0,
		COOR2 = 1,
		COOR3 = 2,
		COOR4 = 3,
	}
}
