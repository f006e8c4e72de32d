 /*
  * Holds the editable settings of one layer as plain read/write properties. ComponentModel
  * attributes group and hide them in a property grid, and XmlSerializer attributes shape how they
  * are written out. MaskByteArray and TColor turn a Bitmap and a Color into forms that XML can
  * carry, so the grid edits MaskImage and TPColor while the serializer reads and writes their
  * twins over the same fields. The constructors only seed defaults, and no setter validates or
  * clamps its value, so ranges such as opacity are up to callers.
  */
 using System;
 using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using System.IO;
using System.IO.Compression;
namespace Lanviro
{
    /// <summary>
    /// XmlInclude lets an XmlSerializer built for this base type also write and read
    /// LayerPropertyText instances held in base-typed members, tagging them with their derived
    /// type.
    /// </summary>
    [Serializable]
    [DefaultProperty("LayerPropertyBase")]
    [XmlInclude(typeof(LayerPropertyText))]
    public class LayerPropertyBase
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor, and on deserialization these
        /// defaults stand for any element missing from the XML. ID is not set and stays 0, and
        /// TPDisable keeps its field initializer value, true.
        /// </summary>
        public LayerPropertyBase()
        {
            Name = "new layer";
            Lock = false;
            // Opacity starts at 100; the setter accepts any int, so keeping it in range is up to
            // callers.
            Opacity = 100;
            ShowBorder = false;
            // Color.Empty means no transparent color has been chosen. Its ARGB value is 0, so
            // after a round trip through TColor it comes back as Color.FromArgb(0), which has the
            // same components but is no longer IsEmpty.
            TPColor = Color.Empty;
            TPRangeBlue = 0;
            TPRangeGreen = 0;
            TPRangeRed = 0;
            Type = LayerType.Imaging;
            Hide = false;
            X_Flip = false;
            Y_Flip = false;
            Location = new Point(0, 0);
            Blend_Mode = BlendMode.NORMAL;
        }
        /// <summary>
        /// Copies ID, lock, opacity, border, transparency color and ranges, type and hide flag from
        /// lp. Name is set to an empty string, and flips, location and blend mode get defaults
        /// instead of being read from lp. Fields not named here, such as shadow, angle, template
        /// and mask settings, keep their field initializers.
        /// </summary>
        public LayerPropertyBase(Lanviro.LayerProperty lp)
        {
            ID = lp.ID;
            Name = "";
            Lock = lp.Lock;
            Opacity = lp.Opacity;
            ShowBorder = lp.ShowBorder;
            TPColor =lp.TPColor;
            TPRangeBlue = lp.TPRangeBlue;
            TPRangeGreen = lp.TPRangeGreen;
            TPRangeRed = lp.TPRangeRed;
            Type = lp.Type;
            Hide = lp.Hide;
            X_Flip = false;
            Y_Flip = false;
            Location = new Point(0, 0);
            Blend_Mode = BlendMode.NORMAL;
            
        }

        #region Variables
        private int _ID;
        private string _name;
        /// <summary>
        /// These initializers run for both constructors before either body, and the constructor
        /// bodies then overwrite some of them.
        /// </summary>
        private BlendMode _blendMode = BlendMode.NORMAL;
        private int _animation_delay;
        private LayerType _type = LayerType.Imaging;
        private bool _lock;
        private int _opacity;
        private bool _showBorder;
        private bool _hide;
        /// <summary>
        /// Transparent-color keying starts switched off (true means disabled), and neither
        /// constructor changes it.
        /// </summary>
        private bool _disableTransparentColor = true;
        private Color _transparentColor = Color.Empty;
        private double _angle;
        private Point _location;
        private bool _xflip;
        private bool _yflip;
        private int _redRange;
        private int _greenRange;
        private int _blueRange;
        /// <summary>
        /// Shadow opacity defaults to 50, while the shadow offsets start at 0 and 0.
        /// </summary>
        private int _shadowOpacity = 50;
        private bool _templateLayer;
        private string _promptText;
        private Bitmap _maskImage;
        private Rectangle _maskRectangle;
        private bool _showMask;
        private int _shadowPositionX;
        private int _shadowPositionY;
        #endregion
        #region Template Layer
        /// <summary>Template Layer</summary>
        [Description("Is it a template layer?"), Category("Template")]
        public bool TemplateLayer
        {
            get { return _templateLayer; }
            set { _templateLayer = value; }

        }

