using System;
using System.Drawing;

namespace Lanviro
{
	/// <summary>
	/// The older form of a layer's settings, carried by a POBItem.
	/// </summary>
	[Serializable]
	public class LayerProperty
	{
		public int ID;
		public bool Lock;
		public int Opacity;
		public bool ShowBorder;
		public Color TPColor;
		public int TPRangeRed;
		public int TPRangeGreen;
		public int TPRangeBlue;
		public LayerType Type;
		public bool Hide;
	}
}
