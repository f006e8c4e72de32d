/*
 * Builds a PiPL resource in memory, copies it to unmanaged memory and checks what Parser_8BF.Parse
 * returns. It also checks the helpers that tell numeric resource IDs from string names and that
 * turn raw bytes into a struct. Unmanaged memory is freed in a finally block, even when an
 * assertion fails.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using Lanviro;
using Lanviro.Plugin.Photoshop;
using Xunit;

public class FilterTests
{
	// A Windows PiPL resource with a reserved word, the version, and kind, name and wx86.
	static byte[] Pipl(uint version)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream);
		// The 3 is the count of properties that follow.
		bw.Write((short)1); bw.Write(version); bw.Write(3);
		Property(bw, Kernel32.PIKindProperty, new byte[] { (byte)'8', (byte)'B', (byte)'F', (byte)'M' });
		Property(bw, Kernel32.PINameProperty, new byte[] { 3, (byte)'B', (byte)'l', (byte)'r' });
		Property(bw, Kernel32.PIWin32X86CodeProperty, new byte[] { (byte)'M', (byte)'a', (byte)'i', (byte)'n', (byte)'F', 0 });
		return stream.ToArray();
	}

	static void Property(BinaryWriter bw, uint key, byte[] data)
	{
		bw.Write(0x3842494D); bw.Write(key); bw.Write(0); bw.Write(data.Length);
		bw.Write(data);
		// Pads the data to a multiple of four: 6 bytes get (4 - 2) % 4 = 2 zero bytes, and 4 bytes
		// get (4 - 0) % 4 = 0.
		bw.Write(new byte[(4 - data.Length % 4) % 4]);
	}

	static Hashtable Parse(byte[] resource)
	{
		IntPtr memory = Marshal.AllocHGlobal(resource.Length);
		try
		{
			Marshal.Copy(resource, 0, memory, resource.Length);
			return Parser_8BF.Parse(memory);
		}
		finally
		{
			Marshal.FreeHGlobal(memory);
		}
	}

	[Fact]
	public void ParseGivesEachKeyWithItsDataAsText()
	{
		Hashtable info = Parse(Pipl(Kernel32.kCurrentPiPLVersion));
		Assert.Equal(3, info.Count);
		Assert.Equal("8BFM", info["kind"]);
		Assert.Equal(".Blr", info["name"]);
		// Six data bytes plus two padding bytes give eight characters, and the zero byte and the
		// padding are expected to show as dots. In the same way, ".Blr" shows the length byte 3 as
		// a dot.
		Assert.Equal("MainF...", info[Parser_8BF.ENTRYPOINT]);
		Assert.Equal("MainF", ((string)info[Parser_8BF.ENTRYPOINT]).Trim('.'));
		// Version 1 is expected to give null rather than a table.
		Assert.Null(Parse(Pipl(1)));
	}

	[Fact]
	public void ResourceHelpersTellIDsFromNames()
	{
		IntPtr name = Marshal.StringToHGlobalUni("PIPL");
		try
		{
			Assert.True(Kernel32.IsIntResource(new IntPtr(65535)));
			// The boundary is 16 bits: 65535 counts as an ID and 65536 does not.
			Assert.False(Kernel32.IsIntResource(new IntPtr(65536)));
			Assert.False(Kernel32.IsIntResource(name));
			Assert.Equal(16000u, Kernel32.GetResourceID(new IntPtr(16000)));
			Assert.Throws<NotSupportedException>(() => Kernel32.GetResourceID(name));
			Assert.Equal("10", Kernel32.GetResourceName(new IntPtr(10)));
			Assert.Equal("PIPL", Kernel32.GetResourceName(name));
		}
		finally
		{
			Marshal.FreeHGlobal(name);
		}

		byte[] raw = { 32, 16, 0, 0, 1, 0, 4, 0, 0x28, 1, 0, 0, 22, 0, 0, 0 };
		ICONDIRENTRY entry = (ICONDIRENTRY)Kernel32.RawDataToObject(ref raw, typeof(ICONDIRENTRY));
		Assert.Equal(32, entry.bWidth);
		Assert.Equal(4, entry.wBitCount);
		Assert.Equal(0x128u, entry.dwBytesInRes);
		Assert.Equal(22u, entry.dwImageOffset);
	}
}
