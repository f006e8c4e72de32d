/*
 * Declares a cdecl function-pointer signature that native code can invoke with one pointer
 * argument.
 */
using System;
using System.Runtime.InteropServices;



namespace Lanviro.Plugin.Photoshop
{

	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void process_event_proc_delegate(IntPtr evt);

}
