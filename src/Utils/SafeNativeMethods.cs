/*
 * Imports the Win32 GetSystemMetrics function; SetLastError lets callers read failures through
 * Marshal.GetLastWin32Error afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Lanviro.Utils
{
  internal static class SafeNativeMethods
  {
    [DllImport("user32.dll", EntryPoint = "GetSystemMetrics", SetLastError = true)]
    internal static extern Int32 GetSystemMetrics(SystemMetric smIndex);
  }
}
