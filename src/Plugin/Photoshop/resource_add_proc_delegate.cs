/*
 * Declares a cdecl callback adding data, passed as a pointer, under a four-byte type code.
 */
using System;
using System.Runtime.InteropServices;

namespace Lanviro.Plugin.Photoshop
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate short resource_add_proc_delegate(uint ofType, IntPtr data);
}
