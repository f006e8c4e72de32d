/*
 * A handler that receives the integer identifier of the hotkey that fired.
 */
namespace Lanviro
{
	public delegate void HotkeyEventHandler(int HotKeyID);
}
