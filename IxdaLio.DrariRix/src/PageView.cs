using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using IxdaLio;
using IxdaLio.Serialization;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;


namespace IxdaLio.DrariRix {
	/// <summary>
	/// Facilitates DOM page view rendering and manipulations.
	/// </summary>
	[DefaultProperty("ZoomLevel"),
	DefaultEvent("PropertyChanged"),
	]
	public sealed class PageView: ICloneable, IDisposable, IInlineSerialization {
		/// <summary>
		/// Maximum potentially possible page bounds value, in points.
		/// </summary>
		public static readonly MeasurementUnit MaxPageBoundsValue = new MeasurementUnit(Math.Pow(2,20), MeasurementUnitType.Point);


		/// <summary>
		/// Defines default page padding size, in points.
		/// </summary>
		public static readonly Size2D DefaultPagePaddingSize = new Size2D(new SizeF(SystemInformation.HorizontalScrollBarHeight/2, SystemInformation.HorizontalScrollBarHeight/2),
			UnitPixel.PrimaryOutputDeviceDpiX, UnitPixel.PrimaryOutputDeviceDpiY, MeasurementUnitType.Point);


		/// <summary>
		/// Maximum possible value of zoom, in percents.
		/// </summary>
		public const double MaxZoomValue = 10000;


		/// <summary>
		/// Minumum possible value of zoom, in percents.
		/// </summary>
		public const double MinZoomValue = 0.1;


		/// <summary>
		/// Constructor.
		/// </summary>
		public PageView() {
			pagePaddingSize = DefaultPagePaddingSize;
			owner = null;
			pageBoundingRect = Rectangle2D.Empty;
			padAreaRect = Rectangle2D.Empty;
			viewRect = Rectangle2D.Empty;
			renderSize = Size2D.Empty;
			zoomLevel = new ZoomLevel(PredefinedZoomValue.Zoom_100);
			zoomOption = PageZoomOption.Constant;
		}
		

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="owner">Owner page.</param>
		/// <param name="pageBoundingRect">Scaled page rectangle, in points.</param>
		/// <param name="renderSize">Size of available space for page view rendering, in physical units.</param>
		public PageView(Page owner, Rectangle2D pageBoundingRect, Size2D renderSize) {
			pagePaddingSize = DefaultPagePaddingSize;

			if (owner == null) throw new ArgumentNullException("owner");

			this.owner = owner;
			this.pageBoundingRect = pageBoundingRect;
			this.renderSize = renderSize;

			zoomOption = PageZoomOption.WholePage;
			if (AdjustZoomLevel()) {
				RaisePropertyChangedEvent("ZoomLevel");
			}
			
			padAreaRect = Rectangle2D.Inflate(this.pageBoundingRect, this.pagePaddingSize);
			viewRect = Rectangle2D.Empty;
			
			viewRect = CalculateViewRectangle(Point2D.Empty);
			AlignPage(this.PageAlignment);

			HookOwnerEvents();
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">Archive to deserialize from.</param>
		[Description("Constructor.")]
		private PageView(StructuredDeserializationArchive archive) {
			pagePaddingSize = DefaultPagePaddingSize;
		}


		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Description("The deserializing flag for the object."), Browsable(false)]
		public bool Deserializing {
			get {
				return deserializing;
			}
			set {
				deserializing = value;
			}
		}


		/// <summary>
		/// Owner page.
		/// </summary>
		[Browsable(false), Hookable(false), Recordable(false)]
		internal Page Owner {
			get {
				return owner;
			}
			set {
				if (owner != value) {
					if (value == null) {
						throw new ArgumentNullException("Owner");
					}

					RaisePropertyChangingEvent("Owner");

					UnhookOwnerEvents();

					owner = value;

					HookOwnerEvents();

					RaisePropertyChangedEvent("Owner");
				}
			}
		}


