/*
 * Turns a FillProperties style description into cached GDI+ brushes for a fill and for its shadow.
 * Some changes only set a dirty flag: edits to the fill properties, a change of the graphics'
 * Opacity, a change of the layer filter's BackgroundColor, new bounds for gradient or image fills,
 * or newly assigned properties. The Brush and ShadowBrush getters then rebuild both brushes
 * through UpdateGdiObjects on their next read. A filter background color replaces the fill with a
 * solid brush of that color and suppresses the shadow. The object disposes its brushes and its own
 * FillProperties instance, and unhooks every event handler on Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;

using IxdaLio.DrariRix;
using DrawingColor = System.Drawing.Color;

namespace IxdaLio.Rendering.GdiPlus
{
	public class GdiFillProperties : IDisposable
	{
		#region Class data members

		private Brush brush;
		private bool disposed;
		private RectangleF fillBounds;
		/// <summary>
		/// The setter never replaces this instance; an assigned FillProperties becomes its external
		/// source instead.
		/// </summary>
		private FillProperties fillProperties;
		private LayerFilter filter;
		private GdiGraphics graphics;
		/// <summary>
		/// Dirty flag; it starts true so that the first Brush or ShadowBrush read builds the
		/// brushes.
		/// </summary>
		private bool needUpdateGdiObjects;
		private Brush shadowBrush;

		#endregion

		#region Construction and destruction

		private GdiFillProperties()
		{
			fillProperties = new FillProperties();
			fillBounds = RectangleF.Empty;
			needUpdateGdiObjects = true;
			graphics = null;

			HookGraphicsEvents();
			HookFillPropertiesEvents();
		}

		public GdiFillProperties(GdiGraphics graphics)
		{
			fillProperties = new FillProperties();
			fillBounds = RectangleF.Empty;
			needUpdateGdiObjects = true;
			this.graphics = graphics;

			HookGraphicsEvents();
			HookFillPropertiesEvents();
		}

		public virtual void Dispose()
		{
			if (!disposed)
			{
				if (brush != null)
				{
					brush.Dispose();
					brush = null;
				}

				if (shadowBrush != null)
				{
					shadowBrush.Dispose();
					shadowBrush = null;
				}

				// Each unhook must run before its field is nulled, because the unhook methods do
				// nothing when the field is null; graphics is only released here, not disposed.
				UnhookFillPropertiesEvents();
				if (fillProperties != null)
				{
					fillProperties.Dispose();
					fillProperties = null;
				}

				UnhookLayerFilterEvents();
				filter = null;

				UnhookGraphicsEvents();
				graphics = null;
			}

			disposed = true;
		}

		#endregion

		#region Event handler registration and unregistration

		protected virtual void HookFillPropertiesEvents()
		{
			if (fillProperties != null)
			{
				fillProperties.ValueChanged += new StylePropertyValueChangedEventHandler(OnFillPropertiesValueChanged);
			}
		}

		protected virtual void HookGraphicsEvents()
		{
			if (graphics != null)
			{
				graphics.PropertyChanged += new PropertyChangedEventHandler(OnGdiGraphicsPropertyChanged);
			}
		}

		protected virtual void HookLayerFilterEvents()
		{
			if (filter != null)
			{
				filter.PropertyChanged += new PropertyChangedEventHandler(OnLayerFilterPropertyChanged);
			}
		}

		protected virtual void OnFillPropertiesValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			NeedUpdateGdiObjects = true;
		}

		protected virtual void OnGdiGraphicsPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only Opacity matters, since it scales the alpha of every color used.
			if (e.PropertyName == "Opacity")
			{
				NeedUpdateGdiObjects = true;
			}
		}

		protected virtual void OnLayerFilterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only BackgroundColor matters, since it replaces the fill color and type.
			if (e.PropertyName == "BackgroundColor")
			{
				NeedUpdateGdiObjects = true;
			}
		}


		protected virtual void UnhookFillPropertiesEvents()
		{
			if (fillProperties != null)
			{
				fillProperties.ValueChanged -= new StylePropertyValueChangedEventHandler(OnFillPropertiesValueChanged);
			}
		}

		protected virtual void UnhookGraphicsEvents()
		{
			if (graphics != null)
			{
				graphics.PropertyChanged -= new PropertyChangedEventHandler(OnGdiGraphicsPropertyChanged);
			}
		}

		protected virtual void UnhookLayerFilterEvents()
		{
			if (filter != null)
			{
				filter.PropertyChanged -= new PropertyChangedEventHandler(OnLayerFilterPropertyChanged);
			}
		}

		#endregion

		#region Methods

		protected virtual void UpdateGdiObjects()
		{
			if (Disposed)
			{
				return;
			}

			// The flag is cleared first, so the early returns below leave null brushes that the
			// getters keep returning until something marks the object dirty again.
			NeedUpdateGdiObjects = false;

			if (brush != null)
			{
				brush.Dispose();
				brush = null;
			}

			if (shadowBrush != null)
			{
				shadowBrush.Dispose();
				shadowBrush = null;
			}

			FillProperties fillProperties = Properties;
			if (fillProperties == null)
			{
				return;
			}

			LayerFilter filter = Filter;
			FillType fillType = fillProperties.Type;
			if (fillType == FillType.None)
			{
				return;
			}

			Color lineColor = fillProperties.Color;
			// A filter background overrides both color and type; for example, a hatch fill becomes
			// a solid brush in the filter color.
			if (filter != null && filter.BackgroundColor != DrawingColor.Empty)
			{
				lineColor = filter.BackgroundColor;
				fillType = FillType.Solid;
			}
			// Alpha is scaled and truncated by the int cast; for example, A=255 with Opacity 0.3
			// gives 76.5, which becomes 76.
			if (lineColor != DrawingColor.Empty && graphics.Opacity != 1.0f)
			{
				lineColor = DrawingColor.FromArgb((int)(lineColor.A * graphics.Opacity), lineColor);
			}

			Color endColor = fillProperties.EndColor;
			if (endColor != DrawingColor.Empty && graphics.Opacity != 1.0f)
			{
				endColor = DrawingColor.FromArgb((int)(endColor.A * graphics.Opacity), endColor);
			}

			// fillArea is a copy of the struct, so halving it below leaves fillBounds unchanged.
			RectangleF fillArea = fillBounds;

			switch (fillType)
			{
				case FillType.Solid:
					// An empty color yields no brush.
					if (lineColor != DrawingColor.Empty)
					{
						brush = new SolidBrush(lineColor);
					}
					break;

				case FillType.Hatch:
					// The cast relies on HatchType values matching HatchStyle; lineColor is the
					// foreground and endColor the background.
					if (fillProperties.HatchType != HatchType.Unknown)
					{
						brush = new HatchBrush((HatchStyle)fillProperties.HatchType, lineColor, endColor);
					}
					break;

				case FillType.Image:
					if (fillProperties.Image != null)
					{
						ImageAttributes imageAttribs = new ImageAttributes();
						WrapMode wrapMode = WrapMode.Clamp;

						// Scaled is not a GDI+ wrap mode; it maps to Clamp and instead
						// stretches the image to fill the area.
						bool adjusting = fillProperties.ImageWrapMode == ImageWrapMode.Scaled;
						if (!adjusting)
						{
							wrapMode = (WrapMode)fillProperties.ImageWrapMode;
						}
						imageAttribs.SetWrapMode(wrapMode);

						// The remap table makes image pixels of EndColor draw as Color.
						ColorMap[] colorMaps = new ColorMap[1];
						colorMaps[0] = new ColorMap();
						ColorMap colorMap = colorMaps[0];
						colorMap.OldColor = Properties.EndColor;
						colorMap.NewColor = Properties.Color;
						imageAttribs.SetRemapTable(colorMaps, ColorAdjustType.Default);

						brush = new TextureBrush(fillProperties.Image.Image, new RectangleF(PointF.Empty, fillProperties.Image.Image.Size), imageAttribs);
						// Each axis gets a base scale from the Value of a Scale built from one
						// pixel at DpiX or DpiY in the graphics' unit type and one graphics unit.
						float scalex = (float)new Scale(IxdaLio.DrariRix.Measurement.UnitPixel.FromPixel(1.0, GdiGraphics.DpiX, GdiGraphics.UnitType), new IxdaLio.DrariRix.Measurement.MeasurementUnit((double)GdiGraphics.GraphicsUnitToMeasurementUnit(1), GdiGraphics.UnitType)).Value;
						float scaley = (float)new Scale(IxdaLio.DrariRix.Measurement.UnitPixel.FromPixel(1.0, GdiGraphics.DpiY, GdiGraphics.UnitType), new IxdaLio.DrariRix.Measurement.MeasurementUnit((double)GdiGraphics.GraphicsUnitToMeasurementUnit(1), GdiGraphics.UnitType)).Value;

						// For Scaled, multiplying by fillArea.Width / (imageWidth * scalex)
						// cancels the base scale and leaves fillArea.Width / imageWidth; a
						// 100-pixel image in a 250-wide area gets 2.5, stretching it across the
						// area.
						if (adjusting)
						{
							scalex *= fillArea.Width / (fillProperties.Image.Image.Width * scalex);
							scaley *= fillArea.Height / (fillProperties.Image.Image.Height * scaley);
						}
						((TextureBrush)brush).ScaleTransform(scalex, scaley, MatrixOrder.Prepend);
						((TextureBrush)brush).TranslateTransform(fillArea.X, fillArea.Y, MatrixOrder.Prepend);
					}
					break;

				case FillType.Gradient:
					// Zero-size areas are skipped, because LinearGradientBrush rejects an empty
					// rectangle and the diagonal angles divide by Height.
					if (fillProperties.GradientType != GradientType.Unknown &&
						fillArea.Height != 0 &&
						fillArea.Width != 0)
					{
						// The path is the fill rectangle, with lineColor at its center blending to
						// endColor at its edges.
						if (fillProperties.GradientType == GradientType.Circular)
						{
							using (GraphicsPath gradientPath = new GraphicsPath())
							{
								gradientPath.AddRectangle(fillArea);
								brush = new PathGradientBrush(gradientPath);

								((PathGradientBrush)brush).CenterColor = lineColor;
								Color[] colors = {endColor};
								((PathGradientBrush)brush).SurroundColors = colors;
							}
						}
						else
						{
							float angle = 0f;
							WrapMode wrapMode = WrapMode.Clamp;
							switch (fillProperties.GradientType)
							{
								case GradientType.Horizontal:
									angle = 0;
									break;

								case GradientType.Vertical:
									angle = 90;
									break;

								case GradientType.ForwardDiagonal:
									// The angle follows the rectangle's diagonal; for width 200
									// and height 100, atan(2) is about 63.4 degrees, and
									// BackwardDiagonal gives 180 - 63.4 = 116.6.
									angle = (float)(Math.Atan(fillArea.Width / fillArea.Height) * 180 / Math.PI);
									break;

								case GradientType.BackwardDiagonal:
									angle = 180 - (float)(Math.Atan(fillArea.Width / fillArea.Height) * 180 / Math.PI);
									break;

								// The gradient spans half the width and TileFlipX mirrors it, so a
								// 200-wide area runs lineColor to endColor over 100 units and then
								// back.
								case GradientType.HorizontalCenter:
									angle = 0;
									wrapMode = WrapMode.TileFlipX;
									fillArea.Width /= 2;
									break;

								case GradientType.VerticalCenter:
									angle = 90;
									wrapMode = WrapMode.TileFlipX;
									fillArea.Height /= 2;
									break;

								default:
									throw new NotSupportedException(string.Format("Support for GradientType.{0} not implemented", fillProperties.GradientType));
							}
							brush = new LinearGradientBrush(fillArea, lineColor, endColor, angle);
							if (wrapMode != WrapMode.Clamp)
							{
								((LinearGradientBrush)brush).WrapMode = wrapMode;
							}
							((LinearGradientBrush)brush).GammaCorrection = fillProperties.EnableGammaCorrection;
						}
					}
					break;

				default:
					throw new NotSupportedException(string.Format("Support for FillType.{0} not implemented", fillType));
			}

			// The shadow is only built when no filter background color is overriding the fill.
			if (filter == null || filter.BackgroundColor == DrawingColor.Empty)
			{
				Color shadowColor = fillProperties.ShadowColor;
				if (shadowColor != DrawingColor.Empty)
				{
					if (shadowColor != DrawingColor.Empty && graphics.Opacity != 1.0f)
					{
						shadowColor = DrawingColor.FromArgb((int)(shadowColor.A * graphics.Opacity), shadowColor);
					}
					shadowBrush = new SolidBrush(shadowColor);
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Rebuilds lazily; the result can be null, for instance for FillType.None, an empty solid
		/// color, or a missing image.
		/// </summary>
		public virtual Brush Brush
		{
			get
			{
				if (NeedUpdateGdiObjects)
				{
					UpdateGdiObjects();
				}

				return brush;
			}
		}

		public bool Disposed
		{
			get
			{
				return disposed;
			}
		}

		public virtual RectangleF FillBounds
		{
			get
			{
				return fillBounds;
			}
			set
			{
				// Assigning equal bounds changes nothing and keeps the cached brushes.
				if (!fillBounds.Equals(value))
				{
					fillBounds = value;
					// Negative sizes are normalized; for example, X=10 with Width=-4 becomes X=6
					// with Width=4.
					if (value.Width < 0 && value.Height < 0)
					{
						fillBounds = new RectangleF(new PointF(value.X + value.Width, value.Y + value.Height), new SizeF(-value.Width, -value.Height));
					}
					else if (value.Width < 0)
					{
						fillBounds = new RectangleF(new PointF(value.X + value.Width, value.Y), new SizeF(-value.Width, value.Height));
					}
					else if (value.Height < 0)
					{
						fillBounds = new RectangleF(new PointF(value.X, value.Y + value.Height), new SizeF(value.Width, -value.Height));
					}

					// Only gradient and image brushes depend on the bounds; solid and hatch
					// brushes stay valid.
					if ((Properties != null && Properties.Type == FillType.Gradient && Properties.GradientType != GradientType.Unknown) ||
						(Properties.Type == FillType.Image && Properties.Image != null))
					{
						NeedUpdateGdiObjects = true;
					}
				}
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
				if (filter != value)
				{
					// The handler moves from the old filter to the new one.
					UnhookLayerFilterEvents();
					// A rebuild is skipped only when both filters exist and share the same
					// BackgroundColor.
					bool needUpdate = (filter == null || value == null || filter.BackgroundColor != value.BackgroundColor);
					filter = value;
					HookLayerFilterEvents();

					if (needUpdate)
					{
						NeedUpdateGdiObjects = true;
					}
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

		public virtual FillProperties Properties
		{
			get
			{
				return fillProperties;
			}
			set
			{
				UnhookFillPropertiesEvents();
				bool needUpdate = true;

				// Assigning the internal instance itself detaches any external source so that
				// local values apply again; without a source there is nothing to change.
				if (fillProperties == value)
				{
					if (fillProperties.ExternalSource == null)
					{
						HookFillPropertiesEvents();
						return;
					}

					fillProperties.SetExternalSource(null, true);
				}
				else
				{
					// The same source without local overrides would give identical values, so no
					// rebuild is needed.
					if (fillProperties.ExternalSource == value && !fillProperties.HasLocalValue)
					{
						HookFillPropertiesEvents();
						return;
					}

					// If the brushes are current and the new values compare equal, the source is
					// still attached but the rebuild is skipped.
					if (!NeedUpdateGdiObjects && value != null)
					{
						if (fillProperties.CompareValue(value))
						{
							needUpdate = false;
						}
					}
					fillProperties.SetExternalSource(value, false);
				}

				if (needUpdate)
				{
					NeedUpdateGdiObjects = true;
				}

				HookFillPropertiesEvents();
			}
		}

		/// <summary>
		/// Null when there is no shadow color or when a filter background is in effect.
		/// </summary>
		public virtual Brush ShadowBrush
		{
			get
			{
				if (NeedUpdateGdiObjects)
				{
					UpdateGdiObjects();
				}

				return shadowBrush;
			}
		}

		#endregion
	}
}
