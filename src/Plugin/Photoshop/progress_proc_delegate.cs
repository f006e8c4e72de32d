/*
 * Describes a cdecl callback that receives two integer progress counts, done and total.
 */
using System.Runtime.InteropServices;
namespace Lanviro.Plugin.Photoshop
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void progress_proc_delegate(int done, int total);
}
