namespace Lanviro.Plugin.Photoshop
{
	/// <summary>
	/// One entry point of a filter plug-in, as the host lists it in its menu.
	/// </summary>
	public class PSPlugInEntry
	{
	}
}
