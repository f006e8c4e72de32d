using System;
using System.IO;

namespace Lanviro
{
	/// <summary>
	/// One palette entry: blue, green, red and a reserved byte, in that order.
	/// </summary>
	public struct RGBQUAD
	{
		public byte rgbBlue;
		public byte rgbGreen;
		public byte rgbRed;
		public byte rgbReserved;

		public void Populate(BinaryReader br)
		{
			this.rgbBlue = br.ReadByte();
			this.rgbGreen = br.ReadByte();
			this.rgbRed = br.ReadByte();
			this.rgbReserved = br.ReadByte();
		}

		public void Save(BinaryWriter bw)
		{
			bw.Write(this.rgbBlue);
			bw.Write(this.rgbGreen);
			bw.Write(this.rgbRed);
			bw.Write(this.rgbReserved);
		}

		public override string ToString()
		{
			return "(" + this.rgbRed + "," + this.rgbGreen + "," + this.rgbBlue + "," + this.rgbReserved + ")";
		}
	}
}
