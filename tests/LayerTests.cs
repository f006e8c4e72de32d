/*
 * Builds layers from small four-coloured bitmaps and checks what the transforms produce: flips,
 * turns, masks and shadows in the image from GetTransformedImg or UpdateTransformedImg. It also
 * checks how points and angles map between the document and the layer's own pixels. Colours are
 * compared with ToArgb, because a named Color does not equal one read back from a bitmap.
 */
using System.Drawing;
using Lanviro;
using Xunit;

public class LayerTests
{
	// Top left red, top right blue, bottom left green, bottom right yellow.
	static Bitmap Quadrants(int width, int height)
	{
		Bitmap bmp = new Bitmap(width, height);
		using (Graphics g = Graphics.FromImage(bmp))
		{
			g.FillRectangle(Brushes.Red, 0, 0, width / 2, height / 2);
			// The right and bottom parts take width - width / 2, so an odd size still covers every
			// pixel.
			g.FillRectangle(Brushes.Blue, width / 2, 0, width - width / 2, height / 2);
			g.FillRectangle(Brushes.Lime, 0, height / 2, width / 2, height - height / 2);
			g.FillRectangle(Brushes.Yellow, width / 2, height / 2, width - width / 2, height - height / 2);
		}
		return bmp;
	}

	static Layer MakeLayer(Bitmap image, Point location)
	{
		Layer layer = new Layer(1, LayerType.Imaging);
		layer.SetImage(image, location);
		return layer;
	}

	static Color At(LayerImageWrapper wrapper, int x, int y)
	{
		return wrapper.bmp.GetPixel(x, y);
	}

	[Fact]
	public void IsMadeByTypeWithTheSetupsValues()
	{
		Layer text = new Layer(3, LayerType.Text);
		Assert.IsType<LayerPropertyText>(text.layerProp);
		Assert.Equal("Text", text.layerProp.Name);
		Assert.Equal(3, text.layerProp.ID);
		Assert.Equal(LayerType.Text, text.layerProp.Type);
		Assert.Equal(LanviroSetup.TranspColor, text.layerProp.TPColor);
		Assert.Equal(LanviroSetup.DefaultDelay, text.animationDelay);

		Layer background = new Layer(0, LayerType.Background);
		Assert.IsType<LayerPropertyBase>(background.layerProp);
		Assert.Equal("Background", background.layerProp.Name);
		Assert.Equal("new layer", new Layer(2, LayerType.Pen).layerProp.Name);

		Bitmap image = Quadrants(10, 10);
		Layer layer = MakeLayer(image, new Point(4, 5));
		// SetImage is expected to keep its own copy, not the bitmap passed in.
		Assert.NotSame(image, layer.bm);
		Assert.Equal(Color.Red.ToArgb(), layer.bm.GetPixel(1, 1).ToArgb());
		Assert.Equal(new Point(4, 5), layer.layerProp.Location);

		layer.inplaceResizeImg = new Bitmap(3, 3);
		layer.ClearInplaceImg();
		Assert.Null(layer.inplaceResizeImg);
	}

	[Fact]
	public void PlainLayerGivesItsOwnBitmapAtItsLocation()
	{
		Layer layer = MakeLayer(Quadrants(20, 10), new Point(7, 8));
		LayerImageWrapper wrapper = layer.GetTransformedImg();
		// An untransformed layer is expected to return its own bitmap, not a copy, at its plain
		// location.
		Assert.Same(layer.bm, wrapper.bmp);
		Assert.Equal(new Point(7, 8), wrapper.loc);
		Assert.False(layer.IsTransformed());
	}

