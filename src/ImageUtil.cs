using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Lanviro
{
	/// <summary>
	/// Bitmap operations that a layer uses to build its transformed image.
	/// </summary>
	public class ImageUtil
	{
		public static Bitmap ConvertToGrayscale(Bitmap image)
		{
			// Each colour channel becomes the pixel's luminance; alpha stays.
			ColorMatrix matrix = new ColorMatrix(new float[][] {
				new float[] { 0.299f, 0.299f, 0.299f, 0, 0 },
				new float[] { 0.587f, 0.587f, 0.587f, 0, 0 },
				new float[] { 0.114f, 0.114f, 0.114f, 0, 0 },
				new float[] { 0, 0, 0, 1, 0 },
				new float[] { 0, 0, 0, 0, 1 } });
			return DrawWithMatrix(image, matrix);
		}

		public static Bitmap CreateShadowImage(Bitmap image)
		{
			// The colours go to black and alpha stays, so the silhouette follows the image's alpha.
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix00 = matrix.Matrix11 = matrix.Matrix22 = 0;
			return DrawWithMatrix(image, matrix);
		}

		private static Bitmap DrawWithMatrix(Bitmap image, ColorMatrix matrix)
		{
			Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(result))
			using (ImageAttributes attributes = new ImageAttributes())
			{
				attributes.SetColorMatrix(matrix);
				g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
			return result;
		}

		// disposeSource: the caller hands over a temporary image, freed once it is resized.
		public static Bitmap ResizeBitmap(Bitmap image, int width, int height, bool disposeSource)
		{
			Bitmap result = new Bitmap(image, width, height);
			if (disposeSource)
			{
				image.Dispose();
			}
			return result;
		}

		/// <summary>
		/// Inside placement on target, the brightness of the mask's pixel (mask pixel 0,0 at the
		/// placement's corner) times the opacity percentage sets how much of each pixel stays: of
		/// its alpha, or with deleteAlpha of its colour on an opaque pixel. Without applyBrightness
		/// the opacity alone counts.
		/// </summary>
		public static void AppyGrayScaleMask(Bitmap target, Bitmap mask, Rectangle placement, int opacity, bool applyBrightness, bool deleteAlpha)
		{
			int[] pixels = GetPixels(target);
			int[] maskPixels = GetPixels(mask);
			for (int y = 0; y < placement.Height; y++)
			{
				for (int x = 0; x < placement.Width; x++)
				{
					int i = (placement.Y + y) * target.Width + placement.X + x;
					Color pixel = Color.FromArgb(pixels[i]);
					float keep = opacity / 100f * (applyBrightness ? Color.FromArgb(maskPixels[y * mask.Width + x]).GetBrightness() : 1f);
					pixels[i] = (deleteAlpha
						? Color.FromArgb(255, (int)(pixel.R * keep), (int)(pixel.G * keep), (int)(pixel.B * keep))
						: Color.FromArgb((int)(pixel.A * keep), pixel)).ToArgb();
				}
			}
			SetPixels(target, pixels);
		}

		/// <summary>
		/// A new bitmap that holds the whole image turned by angle degrees about its centre,
		/// clockwise on screen as GDI+ turns.
		/// </summary>
		public static Bitmap RotateImage(Bitmap image, float angle)
		{
			double radians = angle * Math.PI / 180;
			double cos = Math.Abs(Math.Cos(radians));
			double sin = Math.Abs(Math.Sin(radians));
			Bitmap result = new Bitmap(
				(int)Math.Ceiling(Math.Round(image.Width * cos + image.Height * sin, 3)),
				(int)Math.Ceiling(Math.Round(image.Width * sin + image.Height * cos, 3)),
				PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(result))
			{
				g.TranslateTransform(result.Width / 2f, result.Height / 2f);
				g.RotateTransform(angle);
				g.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
			}
			return result;
		}

		// disposeSource: the caller hands over a temporary image, freed once it is blurred.
		public static Bitmap GetBluredImage(Bitmap image, int radius, bool disposeSource)
		{
			// A box blur, along the rows and then along the columns.
			int[] pixels = BoxBlur(GetPixels(image), image.Width, image.Height, radius, false);
			pixels = BoxBlur(pixels, image.Width, image.Height, radius, true);
			Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
			SetPixels(result, pixels);
			if (disposeSource)
			{
				image.Dispose();
			}
			return result;
		}

		private static int[] BoxBlur(int[] pixels, int width, int height, int radius, bool vertical)
		{
			int[] result = new int[pixels.Length];
			int lines = vertical ? width : height;
			int length = vertical ? height : width;
			int step = vertical ? width : 1;
			int lineStep = vertical ? 1 : width;
			for (int line = 0; line < lines; line++)
			{
				for (int i = 0; i < length; i++)
				{
					int a = 0, r = 0, g = 0, b = 0, n = 0;
					for (int k = Math.Max(0, i - radius); k <= Math.Min(length - 1, i + radius); k++, n++)
					{
						int p = pixels[line * lineStep + k * step];
						a += (p >> 24) & 0xFF;
						r += (p >> 16) & 0xFF;
						g += (p >> 8) & 0xFF;
						b += p & 0xFF;
					}
					result[line * lineStep + i * step] = (a / n) << 24 | (r / n) << 16 | (g / n) << 8 | b / n;
				}
			}
			return result;
		}

		/// <summary>
		/// The matrix, and unless disabled (the layer's TPDisable) a colour key from the colour
		/// less the ranges to the colour plus them.
		/// </summary>
		public static ImageAttributes getTransImageAttr(Color color, ColorMatrix matrix, int redRange, int greenRange, int blueRange, bool disabled)
		{
			ImageAttributes attributes = new ImageAttributes();
			attributes.SetColorMatrix(matrix);
			if (!disabled)
			{
				attributes.SetColorKey(
					Color.FromArgb(Math.Max(0, color.R - redRange), Math.Max(0, color.G - greenRange), Math.Max(0, color.B - blueRange)),
					Color.FromArgb(Math.Min(255, color.R + redRange), Math.Min(255, color.G + greenRange), Math.Min(255, color.B + blueRange)));
			}
			return attributes;
		}

		private static int[] GetPixels(Bitmap image)
		{
			BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int[] pixels = new int[image.Width * image.Height];
			Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
			image.UnlockBits(data);
			return pixels;
		}

		private static void SetPixels(Bitmap image, int[] pixels)
		{
			BitmapData data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
			image.UnlockBits(data);
		}
	}
}