		/// <summary>
		/// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// The PropertyChanging event, raised when any object propertyvalue is about to be changed.
		/// </summary>
		[Description("The PropertyChanging event, raised when any object propertyvalue is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;



		/// <summary>
		/// Page alignment value.
		/// </summary>
		[Recordable(false), Hookable(false), Browsable(false)]
		private System.Drawing.ContentAlignment PageAlignment {
			get {
				if (Owner.Application == null) return System.Drawing.ContentAlignment.MiddleCenter;
				return Owner.Application.PageAlignment;
			}
		}

		/// <summary>
		/// Scrolling area offset value.
		/// </summary>
		[Recordable(false), Hookable(false), Browsable(false)]
		private Point2D ViewOffset {
			get {
				if (Owner.Application == null) return Point2D.Empty;
				return Owner.Application.ViewOffset;
			}
		}


		/// <summary>
		/// Allocation rectangle for page view in DOM coordinate space.
		/// </summary>
		[Browsable(false), Hookable(false), Recordable(false)]
		public Rectangle2D PadAreaRectangle {
			get {
				return padAreaRect;
			}
		}
		


		/// <summary>
		/// Scaled page rectangle, in points.
		/// </summary>
		[Browsable(false), Hookable(false), Recordable(false)]
		public Rectangle2D PageBoundingRectangle {
			get {
				return pageBoundingRect;
			}
			set {
				if (pageBoundingRect != value) {
					if (value.Left < -MaxPageBoundsValue) value.Left = -MaxPageBoundsValue;
					if (value.Right > MaxPageBoundsValue) value.Right = MaxPageBoundsValue;
					if (value.Top < -MaxPageBoundsValue) value.Top = -MaxPageBoundsValue;
					if (value.Bottom > MaxPageBoundsValue) value.Bottom = MaxPageBoundsValue;

					RaisePropertyChangingEvent("PageBoundingRectangle");

					pageBoundingRect = value;
					Rectangle2D rect = Rectangle2D.Inflate(value, pagePaddingSize);

					bool raised = false;
					if (!padAreaRect.Contains(rect.Location)) {
						if (!raised) RaisePropertyChangingEvent("PadAreaRectangle");
						padAreaRect = Rectangle2D.FromLTRB(rect.Left, rect.Top, padAreaRect.Right, padAreaRect.Bottom);
						raised = true;
					}

					if (!padAreaRect.Contains(new Point2D(rect.Right, rect.Bottom))) {
						if (!raised) RaisePropertyChangingEvent("PadAreaRectangle");
						padAreaRect = Rectangle2D.FromLTRB(padAreaRect.Left, padAreaRect.Top, rect.Right, rect.Bottom);
						raised = true;
					}

					if (raised) {
						RaisePropertyChangedEvent("PadAreaRectangle");
					}

					RaisePropertyChangedEvent("PageBoundingRectangle");
				}
			}
		}


		/// <summary>
		/// Size of page padding, in points (1/72"). It indicates how much space have to be allocated around/besides of page contents  
		/// for displaying rulers, setting margins, etc.
		/// </summary>
		[Recordable(false), Hookable(false), Browsable(false)]
		public Size2D PagePaddingSize {
			get {
				return pagePaddingSize;
			}
			set {
				if (pagePaddingSize != value) {
					RaisePropertyChangingEvent("PagePaddingSize");

					pagePaddingSize = value;
					Rectangle2D rect = Rectangle2D.Inflate(pageBoundingRect, pagePaddingSize);

					bool raised = false;
					if (!padAreaRect.Contains(rect.Location)) {
						if (!raised) RaisePropertyChangingEvent("PadAreaRectangle");
						padAreaRect = Rectangle2D.FromLTRB(rect.Left, rect.Top, padAreaRect.Right, padAreaRect.Bottom);
						raised = true;
					}

					if (!padAreaRect.Contains(new Point2D(rect.Right, rect.Bottom))) {
						if (!raised) RaisePropertyChangingEvent("PadAreaRectangle");
						padAreaRect = Rectangle2D.FromLTRB(padAreaRect.Left, padAreaRect.Top, rect.Right, rect.Bottom);
						raised = true;
					}

					if (raised) {
						RaisePropertyChangedEvent("PadAreaRectangle");
					}

					RaisePropertyChangedEvent("PagePaddingSize");
				}
			}
		}


		/// <summary>
		/// Size of available space for page view rendering, in physical units.
		/// </summary>
		[Recordable(false), Hookable(false), Browsable(false)]
		public Size2D RenderSize {
			get {
				return renderSize;
			}
		}

		
		/// <summary>
		/// Visible portion of page view in DOM coordinate space, in points.
		/// </summary>
		[Hookable(false), Browsable(false), Recordable(false)]
		public Rectangle2D ViewRectangle {
			get {
				return viewRect;
			}
		}

		
		/// <summary>
		/// Zoom level for page view rendering.
		/// </summary>
		[Recordable(false), Hookable(false), Browsable(false)]
		public ZoomLevel ZoomLevel {
			get {
				return zoomLevel;
			}
		}
		

		/// <summary>
		/// Zoom option for page view rendering.
		/// </summary>
		[Recordable(false), Hookable(false), Browsable(false)]
		public PageZoomOption ZoomOption {
			get {
				return zoomOption;
			}
		}


		/// <summary>
		/// Makes current view to show all page content without clipping.
		/// </summary>
		/// <param name="alignment">Alignment of page in view rectangle.</param>
		public void AlignPage(System.Drawing.ContentAlignment alignment) {
			Point2D offset = Point2D.Empty;

			Rectangle2D pageRect = CalculateWholePageRectangle();

			switch (alignment) {
				case System.Drawing.ContentAlignment.TopLeft:
					offset = pageRect.Location;
					break;
				case System.Drawing.ContentAlignment.TopCenter:
					offset = new Point2D(pageRect.Left + (pageRect.Width-viewRect.Width)/2, pageRect.Top);
					break;
				case System.Drawing.ContentAlignment.TopRight:
					offset = new Point2D(pageRect.Right-viewRect.Width, pageRect.Top);
					break;
				case System.Drawing.ContentAlignment.MiddleLeft:
					offset = new Point2D(pageRect.Left, pageRect.Top + (pageRect.Height-viewRect.Height)/2);
					break;
				case System.Drawing.ContentAlignment.MiddleCenter:
					offset = new Point2D(pageRect.Left + (pageRect.Width-viewRect.Width)/2, pageRect.Top + (pageRect.Height-viewRect.Height)/2);
					break;
				case System.Drawing.ContentAlignment.BottomCenter:
					offset = new Point2D(pageRect.Left + (pageRect.Width-viewRect.Width)/2, pageRect.Bottom-viewRect.Height);
					break;
				case System.Drawing.ContentAlignment.BottomRight:
					offset = new Point2D(pageRect.Right-viewRect.Width, pageRect.Bottom-viewRect.Height);
					break;
				case System.Drawing.ContentAlignment.MiddleRight:
					offset = new Point2D(pageRect.Right-viewRect.Width, pageRect.Top + (pageRect.Height-viewRect.Height)/2);
					break;
				case System.Drawing.ContentAlignment.BottomLeft:
					offset = new Point2D(pageRect.Left, pageRect.Bottom - viewRect.Height);
					break;
			}

			Rectangle2D rect = new Rectangle2D(offset, viewRect.Size);

			if (viewRect != rect) {
				RaisePropertyChangingEvent("ViewRectangle");

				Point2D diff = offset - viewRect.Location;
				viewRect = rect;

				switch (ZoomOption) {
					case PageZoomOption.Constant:
						if (AdjustPadAreaRectangle()) {
							RaisePropertyChangedEvent("PadAreaRectangle");
						}
						break;
					case PageZoomOption.WholePage:
						RaisePropertyChangingEvent("PadAreaRectangle");
						padAreaRect.Offset(diff);
						RaisePropertyChangedEvent("PadAreaRectangle");
						break;
					case PageZoomOption.PageWidth:
						RaisePropertyChangingEvent("PadAreaRectangle");
						padAreaRect.X += diff.X;
						RaisePropertyChangedEvent("PadAreaRectangle");
						break;
				}

				RaisePropertyChangedEvent("ViewRectangle");
			}
		}


		/// <summary>
		/// Makes the pad area to cover the full page area.
		/// </summary>
		public void NormalizePadArea() {
			Rectangle2D rect = Rectangle2D.Inflate(pageBoundingRect, pagePaddingSize);
			if (padAreaRect != rect) {
				RaisePropertyChangingEvent("PadAreaRectangle");

				padAreaRect = rect;
				bool viewRectChanged = AdjustViewPosition();
				if (AdjustPadAreaRectangle()) {
					RaisePropertyChangedEvent("PadAreaRectangle");
				}

				if (viewRectChanged) {
					RaisePropertyChangedEvent("ViewRectangle");
				}

				RaisePropertyChangedEvent("PadAreaRectangle");
			}
		}


		/// <summary>
		/// Sets render size to the specified value. Zoom limits are unchanged, view rectangle size is unchanged, padding is unchanged. Max 2:1 scaling between view rectangle and render area. Preserve middle point of interest within render area.
		/// </summary>
		/// <param name="size">Size of the render area, in app units (most probably in field dots, 1 fd = 1/96 of inch).</param>
		/// <param name="middlePoint">Desired middle point of view rectangle.</param>
		public void SetRenderSize(Size2D size, Point2D middlePoint) {
			if (renderSize != size) {
				if (size.Width.IsEmpty || size.Height.IsEmpty) throw new ArgumentException("Render size must have non-zero values for its width and height", "size");

				RaisePropertyChangingEvent("RenderSize");

				Size2D oldRenderSize = renderSize;

				renderSize = size;

				bool viewRectChanged = false;
				bool padAreaRectChanged = false;

				ZoomLevel oldZoomLevel = this.ZoomLevel;
				bool zoomLevelChanged = AdjustZoomLevel();

				try {
					Rectangle2D rect = CalculateViewRectangle(middlePoint);

					if (viewRect != rect) {
						RaisePropertyChangingEvent("ViewRectangle");
						viewRect = rect;

						viewRectChanged = true;
						padAreaRectChanged = AdjustPadAreaRectangle();
					}
					
				} catch {
					if (zoomLevelChanged) {
						zoomLevel = oldZoomLevel;
						RaisePropertyChangedEvent("ZoomLevel");
					}
					renderSize = oldRenderSize;
					RaisePropertyChangedEvent("RenderSize");
					throw;
				}

				if (padAreaRectChanged) {
					RaisePropertyChangedEvent("PadAreaRectangle");
				}

				if (viewRectChanged) {
					RaisePropertyChangedEvent("ViewRectangle");
				}

				if (zoomLevelChanged) {
					RaisePropertyChangedEvent("ZoomLevel");
				}

				RaisePropertyChangedEvent("RenderSize");
			}
		}


		/// <summary>
		/// Sets render size to the specified value. Zoom limits are unchanged, view rectangle size is unchanged, padding is unchanged. Max 2:1 scaling between view rectangle and render area. View rectangle is centered in the render area.
		/// </summary>
		/// <param name="size">Size of the render area, in app units (most probably in field dots, 1 fd = 1/96 of inch).</param>
		/// <param name="zoomOption">An option for calculation of zoom level value on the basis of render area.</param>
		public void SetRenderSize(Size2D size, PageZoomOption zoomOption) {
			if (renderSize != size || this.zoomOption != zoomOption) {
				if (size.Width.IsEmpty || size.Height.IsEmpty) throw new ArgumentException("Render size must have non-zero values for its width and height", "size");

				bool renderSizeRaised = false;
				bool zoomOptionRaised = false;

				if (renderSize != size) {
					RaisePropertyChangingEvent("RenderSize");
					renderSizeRaised = true;
				}

				if (this.zoomOption != zoomOption) {
					RaisePropertyChangingEvent("ZoomOption");
					zoomOptionRaised = true;
				}

				Size2D oldRenderSize = renderSize;
				renderSize = size;

				PageZoomOption oldZoomOption = this.zoomOption;
				this.zoomOption = zoomOption;

				ZoomLevel oldZoomLevel = this.ZoomLevel;
				bool zoomLevelChanged = AdjustZoomLevel();

				bool viewRectChanged = false;
				bool padAreaRectChanged = false;

				if (zoomLevelChanged || renderSizeRaised) {
					try {
						Rectangle2D rect = CalculateViewRectangle();

						if (viewRect != rect) {
							RaisePropertyChangingEvent("ViewRectangle");
							viewRect = rect;

							viewRectChanged = true;
							padAreaRectChanged = AdjustPadAreaRectangle();
						}
						
					} catch {
						if (zoomLevelChanged) {
							zoomLevel = oldZoomLevel;
							RaisePropertyChangedEvent("ZoomLevel");
						}

						if (zoomOptionRaised) {
							this.zoomOption = oldZoomOption;
							RaisePropertyChangedEvent("ZoomOption");
						}

						if (renderSizeRaised) {
							renderSize = oldRenderSize;
							RaisePropertyChangedEvent("RenderSize");
						}
						throw;
					}
				}
                
				if (padAreaRectChanged) {
					RaisePropertyChangedEvent("PadAreaRectangle");
				}

				if (viewRectChanged) {
					RaisePropertyChangedEvent("ViewRectangle");
				}

				if (zoomLevelChanged) {
					RaisePropertyChangedEvent("ZoomLevel");
				}

				if (zoomOptionRaised) {
					RaisePropertyChangedEvent("ZoomOption");
				}

				if (renderSizeRaised) {
					RaisePropertyChangedEvent("RenderSize");
				}
			}
		}


		/// <summary>
		/// Sets render size to the specified value. Zoom limits are unchanged, view rectangle size is unchanged, padding is unchanged.
		/// Max unlimited scaling between view rectangle and render area.
		/// </summary>
		/// <param name="size">Size of the render area, in app units (most probably in field dots, 1 fd = 1/96 of inch).</param>
		/// <param name="lockViewRectangle">Indicates if view rectangle should not be changed and the zoom level should be changed instead.</param>
		public void SetRenderSize(Size2D size, bool lockViewRectangle) {
			if (!(renderSize != size)) return;

			if (size.Width.IsEmpty || size.Height.IsEmpty) throw new ArgumentException("Render size must have non-zero values for its width and height", "size");

			if (lockViewRectangle) {
				Scale srcViewScale = new Scale(viewRect.Width, viewRect.Height);
				Scale dstRenderScale = new Scale(size.Width, size.Height);

				if (srcViewScale != dstRenderScale) {
					if (size.Width > size.Height) {
						size.Height = srcViewScale.Invert().OriginalToScaled(size.Width);
					} else {
						size.Width = srcViewScale.OriginalToScaled(size.Height);
					}
				}
			}

			RaisePropertyChangingEvent("RenderSize");

			Size2D oldRenderSize = renderSize;
			renderSize = size;

			ZoomLevel oldZoomLevel = zoomLevel;

			bool zoomLevelChanged = false;

			PageZoomOption oldZoomOption = zoomOption;
			bool zoomOptionChanged = false;

			bool viewRectChanged = false;
			bool padAreaRectChanged = false;

			if (lockViewRectangle) {
				try {
					ZoomLevel calculatedZoomLevel = CalculateZoomLevel();

					if (zoomLevel != calculatedZoomLevel) {
						if (zoomOption != PageZoomOption.Constant) {
							RaisePropertyChangingEvent("ZoomOption");
							zoomOptionChanged = true;
							zoomOption = PageZoomOption.Constant;
						}

						RaisePropertyChangingEvent("ZoomLevel");
						zoomLevelChanged = true;
						zoomLevel = calculatedZoomLevel;
					}
				} catch {
					renderSize = oldRenderSize;
					RaisePropertyChangedEvent("RenderSize");
					throw;
				}
			} else {
				zoomLevelChanged = AdjustZoomLevel();
			}

			try {
				Rectangle2D calculatedViewRectangle = CalculateViewRectangle();

				if (viewRect != calculatedViewRectangle) {
					RaisePropertyChangingEvent("ViewRectangle");
					viewRect = calculatedViewRectangle;

					viewRectChanged = true;
					padAreaRectChanged = AdjustPadAreaRectangle();
				}

			} catch {
				if (zoomLevelChanged) {
					zoomLevel = oldZoomLevel;
					RaisePropertyChangedEvent("ZoomLevel");
				}

				if (zoomOptionChanged) {
					zoomOption = oldZoomOption;
					RaisePropertyChangedEvent("ZoomOption");
				}

				renderSize = oldRenderSize;
				RaisePropertyChangedEvent("RenderSize");
				throw;
			}

			if (padAreaRectChanged) {
				RaisePropertyChangedEvent("PadAreaRectangle");
			}

			if (viewRectChanged) {
				RaisePropertyChangedEvent("ViewRectangle");
			}

			if (zoomLevelChanged) {
				RaisePropertyChangedEvent("ZoomLevel");
			}

			if (zoomOptionChanged) {
				RaisePropertyChangedEvent("ZoomOption");
			}

			RaisePropertyChangedEvent("RenderSize");
		}


		/// <summary>
		/// Sets a view rectangle, adjusting related properties.
		/// </summary>
		/// <param name="rect">New view rectangle.</param>
		/// <param name="lockRenderSize">Indicates if render size should be locked while new view rectangle is set.</param>
		public void SetViewRectangle(Rectangle2D rect, bool lockRenderSize) {
			if (viewRect != rect) {
				if (rect.Width.IsEmpty || rect.Height.IsEmpty) throw new ArgumentException("View rectangle must have non-zero values for its width and height", "rect");

				if (rect.Left < -MaxPageBoundsValue) rect.Left = -MaxPageBoundsValue;
				if (rect.Right > MaxPageBoundsValue) rect.Left = MaxPageBoundsValue - rect.Width;
				if (rect.Top < -MaxPageBoundsValue) rect.Top = -MaxPageBoundsValue;
				if (rect.Bottom > MaxPageBoundsValue) rect.Top = MaxPageBoundsValue - rect.Height;


				if (lockRenderSize) {
					Scale renderScale = new Scale(renderSize.Width, renderSize.Height);

					if (renderScale != new Scale(rect.Width, rect.Height)) {
						MeasurementUnit srcWidth = rect.Height;
						MeasurementUnit srcHeight = rect.Width;

						MeasurementUnit dstWidth = renderScale.Invert().OriginalToScaled(rect.Width);
						MeasurementUnit dstHeight = renderScale.OriginalToScaled(rect.Height);

						if (dstWidth >= srcWidth) {
							rect.Height = dstWidth;
							rect.Y -= (dstWidth - srcWidth)/2;
						} else {
							rect.Width = dstHeight;
							rect.X -= (dstHeight - srcHeight)/2;
						}
					}
				}

				RaisePropertyChangingEvent("ViewRectangle");
				bool viewSizeChanged = (viewRect.Size != rect.Size);
				Rectangle2D oldViewRectangle = viewRect;

				viewRect = rect;

				ZoomLevel oldZoomLevel = zoomLevel;
				bool zoomLevelRaised = false;
				PageZoomOption oldZoomOption = zoomOption;
				bool zoomOptionRaised = false;

				bool renderSizeRaised = false;
				
				if (viewSizeChanged) {
					if (lockRenderSize) {
						try {
							ZoomLevel calculatedZoomLevel = CalculateZoomLevel();

							if (zoomLevel != calculatedZoomLevel) {
								if (zoomOption != PageZoomOption.Constant) {
									RaisePropertyChangingEvent("ZoomOption");
									zoomOptionRaised = true;
									zoomOption = PageZoomOption.Constant;
								}

								RaisePropertyChangingEvent("ZoomLevel");
								zoomLevelRaised = true;
								zoomLevel = calculatedZoomLevel;
							}
						} catch {
							viewRect = oldViewRectangle;
							RaisePropertyChangedEvent("ViewRectangle");
							throw;
						}
					}

					try {
						Size2D calculatedRenderSize = CalculateRenderSize();

						if (renderSize != calculatedRenderSize) {
							RaisePropertyChangingEvent("RenderSize");
							renderSize = calculatedRenderSize;
							renderSizeRaised = true;
						}
					} catch {
						if (zoomLevelRaised) {
							zoomLevel = oldZoomLevel;
							RaisePropertyChangedEvent("ZoomLevel");
						}

						if (zoomOptionRaised) {
							zoomOption = oldZoomOption;
							RaisePropertyChangedEvent("ZoomOption");
						}

						viewRect = oldViewRectangle;
						RaisePropertyChangedEvent("ViewRectangle");
						throw;
					}
				}
                
				if (AdjustPadAreaRectangle()) {
					RaisePropertyChangedEvent("PadAreaRectangle");
				}

				if (renderSizeRaised) {
					RaisePropertyChangedEvent("RenderSize");
				}

				if (zoomLevelRaised) {
					RaisePropertyChangedEvent("ZoomLevel");
				}

				if (zoomOptionRaised) {
					RaisePropertyChangedEvent("ZoomOption");
				}

				RaisePropertyChangedEvent("ViewRectangle");
			}
		}

		
		/// <summary>
		/// Sets a zoom level, adjusting related properties.
		/// </summary>
		/// <param name="zoomLevel">New zoom level.</param>
		/// <param name="lockRenderSize">Indicates if render size should be locked while new view rectangle is set.</param>
		public void SetZoomLevel(ZoomLevel zoomLevel, bool lockRenderSize) {
			if (this.zoomLevel != zoomLevel || ZoomOption != PageZoomOption.Constant) {
				if (zoomLevel.Value < MinZoomValue || zoomLevel.Value > MaxZoomValue) {
					throw new ArgumentOutOfRangeException("zoomLevel", zoomLevel.Value.ToString(), "Specified zoom level is out of the allowed range "+MinZoomValue.ToString() + "% .. " + MaxZoomValue.ToString()+"%");
				}

				bool zoomOptionRaised = ZoomOption != PageZoomOption.Constant;
				PageZoomOption oldZoomOption = zoomOption;

				if (zoomOptionRaised) {
					RaisePropertyChangingEvent("ZoomOption");
					zoomOption = PageZoomOption.Constant;
				}

				RaisePropertyChangingEvent("ZoomLevel");

				ZoomLevel oldZoomLevel = this.zoomLevel;
				this.zoomLevel = zoomLevel;

				bool viewRectChanged = false;
				bool renderSizeChanged = false;
				bool padAreaRectChanged = false;

				if (lockRenderSize) {
					try {
						Rectangle2D rect = CalculateViewRectangle();

						if (viewRect != rect) {
							RaisePropertyChangingEvent("ViewRectangle");
							viewRect = rect;

							viewRectChanged = true;
							padAreaRectChanged = AdjustPadAreaRectangle();
						}
					} catch {
						this.zoomLevel = oldZoomLevel;
						zoomOption = oldZoomOption;
						RaisePropertyChangedEvent("ZoomLevel");
						if (zoomOptionRaised) RaisePropertyChangedEvent("ZoomOption");
						throw;
					}
				} else {
					try {
						Size2D size = CalculateRenderSize();

						if (renderSize != size) {
							RaisePropertyChangingEvent("RenderSize");
							renderSize = size;
							renderSizeChanged = true;
						}
					} catch {
						this.zoomLevel = oldZoomLevel;
						zoomOption = oldZoomOption;
						RaisePropertyChangedEvent("ZoomLevel");
						if (zoomOptionRaised) RaisePropertyChangedEvent("ZoomOption");
						throw;
					}
				}

				if (padAreaRectChanged) {
					RaisePropertyChangedEvent("PadAreaRectangle");
				}

				if (viewRectChanged) {
					RaisePropertyChangedEvent("ViewRectangle");
				}

				
				if (renderSizeChanged) {
					RaisePropertyChangedEvent("RenderSize");
				}

				RaisePropertyChangedEvent("ZoomLevel");

				if (zoomOptionRaised) {
					RaisePropertyChangedEvent("ZoomOption");
				}
			}
		}


		/// <summary>
		/// Sets a zoom level, adjusting related properties.
		/// </summary>
		/// <param name="zoomLevel">New zoom level.</param>
		/// <param name="middlePoint">Preferred center of new view rectangle.</param>
		/// <param name="lockRenderSize">Indicates if render size should be locked while new view rectangle is set.</param>
		public void SetZoomLevel(ZoomLevel zoomLevel, Point2D middlePoint, bool lockRenderSize) {
			if (this.zoomLevel != zoomLevel || ZoomOption != PageZoomOption.Constant) {
				if (zoomLevel.Value < MinZoomValue || zoomLevel.Value > MaxZoomValue) {
					throw new ArgumentOutOfRangeException("zoomLevel", zoomLevel.Value.ToString(), "Specified zoom level is out of the allowed range "+MinZoomValue.ToString() + "% .. " + MaxZoomValue.ToString()+"%");
				}

				bool zoomOptionRaised = ZoomOption != PageZoomOption.Constant;
				PageZoomOption oldZoomOption = zoomOption;

				if (zoomOptionRaised) {
					RaisePropertyChangingEvent("ZoomOption");
					zoomOption = PageZoomOption.Constant;
				}
                
				RaisePropertyChangingEvent("ZoomLevel");

				ZoomLevel oldZoomLevel = this.zoomLevel;
				this.zoomLevel = zoomLevel;

				bool viewRectChanged = false;
				bool renderSizeChanged = false;
				bool padAreaRectChanged = false;

				if (lockRenderSize) {
					try {
						Rectangle2D rect = CalculateViewRectangle(middlePoint);

						if (viewRect != rect) {
							RaisePropertyChangingEvent("ViewRectangle");
							viewRect = rect;

							viewRectChanged = true;
							padAreaRectChanged = AdjustPadAreaRectangle();
						}
					} catch {
						this.zoomLevel = oldZoomLevel;
						zoomOption = oldZoomOption;
						RaisePropertyChangedEvent("ZoomLevel");
						if (zoomOptionRaised) RaisePropertyChangedEvent("ZoomOption");
						throw;
					}
				} else {
					try {
						Size2D size = CalculateRenderSize();

						if (renderSize != size) {
							RaisePropertyChangingEvent("RenderSize");
							renderSize = size;
							renderSizeChanged = true;
						}
					} catch {
						this.zoomLevel = oldZoomLevel;
						zoomOption = oldZoomOption;
						RaisePropertyChangedEvent("ZoomLevel");
						if (zoomOptionRaised) RaisePropertyChangedEvent("ZoomOption");
						throw;
					}
				}

				if (padAreaRectChanged) {
					RaisePropertyChangedEvent("PadAreaRectangle");
				}

				if (viewRectChanged) {
					RaisePropertyChangedEvent("ViewRectangle");
				}

				
				if (renderSizeChanged) {
					RaisePropertyChangedEvent("RenderSize");
				}

				RaisePropertyChangedEvent("ZoomLevel");

				if (zoomOptionRaised) {
					RaisePropertyChangedEvent("ZoomOption");
				}
			}
		}
		

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">Archive t oserialize into.</param>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive) {
			archive.WriteVersion((byte)1,(byte)0,(byte)0,(byte)1);
			archive.WriteObject(owner);

			DomSerializationHelper.WriteRectangle2D(archive, pageBoundingRect);
			DomSerializationHelper.WriteRectangle2D(archive, padAreaRect);
			DomSerializationHelper.WriteRectangle2D(archive, viewRect);
			DomSerializationHelper.WriteSize2D(archive, renderSize);
			DomSerializationHelper.WriteZoomLevel(archive, zoomLevel);

			archive.Write((int)zoomOption);

			DomSerializationHelper.WriteSize2D(archive, pagePaddingSize);
		}


		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">Archive to deserialize from.</param>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive) {
			int version = archive.ReadVersion((byte)1,(byte)0,(byte)0,(byte)1);

			owner = archive.ReadObject() as Page;

			pageBoundingRect = DomSerializationHelper.ReadRectangle2D(archive);
			padAreaRect = DomSerializationHelper.ReadRectangle2D(archive);
			viewRect = DomSerializationHelper.ReadRectangle2D(archive);
			renderSize = DomSerializationHelper.ReadSize2D(archive);
			zoomLevel = DomSerializationHelper.ReadZoomLevel(archive);

			zoomOption = (PageZoomOption)archive.ReadInt32();

			if (version >= DottedVersion.BuildVersion((byte)1,(byte)0,(byte)0,(byte)1)) {
				pagePaddingSize = DomSerializationHelper.ReadSize2D(archive);
			}
			
			HookOwnerEvents();
		}