        [Browsable(false),Description("Prompt Text"), Category("Template")]
        public string Prompt_Text
        {
            get { return _promptText; }
            set { _promptText = value; }

        }


        /// <summary>
        /// XmlIgnore keeps the serializer away from the Bitmap itself; the image travels through
        /// MaskByteArray, which reads and writes this same field.
        /// </summary>
        [Description("Mask Image"), XmlIgnore(), Category("Template")]
        public Bitmap MaskImage
        {
            get { return _maskImage; }
            set { _maskImage = value; }

        }
        /// <summary>
        /// Serialized under the element name MaskImage, which XmlSerializer writes as base64 text,
        /// and hidden from the grid because it mirrors MaskImage.
        /// </summary>
        [XmlElement("MaskImage")]
        [Browsable(false)]
        public byte[] MaskByteArray
        {
            get
            {

                if (_maskImage != null)
                {
                    // ConvertTo runs on every get, so each read of this property encodes the whole
                    // image again.
                    TypeConverter bitmapConverter =
                                  TypeDescriptor.GetConverter(_maskImage.GetType());
                    return (byte[])bitmapConverter.ConvertTo(_maskImage, typeof(byte[]));
                }
                else
                    return null;
            }
            set
            {
                // A null array clears the mask. Other bytes are decoded into a new Bitmap over a
                // MemoryStream that is left open, as GDI+ needs the stream for the bitmap's
                // lifetime. Bytes that are not a valid image make the Bitmap constructor throw
                // during deserialization.
                if (value != null)
                    _maskImage = new Bitmap(new MemoryStream(value));
                else
                    _maskImage = null;
            }
        }

        [Description("Mask Size"), Category("Template")]
        public Rectangle MaskRectangle
        {
            get { return _maskRectangle; }
            set { _maskRectangle = value; }

        }

