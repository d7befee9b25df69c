/*
 * Holds a text string and a bounding rectangle, and sends path building, hit tests, unit-type
 * queries and polyspline conversion to that rectangle. The text only affects these through
 * IsEmpty. Each setter compares the old and new values, then raises PropertyChanging, assigns, and
 * raises PropertyChanged. The X, Y, Width and Height setters report their change under the name
 * BoundingRectangle. Both events stay silent while the Deserializing flag is true; this class
 * reads that flag but never sets it. Serialize and Deserialize handle a version, the text and the
 * rectangle in the same order.
 */
namespace IxdaLio.DrariRix.Geometry2D
{
    using IxdaLio.DrariRix.Design;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;

    [DefaultEvent("PropertyChanged"), DefaultProperty("Text")]
    public abstract class TextBlock : IInlineSerialization
    {
        private Rectangle2D boundingRect;
        [Description("The deserializing flag for deserialization.")]
        private bool deserializing;
        private string text;
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;
        [Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
        public event PropertyChangedEventHandler PropertyChanging;

        /// <summary>
        /// Starts with an empty string rather than null, because IsEmpty reads text.Length.
        /// </summary>
        public TextBlock()
        {
            this.text = string.Empty;
            this.boundingRect = Rectangle2D.Empty;
        }

        /// <summary>
        /// Assigns neither field, so text and boundingRect keep their default values until
        /// Deserialize reads them from the archive.
        /// </summary>
        [Description("Constructor.")]
        protected TextBlock(StructuredDeserializationArchive archive)
        {
        }

        /// <summary>
        /// Stores both arguments directly and raises no change events.
        /// </summary>
        protected TextBlock(string text, Rectangle2D boundingRect)
        {
            this.text = text;
            this.boundingRect = boundingRect;
        }

        /// <summary>
        /// Shorthand for the three-argument overload with flatten set to false.
        /// </summary>
        public void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType)
        {
            this.AddToGraphicsPath(path, unitType, false);
        }

        /// <summary>
        /// A null path throws ArgumentNullException before anything is added. This implementation
        /// adds only the bounding rectangle to the path.
        /// </summary>
        public virtual void AddToGraphicsPath(GraphicsPath path, MeasurementUnitType unitType, bool flatten)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
            this.boundingRect.AddToGraphicsPath(path, unitType, flatten);
        }

        /// <summary>
        /// Uses a default outline weight made by UnitPixel.FromPixel from 2.0 with the Point unit
        /// type.
        /// </summary>
        public bool Contains(Point2D point)
        {
            return this.Contains(point, UnitPixel.FromPixel(2.0, MeasurementUnitType.Point));
        }

        /// <summary>
        /// An empty block never matches; otherwise the rectangle's own test decides, with
        /// outlineWeight passed through. IsEmpty needs both an empty rectangle and empty text, so a
        /// block with text "a" and an empty rectangle still reaches the rectangle test.
        /// </summary>
        public virtual bool Contains(Point2D point, IMeasurementUnit outlineWeight)
        {
            if (this.IsEmpty)
            {
                return false;
            }
            return this.boundingRect.Contains(point, outlineWeight);
        }

        /// <summary>
        /// Uses the same default outline weight as Contains(Point2D).
        /// </summary>
        public bool ContainsOnOutline(Point2D point)
        {
            return this.ContainsOnOutline(point, UnitPixel.FromPixel(2.0, MeasurementUnitType.Point));
        }

        /// <summary>
        /// Mirrors Contains: an empty block never matches, otherwise the rectangle's outline test
        /// decides.
        /// </summary>
        public virtual bool ContainsOnOutline(Point2D point, IMeasurementUnit outlineWeight)
        {
            if (this.IsEmpty)
            {
                return false;
            }
            return this.boundingRect.ContainsOnOutline(point, outlineWeight);
        }

