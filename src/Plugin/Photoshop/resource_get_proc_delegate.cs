/*
 * Declares a cdecl callback returning a pointer to the entry at an index of a type.
 */
using System;
using System.Runtime.InteropServices;
namespace Lanviro.Plugin.Photoshop
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate IntPtr resource_get_proc_delegate(uint ofType, short index);
}
