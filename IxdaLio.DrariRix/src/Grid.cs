/*
 * Holds the settings for a set of evenly spaced grid lines and draws them: a spacing style, a unit
 * type, a fixed interval with a subdivision count, an outline style and render visibility flags.
 * GetGridLineInterval picks the spacing. For Fixed it returns the stored interval and for None it
 * returns Empty. For Fine, Normal and Sparse it uses the minor tick interval of a Ruler in the
 * grid's unit type, and that result is cached for all grids. Render steps lines from an origin by
 * that interval across a rectangle, drawing at 100% zoom and mapping each point through the
 * captured zoom. Changes inside the outline and visibility objects come back out as this grid's
 * PropertyChanging and PropertyChanged events, and those events are muted while Deserializing is
 * true.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxdaLio;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// A grid to be rendered in a page layout or used by a layout visualization.
	/// The spacing between two adjacent grid lines can be either automatically
	/// calculated based on a definable style, or specified in exact measurement units.
	/// </summary>
	[DefaultProperty("SpacingStyle")]
	[DefaultEvent("PropertyChanged")]
	[TypeConverter(typeof(NoNameExpandableObjectConverter))]
	public sealed class Grid : ICloneable, IDisposable, IInlineSerialization
	{
		#region Private constants

		/// <summary>
		/// Interval cache shared by every Grid in the process, keyed by unit type, style, zoom and
		/// scale text. Entries are only ever added in this code, and every access locks on the
		/// table itself.
		/// </summary>
		private static Hashtable CachedGridlineIntervals = new Hashtable();

		/// <summary>
		/// Inclusive upper bound enforced by the FixedGridLineSubdivisionCount setter, giving a
		/// valid range of 0 to 100.
		/// </summary>
		private static readonly int MaxSubdivisionCount = 100;

		/// <summary>
		/// The minimum fixed size gridline interval that is one pixel in size. Smaller units
		/// would make a grid useless as it would introduce an unbearable performance hit problem.
		/// </summary>
		private static readonly MeasurementUnit MinFixedInterval = UnitPixel.FromPixel(1,
			MeasurementUnitType.Point);
		#endregion

		#region Private instance data

		/// <summary>
		/// While true, both Raise methods send nothing. Only the Deserializing property sets it;
		/// Deserialize itself leaves it alone.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;

		/// <summary>
		/// Set by the first Dispose call so that the cleanup inside Dispose runs only once.
		/// </summary>
		private bool disposed = false;

		/// <summary>
		/// Empty means no fixed interval. The setter rejects any other value below
		/// MinFixedInterval, and GetGridLineInterval returns this field unchanged for the Fixed
		/// style.
		/// </summary>
		private MeasurementUnit fixedGridLineInterval;

		/// <summary>
		/// Starts at 0. The setter keeps it within 0 to MaxSubdivisionCount, while Deserialize
		/// assigns whatever the archive holds.
		/// </summary>
		private int fixedGridLineSubdivisionCount;

		/// <summary>
		/// Owned outline style for the lines. Its value events are forwarded as
		/// "GridlineOutlineProperties" while hooked.
		/// </summary>
		private OutlineProperties gridlineOutlineProperties;

		private GridSpacingStyle spacingStyle;

		private MeasurementUnitType unitType;

		/// <summary>
		/// Owned visibility flags. Its property and collection events are forwarded as
		/// "RenderVisibility" while hooked.
		/// </summary>
		private RenderVisibility visibility;
		
		#endregion

		#region PropertyChanging and PropertyChanged event implementation

		/// <summary>
		/// Backing delegates for the hand-written event accessors. The Raise methods invoke these
		/// fields directly.
		/// </summary>
		private PropertyChangedEventHandler propertyChanged;

		private PropertyChangedEventHandler propertyChanging;

		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged
		{
			// Lock-free add. It reads the current delegate and builds a combined one, then
			// CompareExchange installs it only if the field still holds the value that was read.
			// If another thread changed the field in between, the loop retries with the newer
			// value, so no concurrent subscription is lost.
			add
			{
				PropertyChangedEventHandler origHandler = this.propertyChanged;
				PropertyChangedEventHandler assumedHandler;

				do
				{
					assumedHandler = origHandler;
					PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(
						(Delegate)assumedHandler, value);

					origHandler = System.Threading.Interlocked.CompareExchange(
						ref this.propertyChanged, newHandler, assumedHandler);
				}
				while (origHandler != assumedHandler);
			}

			// Same compare-and-swap loop as add, using Delegate.Remove. Removing a handler that is
			// not subscribed leaves the list as it was.
			remove
			{
				PropertyChangedEventHandler origHandler = this.propertyChanged;
				PropertyChangedEventHandler assumedHandler;

				do
				{
					assumedHandler = origHandler;
					PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(
						(Delegate)assumedHandler, value);

					origHandler = System.Threading.Interlocked.CompareExchange(
						ref this.propertyChanged, newHandler, assumedHandler);
				}
				while (origHandler != assumedHandler);
			}
		}

		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging
		{
			// Same lock-free pattern as PropertyChanged, applied to the propertyChanging field.
			add
			{
				PropertyChangedEventHandler origHandler = this.propertyChanging;
				PropertyChangedEventHandler assumedHandler;

				do
				{
					assumedHandler = origHandler;
					PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(
						(Delegate)assumedHandler, value);

					origHandler = System.Threading.Interlocked.CompareExchange(
						ref this.propertyChanging, newHandler, assumedHandler);
				}
				while (origHandler != assumedHandler);
			}

			remove
			{
				PropertyChangedEventHandler origHandler = this.propertyChanging;
				PropertyChangedEventHandler assumedHandler;

				do
				{
					assumedHandler = origHandler;
					PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(
						(Delegate)assumedHandler, value);

					origHandler = System.Threading.Interlocked.CompareExchange(
						ref this.propertyChanging, newHandler, assumedHandler);
				}
				while (origHandler != assumedHandler);
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public Grid()
		{
			// Defaults are Normal spacing, an Empty fixed interval and inches. Visibility is built
			// with a false argument and the outline carries the name "GridlineOutline".
			this.visibility = new RenderVisibility(false);
			this.gridlineOutlineProperties = new OutlineProperties("GridlineOutline");
			this.spacingStyle = GridSpacingStyle.Normal;
			this.fixedGridLineInterval = MeasurementUnit.Empty;
			this.unitType = MeasurementUnitType.Inch;

			// Presentation defaults are applied before the handlers are hooked, so setting them
			// raises no grid events.
			this.InitializePresentationProperties();

			this.HookRenderVisibilityEvents();
			this.HookGridlineOutlinePropertiesEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="unitType">The grid's measurement unit type.</param>
		public Grid(MeasurementUnitType unitType)
		{
			// Identical to the parameterless constructor except that the caller chooses the unit
			// type.
			this.visibility = new RenderVisibility(false);
			this.gridlineOutlineProperties = new OutlineProperties("GridlineOutline");
			this.spacingStyle = GridSpacingStyle.Normal;
			this.fixedGridLineInterval = MeasurementUnit.Empty;
			this.unitType = unitType;

			this.InitializePresentationProperties();

			this.HookRenderVisibilityEvents();
			this.HookGridlineOutlinePropertiesEvents();
		}

		/// <summary>
		/// Builds default children but sets no unit type, applies no presentation defaults and
		/// hooks nothing. Deserialize then overwrites these fields and hooks the handlers.
		/// </summary>
		[Description("Constructor.")]
		private Grid(StructuredDeserializationArchive archive)
		{
			this.visibility = new RenderVisibility(false);
			this.gridlineOutlineProperties = new OutlineProperties("GridlineOutline");
			this.spacingStyle = GridSpacingStyle.Normal;
			this.fixedGridLineInterval = MeasurementUnit.Empty;
		}
		#endregion

		#region ICloneable implementation

		/// <summary>
		/// Returns a deep copy of this grid.
		/// </summary>
		public object Clone()
		{
			// The constructor gives the result its own hooked visibility and outline. The steps
			// below swap those for copies of this grid's objects.
			Grid result = new Grid(this.UnitType);

			result.spacingStyle = this.SpacingStyle;
			result.fixedGridLineInterval = this.fixedGridLineInterval;
			result.fixedGridLineSubdivisionCount = this.fixedGridLineSubdivisionCount;

			// The result is unhooked before its visibility is replaced, so no handler stays on the
			// discarded instance; the cloned one is then hooked.
			if (this.visibility != null)
			{
				result.UnhookRenderVisibilityEvents();
				result.visibility = (RenderVisibility)this.visibility.Clone();
				result.HookRenderVisibilityEvents();
			}
			
			// The constructor's outline is unhooked and disposed before the clone takes its place.
			// If this grid has no outline, the result keeps its default one.
			if (this.gridlineOutlineProperties != null)
			{
				if (result.gridlineOutlineProperties != null)
				{
					result.UnhookGridlineOutlinePropertiesEvents();
					result.gridlineOutlineProperties.Dispose();
				}

				result.gridlineOutlineProperties = (OutlineProperties)
					this.gridlineOutlineProperties.Clone();
				result.HookGridlineOutlinePropertiesEvents();
			}
			return result;
		}
		#endregion
		
		#region IInlineSerialization implementation

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The serialization archive to serialize to.</param>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			// Writes in a fixed order: version, visibility, outline, unit type and style as ints,
			// interval, then subdivision count. Deserialize must read in exactly this order.
			archive.WriteVersion(1, 0, 0, 1);

			archive.WriteObject(this.visibility);
			archive.WriteObject(this.gridlineOutlineProperties);

			archive.Write((int)this.unitType);
			archive.Write((int)this.spacingStyle);
			DomSerializationHelper.WriteMeasurementUnit(archive, this.fixedGridLineInterval);
			archive.Write(this.fixedGridLineSubdivisionCount);
		}
		
		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The deserialization archive to deserialize from.</param>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// The returned version decides below whether the trailing subdivision count is present
			// in the archive.
			int version = archive.ReadVersion(1, 0, 0, 1);

			// The "as" casts give null for an object of another type, and the hook methods skip
			// null children.
			this.visibility = archive.ReadObject() as RenderVisibility;
			this.gridlineOutlineProperties = archive.ReadObject() as OutlineProperties;

			this.unitType = (MeasurementUnitType)archive.ReadInt32();
			this.spacingStyle = (GridSpacingStyle)archive.ReadInt32();
			this.fixedGridLineInterval = DomSerializationHelper.ReadMeasurementUnit(archive);

			if (version < DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				this.fixedGridLineSubdivisionCount = 0;
			}
			else
			{
				this.fixedGridLineSubdivisionCount = archive.ReadInt32();
			}

			// Handlers are attached only after all fields have been read.
			this.HookRenderVisibilityEvents();
			this.HookGridlineOutlinePropertiesEvents();
		}
		#endregion

		#region IDisposable implementation

		/// <summary>
		/// Disposes all objects that were added to this grid as disposable objects.
		/// </summary>
		public void Dispose()
		{
			// Handlers come off the children first, so disposing the outline cannot call back into
			// this grid. DisposeObjects then releases objects registered against this grid, such
			// as outlines replaced through the GridlineOutlineProperties setter.
			if (!this.disposed)
			{
				this.UnhookGridlineOutlinePropertiesEvents();
				this.UnhookRenderVisibilityEvents();

				if (this.gridlineOutlineProperties != null)
				{
					this.gridlineOutlineProperties.Dispose();
					this.gridlineOutlineProperties = null;
				}
				this.visibility = null;

				DisposableObjects.DisposeObjects(this);
			}

			this.disposed = true;
		}
		#endregion

		#region Miscellaneous methods

		/// <summary>
		/// Calculates the distance between two adjacent grid lines using the specified
		/// zoom level and scale.
		/// </summary>
		/// <param name="zoomLevel">The current drawing zoom level.</param>
		/// <param name="scale">The current drawing scale.</param>
		public MeasurementUnit GetGridLineInterval(ZoomLevel zoomLevel, Scale scale)
		{
			// Fixed returns the stored interval even when it is Empty. Render draws nothing
			// whenever the interval is not positive in millimetres.
			if (this.spacingStyle == GridSpacingStyle.Fixed)
			{
				return this.fixedGridLineInterval;
			}
			else if (this.spacingStyle == GridSpacingStyle.None)
			{
				return MeasurementUnit.Empty;
			}
			else
			{
				// Example key: unit type, style, zoom text and scale text joined with underscores,
				// such as "Inch_Normal_…". Grids that produce the same key share one cached
				// interval.
				string key = this.UnitType.ToString() + "_" +
					this.SpacingStyle.ToString() + "_" +
					zoomLevel.ToString() + "_" +
					scale.ToString();

				// The lookup and the store are separate locked sections. Two threads missing on
				// the same key both compute an interval, and the later write wins.
				lock (CachedGridlineIntervals)
				{
					if (CachedGridlineIntervals.Contains(key))
					{
						return (MeasurementUnit)CachedGridlineIntervals[key];
					}
				}

				using (Ruler ruler = new Ruler(this.UnitType))
				{
					// Each automatic spacing style maps to the ruler subdivision style of the same
					// name. Any other value throws NotSupportedException.
					switch (this.SpacingStyle)
					{
						case GridSpacingStyle.Fine:
							ruler.SubdivisionStyle = RulerSubdivisionStyle.Fine;
							break;
						case GridSpacingStyle.Normal:
							ruler.SubdivisionStyle = RulerSubdivisionStyle.Normal;
							break;
						case GridSpacingStyle.Sparse:
							ruler.SubdivisionStyle = RulerSubdivisionStyle.Sparse;
							break;
						case GridSpacingStyle.None:
							ruler.SubdivisionStyle = RulerSubdivisionStyle.None;
							break;
						default:
							throw new NotSupportedException(string.Format(
								"GridSpacingStyle.{0} is not supported by " +
								"Grid.CalculateGridLineInterval method", this.SpacingStyle));
					}
					// The ruler's minor tick spacing at this zoom and scale becomes the distance
					// between grid lines.
					MeasurementUnit interval = ruler.GetMinorTickInterval(zoomLevel, scale);

					lock (CachedGridlineIntervals)
					{
						CachedGridlineIntervals[key] = interval;
					}

					return interval;
				}
			}
		}

		#region Private methods

		/// <summary>
		/// Must stay paired with UnhookGridlineOutlinePropertiesEvents. Hooking twice without
		/// unhooking attaches the handlers twice, and each change would then be raised twice.
		/// </summary>
		private void HookGridlineOutlinePropertiesEvents()
		{
			if (this.gridlineOutlineProperties != null)
			{
				this.gridlineOutlineProperties.ValueChanging +=
					new StylePropertyValueChangedEventHandler(this.OnGridlineOutlinePropertiesChanging);
				this.gridlineOutlineProperties.ValueChanged +=
					new StylePropertyValueChangedEventHandler(this.OnGridlineOutlinePropertiesChanged);
			}
		}

		private void HookRenderVisibilityEvents()
		{
			if (this.visibility != null)
			{
				this.visibility.PropertyChanging +=
					new PropertyChangedEventHandler(this.OnRenderVisibilityPropertyChanging);
				this.visibility.PropertyChanged +=
					new PropertyChangedEventHandler(this.OnRenderVisibilityPropertyChanged);

				this.visibility.CollectionChanging +=
					new CollectionChangeEventHandler(this.OnRenderVisibilityCollectionChanging);
				this.visibility.CollectionChanged +=
					new CollectionChangeEventHandler(this.OnRenderVisibilityCollectionChanged);
			}
		}

		/// <summary>
		/// Calls Localize(false) before setting values. The defaults are a solid line, square
		/// joins, antialiasing and black with alpha 16 out of 255, giving faint lines.
		/// </summary>
		private void InitializePresentationProperties()
		{
			this.gridlineOutlineProperties.Localize(false);

			this.gridlineOutlineProperties.DashStyle = LineDashStyle.Solid;
			this.gridlineOutlineProperties.JoinStyle = LineJoinStyle.Square;
			this.gridlineOutlineProperties.Color = Color.FromArgb(16, Color.Black);
			this.gridlineOutlineProperties.EnableAntialiasing = true;
		}

		/// <summary>
		/// The forwarding handlers drop the child's event arguments and pass on only the grid-level
		/// property name.
		/// </summary>
		private void OnGridlineOutlinePropertiesChanged(object sender,
			StylePropertyValueChangedEventArgs e)
		{
			this.RaisePropertyChangedEvent("GridlineOutlineProperties");
		}

		private void OnGridlineOutlinePropertiesChanging(object sender,
			StylePropertyValueChangedEventArgs e)
		{
			this.RaisePropertyChangingEvent("GridlineOutlineProperties");
		}

		/// <summary>
		/// Collection and property changes inside the visibility object both surface under the
		/// single name "RenderVisibility".
		/// </summary>
		private void OnRenderVisibilityCollectionChanged(object sender,
			System.ComponentModel.CollectionChangeEventArgs e)
		{
			this.RaisePropertyChangedEvent("RenderVisibility");
		}

		private void OnRenderVisibilityCollectionChanging(object sender,
			System.ComponentModel.CollectionChangeEventArgs e)
		{
			this.RaisePropertyChangingEvent("RenderVisibility");
		}

		private void OnRenderVisibilityPropertyChanged(object sender,
			System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.RaisePropertyChangedEvent("RenderVisibility");
		}

		private void OnRenderVisibilityPropertyChanging(object sender,
			System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.RaisePropertyChangingEvent("RenderVisibility");
		}

		/// <summary>
		/// Sends nothing while Deserializing is true or when there are no subscribers. The
		/// arguments carry only the property name.
		/// </summary>
		private void RaisePropertyChangedEvent(string propertyName)
		{
			if (!this.Deserializing && this.propertyChanged != null)
			{
				PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
				this.propertyChanged(this, eventArgs);
			}
		}

		private void RaisePropertyChangingEvent(string propertyName)
		{
			if (!this.Deserializing && this.propertyChanging != null)
			{
				PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
				this.propertyChanging(this, eventArgs);
			}
		}
		
		/// <summary>
		/// Removal works with new delegate instances because delegates compare equal when target
		/// and method match.
		/// </summary>
		private void UnhookGridlineOutlinePropertiesEvents()
		{
			if (this.gridlineOutlineProperties != null)
			{
				this.gridlineOutlineProperties.ValueChanging -=
					new StylePropertyValueChangedEventHandler(this.OnGridlineOutlinePropertiesChanging);
				this.gridlineOutlineProperties.ValueChanged -=
					new StylePropertyValueChangedEventHandler(this.OnGridlineOutlinePropertiesChanged);
			}
		}

		private void UnhookRenderVisibilityEvents()
		{
			if (this.visibility != null)
			{
				this.visibility.PropertyChanging -=
					new PropertyChangedEventHandler(this.OnRenderVisibilityPropertyChanging);
				this.visibility.PropertyChanged -=
					new PropertyChangedEventHandler(this.OnRenderVisibilityPropertyChanged);

				this.visibility.CollectionChanging -=
					new CollectionChangeEventHandler(this.OnRenderVisibilityCollectionChanging);
				this.visibility.CollectionChanged -=
					new CollectionChangeEventHandler(this.OnRenderVisibilityCollectionChanged);
			}
		}

		#endregion

		#endregion

		#region Rendering methods

		/// <summary>
		/// Render the grid using the specified rendering engine.
		/// </summary>
		/// <param name="engine">The engine to use for rendering.</param>
		/// <param name="rect">The rectangle that represents the area to be covered by grid lines.</param>
		/// <param name="origin">The coordinate origin.</param>
		/// <param name="scale">The scale to use for rendering.</param>
		/// <param name="orientation">The orientation of the grid lines.</param>
		public void Render(IRenderEngine engine, Rectangle2D rect, MeasurementUnit origin,
			Scale scale, Orientation orientation)
		{
			// Locking on this grid runs concurrent Render calls on the same instance one after
			// another. The property setters do not take this lock.
			lock (this)
			{
				IRenderGraphics graphics = engine.Graphics;
				// The graphics state is restored on both the early return and the normal exit,
				// undoing the outline and the zoom reset.
				IRenderGraphicsState savedState = graphics.SaveState();

				// Vertical orientation means lines are stepped along the vertical axis. Each line
				// is therefore horizontal, spanning Left to Right at a varying y.
				bool horizontal = (orientation == Orientation.Vertical);
				// The current zoom chooses the interval and maps points, while drawing runs at
				// 100%. Each end point is zoomed explicitly about the graphics origin.
				ZoomLevel zoomLevel = new ZoomLevel(graphics.ZoomLevel);
				graphics.ZoomLevel = 100.0;
				Point2D zeroOrigin = new Point2D(graphics.Origin, graphics.UnitType);

				graphics.OutlineProperties = this.GridlineOutlineProperties;

				MeasurementUnit gridlineInterval = this.GetGridLineInterval(zoomLevel, scale);
				if (gridlineInterval.Millimeter <= 0.0)
				{
					graphics.RestoreState(savedState);
					return;
				}
				MeasurementUnit instart = horizontal ? rect.Top : rect.Left;
				MeasurementUnit inend = horizontal ? rect.Bottom : rect.Right;

				// Converts the rectangle's near edge into a line index relative to the origin.
				// Example: top at 12 mm, origin at 0 and interval 10 mm gives el = 1.2, so start =
				// 1.
				double el = horizontal ? ((rect.Top.Millimeter -
					origin.Millimeter) / gridlineInterval.Millimeter) :
					((rect.Left.Millimeter - origin.Millimeter) / gridlineInterval.Millimeter);
				int start = (int)System.Math.Floor(el);

				// Far edge index, rounded up. Example: bottom at 47 mm gives eu = 4.7, so end = 5
				// and the loop tries lines at 10, 20, 30, 40 and 50 mm.
				double eu = horizontal ? ((rect.Bottom.Millimeter - origin.Millimeter) /
					gridlineInterval.Millimeter) : ((rect.Right.Millimeter -
					origin.Millimeter) / gridlineInterval.Millimeter);
				int end = (int)System.Math.Ceiling(eu);

				for (int i = start; i <= end; i++)
				{
					// Lines sit at whole multiples of the interval from the origin, not from the
					// rectangle's edge. Negative i covers areas before the origin.
					MeasurementUnit y = gridlineInterval * (double)i + origin;

					// Floor and ceiling can widen the range by one step on each side. In the
					// example, 10 and 50 fall outside 12 to 47, so only 20, 30 and 40 are drawn,
					// and edges are inclusive.
					if (y >= instart && y <= inend)
					{
						Point2D p1, p2;

						if (horizontal)
						{
							p1 = new Point2D(rect.Left, y);
							p1 = zoomLevel.OriginalToZoomed(p1, zeroOrigin);

							p2 = new Point2D(rect.Right, y);
							p2 = zoomLevel.OriginalToZoomed(p2, zeroOrigin);
						}
						else // Rendering vertical grid line
						{
							p1 = new Point2D(y, rect.Top);
							p1 = zoomLevel.OriginalToZoomed(p1, zeroOrigin);

							p2 = new Point2D(y, rect.Bottom);
							p2 = zoomLevel.OriginalToZoomed(p2, zeroOrigin);
						}

						// Each line is drawn with the outline properties assigned to the graphics
						// above.
						Line line = new Line(p1, p2);
						line.RenderOutline(graphics);
					}
				}
				graphics.RestoreState(savedState);
			}
		}
		#endregion
		
		#region Public properties

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			// Set to true around loading to mute change events.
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
		/// The fixed distance between grid lines. Only used when the
		/// Grid.SpacingStyle property is set to Fixed.
		/// </summary>
		[Recordable(true)]
		[Description("The fixed distance between grid lines. Only used when the Grid.SpacingStyle " +
		             "property is set to Fixed.")]
		public MeasurementUnit FixedGridLineInterval
		{
			get
			{
				return this.fixedGridLineInterval;
			}
			// Validation happens before PropertyChanging, so a rejected value raises no events.
			set
			{
				if (this.fixedGridLineInterval != value)
				{
					if (value != MeasurementUnit.Empty && value < MinFixedInterval)
					{
						throw new ArgumentOutOfRangeException("FixedGridLineInterval",
							value, "The fixed interval between two grid lines must be no smaller than " +
							MinFixedInterval.ToString() + ".");
					}

					this.RaisePropertyChangingEvent("FixedGridLineInterval");

					this.fixedGridLineInterval = value;
					
					// A positive interval switches the style to Fixed; Empty or anything else
					// switches it to Normal. Example: going from Empty to 5 mm raises
					// Changing(FixedGridLineInterval), Changing(SpacingStyle),
					// Changed(SpacingStyle), then Changed(FixedGridLineInterval). No SpacingStyle
					// events occur if the style already matches.
					if (this.fixedGridLineInterval > MeasurementUnit.Empty)
					{
						this.SpacingStyle = GridSpacingStyle.Fixed;
					}
					else
					{
						this.SpacingStyle = GridSpacingStyle.Normal;
					}

					this.RaisePropertyChangedEvent("FixedGridLineInterval");
				}
			}
		}

		/// <summary>
		/// The number of subdivisions between two grid lines, only used when the Grid.SpacingStyle
		/// property is set to Fixed. Subdivisions do not have any visual cue and are used as
		/// snapping points when an element or element point is being moved interactively.
		/// </summary>
		[Recordable(true)]
		[Description("The number of subdivisions between two grid lines, only used when the " +
			"Grid.SpacingStyle property is set to Fixed. Subdivisions do not have any visual " +
			"cue and are used as snapping points when an element or element point is being " +
			"moved interactively.")]
		public int FixedGridLineSubdivisionCount
		{
			get
			{
				return this.fixedGridLineSubdivisionCount;
			}
			// An unchanged value skips both validation and events. Anything outside 0 to 100
			// throws before PropertyChanging is raised.
			set
			{
				if (this.fixedGridLineSubdivisionCount != value)
				{
					if (value < 0 || value > MaxSubdivisionCount)
					{
						throw new ArgumentOutOfRangeException("FixedGridLineSubdivisionCount", value,
							"The number of subdivisions between two grid lines must be  in 0 .. " +
							MaxSubdivisionCount.ToString() + " range.");
					}
					this.RaisePropertyChangingEvent("FixedGridLineSubdivisionCount");

					this.fixedGridLineSubdivisionCount = value;

					this.RaisePropertyChangedEvent("FixedGridLineSubdivisionCount");
				}
			}
		}

		/// <summary>
		/// Presentation properties that define how grid lines are rendered.
		/// </summary>
		[Recordable(true)]
		[Hookable(true)]
		[Description("Presentation properties that define how grid lines are rendered.")]
		[TypeConverter(typeof(GridlineOutlinePropertiesConverter))]
		public OutlineProperties GridlineOutlineProperties
		{
			get
			{
				return this.gridlineOutlineProperties;
			}
			// Compares by reference and rejects null. The old outline is not disposed here; it is
			// registered with DisposableObjects under this grid and released when the grid is
			// disposed. The grid then keeps the given instance and moves its handlers onto it.
			set
			{
				if (!object.ReferenceEquals(this.gridlineOutlineProperties, value))
				{
					if (value == null)
					{
						throw new ArgumentNullException("value");
					}
					this.RaisePropertyChangingEvent("GridlineOutlineProperties");

					this.UnhookGridlineOutlinePropertiesEvents();

					if (this.gridlineOutlineProperties != null)
					{
						DisposableObjects.AddDisposableObject(this,
							this.gridlineOutlineProperties, false);
					}

					this.gridlineOutlineProperties = value;
					this.HookGridlineOutlinePropertiesEvents();

					this.RaisePropertyChangedEvent("GridlineOutlineProperties");
				}
			}
		}

		/// <summary>
		/// A set of flags that define whether the grid lines will be rendered on specific output
		/// devices.
		/// </summary>
		[Hookable(true)]
		[Description("A set of flags that define whether the grid lines will be rendered on specific " +
			"output devices.")]
		public RenderVisibility RenderVisibility
		{
			// Read-only. Changes made inside the returned object reach subscribers as grid events
			// through the hooked handlers.
			get
			{
				return this.visibility;
			}
		}

		/// <summary>
		/// Determines how many grid lines will be displayed. Fine, Normal and Sparse define the
		/// styles that automatically calculate the number of displayed grid lines based on the
		/// page unit type. Use Fixed style to specify the exact interval between grid lines.
		/// If None style is selected then grid lines will not be displayed.
		/// </summary>
		[Recordable(true)]
		[Description("Determines how many grid lines will be displayed. Fine, Normal and Sparse " +
			"define the styles that automatically calculate the number of displayed grid lines " +
			"based on the page unit type. Use Fixed style to specify the exact interval " +
			"between grid lines. If None style is selected then grid lines will not be " +
			"displayed.")]
		public GridSpacingStyle SpacingStyle
		{
			get
			{
				return this.spacingStyle;
			}
			// Changing the style alone leaves FixedGridLineInterval as it is. Fixed with a
			// non-positive interval makes Render draw nothing.
			set
			{
				if (this.spacingStyle != value)
				{
					this.RaisePropertyChangingEvent("SpacingStyle");
					this.spacingStyle = value;
					this.RaisePropertyChangedEvent("SpacingStyle");
				}
			}
		}

		/// <summary>
		/// Grid's measurement unit type.
		/// </summary>
		[Recordable(true)]
		[Browsable(false)]
		[Description("Grid's measurement unit type.")]
		public MeasurementUnitType UnitType
		{
			get
			{
				return this.unitType;
			}
			// The unit type is part of the cache key, so a new unit type gets its own cached
			// intervals. FixedGridLineInterval is not converted.
			set
			{
				if (this.unitType != value)
				{
					this.RaisePropertyChangingEvent("UnitType");
					this.unitType = value;
					this.RaisePropertyChangedEvent("UnitType");
				}
			}
		}
		#endregion
	}
}