		/// <summary>
		/// Copies all public and non-public data of this object to a new one.
		/// </summary>
		/// <returns>Copy of this object.</returns>
		public object Clone() {
			PageView pv = new PageView();

			pv.owner = Owner;
			pv.pageBoundingRect = PageBoundingRectangle;
			pv.padAreaRect = PadAreaRectangle;
			pv.viewRect = ViewRectangle;
			pv.renderSize = RenderSize;
			pv.zoomLevel = (ZoomLevel)ZoomLevel.Clone();
			pv.zoomOption = ZoomOption;
			pv.pagePaddingSize = PagePaddingSize;

			return pv;
		}


		/// <summary>
		/// Disposes up any unmanaged recourses.
		/// </summary>
		public void Dispose() {
			if (!disposed) {
				UnhookOwnerEvents();
				owner = null;
			}

			disposed = true;
		}


		/// <summary>
		/// Adjusts pad area rectangle to allow seeing whole view rectangle.
		/// </summary>
		/// <returns>Indicator that pad area rectangle was changed.</returns>
		private bool AdjustPadAreaRectangle() {
			bool changed = false;

			if (!padAreaRect.Contains(viewRect)) {
				MeasurementUnit left = padAreaRect.Left;
				MeasurementUnit top = padAreaRect.Top;
				MeasurementUnit right = padAreaRect.Right;
				MeasurementUnit bottom = padAreaRect.Bottom;

				if (viewRect.Left < left) {
					left = viewRect.Left;
					changed = true;
				}

				if (viewRect.Top < top) {
					top = viewRect.Top;
					changed = true;
				}

				if (viewRect.Right > right) {
					right = viewRect.Right;
					changed = true;
				}

				if (viewRect.Bottom > bottom) {
					bottom = viewRect.Bottom;
					changed = true;
				}

				if (changed) {
					RaisePropertyChangingEvent("PadAreaRectangle");
				}

				padAreaRect = Rectangle2D.FromLTRB(left, top, right, bottom);
			}

			return changed;
		}


