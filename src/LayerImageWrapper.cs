using System;
using System.Drawing;

namespace Lanviro
{
	/// <summary>
	/// A layer's transformed image and where it is drawn.
	/// </summary>
	[Serializable]
	public class LayerImageWrapper
	{
		public Bitmap bmp;
		public Point loc;
		// True when bmp is the layer's own bm rather than a copy.
		private bool isLayerImage;

		public LayerImageWrapper(Bitmap bmp, Point loc, bool isLayerImage)
		{
			this.bmp = bmp;
			this.loc = loc;
			this.isLayerImage = isLayerImage;
		}

		/// <summary>
		/// Frees the bitmap only when it is a copy; the layer's own bm stays.
		/// </summary>
		public void clean()
		{
			if (!isLayerImage)
			{
				bmp.Dispose();
			}
		}
	}
}
