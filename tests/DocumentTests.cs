/*
 * Builds documents in memory, saves them with XmlSerializer, loads them back and checks that the
 * layers, their settings and their bitmaps come through. One test also takes an older document
 * through BinaryFormatter, converts it and saves it as XML. Bitmaps are compared by size and two
 * corner pixels. Every filled bitmap has a half-transparent pixel at its top left, so alpha is
 * checked as well.
 */
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Lanviro;
using Xunit;

public class DocumentTests
{
	static Bitmap Filled(int width, int height, Color color)
	{
		Bitmap bmp = new Bitmap(width, height);
		using (Graphics g = Graphics.FromImage(bmp))
			g.Clear(color);
		// This alpha 128 pixel differs from the opaque fill, so the two corners in
		// AssertSamePixels check different things.
		bmp.SetPixel(0, 0, Color.FromArgb(128, 10, 20, 30));
		return bmp;
	}

	static POB_XML SaveAndLoad(POB_XML document)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(POB_XML));
		MemoryStream stream = new MemoryStream();
		serializer.Serialize(stream, document);
		// The stream must be rewound after writing, or Deserialize would start reading at its end.
		stream.Position = 0;
		return (POB_XML)serializer.Deserialize(stream);
	}

	static void AssertSamePixels(Bitmap expected, Bitmap actual)
	{
		Assert.Equal(expected.Size, actual.Size);
		Assert.Equal(expected.GetPixel(0, 0), actual.GetPixel(0, 0));
		// Only the corners are compared: the top left holds the half-transparent pixel and the
		// bottom right holds the plain fill.
		Assert.Equal(expected.GetPixel(expected.Width - 1, expected.Height - 1), actual.GetPixel(actual.Width - 1, actual.Height - 1));
	}

	[Fact]
	public void SavedDocumentLoadsWithItsLayersAndSettings()
	{
		Layer imaging = new Layer(1, LayerType.Imaging);
		imaging.SetImage(Filled(12, 8, Color.Blue), new Point(3, 4));
		imaging.layerProp.MaskImage = Filled(6, 6, Color.White);
		imaging.layerProp.MaskRectangle = new Rectangle(1, 2, 6, 6);
		imaging.layerProp.TemplateLayer = true;
		imaging.layerProp.TPColor = Color.FromArgb(255, 1, 2, 3);

		Layer text = new Layer(2, LayerType.Text);
		text.SetImage(Filled(5, 5, Color.Green), new Point(0, 0));
		// A Text layer is expected to get LayerPropertyText, and this cast exposes its text
		// settings.
		LayerPropertyText textProp = (LayerPropertyText)text.layerProp;
		textProp.Art_Text = "Hello";
		textProp.Art_Font_Name = "Sans";
		textProp.Art_Font_Size = 14.5f;
		textProp.Art_Style = FontStyle.Bold;
		textProp.PrimaryColor = Color.FromArgb(255, 200, 10, 10);
		textProp.SecondaryColor = Color.FromArgb(100, 0, 0, 255);
		textProp.Outline1Color = Color.FromArgb(255, 0, 80, 0);
		textProp.TextureImage = Filled(4, 4, Color.Orange);

		POB_XML document = new POB_XML();
		document.thumb = Filled(16, 16, Color.Gray);
		document.CurrentColor = Color.Teal;
		document.addImg(imaging);
		document.addImg(text);
		POB_XML loaded = SaveAndLoad(document);

		AssertSamePixels(document.thumb, loaded.thumb);
		Assert.Equal(Color.Teal.ToArgb(), loaded.CurrentColor.ToArgb());
		Assert.Equal(2, loaded.POBItems.Count);
		// Items come back in the order they were added, and each one needs a cast to POBItem_XML.
		POBItem_XML first = (POBItem_XML)loaded.POBItems[0];
		AssertSamePixels(imaging.bm, first.bm);
		Assert.Equal(new Point(3, 4), first.lprop.Location);
		Assert.True(first.lprop.TemplateLayer);
		Assert.Equal(new Rectangle(1, 2, 6, 6), first.lprop.MaskRectangle);
		Assert.Equal(Color.FromArgb(255, 1, 2, 3), first.lprop.TPColor);
		AssertSamePixels(imaging.layerProp.MaskImage, first.lprop.MaskImage);

		POBItem_XML second = (POBItem_XML)loaded.POBItems[1];
		// IsType checks that the loaded property is exactly LayerPropertyText and not only its
		// base type, so the text settings survive as their own type.
		LayerPropertyText loadedText = Assert.IsType<LayerPropertyText>(second.lprop);
		AssertSamePixels(text.bm, second.bm);
		Assert.Equal("Hello", loadedText.Art_Text);
		Assert.Equal("Sans", loadedText.Art_Font_Name);
		Assert.Equal(14.5f, loadedText.Art_Font_Size);
		Assert.Equal(FontStyle.Bold, loadedText.Art_Style);
		Assert.Equal(textProp.PrimaryColor, loadedText.PrimaryColor);
		Assert.Equal(textProp.SecondaryColor, loadedText.SecondaryColor);
		Assert.Equal(textProp.Outline1Color, loadedText.Outline1Color);
		AssertSamePixels(textProp.TextureImage, loadedText.TextureImage);

		// The bitmap is taken before Dispose. Afterwards GDI+ throws ArgumentException when its
		// Width is read, which shows that Dispose reached the layers' bitmaps.
		Bitmap layerBitmap = first.bm;
		loaded.Dispose();
		Assert.Throws<System.ArgumentException>(() => layerBitmap.Width);
	}

	[Fact]
	public void OlderDocumentConvertsAndSaves()
	{
		LayerProperty older = new LayerProperty();
		older.ID = 7;
		older.Lock = true;
		older.Opacity = 40;
		older.ShowBorder = true;
		older.TPColor = Color.FromArgb(255, 9, 8, 7);
		older.TPRangeRed = 1;
		older.TPRangeGreen = 2;
		older.TPRangeBlue = 3;
		older.Type = LayerType.Brush;
		older.Hide = true;
		POB pob = new POB();
		pob.currentColor = Color.Navy;
		pob.pobItems.Add(new POBItem(Filled(6, 4, Color.Red), new Point(5, 6), 30f, true, false, older));

		// The POB is written with BinaryFormatter and read back, the way an older document is
		// loaded. It is then converted to POB_XML and saved as XML.
		BinaryFormatter formatter = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		formatter.Serialize(stream, pob);
		stream.Position = 0;
		POB_XML converted = SaveAndLoad(new POB_XML((POB)formatter.Deserialize(stream)));

		Assert.Equal(Color.Navy.ToArgb(), converted.CurrentColor.ToArgb());
		POBItem_XML item = (POBItem_XML)Assert.Single(converted.POBItems);
		AssertSamePixels(((POBItem)pob.pobItems[0]).bm, item.bm);
		LayerPropertyBase property = item.lprop;
		Assert.Equal(7, property.ID);
		Assert.True(property.Lock);
		Assert.Equal(40, property.Opacity);
		Assert.True(property.ShowBorder);
		Assert.Equal(older.TPColor, property.TPColor);
		Assert.Equal(new[] { 1, 2, 3 }, new[] { property.TPRangeRed, property.TPRangeGreen, property.TPRangeBlue });
		Assert.Equal(LayerType.Brush, property.Type);
		Assert.True(property.Hide);
		// Location, angle and flips go to the POBItem constructor and not to the older property,
		// yet the test expects all of them on the converted property.
		Assert.Equal(new Point(5, 6), property.Location);
		Assert.Equal(30, property.Angle);
		Assert.True(property.X_Flip);
		Assert.False(property.Y_Flip);
	}
}