		/// <summary>
		/// Adjusts view position in pad area according to current alignment and pad area size.
		/// </summary>
		/// <returns>Indicator that view position was changed.</returns>
		private bool AdjustViewPosition() {
			bool changed = false;

			if (!padAreaRect.Contains(viewRect)) {
				Point2D viewOffset = Point2D.Empty;

				// Horizontal movement
				if (padAreaRect.Width > viewRect.Width) {
					if (padAreaRect.Left > viewRect.Left) {
						viewOffset.X = padAreaRect.Left - viewRect.Left;
					} else if (viewRect.Right > padAreaRect.Right) {
						viewOffset.X = padAreaRect.Right - viewRect.Right;
					}
				} else {
					viewOffset.X = padAreaRect.Left + (padAreaRect.Width - viewRect.Width)/2 - viewRect.Left;
				}

				// Vertical movement
				if (padAreaRect.Height > viewRect.Height) {
					if (padAreaRect.Top > viewRect.Top) {
						viewOffset.Y = padAreaRect.Top - viewRect.Top;
					} else if (viewRect.Bottom > padAreaRect.Bottom) {
						viewOffset.Y = padAreaRect.Bottom - viewRect.Bottom;
					}
				} else {
					viewOffset.Y = padAreaRect.Top + (padAreaRect.Height - viewRect.Height)/2 - viewRect.Top;
				}

				RaisePropertyChangingEvent("ViewRectangle");

				changed = true;

				viewRect.Offset(viewOffset);
			}

			Point2D viewOrigin = viewRect.Location;
			Size2D viewSize = viewRect.Size;

			Rectangle2D wholePageRect = CalculateWholePageRectangle();
			Rectangle2D alignBoundsRect = Rectangle2D.Inflate(pageBoundingRect, pagePaddingSize);

			System.Drawing.ContentAlignment alignment = PageAlignment;
			Point2D offset = ViewOffset;

			// Alignment in PageWidth and WholePage mode or if view rectangle is not narrower than page
			if (viewSize.Width >= alignBoundsRect.Width || zoomOption == PageZoomOption.PageWidth || zoomOption == PageZoomOption.WholePage) {
				switch (alignment) {
					case System.Drawing.ContentAlignment.TopLeft:
					case System.Drawing.ContentAlignment.MiddleLeft:
					case System.Drawing.ContentAlignment.BottomLeft:
						viewOrigin.X = wholePageRect.Left;
						break;
					case System.Drawing.ContentAlignment.TopCenter:
					case System.Drawing.ContentAlignment.MiddleCenter:
					case System.Drawing.ContentAlignment.BottomCenter:
						viewOrigin.X = wholePageRect.Left + (wholePageRect.Width - viewSize.Width)/2;
						break;
					default:
						viewOrigin.X = wholePageRect.Right - viewSize.Width;
						break;
				}

				viewOrigin.X -= offset.X;
			}

			// Alignment in WholePage mode or if view rectangle is not lower than page
			if (viewSize.Height >= alignBoundsRect.Height || zoomOption == PageZoomOption.WholePage) {
				switch (alignment) {
					case System.Drawing.ContentAlignment.TopLeft:
					case System.Drawing.ContentAlignment.TopCenter:
					case System.Drawing.ContentAlignment.TopRight:
						viewOrigin.Y = wholePageRect.Top;
						break;
					case System.Drawing.ContentAlignment.MiddleLeft:
					case System.Drawing.ContentAlignment.MiddleCenter:
					case System.Drawing.ContentAlignment.MiddleRight:
						viewOrigin.Y = wholePageRect.Top + (wholePageRect.Height - viewSize.Height)/2;
						break;
					default:
						viewOrigin.Y = wholePageRect.Bottom - viewSize.Height;
						break;
				}

				viewOrigin.Y -= offset.Y;
			}

			if (viewOrigin != viewRect.Location) {
				if (!changed) {
					RaisePropertyChangingEvent("ViewRectangle");
					changed = true;
				}

				viewRect = new Rectangle2D(viewOrigin, viewSize);
			}

			return changed;
		}


