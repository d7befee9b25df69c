using System;
using System.ComponentModel;
using IxdaLio.Serialization;

using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix.Geometry2D
{
    /// <summary>
    /// The class Rectangle2D encapsulates a rectangular region of the standard 2-dimensional plane.
    /// At a minimum a Rectangle2D must specify a Left, Top (X, Y), width, and height of the region.
    /// It provides properties for getting and setting these values.
    /// </summary>
    [TypeConverter(typeof(ExpandableRectangle2DConverter))]
    // The 'ExpandableRectangle2DConverter', expands the events and properties in the Visual Studio property browser.
    public struct Rectangle2D : IGeometry2DPrimitive, ICloneable, IInlineSerialization
    {
        private MeasurementUnit x; // x-axis position of rectangle
        private MeasurementUnit y; // y-axis position of rectangle
        private MeasurementUnit width; // width of rectangle
        private MeasurementUnit height; // height of rectangle

        [Description("The deserializing flag for deserialization.")]
        private bool deserializing;

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public Rectangle2D(Point2D location, Size2D size)
        {
            this.deserializing = false;
            this.x = location.X;
            this.y = location.Y;
            this.width = size.Width;
            this.height = size.Height;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public Rectangle2D(IMeasurementUnit x, IMeasurementUnit y, IMeasurementUnit width, IMeasurementUnit height)
        {
            this.deserializing = false;
            // Each value is copied into a new MeasurementUnit. The struct does not hold any
            // IMeasurementUnit reference passed in.
            this.x = new MeasurementUnit(x.Value, x.UnitType);
            this.y = new MeasurementUnit(y.Value, y.UnitType);
            this.width = new MeasurementUnit(width.Value, width.UnitType);
            this.height = new MeasurementUnit(height.Value, height.UnitType);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public Rectangle2D(double x, double y, double width, double height, MeasurementUnitType unitType)
        {
            this.deserializing = false;
            this.x = new MeasurementUnit(x, unitType);
            this.y = new MeasurementUnit(y, unitType);
            this.width = new MeasurementUnit(width, unitType);
            this.height = new MeasurementUnit(height, unitType);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public Rectangle2D(System.Drawing.PointF location, System.Drawing.SizeF size, MeasurementUnitType unitType)
        {
            this.deserializing = false;
            this.x = new MeasurementUnit(location.X, unitType);
            this.y = new MeasurementUnit(location.Y, unitType);
            this.width = new MeasurementUnit(size.Width, unitType);
            this.height = new MeasurementUnit(size.Height, unitType);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public Rectangle2D(System.Drawing.RectangleF rect, MeasurementUnitType unitType)
        {
            this.deserializing = false;
            this.x = new MeasurementUnit(rect.X, unitType);
            this.y = new MeasurementUnit(rect.Y, unitType);
            this.width = new MeasurementUnit(rect.Width, unitType);
            this.height = new MeasurementUnit(rect.Height, unitType);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public Rectangle2D(System.Drawing.RectangleF rect, float dpiX, float dpiY, MeasurementUnitType unitType)
        {
            this.deserializing = false;
            // Pixel values are converted per axis. The horizontal values use dpiX and the vertical
            // values use dpiY, so non-square pixels stay correct.
            this.x = UnitPixel.FromPixel((double)rect.X, dpiX, unitType);
            this.y = UnitPixel.FromPixel((double)rect.Y, dpiY, unitType);
            this.width = UnitPixel.FromPixel((double)rect.Width, dpiX, unitType);
            this.height = UnitPixel.FromPixel((double)rect.Height, dpiY, unitType);
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public Rectangle2D(System.Drawing.RectangleF rect, System.Drawing.Graphics graphics, MeasurementUnitType unitType)
        {
            this.deserializing = false;
            // The Graphics object supplies the conversion from device coordinates for both
            // location and size.
            Point2D location = new Point2D(rect.Location, graphics, unitType);
            Size2D size = new Size2D(rect.Size, graphics, unitType);
            this.x = location.X;
            this.y = location.Y;
            this.width = size.Width;
            this.height = size.Height;
        }
        #endregion Constructors

        /// <summary>
        /// Rectangle2D object whose X, Y, Width and Height are set to 0.
        /// </summary>
        public static Rectangle2D Empty
        {
            get
            {
                return new Rectangle2D(MeasurementUnit.Empty, MeasurementUnit.Empty,
                    MeasurementUnit.Empty, MeasurementUnit.Empty);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this Rectangle2D is empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // A rectangle counts as empty only when all four values are empty. A zero-size
                // rectangle at a non-zero location is not empty.
                return x.IsEmpty && y.IsEmpty && width.IsEmpty && height.IsEmpty;
            }
        }

        #region Interface IGeometryPrimitive explicit implementation

        Rectangle2D IGeometryPrimitive.Bounds
        {
            get { return this; }
        }

        IMeasurementUnit IGeometry2DPrimitive.Width
        {
            get
            {
                return Width;
            }
            set
            {
                // The interface value is copied into a MeasurementUnit before being stored in the
                // struct field.
                Width = new MeasurementUnit(value.Value, value.UnitType);
            }
        }

        IMeasurementUnit IGeometry2DPrimitive.Height
        {
            get
            {
                return Height;
            }
            set
            {
                Height = new MeasurementUnit(value.Value, value.UnitType);
            }
        }

        #endregion Interface IGeometry2DPrimitive explicit implementation

        #region Size, Height, Width

        #region Size

        /// <summary>
        /// Gets or sets the combined width and height of this Rectangle2D structure.
        /// </summary>
        /// <value>The combined width and height of this Rectangle2D structure.</value>
        [Browsable(false)]
        public Size2D Size
        {
            get
            {
                return new Size2D(this.width, this.height);
            }
            set
            {
                if (Size != value)
                {
                    this.width = value.Width;
                    this.height = value.Height;
                }
            }
        }
        #endregion Size

        #region Width - Rectangle's width.

        /// <summary>
        /// Gets or sets the width of this Rectangle2D structure.
        /// </summary>
        /// <value>The width of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Description("Rectangle's width.")]
        public MeasurementUnit Width
        {
            get
            {
                return this.width;
            }
            set
            {
                if (this.width != value)
                    this.width = value;
            }
        }
        #endregion /Width

        #region Height - Rectangle's height.

        /// <summary>
        /// Gets or sets the height of this Rectangle2D structure.
        /// </summary>
        /// <value>The height of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Description("Rectangle's height.")]
        public MeasurementUnit Height
        {
            get
            {
                return this.height;
            }
            set
            {
                if (this.height != value)
                    this.height = value;
            }
        }
        #endregion Height

        #endregion Size, Height, Width

        #region Location, Center, X, Y, Left, Top, Right, Bottom

        #region Location (X, Y)

        /// <summary>
        /// Gets or sets the coordinates of the upper left corner of this Rectangle2D structure.
        /// </summary>
        /// <value>The coordinates of the upper left corner of this Rectangle2D structure.</value>
        [Browsable(false)]
        public Point2D Location
        {
            get
            {
                return new Point2D(this.x, this.y);
            }
            set
            {
                if (Location != value)
                {
                    this.x = value.X;
                    this.y = value.Y;
                }
            }
        }
        #endregion Location

        #region Center

        /// <summary>
        /// Gets the center of the rectangle.
        /// </summary>
        [Hookable(false)]
        [Browsable(false)]
        public Point2D Center
        {
            get
            {
                // Half of each dimension is added to the top-left corner. For example, X=10, W=6
                // gives a center X of 13.
                Size2D sizeHalf = new Size2D(this.width / 2, this.height / 2);
                return new Point2D(this.Left + sizeHalf.Width, this.Top + sizeHalf.Height);
            }
        }
        #endregion Center

        #region X - X-coordinate of the top/left corner of the bounding rectangle

        /// <summary>
        /// Gets or sets the X coordinate of the upper left corner of this Rectangle2D structure.
        /// </summary>
        /// <value>The X coordinate of the upper left corner of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Description("X-coordinate of the top/left corner of the bounding rectangle.")]
        public MeasurementUnit X
        {
            get { return this.x; }
            set
            {
                if (this.x != value)
                    this.x = value;
            }
        }
        #endregion X

        #region Y - Y-coordinate of the top/left corner of the bounding rectangle

        /// <summary>
        /// Gets or sets the Y-coordinate of the upper-left corner of this Rectangle2D structure.
        /// </summary>
        /// <value>The Y-coordinate of the upper-left corner of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Description("Y-coordinate of the top/left corner of the bounding rectangle.")]
        public MeasurementUnit Y
        {
            get { return this.y; }
            set
            {
                if (this.y != value)
                    this.y = value;
            }
        }
        #endregion Y

        #region Left

        /// <summary>
        /// Gets or sets the left coordinate of this Rectangle2D structure.
        /// </summary>
        /// <value>The left coordinate of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Browsable(false)]
        public MeasurementUnit Left
        {
            get { return this.x; }
            set
            {
                if (this.x != value)
                    this.x = value;
            }
        }
        #endregion Left

        #region Top

        /// <summary>
        /// Gets or sets the top coordinate of this Rectangle2D structure.
        /// </summary>
        /// <value>The top coordinate of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Browsable(false)]
        public MeasurementUnit Top
        {
            get { return this.y; }
            set
            {
                if (this.y != value)
                    this.y = value;
            }
        }
        #endregion Top

        #region Right

        /// <summary>
        /// Gets or sets the right coordinate of this Rectangle2D structure.
        /// </summary>
        /// <value>The right coordinate of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Browsable(false)]
        public MeasurementUnit Right
        {
            get
            {
                return this.x + this.width;
            }
            set
            {
                // Setting Right keeps X fixed and changes only Width. Set X first when moving both
                // edges.
                this.Width = value - this.x;
            }
        }
        #endregion Right

        #region Bottom

        /// <summary>
        /// Gets or sets the bottom coordinate of this Rectangle2D structure.
        /// </summary>
        /// <value>The bottom coordinate of this Rectangle2D structure.</value>
        [Hookable(false)]
        [Browsable(false)]
        public MeasurementUnit Bottom
        {
            get
            {
                return this.y + this.height;
            }
            set
            {
                // Setting Bottom keeps Y fixed and changes only Height. Setting Bottom above Y
                // makes Height negative.
                this.Height = value - this.y;
            }
        }
        #endregion Bottom
        #endregion Location, Center, X, Y, Left, Top, Right, Bottom

        #region ToRectangleF methods

        /// <summary>
        /// Converts instance of Rectangle2D to structure RectangleF.
        /// </summary>
        /// <returns>A System.Drawing.RectangleF structure.</returns>
        public System.Drawing.RectangleF ToRectangleF(MeasurementUnitType unitType)
        {
            return new System.Drawing.RectangleF(this.Location.ToPointF(unitType), this.Size.ToSizeF(unitType));
        }

        /// <summary>
        /// Converts instance of Rectangle2D to structure RectangleF.
        /// </summary>
        /// <returns>A System.Drawing.RectangleF structure.</returns>
        public System.Drawing.RectangleF ToRectangleF(float dpiX, float dpiY)
        {
            return new System.Drawing.RectangleF(this.Location.ToPointF(dpiX, dpiY), this.Size.ToSizeF(dpiX, dpiY));
        }

        /// <summary>
        /// Converts instance of Rectangle2D to structure RectangleF.
        /// </summary>
        /// <returns>A System.Drawing.RectangleF structure.</returns>
        public System.Drawing.RectangleF ToRectangleF(System.Drawing.Graphics graphics)
        {
            if (graphics == null)
                throw new ArgumentNullException("graphics");

            return new System.Drawing.RectangleF(this.Location.ToPointF(graphics), this.Size.ToSizeF(graphics));
        }
        #endregion ToRectangleF methods

        #region Interface ICloneable implemented explicit

        object ICloneable.Clone()
        {
            // The copy is a new struct holding the same location and size values.
            return new Rectangle2D(this.Location, this.Size);
        }

        void IGeometryPrimitive.CopyFrom(IGeometryPrimitive primitive)
        {
            // The cast throws InvalidCastException if the primitive is not a Rectangle2D.
            this.CopyFrom((Rectangle2D)primitive);
        }
        #endregion Interface ICloneable implemented explicit
        
        /// <summary>
        /// Copy from.
        /// </summary>
        public void CopyFrom(Rectangle2D source)
        {
            this.Location = source.Location;
            this.Size = source.Size;
        }

        #region Making new rectangles

        /// <summary>
        /// Creates a Rectangle2D structure with the specified edge locations.
        /// </summary>
        public static Rectangle2D FromLTRB(double left, double top, double right, double bottom,
            MeasurementUnitType unitType)
        {
            // Width and height are right minus left and bottom minus top. Reversed edges produce
            // negative sizes rather than swapping them.
            return new Rectangle2D(new Point2D(left, top, unitType), new Size2D(right - left, bottom - top, unitType));
        }

        /// <summary>
        /// Creates a Rectangle2D structure with the specified edge locations.
        /// </summary>
        public static Rectangle2D FromLTRB(IMeasurementUnit left, IMeasurementUnit top,
            IMeasurementUnit right, IMeasurementUnit bottom)
        {
            // SubtractValue derives the size from the edges. Reversed edges give a negative size,
            // as in the double overload.
            return new Rectangle2D(new Point2D(left, top), new Size2D(right.SubtractValue(left), bottom.SubtractValue(top)));
        }

        /// <summary>
        /// Creates a Rectangle2D structure with the specified center and size.
        /// </summary>
        public static Rectangle2D FromCenter(Point2D center, Size2D size)
        {
            // The location is the center minus half the size. For example, center 50 with width 20
            // gives X=40.
            return new Rectangle2D(new Point2D(center.X - size.Width / 2,
                center.Y - size.Height / 2), size);
        }
        #endregion Making new rectangles

        /// <summary>
        /// Creates a Rectangle2D structure with specific location and dimensions by normalizing the
        /// specified rectangle.
        /// </summary>
        public static Rectangle2D NormalizeRectangle(Rectangle2D original)
        {
            Point2D normLocation = original.Location;
            Size2D normSize = original.Size;

            // A negative width means Right lies left of X. Flipping the sign and moving X to the
            // old Right keeps the same covered span. For example, X=10, W=-4 becomes X=6, W=4.
            if (normSize.Width < MeasurementUnit.Empty)
            {
                normSize.Width = -normSize.Width;
                // Right is read from the original rectangle, not from normSize, whose width has
                // just been flipped.
                normLocation.X = original.Right;
            }

            if (normSize.Height < MeasurementUnit.Empty)
            {
                normSize.Height = -normSize.Height;
                normLocation.Y = original.Bottom;
            }
            return new Rectangle2D(normLocation, normSize);
        }

        #region GetUnitType methods

        /// <summary>
        /// Gets unit type for this object. Returns MeasurementUnitType.Empty if the object 
        /// has no associated measurement units values.
        /// </summary>
        public MeasurementUnitType GetUnitType()
        {
            bool mixed;
            return this.GetUnitType(out mixed);
        }

        /// <summary>
        /// Gets unit type for this object and to indicate whether this objects
        /// are measured in different unit types. Returns MeasurementUnitType.Empty
        /// if the Size and Location properties of this object have no associated values.
        /// </summary>
        public MeasurementUnitType GetUnitType(out bool mixed)
        {
            // If the location already has mixed units, that result is returned at once and the
            // size is not looked at.
            MeasurementUnitType locUnitType = this.Location.GetUnitType(out mixed);
            if (!mixed)
            {
                MeasurementUnitType sizeUnitType = this.Size.GetUnitType(out mixed);
                if (mixed)
                    return locUnitType;

                // An empty location carries no unit information, so the size's unit type decides.
                if (this.Location.IsEmpty)
                    return sizeUnitType;

                if (Size.IsEmpty || sizeUnitType == locUnitType)
                    return locUnitType;

                // Location and size are each uniform but in different units, so the rectangle as a
                // whole is mixed. The location's unit type is still what gets returned.
                mixed = true;
                return locUnitType;
            }
            return locUnitType;
        }
        #endregion GetUnitType methods

        #region SetUnitType method

        /// <summary>
        /// Sets the unit type for each measurement unit value related to this object.
        /// </summary>
        public void SetUnitType(MeasurementUnitType unitType)
        {
            // Only fields whose unit differs are converted. Values already in unitType keep their
            // exact stored number, avoiding conversion rounding.
            if (this.x.UnitType != unitType)
                this.x = new MeasurementUnit(
                    MeasurementUnit.ConvertValue(x, unitType), unitType);

            if (this.y.UnitType != unitType)
                this.y = new MeasurementUnit(
                    MeasurementUnit.ConvertValue(y, unitType), unitType);


            if (this.width.UnitType != unitType)
                this.width = new MeasurementUnit(
                    MeasurementUnit.ConvertValue(this.width, unitType), unitType);

            if (this.height.UnitType != unitType)
                this.height = new MeasurementUnit(
                    MeasurementUnit.ConvertValue(this.height, unitType), unitType);
        }
        #endregion SetUnitType method

        #region Path and GraphicsPath methods

        /// <summary>
        /// Adds a rectangle to the current path. The Unit of measure of the path 
        /// will be assumed to be of unitType.
        /// </summary>
        public void AddToGraphicsPath(System.Drawing.Drawing2D.GraphicsPath path, MeasurementUnitType unitType)
        {
            this.AddToGraphicsPath(path, unitType, false);
        }

        /// <summary>
        /// Adds a rectangle to the current path. The flatten flag can be set to true 
        /// in order to flatten out any zero width values. The Unit of measure of the path 
        /// will be assumed to be of unitType.
        /// </summary>
        public void AddToGraphicsPath(System.Drawing.Drawing2D.GraphicsPath path, MeasurementUnitType unitType, bool flatten)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            // A rectangle with zero width and zero height adds nothing to the path and no marker.
            if (!this.width.IsEmpty || !this.height.IsEmpty)
            {
                // With one dimension zero, a line from the location to (Right, Bottom) is added
                // instead of a degenerate rectangle. For example, X=5, Y=2, W=0, H=10 adds a line
                // from (5,2) to (5,12).
                if (this.width.IsEmpty || this.height.IsEmpty)
                { // flattened rectangle is actually Line
                    Point2D end = new Point2D(this.Right, this.Bottom);
                    path.AddLine(this.Location.ToPointF(unitType),
                        end.ToPointF(unitType));
                }
                else
                {
                    path.AddRectangle(this.ToRectangleF(unitType));
                }
                // A marker is set after each rectangle or line added, which separates it from
                // later figures in the path.
                path.SetMarkers();
            }
        }
        #endregion Path and GraphicsPath methods

        #region Contains methods

        #region Contains(Point2D)

        /// <summary>
        /// Indicates whether the point exists inside or on the outline of this rectangle.
        /// </summary>
        public bool Contains(Point2D point)
        {
            // An empty rectangle contains nothing, not even the origin point.
            if (this.IsEmpty)
                return false;

            return GenericGeometry2D.Contains(this, point);
        }
        #endregion Contains(Point2D)

        #region Contains(Point2D, outlineWeight)

        /// <summary>
        /// Indicates whether the point exists inside or on the outline of this rectangle.
        /// </summary>
        public bool Contains(Point2D point, IMeasurementUnit outlineWeight)
        {
            if (this.IsEmpty)
                return false;

            return GenericGeometry2D.Contains(this, point, outlineWeight);
        }
        #endregion Contains(Point2D, outlineWeight)

        #region ContainsOnOutline(Point2D)

        /// <summary>
        /// Indicates whether the point exists on the outline of this rectangle.
        /// </summary>
        public bool ContainsOnOutline(Point2D point)
        {
            if (this.IsEmpty)
                return false;

            return GenericGeometry2D.ContainsOnOutline(this, point);
        }
        #endregion ContainsOnOutline(Point2D)

        #region ContainsOnOutline(Point2D, outlineWeight)

        /// <summary>
        /// Indicates whether the point exists on the outline of this rectangle.
        /// </summary>
        public bool ContainsOnOutline(Point2D point, IMeasurementUnit outlineWeight)
        {
            if (this.IsEmpty)
                return false;

            return GenericGeometry2D.ContainsOnOutline(this, point, outlineWeight);
        }
        #endregion ContainsOnOutline(Point2D, outlineWeight)

        #region Contains(Rectangle2D)

        /// <summary>
        /// Indicates whether the rect exists inside or on the outline of this rectangle.
        /// </summary>
        public bool Contains(Rectangle2D rect)
        {
            if (this.IsEmpty)
                return false;

            // Containment is tested in points via RectangleF.Contains, so mixed-unit rectangles
            // compare on one scale.
            var ptRect = rect.ToRectangleF(MeasurementUnitType.Point);
            return this.ToRectangleF(MeasurementUnitType.Point).Contains(ptRect);
        }
        #endregion Contains(Rectangle2D)

        #endregion Contains methods

        #region Inflate methods

        #region Inflate(Size2D)

        /// <summary>
        /// Increases or decreases the location and size of this Rectangle2D by the 
        /// specified amount.
        /// </summary>
        public void Inflate(Size2D size)
        {
            // A zero size would leave the rectangle unchanged, so the arithmetic is skipped.
            if (!size.IsEmpty)
            {
                // Optimization for empty size
                this.x -= size.Width;
                this.y -= size.Height;
                // Each side moves out by the given amount, so the size grows by twice the amount.
                // For example, Width=10 inflated by 2 gives X-2 and Width=14.
                this.width += size.Width * 2;
                this.height += size.Height * 2;
            }
        }

        /// <summary>
        /// Returns the Rectangle2D structure that results from inflating the specified 
        /// Rectangle2D structure by the specified amount.
        /// </summary>
        public static Rectangle2D Inflate(Rectangle2D rect, Size2D size)
        {
            return new Rectangle2D(new Point2D(rect.x - size.Width, rect.y - size.Height),
                new Size2D(rect.width + (size.Width * 2), rect.height + (size.Height * 2)));
        }
        #endregion Inflate(Size2D)

        #region Inflate(Margins2D)

        /// <summary>
        /// Increases or decreases the location and size of this Rectangle2D by the 
        /// specified values.
        /// </summary>
        public void Inflate(Margins2D margins)
        {
            this.x -= margins.Left;
            this.y -= margins.Top;
            // Left and right margins may differ. The width grows by their sum, and X moves only by
            // the left margin.
            this.width = this.width + margins.Left + margins.Right;
            this.height = this.height + margins.Top + margins.Bottom;
        }
        #endregion Inflate(Margins2D)

        #region Inflate(Rectangle2D, Margins2D)

        /// <summary>
        /// Returns the Rectangle2D structure that results from inflating the specified 
        /// Rectangle2D structure by the specified values.
        /// </summary>
        public static Rectangle2D Inflate(Rectangle2D rect, Margins2D margins)
        {
            // Building the result from edges keeps each margin on its own side. For example, L=10,
            // R=50 with margins Left=2, Right=3 gives L=8, R=53.
            return FromLTRB(rect.Left - margins.Left, rect.Top - margins.Top, 
                rect.Right + margins.Right, rect.Bottom + margins.Bottom);
        }
        #endregion Inflate(Rectangle2D, Margins2D)

        #region Inflate(Margins2DExtended)

        /// <summary>
        /// Increases or decreases the location and size of this Rectangle2D by the 
        /// specified relative and/or absolute values.
        /// </summary>
        public void Inflate(Margins2DExtended margins)
        {
            // A relative margin is a percentage of the current size: horizontal margins use the
            // width and vertical ones the height. For example, width 200 with Left relative 10
            // gives a margin of 20.
            Margins2D newMargins = 
                new Margins2D(
                // Left value
                margins.Left.IsAbsoluteValue ? margins.Left.AbsoluteValue :
                this.Width * margins.Left.RelativeValue.Value / 100d, 
                // Top value
                margins.Top.IsAbsoluteValue ? margins.Top.AbsoluteValue :
                this.Height * margins.Top.RelativeValue.Value / 100d,
                // Right value
                margins.Right.IsAbsoluteValue ? margins.Right.AbsoluteValue :
                this.Width * margins.Right.RelativeValue.Value / 100d,
                // Bottom value
                margins.Bottom.IsAbsoluteValue ? margins.Bottom.AbsoluteValue :
                this.Height * margins.Bottom.RelativeValue.Value / 100d
                );

            this.Inflate(newMargins);
        }
        #endregion Inflate(Margins2DExtended)

        #region Inflate(Rectangle2D, Margins2DExtended)

        /// <summary>
        /// Returns the Rectangle2D structure that results from inflating the specified 
        /// Rectangle2D structure by the specified values.
        /// </summary>
        public static Rectangle2D Inflate(Rectangle2D rect, Margins2DExtended margins)
        {
            // This matches the instance Inflate, but percentages are taken from rect rather than
            // from this instance.
            Margins2D margins2D =
                new Margins2D(
                // Left value
                margins.Left.IsAbsoluteValue ? margins.Left.AbsoluteValue :
                rect.Width * margins.Left.RelativeValue.Value / 100d,
                // Top value
                margins.Top.IsAbsoluteValue ? margins.Top.AbsoluteValue :
                rect.Height * margins.Top.RelativeValue.Value / 100d,
                // Right value
                margins.Right.IsAbsoluteValue ? margins.Right.AbsoluteValue :
                rect.Width * margins.Right.RelativeValue.Value / 100d,
                // Bottom value
                margins.Bottom.IsAbsoluteValue ? margins.Bottom.AbsoluteValue :
                rect.Height * margins.Bottom.RelativeValue.Value / 100d
                );

            return Rectangle2D.Inflate(rect, margins2D);
        }
        #endregion Inflate(Rectangle2D, Margins2DExtended)
        #endregion Inflate methods

        #region Deflate methods
        
        #region Deflate(Size2D)

        /// <summary>
        /// Increases or decreases the location and size of this Rectangle2D by the 
        /// specified amount.
        /// </summary>
        public void Deflate(Size2D size)
        {
            this.x += size.Width;
            this.y += size.Height;
            // Deflating by more than half the size makes width or height negative. Nothing clamps
            // it; NormalizeRectangle can flip it back if needed.
            this.width -= size.Width * 2;
            this.height -= size.Height * 2;
        }

        /// <summary>
        /// Returns the Rectangle2D structure that results from deflating the specified 
        /// Rectangle2D structure by the specified amount.
        /// </summary>
        public static Rectangle2D Deflate(Rectangle2D rect, Size2D size)
        {
            return new Rectangle2D(new Point2D(rect.x + size.Width, rect.y + size.Height),
                new Size2D(rect.width - (size.Width * 2), rect.height - (size.Height * 2)));
        }
        #endregion Deflate(Size2D)

        #region Deflate(Margins2D)

        /// <summary>
        /// Increases or decreases the location and size of this Rectangle2D by the 
        /// specified values.
        /// </summary>
        public void Deflate(Margins2D margins)
        {
            this.x += margins.Left;
            this.y += margins.Top;
            this.width = this.width - margins.Left - margins.Right;
            this.height = this.height - margins.Top - margins.Bottom;
        }
        #endregion Deflate(Margins2D)

        #region Deflate(Rectangle2D, Margins2D)

        /// <summary>
        /// Returns the Rectangle2D structure that results from deflating the specified 
        /// Rectangle2D structure by the specified values.
        /// </summary>
        public static Rectangle2D Deflate(Rectangle2D rect, Margins2D margins)
        {
            // If the margins exceed the size, Right can end up left of Left, giving a negative
            // width.
            return FromLTRB(rect.Left + margins.Left, rect.Top + margins.Top, 
                rect.Right - margins.Right, rect.Bottom - margins.Bottom);
        }
        #endregion Deflate(Rectangle2D, Margins2D)

        #region Deflate(Margins2DExtended)

        /// <summary>
        /// Increases or decreases the location and size of this Rectangle2D by the 
        /// specified relative and/or absolute values.
        /// </summary>
        public void Deflate(Margins2DExtended margins)
        {
            // Percentages are taken from the size before deflation. Left and right use the same
            // original width.
            Margins2D newMargins =
                new Margins2D(
                    // Left value
                margins.Left.IsAbsoluteValue ? margins.Left.AbsoluteValue :
                this.Width * margins.Left.RelativeValue.Value / 100d,
                    // Top value
                margins.Top.IsAbsoluteValue ? margins.Top.AbsoluteValue :
                this.Height * margins.Top.RelativeValue.Value / 100d,
                    // Right value
                margins.Right.IsAbsoluteValue ? margins.Right.AbsoluteValue :
                this.Width * margins.Right.RelativeValue.Value / 100d,
                    // Bottom value
                margins.Bottom.IsAbsoluteValue ? margins.Bottom.AbsoluteValue :
                this.Height * margins.Bottom.RelativeValue.Value / 100d
                );

            this.Deflate(newMargins);
        }
        #endregion /Deflate(Margins2DExtended)

        #region Deflate(Rectangle2D, Margins2DExtended)

        /// <summary>
        /// Returns the Rectangle2D structure that results from deflating the specified 
        /// Rectangle2D structure by the specified values.
        /// </summary>
        public static Rectangle2D Deflate(Rectangle2D rect, Margins2DExtended margins)
        {
            Margins2D margins2D =
                new Margins2D(
                // Left value
                margins.Left.IsAbsoluteValue ? margins.Left.AbsoluteValue :
                rect.Width * margins.Left.RelativeValue.Value / 100d,
                // Top value
                margins.Top.IsAbsoluteValue ? margins.Top.AbsoluteValue :
                rect.Height * margins.Top.RelativeValue.Value / 100d,
                // Right value
                margins.Right.IsAbsoluteValue ? margins.Right.AbsoluteValue :
                rect.Width * margins.Right.RelativeValue.Value / 100d,
                // Bottom value
                margins.Bottom.IsAbsoluteValue ? margins.Bottom.AbsoluteValue :
                rect.Height * margins.Bottom.RelativeValue.Value / 100d
                );

            return Rectangle2D.Deflate(rect, margins2D);
        }
        #endregion Deflate(Rectangle2D, Margins2DExtended)

        #endregion Deflate methods

        #region Offset methods

        /// <summary>
        /// Moves the rectangle a specified distance. 
        /// </summary>
        public void Offset(Point2D point)
        {
            this.x += point.X;
            this.y += point.Y;
        }
        #endregion Offset methods

        #region Scale methods

        /// <summary>
        /// Scales the geometry about the origin of the geometry.
        /// </summary>
        /// <param name="scaleX">Scale factor applied to <c>this</c> Geometry.</param>
        /// <param name="scaleY">Scale factor applied to <c>this</c> Geometry.</param>
        public void Scale(float scaleX, float scaleY)
        {
            // Scaling about Point2D.Empty scales both position and size. For example, X=10, W=4 at
            // scale 2 gives X=20, W=8.
            this.Scale(scaleX, scaleY, Point2D.Empty);
        }
        
        /// <summary>
        /// Scales the geometry about a specified origin.
        /// </summary>
        /// <param name="scaleX">Scale factor applied to <c>this</c> Geometry.</param>
        /// <param name="scaleY">Scale factor applied to <c>this</c> Geometry.</param>
        public void Scale(float scaleX, float scaleY, Point2D origin)
        {
            // Scaling by 1 on both axes is a no-op and is skipped.
            if (scaleX != 1.0f || scaleY != 1.0f)
            {
                // An empty rectangle stays empty under any scale.
                if (!IsEmpty)
                {
                    Rectangle2D rect = (Rectangle2D)GenericGeometry2D.Scale(this, scaleX, scaleY, origin);
                    this.x = rect.x;
                    this.y = rect.y;
                    this.width = rect.width;
                    this.height = rect.height;
                }
            }
        }
        #endregion Scale methods

        #region Transform (Apply transformations methods)

        /// <summary>
        /// Transforms the rectangle with the composite matrix of the specified transform queue.
        /// </summary>
        /// <returns>
        /// If the rectangle has a rotation transform applied, the result is a Polygon, Line or Point.
        /// </returns>
        public IGeometryPrimitive Transform(TransformOperationQueue transforms)
        {
            if (transforms == null)
                throw new ArgumentNullException("transforms");

            // Rotation is detected on the composite matrix before the points are transformed. Only
            // then can a rotated result be returned as a polygon instead of a bounding box.
            bool hasRotation = GenericGeometry2D.MatrixHasRotation(transforms.CurrentCompositeMatrix);

            // The corners run clockwise from top-left. The polygon branch keeps this order, so its
            // vertices follow the rectangle's outline.
            Point2D[] points = new Point2D[]
			{
				new Point2D(this.Left, this.Top),
				new Point2D(this.Right, this.Top), 
				new Point2D(this.Right, this.Bottom), 
				new Point2D(this.Left, this.Bottom)
			};

            // Transform points using the matrix from the current queue
            transforms.TransformPoints(points);

            if (hasRotation)
            {
                Polygon polygon = new Polygon();
                for (int i = 0; i < points.Length; i++)
                {
                    polygon.Add(points[i]);
                }
                return polygon;
            }
            else
            {
                // Without rotation, the four transformed corners are reduced to their min/max
                // bounds. This also normalizes negative scales: mirroring x by -1 turns a rect at
                // 10..30 into -30..-10.
                MeasurementUnit left = points[0].X;
                if (left > points[1].X)
                    left = points[1].X;
                if (left > points[2].X)
                    left = points[2].X;
                if (left > points[3].X)
                    left = points[3].X;

                MeasurementUnit top = points[0].Y;
                if (top > points[1].Y)
                    top = points[1].Y;
                if (top > points[2].Y)
                    top = points[2].Y;
                if (top > points[3].Y)
                    top = points[3].Y;

                MeasurementUnit right = points[0].X;
                if (right < points[1].X)
                    right = points[1].X;
                if (right < points[2].X)
                    right = points[2].X;
                if (right < points[3].X)
                    right = points[3].X;

                MeasurementUnit bottom = points[0].Y;
                if (bottom < points[1].Y)
                    bottom = points[1].Y;
                if (bottom < points[2].Y)
                    bottom = points[2].Y;
                if (bottom < points[3].Y)
                    bottom = points[3].Y;

                return Rectangle2D.FromLTRB(left, top, right, bottom);
            }
        }
        #endregion Transform (Apply transformations methods)

        #region Invert (Invert transformations methods)

        /// <summary>
        /// Applies the reverse (invert) of the composite transform in the specified queue.
        /// </summary>
        /// <returns>
        /// If the composite matrix of the specified queue has a rotation, the result is either a Polygon, Line or Point. 
        /// If the matrix is not invertible the result is null value.
        /// </returns>
        public IGeometryPrimitive Invert(TransformOperationQueue transforms)
        {
            if (transforms == null)
                throw new ArgumentNullException("transforms");

            // The composite matrix is cloned so that inverting it here leaves the queue's own
            // matrix untouched. The using block disposes only the clone.
            using (System.Drawing.Drawing2D.Matrix matrixInvert =
                transforms.CurrentCompositeMatrix.Clone())
            {
                // A singular matrix, such as one scaling by zero, has no inverse. Null is returned
                // instead of a primitive, so callers must check for it.
                if (!matrixInvert.IsInvertible)
                    return null;

                matrixInvert.Invert();

                // Rotation is tested on the inverted matrix because that is the mapping actually
                // applied to the points below.
                bool hasRotation = GenericGeometry2D.MatrixHasRotation(matrixInvert);

                Point2D[] points = new Point2D[]
			    {
				    new Point2D(this.Left, this.Top),
				    new Point2D(this.Right, this.Top), 
				    new Point2D(this.Right, this.Bottom), 
				    new Point2D(this.Left, this.Bottom)
			    };

                // Invert transform the points using the matrix from the current queue
                bool result;
                transforms.InvertPoints(points, out result);

                // InvertPoints reports its own failure. It is checked separately from IsInvertible
                // above, and it also yields null.
                if (!result)
                    return null;

                if (hasRotation)
                {
                    Polygon polygon = new Polygon();
                    for (int i = 0; i < points.Length; i++)
                    {
                        polygon.Add(points[i]);
                    }
                    return polygon;
                }
                else
                {
                    MeasurementUnit left = points[0].X;
                    if (left > points[1].X)
                        left = points[1].X;
                    if (left > points[2].X)
                        left = points[2].X;
                    if (left > points[3].X)
                        left = points[3].X;

                    MeasurementUnit top = points[0].Y;
                    if (top > points[1].Y)
                        top = points[1].Y;
                    if (top > points[2].Y)
                        top = points[2].Y;
                    if (top > points[3].Y)
                        top = points[3].Y;

                    MeasurementUnit right = points[0].X;
                    if (right < points[1].X)
                        right = points[1].X;
                    if (right < points[2].X)
                        right = points[2].X;
                    if (right < points[3].X)
                        right = points[3].X;

                    MeasurementUnit bottom = points[0].Y;
                    if (bottom < points[1].Y)
                        bottom = points[1].Y;
                    if (bottom < points[2].Y)
                        bottom = points[2].Y;
                    if (bottom < points[3].Y)
                        bottom = points[3].Y;

                    return Rectangle2D.FromLTRB(left, top, right, bottom);
                }
            }
        }
        #endregion Invert (Invert transformations methods)

        #region IntersectsWith methods

        #region IntersectsWith(Line)

        /// <summary>
        /// If the rectangle intersects (overlaps) with the specified line, returns true.
        /// </summary>
        public bool IntersectsWith(Line line)
        {
            // An empty line or rectangle never intersects anything, including a line lying on this
            // rectangle's edge.
            if (this.IsEmpty || line.IsEmpty)
                return false;

            // The line's endpoints may run in any direction. Normalizing turns them into a
            // bounding box with non-negative size. For example, (10,5)->(2,1) gives location
            // (2,1), size (8,4).
            Rectangle2D lineBounds =
                NormalizeRectangle(FromLTRB(line.StartPoint.X, line.StartPoint.Y,
                    line.EndPoint.X, line.EndPoint.Y));

            return this.IntersectsWith(lineBounds);
        }
        #endregion IntersectsWith(Line)

        #region IntersectsWith(Rectangle2D)

        /// <summary>
        /// If this rectangle intersects (overlaps) with the specified Rect, returns true.
        /// </summary>
        public bool IntersectsWith(Rectangle2D rect)
        {
            if (this.IsEmpty || rect.IsEmpty)
                return false;

            // Both rectangles are converted to points before the test, so rectangles in different
            // units are compared correctly. The test then uses RectangleF.IntersectsWith on the
            // converted values.
            var ptRect = rect.ToRectangleF(MeasurementUnitType.Point);
            return this.ToRectangleF(MeasurementUnitType.Point).IntersectsWith(ptRect);
        }

        #endregion IntersectsWith(Rectangle2D)

        #endregion IntersectsWith methods

        #region Intersect methods

        /// <summary>
        /// Intersects this instance with the specified Rect.
        /// </summary>
        public void Intersect(Rectangle2D rect)
        {
            // The result is expressed in this rectangle's own unit type. For mixed units
            // GetUnitType returns the location's unit type. If both rectangles are non-empty and
            // do not overlap, RectangleF.Intersect gives an all-zero rectangle.
            Rectangle2D intersectionRect = Intersect(this, rect, this.GetUnitType());
            this.x = intersectionRect.x;
            this.y = intersectionRect.y;
            this.width = intersectionRect.width;
            this.height = intersectionRect.height;
        }

        /// <summary>
        /// Intersects the two rectangular regions specified by the Rectangle2D structures
        /// and returns the region of intersection as Rectangle2D structure.
        /// </summary>
        public static Rectangle2D Intersect(Rectangle2D rect1, Rectangle2D rect2, MeasurementUnitType unitType)
        {
            // An empty operand short-circuits to Empty without converting units. An all-zero
            // rectangle counts as empty here even if the other operand is not.
            if (rect1.IsEmpty || rect2.IsEmpty)
                return Rectangle2D.Empty;
            System.Drawing.RectangleF ptRect = rect1.ToRectangleF(unitType);
            System.Drawing.RectangleF ptToIntersectRect = rect2.ToRectangleF(unitType);
            // Both rectangles are converted to the same unit type before intersecting. This way,
            // rectangles stored in different units are compared on a common scale.
            ptToIntersectRect.Intersect(ptRect);
            return new Rectangle2D(ptToIntersectRect, unitType);
        }
        #endregion Intersect methods

        #region Union methods

        /// <summary>
        /// Expands this rectangle structure to exactly contain itself and the specified rectangle 
        /// structure and to include all rectangle structures contained wholly within it.
        /// </summary>
        public void Union(Rectangle2D rect)
        {
            // Union treats an empty rectangle as "nothing". An all-zero rect is ignored rather
            // than pulling the union toward the origin.
            if (!rect.IsEmpty)
            {
                if (this.IsEmpty)
                {
                    x = rect.x;
                    y = rect.y;
                    width = rect.width;
                    height = rect.height;
                }
                else
                {
                    // Edges are compared as MeasurementUnits directly. No common unit type is
                    // forced, so the result keeps whatever units the chosen edges carry.
                    MeasurementUnit x1 = Left < rect.Left ? Left : rect.Left;
                    MeasurementUnit y1 = Top < rect.Top ? Top : rect.Top;
                    MeasurementUnit x2 = Right > rect.Right ? Right : rect.Right;
                    MeasurementUnit y2 = Bottom > rect.Bottom ? Bottom : rect.Bottom;

                    this.x = x1;
                    this.y = y1;
                    this.width = x2 - x1;
                    this.height = y2 - y1;
                }
            }
        }

        /// <summary>
        /// Expands this rectangle structure to exactly contain itself and the specified rectangle 
        /// structure and to include all rectangle structures contained wholly within it.
        /// The resultant Rectangle2D structure is set to the measurement unit of unitType.
        /// </summary>
        public static Rectangle2D Union(Rectangle2D rect1, Rectangle2D rect2, MeasurementUnitType unitType)
        {
            // In the static Union, whichever operand is non-empty is returned after conversion to
            // unitType. This way the caller always gets the requested units, even on the short
            // path.
            if (rect1.IsEmpty && rect2.IsEmpty)
                return Rectangle2D.Empty;

            if (rect1.IsEmpty)
            {
                Rectangle2D r = rect2;
                r.SetUnitType(unitType);
                return r;
            }

            if (rect2.IsEmpty)
            {
                Rectangle2D r = rect1;
                r.SetUnitType(unitType);
                return r;
            }

            // The union is computed as RectangleF in unitType, so precision drops to float. For
            // example, 0.1 stored as a double becomes about 0.100000001.
            System.Drawing.RectangleF ptRect1 = rect1.ToRectangleF(unitType);
            System.Drawing.RectangleF ptRect2 = rect2.ToRectangleF(unitType);
            return new Rectangle2D(System.Drawing.RectangleF.Union(ptRect1, ptRect2), unitType);
        }
        #endregion Union methods

        #region RenderOutline and RenderFill rendering methods

        /// <summary>
        /// Renders the outline of the element, if any, according to the 
        /// properties that the element holds.
        /// </summary>
        public void RenderOutline(IRenderGraphics graphics)
        {
            // The rectangle is converted to the unit type of the target graphics before drawing.
            graphics.DrawRectangle(this.ToRectangleF(graphics.UnitType));
        }

        /// <summary>
        /// Fills the rectangle using the given rendering graphics.
        /// </summary>
        public void RenderFill(IRenderGraphics graphics)
        {
            graphics.FillRectangle(this.ToRectangleF(graphics.UnitType));
        }
        #endregion RenderOutline and RenderFill rendering methods

        #region ToElement, ToPolygon, ToPath and ToString methods

        #region ToElement

        /// <summary>
        /// Returns the equivalent instance as a ElementRectangle.
        /// </summary>
        public Element ToElement()
        {
            return new ElementRectangle(this);
        }
        #endregion ToElement

        #region ToPolygon

        /// <summary>
        /// Returns the equivalent instance as a Polygon.
        /// </summary>
        public Polygon ToPolygon()
        {
            Polygon polygon = new Polygon();
            polygon.Add(new Point2D(this.Left, this.Top));
            polygon.Add(new Point2D(this.Right, this.Top));
            polygon.Add(new Point2D(this.Right, this.Bottom));
            polygon.Add(new Point2D(this.Left, this.Bottom));
            return polygon;
        }
        #endregion ToPolygon

        #region ToPolyspline

        /// <summary>
        /// Returns the equivalent instance as a closed Polyspline.
        /// </summary>
        public Polyspline ToPolyspline()
        {
            Polyspline polyspline = new Polyspline();
            polyspline.AddToTail(new Line(new Point2D(this.Left, this.Top), new Point2D(this.Right, this.Top)));
            polyspline.AddToTail(new Line(new Point2D(this.Right, this.Top), new Point2D(this.Right, this.Bottom)));
            polyspline.AddToTail(new Line(new Point2D(this.Right, this.Bottom), new Point2D(this.Left, this.Bottom)));
            // Three edges are added and the figure is then closed. Closing supplies the fourth
            // edge from bottom-left back to top-left.
            polyspline.CloseFigure();
            return polyspline;
        }
        #endregion ToPolyspline

        #region ToPath

        /// <summary>
        /// Returns the equivalent instance as a Path.
        /// </summary>
        public Path ToPath()
        {
            // The rectangle is passed with closed set to true.
            return GenericGeometry2D.ConvertToPath(this /*source*/, true /*closed*/);
        }
        #endregion ToPath

        #region ToString

        /// <summary>
        /// Converts the specified string to its Rectangle2D equivalent.
        /// </summary>
        public static Rectangle2D Parse(string valueToParse)
        {
            return (Rectangle2D)TypeDescriptor.GetConverter(typeof(Rectangle2D)).ConvertFromString(valueToParse);
        }

        /// <summary>
        /// Converts the specified string to its Rectangle2D equivalent, using the specified default unit type.
        /// </summary>
        public static Rectangle2D Parse(string valueToParse, MeasurementUnitType defaultUnitType)
        {
            // A converter of this call's own takes the default unit type, so later parses that
            // pass no unit type do not use this value.
            TypeConverter conv = new Rectangle2DConverter();
            if (conv is Rectangle2DConverter)
                ((Rectangle2DConverter)conv).DefaultUnitType = defaultUnitType;
            return (Rectangle2D)conv.ConvertFromString(valueToParse);
        }

        /// <summary>
        /// Converts the specified string to its Rectangle2D equivalent, using the specified culture-specific format information.
        /// </summary>
        public static Rectangle2D Parse(string valueToParse, System.Globalization.CultureInfo culture)
        {
            return (Rectangle2D)TypeDescriptor.GetConverter(typeof(Rectangle2D)).ConvertFromString(null, culture, valueToParse);
        }
        
        /// <summary>
        /// Converts the specified string to its Rectangle2D equivalent, using the specified default unit type and culture-specific format information.
        /// </summary>
        public static Rectangle2D Parse(string valueToParse, MeasurementUnitType defaultUnitType, System.Globalization.CultureInfo culture)
        {
            // As in the overload above, the default unit type does not persist past this call.
            TypeConverter conv = new Rectangle2DConverter();
            if (conv is Rectangle2DConverter)
                ((Rectangle2DConverter)conv).DefaultUnitType = defaultUnitType;
            return (Rectangle2D)conv.ConvertFromString(null, culture, valueToParse);
        }

        /// <summary>
        /// Determines whether the specified Object is equal to the current Object.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (!(obj is Rectangle2D))
                return false;

            Rectangle2D other = (Rectangle2D)obj;

            // Equality compares each field's MeasurementUnit, unit type included as far as
            // MeasurementUnit.Equals does. A rectangle of 72 points and one of 1 inch can compare
            // unequal.
            return this.x.Equals(other.x) && this.y.Equals(other.y)
                && this.width.Equals(other.width) && this.height.Equals(other.height);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the four field hashes is symmetric. Rectangles with x and y swapped, or width
            // and height swapped, hash the same, which is allowed but makes collisions likelier.
            return this.x.GetHashCode() ^ this.y.GetHashCode()
                ^ this.width.GetHashCode() ^ this.height.GetHashCode();
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent String representation.
        /// </summary>
        public override string ToString()
        {
            return TypeDescriptor.GetConverter(typeof(Rectangle2D)).ConvertToString(this);
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent String representation, using the specified culture-specific format information.
        /// </summary>
        public string ToString(System.Globalization.CultureInfo culture)
        {
            return TypeDescriptor.GetConverter(typeof(Rectangle2D)).ConvertToString(null, culture, this);
        }
        #endregion ToString
        #endregion ToElement, ToPolygon, ToPath and ToString methods

        #region == and != operatos

        /// <summary>
        /// == operator
        /// </summary>
        public static bool operator ==(Rectangle2D rect1, Rectangle2D rect2)
        {
            // Rectangle2D is a struct, so boxing never yields null and these null checks never
            // match. Equality always comes down to Equals.
            if (((object)rect1 == null) && ((object)rect2 == null))
                return true;

            if (((object)rect1 == null) || ((object)rect2 == null))
                return false;

            return rect1.Equals(rect2);
        }

        /// <summary>
        /// != operator
        /// </summary>
        public static bool operator !=(Rectangle2D rect1, Rectangle2D rect2)
        {
            if (((object)rect1 == null) && ((object)rect2 == null))
                return false;

            if (((object)rect1 == null) || ((object)rect2 == null))
                return true;

            return !rect1.Equals(rect2);
        }
        #endregion == and != operatos

        #region Serialization related members

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private Rectangle2D(StructuredDeserializationArchive archive)
        {
            // The archive is not read here. All four fields start empty and are filled later by
            // Deserialize.
            this.deserializing = false;
            this.x = MeasurementUnit.Empty;
            this.y = MeasurementUnit.Empty;
            this.width = MeasurementUnit.Empty;
            this.height = MeasurementUnit.Empty;
        }

        /// <summary>
        /// The deserializing flag for deserialization.
        /// </summary>
        [Browsable(false)]
        [Description("The deserializing flag for the object.")]
        bool IInlineSerialization.Deserializing
        {
            get { return this.deserializing; }
            set { this.deserializing = value; }
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        [Description("Serializes the object using the given archive.")]
        public void Serialize(StructuredSerializationArchive archive)
        {
            // The version written here must agree with the threshold tested in Deserialize.
            // Otherwise Deserialize reads the four units with the older point-and-size reader.
            archive.WriteVersion(1, 0, 0, 1);
            DomSerializationHelper.WriteMeasurementUnit(archive, this.x);
            DomSerializationHelper.WriteMeasurementUnit(archive, this.y);
            DomSerializationHelper.WriteMeasurementUnit(archive, this.width);
            DomSerializationHelper.WriteMeasurementUnit(archive, this.height);
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            if (archive.ReadVersion(1, 0, 0, 1) < DottedVersion.BuildVersion(1, 0, 0, 1))
            {
                Point2D point = DomSerializationHelper.ReadPoint2D(archive);
                this.x = point.X;
                this.y = point.Y;

                Size2D size = DomSerializationHelper.ReadSize2D(archive);
                this.width = size.Width;
                this.height = size.Height;
            }
            else
            {
                this.x = DomSerializationHelper.ReadMeasurementUnit(archive);
                this.y = DomSerializationHelper.ReadMeasurementUnit(archive);
                this.width = DomSerializationHelper.ReadMeasurementUnit(archive);
                this.height = DomSerializationHelper.ReadMeasurementUnit(archive);
            }
        }
        #endregion Serialization related members
    }
}