	[Fact]
	public void FlipsMirrorAndAnAngleTurnsClockwiseAboutTheCentre()
	{
		Layer layer = MakeLayer(Quadrants(20, 10), new Point(0, 0));
		layer.layerProp.X_Flip = true;
		layer.UpdateTransformedImg();
		Assert.Equal(Color.Blue.ToArgb(), At(layer.transformedLayerImg, 4, 2).ToArgb());
		Assert.Equal(Color.Red.ToArgb(), At(layer.transformedLayerImg, 15, 2).ToArgb());

		layer.layerProp.X_Flip = false;
		layer.layerProp.Y_Flip = true;
		layer.UpdateTransformedImg();
		Assert.Equal(Color.Lime.ToArgb(), At(layer.transformedLayerImg, 4, 2).ToArgb());
		Assert.Equal(Color.Red.ToArgb(), At(layer.transformedLayerImg, 4, 7).ToArgb());

		layer.layerProp.Y_Flip = false;
		layer.layerProp.Angle = 90;
		layer.UpdateTransformedImg();
		LayerImageWrapper turned = layer.transformedLayerImg;
		Assert.Equal(new Size(10, 20), turned.bmp.Size);
		// Turning a 20 by 10 image by 90 degrees gives 10 by 20 about the centre (10, 5), so the
		// top left is (10 - 5, 5 - 10) = (5, -5). Turning clockwise moves the red top left to the
		// top right and the lime bottom left to the top left.
		Assert.Equal(new Point(5, -5), turned.loc);
		Assert.Equal(Color.Lime.ToArgb(), At(turned, 2, 4).ToArgb());
		Assert.Equal(Color.Red.ToArgb(), At(turned, 7, 4).ToArgb());
		Assert.Equal(Color.Yellow.ToArgb(), At(turned, 2, 15).ToArgb());

		layer.layerProp.Location = new Point(30, 40);
		layer.UpdateTransformedImgLocOnly();
		// The same wrapper object that was read earlier is expected to move, to (30 + 5, 40 - 5).
		Assert.Equal(new Point(35, 35), turned.loc);
	}

	[Fact]
	public void TemplateMaskKeepsWhatIsUnderItsLightParts()
	{
		Bitmap red = new Bitmap(20, 10);
		using (Graphics g = Graphics.FromImage(red))
			g.Clear(Color.Red);
		Bitmap mask = new Bitmap(20, 10);
		using (Graphics g = Graphics.FromImage(mask))
		{
			g.Clear(Color.Black);
			g.FillRectangle(Brushes.White, 0, 0, 10, 10);
		}
		Layer layer = MakeLayer(red, new Point(0, 0));
		layer.layerProp.TemplateLayer = true;
		layer.layerProp.ShowMask = true;
		layer.layerProp.MaskImage = mask;
		Assert.True(layer.IsTransformed());

		LayerImageWrapper wrapper = layer.GetTransformedImg();
		Assert.Equal(255, wrapper.bmp.GetPixel(3, 5).A);
		Assert.Equal(0, wrapper.bmp.GetPixel(16, 5).A);
		// The mask acts on the transformed copy, and the layer's own bitmap keeps full alpha.
		Assert.Equal(255, layer.bm.GetPixel(16, 5).A);

		// Moved 10 left, the mask's dark right half lies over the image's left half.
		layer.layerProp.MaskRectangle = new Rectangle(-10, 0, 0, 0);
		layer.UpdateTransformedImg();
		Assert.Equal(0, layer.transformedLayerImg.bmp.GetPixel(3, 5).A);
		Assert.Equal(255, layer.transformedLayerImg.bmp.GetPixel(16, 5).A);
	}

	[Fact]
	public void ShadowAddsABlurredDarkCopyAtItsOffset()
	{
		Bitmap image = new Bitmap(40, 30);
		using (Graphics g = Graphics.FromImage(image))
			g.FillRectangle(Brushes.Red, 10, 10, 20, 10);
		Layer layer = MakeLayer(image, new Point(0, 0));
		layer.layerProp.ShadowX = 5;
		layer.layerProp.ShadowY = -3;
		LayerImageWrapper wrapper = layer.GetTransformedImg();

		Assert.Equal(new Size(45, 33), wrapper.bmp.Size);
		// The bitmap grows by 5 and 3. The expected location matches centring it on the layer,
		// since -5 / 2 and -3 / 2 truncate to -2 and -1.
		Assert.Equal(new Point(-2, -1), wrapper.loc);
		// The image is drawn at (0,3), the shadow at (5,0).
		Assert.Equal(Color.Red.ToArgb(), wrapper.bmp.GetPixel(12, 15).ToArgb());
		// The point (33, 10) lies inside the shadow's rectangle, x 15 to 35 and y 10 to 20, but to
		// the right of the red one, which ends at x 30.
		Color shadow = wrapper.bmp.GetPixel(33, 10);
		Assert.InRange(shadow.A, 10, 128);
		Assert.True(shadow.R < 40 && shadow.G < 40 && shadow.B < 40);
		// The blur spreads the shadow past the silhouette.
		Assert.InRange(wrapper.bmp.GetPixel(37, 12).A, 1, 128);
		Assert.Equal(0, wrapper.bmp.GetPixel(2, 2).A);
	}