        [Description("Show mask"), Category("Template")]
        public bool ShowMask
        {
            get { return _showMask; }
            set { _showMask = value; }

        }
        #endregion
        #region Info
        /// <summary>
        /// ReadOnly only stops editing in the property grid; code and the serializer still set ID
        /// through the public setter.
        /// </summary>
        [Category("Info")]
        [ReadOnly(true),Description("ID of layer")]
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        [Category("Info"), Description("Layer name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>获取或设置图层的混合模式</summary>
        [System.ComponentModel.Description("Blend Mode")]
        [System.ComponentModel.Category("Info")]
        public BlendMode Blend_Mode
        {
            get { return _blendMode; }
            set { _blendMode = value; }
        }

        /// <summary>获取或设置动画播放延迟</summary>
        [System.ComponentModel.Description("Animation Delay")]
        [System.ComponentModel.Category("V-Animation")]
        public int Animation_Delay
        {
            get { return _animation_delay; }
            set { _animation_delay = value; }
        }
        /// <summary>获取图片图层的类型</summary>
        [Description("Type of layer")]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("Info")]
        public LayerType Type
        {
            get { return this._type; }
            set { this._type = value; }
        }

        /// <summary>锁定?</summary>
        [System.ComponentModel.Category("View")]
        [System.ComponentModel.Description("Lock the layer")]
        public bool Lock
        {
            get { return this._lock; }
            set { this._lock = value; }
        }

        /// <summary>透明度</summary>
        [System.ComponentModel.Category("View")]
        [System.ComponentModel.Description("Opacity")]
        public int Opacity
        {
            get { return this._opacity; }
            set { this._opacity = value; }
        }

        /// <summary>绘制边框?</summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("View")]
        [System.ComponentModel.Description("Show the layerBorder")]
        public bool ShowBorder
        {
            get { return this._showBorder; }
            set { this._showBorder = value; }
        }

        /// <summary>获取或设置是否隐藏</summary>
        [System.ComponentModel.Category("View")]
        [System.ComponentModel.Description("Hide the layer")]
        public bool Hide
        {
            get { return this._hide; }
            set { this._hide = value; }
        }
        #endregion
        #region Transparent Color
        /// <summary>Is it disable?</summary>
        [System.ComponentModel.Category("Transparency")]
        [System.ComponentModel.Description("Disable Transprent Color")]
        public bool TPDisable
        {
            get { return this._disableTransparentColor; }
            set { this._disableTransparentColor = value; }
        }
        /// <summary>Transparent color</summary>
        [System.ComponentModel.Category("Transparency")]
        [System.ComponentModel.Description("Color of transparency")]
        public Color TPColor
        {
            get { return this._transparentColor; }
            set { this._transparentColor = value; }
        }
        /// <summary>
        /// Packs TPColor into a single ARGB int so it can be serialized as a number: opaque red,
        /// 0xFFFF0000, is stored as -65536. Setting it rebuilds the color with Color.FromArgb, so a
        /// named color comes back as an unnamed one with equal components.
        /// </summary>
        [Browsable(false)]
        public int TColor
        {
            get { return _transparentColor.ToArgb(); }
            set { _transparentColor = Color.FromArgb(value); }
        }
        /// <summary>Transparent color range: Red</summary>
        [System.ComponentModel.Category("Transparency")]
        [System.ComponentModel.Description("Transparent color range for Red")]
        public int TPRangeRed
        {
            get { return this._redRange; }
            set { this._redRange = value; }
        }

        /// <summary>Transparent color range: Green</summary>
        [System.ComponentModel.Category("Transparency")]
        [System.ComponentModel.Description("Transparent color range for Green")]
        public int TPRangeGreen
        {
            get { return this._greenRange; }
            set { this._greenRange = value; }
        }

        /// <summary>Transparent color range: Blue</summary>
        [System.ComponentModel.Category("Transparency")]
        [System.ComponentModel.Description("Transparent color range for Blue")]
        public int TPRangeBlue
        {
            get { return this._blueRange; }
            set { this._blueRange = value; }
        }
        #endregion
        #region Shadow
        /// <summary>Shadow opacity</summary>
        [System.ComponentModel.Category("Shadow")]
        [System.ComponentModel.Description("Shadow opacity")]
        public int ShadowOpacity
        {
            get { return this._shadowOpacity; }
            set { this._shadowOpacity = value; }
        }

        [System.ComponentModel.Category("Shadow")]
        [System.ComponentModel.Description("Shadow Position X")]
        public int ShadowX
        {
            get { return this._shadowPositionX; }
            set { this._shadowPositionX = value; }
        }

        [System.ComponentModel.Category("Shadow")]
        [System.ComponentModel.Description("Shadow Position Y")]
        public int ShadowY
        {
            get { return this._shadowPositionY; }
            set { this._shadowPositionY = value; }
        }
        #endregion
        #region Misc
        /// <summary>获取或设置图层旋转的角度</summary>
        [Description("Hide the layer")]
        [System.ComponentModel.Category("Misc")]
        public double Angle
        {
            get { return this._angle; }
            set { this._angle = value; }
        }

        /// <summary>获取或设置图层的位置</summary>
        [Description("Layer location")]
        [Category("Misc")]
        public Point Location
        {
            get { return this._location; }
            set { this._location = value; }
        }

        /// <summary>
        /// Both flips are hidden from the grid, so only code changes them, and both constructors
        /// reset them to false.
        /// </summary>
        [Browsable(false),Description("Layer Horizontal Flip"), Category("Misc")]
        public bool X_Flip
        {
            get { return this._xflip; }
            set { this._xflip = value; }
        }
        [Browsable(false),Description("Layer Vertical Flip"), Category("Misc")]
        public bool Y_Flip
        {
            get { return this._yflip; }
            set { this._yflip = value; }
        }
        #endregion
    }
}
