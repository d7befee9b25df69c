/*
 * Builds and caches the GDI+ pens used to draw an outline, from an owned OutlineProperties, an
 * optional LayerFilter and the GdiGraphics it draws on. The pens are built lazily. Change events
 * from the properties, from the filter's ForegroundColor and from the graphics' Opacity only set a
 * dirty flag. The next read of Pen, ShadowPen or EmergencyPen then calls UpdateGdiObjects to
 * rebuild all three. Dash and compound arrays come from static per-style caches shared by every
 * instance. Dispose releases the pens, unhooks all three event sources and drops the references.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.Rendering.GdiPlus
{
	/// <summary>
	/// Provides the GDI+ pens that render outline properties on a GdiGraphics.
	/// </summary>
	///
	public class GdiOutlineProperties : IDisposable
	{
		#region Instance variables

		/// <summary>
		/// Dirty flag: set by the constructors and the change handlers, cleared at the start of
		/// UpdateGdiObjects, and checked by each pen getter before it returns a pen.
		/// </summary>
		private bool				needUpdateGdiObjects;
		private bool				disposed;

		/// <summary>
		/// This object owns all three pens. A pen handed out by a getter is disposed by the next
		/// rebuild or by Dispose, so callers should not keep it across property changes.
		/// </summary>
		private Pen					pen;
		private Pen					shadowPen;
		private Pen					emergencyPen;

		/// <summary>
		/// Optional. When its ForegroundColor is not Color.Empty, it replaces the outline color and
		/// suppresses the shadow pen. It is only unhooked on Dispose, never disposed, because this
		/// object does not own it.
		/// </summary>
		private LayerFilter			filter;
		/// <summary>
		/// The reference to this owned instance never changes after construction. The Properties
		/// setter links other OutlineProperties to it as an external source instead of replacing
		/// it.
		/// </summary>
		private OutlineProperties	outlineProperties;
		private GdiGraphics			graphics;
		#endregion
		// --------------------------------------------------------------------
		#region Class variables

		private static Hashtable GeneratedCompoundPatterns = new Hashtable();
		/// <summary>
		/// Both caches are keyed by the enum value and shared across all instances. Every call for
		/// a given style gets the same array object.
		/// </summary>
		private static Hashtable GeneratedDashPatterns = new Hashtable();
		#endregion
		// --------------------------------------------------------------------
		#region Constructors and destructor

		private GdiOutlineProperties()
		{
			// Graphics stays null here, so HookGraphicsEvents attaches nothing.
			outlineProperties = new OutlineProperties();
			needUpdateGdiObjects = true;
			graphics = null;
			HookGraphicsEvents();
			HookOutlinePropertiesEvents();
		}

		public GdiOutlineProperties(GdiGraphics graphics)
		{
			outlineProperties = new OutlineProperties();
			needUpdateGdiObjects = true;
			this.graphics = graphics;
			HookGraphicsEvents();
			HookOutlinePropertiesEvents();
		}

        /// <summary>
        /// Safe to call more than once: the disposed flag skips the cleanup on later calls.
        /// </summary>
        public virtual void Dispose()
		{
			if (!disposed)
			{
				if (pen != null) 
				{
					pen.Dispose();
					pen = null;
				}
				if (shadowPen != null) 
				{
					shadowPen.Dispose();
					shadowPen = null;
				}
				if (emergencyPen != null) 
				{
					emergencyPen.Dispose();
					emergencyPen = null;
				}
				if (outlineProperties != null) 
				{
					// The handler is unhooked before the properties are disposed, so no
					// ValueChanged notification reaches this object while it is being torn down.
					UnhookOutlinePropertiesEvents();
					outlineProperties.Dispose();
					outlineProperties = null;
				}
				if (filter != null)
				{
					UnhookLayerFilterEvents();
					filter = null;
				}
				UnhookGraphicsEvents();
				graphics = null;
			}
			disposed = true;
		}
		#endregion
		// --------------------------------------------------------------------
		#region Static methods

		protected static float[] GetCompoundArray(LineCompoundStyle compoundStyle)
		{
			// Holding the lock across the lookup and the insert means concurrent callers build and
			// cache each style's array only once.
			lock (GeneratedCompoundPatterns)
			{
				if (GeneratedCompoundPatterns.Contains(compoundStyle))
					return (float[])GeneratedCompoundPatterns[compoundStyle];

				float[] retValue = null;
				switch (compoundStyle)
				{
					// Compound arrays hold start/end pairs as fractions of the pen width. TwoLines
					// {0, 0.25, 0.75, 1} on an 8 pixel pen draws a 2 pixel line, a 4 pixel gap,
					// then another 2 pixel line.
					case LineCompoundStyle.TwoLines :
						retValue = new float[4];
						retValue[0] = 0;
						retValue[1] = 0.25f;
						retValue[2] = 0.75f;
						retValue[3] = 1.0f;
						break;
					case LineCompoundStyle.TwoThinLines :
						retValue = new float[4];
						retValue[0] = 0;
						retValue[1] = 0.166666672f;
						retValue[2] = 0.8333333f;
						retValue[3] = 1.0f;
						break;
					case LineCompoundStyle.TwoThickLines :
						retValue = new float[4];
						retValue[0] = 0;
						retValue[1] = 0.333333343f;
						retValue[2] = 0.6666667f;
						retValue[3] = 1.0f;
						break;
					case LineCompoundStyle.ThickLineThinLine :
						retValue = new float[4];
						retValue[0] = 0;
						retValue[1] = 0.333333343f;
						retValue[2] = 0.8333333f;
						retValue[3] = 1.0f;
						break;
					case LineCompoundStyle.ThinLineThickLine :
						retValue = new float[4];
						retValue[0] = 0;
						retValue[1] = 0.166666672f;
						retValue[2] = 0.6666667f;
						retValue[3] = 1.0f;
						break;
					// Three bands: 0–0.15, 0.425–0.575 and 0.85–1. On a 20 pixel pen these are 3,
					// 3 and 3 pixels wide, separated by gaps of 5.5 pixels.
					case LineCompoundStyle.ThreeLines :
						retValue = new float[6];
						retValue[0] = 0;
						retValue[1] = 0.15f;
						retValue[2] = 0.425f;
						retValue[3] = 0.575f;
						retValue[4] = 0.85f;
						retValue[5] = 1.0f;
						break;
					case LineCompoundStyle.ThreeThinLines :
						retValue = new float[6];
						retValue[0] = 0;
						retValue[1] = 0.1f;
						retValue[2] = 0.45f;
						retValue[3] = 0.55f;
						retValue[4] = 0.9f;
						retValue[5] = 1.0f;
						break;
					case LineCompoundStyle.ThreeThickLines :
						retValue = new float[6];
						retValue[0] = 0;
						retValue[1] = 0.2f;
						retValue[2] = 0.4f;
						retValue[3] = 0.6f;
						retValue[4] = 0.8f;
						retValue[5] = 1.0f;
						break;
					case LineCompoundStyle.ThinLineThickLineThinLine :
						retValue = new float[6];
						retValue[0] = 0;
						retValue[1] = 0.1f;
						retValue[2] = 0.4f;
						retValue[3] = 0.6f;
						retValue[4] = 0.9f;
						retValue[5] = 1.0f;
						break;
					case LineCompoundStyle.ThickLineThinLineThickLine :
						retValue = new float[6];
						retValue[0] = 0;
						retValue[1] = 0.2f;
						retValue[2] = 0.45f;
						retValue[3] = 0.55f;
						retValue[4] = 0.8f;
						retValue[5] = 1.0f;
						break;
					// OneLine has no compound array; null is cached too, so the next call returns
					// at the Contains check.
					case LineCompoundStyle.OneLine :
						GeneratedCompoundPatterns[compoundStyle] = retValue;
						return retValue;
					// Unknown styles throw before anything is cached, so a later call throws
					// again.
					default :
						throw new NotImplementedException(String.Format("Support for LineCompoundStyle.{0} not implemented", compoundStyle));
				}

				GeneratedCompoundPatterns[compoundStyle] = retValue;
				return retValue;
			}
		}

		/// <summary>
		/// Dash and gap lengths alternate, starting with a dash; GDI+ scales them by the pen width.
		/// Dash {5, 2} at a 2 pixel width draws 10 pixel dashes with 4 pixel gaps.
		/// </summary>
		protected static float[] GetDashPattern(LineDashStyle dashStyle)
		{
			float[] retValue = null;

			// The same lock-guarded check-then-insert as GetCompoundArray, applied to the dash
			// cache.
			lock (GeneratedDashPatterns)
			{
				if (GeneratedDashPatterns.Contains(dashStyle))
					return (float[])GeneratedDashPatterns[dashStyle];

				switch (dashStyle)
				{
					case LineDashStyle.Dash :
						retValue = new float[2];
						retValue[0] = 5.0f;
						retValue[1] = 2.0f;
						break;
					case LineDashStyle.Dot :
						retValue = new float[2];
						retValue[0] = 2.0f;
						retValue[1] = 2.0f;
						break;
					// DashDot {5, 2, 2, 2} on a 3 pixel pen draws a 15 pixel dash, a 6 pixel gap,
					// a 6 pixel dot and a 6 pixel gap, which repeats every 33 pixels.
					case LineDashStyle.DashDot :
						retValue = new float[4];
						retValue[0] = 5.0f;
						retValue[1] = 2.0f;
						retValue[2] = 2.0f;
						retValue[3] = 2.0f;
						break;
					case LineDashStyle.DashDotDot :
						retValue = new float[6];
						retValue[0] = 5.0f;
						retValue[1] = 2.0f;
						retValue[2] = 2.0f;
						retValue[3] = 2.0f;
						retValue[4] = 2.0f;
						retValue[5] = 2.0f;
						break;
					case LineDashStyle.DashDashDot :
						retValue = new float[6];
						retValue[0] = 5.0f;
						retValue[1] = 2.0f;
						retValue[2] = 5.0f;
						retValue[3] = 2.0f;
						retValue[4] = 2.0f;
						retValue[5] = 2.0f;
						break;
					case LineDashStyle.Doubledash :
						retValue = new float[2];
						retValue[0] = 10.0f;
						retValue[1] = 2.0f;
						break;
					case LineDashStyle.DoubledashHalfdash :
						retValue = new float[4];
						retValue[0] = 10.0f;
						retValue[1] = 2.0f;
						retValue[2] = 3.0f;
						retValue[3] = 2.0f;
						break;
					case LineDashStyle.DoubledashHalfdashHalfdash :
						retValue = new float[6];
						retValue[0] = 10.0f;
						retValue[1] = 2.0f;
						retValue[2] = 3.0f;
						retValue[3] = 2.0f;
						retValue[4] = 3.0f;
						retValue[5] = 2.0f;
						break;
					case LineDashStyle.DoubledashDoubledashHalfdash :
						retValue = new float[6];
						retValue[0] = 10.0f;
						retValue[1] = 2.0f;
						retValue[2] = 10.0f;
						retValue[3] = 2.0f;
						retValue[4] = 3.0f;
						retValue[5] = 2.0f;
						break;
					case LineDashStyle.Tripledash :
						retValue = new float[2];
						retValue[0] = 15.0f;
						retValue[1] = 2.0f;
						break;
					case LineDashStyle.TripledashDash :
						retValue = new float[4];
						retValue[0] = 15.0f;
						retValue[1] = 2.0f;
						retValue[2] = 5.0f;
						retValue[3] = 2.0f;
						break;
					case LineDashStyle.TripledashDashDash :
						retValue = new float[6];
						retValue[0] = 15.0f;
						retValue[1] = 2.0f;
						retValue[2] = 5.0f;
						retValue[3] = 2.0f;
						retValue[4] = 5.0f;
						retValue[5] = 2.0f;
						break;
					case LineDashStyle.TripledashTripledashDash :
						retValue = new float[6];
						retValue[0] = 15.0f;
						retValue[1] = 2.0f;
						retValue[2] = 15.0f;
						retValue[3] = 2.0f;
						retValue[4] = 5.0f;
						retValue[5] = 2.0f;
						break;
					case LineDashStyle.Halfdash :
						retValue = new float[2];
						retValue[0] = 3.0f;
						retValue[1] = 2.0f;
						break;
					case LineDashStyle.HalfdashDot :
						retValue = new float[4];
						retValue[0] = 3.0f;
						retValue[1] = 2.0f;
						retValue[2] = 2.0f;
						retValue[3] = 2.0f;
						break;
					case LineDashStyle.HalfdashDotDot :
						retValue = new float[6];
						retValue[0] = 3.0f;
						retValue[1] = 2.0f;
						retValue[2] = 2.0f;
						retValue[3] = 2.0f;
						retValue[4] = 2.0f;
						retValue[5] = 2.0f;
						break;
					case LineDashStyle.HalfdashHalfdashDot :
						retValue = new float[6];
						retValue[0] = 3.0f;
						retValue[1] = 2.0f;
						retValue[2] = 3.0f;
						retValue[3] = 2.0f;
						retValue[4] = 2.0f;
						retValue[5] = 2.0f;
						break;
					// Solid maps to a cached null, the same way OneLine does. UpdateGdiObjects
					// only asks for non-Solid styles.
					case LineDashStyle.Solid :
						GeneratedDashPatterns[dashStyle] = retValue;
						return retValue;
					default :
						throw new NotImplementedException(String.Format("Support for LineDashStyle.{0} not implemented", dashStyle));
				}

				GeneratedDashPatterns[dashStyle] = retValue;
				return retValue;
			}
		}
		#endregion
		// --------------------------------------------------------------------
		#region Instance methods

		protected virtual void HookGraphicsEvents()
		{
			// The handler is attached only when a graphics object is present.
			if (graphics != null) 
				graphics.PropertyChanged += new PropertyChangedEventHandler(OnGdiGraphicsPropertyChanged);
		}

		protected virtual void HookLayerFilterEvents()
		{
			if (filter != null) 
				filter.PropertyChanged += new PropertyChangedEventHandler(OnLayerFilterPropertyChanged);
		}

		protected virtual void HookOutlinePropertiesEvents()
		{
			if (outlineProperties != null) 
				outlineProperties.ValueChanged += new StylePropertyValueChangedEventHandler(OnOutlinePropertiesValueChanged);
		}

		protected virtual void OnGdiGraphicsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only the Opacity property marks the pens dirty. Other GdiGraphics property changes
			// leave the cached pens as they are.
			if (e.PropertyName == "Opacity") 
				NeedUpdateGdiObjects = true;
		}

		protected virtual void OnLayerFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a ForegroundColor change matters here, because that is the only filter value
			// UpdateGdiObjects reads.
			if (e.PropertyName == "ForegroundColor") 
				NeedUpdateGdiObjects = true;
		}

		protected virtual void OnOutlinePropertiesValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Every outline property change marks the pens dirty, whichever value changed.
			NeedUpdateGdiObjects = true;
		}

		protected virtual void UnhookGraphicsEvents()
		{
			// Removing a freshly created delegate works because delegates compare equal when
			// target and method match.
			if (graphics != null) 
				graphics.PropertyChanged -= new PropertyChangedEventHandler(OnGdiGraphicsPropertyChanged);
		}

		protected virtual void UnhookLayerFilterEvents()
		{
			if (filter != null) 
				filter.PropertyChanged -= new PropertyChangedEventHandler(OnLayerFilterPropertyChanged);
		}

		protected virtual void UnhookOutlinePropertiesEvents()
		{
			if (outlineProperties != null) 
				outlineProperties.ValueChanged -= new StylePropertyValueChangedEventHandler(OnOutlinePropertiesValueChanged);
		}

		/// <summary>
		/// Rebuilds all three pens from scratch. If Properties is null, the old pens are still
		/// disposed and all three stay null.
		/// </summary>
		protected virtual void UpdateGdiObjects()
		{
			if (!Disposed)
			{
				// The flag is cleared first, so a change event raised during the rebuild still
				// leaves the pens marked dirty.
				NeedUpdateGdiObjects = false;

				if (pen != null)
				{
					pen.Dispose();
					pen = null;
				}
				if (shadowPen != null)
				{
					shadowPen.Dispose();
					shadowPen = null;
				}
				if (emergencyPen != null)
				{
					emergencyPen.Dispose();
					emergencyPen = null;
				}

				OutlineProperties properties = Properties;
				LayerFilter filter = Filter;

				if (properties != null)
				{
					Color       color = properties.Color;

					// A non-empty filter foreground color replaces the outline color.
					if (filter != null && filter.ForegroundColor != Color.Empty)
						color = filter.ForegroundColor;

					LineWeight  linewidth = properties.Weight;
					float       linewidthInPixels = 0;
					// An empty weight falls back to 1 pixel at the graphics' DpiX; otherwise the
					// weight is converted to pixels.
					if (linewidth.IsEmpty)
						linewidthInPixels = (float) UnitPixel.ToPixel(UnitPixel.FromPixel(1, MeasurementUnitType.Pixel), (float) graphics.DpiX).Value;
					else
						linewidthInPixels = (float) MeasurementUnit.ConvertValue(linewidth.Weight, MeasurementUnitType.Pixel);

					//
					// Apply opacity
					//
					if (graphics.Opacity != 1.0f) 
						color = Color.FromArgb((int) (color.A * graphics.Opacity), color);

					// The pixel width is converted to the graphics' measurement unit, then to its
					// graphics unit.
					pen = new Pen(color, graphics.MeasurementUnitToGraphicsUnit((float) MeasurementUnit.ConvertValue(linewidthInPixels, MeasurementUnitType.Pixel, graphics.UnitType)));

					// Caps are sized from the pixel line width and the current zoom level.
					if (properties.StartCap.Style != LineCapStyle.None)
						pen.CustomStartCap = properties.StartCap.GetCustomLineCap(new ZoomLevel(graphics.ZoomLevel), new MeasurementUnit(linewidthInPixels, MeasurementUnitType.Pixel));	

					if (properties.EndCap.Style != LineCapStyle.None)
						pen.CustomEndCap   = properties.EndCap.GetCustomLineCap(new ZoomLevel(graphics.ZoomLevel), new MeasurementUnit(linewidthInPixels, MeasurementUnitType.Pixel));	

					// The cast relies on JoinStyle's numeric values matching the LineJoin enum.
					pen.LineJoin = (LineJoin) properties.JoinStyle;
					// The clone is taken before the dash pattern and compound array are set. It
					// keeps the color, width, caps and join, but draws a solid single line.
					emergencyPen = (Pen)pen.Clone();

					if (properties.DashStyle != LineDashStyle.Solid)
                        pen.DashPattern = GetDashPattern(properties.DashStyle);

					if (properties.CompoundStyle != LineCompoundStyle.OneLine)
						pen.CompoundArray = GetCompoundArray(properties.CompoundStyle);

					// A shadow pen is built only when no filter color override is active and a
					// shadow color is set. It clones the dashed, compound pen, then takes the
					// shadow color with the same opacity scaling.
					if (filter == null ||
					    filter.ForegroundColor == Color.Empty)
					{
						if (properties.ShadowColor != Color.Empty && pen != null) 
						{	
							shadowPen = (Pen)pen.Clone();
							shadowPen.Color = properties.ShadowColor;
							if (graphics.Opacity != 1.0f) 
								shadowPen.Color = Color.FromArgb((int) (shadowPen.Color.A * graphics.Opacity), shadowPen.Color);
						}
					}
					// Sets the smoothing mode on the shared Graphics object on every rebuild,
					// which also affects any other drawing done with that Graphics afterwards.
					this.GdiGraphics.Graphics.SmoothingMode = properties.EnableAntialiasing ? SmoothingMode.HighQuality : SmoothingMode.Default;
				}
			}
		}
		#endregion
		// --------------------------------------------------------------------
		#region Instance properties

		public bool Disposed
		{
			get 
			{
				return disposed;
			}
		}

		// Used internally only
		protected internal virtual Pen EmergencyPen
		{
			get 
			{
				// Reading any of the three pen properties triggers the rebuild, so all three
				// always come from the same set of properties.
				if (NeedUpdateGdiObjects) 
					UpdateGdiObjects();

				return emergencyPen;
			}
		}

		public virtual LayerFilter Filter
		{
			get
			{
				return filter;
			}
			set
			{
				// Assigning the current filter again does nothing. Swapping between two non-null
				// filters with the same ForegroundColor, for example red to red, re-hooks events
				// without forcing a rebuild.
				if (filter != value)
				{
					UnhookLayerFilterEvents();
					bool needUpdate = (filter == null ||
					                   value == null  ||
					                   filter.ForegroundColor != value.ForegroundColor);
					filter = value;
					HookLayerFilterEvents();

					if (needUpdate) 
						NeedUpdateGdiObjects = true;
				}
			}
		}

		protected virtual GdiGraphics GdiGraphics
		{
			get 
			{
				return graphics;
			}
		}

		protected bool NeedUpdateGdiObjects
		{
			get 
			{
				return needUpdateGdiObjects;
			}
			set 
			{
				needUpdateGdiObjects = value;
			}
		}

		public virtual Pen Pen
		{
			get 
			{
				if (NeedUpdateGdiObjects) 
					UpdateGdiObjects();

				return pen;
			}
		}

		public virtual OutlineProperties Properties
		{
			get
			{
				return outlineProperties;
			}
			set
			{
				// The handler is unhooked first, and every path re-hooks it before returning.
				UnhookOutlinePropertiesEvents();
				bool needUpdateGdiObjects = true;
				// When the owned instance itself is assigned and it has no external source,
				// nothing changes. If it has one, that source is detached and the pens are marked
				// dirty.
				if (outlineProperties == value)
				{
					if (outlineProperties.ExternalSource == null)
					{
						HookOutlinePropertiesEvents();
						return;
					}
					outlineProperties.SetExternalSource(null, true);
				}
				else
				{
					// Assigning the current external source again does nothing, as long as the
					// owned instance holds no local values.
					if ((outlineProperties.ExternalSource == value) && !outlineProperties.HasLocalValue)
					{
						HookOutlinePropertiesEvents();
						return;
					}
					// The rebuild is skipped only when the pens are currently clean, the new value
					// is non-null and CompareValue reports the same values.
					if (
						((!NeedUpdateGdiObjects) &&
						(value != null)) &&
						outlineProperties.CompareValue(value)
						) 
						needUpdateGdiObjects = false;
					outlineProperties.SetExternalSource(value, false);
				}
				if (needUpdateGdiObjects)
					NeedUpdateGdiObjects = true;
				HookOutlinePropertiesEvents();
			}
		}

		/// <summary>
		/// Null when no shadow color is set, when a filter foreground color is active, or when
		/// Properties is null.
		/// </summary>
		public virtual Pen ShadowPen
		{
			get 
			{
				if (NeedUpdateGdiObjects) 
             			UpdateGdiObjects();

				return shadowPen;
			}
		}
		#endregion
	}
}