		/// <summary>
		/// Clips view rectangle by pad area rectangle.
		/// </summary>
		/// <returns>Indicator that view rectangle was changed.</returns>
		private bool AdjustViewRectangle() {
			bool changed = false;

			if (!padAreaRect.Contains(viewRect)) {
				MeasurementUnit left = viewRect.Left;
				MeasurementUnit top = viewRect.Top;
				MeasurementUnit right = viewRect.Right;
				MeasurementUnit bottom = viewRect.Bottom;

				if (padAreaRect.Width > viewRect.Width) {
					if (padAreaRect.Left > left) {
						left = padAreaRect.Left;
						changed = true;
					}

					if (padAreaRect.Right < right) {
						right = padAreaRect.Right;
						changed = true;
					}
				} else if (padAreaRect.Left > left) {
					left = padAreaRect.Left;
					changed = true;
				} else if (padAreaRect.Right < right) {
					right = padAreaRect.Right;
					changed = true;
				}

				if (padAreaRect.Height > viewRect.Height) {
					if (padAreaRect.Top > top) {
						top = padAreaRect.Top;
						changed = true;
					}

					if (padAreaRect.Bottom < bottom) {
						bottom = padAreaRect.Bottom;
						changed = true;
					}
				} else if (padAreaRect.Top > top) {
					top = padAreaRect.Top;
					changed = true;
				} else if (padAreaRect.Bottom < bottom) {
					bottom = padAreaRect.Bottom;
					changed = true;
				}

				if (changed) {
					RaisePropertyChangingEvent("ViewRectangle");
				}

				viewRect = Rectangle2D.FromLTRB(left, top, right, bottom);
			}

			return changed;
		}


