/*
 * Declares a cdecl setter callback taking signature, key, index, an integer value and a pointer,
 * returning a short.
 */
using System;
using System.Runtime.InteropServices;

namespace Lanviro.Plugin.Photoshop
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate short property_set_proc_delegate(uint signature, uint key, int index, int simpleProperty, IntPtr complexProperty);
}