        [Description("Deserializes the object using the given archive.")]
        public virtual void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            this.text = archive.ReadString();
            this.boundingRect = DomSerializationHelper.ReadRectangle2D(archive);
        }

        /// <summary>
        /// Discards the mixed flag from the out overload.
        /// </summary>
        public MeasurementUnitType GetUnitType()
        {
            bool mixed;
            return this.GetUnitType(out mixed);
        }

        /// <summary>
        /// The unit type and the mixed flag come only from the bounding rectangle.
        /// </summary>
        public MeasurementUnitType GetUnitType(out bool mixed)
        {
            return this.boundingRect.GetUnitType(out mixed);
        }

        /// <summary>
        /// Raises nothing while Deserializing is true or when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (!this.Deserializing && (this.PropertyChanged != null))
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Follows the same suppression rules as OnPropertyChanged. The PropertyChanging event
        /// carries PropertyChangedEventArgs.
        /// </summary>
        protected virtual void OnPropertyChanging(PropertyChangedEventArgs e)
        {
            if (!this.Deserializing && (this.PropertyChanging != null))
            {
                this.PropertyChanging(this, e);
            }
        }

        /// <summary>
        /// Wraps the name and routes it through the overridable OnPropertyChanged, so subclass
        /// overrides see every change.
        /// </summary>
        protected void RaisePropertyChangedEvent(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanged(e);
        }

        protected void RaisePropertyChangingEvent(string propertyName)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanging(e);
        }

        [Description("Serializes the object using the given archive.")]
        public virtual void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(this.text);
            DomSerializationHelper.WriteRectangle2D(archive, this.boundingRect);
        }

        /// <summary>
        /// Changes the rectangle's unit type without raising PropertyChanging or PropertyChanged.
        /// </summary>
        public void SetUnitType(MeasurementUnitType unitType)
        {
            this.boundingRect.SetUnitType(unitType);
        }

        public Polyspline ToPolyspline()
        {
            return this.boundingRect.ToPolyspline();
        }

        /// <summary>
        /// Returns the same field as BoundingRectangle and Bounds.
        /// </summary>
        public Rectangle2D ToRectangle()
        {
            return this.boundingRect;
        }

        /// <summary>
        /// The setter compares with != and raises no events when the new rectangle equals the
        /// current one.
        /// </summary>
        [Browsable(false), Description("The text's bounding rectangle."), Recordable(true), RecordingCollapsible(true)]
        public Rectangle2D BoundingRectangle
        {
            get
            {
                return this.boundingRect;
            }
            set
            {
                if (this.boundingRect != value)
                {
                    this.RaisePropertyChangingEvent("BoundingRectangle");
                    this.boundingRect = value;
                    this.RaisePropertyChangedEvent("BoundingRectangle");
                }
            }
        }

        /// <summary>
        /// Read-only alias of BoundingRectangle with no change events.
        /// </summary>
        [Recordable(false), Browsable(false)]
        public Rectangle2D Bounds
        {
            get
            {
                return this.boundingRect;
            }
        }

        /// <summary>
        /// A plain flag that raises no events of its own. While it is true, OnPropertyChanged and
        /// OnPropertyChanging stay silent, so edits made before it is reset to false go unreported.
        /// </summary>
        [Browsable(false), Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            get
            {
                return this.deserializing;
            }
            set
            {
                this.deserializing = value;
            }
        }

        /// <summary>
        /// Assigns the height on boundingRect and announces it as a BoundingRectangle change.
        /// Listeners therefore see one property name for X, Y, Width and Height.
        /// </summary>
        [Recordable(false), Hookable(false), Description("Bounding rectangle's height.")]
        public MeasurementUnit Height
        {
            get
            {
                return this.boundingRect.Height;
            }
            set
            {
                if (this.Height != value)
                {
                    this.RaisePropertyChangingEvent("BoundingRectangle");
                    this.boundingRect.Height = value;
                    this.RaisePropertyChangedEvent("BoundingRectangle");
                }
            }
        }

        /// <summary>
        /// True only when the rectangle is empty and the text has length zero. For example, empty
        /// text with a non-empty rectangle is not empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                return (this.boundingRect.IsEmpty && (this.text.Length == 0));
            }
        }

        /// <summary>
        /// A null value differs from the empty string under !=, so assigning null to empty text
        /// raises both events.
        /// </summary>
        [Recordable(true), Editor(typeof(MultilineTextEditor), typeof(UITypeEditor)), Description("The object's text."), RecordingCollapsible(true)]
        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                if (this.text != value)
                {
                    this.RaisePropertyChangingEvent("Text");
                    this.text = value;
                    this.RaisePropertyChangedEvent("Text");
                }
            }
        }

        /// <summary>
        /// Same pattern as Height: no events if unchanged, otherwise reported as BoundingRectangle.
        /// </summary>
        [Recordable(false), Hookable(false), Description("Bounding rectangle's width.")]
        public MeasurementUnit Width
        {
            get
            {
                return this.boundingRect.Width;
            }
            set
            {
                if (this.Width != value)
                {
                    this.RaisePropertyChangingEvent("BoundingRectangle");
                    this.boundingRect.Width = value;
                    this.RaisePropertyChangedEvent("BoundingRectangle");
                }
            }
        }

        /// <summary>
        /// Same pattern as Height, applied to the rectangle's X.
        /// </summary>
        [Recordable(false), Hookable(false), Description("X-coordinate of the top/left corner of the text's bounding rectangle.")]
        public MeasurementUnit X
        {
            get
            {
                return this.boundingRect.X;
            }
            set
            {
                if (this.X != value)
                {
                    this.RaisePropertyChangingEvent("BoundingRectangle");
                    this.boundingRect.X = value;
                    this.RaisePropertyChangedEvent("BoundingRectangle");
                }
            }
        }

        /// <summary>
        /// Same pattern as Height, applied to the rectangle's Y.
        /// </summary>
        [Recordable(false), Hookable(false), Description("Y-coordinate of the top/left corner of the text's bounding rectangle.")]
        public MeasurementUnit Y
        {
            get
            {
                return this.boundingRect.Y;
            }
            set
            {
                if (this.Y != value)
                {
                    this.RaisePropertyChangingEvent("BoundingRectangle");
                    this.boundingRect.Y = value;
                    this.RaisePropertyChangedEvent("BoundingRectangle");
                }
            }
        }
    }
}