		/// <summary>
		/// Adjusts current zoom level value to allow seeing whole page
		/// </summary>
		/// <returns>Indicator that zoom level was changed.</returns>
		private bool AdjustZoomLevel() {
			bool changed = false;

			ZoomLevel zoom = this.ZoomLevel;

			Size2D pgSize = Owner.PageSize.DisplaySize.Size;
			Margins2D pgMargins = Owner.CalculatePageMargins(false);

			pgSize = new Size2D(pgSize.Width + pgMargins.Left + pgMargins.Right + 2*PagePaddingSize.Width, pgSize.Height + pgMargins.Top + pgMargins.Bottom + 2*PagePaddingSize.Height);

			MeasurementUnit verticalRulerWidth = (Owner.Application != null && Owner.Application.ShowRulers && Owner.VerticalRuler.RenderVisibility[Owner.Application.PrimaryRenderDeviceName]) ? Owner.VerticalRuler.Height : MeasurementUnit.Empty;
			MeasurementUnit horizontalRulerHeight = (Owner.Application != null && Owner.Application.ShowRulers && Owner.HorizontalRuler.RenderVisibility[Owner.Application.PrimaryRenderDeviceName]) ? Owner.HorizontalRuler.Height : MeasurementUnit.Empty;

			switch (ZoomOption) {
				case PageZoomOption.Constant:
					return false;
				case PageZoomOption.WholePage:
					if (RenderSize.Width > verticalRulerWidth && RenderSize.Height > horizontalRulerHeight) {
						MeasurementUnit wMeasure = RenderSize.Width - verticalRulerWidth;
						ZoomLevel xZoom = new ZoomLevel((double)((decimal)wMeasure.Millimeter*(decimal)100/(decimal)pgSize.Width.Millimeter));

						MeasurementUnit hMeasure = RenderSize.Height - horizontalRulerHeight;
						ZoomLevel yZoom = new ZoomLevel((double)((decimal)hMeasure.Millimeter*(decimal)100/(decimal)pgSize.Height.Millimeter));

						zoom = (xZoom > yZoom) ? yZoom : xZoom;	// less of two
					} else {
						zoom = new ZoomLevel(MinZoomValue);
					}
					break;
				case PageZoomOption.PageWidth:
					if (RenderSize.Width > verticalRulerWidth) {
						MeasurementUnit wMeasure = RenderSize.Width - verticalRulerWidth;
						zoom = new ZoomLevel((double)((decimal)wMeasure.Millimeter*(decimal)100/(decimal)pgSize.Width.Millimeter));
					} else {
						zoom = new ZoomLevel(MinZoomValue);
					}
					break;
				default:
					throw new NotSupportedException(string.Format("Support for PageZoomOption.{0} is not implemented", ZoomOption));
			}

			if (this.ZoomLevel != zoom) {
				if (zoom.Value > 1 && !pagePaddingSize.IsEmpty) {	// normalize zoom level if it is more than 1% and page padding is not zero size
					zoom = new ZoomLevel(Math.Floor(zoom.Value));

					if (this.ZoomLevel != zoom) {
						RaisePropertyChangingEvent("ZoomLevel");
						changed = true;
						zoomLevel = zoom;
					}
					return changed;
				}

				RaisePropertyChangingEvent("ZoomLevel");
				changed = true;
				zoomLevel = zoom;
			}

			return changed;
		}


