using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using IxdaLio;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix{
#region ElementArtisticText class
	/// <summary>
	/// Represents artistic text element - text without bounding border.
	/// </summary>
	[Description("Artistic text")]
	public class ElementArtisticText : PrimitiveElement, ITraversableHierarchicalObject, ICloneable{
		#region Construction
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ElementArtisticText(){
			// The geometry is built lazily on first access to InternalGeometry, so the flag starts
			// set rather than building geometry here.
			this.needUpdateInternalGeometry = true;
			this.layoutRect = Rectangle2D.Empty;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="artisticText">The artistic text. Its bounding rectangle becomes the display rectangle of the element.</param>
		public ElementArtisticText(ArtisticText artisticText){
			this.needUpdateInternalGeometry = true;
			// The layout rectangle is set before Text so the geometry rebuilt on the text change
			// uses this rectangle, not an empty one.
			this.layoutRect = artisticText.BoundingRectangle;
			this.Text = artisticText.Text;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The artistic text.</param>
		/// <param name="layoutRect">The artistic text display rectangle.</param>
		public ElementArtisticText(string text, Rectangle2D layoutRect){
			this.needUpdateInternalGeometry = true;
			this.layoutRect = layoutRect;
			this.Text = text;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The artistic text. The display rectangle of the artistic text is calculated to fit the artistic text.</param>
		public ElementArtisticText(string text){
			this.needUpdateInternalGeometry = true;
			// An empty layout rectangle tells the text geometry to size itself to fit the text.
			this.layoutRect = Rectangle2D.Empty;
			this.Text = text;
		}
		#endregion

		#region Serialization and deserialization
		/// <summary>
		/// Serialization constructor.
		/// </summary>
		[Description("Constructor.")]
		protected ElementArtisticText(StructuredDeserializationArchive archive) : base(archive){
			// The layout rectangle is read later in DeserializeData; the flag makes the first
			// geometry access rebuild from it.
			this.needUpdateInternalGeometry = true;
		}

		/// <summary>
		/// Serializes the data part for the element.
		/// </summary>
		[Description("Serializes the data part for the element.")]
		protected override void SerializeData(StructuredSerializationArchive archive){
			base.SerializeData(archive); 
			archive.WriteVersion(1, 0, 0, 1);
			DomSerializationHelper.WriteRectangle2D(archive, layoutRect);
		}

		/// <summary>
		/// Deserializes the data part for the element.
		/// </summary>
		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData(StructuredDeserializationArchive archive){
			base.DeserializeData(archive);
			if(archive.ReadVersion(1, 0, 0, 1) < DottedVersion.BuildVersion(1, 0, 0, 1)){
				this.layoutRect = (Rectangle2D)archive.ReadObject();
			}
			else{
				this.layoutRect = DomSerializationHelper.ReadRectangle2D(archive);
			}
			// Set through the property, not the field, so cached bounds, geometry and render area
			// are dropped after loading.
			NeedUpdateInternalGeometry = true;
		}
		#endregion

		#region Cloning and conversion
		public override bool CanConvertToOpenFigure(){
			return false;
		}

		public override bool CanConvertToClosedFigure(){
			return false;
		}

		public override Element ConvertToOpenFigure(){
			throw new NotSupportedException("Conversion to open figure is not supported");
		}

		public override Element ConvertToClosedFigure(){
			throw new NotSupportedException("Conversion to closed figure is not supported - element already represents closed figure");
		}
		#endregion
		#region Properties

		/// <summary>
		/// Gets internal geometry for this element.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		[Hookable(false)]
		protected internal override IGeometryPrimitive InternalGeometry{
			get{
				// The flag is cleared before building so that property-change handlers raised
				// during construction do not see a stale request.
				if(this.internalGeometry == null || NeedUpdateInternalGeometry){
					NeedUpdateInternalGeometry = false;
					this.internalGeometry = new ArtisticText(Text, this.Style.TextProperties.Font, InternalLayoutRectangle);
				}
				return this.internalGeometry;
			}
			set{
				// Only an ArtisticText is accepted; any other value makes the cast yield null and
				// the next line throw.
				ArtisticText artisticText = value as ArtisticText;
				InternalLayoutRectangle = artisticText.BoundingRectangle;
				Text = artisticText.Text;
			}
		}

		[Browsable(false)]
		[MergableProperty(false)]
		[Category("Size and location")]
		[Description("Text layout rectangle.")]
		[Recordable(true)]
		[RecordingCollapsible(true)]
		protected internal Rectangle2D InternalLayoutRectangle{
			get{
				return this.layoutRect;
			}
			set{
				// Equal values raise no events, which keeps undo recording and redraws free of
				// no-op changes.
				if(this.layoutRect != value){
					RaisePropertyChangingEvent("InternalGeometry");
					RaisePropertyChangingEvent("InternalLayoutRectangle");
					// Changing events are raised before the field changes and changed events
					// after, in reverse order, so listeners can capture the old state and see a
					// matching bracket.
					RaiseSizePositionChangingEvent();
					this.layoutRect = value;
					NeedUpdateInternalGeometry = true;
					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("InternalLayoutRectangle");
					RaisePropertyChangedEvent("InternalGeometry");
				}
			}
		}

		[Recordable(false)]
		protected bool NeedUpdateInternalGeometry{
			get{
				return this.needUpdateInternalGeometry;
			}
			set{
				if(this.needUpdateInternalGeometry != value){
					// Caches are cleared between the render-area changing and changed events, so
					// listeners see the old area first and the new one on the next query. Clearing
					// the flag raises nothing.
					if(value){
						RaiseRenderAreaChangingEvent();
						Cache.Remove("Bounds",false);
						Cache.Remove("ElementGeometry",true);
						Cache.Remove("RenderArea",true);
					}
					this.needUpdateInternalGeometry = value;
					if(value){
						RaiseRenderAreaChangedEvent();
					}
				}
			}
		}

		[Recordable(false)]
		[Browsable(false)]
		public override ElementShapeType ShapeType{
			get{
				return ElementShapeType.TwoDimensional;
			}
		}

		/// <summary>
		/// Gets the friendly name of the type.
		/// </summary>
		[Browsable(false)]
		[Recordable(false)]
		public override string FriendlyTypeName{
			get{
				string friendlyTypeName = "ArtisticText";
				string baseFriendlyTypeName = base.FriendlyTypeName;
				// A base name differing from the type name means it was customised, so it wins
				// over the default "ArtisticText".
				if(baseFriendlyTypeName != this.GetType().Name){
					friendlyTypeName = baseFriendlyTypeName;
				}
				return friendlyTypeName;
			}
		}
	
		/// <summary>
		/// Gets or sets the size of the element.
		/// </summary>
		public override Size2D Size{
			get{
				return base.Size;
			}
			set{
				// Zero size is allowed; only negative width or height is refused.
				if(value.Width < MeasurementUnit.Empty  || value.Height < MeasurementUnit.Empty){
					throw new ArgumentException("Element width and height must be non-negative.",  "value");
				}
				RaisePropertyChangingEvent("Size");
				bool changed = true;
				if(this.Size != value){
					// Scale is new over old width; when one side is empty the factor is 0, or 1
					// when both are. For example, 20 over 10 gives 2.
					float scaleX = !value.Width.IsEmpty && !Width.IsEmpty ? (float)new Scale(value.Width, Width).Value : (value.Width.IsEmpty && Width.IsEmpty ? 1f : 0f);
					float scaleY = !value.Height.IsEmpty && !Height.IsEmpty ? (float)new Scale(value.Height, Height).Value : (value.Height.IsEmpty && Height.IsEmpty ? 1f : 0f);
					Point2D centerPointInternal = GetTransformedPoint(InternalLayoutRectangle.Center);
					bool scaled = false;
					// If both axes cannot scale, each axis is tried alone, keeping the other
					// dimension unchanged.
					if(CanScale(scaleX, scaleY, centerPointInternal)){
						scaled = true;
					}
					else if(CanScale(scaleX, 1f, centerPointInternal)){
						Size2D size = Size;
						value.Height = size.Height;
						scaleY = 1f;
						scaled = true;
					}
					else if(CanScale(1f, scaleY, centerPointInternal)){
						value.Width = Size.Width;
						scaleX = 1f;
						scaled = true;
					}
					if(scaled){
						Rectangle2D internalLayoutRectangle = InternalLayoutRectangle;
						if(internalLayoutRectangle.IsEmpty){
							InternalLayoutRectangle = new Rectangle2D(Point2D.Empty, value);
						}
						else{
							// Resizing keeps the center fixed: a 10×4 rectangle centered at (5,2)
							// resized to 20×8 spans (-5,-2) to (15,6).
							InternalLayoutRectangle = Rectangle2D.FromCenter(InternalLayoutRectangle.Center, value);
						}
					}
					else{
						// The changing event raised above is paired with a changed event even when
						// nothing was scaled.
						changed = false;
						RaisePropertyChangedEvent("Size");
					}
				}
				// Unit types are remembered only for non-empty dimensions so an empty size does
				// not reset them.
				if(changed){
					if(!value.Width.IsEmpty){
						WidthUnitType = (int)value.Width.UnitType;
					}
					if(!value.Height.IsEmpty){
						HeightUnitType = (int)value.Height.UnitType;
					}
					RaisePropertyChangedEvent("Size");
				}			
			}
		}
		/// <summary>
		/// Gets or sets the unit type used to measure this element's bounding rectangle.
		/// </summary>
		public override MeasurementUnitType UnitType{
			get{
				return layoutRect.GetUnitType();
			}
			set{
				RaisePropertyChangingEvent("UnitType");
				base.UnitType = value;
				layoutRect.SetUnitType(value);
				RaisePropertyChangedEvent("UnitType");
			}
		}
		#endregion
		#region Instance fields
		ArtisticText internalGeometry;
		Rectangle2D layoutRect;
		bool needUpdateInternalGeometry;
		#endregion
		#region Methods
		/// <summary>
		/// Releases the cached internal geometry and disposes the element.
		/// </summary>
		protected override void ExecuteDispose(){
			// The cached geometry is dropped before the base disposal so it cannot be reused after
			// dispose.
			this.internalGeometry = null;
			base.ExecuteDispose();
		}

		/// <summary>
		/// Draws internal geometry for the element.
		/// </summary> 
		/// <param name="engine">Rendering engine that is used to perform actual drawing.</param>
		protected internal override void DrawShape(IRenderEngine engine){
			Rendering.DrawGeometryPrimitive(engine, InternalGeometry as ArtisticText);
		}

		/// <summary>
		/// Left empty because the text is already drawn as the shape geometry; drawing it again
		/// would duplicate it.
		/// </summary>
		protected internal override void DrawText(IRenderEngine engine){
		}

		/// <summary>
		///	Moves this element by the given offsets horizontally and vertically.
		/// </summary>
		/// <param name="offsetX">Horizontal offset.</param>
		/// <param name="offsetY">Vertical offset.</param>
		/// <returns>True if element is successfully moved, false otherwise.</returns>
		public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY){		
			// A zero offset on both axes is reported as a successful move without touching the
			// rectangle.
			if(offsetX.Value != 0 || offsetY.Value != 0){
				if(!CanMove(offsetX, offsetY)){
					return false;
				}						
				// The offset is mapped back through the element transformation so the
				// untransformed layout rectangle moves by the on-screen amount.
				Point2D vector = GetInvertedVector(new Point2D(offsetX, offsetY));
				Rectangle2D bounds = InternalLayoutRectangle;
				bounds.Offset(vector);
				// The flag is reset in finally so a throwing property-change handler cannot leave
				// cached geometry pinned.
				KeepCachedGeometryOnMove = true;
				try{
					InternalLayoutRectangle = bounds;
				}
				finally{
					KeepCachedGeometryOnMove = false;
				}
			}
			return true;
		}
		
		/// <summary>
		///	Resizes the element relatively to the center point.
		/// </summary>
		/// <param name="scaleX">Scale factor in horizontal direction (in relative units).</param>
		/// <param name="scaleY">Scale factor in vertical direction (in relative units).</param>
		/// <param name="point">Element's center point.</param>
		/// <returns>True if element is successfully scaled, false otherwise.</returns>
		public override bool Scale(float scaleX, float scaleY, Point2D point){
			if(scaleX != 1f || scaleY != 1f){
				if(!CanScale(scaleX, scaleY, point)){
					return false;
				}
				// The scale origin is mapped into untransformed coordinates, the space of the
				// layout rectangle.
				point = GetInvertedPoint(point);				
				Rectangle2D layoutRect = InternalLayoutRectangle;
				layoutRect.Scale(scaleX, scaleY, point);
				InternalLayoutRectangle = layoutRect;
			}
			return true;
		}

		protected internal override Geometry2D.IGeometryPrimitive[] GetGeometry(bool includeElementText)
		{
			Geometry2D.IGeometryPrimitive[] geometryPrimitives = null;
			string cacheKey = "ElementGeometry";
			if(Cache.Contains(cacheKey)){
				// The cached array is cloned on return so callers cannot replace entries held in
				// the cache.
				return (Geometry2D.IGeometryPrimitive[])(Cache[cacheKey] as Geometry2D.IGeometryPrimitive[]).Clone();
			}
			
			var localArray = new Geometry2D.IGeometryPrimitive[1];
			// The geometry is cloned so later edits to the cached array cannot change the
			// element's live geometry.
			localArray[0] = (Geometry2D.IGeometryPrimitive) InternalGeometry.Clone();
			geometryPrimitives = localArray;

			Cache.Add(cacheKey, geometryPrimitives, false);
			return (Geometry2D.IGeometryPrimitive[])geometryPrimitives.Clone();
		}

		#region Element events handling
		/// <summary>
		/// See <see cref="BaseObject.OnPropertyChanged"/>.
		/// </summary>
		protected override void OnPropertyChanged(BaseObject source, System.ComponentModel.PropertyChangedEventArgs e){
			// While loading, Text and Font changes are ignored; DeserializeData sets the rebuild
			// flag once at the end.
			if(!Deserializing){
				if(source == this && e.PropertyName == "Text"){
					NeedUpdateInternalGeometry = true;
				}
			}
			base.OnPropertyChanged (source, e);
		}
	
		/// <summary>
		/// See <see cref="BindableObject.OnStyleChanged"/>.
		/// </summary>
		protected override void OnStyleChanged(object sender, StylePropertyValueChangedEventArgs e){
			if(!Deserializing){
				BaseStyleProperty source = e.Source;
				if(source.Parent is TextProperties && source.Name == "Font"){
					NeedUpdateInternalGeometry = true;
				}
			}
			base.OnStyleChanged(sender, e);
		}
	
		#endregion

		#region Handling context menu
		/// <summary>
		/// Completes the context menu for the given legacy menu.
		/// </summary>
		/// <param name="activeObjects">List of currently active objects (i.e. located at the current mouse position).</param>
		/// <param name="context">Context menu context.</param>
		/// <param name="interactiveLogicalLocation">Current interactive location.</param>
		/// <param name="menu">Menu to be completed.</param>
		public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
		{
			base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
			if(context == ContextMenuContext.NotEmptySelection){
				bool canBeConverted = CanBeConverted();
				// With several objects selected, the item appears only if all are artistic text
				// and at least one can be converted.
				if(ContextMenuObjects.Count > 1){
					foreach(object element in ContextMenuObjects){
						if(!(element is ElementArtisticText)){
							canBeConverted = false;
							break;
						}
						if(!canBeConverted && (element as ElementArtisticText).CanBeConverted()){
							canBeConverted = true;
						}
					}
				}
				if(canBeConverted){
					MenuItem mnuCur = null;
					// A separator is added after the new first item only when other items already
					// follow it.
					bool needSep = menu.MenuItems.Count > 0;
					mnuCur = new MenuItem("To paragraph text", new EventHandler(OnContextMenuToParagraphTextClicked));
					menu.MenuItems.Add(0, mnuCur);

					//separator							
					if(needSep)
					{							
						menu.MenuItems.Add(1, new MenuItem("-"));
					}
				}
			}
		}

		/// <summary>
		/// Handles the MenuItem Click event for the context menu 'To paragraph text' item.
		/// </summary>
		[Description("Handles the MenuItem Click event for the context menu 'To paragraph text' item.")]
		private void OnContextMenuToParagraphTextClicked(object sender, EventArgs e){
			Guid diagramHostId = Guid.Empty;
			bool disableParentUpdating = false;
			IElementContainer container = Container;
			Page page = Page;
			if(ContextMenuObjects.Count > 1){
				diagramHostId = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent(diagramHostId, "Convert to paragraph text", "Convert a set of artistic text elements to paragraph text elements");
				// Large batches, over 30 objects, or over 10 that are more than half the
				// container, suspend container updates and selection events to avoid per-element
				// notifications.
				disableParentUpdating = ContextMenuObjects.Count > 30 || (ContextMenuObjects.Count > (container.Elements.Count / 2) && ContextMenuObjects.Count > 10);
				if(disableParentUpdating){
					container.BeginUpdate(true, false, true);
					page.SelectedElements.DelayCollectionChangedEvent(true, true);
				}
			}
			// The cast assumes the menu was offered only when every context-menu object is
			// artistic text.
			foreach(ElementArtisticText element in ContextMenuObjects){
				if(element.CanBeConverted()){
					IxdaLio.DrariRix.Actions.PrimitiveElementFunctionality.ConvertToParagraphText(element, true);
				}
			}
			// The suspend and resume steps and the atomic action bracket run only for multi-object
			// conversions, matching the start block above.
			if(ContextMenuObjects.Count > 1){
				if(disableParentUpdating){
					page.SelectedElements.DelayCollectionChangedEvent(false, true);
					container.EndUpdate(true, false, true);
				}
				ActionUtility.RaiseEndAtomicActionEvent(diagramHostId, false);
			}
		}

		#endregion
		#endregion
	}
	#endregion
}
