/*
 * Writes a one-image icon file byte by byte, then reads it with ICONDIR and ICONIMAGE, prints the
 * parts, saves them again and checks that the saved bytes match. The round trip holds only because
 * MakeIcon puts the image right after the directory, which is the layout Save writes back.
 */
using System.IO;
using Lanviro;
using Xunit;

public class IconTests
{
	// An icon file with one image of the size and bit count given, its palette (if any) and its
	// masks filled with a pattern.
	static byte[] MakeIcon(int size, ushort bitCount, int paletteEntries)
	{
		// Rows pad to four bytes. At size 16, 32 bits give (64 + 3) / 4 * 4 = 64 bytes, 4 bits
		// give 8, and the 1-bit mask row gives (2 + 3) / 4 * 4 = 4.
		int xorRow = (size * bitCount / 8 + 3) / 4 * 4;
		int andRow = (size / 8 + 3) / 4 * 4;
		int imageBytes = 40 + paletteEntries * 4 + (xorRow + andRow) * size;
		MemoryStream stream = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(stream);
		bw.Write((ushort)0); bw.Write((ushort)1); bw.Write((ushort)1);
		bw.Write((byte)size); bw.Write((byte)size); bw.Write((byte)(bitCount == 4 ? 16 : 0)); bw.Write((byte)0);
		// The image offset 22 is the 6-byte directory header plus one 16-byte entry.
		bw.Write((ushort)1); bw.Write(bitCount); bw.Write(imageBytes); bw.Write(6 + 16);
		// The height is written doubled, because icon headers count both masks.
		bw.Write(40); bw.Write(size); bw.Write(size * 2); bw.Write((ushort)1); bw.Write(bitCount);
		bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0);
		for (int i = 0; i < paletteEntries * 4 + (xorRow + andRow) * size; i++)
			bw.Write((byte)(i * 7));
		return stream.ToArray();
	}

	static string ReadAndWriteBack(byte[] icon, out byte[] saved)
	{
		BinaryReader br = new BinaryReader(new MemoryStream(icon));
		ICONDIR dir = new ICONDIR();
		dir.Populate(br);
		ICONIMAGE[] images = new ICONIMAGE[dir.EntryCount];
		string text = dir.ToString();
		for (int i = 0; i < images.Length; i++)
		{
			br.BaseStream.Seek(dir.Entries[i].dwImageOffset, SeekOrigin.Begin);
			// Populate is called on the array element itself. This works because the elements
			// start as default values, not null.
			images[i].Populate(br);
			text += images[i].ToString();
		}
		MemoryStream output = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(output);
		dir.Save(bw);
		foreach (ICONIMAGE image in images)
			image.Save(bw);
		saved = output.ToArray();
		return text;
	}

	[Fact]
	public void ThirtyTwoBitIconReadsPrintsAndWritesBackTheSameBytes()
	{
		byte[] icon = MakeIcon(16, 32, 0);
		byte[] saved;
		string text = ReadAndWriteBack(icon, out saved);
		Assert.Equal(icon, saved);
		Assert.Contains("biBitCount: 32", text);
		Assert.Contains("ImageOffset: 22", text);
	}

	[Fact]
	public void SixteenColourIconReadsItsFullPaletteAndWritesItBack()
	{
		byte[] icon = MakeIcon(16, 4, 16);
		byte[] saved;
		string text = ReadAndWriteBack(icon, out saved);
		Assert.Equal(icon, saved);
		// The first palette entry holds bytes 0, 7, 14, 21 as blue, green, red, reserved.
		Assert.Contains("(14,7,0,21)", text);
	}
}
