using System;
using System.Runtime.InteropServices;

namespace Lanviro.Plugin.Photoshop
{
	/// <summary>
	/// The record passed to a plug-in with the About selector (0), in the SDK's layout.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	unsafe public struct AboutRecord
	{
		public IntPtr platformData;
		public IntPtr sSPBasic;
		public IntPtr plugInRef;
		public fixed byte reserved[244];
	}
}
