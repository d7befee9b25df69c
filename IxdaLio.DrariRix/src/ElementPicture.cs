using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxdaLio.ToolBox.Design;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;

namespace IxdaLio.DrariRix {

	/// <summary>
	/// Represents an image with only one internal geometry object to describe the image contour.
	/// </summary>
	[DescriptionAttribute("Picture")]
	public class ElementPicture : PrimitiveElement, ITraversableHierarchicalObject, IPreviewImageProvider {

	#region data

		/// <summary>
		/// Image to render.
		/// </summary>
		private ImageDescriptor image;

		/// <summary>
		/// Internal geometry object used to render the image.
		/// </summary>
		private Picture internalGeometry;

		/// <summary>
		/// A flag indicating whether the internal geometry object needs to be updated due to property changes.
		/// </summary>
		private bool needUpdateInternalGeometry;

		/// <summary>
		/// Image render rectangle.
		/// </summary>
		private Rectangle2D renderRect;

	#endregion

	#region event handlers

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'Reset size' item.
		/// </summary>
		/// <param name="sender">See <see cref="EventHandler">EventHandler</see> for details.</param>
		/// <param name="e">See <see cref="EventHandler">EventHandler</see> for details.</param>
		[DescriptionAttribute("Handles the MenuItem Click event for the context menu 'Reset size' item.")]
		private void OnContextMenuResetSizeClicked(Object sender, System.EventArgs e) {
			bool bCollapseRecord = false;
			if(this.ContextMenuObjects.Count > 1) {				

				// Atomic action is a set of actions, that should be undone/redone as a single action.
				ActionUtility.RaiseStartAtomicActionEvent(this.DiagramHostInstanceId, "Reset size", "Reset size of a set of picture elements to match the size of the respective image");
				// Large selections are wrapped in BeginUpdate/EndUpdate. With 31 or more pictures
				// this always happens. With 11 to 30 it happens only when they are more than half
				// the container's elements: 12 of 20 collapse, 12 of 30 do not, and 8 never do.
				bCollapseRecord = this.ContextMenuObjects.Count > 30 || this.ContextMenuObjects.Count > this.Container.Elements.Count / 2 && this.ContextMenuObjects.Count > 10;
				if(bCollapseRecord) {
					this.Container.BeginUpdate(true, false, true); 
				}
			}

			// The cast assumes every context-menu object is an ElementPicture. CompleteContextMenu
			// adds this item only when all of them are pictures.
			foreach(ElementPicture elemPicture in this.ContextMenuObjects) {
				if(elemPicture.CanScaleXY()) {
					// Pictures that cannot scale are skipped silently. The remaining ones still
					// reset inside the same atomic action.
					elemPicture.ResetSize();
				}
			}

			if(this.ContextMenuObjects.Count > 1) {
				if(bCollapseRecord) {
					// This closes the BeginUpdate above with the same flags. It is guarded by the
					// same bCollapseRecord so the two calls stay paired.
					this.Container.EndUpdate(true, false, true);
				}

				// Atomic action is a set of actions, that should be undone/redone as a single action.
				ActionUtility.RaiseEndAtomicActionEvent(this.DiagramHostInstanceId, false);
			}
		}

		/// <summary>
		/// Handles events raised when a property of the image has changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnInternalGeometryPropertyChanged(object sender, PropertyChangedEventArgs e) {
			this.NeedUpdateInternalGeometry = true;
			this.RaisePropertyChangedEvent("Image");
			this.RaisePropertyChangedEvent("InternalGeometry");
		}

