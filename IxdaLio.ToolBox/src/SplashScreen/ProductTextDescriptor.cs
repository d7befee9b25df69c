/*
 * Holds one piece of splash-screen text with its size and color, placed by either a point or a
 * rectangle. Each constructor picks one placement mode and records it in UseLocation. Nothing
 * changes after construction, because every property is read-only. A reader should check
 * UseLocation first, then use either TextLocation or TextBounds with TextAlignment.
 */
namespace IxdaLio.ToolBox.SplashScreen
{
    #region Using Directives

    using System.ComponentModel;
    using System.Drawing;

    #endregion

    [Description("Product Text Descriptor class.")]
    public class ProductTextDescriptor
    {
        #region Fields

        [Description("The text for the text snippet.")]
        string text;
        /// <summary>
        /// The field initializers are defaults for whichever values a constructor leaves unset.
        /// </summary>
        [Description("The alignment for the text snippet.")]
        StringAlignment textAlignment = StringAlignment.Center;
        [Description("The bounds for the text snippet.")]
        RectangleF textBounds = RectangleF.Empty;
        [Description("The color for the text snippet.")]
        Color textColor = Color.Empty;
        /// <summary>
        /// NaN is always replaced, since both constructors assign the em-size.
        /// </summary>
        [Description("The em-size for the text snippet.")]
        float textEmSize = float.NaN;
        [Description("The location for the text snippet.")]
        PointF textLocation = PointF.Empty;
        [Description("The flag to indicate to use the text location instead of the bounds.")]
        bool useLocation = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Point placement: TextBounds stays RectangleF.Empty and TextAlignment stays Center. For
        /// example, passing (10, 20) gives UseLocation true, TextLocation (10, 20) and an empty
        /// TextBounds.
        /// </summary>
        [Description("Constructor.")]
        public ProductTextDescriptor(string text, float textEmSize, Color textColor, PointF textLocation)
        {
            this.text = text;
            this.textEmSize = textEmSize;
            this.textColor = textColor;
            // Assigned explicitly even though the field starts as true, so this constructor does
            // not depend on the initializer.
            useLocation = true;
            this.textLocation = textLocation;
        }

        /// <summary>
        /// Rectangle placement: TextLocation stays PointF.Empty, and the alignment applies within
        /// textBounds.
        /// </summary>
        [Description("Constructor.")]
        public ProductTextDescriptor(string text, float textEmSize, Color textColor, RectangleF textBounds,
            StringAlignment textAlignment)
        {
            this.text = text;
            this.textEmSize = textEmSize;
            this.textColor = textColor;
            // Marks that TextBounds and TextAlignment, not TextLocation, hold the placement.
            useLocation = false;
            this.textBounds = textBounds;
            this.textAlignment = textAlignment;
        }

        #endregion

        #region Properties

        [Description("The text for the text snippet.")]
        public string Text
        {
            get { return text; }
        }

        [Description("The alignment for the text snippet.")]
        public StringAlignment TextAlignment
        {
            // Meaningful only when UseLocation is false; otherwise it is the Center default.
            get { return textAlignment; }
        }

        [Description("The bounds for the text snippet.")]
        public RectangleF TextBounds
        {
            get { return textBounds; }
        }

        [Description("The color for the text snippet.")]
        public Color TextColor
        {
            get { return textColor; }
        }

        [Description("The em-size for the text snippet.")]
        public float TextEmSize
        {
            get { return textEmSize; }
        }

        [Description("The location for the text snippet.")]
        public PointF TextLocation
        {
            get { return textLocation; }
        }

        [Description("The flag to indicate to use the text location instead of the bounds.")]
        public bool UseLocation
        {
            get { return useLocation; }
        }

        #endregion
    }
}
