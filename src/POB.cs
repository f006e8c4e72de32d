/*
 * Holds a set of placed bitmaps and turns it into an XML-serializable form, and reads and writes
 * icon file structures with binary readers and writers. A POB keeps POBItem structs, each a bitmap
 * with location, angle, flips and a layer property. The POB_XML constructor folds each item into a
 * POBItem_XML and stores its bitmap as a byte array for the serializer. POB_XML and its items
 * point to the same Bitmap objects as their sources, so Dispose also releases those. ICONDIR and
 * ICONIMAGE each read their fields in file order and write them back in that same order.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Drawing.Imaging;

namespace Lanviro
{
	/// <summary>
	/// One placed image, stored boxed in POB.pobItems and unboxed by the POB_XML constructor.
	/// </summary>
	[Serializable]
	public struct POBItem
	{
		public Bitmap bm;
		public Point loc;
		public float angle;
		public bool xFlip;
		public bool yFlip;
		public LayerProperty lprop;
		public POBItem(Bitmap bm, Point loc, float angle, bool xFlip, bool yFlip, LayerProperty lprop)
		{
			this.bm    = bm;
			this.loc   = loc;
			this.angle = angle;
			this.xFlip = xFlip;
			this.yFlip = yFlip;
			this.lprop = lprop;
		}
	}

	[Serializable]
	public class POBItem_XML
	{
		public int dd;
		[XmlIgnore]
		public Bitmap bm;
		[XmlElement("Property")]
		public LayerPropertyBase lprop;
		public POBItem_XML()
		{
			this.bm = null;
			this.lprop = null;
		}
		public POBItem_XML(Bitmap bm, LayerPropertyBase lprop)
		{
			this.bm = bm;
			this.lprop = lprop;
		}

		/// <summary>
		/// Copies the location, angle and flips into a new LayerPropertyBase built from lprop, so
		/// the XML form carries every placement value inside one Property element.
		/// </summary>
		public POBItem_XML(Bitmap bm, Point loc, float angle, bool xFlip, bool yFlip, LayerProperty lprop)
		{
			this.bm = bm;
			this.lprop = new LayerPropertyBase(lprop);
			this.lprop.Location = loc;
			this.lprop.Angle = angle;
			this.lprop.X_Flip = xFlip;
			this.lprop.Y_Flip = yFlip;
		}

		/// <summary>
		/// The serializer reaches the image only through this property, because bm is ignored. The
		/// getter uses the Bitmap TypeConverter to produce bytes, and a null bitmap comes back as
		/// null on both sides.
		/// </summary>
		[XmlElement("DefaultImageByteArray")]
		public byte[] DefaultImageByteArray // Bitmap
		{
			get
			{
				if (bm != null)
				{
					TypeConverter converter = TypeDescriptor.GetConverter(bm.GetType());
					return (byte[])converter.ConvertTo(bm, typeof(byte[]));
				}
				else
					return null;
			}
			set
			{
				if (value != null)
				{
					// Bitmap built from a stream needs that stream for as long as it lives, so the
					// stream is kept open.
					MemoryStream ms = new MemoryStream(value);
					bm = new Bitmap(ms);
				}
				else
					bm = null;
			}
		}
	}

	/// <summary>
	/// The items must be POBItem values, because the POB_XML constructor casts each one to POBItem
	/// and throws InvalidCastException on any other type.
	/// </summary>
	[Serializable]
	public class POB
	{
		public ArrayList pobItems;
		public Color currentColor = Color.Black;

		public POB()
		{
			this.pobItems = new ArrayList();
		}
	}

	[XmlRoot("POB_XML", Namespace="", IsNullable=false)]
	public class POB_XML : IDisposable
	{
		[XmlIgnore]
		public Bitmap thumb;
		/// <summary>
		/// Same byte-array round trip as DefaultImageByteArray, applied to the thumbnail.
		/// </summary>
		[XmlElement("ThumbByteArray")]
		public byte[] ThumbByteArray // Bitmap
		{
			get
			{
				if (thumb != null)
				{
					TypeConverter converter = TypeDescriptor.GetConverter(thumb.GetType());
					return (byte[])converter.ConvertTo(thumb, typeof(byte[]));
				}
				else
					return null;
			}
			set
			{
				if (value != null)
				{
					MemoryStream ms = new MemoryStream(value);
					thumb = new Bitmap(ms);
				}
				else
					thumb = null;
			}
		}

		[XmlElement("CurrentColor")]
		public Color CurrentColor = Color.Black;
		/// <summary>
		/// XML form of CurrentColor as an ARGB int; it loads after the empty CurrentColor element.
		/// </summary>
		public int CColor
		{
			get { return CurrentColor.ToArgb(); }
			set { CurrentColor = Color.FromArgb(value); }
		}

		[XmlArray("POBItems")]
		[XmlArrayItem("POBItem_XML", typeof(POBItem_XML))]
		public ArrayList POBItems
			= new ArrayList();

		public POB_XML()
		{
		}

		/// <summary>
		/// Items are converted in list order, so the XML order matches pobItems. Each bitmap
		/// reference is shared rather than copied.
		/// </summary>
		public POB_XML(POB pob)
		{
			this.CurrentColor = pob.currentColor;
			for (int i=0; i<pob.pobItems.Count; i++)
			{
				POBItem item = (POBItem)pob.pobItems[i];
				this.POBItems.Add(new POBItem_XML(item.bm, item.loc, item.angle, item.xFlip, item.yFlip, item.lprop));
			}
		}

		/// <summary>
		/// The layer's Bitmap is shared by reference, so disposing this POB_XML also disposes the
		/// layer's image.
		/// </summary>
		public void addImg(Layer layer)
		{
			POBItem_XML pitem = new POBItem_XML(layer.bm, layer.layerProp);
			this.POBItems.Add(pitem);
		}

		/// <summary>
		/// Entries that are not POBItem_XML, or that have no bitmap, are skipped.
		/// </summary>
		public void Dispose()
		{
		    foreach(object o in this.POBItems)
		    {
		        POBItem_XML item = o as POBItem_XML;
		        if (item != null)
		        {
    		        if (item.bm != null)
    		        {
    		            item.bm.Dispose();
    		        }
	            }
		    }
		}
	}
    

    
    /// <summary>
    /// One icon image: its header, palette, XOR colour bits and AND transparency mask, read and
    /// written in that order.
    /// </summary>
    public struct ICONIMAGE
    {
        public BITMAPINFOHEADER Header;
        public RGBQUAD[] Colors;
        public byte[] XOR;
        public byte[] AND;

        public void Populate(BinaryReader br)
        {
            this.Header.Populate(br);

            // biClrUsed 0 means the full palette for 8 bits or fewer, so 16 entries at 4 bits.
            this.Colors = new RGBQUAD[this.Header.biClrUsed == 0 && this.Header.biBitCount <= 8 ? 1 << this.Header.biBitCount : (int)this.Header.biClrUsed];
            // For a 24-bit image with biClrUsed 0, the condition fails and the count becomes 0, so
            // no palette entries are read.
            for (int i = 0; i < this.Colors.Length; i++)
            {
                this.Colors[i].Populate(br);
            }

            // Both sizes come from the header, so Header.Populate must run first.
            this.XOR = br.ReadBytes(numBytesInXor());
            this.AND = br.ReadBytes(numBytesInAnd());
        }

        public override string ToString()
        {
            string s = "ICONDATA:\n";
            s += this.Header.ToString();
            int i = 0;

            s += "Color:\n";
            for (i = 0; i < this.Colors.Length; i++)
            {
                if (i%10 == 0)
                    s += "\n";
                s += this.Colors[i].ToString() + " ";
            }

            s += "AND:\n";
            for (i = 0; i < this.AND.Length; i++)
            {
                if (i%30 == 0)
                    s += "\n";
                s += this.AND[i] + " ";
            }

            s += "XOR:\n";
            for (i = 0; i < this.XOR.Length; i++)
            {
                if (i%30 == 0)
                    s += "\n";
                s += this.XOR[i] + " ";
            }
            return s;
        }

        public void Save (BinaryWriter bw)
        {
            // The palette is written between the header and the masks, where Populate reads it.
            this.Header.Save(bw);
            for (int i = 0; i < this.Colors.Length; i++)
            {
                this.Colors[i].Save(bw);
            }
            bw.Write(this.XOR);
            bw.Write(this.AND);
        }

        //XOR and AND must be padded to 32 bits or 4 bytes
        public int numBytesInXor()
        {
            // Example: width 20 at 4 bits is 80 bits, giving 10 bytes, which pad 2 raises to 12
            // bytes per row. The icon header's height covers both masks, so it is halved: biHeight
            // 64 gives 32 rows, or 384 bytes.
            int rowBytes = Convert.ToInt32(System.Math.Ceiling((this.Header.biWidth * this.Header.biBitCount)/8.0));
            int pad = rowBytes%4;

            if (pad > 0)
                rowBytes += (4-pad);

            return rowBytes*(this.Header.biHeight>>1);
        }
        public int numBytesInAnd()
        {
            // The AND mask uses one bit per pixel. Example: width 20 needs 3 bytes, padded to 4,
            // and biHeight 32 gives 16 rows, or 64 bytes.
            int rowBytes = Convert.ToInt32(System.Math.Ceiling(this.Header.biWidth/8.0));
            int pad = rowBytes%4;

            if (pad > 0)
                rowBytes += (4-pad);

            return rowBytes*(this.Header.biHeight>>1);
        }
    }

    /// <summary>
    /// The icon file header. Populate reads three 16-bit values, then EntryCount entries, and Save
    /// writes them in the same order.
    /// </summary>
    public struct ICONDIR
    {
        public UInt16 Reserved;
        public UInt16 ResourceType;
        public UInt16 EntryCount;
        public ICONDIRENTRY[] Entries;

        public void Save (BinaryWriter bw)
        {
            bw.Write(this.Reserved);
            bw.Write(this.ResourceType);
            bw.Write(this.EntryCount);

            // The loop writes Entries.Length entries while EntryCount is written as stored, so the
            // two must agree for the file to read back.
            for (int i = 0; i < this.Entries.Length; i++)
            {
                this.Entries[i].Save(bw);
            }
        }

        public override string ToString()
        {
            string s = "ICONDIR:\n";
            for (int i = 0; i < this.Entries.Length; i++)
            {
                s += this.Entries[i].ToString();
            }
            return s;
        }

        public void Populate(BinaryReader br)
        {
            this.Reserved = br.ReadUInt16();
            this.ResourceType = br.ReadUInt16();
            this.EntryCount = br.ReadUInt16();

            // An EntryCount of 0 gives an empty array, and the loop reads nothing.
            this.Entries = new ICONDIRENTRY[EntryCount];
            for (int i = 0; i < this.Entries.Length; i++)
            {
                Entries[i].Populate(br);
            }
        }
    }
}
