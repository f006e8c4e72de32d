/*
 * Reads, writes and prints one image's directory entry: four single bytes, two 16-bit words and
 * two 32-bit values, 16 bytes in the same order both ways, so a saved entry matches the bytes it
 * came from.
 */
using System;
using System.IO;

namespace Lanviro
{
	/// <summary>
	/// The 16-byte directory entry of one image in an icon file.
	/// </summary>
	public struct ICONDIRENTRY
	{
		public byte bWidth;
		public byte bHeight;
		public byte bColorCount;
		public byte bReserved;
		public UInt16 wPlanes;
		public UInt16 wBitCount;
		public UInt32 dwBytesInRes;
		/// <summary>
		/// The icon tests seek to this offset, counted from the start of the stream, to find the
		/// image.
		/// </summary>
		public UInt32 dwImageOffset;

		public void Populate(BinaryReader br)
		{
			this.bWidth = br.ReadByte();
			this.bHeight = br.ReadByte();
			this.bColorCount = br.ReadByte();
			this.bReserved = br.ReadByte();
			this.wPlanes = br.ReadUInt16();
			this.wBitCount = br.ReadUInt16();
			this.dwBytesInRes = br.ReadUInt32();
			this.dwImageOffset = br.ReadUInt32();
		}

		public void Save(BinaryWriter bw)
		{
			bw.Write(this.bWidth);
			bw.Write(this.bHeight);
			bw.Write(this.bColorCount);
			bw.Write(this.bReserved);
			bw.Write(this.wPlanes);
			bw.Write(this.wBitCount);
			bw.Write(this.dwBytesInRes);
			bw.Write(this.dwImageOffset);
		}

		/// <summary>
		/// The labels drop the field prefixes, so the line reads "ImageOffset: 22" and not
		/// dwImageOffset.
		/// </summary>
		public override string ToString()
		{
			return "ICONDIRENTRY:\n" +
				"Width: " + this.bWidth + "\n" +
				"Height: " + this.bHeight + "\n" +
				"ColorCount: " + this.bColorCount + "\n" +
				"Reserved: " + this.bReserved + "\n" +
				"Planes: " + this.wPlanes + "\n" +
				"BitCount: " + this.wBitCount + "\n" +
				"BytesInRes: " + this.dwBytesInRes + "\n" +
				"ImageOffset: " + this.dwImageOffset + "\n";
		}
	}
}
