using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Text;

namespace Lanviro.Plugin.Photoshop
{
	/// <summary>
	/// Reads a Windows PiPL resource: a reserved word, a version and a property count, then each
	/// property as vendor code, key code, id and data length, followed by its data padded to a
	/// multiple of 4, all little-endian.
	/// </summary>
	public class Parser_8BF
	{
		// The key under which the x86 entry point's name is found.
		public static string ENTRYPOINT = KeyToString(Kernel32.PIWin32X86CodeProperty);

		/// <summary>
		/// Gives each property's four-character key with its data as text, an unprintable byte
		/// shown as '.'; null when the version is not kCurrentPiPLVersion.
		/// </summary>
		public static Hashtable Parse(IntPtr pResource)
		{
			if ((uint)Marshal.ReadInt32(pResource, 2) != Kernel32.kCurrentPiPLVersion)
			{
				return null;
			}
			int count = Marshal.ReadInt32(pResource, 6);
			int offset = 10;
			Hashtable properties = new Hashtable();
			for (int i = 0; i < count; i++)
			{
				string key = KeyToString((uint)Marshal.ReadInt32(pResource, offset + 4));
				int paddedLength = (Marshal.ReadInt32(pResource, offset + 12) + 3) & ~3;
				offset += 16;
				StringBuilder value = new StringBuilder();
				for (int j = 0; j < paddedLength; j++)
				{
					byte b = Marshal.ReadByte(pResource, offset + j);
					value.Append(b >= 32 && b < 127 ? (char)b : '.');
				}
				properties[key] = value.ToString();
				offset += paddedLength;
			}
			return properties;
		}

		// 0x6B696E64 gives "kind": the first character is in the high byte.
		private static string KeyToString(uint key)
		{
			return new string(new char[] { (char)(key >> 24), (char)((key >> 16) & 0xFF), (char)((key >> 8) & 0xFF), (char)(key & 0xFF) });
		}
	}
}