		/// <summary>
		/// Calculates render size, using current view rectangle and zoom level.
		/// </summary>
		/// <returns>Render size, in application units.</returns>
		private Size2D CalculateRenderSize() {
			return zoomLevel.OriginalToZoomed(viewRect.Size);
		}


		/// <summary>
		/// Calculates view rectangle, using current page properties and zoom level.
		/// </summary>
		/// <returns>View rectangle, in DOM units.</returns>
		private Rectangle2D CalculateViewRectangle() {
			Point2D middlePoint = ViewRectangle.Center;

			return CalculateViewRectangle(middlePoint);
		}
		

		/// <summary>
		/// Calculates view rectangle, using current page properties and zoom level.
		/// </summary>
		/// <param name="middlePoint">Desired center of view rectangle.</param>
		/// <returns>View rectangle, in DOM units.</returns>
		private Rectangle2D CalculateViewRectangle(Point2D middlePoint) {
			Size2D viewSize = zoomLevel.ZoomedToOriginal(renderSize);
			Point2D origin = new Point2D(middlePoint.X - viewSize.Width /2, middlePoint.Y - viewSize.Height /2);

			Rectangle2D wholePage = CalculateWholePageRectangle();
			Rectangle2D alignBoundsRect = Rectangle2D.Inflate(pageBoundingRect, pagePaddingSize);
			System.Drawing.ContentAlignment alignment = PageAlignment;
			Point2D offset = ViewOffset;

			// Horizontal alignment in PageWidth and WholePage mode or if view rectangle is not narrower than page
			bool horizAlign = false;

			if (viewSize.Width >= alignBoundsRect.Width || zoomOption == PageZoomOption.PageWidth || zoomOption == PageZoomOption.WholePage) {
				horizAlign = true;

				switch (alignment) {
					case System.Drawing.ContentAlignment.TopLeft:
					case System.Drawing.ContentAlignment.MiddleLeft:
					case System.Drawing.ContentAlignment.BottomLeft:
						origin.X = wholePage.Left;
						break;
					case System.Drawing.ContentAlignment.TopCenter:
					case System.Drawing.ContentAlignment.MiddleCenter:
					case System.Drawing.ContentAlignment.BottomCenter:
						origin.X = wholePage.Left + (wholePage.Width - viewSize.Width)/2;
						break;
					default:
						origin.X = wholePage.Right - viewSize.Width;
						break;
				}

				origin.X -= offset.X;
			}

			// Vertical alignment in WholePage mode or if view rectangle is not lower than page
			bool vertAlign = false;

			if (viewSize.Height >= alignBoundsRect.Height || zoomOption == PageZoomOption.WholePage) {
				vertAlign = true;

				switch (alignment) {
					case System.Drawing.ContentAlignment.TopLeft:
					case System.Drawing.ContentAlignment.TopCenter:
					case System.Drawing.ContentAlignment.TopRight:
						origin.Y = wholePage.Top;
						break;
					case System.Drawing.ContentAlignment.MiddleLeft:
					case System.Drawing.ContentAlignment.MiddleCenter:
					case System.Drawing.ContentAlignment.MiddleRight:
						origin.Y = wholePage.Top + (wholePage.Height - viewSize.Height)/2;
						break;
					default:
						origin.Y = wholePage.Bottom - viewSize.Height;
						break;
				}

				origin.Y -= offset.Y;
			}

			Rectangle2D rect = new Rectangle2D(origin, viewSize);

			Rectangle2D padAreaRect = PadAreaRectangle;
			if (!padAreaRect.Contains(rect)) {
				Size2D diff = new Size2D(origin.X - PadAreaRectangle.Left, origin.Y - PadAreaRectangle.Top);
				Size2D diffBack = new Size2D(PadAreaRectangle.Right - rect.Right, PadAreaRectangle.Bottom - rect.Bottom);

				Point2D newRectOffset = Point2D.Empty;

				if (!horizAlign) {
					if (diff.Width < MeasurementUnit.Empty) {
						newRectOffset.X = -diff.Width;
					} else if (diffBack.Width < MeasurementUnit.Empty) {
						if (-diffBack.Width > diff.Width)  {
							newRectOffset.X = -diff.Width;
						} else {
							newRectOffset.X = diffBack.Width;
						}
					}
				}

				if (!vertAlign) {
					if (diff.Height < MeasurementUnit.Empty) {
						newRectOffset.Y = -diff.Height;
					} else if (diffBack.Height < MeasurementUnit.Empty) {
						if (-diffBack.Height > diff.Height) {
							newRectOffset.Y = -diff.Height;
						} else {
							newRectOffset.Y = diffBack.Height;
						}
					}
				}

				rect.Offset(newRectOffset);
			}

			return rect;
		}
		

