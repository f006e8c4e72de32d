/*
 * Maps a file name's last four characters to a System.Drawing image format or a codec string; the
 * file-based methods cut the extension with ExtractExt and pass it to the matching switch.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Lanviro
{
	/// <summary>
	/// Maps file extensions to image formats and codec strings.
	/// </summary>
	public class ImageFormatFactory
	{
		public static ImageFormat GetImageFormatFromExt(string fileExt)
		{
			// Upper-casing makes the match case-insensitive, so ".png" and ".Png" both hit ".PNG".
			switch(fileExt.ToUpperInvariant())
			{
				case ".JPG":
					return ImageFormat.Jpeg;
				// No leading dot because ExtractExt keeps exactly four characters: "photo.jpeg"
				// yields "jpeg", upper-cased to "JPEG".
				case "JPEG":
					return ImageFormat.Jpeg;
				case ".GIF":
					return System.Drawing.Imaging.ImageFormat.Gif;
				case ".BMP":
					return System.Drawing.Imaging.ImageFormat.Bmp;
				case ".TIF":
					return System.Drawing.Imaging.ImageFormat.Tiff;
				case ".ICO":
					return System.Drawing.Imaging.ImageFormat.Icon;
				case ".PNG":
					return System.Drawing.Imaging.ImageFormat.Png;
				default:
					// note: return some image such that no effect will set
					return new ImageFormat(System.Guid.Empty);
			}
		}
		public static string GetImageCodecStrFromExt(string fileExt)
		{
			switch(fileExt.ToUpperInvariant())
			{
				case ".JPG": 
					return "image/jpeg";
				case "JPEG":
					return "image/jpeg";
				case ".GIF":
					return "image/gif";
				case ".BMP":
					return "image/bmp";
				case ".TIF":
					return "image/tiff";
				case ".ICO":
					return "image/x-icon";
				case ".PNG":
					return "image/png";
				case ".PDF":
					return "pdf";
				case ".POB":
					return "pob";
				case ".PSD":
					return "psd";
				// Unlisted endings, such as "TIFF" from "scan.tiff", return "unknown".
				default:
					return "unknown";
			}
		}
		public static string ExtractExt(
			string fileName
			)
		{
			// Keeps the last four characters, including the dot for three-letter extensions; a
			// name shorter than four characters makes Substring throw.
			return fileName.Substring(fileName.Length-4, 4);
		}
		public static ImageFormat GetImageFormatFromFile(
			string fileName
			)
		{
			return GetImageFormatFromExt(ExtractExt(fileName));
		}
		public static string GetImageCodecStrFromFile(
			string fileName
			)
		{
			return GetImageCodecStrFromExt(ExtractExt(fileName));
		}
	}
}
