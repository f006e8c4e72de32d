/*
 * Declares a cdecl callback returning, as a short, how many entries exist for a type.
 */
using System.Runtime.InteropServices;

namespace Lanviro.Plugin.Photoshop
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate short resource_count_proc_delegate(uint ofType);
}
