using System.Drawing.Imaging;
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
	}
}
