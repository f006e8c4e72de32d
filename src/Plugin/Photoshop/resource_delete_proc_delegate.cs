/*
 * Declares a cdecl callback removing the entry at a short index within a type.
 */
using System.Runtime.InteropServices;
namespace Lanviro.Plugin.Photoshop
{
	[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
	public delegate void resource_delete_proc_delegate(uint ofType, short index);
}
