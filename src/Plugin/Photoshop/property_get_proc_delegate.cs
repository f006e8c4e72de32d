/*
 * Declares a cdecl getter callback that writes results through pointers: either an integer or a
 * pointer value.
 */
using System;
using System.Runtime.InteropServices;

namespace Lanviro.Plugin.Photoshop
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	unsafe public delegate short property_get_proc_delegate(uint signature, uint key, int index, int* simpleProperty, IntPtr* complexProperty);
}
