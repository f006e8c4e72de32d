/*
 * A four-pointer, bool-returning shape that matches a Win32 resource-name enumeration callback.
 */
namespace Lanviro
{
	using System;

	public delegate bool EnumResNameProc(IntPtr hInstance, IntPtr lpType, IntPtr pName, IntPtr param);
}