		/// <summary>
		/// Handles events raised when a property of the image is about to change.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnInternalGeometryPropertyChanging(object sender, PropertyChangedEventArgs e) {
			this.RaisePropertyChangingEvent("InternalGeometry");
			this.RaisePropertyChangingEvent("Image");
		}

	#endregion

	#region operations

		/// <summary>
		/// Resets the size of this element to match the original image size we rendering.
		/// </summary>
		public void ResetSize() {
			if(this.Image != null) {
				// Atomic action is a set of actions, that should be undone/redone as a single action.
				ActionUtility.RaiseStartAtomicActionEvent(this.DiagramHostInstanceId, "Reset size", "Reset the size of the element to match the size of the image");
				bool bSuccessfullyCompleted = true;
				try {
					MeasurementUnitType measType = this.Width.UnitType;
					// The image's pixel size is converted into the element's current width and
					// height unit types, so resetting does not change the units the user chose.
					MeasurementUnit measWidth = UnitPixel.FromPixel(this.Image.Image.Size.Width, measType);
					measType = this.Height.UnitType;
					MeasurementUnit measHeight = UnitPixel.FromPixel(this.Image.Image.Size.Height, measType);
					// The size is computed in page units and then mapped into container
					// coordinates before it is assigned.
					Size2D size = CoordinateConverter.PageToContainer(this, new Size2D(measWidth, measHeight));
					this.Size = size;
				} catch {
					// The failure is flagged before rethrowing, so the finally block ends the
					// atomic action with the cancel flag set.
					bSuccessfullyCompleted = false;
					throw;
				}
				finally{
					// Atomic action is a set of actions, that should be undone/redone as a single action.
					ActionUtility.RaiseEndAtomicActionEvent(this.DiagramHostInstanceId, !bSuccessfullyCompleted);
				}
			}
		}

		/// <summary>
		/// Determines whether this element can be converted to an open figure.
		/// </summary>
		/// <returns><see langword="true"/> if this element can be converted to an open figure; otherwise, <see langword="false"/>.</returns>
		public override bool CanConvertToOpenFigure() {
			return false;
		}

		/// <summary>
		/// Converts this element to an open figure.
		/// </summary>
		/// <exception cref="NotSupportedException">Always because picture cannot be converted to an open figure.</exception>
		public override Element ConvertToOpenFigure() {
			throw new NotSupportedException("Conversion to open figure is not supported");
		}

		/// <summary>
		/// Determines whether this element can be converted to a closed figure.
		/// </summary>
		/// <returns><see langword="true"/> if this element can be converted to a closed figure; otherwise, <see langword="false"/>.</returns>
		public override bool CanConvertToClosedFigure() {
			return false;
		}

		/// <summary>
		/// Converts this element to a closed figure.
		/// </summary>
		/// <exception cref="NotSupportedException">Always because picture cannot be converted to a closed figure.</exception>
		public override Element ConvertToClosedFigure() {
			throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure.");
		}

		/// <summary>
		/// Determines whether this object can serve as base for combining it with other object.
		/// </summary>
		/// <returns><see langword="true"/> if this object can be combined to other object, <see langword="false"/> otherwise.</returns>
		public override bool CanBeCombined() {
			if(!base.CanBeCombined()) {
					return false;
			}

			// Rotated pictures are never combinable, even when the base class allows it.
			if(!this.Angle.IsEmpty) {
					return false;
			}

			return true;
		}

	#endregion

	#region construction

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ElementPicture() {
			// Used by Toolbox to create default implementation of this element.

			// Required because ToolboxCore relies upon default constructors for all its elements.
			this.needUpdateInternalGeometry = true;
			this.image = null;
			this.renderRect = Rectangle2D.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementPicture">ElementPicture</see> class 
		/// from existing <see cref="Picture"/> object.
		/// </summary>
		/// <param name="picture">Picture object.</param>
		public ElementPicture(Picture picture) {
			// Required because ToolboxCore relies upon default constructors for all its elements.
			needUpdateInternalGeometry = true;

			if(picture == null) {
				throw new ArgumentNullException("picture");
			}

			image = picture.Image;
			renderRect = picture.BoundingRectangle;
			Opacity = picture.Opacity;

			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">Serialization archive from which to deserialize the data.</param>
		[Description("Constructor.")]
		protected ElementPicture(StructuredDeserializationArchive archive)
			: base(archive) {
			// Required because ToolboxCore relies upon default constructors for all its elements.
			this.needUpdateInternalGeometry = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementPicture">ElementPicture</see> class 
		/// from existing image descriptor and rendering rectangle.
		/// </summary>
		/// <param name="image">Image to be rendered.</param>
		/// <param name="renderRect">Rectangle in which the image should be rendered.</param>
		public ElementPicture(ImageDescriptor image, Rectangle2D renderRect) {
			// Required because ToolboxCore relies upon default constructors for all its elements.
			this.needUpdateInternalGeometry = true;

			if(image == null) {
				throw new ArgumentNullException("image");
			}

			this.image = image;
			this.renderRect = renderRect;

			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ElementPicture">ElementPicture</see> class 
		/// from existing image and rendering rectangle.
		/// </summary>
		/// <param name="image">Image to be rendered.</param>
		/// <param name="renderRect">Rectangle in which the image should be rendered.</param>
		public ElementPicture(System.Drawing.Image image, Rectangle2D renderRect) {
			// Required because ToolboxCore relies upon default constructors for all its elements.
			this.needUpdateInternalGeometry = true;

			if(image == null) {
				throw new ArgumentNullException("image");
			}

			this.image = new ImageDescriptor(image);
			this.renderRect = renderRect;

			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Hooks the internal geometry events.
		/// </summary>
		private void HookInternalGeometryEvents() {
			// Hook this event to ensure that the internal geometry is invalidated when this parameter changes.
			if(this.image != null) {
				// The image raises its own Changing/Changed events, and these handlers forward
				// them as Image and InternalGeometry changes. This marks the geometry stale.
				this.image.PropertyChanging += OnInternalGeometryPropertyChanging;
				this.image.PropertyChanged += OnInternalGeometryPropertyChanged;
			}
		}

	#endregion

	#region destruction

		/// <summary>
		/// Actual implementation for the object disposal.
		/// For disposal logic see Dispose() method.
		/// </summary>
		protected override void ExecuteDispose() {
			// Unhook image-related events.
			UnhookInternalGeometryEvents();
			
			if(this.image != null) {
				this.image.Dispose();
				this.image = null;
			}

			if(this.internalGeometry != null) {
				this.internalGeometry.Dispose();
				this.internalGeometry = null;
			}

			base.ExecuteDispose();
		}

		/// <summary>
		/// Unhooks the internal geometry events.
		/// </summary>
		private void UnhookInternalGeometryEvents() {
			if(this.image != null) {
				// Handlers are removed from the current image before it is replaced or disposed,
				// so the old image no longer reaches this element.
				this.image.PropertyChanging -= OnInternalGeometryPropertyChanging;
				this.image.PropertyChanged -= OnInternalGeometryPropertyChanged;
			}
		}

	#endregion

	#region IElementGeometry implementations

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		/// <param name="archive">Serialization archive in which to store the data.</param>
		[DescriptionAttribute("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive) {
			base.SerializeData(archive);

			// Fields must be written in the same order DeserializeData reads them. A new version
			// number needs a matching branch there.
			archive.WriteVersion(1, 0, 0, 4);

			archive.WriteObject(this.image);
			DomSerializationHelper.WriteRectangle2D(archive, this.renderRect);
		}
		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		/// <param name="archive">Serialization archive from which to retireve the data.</param>
		[DescriptionAttribute("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive) {
			base.DeserializeData(archive);

			int serVersion = archive.ReadVersion(1, 0, 0, 4);
			if(serVersion < DottedVersion.BuildVersion(1, 0, 0, 2)) {
				this.image = new ImageDescriptor(archive.ReadImage());
			} else {
				this.image = archive.ReadObject() as ImageDescriptor;
			}

			if(serVersion < DottedVersion.BuildVersion(1, 0, 0, 1)) {
				this.renderRect = (Rectangle2D)archive.ReadObject();
			} else {
				this.renderRect = DomSerializationHelper.ReadRectangle2D(archive);
			}

			// Opacity is read here only when the version is exactly 1.0.0.3. Every other version
			// keeps the Opacity restored by the base class.
			if(serVersion == DottedVersion.BuildVersion(1, 0, 0, 3)) {
				this.Opacity = archive.ReadSingle();
			}
			// The archive constructor neither builds the geometry nor hooks the image, so both are
			// done here. This lets the next InternalGeometry read rebuild from the restored
			// fields.
			this.NeedUpdateInternalGeometry = true;
			HookInternalGeometryEvents();
		}

		/// <summary>
		/// Draws element with the given render engine.
		/// </summary>
		/// <param name="engine">Render engine.</param>
		protected internal override void DrawShape(IRenderEngine engine) {
			IRenderGraphics g = engine.Graphics;
			float prevOpacity = g.Opacity;
			// Graphics opacity is forced to 1.0 while filling, because the element's opacity is
			// already passed into the Picture built by InternalGeometry. The finally block
			// restores the previous value even if the fill throws.
			g.Opacity = 1.0f;
			try {
				Rendering.FillGeometryPrimitive(engine, this.InternalGeometry as Picture);
			} finally {
				g.Opacity = prevOpacity;
			}
		}

	#endregion

		#region properties

		/// <summary>
		/// Image source.
		/// </summary>
		/// <remarks>Synchronized with the internal geometry object.</remarks>
		[Recordable(true)]
		[Hookable(false)]
		[MergablePropertyAttribute(false)]
		[InvalidateOnChanged(true), InvalidateOnChanging(true)]
		[CategoryAttribute("Appearance"), DescriptionAttribute("Image source.")]
		public ImageDescriptor Image {
			get {
				return this.image;
			}
			set {
				if(this.image != value) {
					// Changing events are raised before the swap and Changed events after it, in
					// reverse order.
					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("Image");
					UnhookInternalGeometryEvents();
					if(this.image != null) {
						// The old image is not disposed here. It is registered with
						// DisposableObjects, owned by Root when there is no proxy owner and
						// otherwise by this element.
						DisposableObjects.AddDisposableObject(this.ProxyOwner == null ? Root : this, this.image, false);
					}
					this.image = value;
					this.NeedUpdateInternalGeometry = true;
					HookInternalGeometryEvents();
					RaisePropertyChangedEvent("Image");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		#region IElementGeometry properties

		/// <summary>
		/// Returns element's internal geometry object (path, point, ...) 
		/// which describes the actual shape of the element.<br/>
		/// Setting it assigns all internal properties to those of the new geometry primitive provided.
		/// </summary>
		/// <value>An <see cref="IGeometryPrimitive"/> object that describes this element's internal geometry.</value>
		[Recordable(false)]
		[Hookable(false)]
		[Browsable(false)]
		protected internal override IGeometryPrimitive InternalGeometry {
			get {
				// The geometry is rebuilt lazily on the first read after any change. The flag is
				// cleared before the new Picture is created.
				if((this.internalGeometry == null) || this.NeedUpdateInternalGeometry) {
					this.NeedUpdateInternalGeometry = false;
					if(this.internalGeometry != null) {
						// The previous geometry is handed to DisposableObjects rather than
						// disposed immediately.
						DisposableObjects.AddDisposableObject(this.ProxyOwner == null ? Root : this, this.internalGeometry, false);
					}
					this.internalGeometry = new Picture(this.Image, this.InternalRenderRectangle, this.Opacity);
				}
				return this.internalGeometry;
			}
			set {
				Picture picture = value as Picture;
				this.Image = picture.Image;
				this.InternalRenderRectangle = picture.BoundingRectangle;
				this.Opacity = picture.Opacity;
			}
		}

		/// <summary>
		/// Size of an element.
		/// </summary>
		/// <remarks>Synchronized with the internal geometry object.</remarks>
		public override Size2D Size {
			get {
				return base.Size;
			}
			set {
				if((value.Width < MeasurementUnit.Empty) ||
					(value.Height < MeasurementUnit.Empty)) {
					throw new ArgumentException("Element width and height must be non-negative.", "value");
				}
				RaisePropertyChangingEvent("Size");
				bool bRaisePropertyChanged = true;
				if(this.Size != value) {
					// The scale is new width over old width: 20 over 10 gives 2. Two empty widths
					// give 1, and an empty width on only one side gives 0.
					float scaleX = (float)(value.Width.IsEmpty || this.Width.IsEmpty ? (value.Width.IsEmpty && this.Width.IsEmpty ? 1 : 0) : new Scale(value.Width, this.Width).Value);
					float scaleY = (float)(value.Height.IsEmpty || this.Height.IsEmpty ? (value.Height.IsEmpty && this.Height.IsEmpty ? 1 : 0) : new Scale(value.Height, this.Height).Value);


					// Scaling is checked around the render rectangle's center, converted into
					// transformed space.
					Point2D center = this.GetTransformedPoint(this.InternalRenderRectangle.Center);

					bool bSuccess = false;

					// Both axes are tried first. If that is not allowed, only X is scaled and the
					// old height is kept. Failing that, only Y is scaled and the old width is
					// kept.
					if(this.CanScale(scaleX, scaleY, center)) {
						bSuccess = true;
					}
					else if(this.CanScale(scaleX, 1, center)) {
						Size2D originalSize = this.Size;
						value.Height = originalSize.Height;
						scaleY = 1;
						bSuccess = true;
					}
					else if(this.CanScale(1, scaleY, center)) {
						value.Width = this.Size.Width;
						scaleX = 1;
						bSuccess = true;
					}

					if(bSuccess) {
						// Here we know that the scale has been completed successfuly, so scale the InternalRenderRectangle 
						// manually instead of using the InternalRenderRectangle.Scale(scaleX, scaleY, center) which would
						// call the Scale() method again.
						Rectangle2D rectInternal = this.InternalRenderRectangle;
						// An empty rectangle has no meaningful center, so the new size is placed
						// at the origin. Otherwise the center is preserved.
						if(rectInternal.IsEmpty) {
							this.InternalRenderRectangle = new Rectangle2D(Point2D.Empty, value);
						}
						else {
							this.InternalRenderRectangle = Rectangle2D.FromCenter(this.InternalRenderRectangle.Center, value);
						}
					} else {
						bRaisePropertyChanged = false;
					}
					// When no scaling is allowed, Changed is raised here to pair with the Changing
					// above. The later block is then skipped.
					if(!bRaisePropertyChanged) {
						RaisePropertyChangedEvent("Size");
					}
				}
				if(bRaisePropertyChanged) {
					// An empty dimension carries no unit, so the stored unit type is updated only
					// for non-empty ones.
					if(!value.Width.IsEmpty) {
						WidthUnitType = (int)value.Width.UnitType;
					}
					if(!value.Height.IsEmpty) {
						HeightUnitType = (int)value.Height.UnitType;
					}
					RaisePropertyChangedEvent("Size");
				}
			}
		}

		/// <summary>
		/// Indicates the element shape type.
		/// </summary>
		/// <value>An ElementShapeType enumeration value.</value>
		[Browsable(false)]
		public override ElementShapeType ShapeType {
			get {
				return ElementShapeType.TwoDimensional;
			}
		}

		/// <summary>
		/// Image's render rectangle.
		/// </summary>
		[Recordable(true)]
		[MergablePropertyAttribute(false)]
		[CategoryAttribute("Size and location"), DescriptionAttribute("Image's render rectangle.")]
		[Browsable(false)]
		[RecordingCollapsible(true)]
		protected internal Rectangle2D InternalRenderRectangle {
			get {
				return this.renderRect;
			}
			set {
				if(this.renderRect != value) {
					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("InternalRenderRectangle");
					RaiseSizePositionChangingEvent();
					this.renderRect = value;
					this.NeedUpdateInternalGeometry = true;
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("InternalRenderRectangle");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		/// <summary>
		/// Unit type, e.g. inches, centimeters, pixels...
		/// </summary>
		public override MeasurementUnitType UnitType {
			get {
				return this.renderRect.GetUnitType();
			}
			set {
				RaisePropertyChangingEvent("UnitType");
				base.UnitType = value;
				// The unit type is also pushed into the stored rectangle, because the getter reads
				// it from there.
				this.renderRect.SetUnitType(value);
				RaisePropertyChangedEvent("UnitType");
			}
		}

		/// <summary>
		/// Opacity (used for alpha blending) of the image - value between 0.0 (fully transparent) and 1.0 (fully opaque).
		/// </summary>
		[DescriptionAttribute("Image opacity.")]
		public override float Opacity {
			get {
				return base.Opacity;
			}
			set {
				if(value != this.Opacity) {
					// The range is checked only when the value actually changes. Equal values
					// return early without raising events.
					if(value < 0.0f || value > 1.0f) {
						throw new ArgumentException("Opacity value must be defined in 0.0 to 1.0 range where 0.0 designates full transparency and 1.0 designates full opacity.", "value");
					}
					RaisePropertyChangingEvent("InternalGeometry");
					base.Opacity = value;
					this.NeedUpdateInternalGeometry = true;
					this.Invalidate();
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}
		#endregion

		#region IPreviewImageProvider Members

		/// <summary>
		/// The preview image from this provider.
		/// </summary>
		/// <seealso cref="IxdaLio.ToolBox.Design.IPreviewImageProvider.PreviewImage">IPreviewImageProvider.PreviewImage</seealso>
		[Description("The preview image from this provider.")]
		[Browsable(false), Hookable(false), Recordable(false)]
		System.Drawing.Image IPreviewImageProvider.PreviewImage {
			get {
				return this.image.Image;
			}
		}

		#endregion

		#region XGraphicsPath-related properties

		/// <summary>
		/// A flag indicating whether the internal geometry object needs to be updated due to property changes.
		/// </summary>
		/// <remarks>
		/// Setting this flag to <see langword="true"/> also invalidates this object's cache.
		/// </remarks>
		[Recordable(false)]
		protected bool NeedUpdateInternalGeometry {
			get {
				return this.needUpdateInternalGeometry;
			}
			set {
				if(this.needUpdateInternalGeometry != value) {
					// Move sets KeepCachedGeometryOnMove, so a pure translation keeps the cached
					// bounds, geometry and render area and raises no render-area events.
					if(value && !KeepCachedGeometryOnMove) {
						this.RaiseRenderAreaChangingEvent();
						this.Cache.Remove("Bounds", false);
						this.Cache.Remove("ElementGeometry", true);
						this.Cache.Remove("RenderArea", true);
					}
					this.needUpdateInternalGeometry = value;
					if(value && !KeepCachedGeometryOnMove) {
						this.RaiseRenderAreaChangedEvent();
					}
				}
			}
		}
		#endregion

		#region IElementProperties properties

		/// <summary>
		/// Returns this shape's friendly type name.
		/// </summary>
		/// <value>The friendly type name of this element.</value>
		[Browsable(false)]
		public override string FriendlyTypeName {
			get {
				string sType = "Picture";

				string sBasicType = base.FriendlyTypeName;
				// When the base class returns something other than the runtime type name, that
				// name is used instead of "Picture".
				if(sBasicType != this.GetType().Name) {
					sType = sBasicType;
				}
				return sType;
			}
		}

		#endregion

	#endregion

		/// <summary>
		/// Builds the context menu popup for the parent object, which then shows up after the user right-clicks this object.
		/// </summary>
		/// <param name="activeObjects">A list of all the active objects.</param>
		/// <param name="context">A flag describing this object's container.</param>
		/// <param name="interactiveLogicalLocation">A location where interactive point drawing becomes active.</param>
		/// <param name="menu">A parent context menu to fill with this object's menu items.</param>
		public override void CompleteContextMenu(System.Collections.IList activeObjects, ContextMenuContext context, IxdaLio.DrariRix.Geometry2D.Point2D interactiveLogicalLocation, ContextMenu menu) {
			// Complete context menu, named 'menu', for this element architype. (Context menu is the one that appears after the user
			// right-clicks).

			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);

			if(context == ContextMenuContext.DIAGRAM_ELEMENT) {

				bool bMenuItemsAlreadyAdded = menu.MenuItems.Count > 0;
				int menuCounter = 0;
				// In a multi-selection, the item is offered only if every object is a picture and
				// at least one of them can scale.
				bool bCanScaleXY = this.CanScaleXY() && this.FeatureEnabled("Size");
				if(ContextMenuObjects.Count > 1) {
					foreach(object obj in ContextMenuObjects) {
						if(!(obj is ElementPicture)) {
							bCanScaleXY = false;
							break;
						}
						ElementPicture objAsPointTest = obj as ElementPicture;
						if(!bCanScaleXY && objAsPointTest.CanScaleXY()) {
							bCanScaleXY = true;
						}
					}
				}

				if(bCanScaleXY) {
					MenuItem newItem = new MenuItem("Re&set size", new System.EventHandler(OnContextMenuResetSizeClicked)); 
					menu.MenuItems.Add(menuCounter, newItem);
					menuCounter++;
				}

				// A separator is inserted after this element's items only when the base had
				// already added items below them.
				if(bMenuItemsAlreadyAdded && menuCounter > 0) {
					menu.MenuItems.Add(menuCounter, new MenuItem("-")); 
				}
			}
		}

		/// <summary>
		/// Moves this element by the given offset.
		/// </summary>
		/// <param name="offsetX">Offset in x-direction.</param>
		/// <param name="offsetY">Offset in y-direction.</param>
		/// <returns>If the move has been performed successfully, returns <see langword="true"/>; otherwise, <see langword="false"/>.</returns>
		public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY) {
			// A zero offset changes nothing and still reports success.
			if(offsetX.Value != 0 || offsetY.Value != 0) {
				if(!CanMove(offsetX, offsetY)) {
					return false;
				}
				// The render rectangle is kept in untransformed space, so the offset is mapped
				// through the inverted vector before it is applied.
				Point2D offset = this.GetInvertedVector(new Point2D(offsetX, offsetY));
				Rectangle2D bounds = this.InternalRenderRectangle;
				bounds.Offset(offset);
				// The finally block resets the flag even if the rectangle setter throws, so later
				// changes invalidate the cache again.
				this.KeepCachedGeometryOnMove = true;
				try {
					this.InternalRenderRectangle = bounds;
				} finally {
					this.KeepCachedGeometryOnMove = false;
				}
			}
			return true;
		}

		/// <summary>
		/// Scales this element by the given X and Y scales with respect to the given point.
		/// </summary>
		/// <param name="scaleX">Scale in x-direction.</param>
		/// <param name="scaleY">Scale in y-direction.</param>
		/// <param name="point">Reference point of the scale.</param>
		/// <returns>If the scale has been performed, returns <see langword="true"/>, otherwise <see langword="false"/>.</returns>
		public override bool Scale(float scaleX, float scaleY, Point2D point) {
			// A scale of 1 on both axes is a no-op and reports success.
			if(scaleX != 1 || scaleY != 1) {
				if(!CanScale(scaleX, scaleY, point)) {
					return false;
				}

				// The reference point is mapped back into untransformed space, matching the space
				// the rectangle is stored in.
				point = this.GetInvertedPoint(point);
				Rectangle2D bounds = this.InternalRenderRectangle;
				bounds.Scale(scaleX, scaleY, point);
				this.InternalRenderRectangle = bounds;
			}
			return true;
		}
	}
}
