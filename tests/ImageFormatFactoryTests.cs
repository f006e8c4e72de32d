/*
 * Checks how a file name's extension maps to an ImageFormat or a codec string, covering upper-case
 * extensions, names with no codec and lookups under a Turkish culture.
 */
using System.Drawing.Imaging;
using System.Globalization;
using System.Threading;
using Lanviro;
using Xunit;

public class ImageFormatFactoryTests
{
	[Fact]
	public void MapsFileNamesToFormatsAndCodecs()
	{
		Assert.Equal(ImageFormat.Jpeg, ImageFormatFactory.GetImageFormatFromFile("photo.jpg"));
		Assert.Equal("image/png", ImageFormatFactory.GetImageCodecStrFromFile("scan.PNG"));
		Assert.Equal("psd", ImageFormatFactory.GetImageCodecStrFromFile("art.psd"));
		Assert.Equal("unknown", ImageFormatFactory.GetImageCodecStrFromFile("notes.txt"));

		// Upper-casing under a Turkish culture turns 'i' into a dotted capital.
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
		try
		{
			Assert.Equal(ImageFormat.Gif, ImageFormatFactory.GetImageFormatFromFile("anim.gif"));
			Assert.Equal("image/tiff", ImageFormatFactory.GetImageCodecStrFromFile("scan.tif"));
		}
		finally
		{
			// The saved culture is restored in finally, so later tests on this thread do not run
			// under tr-TR.
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}
}
