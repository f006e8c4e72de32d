namespace Lanviro.Plugin.Photoshop
{
	/// <summary>
	/// A filter plug-in file, handed to the host with each of its menu entries.
	/// </summary>
	public class PSPlugIn
	{
	}
}
