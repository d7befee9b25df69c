using System.ComponentModel;
using System.Drawing;

namespace IxdaLio.ToolBox.SplashScreen
{
    /// <summary>
    /// Product Text Descriptor class.
    /// </summary>
    [Description("Product Text Descriptor class.")]
    public class ProductTextDescriptor
    {
        /// <summary>
        /// The text for the text snippet.
        /// </summary>
        [Description("The text for the text snippet.")]
        private string text = null;

        /// <summary>
        /// The em-size for the text snippet.
        /// </summary>
        [Description("The em-size for the text snippet.")]
        private float textEmSize = float.NaN;

        /// <summary>
        /// The color for the text snippet.
        /// </summary>
        [Description("The color for the text snippet.")]
        private Color textColor = Color.Empty;

        /// <summary>
        /// The flag to indicate to use the text location instead of the bounds.
        /// </summary>
        [Description("The flag to indicate to use the text location instead of the bounds.")]
        private bool useLocation = true;

        /// <summary>
        /// The location for the text snippet.
        /// </summary>
        [Description("The location for the text snippet.")]
        private PointF textLocation = PointF.Empty;

        /// <summary>
        /// The bounds for the text snippet.
        /// </summary>
        [Description("The bounds for the text snippet.")]
        private RectangleF textBounds = RectangleF.Empty;

        /// <summary>
        /// The alignment for the text snippet.
        /// </summary>
        [Description("The alignment for the text snippet.")]
        private StringAlignment textAlignment = StringAlignment.Center;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="text">The text for the text snippet.</param>
        /// <param name="textEmSize">The em-size for the text snippet.</param>
        /// <param name="textColor">The color for the text snippet.</param>
        /// <param name="textLocation">The location for the text snippet.</param>
        [Description("Constructor.")]
        public ProductTextDescriptor(string text, float textEmSize, Color textColor, PointF textLocation)
        {
            // Assign
            this.text = text;
            // The em-size must be positive, because the Font constructor SplashScreen calls with
            // it throws otherwise; the NaN default is never kept by either constructor.
            this.textEmSize = textEmSize;
            // Color.Empty draws as transparent black, so a caller has to pass a real color for the
            // text to show.
            this.textColor = textColor;
            // The point is the top-left of the text in image pixels, and the text does not wrap.
            this.textLocation = textLocation;
            // The bounds keep their Empty default and are ignored while this flag is true.
            this.useLocation = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="text">The text for the text snippet.</param>
        /// <param name="textEmSize">The em-size for the text snippet.</param>
        /// <param name="textColor">The color for the text snippet.</param>
        /// <param name="textBounds">The bounds for the text snippet.</param>
        /// <param name="textAlignment">The alignment for the text snippet.</param>
        [Description("Constructor.")]
        public ProductTextDescriptor(string text, float textEmSize, Color textColor, RectangleF textBounds, StringAlignment textAlignment)
        {
            // Assign
            this.text = text;
            // The em-size must be positive, because the Font constructor SplashScreen calls with
            // it throws otherwise.
            this.textEmSize = textEmSize;
            this.textColor = textColor;
            // The location keeps its Empty default and is ignored while this flag is false.
            this.useLocation = false;
            // The text wraps inside the width and is cut off below the height.
            this.textBounds = textBounds;
            // Only the horizontal alignment inside the bounds is set from this value.
            this.textAlignment = textAlignment;
        }

        /// <summary>
        /// The text for the text snippet.
        /// </summary>
        [Description("The text for the text snippet.")]
        public string Text
        {
            // A null text draws nothing, because DrawString does not accept null.
            get { return text; }
        }

        /// <summary>
        /// The em-size for the text snippet.
        /// </summary>
        [Description("The em-size for the text snippet.")]
        public float TextEmSize
        {
            get { return textEmSize; }
        }

        /// <summary>
        /// The color for the text snippet.
        /// </summary>
        [Description("The color for the text snippet.")]
        public Color TextColor
        {
            get { return textColor; }
        }

        /// <summary>
        /// The flag to indicate to use the text location instead of the bounds.
        /// </summary>
        [Description("The flag to indicate to use the text location instead of the bounds.")]
        public bool UseLocation
        {
            // This decides which MergeProductText overload SplashScreen calls; the descriptor is
            // immutable, so the choice is fixed at construction.
            get { return useLocation; }
        }

        /// <summary>
        /// The location for the text snippet.
        /// </summary>
        [Description("The location for the text snippet.")]
        public PointF TextLocation
        {
            get { return textLocation; }
        }

        /// <summary>
        /// The bounds for the text snippet.
        /// </summary>
        [Description("The bounds for the text snippet.")]
        public RectangleF TextBounds
        {
            get { return textBounds; }
        }

        /// <summary>
        /// The alignment for the text snippet.
        /// </summary>
        [Description("The alignment for the text snippet.")]
        public StringAlignment TextAlignment
        {
            // This is only used when UseLocation is false.
            get { return textAlignment; }
        }
    }
}
