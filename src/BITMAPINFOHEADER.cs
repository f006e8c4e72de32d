/*
 * Reads and writes the fixed header of a bitmap image as eleven little-endian fields, and prints
 * them one per line. Populate and Save use the same field order, so a header that is read and then
 * saved gives back the same 40 bytes. Because this is a struct, Populate fills only the variable
 * it is called on, not any copy of it.
 */
using System;
using System.IO;

namespace Lanviro
{
	/// <summary>
	/// The 40-byte header of a device-independent bitmap, as an icon image starts.
	/// </summary>
	public struct BITMAPINFOHEADER
	{
		public UInt32 biSize;
		public Int32 biWidth;
		public Int32 biHeight;
		public UInt16 biPlanes;
		public UInt16 biBitCount;
		public UInt32 biCompression;
		public UInt32 biSizeImage;
		public Int32 biXPelsPerMeter;
		public Int32 biYPelsPerMeter;
		public UInt32 biClrUsed;
		public UInt32 biClrImportant;

		/// <summary>
		/// Reads 4+4+4+2+2 bytes and then six 4-byte fields, 40 bytes in all, and leaves the reader
		/// just past the header. Reordering these reads without reordering Save breaks the
		/// byte-for-byte round trip.
		/// </summary>
		public void Populate(BinaryReader br)
		{
			this.biSize = br.ReadUInt32();
			this.biWidth = br.ReadInt32();
			this.biHeight = br.ReadInt32();
			this.biPlanes = br.ReadUInt16();
			this.biBitCount = br.ReadUInt16();
			this.biCompression = br.ReadUInt32();
			this.biSizeImage = br.ReadUInt32();
			this.biXPelsPerMeter = br.ReadInt32();
			this.biYPelsPerMeter = br.ReadInt32();
			this.biClrUsed = br.ReadUInt32();
			this.biClrImportant = br.ReadUInt32();
		}

		public void Save(BinaryWriter bw)
		{
			bw.Write(this.biSize);
			bw.Write(this.biWidth);
			bw.Write(this.biHeight);
			bw.Write(this.biPlanes);
			bw.Write(this.biBitCount);
			bw.Write(this.biCompression);
			bw.Write(this.biSizeImage);
			bw.Write(this.biXPelsPerMeter);
			bw.Write(this.biYPelsPerMeter);
			bw.Write(this.biClrUsed);
			bw.Write(this.biClrImportant);
		}

		/// <summary>
		/// The icon tests search this output for "name: value" lines such as "biBitCount: 32".
		/// </summary>
		public override string ToString()
		{
			return "BITMAPINFOHEADER:\n" +
				"biSize: " + this.biSize + "\n" +
				"biWidth: " + this.biWidth + "\n" +
				"biHeight: " + this.biHeight + "\n" +
				"biPlanes: " + this.biPlanes + "\n" +
				"biBitCount: " + this.biBitCount + "\n" +
				"biCompression: " + this.biCompression + "\n" +
				"biSizeImage: " + this.biSizeImage + "\n" +
				"biXPelsPerMeter: " + this.biXPelsPerMeter + "\n" +
				"biYPelsPerMeter: " + this.biYPelsPerMeter + "\n" +
				"biClrUsed: " + this.biClrUsed + "\n" +
				"biClrImportant: " + this.biClrImportant + "\n";
		}
	}
}
