namespace Lanviro
{
	using System.Drawing;

	/// <summary>
	/// The editor's settings that a new layer starts with.
	/// </summary>
	public class LanviroSetup
	{
		public static int DefaultDelay = 100;
		public static Color TranspColor = Color.White;
	}
}
