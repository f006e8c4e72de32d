/*
 * Holds one image layer: its source bitmap, its property record, undo and redo stacks, and a
 * cached rendered version. UpdateTransformedImg builds that rendering from bm by optional masking,
 * flipping, rotation by getCorrectAngle and a drop shadow, then centers it on the layer's own
 * center. GetTransformedImg builds it lazily and otherwise returns the cache, so callers rebuild
 * it after changing bm or layerProp. adjustUnTransfPoint and adjustTransfPoint rotate a point
 * about the layer center by the corrected angle, the first in canvas coordinates with flips, the
 * second in bitmap coordinates without. LayerReplicate copies image and settings from another
 * layer onto this one.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;

namespace Lanviro
{
	[Serializable]
	public class Layer
	{
	    //layer(transparent image) property
	   
		public Bitmap bm;
	    //inplace resize use
	    public Bitmap inplaceResizeImg;

		/// <summary>
		/// Both stacks are created empty in InitLayerProperty; nothing in this class pushes or pops
		/// them.
		/// </summary>
		public Stack undoImgs;//list of Image
		public Stack redoImgs;//list of image
		/// <summary>
		/// Its concrete type depends on the LayerType passed to the constructor; see
		/// InitLayerProperty.
		/// </summary>
		public LayerPropertyBase layerProp;
		public Color layerColor;  //for thick border text color
	    /// <summary>
	    /// Cache of the rendered layer. It is null until UpdateTransformedImg or GetTransformedImg
	    /// runs, and UpdateTransformedImgLocOnly needs it set.
	    /// </summary>
	    public LayerImageWrapper transformedLayerImg;
	    /// <summary>
	    /// Separate from layerProp.Animation_Delay; LayerReplicate copies the property but not this
	    /// field.
	    /// </summary>
	    public int animationDelay = LanviroSetup.DefaultDelay;

	    public Layer(int id, LayerType type) 
		{
            // Creates layerProp and both stacks; bm stays null until SetImage or LayerReplicate,
            // so the point and transform methods need one of those first.
            this.InitLayerProperty(id, type);
			this.layerColor=System.Drawing.Color.Black;
		}

		private void InitLayerProperty(int id, LayerType type)
		{
		    // Text layers get the LayerPropertyText subtype; only Text and Background get a
		    // default name, and other types leave Name unset.
		    switch (type)
		    {
		        case LayerType.Text:
		            layerProp = new LayerPropertyText();
                    layerProp.Name = "Text";
		            break;
                case LayerType.Background:
                    layerProp = new LayerPropertyBase();
                    layerProp.Name = "Background";
                    break;
		        default:
		            layerProp = new LayerPropertyBase();
		            break;
		    }
                

			// Set after the switch so every subtype gets the same type, transparency key and ID.
			layerProp.Type = type;
			layerProp.TPColor = LanviroSetup.TranspColor;
			layerProp.ID = id;
            
			undoImgs= new Stack();
			redoImgs = new Stack();
		}


		public void SetImage(Image image, Point layerLocation)
		{
			// Copies the image into a new Bitmap, so the caller keeps its own image.
			// transformedLayerImg is not touched here, so the cache shows the old picture until
			// UpdateTransformedImg runs.
			bm= new Bitmap(image);
			layerProp.Location=layerLocation;
		}

		/// <summary>
		/// adjust the point back to the untransf image;
		/// </summary>
		/// <param name="originPoint"></param>
		/// <returns></returns>
		public PointF adjustUnTransfPoint(PointF originPoint)
		{
            //get Radius from center
            PointF newPoint = new PointF(originPoint.X, originPoint.Y);

		    // Center in canvas coordinates: location plus half the bitmap size, in float so odd
		    // sizes keep the half pixel.
		    PointF center = new PointF(layerProp.Location.X + bm.Width/2f, layerProp.Location.Y + bm.Height/2f);
			//pyth
            double radius = (float) Math.Sqrt(Math.Pow(Math.Abs(newPoint.X - center.X), 2) + Math.Pow(Math.Abs(newPoint.Y - center.Y), 2));

			//determine which quadrant
            int quadrant = 1;//1=top right
            // Screen Y grows downward, so "top" means Y below center.Y. Quadrant 1 (right of and
            // above center) is the fallthrough when no test below matches.
            if (newPoint.X >= center.X && newPoint.Y >= center.Y)
			{
                quadrant = 4; //bottom right
			}
            else if (newPoint.X <= center.X && newPoint.Y < center.Y)
			{
                quadrant = 2; //top left
			}
            else if (newPoint.X <= center.X && newPoint.Y >= center.Y)
			{
                quadrant = 3; //bottom left
			}

            // Only the magnitude of the angle from the horizontal, 0 to 90 degrees; the quadrant
            // restores the direction. A point straight above or below the center divides by zero,
            // giving infinity and 90 degrees.
            float arc = (float)Math.Atan(Math.Abs(center.Y - newPoint.Y) / Math.Abs(newPoint.X - center.X));
			//first convert arc to angle in terms of straight line in the circle
            float degree = 0;
            // Converts to a counterclockwise angle with Y pointing up, in -90 to 270 degrees.
            // Example: center (50,50) and point (60,50) give quadrant 4 with arc 0, so degree is
            // 0.
            if (quadrant == 1) {
                degree = (float)(arc * (180 / Math.PI));
            }else if (quadrant == 4) {
                degree = -(float)(arc * (180 / Math.PI));
            }else if (quadrant == 2) {
                degree = 180 - (float)(arc * (180 / Math.PI));
            }else{
                degree = 180 + (float)(arc * (180 / Math.PI));
            }

            // Adds the layer rotation, itself 0 to 360, so the sum lies in -90 to 630 and one wrap
            // below brings it into 0 to 360.
            float originalDegree = degree + getCorrectAngle();
			
			if (originalDegree < 0 )
			{
				originalDegree = 360+originalDegree;
			} else if (originalDegree > 360		)
			{
				originalDegree = originalDegree - 360;
			}

            
             // Offsets are taken as magnitudes, and the branches below give them signs by
             // quadrant. The angle is truncated to int to choose a branch, so 90.7 is treated as
             // exactly 90 and lands straight above the center. Continuing the example with Angle
             // 90 and no flips: 0 + 90 = 90, giving (50,40).
             float x = Math.Abs((float)(radius * Math.Cos(originalDegree / 180 * Math.PI)));
             float y = Math.Abs((float)(radius * Math.Sin(originalDegree / 180 * Math.PI)));
             //top right (0 to 90)
                 if ((int)originalDegree == 0 || (int)originalDegree == 360)
                 {
                     newPoint.X = center.X + (float)radius;
                     newPoint.Y = center.Y;
                 }else if ((int)originalDegree == 90)
                 {
                     newPoint.X = center.X;
                     newPoint.Y = center.Y - (float)radius;
                 }else if ((int)originalDegree == 180)
                 {
                     newPoint.X = center.X - (float)radius;
                     newPoint.Y = center.Y;
                 }
                else if ((int)originalDegree == 270)
                 {
                     newPoint.X = center.X;
                     newPoint.Y = center.Y + (float)radius;
                 }
                else if ((int)originalDegree > 0 && (int)originalDegree < 90)
                 {
                     newPoint.Y = center.Y - y;
                     newPoint.X = center.X + x;
                 }
                 else if ((int)originalDegree > 90 && (int)originalDegree < 180)
                 {
                     newPoint.Y = center.Y - y; 
                     newPoint.X = center.X - x;
                 }
                 //bottom left (180 to 270)
                 else if ((int)originalDegree > 180 && (int)originalDegree < 270)
                 {
                     newPoint.Y = center.Y + y; 
                     newPoint.X = center.X - x;
                 }
                 //bottom right (270 to 360)
                 else if ((int)originalDegree > 270 && (int)originalDegree < 360)
                 {
                     newPoint.Y = center.Y + y; 
                     newPoint.X = center.X + x;
                 }


            // Flips mirror the rotated point across the center, after rotation.
            if (layerProp.X_Flip)
            {
                newPoint.X = center.X - (newPoint.X - center.X);
            }
            if (layerProp.Y_Flip)
            {
                newPoint.Y = center.Y - (newPoint.Y - center.Y);
            }

			return newPoint;
		}

		/// <summary>
		/// Calculate the mouse movement position in terms of current transformed image
		/// </summary>
		/// <param name="originPoint"></param>
		/// <returns></returns>
		public Point adjustTransfPoint(Point originPoint)
		{
            //get Radius from center
            Point newPoint = new Point(originPoint.X, originPoint.Y);

            // Center is in bitmap coordinates with integer halves, unlike adjustUnTransfPoint,
            // which adds the layer location.
            Point center = new Point(bm.Width / 2 , bm.Height / 2);
			//pyth
            double radius = Math.Sqrt(Math.Pow(Math.Abs(newPoint.X - center.X), 2) + Math.Pow(Math.Abs(newPoint.Y - center.Y), 2));

		    // Signed atan covers only -90 to 90 degrees, so points left of center get PI added to
		    // reach the other half circle. A point straight above or below gives an infinite ratio
		    // and plus or minus 90 degrees.
		    double arc = Math.Atan((double) (center.Y - newPoint.Y)/(double) (newPoint.X - center.X));
            if(newPoint.X - center.X < 0)
                arc += Math.PI;

            // Rotates by the corrected angle converted to radians; flips are not applied here.
            arc += getCorrectAngle() * Math.PI / 180;
         

            // Casting truncates toward zero. Example: 100x100 bitmap, point (60,50), Angle 90: arc
            // 0 becomes PI/2, cos gives about 6e-17 which truncates to 0, so the result is
            // (50,40).
            newPoint.X = center.X + (int) (radius * Math.Cos(arc));
			newPoint.Y = center.Y - (int) (radius * Math.Sin(arc));

            return newPoint;
		}

	    /**
         * get the angle of the image in the forward direction
         */
	    public float getCorrectAngle()
	    {
	        // Each flip reverses the rotation direction, and two flips cancel: Angle 30 becomes
	        // 330, then 30 again.
	        float angle = (float) layerProp.Angle;
			if (layerProp.X_Flip)
			{
				angle = 360-angle;
			}
			if (layerProp.Y_Flip)
			{
				angle = 360-angle;
			}
			// These range checks wrap the adjusted angle. Without flips, -30 becomes 330 and 400
			// becomes 40; with one flip, -30 becomes 30.
			if (angle < 0)
			{
				angle = 360+angle;
			}
			
			// Exactly 360 is kept as 360, and only one wrap is done, so an Angle of -400 without
			// flips still returns -40.
			if (angle > 360		)
			{
				angle = angle - 360;
			}

	        return angle;
	    }

	    /// <summary>
		/// check if the layer has been transformed
		/// </summary>
		/// <returns></returns>
		public bool IsTransformed()
		{
            // Rotations under one degree count as none. A template layer with a mask counts as
            // transformed even when unrotated, so UpdateTransformedImg takes the copying path
            // where masks are applied.
            return 
                layerProp.X_Flip || 
                layerProp.Y_Flip || 
                Math.Abs(this.getCorrectAngle()) >= 1f ||
                (layerProp.TemplateLayer && layerProp.MaskImage != null);
		}

	    /// <summary>
	    /// Update transformed image coordinates only
	    /// </summary>
	    public void UpdateTransformedImgLocOnly()
	    {
            // Recenters the cached image on the layer center without rebuilding it;
            // transformedLayerImg must not be null. Example: bm 100x80 at (10,20) gives center
            // (60,60), and a 120x120 cached image moves to (0,0).
            Point center = new Point(bm.Width / 2 + layerProp.Location.X, bm.Height / 2 + layerProp.Location.Y);
            Point newLoc = new Point(center.X - transformedLayerImg.bmp.Width / 2, center.Y - transformedLayerImg.bmp.Height / 2);
	        transformedLayerImg.loc = newLoc;
	    }

        /// <summary>
        /// update the transformed image
        /// </summary>
        /// Optimizing note: There is a clone of each image each time a layer is move (subpixel: thismove:round,lastmove:round). 
        /// There might be a way to avoid the updating of the layer image if the only thing is changed is Location.
        public void UpdateTransformedImg()
        {
            // The previous wrapper's clean is called before a new wrapper replaces it.
            if (transformedLayerImg != null)
            {
                transformedLayerImg.clean();
            }

            Bitmap trnsImg;

            if (IsTransformed())
            {
                // Works on a clone so masking, flipping and rotating never alter bm.
                trnsImg = (Bitmap)bm.Clone();
				
                //loading mask
                if (layerProp.TemplateLayer && layerProp.ShowMask && layerProp.MaskImage != null)
                {
                    Rectangle maskPlacement = layerProp.MaskRectangle;
                    // A zero width or height in MaskRectangle means the mask spans the whole image
                    // in that direction.
                    if (maskPlacement.Width == 0)
                        maskPlacement.Width = trnsImg.Width;
                    if (maskPlacement.Height == 0)
                        maskPlacement.Height = trnsImg.Height;

                    // The grayscale mask is scaled to the full placement size before clipping, so
                    // clipping picks part of the scaled mask instead of rescaling it.
                    using (Bitmap maskImg = ImageUtil.ResizeBitmap(ImageUtil.ConvertToGrayscale(layerProp.MaskImage), maskPlacement.Width, maskPlacement.Height, true))
                    {
                        // The placement is clipped to the image, and the mask is skipped when
                        // nothing overlaps. A negative origin gives the offset into the mask.
                        Point maskOrigin = maskPlacement.Location;
                        maskPlacement.Intersect(new Rectangle(0, 0, trnsImg.Width, trnsImg.Height));
                        if (maskPlacement.Width > 0 && maskPlacement.Height > 0)
                        {
                            // The source rectangle has the clipped size. Its origin is 0 when the
                            // placement starts inside the image, or the cut-off amount when it
                            // starts before it. Example: placement X -20, width 100, on a 60-wide
                            // image clips to X 0, width 60, so mask columns 20 to 79 are used.
                            Rectangle maskSource = maskPlacement;
                            if (maskSource.X > 0)
                                maskSource.X = 0;
                            else if (maskOrigin.X < 0)
                                maskSource.X = -maskOrigin.X;
                            if (maskSource.Y > 0)
                                maskSource.Y = 0;
                            else if (maskOrigin.Y < 0)
                                maskSource.Y = -maskOrigin.Y;

                            ImageUtil.AppyGrayScaleMask(
                                trnsImg,
                                maskImg.Clone(maskSource, PixelFormat.Format32bppArgb),
                                maskPlacement,
                                layerProp.Opacity,
                                true, // apply brightness
                                false // do not delete alpha channel (so that the Bitmap to be saved would create a image utilizing the alpha channel)
                                ); 
                        }
                    }
                }
				
                // Flips are applied before rotation, matching the angle mirroring in
                // getCorrectAngle.
                if (layerProp.X_Flip)
                {
                    trnsImg.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
                if (layerProp.Y_Flip)
                {
                    // Rotate180FlipX has the same effect as RotateNoneFlipY, a vertical mirror.
                    trnsImg.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                float angle = getCorrectAngle();
                if (Math.Abs(angle) >= 1f)
                {
                    // The using disposes the clone once RotateImage has returned its new bitmap;
                    // bm itself never reaches this path.
                    using (Bitmap unrotated = trnsImg)
                        trnsImg = ImageUtil.RotateImage(unrotated, angle);
                }
                
            }
            else
            {
                // Untransformed layers reuse bm directly without a copy, which is why later
                // disposals check against bm.
                trnsImg = bm;
            }

            if (layerProp.ShadowX != 0 || layerProp.ShadowY != 0)
            {
                // The canvas grows by the shadow offset so both shadow and image fit. Example: a
                // 100x50 image with ShadowX 5 and ShadowY -3 gives 105x53, with the shadow drawn
                // at (5,0) and the image at (0,3).
                Bitmap result = new Bitmap(trnsImg.Width + Math.Abs(layerProp.ShadowX), trnsImg.Height + Math.Abs(layerProp.ShadowY));
                Bitmap shadow = ImageUtil.CreateShadowImage(trnsImg);
                shadow = ImageUtil.GetBluredImage(shadow, 6, true);
                Graphics g = Graphics.FromImage(result);

                ColorMatrix cmShadow = new ColorMatrix();

                Rectangle src = new Rectangle(0, 0, shadow.Width, shadow.Height);
                Rectangle dest = new Rectangle(Math.Max(0, layerProp.ShadowX), Math.Max(0, layerProp.ShadowY), trnsImg.Width, trnsImg.Height);
                PointF[] destPara = { new PointF(dest.X, dest.Y), new PointF(dest.X + dest.Width, dest.Y), new PointF(dest.X, dest.Y + dest.Height) };
                // ShadowOpacity is a percentage that scales the alpha channel, so 50 gives half
                // alpha; the default ColorMatrix leaves the other channels unchanged.
                cmShadow.Matrix33 = layerProp.ShadowOpacity * 0.01f;
                ImageAttributes iaShadow = ImageUtil.getTransImageAttr(layerProp.TPColor, cmShadow, layerProp.TPRangeRed, layerProp.TPRangeGreen, layerProp.TPRangeBlue, true);

                g.DrawImage(shadow, destPara, src, GraphicsUnit.Pixel, iaShadow);

                src = new Rectangle(0, 0, trnsImg.Width, trnsImg.Height);
                Rectangle imageDest = new Rectangle(Math.Max(0, -layerProp.ShadowX), Math.Max(0, -layerProp.ShadowY), trnsImg.Width, trnsImg.Height);
                PointF[] imageDestPara = { new PointF(imageDest.X, imageDest.Y), new PointF(imageDest.X + imageDest.Width, imageDest.Y), new PointF(imageDest.X, imageDest.Y + imageDest.Height) };
                g.DrawImage(trnsImg, imageDestPara, src, GraphicsUnit.Pixel);

                g.Dispose();
                shadow.Dispose();
                // The layer's own bitmap is kept alive; only an intermediate copy is released.
                if (trnsImg != bm)
                    trnsImg.Dispose();

                trnsImg = result;
            }

			// The result is centered on the layer center, so growth from rotation or shadow
			// spreads evenly around it. Continuing the shadow example at location (0,0): center
			// (50,25), and the 105x53 result is placed at (-2,-1).
			Point center = new Point(bm.Width / 2 + layerProp.Location.X, bm.Height / 2 + layerProp.Location.Y);

            Point transfSource = new Point(center.X - trnsImg.Width / 2,
                center.Y - trnsImg.Height / 2);
            
			// The third argument is true exactly when the wrapper holds bm itself.
			this.transformedLayerImg= new LayerImageWrapper(trnsImg,transfSource, bm == trnsImg);
		}

		public LayerImageWrapper GetTransformedImg()
		{
			// Builds on first use only; later calls return the cache until UpdateTransformedImg is
			// called again.
			if (this.transformedLayerImg==null)
			{
				this.UpdateTransformedImg();
			}

			return transformedLayerImg;

		}

	    public void ClearInplaceImg()
	    {
	        // Calling this again after clearing does nothing, since the field is then null.
	        if (inplaceResizeImg != null)
	        {
	            inplaceResizeImg.Dispose();
	            inplaceResizeImg = null;
	        }
	    }


		/// <summary>
		/// ID, TemplateLayer, shadow settings, the undo stacks, the animationDelay field and the
		/// cached transformed image are not copied, so GetTransformedImg keeps any earlier cache
		/// until UpdateTransformedImg runs.
		/// </summary>
		public void LayerReplicate(Layer originLayer)
		{
			//copy other unsaved info
			this.layerProp.Angle = originLayer.layerProp.Angle;
			this.bm = (Bitmap)originLayer.bm.Clone();
			this.layerProp.X_Flip = originLayer.layerProp.X_Flip;
			this.layerProp.Y_Flip = originLayer.layerProp.Y_Flip;
			this.layerProp.Lock = originLayer.layerProp.Lock;
			this.layerProp.Opacity = originLayer.layerProp.Opacity;
			// Rebuilt from its ARGB components, giving an unnamed color with the same channel
			// values.
			this.layerProp.TPColor = System.Drawing.Color.FromArgb(
				originLayer.layerProp.TPColor.A,
				originLayer.layerProp.TPColor.R,
				originLayer.layerProp.TPColor.G,
				originLayer.layerProp.TPColor.B);
			this.layerProp.TPRangeBlue = originLayer.layerProp.TPRangeBlue;
			this.layerProp.TPRangeGreen = originLayer.layerProp.TPRangeGreen;
			this.layerProp.TPRangeRed = originLayer.layerProp.TPRangeRed;
			this.layerProp.TPDisable = originLayer.layerProp.TPDisable;
			this.layerProp.Blend_Mode = originLayer.layerProp.Blend_Mode;
			this.layerProp.Animation_Delay= originLayer.layerProp.Animation_Delay;
			this.layerProp.Name= originLayer.layerProp.Name;
			this.layerProp.MaskByteArray= originLayer.layerProp.MaskByteArray;
            this.layerProp.MaskImage = originLayer.layerProp.MaskImage;
            this.layerProp.MaskRectangle = originLayer.layerProp.MaskRectangle;
			this.layerProp.ShowMask= originLayer.layerProp.ShowMask;
			this.layerProp.Type= originLayer.layerProp.Type;
			this.layerProp.Prompt_Text= originLayer.layerProp.Prompt_Text;
			this.layerProp.Hide= originLayer.layerProp.Hide;
			this.layerProp.ShowBorder= originLayer.layerProp.ShowBorder;
			this.layerColor = originLayer.layerColor;
			this.layerProp.Location=originLayer.layerProp.Location;
		}
	}
}