		/// <summary>
		/// Calculates overall page rectangle.
		/// </summary>
		/// <returns>Overall page rectangle, with allowances for margins and rulers.</returns>
		private Rectangle2D CalculateWholePageRectangle() {
			Rectangle2D rect = new Rectangle2D(Point2D.Empty, Owner.PageSize.DisplaySize.Size);

			Margins2D margins = Owner.CalculatePageMargins(false);
			rect.Inflate(margins);
			rect.Inflate(PagePaddingSize);

			Size2D paddingSize = new Size2D((Owner.Application != null && Owner.Application.ShowRulers && Owner.VerticalRuler.RenderVisibility[Owner.Application.PrimaryRenderDeviceName]) ? Owner.VerticalRuler.Height : MeasurementUnit.Empty, (Owner.Application != null && Owner.Application.ShowRulers && Owner.HorizontalRuler.RenderVisibility[Owner.Application.PrimaryRenderDeviceName]) ? Owner.HorizontalRuler.Height : MeasurementUnit.Empty);
			paddingSize.SetUnitType(Owner.PageUnitType);
			paddingSize = ZoomLevel.ZoomedToOriginal(paddingSize);

			rect.X -= paddingSize.Width;
			rect.Y -= paddingSize.Height;
			rect.Width += paddingSize.Width;
			rect.Height += paddingSize.Height;

			return rect;
		}
		

		/// <summary>
		/// Calculates exact zoom level value on the basis of size of available space for page view rendering and visible portion of page view in DOM space.
		/// </summary>
		/// <returns>Exact zoom level.</returns>
		private ZoomLevel CalculateZoomLevel() {
			Scale xScale = new Scale(renderSize.Width, viewRect.Width);
			Scale yScale = new Scale(renderSize.Height, viewRect.Height);

			ZoomLevel zoom = new ZoomLevel(Math.Min(xScale.Value, yScale.Value)*100);

			if (zoom.Value < MinZoomValue) {
				throw new OverflowException("Calculated zoom level is less than allowed minimum of " + MinZoomValue.ToString()+"%");
			}

			if (zoom.Value > MaxZoomValue) {
				throw new OverflowException("Calculated zoom level is more than allowed maximum of " + MaxZoomValue.ToString()+"%");
			}

			return zoom;
		}


		/// <summary>
		/// Attaches to the owner events.
		/// </summary>
		private void HookOwnerEvents() {
			if (owner != null) {
				owner.PropertyChanged += new PropertyChangedEventHandler(OnOwnerPropertyChanged);
			}
		}


		/// <summary>
		/// Detaches from the owner events.
		/// </summary>
		private void UnhookOwnerEvents() {
			if (owner != null) {
				owner.PropertyChanged -= new PropertyChangedEventHandler(OnOwnerPropertyChanged);
			}
		}


		/// <summary>
		/// Raises PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Name of changed property or field.</param>
		private void RaisePropertyChangedEvent(string propertyName) {
			if (!Deserializing) {
				if (PropertyChanged != null) {
					PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

					PropertyChanged(this, e);
				}
			}
		}

		
		/// <summary>
		/// Raises PropertyChanging event.
		/// </summary>
		/// <param name="propertyName">Name of changing property or field.</param>
		private void RaisePropertyChangingEvent(string propertyName) {
			if (!Deserializing) {
				if (PropertyChanging != null) {
					PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);

					PropertyChanging(this, e);
				}
			}
		}

		
		#region Event Handlers
		/// <summary>
		/// Handler of owner property changes.
		/// </summary>
		/// <param name="sender">The object in which the notified property has changed.</param>
		/// <param name="e">Event arguments.</param>
		private void OnOwnerPropertyChanged(object sender, PropertyChangedEventArgs e) {
			if (e.PropertyName == "HorizontalRuler" 
				|| e.PropertyName == "VerticalRuler" 
				|| e.PropertyName == "PageSize" 
				|| e.PropertyName == "Border" 
				|| e.PropertyName == "ShadowOffset") {
				if (ZoomOption != PageZoomOption.Constant) {
					bool viewRectChanged = false;
					bool padAreaRectChanged = false;

					ZoomLevel oldZoomLevel = zoomLevel;
					bool zoomLevelChanged = AdjustZoomLevel();

					if (zoomLevelChanged) {
						try {
							Rectangle2D rect = CalculateViewRectangle();

							if (viewRect != rect) {
								RaisePropertyChangingEvent("ViewRectangle");
								viewRect = rect;

								viewRectChanged = true;
								padAreaRectChanged = AdjustPadAreaRectangle();
							}
						} catch {
							zoomLevel = oldZoomLevel;
							RaisePropertyChangedEvent("ZoomLevel");
							throw;
						}
					}
			
					if (padAreaRectChanged) {
						RaisePropertyChangedEvent("PadAreaRectangle");
					}

					if (viewRectChanged) {
						RaisePropertyChangedEvent("ViewRectangle");
					}

					if (zoomLevelChanged) {
						RaisePropertyChangedEvent("ZoomLevel");
					}
				}
			}
		}
		#endregion


	
		/// <summary>
		/// Provides a text representation of this object.
		/// </summary>
		/// <returns>A string that represents this object.</returns>
		public override string ToString() {
			return String.Format("Pad area: {0}, View rectangle: {1}, Render rectangle: {2}, Zoom: {3}", padAreaRect, viewRect, renderSize, zoomLevel);
		}


		#region Private Fields
		/// <summary>
		/// The deserializing flag for deserialization.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;
		
		private bool disposed;
		
		private Page owner;
		private Rectangle2D padAreaRect;
		private Rectangle2D pageBoundingRect;
		private Size2D pagePaddingSize;
		private Size2D renderSize;
		private Rectangle2D viewRect;
		private ZoomLevel zoomLevel;
		private PageZoomOption zoomOption;
		#endregion
	}
}
