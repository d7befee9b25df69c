using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Security.Permissions;
using System.Windows.Forms;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Represents objects that display rulers in page layout designers. Rulers help users to position objects on a page.
    /// </summary>
    [DefaultEvent("PropertyChanged")]
    [DefaultProperty("UnitType")]
    [TypeConverter(typeof(NoNameExpandableObjectConverter))]
    public sealed class Ruler : ICloneable,
                                IDisposable,
                                IInlineSerialization,
                                IVisible
    {
        #region Class scope field declarations

        [Description("The deserializing flag for deserialization.")]
        private bool deserializing;

        private Background background;

        // This flag is set, when the object is disposed (disposed objects cannot be used).
        private bool disposed;

        private Border border;

        private Measurement.MeasurementUnit height;
        private TextProperties labelTextProperties = null;
        private OutlineProperties majorTickOutlineProperties = null;
        private OutlineProperties minorTickOutlineProperties = null;
        private OutlineProperties rulerHintOutlineProperties = null;
        private RulerHintCollection rulerHints;

        private RulerSubdivisionStyle subdivisionStyle;
        private Measurement.MeasurementUnitType unitType;

        private RenderVisibility visibility;

        #region Cache tables storing calculated results to improve performance

        /// <summary>
        /// These tables are shared by every Ruler and no entry is ever removed. They grow by one
        /// entry for each distinct combination of unit type, subdivision style, zoom and scale
        /// text.
        /// </summary>
        private static Hashtable CachedMajorTickIntervals = new Hashtable();
        private static Hashtable CachedMinorTickIntervals = new Hashtable();

        #endregion

        #region Constants

        // Maximum height of a ruler object.
        private static readonly Measurement.MeasurementUnit MaxRulerHeight = Measurement.UnitPixel.FromPixel(100, Measurement.MeasurementUnitType.Point);

        #endregion

        #endregion

        #region Constructors and destructor

        /// <summary>
        /// Initializes a new instance of the Ruler class that does not have a parent.
        /// </summary>
        public Ruler()
        {
            visibility = new RenderVisibility(false);

            border = new Border(true);
            background = new Background(true);

            majorTickOutlineProperties = new OutlineProperties("MajorTickOutline");
            minorTickOutlineProperties = new OutlineProperties("MinorTickOutline");
            rulerHintOutlineProperties = new OutlineProperties("RulerHintOutline");

            labelTextProperties = new TextProperties("LabelTextProperties");

            height = Measurement.UnitPixel.FromPixel(20, Measurement.MeasurementUnitType.Point);

            rulerHints = new RulerHintCollection();

            unitType = Measurement.MeasurementUnitType.Inch;

            // Default styling is applied before any handler is hooked, so setting it raises no
            // change events.
            InitializePresentationProperties();
            HookRenderVisibilityEvents();
            HookBorderEvents();
            HookBackgroundEvents();
            HookMajorTickOutlinePropertiesEvents();
            HookMinorTickOutlinePropertiesEvents();
            HookRulerHintOutlinePropertiesEvents();
            HookLabelTextPropertiesEvents();
            HookRulerHintsEvents();
        }

        /// <summary>
        /// Initializes a new instance of the Ruler class that does not have a parent.
        /// </summary>
        /// <param name="unitType">Measurement unit type.</param>
        public Ruler(Measurement.MeasurementUnitType unitType)
        {
            visibility = new RenderVisibility(false);

            border = new Border(true);
            background = new Background(true);

            majorTickOutlineProperties = new OutlineProperties("MajorTickOutline");
            minorTickOutlineProperties = new OutlineProperties("MinorTickOutline");
            rulerHintOutlineProperties = new OutlineProperties("RulerHintOutline");

            labelTextProperties = new TextProperties("LabelTextProperties");

            height = Measurement.UnitPixel.FromPixel(20, Measurement.MeasurementUnitType.Point);

            rulerHints = new RulerHintCollection();

            this.unitType = unitType;

            // Styling is applied before hooking for the same reason as in the parameterless
            // constructor.
            InitializePresentationProperties();
            HookRenderVisibilityEvents();
            HookBorderEvents();
            HookBackgroundEvents();
            HookMajorTickOutlinePropertiesEvents();
            HookMinorTickOutlinePropertiesEvents();
            HookRulerHintOutlinePropertiesEvents();
            HookLabelTextPropertiesEvents();
            HookRulerHintsEvents();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">Deserialization archive.</param>
        [Description("Constructor.")]
        private Ruler(StructuredDeserializationArchive archive)
        {
            // This constructor is used only for loading. It creates the child objects but applies
            // no default styling and hooks no events, because Deserialize replaces these fields
            // and hooks them. unitType and subdivisionStyle keep their enum defaults until they
            // are read.
            visibility = new RenderVisibility(false);

            border = new Border(true);
            background = new Background(true);

            majorTickOutlineProperties = new OutlineProperties("MajorTickOutline");
            minorTickOutlineProperties = new OutlineProperties("MinorTickOutline");
            rulerHintOutlineProperties = new OutlineProperties("RulerHintOutline");

            labelTextProperties = new TextProperties("LabelTextProperties");

            height = Measurement.UnitPixel.FromPixel(20, Measurement.MeasurementUnitType.Point);

            rulerHints = new RulerHintCollection();
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised after any object property value has been changed.
        /// </summary>
        [Description("The PropertyChanged event, raised after any object property value has been changed.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event raised when any object property value is about to be changed.
        /// </summary>
        [Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
        public event PropertyChangedEventHandler PropertyChanging;

        #endregion

        #region Class scope methods

        /// <summary>
        /// Clones the object.
        /// The clone is a new instance; child objects are deep copied by calling their Clone methods.
        /// </summary>
        /// <returns>A clone of the object.</returns>
        public Object Clone()
        {
            // The clone starts from a new ruler so defaults and hooks exist, then each child is
            // replaced through its setter. The defaults it replaces are registered with
            // DisposableObjects on the clone and are disposed when the clone is disposed.
            Ruler clone = new Ruler(this.UnitType);
            clone.subdivisionStyle = subdivisionStyle;
            clone.height = height;

            // Do member cloning.
            if (border != null)
            {
                clone.Border = (Border)border.Clone();
            }
            if (background != null)
            {
                clone.Background = (Background)background.Clone();
            }
            if (majorTickOutlineProperties != null)
            {
                clone.MajorTickOutlineProperties = (OutlineProperties)majorTickOutlineProperties.Clone();
            }
            if (minorTickOutlineProperties != null)
            {
                clone.MinorTickOutlineProperties = (OutlineProperties)minorTickOutlineProperties.Clone();
            }
            if (rulerHintOutlineProperties != null)
            {
                clone.RulerHintOutlineProperties = (OutlineProperties)rulerHintOutlineProperties.Clone();
            }
            if (labelTextProperties != null)
            {
                clone.LabelTextProperties = (TextProperties)labelTextProperties.Clone();
            }
            if (visibility != null)
            {
                // RenderVisibility has no setter, so the field is swapped directly, and the
                // clone's handlers are moved from the default instance to the copy.
                clone.UnhookRenderVisibilityEvents();
                clone.visibility = (RenderVisibility)visibility.Clone();
                clone.HookRenderVisibilityEvents();
            }
            if (rulerHints != null)
            {
                // Since we do not want to fire any collection and property changed events,
                // here, delete the old collection, set our rulerHints reference to null, 
                // create a new collection,
                // and assign it to rulerHints reference.
                // Also don't forget to set up/unhook events when deleting/creating objects.
                clone.UnhookRulerHintsEvents();
                if (clone.rulerHints != null)
                {
                    // The clone's default collection is registered for disposal with the clone
                    // rather than disposed right away.
                    DisposableObjects.AddDisposableObject(clone, clone.rulerHints, false);
                }
                clone.rulerHints = (RulerHintCollection)rulerHints.Clone();
                clone.UnhookRulerHintsEvents();
            }

            return clone;
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        /// <param name="archive">Deserialization archive.</param>
        [Description("Deserializes the object using the given archive.")]
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            // Fields must be read in exactly the order and version that Serialize writes them.
            archive.ReadVersion(1, 0, 0, 0);

            // Deserialize member fields.
            visibility = archive.ReadObject() as RenderVisibility;
            // The as casts give null on a type mismatch, and the hook methods skip null fields.
            border = archive.ReadObject() as Border;
            background = archive.ReadObject() as Background;
            majorTickOutlineProperties = archive.ReadObject() as OutlineProperties;
            minorTickOutlineProperties = archive.ReadObject() as OutlineProperties;
            rulerHintOutlineProperties = archive.ReadObject() as OutlineProperties;
            labelTextProperties = archive.ReadObject() as TextProperties;
            unitType = (Measurement.MeasurementUnitType)archive.ReadInt32();
            subdivisionStyle = (RulerSubdivisionStyle)archive.ReadInt32();
            height = DomSerializationHelper.ReadMeasurementUnit(archive);

            // Ruler hints are not stored, so a loaded ruler always starts with an empty
            // collection.
            rulerHints = new RulerHintCollection();

            HookRenderVisibilityEvents();
            HookBorderEvents();
            HookBackgroundEvents();
            HookMajorTickOutlinePropertiesEvents();
            HookMinorTickOutlinePropertiesEvents();
            HookRulerHintOutlinePropertiesEvents();
            HookLabelTextPropertiesEvents();
            HookRulerHintsEvents();
        }

        /// <summary>
        /// Releases resources used by the object.
        /// </summary>
        public void Dispose()
        {
            // Handlers are removed before children are disposed, so nothing raised during their
            // disposal reaches this ruler. Fields are set to null, so a second call finds nothing
            // to do. Objects replaced earlier through property setters were registered with
            // DisposableObjects and are disposed at the end.
            if (!disposed)
            {
                // Objects reference their property values through class references.
                UnhookBorderEvents();
                UnhookBackgroundEvents();
                UnhookMajorTickOutlinePropertiesEvents();
                UnhookMinorTickOutlinePropertiesEvents();
                UnhookRulerHintOutlinePropertiesEvents();
                UnhookLabelTextPropertiesEvents();
                UnhookRulerHintsEvents();
                UnhookRenderVisibilityEvents();

                // Object-type properties are also disposed of, because objects of this class have exclusive ownership over these classes.
                // For more information see the help page for the DisposableObjects helper class.
                if (border != null)
                {
                    border.Dispose();
                    border = null;
                }
                if (background != null)
                {
                    background.Dispose();
                    background = null;
                }
                if (majorTickOutlineProperties != null)
                {
                    majorTickOutlineProperties.Dispose();
                    majorTickOutlineProperties = null;
                }
                if (minorTickOutlineProperties != null)
                {
                    minorTickOutlineProperties.Dispose();
                    minorTickOutlineProperties = null;
                }
                if (rulerHintOutlineProperties != null)
                {
                    rulerHintOutlineProperties.Dispose();
                    rulerHintOutlineProperties = null;
                }
                if (labelTextProperties != null)
                {
                    labelTextProperties.Dispose();
                    labelTextProperties = null;
                }
                if (rulerHints != null)
                {
                    rulerHints.Dispose();
                    rulerHints = null;
                }

                visibility = null;

                // Dispose of any objects registered with DisposableObjects for this object.
                DisposableObjects.DisposeObjects(this);
            }
            // This object has been disposed of.
            disposed = true;
        }

        /// <summary>
        /// Renders a single ruler label.
        /// </summary>
        /// <param name="graphics">Graphics that is used for rendering.</param>
        /// <param name="tickValue">The numeric value of the tick.</param>
        /// <param name="tickPosition">Position of the tick.</param>
        /// <param name="tickLength">Length of the tick.</param>
        /// <param name="tickHeight">Height of the tick.</param>
        /// <param name="orientation">Orientation of the ruler.</param>
        private void DrawRulerLabel(IRenderGraphics graphics, double tickValue, Point2D tickPosition, IMeasurementUnit tickLength, IMeasurementUnit tickHeight, Orientation orientation)
        {
            // Labels print with up to six decimals and no trailing zeros, using the current
            // culture, so 2.5 shows as "2.5" and 3.0 as "3".
            bool isVertical = (orientation == Orientation.Vertical);
            Rectangle2D tickRect = new Rectangle2D(tickPosition, new Size2D(tickLength, tickHeight));

            Matrix originalMatrix = graphics.Transform;
            Matrix rotatedTransform = null;

            if (isVertical)
            {
                PointF location = tickRect.Location.ToPointF(graphics.UnitType);
                SizeF size = tickRect.Size.ToSizeF(graphics.UnitType);

                rotatedTransform = originalMatrix.Clone();
                // Rotating 90° clockwise on screen about the tick swings the box to the left of it
                // by its height. The appended translation by that height moves it back onto the
                // ruler strip, so vertical labels run down along the ruler.
                rotatedTransform.RotateAt(90, location);
                rotatedTransform.Translate(size.Height, 0F, MatrixOrder.Append);
                graphics.Transform = rotatedTransform;
            }

            // Draw the label.
            graphics.DrawString(tickValue.ToString("0.######"), tickRect.ToRectangleF(graphics.UnitType));

            graphics.Transform = originalMatrix;

            if (rotatedTransform != null)
            {
                rotatedTransform.Dispose();
            }
            if (originalMatrix != null)
            {
                originalMatrix.Dispose();
            }
        }

        /// <summary>
        /// Renders a single ruler tick.
        /// </summary>
        /// <param name="graphics">Graphics that is used for rendering.</param>
        /// <param name="tickPosition">Position of the tick.</param>
        /// <param name="tickHeight">Height of the tick.</param>
        /// <param name="orientation">Orientation of the ruler.</param>
        private void DrawRulerTick(IRenderGraphics graphics, Point2D tickPosition, IMeasurementUnit tickHeight, Orientation orientation)
        {
            // Ticks run across the ruler from the given position: along X on a vertical ruler and
            // along Y on a horizontal one. Callers set graphics.OutlineProperties beforehand to
            // choose major, minor or hint styling.
            bool isVertical = (orientation == Orientation.Vertical);

            Point2D pos2 = Point2D.Empty;
            if (isVertical)
            {
                MeasurementUnit positionX = tickPosition.X;
                pos2 = new Point2D(positionX.AddValue(tickHeight), tickPosition.Y);
            }
            else
            {
                pos2 = new Point2D(tickPosition.X, tickPosition.Y.AddValue(tickHeight));
            }

            // Draw the tick.
            Line tickLine = new Line(tickPosition, pos2);
            tickLine.RenderOutline(graphics);
        }

        /// <summary>
        /// Gets the major tick interval between two major ticks.
        /// </summary>
        /// <param name="zoomLevel">Viewing zoom level.</param>
        /// <param name="scale">The current scale.</param>
        /// <returns>Major tick interval.</returns>
        public MeasurementUnit GetMajorTickInterval(ZoomLevel zoomLevel, Scale scale)
        {
            MeasurementUnit majorInterval = new MeasurementUnit(1, UnitType);
            // A zero zoom level returns one unit and does not touch the cache.
            if (zoomLevel.Value == 0)
            {
                return majorInterval;
            }

            // Retrieve cached value, if it is available.
            string key = UnitType.ToString()
                + "_" + zoomLevel.ToString()
                + "_" + scale.ToString();
            // The key holds every input that the result depends on. The tables are static and
            // shared by all rulers, so each access is locked. Lookup and store take the lock
            // separately, so two threads may compute the same key, and both then store the same
            // value.
            lock (CachedMajorTickIntervals)
            {
                if (CachedMajorTickIntervals.Contains(key))
                {
                    return (MeasurementUnit)CachedMajorTickIntervals[key];
                }
            }

            // Scaling and then zooming one unit gives its on-screen length. The loop below
            // multiplies or divides that length until it falls between the limits, and it records
            // the factors in count2 and count1 so the result can be rebuilt exactly from one unit.
            // For example, if one inch appears as 0.25 inch, floor(2 / 0.25) = 8, so the length
            // grows by 5 to 1.25 inch, count2 becomes 5 and the major interval becomes 5 inches.
            majorInterval = scale.OriginalToScaled(majorInterval);
            majorInterval = zoomLevel.OriginalToZoomed(majorInterval);

            // The zoomed major interval must land between 1 and 2 inches on screen. Centimeter,
            // Meter, Kilometer and None use 1 to 4 centimeters instead, and Kilometer raises the
            // lower limit to 2 centimeters.
            MeasurementUnit lowerLimit = new MeasurementUnit(1, MeasurementUnitType.Inch);
            MeasurementUnit upperLimit = new MeasurementUnit(2, MeasurementUnitType.Inch);

            if (this.UnitType == MeasurementUnitType.Centimeter
               || this.UnitType == MeasurementUnitType.Kilometer
               || this.UnitType == MeasurementUnitType.Meter
               || this.UnitType == MeasurementUnitType.Millimeter)
            {
                lowerLimit = new MeasurementUnit(1, MeasurementUnitType.Centimeter);
                upperLimit = new MeasurementUnit(4, MeasurementUnitType.Centimeter);
                if (this.UnitType == MeasurementUnitType.Kilometer)
                {
                    lowerLimit *= 2;
                }
            }

            int count1 = 1;
            int count2 = 1;

            bool isLargeRange;
            double reciprocal;
            // The only exit is the return inside the in-range branch, so every pass must move the
            // interval toward the limits.
            while (true)
            {
                // Between the lower and upper limits, inclusive.
                if (lowerLimit <= majorInterval
                   && upperLimit >= majorInterval)
                {
                    // The result is rebuilt from the unit and the collected factors, not taken
                    // from the zoomed length, so it is always the unit times count2 / count1. It
                    // is scaled but not zoomed, and callers zoom it themselves, as Render does.
                    majorInterval = new MeasurementUnit(1, UnitType) * count2 / count1;
                    majorInterval = scale.OriginalToScaled(majorInterval);

                    // Store calculated value to the table.
                    lock (CachedMajorTickIntervals)
                    {
                        CachedMajorTickIntervals[key] = majorInterval;
                    }

                    return majorInterval;
                }
                else if (lowerLimit > majorInterval)
                {
                    // The step size depends on how many times the interval fits under the upper
                    // limit: 10 or more allows ×10, 5 or more allows ×5, and anything less uses
                    // ×2. Because every lower limit is at most half its upper limit, a growing
                    // step never passes the upper limit.
                    reciprocal = Math.Floor((upperLimit.Inch / majorInterval.Inch));

                    if (reciprocal >= 10)
                    {
                        majorInterval *= 10;
                        count2 *= 10;
                    }
                    else if (reciprocal >= 5)
                    {
                        majorInterval *= 5;
                        count2 *= 5;
                    }
                    else
                    {
                        majorInterval *= 2;
                        count2 *= 2;
                    }
                }
                else if (upperLimit < majorInterval)
                {
                    // The interval shrinks by 10 only when it is about 10 or more times the lower
                    // limit. A ÷2 step from above the upper limit always stays at or above the
                    // lower limit, because each lower limit is at most half its upper limit.
                    isLargeRange = Math.Ceiling(majorInterval.Inch / lowerLimit.Inch) >= 10;

                    if (isLargeRange)
                    {
                        majorInterval /= 10;
                        count1 *= 10;
                    }
                    else if (count1 >= 5)
                    {
                        majorInterval /= 5;
                        count1 *= 5;
                    }
                    else
                    {
                        majorInterval /= 2;
                        count1 *= 2;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the minor tick interval between two minor ticks.
        /// </summary>
        /// <param name="zoomLevel">Viewing zoom level.</param>
        /// <param name="scale">The current scale.</param>
        /// <returns>Minor tick interval.</returns>
        public MeasurementUnit GetMinorTickInterval(ZoomLevel zoomLevel, Scale scale)
        {
            // None and zero zoom return MeasurementUnit.Empty and are not cached. Render draws no
            // minor ticks when the returned Value is zero.
            if (this.subdivisionStyle == RulerSubdivisionStyle.None)
            {
                return MeasurementUnit.Empty;
            }
            else if (zoomLevel.Value == 0)
            {
                return MeasurementUnit.Empty;
            }

            // Retrieve cached value, if it is available.
            string key = UnitType.ToString()
                + "_" + SubdivisionStyle.ToString()
                + "_" + zoomLevel.ToString()
                + "_" + scale.ToString();
            lock (CachedMinorTickIntervals)
            {
                if (CachedMinorTickIntervals.Contains(key))
                {
                    return (MeasurementUnit)CachedMinorTickIntervals[key];
                }
            }

            // The major interval is returned scaled but not zoomed. The zoomed copy is used only
            // for the size thresholds below.
            MeasurementUnit majorInterval = GetMajorTickInterval(zoomLevel, scale);
            MeasurementUnit majorIntervalZoomed = zoomLevel.OriginalToZoomed(majorInterval);

            double value;
            int count = 10;
            if (this.UnitType == MeasurementUnitType.Foot
               || this.UnitType == MeasurementUnitType.Mile
               || this.UnitType == MeasurementUnitType.Inch)
            {
                // value is the major interval in the ruler's own unit, with scale removed. If it
                // is below 1 or its integer part is a multiple of 5, the interval uses decimal
                // tenths. Otherwise inches split into 16 and feet and miles into 12. A 1-inch
                // major gives 16, and a 5-inch major gives 10.
                value = MeasurementUnit.ConvertValue(scale.ScaledToOriginal(majorInterval), UnitType);
                if (value < 1 || ((int)value % 5 == 0))
                {
                    count = 10;
                }
                else
                {
                    count = (this.UnitType == MeasurementUnitType.Inch) ? 16 : 12;
                }
            }

            // Decimal counts double to 20 when the zoomed major interval is at least 20 mm on
            // Centimeter, Meter, Kilometer and None, or at least 1 inch on other types.
            if (count == 10)
            {
                if (this.UnitType == MeasurementUnitType.Centimeter
                   || this.UnitType == MeasurementUnitType.Kilometer
                   || this.UnitType == MeasurementUnitType.Meter
                   || this.UnitType == MeasurementUnitType.Millimeter)
                {
                    if (majorIntervalZoomed.Millimeter >= 20)
                    {
                        count = 20;
                    }
                }
                else if (majorIntervalZoomed.Inch >= 1)
                {
                    count = 20;
                }
            }

            // Fine keeps the count. Normal halves it, so 20 → 10, 16 → 8, 12 → 6 and 10 → 5.
            // Sparse divides by 4, or by 3 for feet and miles, using integer division: 10 → 2, 16
            // → 4, 20 → 5 for most types, and 12 → 4, 10 → 3, 20 → 6 for feet and miles.
            switch (this.SubdivisionStyle)
            {
                case RulerSubdivisionStyle.Normal:
                    count /= 2;
                    break;
                case RulerSubdivisionStyle.Sparse:
                    if (this.UnitType != MeasurementUnitType.Foot && this.UnitType != MeasurementUnitType.Mile)
                        count /= 4;
                    else
                        count /= 3;
                    break;
                case RulerSubdivisionStyle.Fine:
                    break;
                default:
                    // Any other style value throws here, after the cache lookup has missed and
                    // before anything is stored.
                    throw new NotSupportedException(String.Format("RulerSubdivisionStyle.{0} is not supported by Ruler.CalculateMinorTickInterval method", this.SubdivisionStyle));
            }

            // For a 1-inch major interval with Normal style this gives 1/8 inch.
            MeasurementUnit minorInterval = majorInterval / count;

            // Store calculated value to the table.
            lock (CachedMinorTickIntervals)
            {
                CachedMinorTickIntervals[key] = minorInterval;
            }

            return minorInterval;
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookBackgroundEvents()
        {
            if (background != null)
            {
                background.PropertyChanging += new PropertyChangedEventHandler(OnBackgroundPropertyChanging);
                background.PropertyChanged += new PropertyChangedEventHandler(OnBackgroundPropertyChanged);
            }
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookBorderEvents()
        {
            if (border != null)
            {
                border.PropertyChanging += new PropertyChangedEventHandler(OnBorderPropertyChanging);
                border.PropertyChanged += new PropertyChangedEventHandler(OnBorderPropertyChanged);
            }
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookLabelTextPropertiesEvents()
        {
            if (labelTextProperties != null)
            {
                labelTextProperties.ValueChanging += new StylePropertyValueChangedEventHandler(OnLabelTextPropertiesChanging);
                labelTextProperties.ValueChanged += new StylePropertyValueChangedEventHandler(OnLabelTextPropertiesChanged);
            }
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookMajorTickOutlinePropertiesEvents()
        {
            if (majorTickOutlineProperties != null)
            {
                majorTickOutlineProperties.ValueChanging += new StylePropertyValueChangedEventHandler(OnMajorTickOutlinePropertiesChanging);
                majorTickOutlineProperties.ValueChanged += new StylePropertyValueChangedEventHandler(OnMajorTickOutlinePropertiesChanged);
            }
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookMinorTickOutlinePropertiesEvents()
        {
            if (minorTickOutlineProperties != null)
            {
                minorTickOutlineProperties.ValueChanging += new StylePropertyValueChangedEventHandler(OnMinorTickOutlinePropertiesChanging);
                minorTickOutlineProperties.ValueChanged += new StylePropertyValueChangedEventHandler(OnMinorTickOutlinePropertiesChanged);
            }
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookRenderVisibilityEvents()
        {
            if (visibility != null)
            {
                visibility.PropertyChanging += new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanging);
                visibility.PropertyChanged += new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanged);
                visibility.CollectionChanging += new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanging);
                visibility.CollectionChanged += new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanged);
            }
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookRulerHintOutlinePropertiesEvents()
        {
            if (rulerHintOutlineProperties != null)
            {
                rulerHintOutlineProperties.ValueChanging += new StylePropertyValueChangedEventHandler(OnRulerHintOutlinePropertiesChanging);
                rulerHintOutlineProperties.ValueChanged += new StylePropertyValueChangedEventHandler(OnRulerHintOutlinePropertiesChanged);
            }
        }

        /// <summary>
        /// Adds the event handlers where needed so that when an object property value changes the Changed event handler is raised.
        /// </summary>
        private void HookRulerHintsEvents()
        {
            if (rulerHints != null)
            {
                // These handlers raise nothing, so adding or removing hints raises no
                // PropertyChanged event. Hints appear only on the next render.
                rulerHints.CollectionChanging += new CollectionChangeEventHandler(OnRulerHintsCollectionChanging);
                rulerHints.CollectionChanged += new CollectionChangeEventHandler(OnRulerHintsCollectionChanged);
            }
        }

        /// <summary>
        /// Initializes properties related to presentation.
        /// </summary>
        private void InitializePresentationProperties()
        {
            // These defaults are overwritten when Clone or Deserialize replaces the child objects.
            border.Type = BorderType.Solid;
            border.Color = Color.FromArgb(150, 150, 150);

            background.Fill.Type = FillType.Solid;
            background.Fill.Color = Color.FromArgb(253, 253, 253);

            majorTickOutlineProperties.Localize(false); // dont create a local copy of original properties
            majorTickOutlineProperties.DashStyle = LineDashStyle.Solid;
            majorTickOutlineProperties.JoinStyle = LineJoinStyle.Square;
            majorTickOutlineProperties.Color = Color.FromArgb(130, 130, 130);
            majorTickOutlineProperties.EnableAntialiasing = true;

            minorTickOutlineProperties.Localize(false); // dont create a local copy of original properties
            minorTickOutlineProperties.DashStyle = LineDashStyle.Solid;
            minorTickOutlineProperties.JoinStyle = LineJoinStyle.Square;
            minorTickOutlineProperties.Color = Color.FromArgb(130, 130, 130);
            minorTickOutlineProperties.EnableAntialiasing = true;

            rulerHintOutlineProperties.Localize(false); // dont create a local copy of original properties
            rulerHintOutlineProperties.DashStyle = LineDashStyle.Dash;
            rulerHintOutlineProperties.JoinStyle = LineJoinStyle.Square;
            // Hints default to a dashed line in dark blue at alpha 192 of 255.
            rulerHintOutlineProperties.Color = Color.FromArgb(192, Color.DarkBlue);
            rulerHintOutlineProperties.EnableAntialiasing = true;

            labelTextProperties.Localize(false); // dont create a local copy of original properties
            labelTextProperties.Font = new Font("Segoe UI", 7.0F, FontStyle.Bold);
            labelTextProperties.Color = Color.FromArgb(130, 130, 130);
            labelTextProperties.Wrap = true;
            labelTextProperties.EnableAntialiasing = true;
            labelTextProperties.HorizontalAlignment = StringAlignment.Near;
            labelTextProperties.VerticalAlignment = VerticalAlignment.Bottom;
            labelTextProperties.Trimming = StringTrimming.Character;
            labelTextProperties.Margins = new Margins2DExtended(new Margins2D(new Margins(2, 2, 2, 2)));
        }

        /// <summary>
        /// Called after the contained Background object value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnBackgroundPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangedEvent("Background");
        }

        /// <summary>
        /// Called before the contained Background object value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnBackgroundPropertyChanging(Object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("Background");
        }

        /// <summary>
        /// Called after the contained Border object value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnBorderPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangedEvent("Border");
        }

        /// <summary>
        /// Called before the contained Border object value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnBorderPropertyChanging(Object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("Border");
        }

        /// <summary>
        /// Called after the LabelTextProperties value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnLabelTextPropertiesChanged(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangedEvent("LabelTextProperties");
        }

        /// <summary>
        /// Called before the LabelTextProperties value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnLabelTextPropertiesChanging(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangingEvent("LabelTextProperties");
        }

        /// <summary>
        /// Called after the MajorTickOutlineProperties value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnMajorTickOutlinePropertiesChanged(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangedEvent("MajorTickOutlineProperties");
        }

        /// <summary>
        /// Called before the MajorTickOutlineProperties value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnMajorTickOutlinePropertiesChanging(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangingEvent("MajorTickOutlineProperties");
        }

        /// <summary>
        /// Called after the MinorTickOutlineProperties value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnMinorTickOutlinePropertiesChanged(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangedEvent("MinorTickOutlineProperties");
        }

        /// <summary>
        /// Called before the MinorTickOutlineProperties value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnMinorTickOutlinePropertiesChanging(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangingEvent("MinorTickOutlineProperties");
        }

        /// <summary>
        /// Called after the contained RenderVisibility collection value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRenderVisibilityCollectionChanged(Object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangedEvent("RenderVisibility");
        }

        /// <summary>
        /// Called before the contained RenderVisibility collection value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRenderVisibilityCollectionChanging(Object sender, CollectionChangeEventArgs e)
        {
            RaisePropertyChangingEvent("RenderVisibility");
        }

        /// <summary>
        /// Called after the contained RenderVisibility object value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRenderVisibilityPropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangedEvent("RenderVisibility");
        }

        /// <summary>
        /// Called before the contained RenderVisibility object value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRenderVisibilityPropertyChanging(Object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChangingEvent("RenderVisibility");
        }

        /// <summary>
        /// Called after the RulerHintOutlineProperties value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRulerHintOutlinePropertiesChanged(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangedEvent("RulerHintOutlineProperties");
        }

        /// <summary>
        /// Called before the RulerHintOutlineProperties value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRulerHintOutlinePropertiesChanging(Object sender, StylePropertyValueChangedEventArgs e)
        {
            RaisePropertyChangingEvent("RulerHintOutlineProperties");
        }

        /// <summary>
        /// Called after the RulerHints value has been changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRulerHintsCollectionChanged(Object sender, CollectionChangeEventArgs e)
        {
        }

        /// <summary>
        /// Called before the RulerHints value is about to be changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void OnRulerHintsCollectionChanging(Object sender, CollectionChangeEventArgs e)
        {
        }

        /// <summary>
        /// Raises property value PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            // Both events are suppressed while Deserializing is true, and are skipped when nobody
            // has subscribed.
            if (!Deserializing && this.PropertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        /// <summary>
        /// Raises property value PropertyChanging event.
        /// </summary>
        /// <param name="propertyName">Name of the changing property.</param>
        private void RaisePropertyChangingEvent(string propertyName)
        {
            if (!Deserializing && this.PropertyChanging != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                PropertyChanging(this, args);
            }
        }

        /// <summary>
        /// Renders the ruler.
        /// </summary>
        /// <param name="engine">Render engine that is used for rendering.</param>
        /// <param name="rect">Ruler rectangle (= rendering area).</param>
        /// <param name="origin">Ruler origin.</param>
        /// <param name="scale">Scaling configuration.</param>
        /// <param name="orientation">Ruler orientation.</param>
        /// <param name="direction">Ruler direction.</param>
        /// <param name="renderRulerHints">Flag showing if ruler hints are rendered.</param>
        public void Render(IRenderEngine engine, Rectangle2D rect, MeasurementUnit origin, Scale scale, Orientation orientation, RulerDirection direction, bool renderRulerHints)
        {
            // lock(this) serializes rendering of one ruler. The lock is reentrant, so calling
            // RenderRulerHints from inside Render, which takes the same lock, does not deadlock.
            lock (this)
            {
                IRenderGraphics graphics = engine.Graphics;
                IRenderGraphicsState state = graphics.SaveState();

                // Pre-calculate some commonly used values.
                bool isVertical = (orientation == Orientation.Vertical);
                bool isFarToNear = (direction == RulerDirection.FarToNear);

                Point2D graphicsOrigin = new Point2D(graphics.Origin, graphics.UnitType);
                // min and max are the visible range measured from origin. This is the same frame
                // as majorTick * i, so ticks align with origin, not with the rectangle edge.
                MeasurementUnit min = (isVertical ? rect.Top : rect.Left) - origin;
                MeasurementUnit max = (isVertical ? rect.Bottom : rect.Right) - origin;

                // The page zoom is applied by hand through rulerZoom, with the graphics zoom set
                // to 100. Every position is zoomed explicitly before drawing, and lengths are
                // taken from the already-zoomed rectangle.
                ZoomLevel rulerZoom = new ZoomLevel(graphics.ZoomLevel);
                graphics.ZoomLevel = 100;
                Rectangle2D ruleRectZoomed = rulerZoom.OriginalToZoomed(rect, graphicsOrigin);
                // This is the ruler's thickness: the width for a vertical ruler and the height for
                // a horizontal one. Tick lengths are fractions of it.
                MeasurementUnit length = (isVertical ? ruleRectZoomed.Width : ruleRectZoomed.Height);

                // Render background.
                if (this.Background.RenderVisibility[engine.DeviceName])
                {
                    this.Background.Render(engine, ruleRectZoomed);
                }

                // Render border.
                if (this.Border.RenderVisibility[engine.DeviceName])
                {
                    // All four sides take the border's shared color before rendering.
                    border.Left.Color = border.Bottom.Color = border.Right.Color = border.Top.Color = border.Color;
                    this.Border.Render(engine, ruleRectZoomed);
                }

                // Render major ticks and labels.
                MeasurementUnit majorTick = this.GetMajorTickInterval(rulerZoom, scale);
                MeasurementUnit minorTick = this.GetMinorTickInterval(rulerZoom, scale);

                // Set label text properties.
                graphics.TextProperties = this.LabelTextProperties;

                // Render from the negative direction to the positive one.
                int start = !isVertical ? (int)Math.Floor((rect.Left.Millimeter - origin.Millimeter) / majorTick.Millimeter)
                    : (int)Math.Floor((rect.Top.Millimeter - origin.Millimeter) / majorTick.Millimeter);
                // start is floored and end is ceiled so the loop also covers the partial intervals
                // at both edges. Each tick is range-checked below, so the extra indices draw only
                // the ticks that fall inside.
                int end = !isVertical ? (int)Math.Ceiling((rect.Right.Millimeter - origin.Millimeter) / majorTick.Millimeter)
                    : (int)Math.Ceiling((rect.Bottom.Millimeter - origin.Millimeter) / majorTick.Millimeter);
                // The ratio is rounded because millimeter values may not divide exactly. For
                // example, 25.4 / 3.175 gives 8. j runs from 1 to count − 1, so the next major
                // position is not drawn again as a minor tick.
                int count = (minorTick.Value == 0) ? 0 : (int)Math.Round((majorTick.Millimeter / minorTick.Millimeter));

                MeasurementUnit unit = MeasurementUnit.Empty;
                MeasurementUnit minorUnit = MeasurementUnit.Empty;

                for (int i = start; i <= end; i++)
                {
                    unit = majorTick * i;

                    // Render major tick and label.
                    {
                        bool renderedLabel = false;
                        Point2D pos1 = Point2D.Empty;

                        // A major tick and its label are drawn only inside the visible range. Its
                        // minor ticks are still walked even when the major tick is outside, so the
                        // partial interval at the near edge gets minor ticks.
                        if (unit >= min && unit <= max)
                        {
                            renderedLabel = true;

                            pos1 = isVertical ? new Point2D(rect.Left, unit + origin) : new Point2D(unit + origin, rect.Top);

                            // Correct the location so it falls to the ruler device position
                            pos1 = rulerZoom.OriginalToZoomed(pos1, graphicsOrigin);

                            graphics.OutlineProperties = majorTickOutlineProperties;
                            DrawRulerTick(graphics, pos1, length * 0.7, orientation);
                        }
                        // Minor ticks step from the major value whether or not the major tick
                        // itself was drawn.
                        minorUnit = unit;

                        graphics.OutlineProperties = minorTickOutlineProperties;

                        for (int j = 1; j < count; j++)
                        {
                            minorUnit += minorTick;
                            if (minorUnit >= min && minorUnit <= max)
                            {
                                Point2D pos2 = isVertical ? new Point2D(rect.Left, minorUnit + origin) : new Point2D(minorUnit + origin, rect.Top);
                                pos2 = rulerZoom.OriginalToZoomed(pos2, graphicsOrigin);

                                double lengthFactor = 0.2;
                                // Tick lengths as fractions of the thickness are: major 0.7,
                                // middle minor 0.5 (reachable only when count is even), other even
                                // minor ticks 0.3, and the rest 0.2. With count 8, j = 4 is 0.5, j
                                // = 2 and 6 are 0.3, and odd j are 0.2.
                                if (j == (count / 2.0))
                                {
                                    lengthFactor = 0.5;
                                }
                                else if ((j % 2) == 0)
                                {
                                    lengthFactor = 0.3;
                                }

                                DrawRulerTick(graphics, pos2, length * lengthFactor, orientation);
                            }
                        }

                        // Render label if needed.
                        if (renderedLabel)
                        {
                            // The label shows the unscaled value in the ruler's unit. It is
                            // negated for FarToNear rulers, so the numbers run the other way.
                            double value = MeasurementUnit.ConvertValue(scale.ScaledToOriginal(unit), UnitType);
                            if (isFarToNear)
                            {
                                value *= -1;
                            }
                            // The label box starts at the tick, is one zoomed major interval long
                            // and is the full thickness high, so each label sits between its tick
                            // and the next one.
                            DrawRulerLabel(graphics, value, pos1, rulerZoom.OriginalToZoomed(majorTick), length, orientation);
                        }
                    }
                }

                // Render ruler hints if needed.
                if (renderRulerHints)
                {
                    // Hints are drawn while the state changed by Render is still in place.
                    // RenderRulerHints saves and restores its own state around it.
                    RenderRulerHints(engine, rect, scale, orientation);
                }

                // This restores the state saved at the top, which was taken before ZoomLevel,
                // TextProperties and OutlineProperties were changed.
                graphics.RestoreState(state);
            }
        }

        /// <summary>
        /// Renders the ruler hints.
        /// </summary>
        /// <param name="engine">Render engine that is used for rendering.</param>
        /// <param name="rect">Measurable rectangle (= rendering area).</param>
        /// <param name="scale">Scaling configuration.</param>
        /// <param name="orientation">Orientation of the ruler.</param>
        public void RenderRulerHints(IRenderEngine engine, Rectangle2D rect, Scale scale, Orientation orientation)
        {
            lock (this)
            {
                IRenderGraphics graphics = engine.Graphics;
                IRenderGraphicsState state = graphics.SaveState();

                bool isVertical = (orientation == Orientation.Vertical);

                Point2D graphicsOrigin = new Point2D(graphics.Origin, graphics.UnitType);
                ZoomLevel rulerZoom = new ZoomLevel(graphics.ZoomLevel);
                graphics.ZoomLevel = 100;
                Rectangle2D ruleRectZoomed = rulerZoom.OriginalToZoomed(rect, graphicsOrigin);

                MeasurementUnit length = (isVertical ? ruleRectZoomed.Width : ruleRectZoomed.Height);

                // One outline object serves all hints, and only its color changes per hint.
                graphics.OutlineProperties = this.RulerHintOutlineProperties;
                foreach (RulerHint hint in this.RulerHints)
                {
                    // A hint with Color.Empty falls back to the outline's own color through
                    // ResetColor. Any other color applies until the next hint sets or resets it.
                    if (hint.Color != Color.Empty)
                    {
                        graphics.OutlineProperties.Color = hint.Color;
                    }
                    else
                    {
                        graphics.OutlineProperties.ResetColor();
                    }

                    // Hint locations are used as given, without the origin offset applied to
                    // ticks, so they are in the same coordinates as rect.
                    Point2D pos1 = isVertical ? new Point2D(rect.Left, hint.Location) : new Point2D(hint.Location, rect.Top);
                    // Correct the location so it falls to the ruler device position
                    pos1 = rulerZoom.OriginalToZoomed(pos1, graphicsOrigin);

                    // Hint lines span the full ruler thickness, unlike ticks, which are at most
                    // 0.7 of it.
                    DrawRulerTick(graphics, pos1, length, orientation);
                }

                graphics.RestoreState(state);
            }
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        /// <param name="archive">Serialization archive.</param>
        [Description("Serializes the object using the given archive.")]
        public void Serialize(StructuredSerializationArchive archive)
        {
            // The version and field order here must stay in step with Deserialize.
            archive.WriteVersion(1, 0, 0, 0);

            // Serialize member fields.
            archive.WriteObject(visibility);
            archive.WriteObject(border);
            archive.WriteObject(background);
            archive.WriteObject(majorTickOutlineProperties);
            archive.WriteObject(minorTickOutlineProperties);
            archive.WriteObject(rulerHintOutlineProperties);
            archive.WriteObject(labelTextProperties);
            archive.Write((int)unitType);
            archive.Write((int)subdivisionStyle);
            // Ruler hints are not written.
            DomSerializationHelper.WriteMeasurementUnit(archive, height);
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookBackgroundEvents.
        /// </summary>
        private void UnhookBackgroundEvents()
        {
            if (background != null)
            {
                background.PropertyChanging -= new PropertyChangedEventHandler(OnBackgroundPropertyChanging);
                background.PropertyChanged -= new PropertyChangedEventHandler(OnBackgroundPropertyChanged);
            }
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookBorderEvents.
        /// </summary>
        private void UnhookBorderEvents()
        {
            if (border != null)
            {
                border.PropertyChanging -= new PropertyChangedEventHandler(OnBorderPropertyChanging);
                border.PropertyChanged -= new PropertyChangedEventHandler(OnBorderPropertyChanged);
            }
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookLabelTextPropertiesEvents.
        /// </summary>
        private void UnhookLabelTextPropertiesEvents()
        {
            if (labelTextProperties != null)
            {
                labelTextProperties.ValueChanging -= new StylePropertyValueChangedEventHandler(OnLabelTextPropertiesChanging);
                labelTextProperties.ValueChanged -= new StylePropertyValueChangedEventHandler(OnLabelTextPropertiesChanged);
            }
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookMajorTickOutlinePropertiesEvents.
        /// </summary>
        private void UnhookMajorTickOutlinePropertiesEvents()
        {
            if (majorTickOutlineProperties != null)
            {
                majorTickOutlineProperties.ValueChanging -= new StylePropertyValueChangedEventHandler(OnMajorTickOutlinePropertiesChanging);
                majorTickOutlineProperties.ValueChanged -= new StylePropertyValueChangedEventHandler(OnMajorTickOutlinePropertiesChanged);
            }
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookMinorTickOutlinePropertiesEvents.
        /// </summary>
        private void UnhookMinorTickOutlinePropertiesEvents()
        {
            if (minorTickOutlineProperties != null)
            {
                minorTickOutlineProperties.ValueChanging -= new StylePropertyValueChangedEventHandler(OnMinorTickOutlinePropertiesChanging);
                minorTickOutlineProperties.ValueChanged -= new StylePropertyValueChangedEventHandler(OnMinorTickOutlinePropertiesChanged);
            }
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookRenderVisibilityEvents.
        /// </summary>
        private void UnhookRenderVisibilityEvents()
        {
            if (visibility != null)
            {
                visibility.PropertyChanging -= new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanging);
                visibility.PropertyChanged -= new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanged);
                visibility.CollectionChanging -= new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanging);
                visibility.CollectionChanged -= new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanged);
            }
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookRulerHintOutlinePropertiesEvents.
        /// </summary>
        private void UnhookRulerHintOutlinePropertiesEvents()
        {
            if (rulerHintOutlineProperties != null)
            {
                rulerHintOutlineProperties.ValueChanging -= new StylePropertyValueChangedEventHandler(OnRulerHintOutlinePropertiesChanging);
                rulerHintOutlineProperties.ValueChanged -= new StylePropertyValueChangedEventHandler(OnRulerHintOutlinePropertiesChanged);
            }
        }

        /// <summary>
        /// Removes the event handlers that were hooked up in a call to HookRulerHintsEvents.
        /// </summary>
        private void UnhookRulerHintsEvents()
        {
            if (rulerHints != null)
            {
                rulerHints.CollectionChanging -= new CollectionChangeEventHandler(OnRulerHintsCollectionChanging);
                rulerHints.CollectionChanged -= new CollectionChangeEventHandler(OnRulerHintsCollectionChanged);
            }
        }

        #endregion

        #region Class scope properties

        /// <summary>
        /// Gets or sets the background presentation properties. These properties define how a background area of this object is rendered.
        /// </summary>
        [Description("Defines how the ruler's background is rendered.")]
        [Hookable(true)]
        [Recordable(true)]
        public Background Background
        {
            get { return background; }
            set
            {
                // Assigning the same reference does nothing, and null is rejected.
                // PropertyChanging is raised before the swap, and PropertyChanged after the new
                // value is hooked. The old value is not disposed here; it is registered with
                // DisposableObjects and disposed together with this ruler.
                if (background != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    RaisePropertyChangingEvent("Background");

                    // Objects reference their property values through class references.
                    UnhookBackgroundEvents();
                    // Objects dispose of their property values through class references when assigning new property values.
                    if (background != null)
                    {
                        DisposableObjects.AddDisposableObject(this, background, false);
                    }
                    background = value;
                    HookBackgroundEvents();

                    RaisePropertyChangedEvent("Background");
                }
            }
        }

        /// <summary>
        /// Gets or sets the border presentation properties. These properties define how a border is rendered.
        /// The border is a line around the whole object.
        /// </summary>
        [Description("Defines how the ruler's border is rendered.")]
        [Hookable(true)]
        [Recordable(true)]
        public Border Border
        {
            get { return border; }
            set
            {
                // This follows the same rules as Background: the same reference does nothing, null
                // throws, and the old value is disposed with this ruler.
                if (border != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    RaisePropertyChangingEvent("Border");

                    // Objects reference their property values through class references.
                    UnhookBorderEvents();
                    // Objects dispose of their property values through class references when assigning new property values.
                    if (border != null)
                    {
                        DisposableObjects.AddDisposableObject(this, border, false);
                    }
                    border = value;
                    HookBorderEvents();

                    RaisePropertyChangedEvent("Border");
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag that is used for deserialization.
        /// </summary>
        [Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            // While this is true, the ruler raises no PropertyChanging or PropertyChanged events.
            get { return deserializing; }
            set { deserializing = value; }
        }

        /// <summary>
        /// Gets or sets the height of the ruler.
        /// </summary>
        [Description("The height of the ruler bar.")]
        [Recordable(true)]
        public Measurement.MeasurementUnit Height
        {
            get { return this.height; }
            set
            {
                if (this.height != value)
                {
                    // Accepted values run from MeasurementUnit.Empty up to MaxRulerHeight, both
                    // inclusive. Anything outside throws before any event is raised.
                    if (value < Measurement.MeasurementUnit.Empty || value > MaxRulerHeight)
                    {
                        throw new ArgumentOutOfRangeException("Height", value, "Ruler height must be a positive value which is no larger than " + MaxRulerHeight.ToString() + ".");
                    }
                    RaisePropertyChangingEvent("Height");
                    this.height = value;
                    RaisePropertyChangedEvent("Height");
                }
            }
        }

        /// <summary>
        /// Gets or sets the properties that define how ruler labels are rendered.
        /// Ruler labels are rendered near major ticks and indicate the value on the ruler scale which corresponds to the major tick location.
        /// </summary>
        [Description("Presentation properties that define how ruler labels are rendered. Ruler labels are displayed next to each major tick and indicate the value on a ruler scale that corresponds to the major tick location.")]
        [TypeConverter(typeof(RulerLabelTextPropertiesConverter))]
        [Recordable(true)]
        [Hookable(true)]
        public TextProperties LabelTextProperties
        {
            get { return labelTextProperties; }
            set
            {
                // This follows the same rules as Background.
                if (labelTextProperties != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    RaisePropertyChangingEvent("LabelTextProperties");

                    // Objects reference their property values through class references.
                    UnhookLabelTextPropertiesEvents();
                    // Objects dispose of their property values through class references when assigning new property values.
                    if (labelTextProperties != null)
                    {
                        DisposableObjects.AddDisposableObject(this, labelTextProperties, false);
                    }
                    labelTextProperties = value;
                    HookLabelTextPropertiesEvents();

                    RaisePropertyChangedEvent("LabelTextProperties");
                }
            }
        }

        /// <summary>
        /// Gets or sets the OutlineProperties that define how major ticks are rendered.
        /// </summary>
        [Description("Presentation properties that define how a ruler's major ticks are rendered. Major ticks are displayed the same distance from each other and usually correspond to the whole numbers on the ruler scale.")]
        [TypeConverter(typeof(RulerTickOutlinePropertiesConverter))]
        [Hookable(true)]
        [Recordable(true)]
        public OutlineProperties MajorTickOutlineProperties
        {
            get { return majorTickOutlineProperties; }
            set
            {
                // This follows the same rules as Background.
                if (majorTickOutlineProperties != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    RaisePropertyChangingEvent("MajorTickOutlineProperties");

                    // Objects reference their property values through class references.
                    UnhookMajorTickOutlinePropertiesEvents();
                    // Objects dispose of their property values through class references when assigning new property values.
                    if (majorTickOutlineProperties != null)
                    {
                        DisposableObjects.AddDisposableObject(this, majorTickOutlineProperties, false);
                    }
                    majorTickOutlineProperties = value;
                    HookMajorTickOutlinePropertiesEvents();

                    RaisePropertyChangedEvent("MajorTickOutlineProperties");
                }
            }
        }

        /// <summary>
        /// Gets or sets the OutlineProperties that define how minor ticks are rendered.
        /// </summary>
        [Description("Presentation properties that define how a ruler's minor ticks are rendered. Minor ticks are displayed between major ticks the same distance from each other. The number of minor ticks between two major ticks is determined by the Ruler.SubdivisionStyle property.")]
        [TypeConverter(typeof(RulerTickOutlinePropertiesConverter))]
        [Hookable(true)]
        [Recordable(true)]
        public OutlineProperties MinorTickOutlineProperties
        {
            get { return minorTickOutlineProperties; }
            set
            {
                // This follows the same rules as Background.
                if (minorTickOutlineProperties != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    RaisePropertyChangingEvent("MinorTickOutlineProperties");

                    // Objects reference their property values through class references.
                    UnhookMinorTickOutlinePropertiesEvents();
                    // Objects dispose of their property values through class references when assigning new property values.
                    if (minorTickOutlineProperties != null)
                    {
                        DisposableObjects.AddDisposableObject(this, minorTickOutlineProperties, false);
                    }
                    minorTickOutlineProperties = value;
                    HookMinorTickOutlinePropertiesEvents();

                    RaisePropertyChangedEvent("MinorTickOutlineProperties");
                }
            }
        }

        /// <summary>
        /// Gets a set of flags which indicate whether the ruler is visible on specific output devices.
        /// </summary>
        [Hookable(true)]
        [Description("A set of flags that define whether the ruler bar will be rendered on specific output devices.")]
        public RenderVisibility RenderVisibility
        {
            get { return visibility; }
        }

        /// <summary>
        /// Gets or sets the OutlineProperties that represent presentation properties of ruler hints.
        /// </summary>
        [Description("Presentation properties that define how a ruler hints are rendered. Ruler hints are usually used to visually indicate the location of objects on a ruler. E.g. a ruler hint can point to the mouse cursor location, or show the near and far sides of a two-dimensional object when it is moved.")]
        [TypeConverter(typeof(RulerHintOutlinePropertiesConverter))]
        [Recordable(true)]
        [Hookable(true)]
        public OutlineProperties RulerHintOutlineProperties
        {
            get { return rulerHintOutlineProperties; }
            set
            {
                // This follows the same rules as Background.
                if (rulerHintOutlineProperties != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }
                    RaisePropertyChangingEvent("RulerHintOutlineProperties");

                    // Objects reference their property values through class references.
                    UnhookRulerHintOutlinePropertiesEvents();
                    // Objects dispose of their property values through class references when assigning new property values.
                    if (rulerHintOutlineProperties != null)
                    {
                        DisposableObjects.AddDisposableObject(this, rulerHintOutlineProperties, false);
                    }
                    rulerHintOutlineProperties = value;
                    HookRulerHintOutlinePropertiesEvents();

                    RaisePropertyChangedEvent("RulerHintOutlineProperties");
                }
            }
        }

        /// <summary>
        /// Gets the collection of ruler hints.
        /// </summary>
        [Description("Collection of ruler hints.")]
        [Browsable(false)]
        [Recordable(false)]
        [Hookable(false)]
        public RulerHintCollection RulerHints
        {
            get { return rulerHints; }
        }

        /// <summary>
        /// Gets or sets the subdivision style of the ruler.
        /// The style defines the number of displayed minor ticks between two major ticks.
        /// </summary>
        [Description("The style that defines how many minor ticks will be displayed between two major ticks. Fine, Normal and Sparse define the styles that automatically calculate the number of displayed minor ticks based on the page unit type. If None style is selected then minor ticks will not be displayed at all.")]
        [Recordable(true)]
        public RulerSubdivisionStyle SubdivisionStyle
        {
            get { return subdivisionStyle; }
            set
            {
                // The minor tick cache key includes this style, so changing it never reuses
                // intervals computed for another style.
                if (subdivisionStyle != value)
                {
                    RaisePropertyChangingEvent("SubdivisionStyle");
                    subdivisionStyle = value;
                    RaisePropertyChangedEvent("SubdivisionStyle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the UnitType of the ruler.
        /// </summary>
        [Browsable(false)]
        [Description("Ruler's measurement unit type.")]
        [Recordable(true)]
        public Measurement.MeasurementUnitType UnitType
        {
            get { return unitType; }
            set
            {
                // Both interval caches are keyed by unit type, so after a change the intervals are
                // recomputed or taken from entries for the new unit.
                if (unitType != value)
                {
                    RaisePropertyChangingEvent("UnitType");
                    unitType = value;
                    RaisePropertyChangedEvent("UnitType");
                }
            }
        }

        #endregion

    }

}