	[Fact]
	public void ReplicateCopiesBitmapAndSettings()
	{
		Layer origin = MakeLayer(Quadrants(10, 10), new Point(3, 4));
		origin.layerProp.Angle = 45;
		origin.layerProp.X_Flip = true;
		origin.layerProp.Opacity = 60;
		origin.layerProp.Name = "origin";
		origin.layerProp.ShadowX = 4;
		Layer copy = new Layer(9, LayerType.Imaging);
		copy.LayerReplicate(origin);

		Assert.NotSame(origin.bm, copy.bm);
		Assert.Equal(Color.Blue.ToArgb(), copy.bm.GetPixel(8, 1).ToArgb());
		Assert.Equal(45, copy.layerProp.Angle);
		Assert.True(copy.layerProp.X_Flip);
		Assert.Equal(60, copy.layerProp.Opacity);
		Assert.Equal("origin", copy.layerProp.Name);
		Assert.Equal(new Point(3, 4), copy.layerProp.Location);
		// The copy keeps its own ID 9, and the shadow offset is not expected to carry over.
		Assert.Equal(9, copy.layerProp.ID);
		Assert.Equal(0, copy.layerProp.ShadowX);
	}

	[Fact]
	public void UnTransfPointTurnsAPointOfTheTurnedLayerBackToItsPixel()
	{
		Layer layer = MakeLayer(Quadrants(40, 20), new Point(0, 0));
		layer.layerProp.Angle = 90;
		LayerImageWrapper turned = layer.GetTransformedImg();
		// (15,25) in the document lies in the turned image's yellow part, and turns back to the
		// yellow pixel (35,15).
		Assert.Equal(Color.Yellow.ToArgb(), At(turned, 15 - turned.loc.X, 25 - turned.loc.Y).ToArgb());
		PointF back = layer.adjustUnTransfPoint(new PointF(15, 25));
		Assert.Equal(35, back.X, 3);
		Assert.Equal(15, back.Y, 3);

		// Flipped, then turned by 30: the flipped right middle point lies at 150 degrees.
		layer.layerProp.Angle = -30;
		layer.layerProp.X_Flip = true;
		// This point is 15 from the centre (20, 10) at 150 degrees, with y measured upward. It is
		// expected to map back to (35, 10), the original's right middle.
		PointF flippedTurned = new PointF(20 + 15 * (float)System.Math.Cos(150 * System.Math.PI / 180), 10 - 15 * (float)System.Math.Sin(150 * System.Math.PI / 180));
		back = layer.adjustUnTransfPoint(flippedTurned);
		Assert.Equal(35, back.X, 2);
		Assert.Equal(10, back.Y, 2);
	}

	[Fact]
	public void TransfPointKeepsPointsAtAngleZeroAndTurnsThemByTheAngle()
	{
		Layer layer = MakeLayer(Quadrants(40, 20), new Point(0, 0));
		Assert.Equal(new Point(5, 10), layer.adjustTransfPoint(new Point(5, 10)));
		layer.layerProp.Angle = 90;
		// At 90 degrees, (35, 10) is 15 right of the centre (20, 10), and it is expected to come
		// out 15 above the centre, at (20, -5).
		Assert.Equal(new Point(20, -5), layer.adjustTransfPoint(new Point(35, 10)));
	}

	[Fact]
	public void CorrectAngleWrapsTheFlippedAngle()
	{
		Layer layer = MakeLayer(Quadrants(4, 4), new Point(0, 0));
		layer.layerProp.Angle = -30;
		// Angles wrap into the range 0 to 360: -30 gives 330 and 400 gives 40.
		Assert.Equal(330f, layer.getCorrectAngle());
		layer.layerProp.Angle = 400;
		Assert.Equal(40f, layer.getCorrectAngle());
		layer.layerProp.Angle = -30;
		layer.layerProp.X_Flip = true;
		// One flip is expected to negate the angle before wrapping, so -30 becomes 30. A second
		// flip undoes this, giving 330 again.
		Assert.Equal(30f, layer.getCorrectAngle());
		layer.layerProp.Y_Flip = true;
		Assert.Equal(330f, layer.getCorrectAngle());

		layer.layerProp.X_Flip = layer.layerProp.Y_Flip = false;
		layer.layerProp.Angle = 0.5;
		// An angle of 0.5 is expected to count as untransformed, while an angle of 2 does not.
		Assert.False(layer.IsTransformed());
		layer.layerProp.Angle = 2;
		Assert.True(layer.IsTransformed());
	}
}
