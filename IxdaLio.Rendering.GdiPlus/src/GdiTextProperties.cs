/*
 * Caches the GDI+ font, brushes and string format used to draw text, rebuilding them lazily from a
 * TextProperties object, an optional LayerFilter and the owning GdiGraphics. Change events from
 * those three sources only set a dirty flag. Each public getter checks that flag and calls
 * UpdateGdiObjects, which disposes the cached objects and recreates them. The zoom level scales
 * the font, the graphics opacity scales each colour's alpha, and a filter foreground colour
 * replaces the text colour and drops the shadow brushes. Dispose releases the cached GDI objects,
 * detaches every event handler and drops its references.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix;

namespace IxdaLio.Rendering.GdiPlus
{
	public class GdiTextProperties : IDisposable
	{
		/// <summary>
		/// Leaves graphics null, so HookGraphicsEvents attaches nothing; only code inside this
		/// class can use this constructor.
		/// </summary>
		private GdiTextProperties() : base()
		{
			this.textProperties = new TextProperties();
			this.needUpdateGdiObjects = true;
			this.graphics = null;
			this.HookGraphicsEvents();
			this.HookTextPropertiesEvents();
		}

		/// <summary>
		/// Starts dirty so the first getter call builds the GDI objects, and subscribes to both the
		/// graphics' property changes and the internally created TextProperties.
		/// </summary>
		public GdiTextProperties(GdiGraphics graphics) : base()
		{
			this.textProperties = new TextProperties();
			this.needUpdateGdiObjects = true;
			this.graphics = graphics;
			this.HookGraphicsEvents();
			this.HookTextPropertiesEvents();
		}

		/// <summary>
		/// The disposed flag makes calls after the first do nothing. TextProperties events are
		/// unhooked before that object is disposed, while the reference is still set; the filter
		/// and graphics are only detached and released, not disposed.
		/// </summary>
		public virtual void Dispose()
		{
			if ( !this.disposed)
			{
				if ( this.zoomedFont != null)
				{
					this.zoomedFont.Dispose();
					this.zoomedFont = null;
				}
				if ( this.foregroundBrush != null)
				{
					this.foregroundBrush.Dispose();
					this.foregroundBrush = null;
				}
				if ( this.backgroundBrush != null)
				{
					this.backgroundBrush.Dispose();
					this.backgroundBrush = null;
				}
				if ( this.shadowForegroundBrush != null)
				{
					this.shadowForegroundBrush.Dispose();
					this.shadowForegroundBrush = null;
				}
				if ( this.shadowBackgroundBrush != null)
				{
					this.shadowBackgroundBrush.Dispose();
					this.shadowBackgroundBrush = null;
				}
				if ( this.stringFormat != null)
				{
					this.stringFormat.Dispose();
					this.stringFormat = null;
				}
				this.UnhookTextPropertiesEvents();
				if ( this.textProperties != null)
				{
					this.textProperties.Dispose();
					this.textProperties = null;
				}
				this.UnhookLayerFilterEvents();
				this.filter = null;
				this.UnhookGraphicsEvents();
				this.graphics = null;
			}
			this.disposed = true;
		}

		protected virtual void HookGraphicsEvents()
		{
			if ( this.graphics != null)
			{
				this.graphics.PropertyChanged += new PropertyChangedEventHandler( this.OnGdiGraphicsPropertyChanged);
			}
		}

		protected virtual void HookLayerFilterEvents()
		{
			if ( this.filter != null)
			{
				this.filter.PropertyChanged += new PropertyChangedEventHandler( this.OnLayerFilterPropertyChanged);
			}
		}

		protected virtual void HookTextPropertiesEvents()
		{
			if ( this.textProperties != null)
			{
				this.textProperties.ValueChanged += new StylePropertyValueChangedEventHandler( this.OnTextPropertiesValueChanged);
			}
		}

		/// <summary>
		/// Only zoom and opacity feed into the cached font size and brush alpha; other property
		/// names are ignored.
		/// </summary>
		protected virtual void OnGdiGraphicsPropertyChanged( object sender, PropertyChangedEventArgs e)
		{
			if ( e.PropertyName == "ZoomLevel")
			{
				this.NeedUpdateGdiObjects = true;
				return;
			}
			if ( e.PropertyName == "Opacity")
			{
				this.NeedUpdateGdiObjects = true;
				return;
			}
		}

		/// <summary>
		/// Only the filter's foreground colour is used when building brushes, so other filter
		/// changes leave the cache valid.
		/// </summary>
		protected virtual void OnLayerFilterPropertyChanged( object sender, PropertyChangedEventArgs e)
		{
			if ( e.PropertyName == "ForegroundColor")
			{
				this.NeedUpdateGdiObjects = true;
				return;
			}
		}

		/// <summary>
		/// Any style value change marks the cache dirty; the rebuild waits until the next getter
		/// call.
		/// </summary>
		protected virtual void OnTextPropertiesValueChanged( object sender, StylePropertyValueChangedEventArgs e)
		{
			this.NeedUpdateGdiObjects = true;
		}

		protected virtual void UnhookGraphicsEvents()
		{
			if ( this.graphics != null)
			{
				this.graphics.PropertyChanged -= new PropertyChangedEventHandler( this.OnGdiGraphicsPropertyChanged);
			}
		}

		protected virtual void UnhookLayerFilterEvents()
		{
			if ( this.filter != null)
			{
				this.filter.PropertyChanged -= new PropertyChangedEventHandler( this.OnLayerFilterPropertyChanged);
			}
		}

		protected virtual void UnhookTextPropertiesEvents()
		{
			if ( this.textProperties != null)
			{
				this.textProperties.ValueChanged -= new StylePropertyValueChangedEventHandler( this.OnTextPropertiesValueChanged);
			}
		}

		/// <summary>
		/// Clears the dirty flag first, disposes every cached object, then rebuilds from the
		/// current properties, filter and graphics. Once disposed it does nothing and leaves the
		/// flag as it was.
		/// </summary>
		protected virtual void UpdateGdiObjects()
		{
			if ( !this.Disposed)
			{
				this.NeedUpdateGdiObjects = false;
				if ( this.zoomedFont != null)
				{
					this.zoomedFont.Dispose();
					this.zoomedFont = null;
				}
				if ( this.foregroundBrush != null)
				{
					this.foregroundBrush.Dispose();
					this.foregroundBrush = null;
				}
				if ( this.backgroundBrush != null)
				{
					this.backgroundBrush.Dispose();
					this.backgroundBrush = null;
				}
				if ( this.shadowForegroundBrush != null)
				{
					this.shadowForegroundBrush.Dispose();
					this.shadowForegroundBrush = null;
				}
				if ( this.shadowBackgroundBrush != null)
				{
					this.shadowBackgroundBrush.Dispose();
					this.shadowBackgroundBrush = null;
				}
				if ( this.stringFormat != null)
				{
					this.stringFormat.Dispose();
					this.stringFormat = null;
				}
				TextProperties textProperties = this.Properties;
				if ( textProperties != null)
				{
					// Zoom is a percentage, and at 100 no copy is made, so the Font getter falls
					// back to the unzoomed font. For example, a 10 pt font at zoom 150 becomes 10
					// * 1.5 = 15 pt, keeping family, style and unit.
					if ( this.graphics.ZoomLevel != 100.0)
					{
						Font font = textProperties.Font;
						if ( font != null)
						{
							this.zoomedFont = new Font( font.FontFamily, font.Size * ( (float)( this.graphics.ZoomLevel / 100.0)), font.Style, font.Unit);
						}
					}
					LayerFilter filter = this.Filter;
					Color color = textProperties.BackgroundColor;
					// Opacity multiplies the alpha channel and FromArgb keeps the source RGB. For
					// example, alpha 200 at opacity 0.5 gives (int)(200 * 0.5) = 100.
					if ( color != System.Drawing.Color.Empty)
					{
						if ( this.graphics.Opacity != 1f)
						{
							color = Color.FromArgb( (int)( (float)color.A * this.graphics.Opacity), color);
						}
					}
					// No brush is made for an empty or transparent background, so BackgroundBrush
					// can return null.
					if ( color != Color.Empty && color != Color.Transparent)
					{
						this.backgroundBrush = new SolidBrush( color);
					}
					// A filter foreground colour overrides the text colour and suppresses both
					// shadow brushes, so filtered text is drawn in a single colour.
					if ( filter != null && filter.ForegroundColor != Color.Empty)
					{
						color = filter.ForegroundColor;
						if ( color != Color.Empty)
						{
							if ( this.graphics.Opacity != 1f)
							{
								color = Color.FromArgb( (int)( (float)color.A * this.graphics.Opacity), color);
							}
						}
						this.foregroundBrush = new SolidBrush( color);
						this.shadowForegroundBrush = null;
						this.shadowBackgroundBrush = null;
					}
					else
					{
						if ( textProperties.Color != Color.Empty)
						{
							color = textProperties.Color;
							if ( color != Color.Empty)
							{
								if ( this.graphics.Opacity != 1f)
								{
									color = Color.FromArgb( (int)( (float)color.A * this.graphics.Opacity), color);
								}
							}
							this.foregroundBrush = new SolidBrush( color);
						}
						// The shadow colour gets the same opacity scaling. A shadow foreground
						// brush exists only when a foreground brush was created.
						color = textProperties.ShadowColor;
						if ( textProperties.ShadowColor != Color.Empty && this.foregroundBrush != null)
						{
							if ( color != Color.Empty)
							{
								if ( this.graphics.Opacity != 1f)
								{
									color = Color.FromArgb( (int)( (float)color.A * this.graphics.Opacity), color);
								}
							}
							if ( color != Color.Transparent)
							{
								// Cloning and then recolouring gives a separate brush object, so
								// each cached brush is disposed independently.
								this.shadowForegroundBrush = (Brush)this.foregroundBrush.Clone();
								( (SolidBrush)this.shadowForegroundBrush).Color = color;
							}
						}
						// At this point color holds the (possibly scaled) shadow colour, and the
						// background shadow copies the background brush in that colour.
						if ( color != Color.Transparent && this.backgroundBrush != null)
						{
							this.shadowBackgroundBrush = (Brush)this.backgroundBrush.Clone();
							( (SolidBrush)this.shadowBackgroundBrush).Color = color;
						}
					}
					// A new StringFormat is taken on every rebuild; the previous one was disposed
					// above.
					this.stringFormat = textProperties.GetStringFormat();
					Graphics g = this.GdiGraphics.Graphics;
					// The hint is written onto the shared Graphics, so it applies to all later
					// text drawn on it. Reading this.Font here does not re-enter UpdateGdiObjects
					// because the flag was cleared at the start. Fonts under 4 points use the
					// system default instead of antialiasing.
					if ( textProperties.EnableAntialiasing)
					{
						if ( this.Font.SizeInPoints >= 4f)
						{
							g.TextRenderingHint = TextRenderingHint.AntiAlias;
						}
						else
						{
							g.TextRenderingHint = TextRenderingHint.SystemDefault;
						}
					}
					else
					{
						g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
					}
				}
			}
		}

		/// <summary>
		/// Each cached getter rebuilds when dirty and returns an object owned by this instance. The
		/// next rebuild or Dispose disposes it, so a reference kept across a rebuild points to a
		/// disposed brush.
		/// </summary>
		public virtual Brush BackgroundBrush
		{
			get
			{
				if ( this.NeedUpdateGdiObjects)
				{
					this.UpdateGdiObjects();
				}
				return this.backgroundBrush;
			}
		}

		public bool Disposed
		{
			get
			{
				return this.disposed;
			}
		}

		/// <summary>
		/// Events move to the new filter. A rebuild is requested only when a filter is added or
		/// removed, or when the foreground colours differ; swapping in a filter with the same
		/// ForegroundColor keeps the cache.
		/// </summary>
		public virtual LayerFilter Filter
		{
			get
			{
				return this.filter;
			}
			set
			{
				if ( this.filter != value)
				{
					this.UnhookLayerFilterEvents();
					bool needUpdate = this.filter == null || value == null || this.filter.ForegroundColor != value.ForegroundColor;
					this.filter = value;
					this.HookLayerFilterEvents();
					if ( needUpdate)
					{
						this.NeedUpdateGdiObjects = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns the zoomed copy when zoom is not 100, otherwise the properties' own font, and
		/// null when there are no properties.
		/// </summary>
		public virtual Font Font
		{
			get
			{
				if ( this.NeedUpdateGdiObjects)
				{
					this.UpdateGdiObjects();
				}
				if ( this.Properties == null)
				{
					return null;
				}
				if ( this.zoomedFont != null)
				{
					return this.zoomedFont;
				}
				return this.Properties.Font;
			}
		}

		public virtual Brush ForegroundBrush
		{
			get
			{
				if ( this.NeedUpdateGdiObjects)
				{
					this.UpdateGdiObjects();
				}
				return this.foregroundBrush;
			}
		}

		protected virtual GdiGraphics GdiGraphics
		{
			get
			{
				return this.graphics;
			}
		}

		protected bool NeedUpdateGdiObjects
		{
			get
			{
				return this.needUpdateGdiObjects;
			}
			set
			{
				this.needUpdateGdiObjects = value;
			}
		}

		/// <summary>
		/// The instance keeps its own TextProperties and hands the assigned value to
		/// SetExternalSource instead of replacing it. Assigning the internal object itself clears
		/// any external source. Re-assigning the current external source when HasLocalValue is
		/// false changes nothing. Otherwise a rebuild is skipped only when the cache is clean and
		/// CompareValue reports equal values. Events are unhooked first and re-hooked on every
		/// path.
		/// </summary>
		public virtual TextProperties Properties
		{
			get
			{
				return this.textProperties;
			}
			set
			{
				this.UnhookTextPropertiesEvents();
				bool needUpdate = true;
				if ( this.textProperties == value)
				{
					if ( this.textProperties.ExternalSource == null)
					{
						this.HookTextPropertiesEvents();
						return;
					}
					else
					{
						this.textProperties.SetExternalSource( null, true);
					}
				}
				else if ( this.textProperties.ExternalSource == value && !this.textProperties.HasLocalValue)
				{
					this.HookTextPropertiesEvents();
					return;
				}
				else
				{
					if ( !this.NeedUpdateGdiObjects && value != null && this.textProperties.CompareValue( value))
					{
						needUpdate = false;
					}
					this.textProperties.SetExternalSource( value, false);
				}
				if ( needUpdate)
				{
					this.NeedUpdateGdiObjects = true;
				}
				this.HookTextPropertiesEvents();
			}
		}

		public virtual Brush ShadowBackgroundBrush
		{
			get
			{
				if ( this.NeedUpdateGdiObjects)
				{
					this.UpdateGdiObjects();
				}
				return this.shadowBackgroundBrush;
			}
		}

		public virtual Brush ShadowForegroundBrush
		{
			get
			{
				if ( this.NeedUpdateGdiObjects)
				{
					this.UpdateGdiObjects();
				}
				return this.shadowForegroundBrush;
			}
		}

		public virtual StringFormat StringFormat
		{
			get
			{
				if ( this.NeedUpdateGdiObjects)
				{
					this.UpdateGdiObjects();
				}
				return this.stringFormat;
			}
		}

		/// <summary>
		/// The brush, font and string format fields are created only by UpdateGdiObjects and
		/// disposed there and in Dispose.
		/// </summary>
		private Brush backgroundBrush;
		private bool disposed;
		private LayerFilter filter;
		private Brush foregroundBrush;
		private GdiGraphics graphics;
		/// <summary>
		/// Set by the change handlers and setters; cleared only by UpdateGdiObjects.
		/// </summary>
		private bool needUpdateGdiObjects;
		private Brush shadowBackgroundBrush;
		private Brush shadowForegroundBrush;
		private StringFormat stringFormat;
		private TextProperties textProperties;
		/// <summary>
		/// Null when zoom is 100 or the properties have no font.
		/// </summary>
		private Font zoomedFont;
	}
}
