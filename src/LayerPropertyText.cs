/*
 * Extends the base layer settings with the text, font, fill and outline options of a text layer,
 * all as unvalidated read/write properties. As in the base, a Bitmap or Color that is handed to
 * XML indirectly is paired with a hidden twin, a byte array or ARGB int, that works over the same
 * field. The class has no constructor of its own, so a new instance gets the base defaults, and
 * every text field starts at its type's default: null, 0, false or Color.Empty.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
namespace Lanviro
{
    /// <summary>
    /// Names the base type for XmlSerializer, mirroring the base class's XmlInclude of this class.
    /// </summary>
    [Serializable]
    [DefaultProperty("LayerPropertyText")]
    [XmlInclude(typeof(LayerPropertyBase))]

    public class LayerPropertyText : LayerPropertyBase
    {
        #region Text
        private string _text;
        [System.ComponentModel.Description("Art Text"), Category("Text")]
        public string Art_Text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        private string _fontName;
        [System.ComponentModel.Category("Text"),
       System.ComponentModel.Description("Font Name")]
        public string Art_Font_Name
        {
            get { return this._fontName; }
            set { this._fontName = value; }
        }

        private float _fontSize;
        [System.ComponentModel.Description("Font Size"), Category("Text")]
        public float Art_Font_Size
        {
            get { return this._fontSize; }
            set { this._fontSize = value; }
        }

        private FontStyle _fontStyle;
        [System.ComponentModel.Category("Text"),
      System.ComponentModel.Description("Font Style")]
        public FontStyle Art_Style
        {
            get { return this._fontStyle; }
            set { this._fontStyle = value; }
        }
        /// <summary>
        /// Gradient direction and mode are free strings, not enums; this class does not check them,
        /// so any value set is stored and serialized as is.
        /// </summary>
        private string _gradientDirection;
        [System.ComponentModel.Description("Gradient Direction"), Category("Text")]
        public string Gradient_Direction
        {
            get { return this._gradientDirection; }
            set { this._gradientDirection= value; }
        }
        private int _gradientSize;
        [System.ComponentModel.Description("Gradient Size"), Category("Text")]
        public int Gradient_size
        {
            get { return this._gradientSize; }
            set { this._gradientSize = value; }
        }
        private string _gradientMode;
        [System.ComponentModel.Description("Gradient Mode"), Category("Text")]
        public string Gradient_mode
        {
            get { return this._gradientMode; }
            set { this._gradientMode = value; }
        }
        /// <summary>
        /// Ignored by XmlSerializer; the color is written through PColor, which shares this field.
        /// </summary>
        private Color _primaryColor;
        [System.ComponentModel.Category("Text"),
        System.ComponentModel.Description("PrimaryColor")]
        [XmlIgnore()]
        public Color PrimaryColor
        {
            get { return this._primaryColor; }
            set { this._primaryColor = value; }
        }
        /// <summary>
        /// ARGB form of PrimaryColor for XML: opaque blue, 0xFF0000FF, becomes -16776961. An unset
        /// PrimaryColor is Color.Empty, which writes 0 and reads back as fully transparent black.
        /// </summary>
        [Browsable(false)]
        public int PColor
        {
            get { return _primaryColor.ToArgb(); }
            set { _primaryColor = Color.FromArgb(value); }
        }
        private Color _secondaryColor;
        [System.ComponentModel.Description("Secondary Color"), Category("Text")]
        [XmlIgnore()]
        public Color SecondaryColor
        {
            get { return this._secondaryColor; }
            set { this._secondaryColor = value; }
        }
        /// <summary>
        /// Same ARGB round trip as PColor, for SecondaryColor.
        /// </summary>
        [Browsable(false)]
        public int SColor
        {
            get { return _secondaryColor.ToArgb(); }
            set { _secondaryColor = Color.FromArgb(value); }
        }
        private System.Drawing.Drawing2D.HatchStyle _hatchStyle;
        [System.ComponentModel.Description("Hatch Style"), Category("Text")]
        public System.Drawing.Drawing2D.HatchStyle HatchBrushStyle
        {
            get { return this._hatchStyle; }
            set { this._hatchStyle = value; }
        }
        /// <summary>
        /// Hidden from XmlSerializer; the image is carried by TextureByteArray instead.
        /// </summary>
        private Bitmap _textureImage;
        [System.ComponentModel.Category("Text"),
        System.ComponentModel.Description("Texture image")]
        [XmlIgnore()]
        public Bitmap TextureImage
        {
            get { return this._textureImage; }
            set { this._textureImage = value; }
        }
        /// <summary>
        /// Serialized as the TextureImage element. Each get encodes the current bitmap anew through
        /// its TypeConverter and returns null when there is no texture.
        /// </summary>
        [Browsable(false)]
        [XmlElement("TextureImage")]
        public byte[] TextureByteArray
        {
            get
            {

                if (_textureImage != null)
                {
                    TypeConverter bitmapConverter =
                                  TypeDescriptor.GetConverter(_textureImage.GetType());
                    return (byte[])bitmapConverter.ConvertTo(_textureImage, typeof(byte[]));
                }
                else
                    return null;
            }
            set
            {
                // Null clears the texture. Other bytes are decoded into a new Bitmap over a stream
                // that stays open with it, and invalid image data throws.
                if (value != null)
                    _textureImage = new Bitmap(new MemoryStream(value));
                else
                    _textureImage = null;
            }
        }
        /// <summary>
        /// UseTexture, UseHatchBrush and UseGradient are separate flags; nothing here prevents more
        /// than one being true at once.
        /// </summary>
        private bool _useTexture;
        [System.ComponentModel.Description("Use texture to the text"), Category("Text")]
        public bool UseTexture
        {
            get { return this._useTexture; }
            set { this._useTexture = value; }
        }
        private bool _useHatchBrush;
        [System.ComponentModel.Category("Text"),
        System.ComponentModel.Description("Use hatch brush to the text")]
        public bool UseHatchBrush
        {
            get { return this._useHatchBrush; }
            set { this._useHatchBrush = value; }
        }
        private bool _useGradient;
        [System.ComponentModel.Description("Use gradient to the text"), Category("Text")]
        public bool UseGradient
        {
            get { return this._useGradient; }
            set { this._useGradient = value; }
        }
        /// <summary>
        /// Holds the ID of another layer as a plain int, and no link is checked here. 0 is both the
        /// default and the ID a layer gets from the base parameterless constructor.
        /// </summary>
        private int _linkedTextId;
        [System.ComponentModel.Description("Gradient Size"), Category("Text")]
        public int LinkedTextID
        {
            get { return this._linkedTextId; }
            set { this._linkedTextId = value; }
        }
        private string _outlineOption;
        [System.ComponentModel.Description("Outline Mode"), Category("Text")]
        public string Outline_mode
        {
            get { return this._outlineOption; }
            set { this._outlineOption= value; }
        }
        /// <summary>
        /// Outline thicknesses are plain ints with no lower bound, defaulting to 0.
        /// </summary>
        private int _outline1Thickness;
        [System.ComponentModel.Category("Text"),
        System.ComponentModel.Description("Outline1 Thickness")]
        public int Outline1Thickness
        {
            get { return this._outline1Thickness; }
            set { this._outline1Thickness = value; }
        }
        private int _outline2Thickness;
        [System.ComponentModel.Category("Text"),
        System.ComponentModel.Description("Outline2 Thickness")]
        public int Outline2Thickness
        {
            get { return this._outline2Thickness; }
            set { this._outline2Thickness = value; }
        }
        /// <summary>
        /// Unlike PrimaryColor, this property is not XmlIgnore, so the serializer sees both it and
        /// O1Color, which share one field.
        /// </summary>
        private Color _outline1Color;
        [System.ComponentModel.Category("Text"),
        System.ComponentModel.Description("Outline1 Color")]
        public Color Outline1Color
        {
            get { return this._outline1Color; }
            set { this._outline1Color = value; }
        }
        /// <summary>
        /// ARGB int twin of Outline1Color, hidden from the grid; setting it replaces the color via
        /// Color.FromArgb.
        /// </summary>
        [Browsable(false)]
        public int O1Color
        {
            get { return _outline1Color.ToArgb(); }
            set { _outline1Color = Color.FromArgb(value); }
        }
        private Color _outline2Color;
        [System.ComponentModel.Description("Outline2 Color"), Category("Text")]
        public Color Outline2Color
        {
            get { return this._outline2Color; }
            set { this._outline2Color = value; }
        }
        /// <summary>
        /// Same ARGB pairing for the second outline color; as with outline 1, Outline2Color itself
        /// is not XmlIgnore.
        /// </summary>
        [Browsable(false)]
        public int O2Color
        {
            get { return _outline2Color.ToArgb(); }
            set { _outline2Color = Color.FromArgb(value); }
        }
        #endregion
    }
}
