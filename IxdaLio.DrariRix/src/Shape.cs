namespace IxdaLio.DrariRix
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Design;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Collections;
	using System.Reflection;
	using System.Text;
	using System.Windows.Forms;
	using System.Xml.Serialization;

	using IxdaLio.DrariRix.Actions;
	using IxdaLio.DrariRix.Clipboard;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Library;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Serialization;

    /// <summary>Represents the shape element. Allows using user geometry which can be represented with any number of geometry primitives.</summary>
	[Description("Shape")]
	public class Shape : Element, ITraversableHierarchicalObject
	{
        /// <summary>Constructor.</summary>
        public Shape()
		{
			// The hit-test flag has three states: -1 means "not yet computed", and 0 or 1 is the
			// cached answer from CheckPrimitivesBounds.
			useFrameAsHitTestArea = -1;
			shapeRect = Rectangle2D.Empty;
            primitives = new ShapePrimitiveCollection( this );
            HookPrimitivesEvents();
		}

		#region Descriptable Implementation

        /// <summary>Constructor used for deserialization purposes only.</summary>
        [Description( "Constructor." )]
		protected Shape(StructuredDeserializationArchive archive) : base(archive)
		{
			// The archive may not contain the flag, so it starts as "not yet computed" in the same
			// way as in the default constructor.
			useFrameAsHitTestArea = -1;

		}

		/// Deserializes the data part for the element.
		[Description( "Deserializes the data part for the element." )]
		protected override void DeserializeData( StructuredDeserializationArchive archive )
		{
			base.DeserializeData( archive );
			int version = archive.ReadVersion( 1, 0, 0, 2 );

			primitives = archive.ReadObject( ) as ShapePrimitiveCollection;

			if ( version < DottedVersion.BuildVersion( 1, 0, 0, 1 ) )
				savedGeometryForScaling = null;
			else
			{
				// The count includes the entry for the shape itself. With count 3 the stream holds
				// the shape rectangle and then the saved geometry of primitives 0 and 1, so the
				// loop starts at -1 for the rectangle.
				int count = archive.ReadInt32( );
				if ( count > 0 )
				{
					savedGeometryForScaling = new Hashtable( );
					for ( int i = -1; i < count - 1; i++ )
					{
						if ( i == -1 )
							savedGeometryForScaling[ this ] = DomSerializationHelper.ReadRectangle2D( archive );
						else
						{
							// Saved geometry is matched to primitives by position, so this relies
							// on the primitives collection read above being in the same order as
							// when it was written.
							ShapePrimitive p = Primitives[ i ];
							savedGeometryForScaling[ p ] = (IGeometryPrimitive) archive.ReadObject( );
						}
					}
				}
				else
					savedGeometryForScaling = null;
			}

			// Older data has no stored flag, so the field keeps -1 and is worked out from the
			// primitive bounds on first use.
			if ( version >= DottedVersion.BuildVersion( 1, 0, 0, 2 ) )
				useFrameAsHitTestArea = archive.ReadBoolean( ) ? 1 : 0;

			// The stored fonts and formats of text primitives are refreshed from the styles, and
			// the collection events are hooked only now, so nothing read so far raises change
			// notifications.
			UpdateContainedTextPrimitives( );
            HookPrimitivesEvents();
		}

		/// Deserializes the object info part for the element.
		[Description( "Deserializes the object info part for the element." )]
		protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
		{
			base.DeserializeObjectInfo( archive );

			int version = archive.ReadVersion( 1, 0, 0, 1 );

			shapeRect = DomSerializationHelper.ReadRectangle2D( archive );

			// load the protected state of the element
			if ( version < DottedVersion.BuildVersion( 1, 0, 0, 1 ) )
				locked = false;
			else
				locked = archive.ReadBoolean( );

		}

        /// <summary>Serializes the data part for the element.</summary>
		[Description( "Serializes the data part for the element." )]
		protected override void SerializeData( StructuredSerializationArchive archive )
		{
			base.SerializeData( archive );
			archive.WriteVersion( 1, 0, 0, 2 );

			archive.WriteObject( Primitives );
			// The written count is the number of saved entries, the shape rectangle included, so
			// it matches the loop in DeserializeData that starts at -1.
			int count = SavedGeometryForScaling == null ? 0 : SavedGeometryForScaling.Count;
			archive.Write( count );
			// Index -1 writes the rectangle stored under the shape itself. The indices after it
			// write primitive geometry in collection order, so the table needs an entry for every
			// primitive up to count - 2.
			for ( int i = -1; i < count - 1; i++ )
			{
				if ( i == -1 )
					DomSerializationHelper.WriteRectangle2D( archive, (Rectangle2D) SavedGeometryForScaling[ this ] );
				else
				{
					ShapePrimitive p = Primitives[ i ];
					archive.WriteObject( (IGeometryPrimitive) SavedGeometryForScaling[ p ] );
				}
			}
			archive.Write( UseFrameAsHitTestArea );
		}

		/// Serializes the object info part for the element.
		[Description( "Serializes the object info part for the element." )]
		protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
		{
			base.SerializeObjectInfo( archive );
			archive.WriteVersion( 1, 0, 0, 1 );
			DomSerializationHelper.WriteRectangle2D( archive, shapeRect );
			archive.Write( locked );
		}


        /// <summary>This method disposes element's data like images, pictures and other</summary>
		protected override void ExecuteDispose( )
		{
			// Events are unhooked before the collection is disposed, so disposing it cannot call
			// back into this shape.
			UnhookPrimitivesEvents();

			if ( primitives != null )
			{
				primitives.Dispose( );
				primitives = null;
			}

			if ( savedGeometryForScaling != null )
			{
				// Only geometry that implements IDisposable needs releasing. Value-type geometry
				// is skipped.
				foreach ( IGeometryPrimitive g in savedGeometryForScaling.Values )
				{
					if ( g is IDisposable )
						( g as IDisposable ).Dispose( );
				}
				savedGeometryForScaling = null;
			}

			base.ExecuteDispose( );
		}


		#endregion

		#region Members

		Rectangle2D shapeRect;

		ShapePrimitiveCollection primitives;

        /// <summary>Makes sure that the shape rectangle is sufficient to cover all contained primitives after a primitive addition or a style change.</summary>
		protected bool CheckPrimitivesBounds()
		{
			// The frame counts as the hit-test area only if at least one primitive exactly fills
			// the local shape rectangle and no primitive extends past it. An empty collection
			// gives false.
			bool foundCoverPrimitive = false;
			// Primitive geometry is stored relative to the shape rectangle, so the comparison uses
			// a rectangle at the origin with the shape's size.
			Rectangle2D shapeBounds = new Rectangle2D( Point2D.Empty, ShapeRectangle.Size );

			foreach ( ShapePrimitive p in Primitives )
			{
				Rectangle2D bounds = p.Geometry.Bounds;

				if ( shapeBounds == bounds )
					foundCoverPrimitive = true;
				else if ( !shapeBounds.Contains( bounds ) )
					return false;
			}

			return foundCoverPrimitive;
		}

		int useFrameAsHitTestArea;

		/// Clones currently initialized private data of the element.
		protected override void CloneInternals( BaseObject shallowCopy, bool resetNontransferableData )
		{
			base.CloneInternals( shallowCopy, resetNontransferableData );

			if ( shallowCopy is Shape )
			{
				Shape s = (Shape) shallowCopy;

				// The copy is unlocked while its primitives are replaced, and its locked state is
				// set from this shape at the end.
				s.Locked = false;

				if ( Primitives != null )
				{
					s.RaisePropertyChangingEvent( "Primitives" );

					// The copy's events are unhooked first so the old collection stops reporting
					// to it before being replaced.
					s.UnhookPrimitivesEvents();

					// The old collection is queued for later disposal, not disposed here.
					if ( s.primitives != null )
						DisposableObjects.AddDisposableObject( s.ProxyOwner == null ? s.Root : (BaseObject) s, s.primitives, false );

					s.primitives = (ShapePrimitiveCollection) Primitives.Clone( );
					s.primitives.Owner = s;

					// Names are copied one by one so the lookup by name in the saved-geometry copy
					// below finds the matching cloned primitive.
					for ( int i = 0; i < Primitives.Count; i++ )
					{
						ShapePrimitive p = Primitives[ i ];
						ShapePrimitive cp = s.Primitives[ i ];
						cp.Name = p.Name;
					}

					s.HookPrimitivesEvents();

					s.RaisePropertyChangedEvent( "Primitives" );
				}

				s.ShapeRectangle = ShapeRectangle;

				if ( savedGeometryForScaling != null )
				{
					Hashtable savedGeometry = new Hashtable( );

					// The saved table is rebuilt with the copy and its primitives as keys, because
					// the original keys belong to this shape.
					savedGeometry[ s ] = (Rectangle2D) savedGeometryForScaling[ this ];

					foreach ( ShapePrimitive p in Primitives )
					{
						ShapePrimitive cp = s.Primitives[ p.Name ];
						savedGeometry[ cp ] = (IGeometryPrimitive) savedGeometryForScaling[ p ];
					}

					s.SavedGeometryForScaling = savedGeometry;
				}

				// A "not yet computed" state is copied as is, so the copy works out its own
				// answer. Going through the property instead would force it to be computed.
				if ( useFrameAsHitTestArea == -1 )
					s.useFrameAsHitTestArea = -1;
				else
					s.UseFrameAsHitTestArea = UseFrameAsHitTestArea;

				s.Locked = locked;
			}
		}

		#endregion

		#region Hooking of Primitives Events

        /// <summary>This method hooks events of the element's primitives collection.</summary>
		protected void HookPrimitivesEvents()
		{
			if ( primitives != null )
			{
				primitives.CollectionChanging += new CollectionChangeEventHandler( OnPrimitivesCollectionChanging );
				primitives.CollectionChanged += new CollectionChangeEventHandler( OnPrimitivesCollectionChanged );
			}
		}

        /// <summary>This method unhooks events of the element's primitives collection.</summary>
		protected void UnhookPrimitivesEvents()
		{
			if ( primitives != null )
			{
				primitives.CollectionChanging -= new CollectionChangeEventHandler( OnPrimitivesCollectionChanging );
				primitives.CollectionChanged -= new CollectionChangeEventHandler( OnPrimitivesCollectionChanged );
			}
		}


		#endregion

		#region ITraversableHierarchicalObject Implementation

		// overriden
        /// <summary>This method is called when the shape was inserted to a container.</summary>
		protected override void OnAddToDiagram( Document document )
		{
			base.OnAddToDiagram( document );
			// Text primitives depend on the page scale, so they are refreshed lazily on the next
			// access to Primitives.
			needUpdateTextPrimitives = true;
		}

        /// <summary>This method is called when the scale of the page changes.</summary>
		protected override void OnPageScaleChanged( )
		{
			// During loading, DeserializeData refreshes the text primitives itself.
			if ( !Deserializing )
				needUpdateTextPrimitives = true;

			base.OnPageScaleChanged( );
		}

		#endregion

		#region Geometry Methods

        /// <summary>Offsets all contained primitives by the specified value.</summary>
		public void OffsetContents( Point2D offsetValue )
		{
			if ( !offsetValue.IsEmpty )
			{
                // Change notifications are held back while all primitives move and released once
                // in the finally block, even if an offset throws.
                Primitives.DelayCollectionChangedEvent( true, true );
 
                try
                {
                   for ( int i = Primitives.Count, j = 0; j < i; j++ )
                    {
                        ShapePrimitive p = Primitives[ j ];

                        // A value-type geometry returned by the getter is a copy, so it has to be
                        // offset and assigned back. Offsetting it in place would change only the
                        // copy.
                        if ( p.Geometry.GetType( ).IsValueType )
                        {
                            IGeometryPrimitive g = (IGeometryPrimitive) p.Geometry.Clone( );
                            g.Offset( offsetValue );
                            p.Geometry = g;
                        }
                        else
                        {
                            p.Geometry.Offset( offsetValue );
                        }
                    }
                }
                finally
                {
                    Primitives.DelayCollectionChangedEvent( false, true );
                }
			}


		}

        /// <summary>Shrinks the shape rectangle to the bounds of the contained primitives.</summary>
		public void Trim( bool includeInvisiblePrimitives )
		{
			// Bounds of all counted primitives are merged. Hidden primitives are counted only when
			// the caller asks for them.
			Rectangle2D bounds = Rectangle2D.Empty;

			foreach ( ShapePrimitive primitive in Primitives )
			{
				if ( includeInvisiblePrimitives || primitive.Visible )
				{
					Rectangle2D primitiveBounds = primitive.Geometry.Bounds;
					bounds.Union( primitiveBounds );
				}
			}

			// Contents and frame move in opposite directions, so the drawing stays where it was.
			// For example, with bounds at (5, 3) and size 20 × 10, the primitives shift by (-5,
			// -3), the rectangle moves by (+5, +3) and becomes 20 × 10.
			Point2D offset = new Point2D( (IMeasurementUnit) bounds.Left, (IMeasurementUnit) bounds.Top );
			OffsetContents( -offset );
			ShapeRectangle = new Rectangle2D( shapeRect.Location + offset, bounds.Size );
		}

        /// <summary>This is an overriden method with extended functionality.</summary>
		public override bool Move( IMeasurementUnit offsetX, IMeasurementUnit offsetY )
		{
			if ( offsetX.Value != 0 || offsetY.Value != 0 )
			{
				if ( !CanMove( offsetX, offsetY ) )
					return false;

				// The offset is turned into the shape's untransformed coordinates before it is
				// applied to the shape rectangle.
				Point2D offsetValue = GetInvertedVector( new Point2D( offsetX, offsetY ) );

				Rectangle2D newShapeRect = ShapeRectangle;
				newShapeRect.Offset( offsetValue );

				// Only the location changes here, so cached geometry is kept. The flag is reset in
				// the finally block even if setting the rectangle throws.
				KeepCachedGeometryOnMove = true;

				try
				{
					ShapeRectangle = newShapeRect;
				}
				finally
				{
					KeepCachedGeometryOnMove = false;
				}
			}

			return true;
		}

        /// <summary>Shapes do not need their coordinates to be initialized.</summary>
		protected override bool NeedInitializeCoordinates( )
		{
			return false;
		}

        /// <summary>Gets true if any visible primitive has an open one-dimensional geometry.</summary>
		protected internal override bool HasOpenShapeGeometry( )
		{
			foreach ( ShapePrimitive primitive in Primitives )
			{
				// Only visible, non-closed one-dimensional geometry counts. Two-dimensional and
				// closed outlines never make the shape open.
				if ( primitive.Visible && primitive.Geometry is IGeometry1DPrimitive && !( primitive.Geometry as IGeometry1DPrimitive ).Closed )
					return true;
			}

			return false;
		}

		#endregion

		#region Shape Specific Interface Methods

        /// <summary>Handles the event when a shape primitive was removed from the shape.</summary>
		protected virtual void OnRemoveShapePrimitive( ShapePrimitive primitive )
		{
			// the base class does nothing in this method
		}

        /// <summary>Handles the event when a shape primitive was added to a shape.</summary>
		protected virtual void OnAddShapePrimitive( ShapePrimitive primitive )
		{
            // While loading or combining, the shape rectangle is managed by the caller (for
            // example Combine followed by Trim), so it is left untouched here.
            if ( !Deserializing && !combiningElements )
            {
                //usually newly added primitives require to adjust shape rectangle
                //but not if a shape is empty then we'd like to compact everything at the top left
                if ( ShapeRectangle.IsEmpty )
                {
                    // An empty shape takes the first primitive's bounds as its frame and moves
                    // that primitive to the origin. The drawing keeps its place and the contents
                    // start at the top left.
                    Rectangle2D rect = primitive.Geometry.Bounds;
                    ShapeRectangle = rect;
                    OffsetContents( -rect.Location );
                }
            }	
		}

        /// <summary>Handles the event when the shape primitive's Style gets changed.</summary>
		protected virtual void OnShapePrimitiveStyleChanged( ShapePrimitive primitive )
		{
			// the base class does nothing in this method
		}
		/// <summary>Handles the event when the shape primitive's Style gets changing.</summary>
		protected virtual void OnShapePrimitiveStyleChanging( ShapePrimitive primitive )
		{
			// the base class does nothing in this method
		}

        /// <summary>Handles the event when the shape primitive's Geometry gets changed.</summary>
		protected virtual void OnShapePrimitiveGeometryChanged( ShapePrimitive primitive )
		{
			// the base class does nothing in this method
		}
		/// <summary>Handles the event when the shape primitive's geometry gets changing.</summary>
		protected virtual void OnShapePrimitiveGeometryChanging( ShapePrimitive primitive )
		{
			// the base class does nothing in this method
		}


        /// <summary>Handles the event when a shape primitive's visibility gets changed.</summary>
		protected virtual void OnShapePrimitiveVisibilityChanged( ShapePrimitive primitive )
		{
		}

        /// <summary>Handles the event when a shape primitive's visibility gets changing.</summary>
		protected virtual void OnShapePrimitiveVisibilityChanging( ShapePrimitive primitive )
		{
        }


        /// <summary>Makes sure that the primitive is properly added to the collection and notifies other items about the event.</summary>
		internal void AddShapePrimitive( ShapePrimitive primitive )
		{
			if ( !Deserializing )
			{
				// Any change to the set of primitives makes the scaling snapshot out of date, so
				// it is dropped. During loading the snapshot is read from the archive instead.
				SavedGeometryForScaling = null;
			}

			primitive.Owner = this;
			OnAddShapePrimitive( primitive );
		}

        /// <summary>This method is called by primitives when they change Style</summary>
		internal void ShapePrimitiveStyleChanged( ShapePrimitive primitive )
		{
            if ( !Deserializing && !combiningElements )
            {
                // A primitive that follows the owner style is skipped while the owner style itself
                // changes. OnStyleChanged handles that case, and changingStyle is cleared there
                // again.
                if ( !primitive.UsesOwnerStyle || !changingStyle )
                {
                    // These cache entries depend on primitive styles, so all are dropped before
                    // observers are told the render area changed.
                    Cache.Remove( "Bounds", false );
                    Cache.Remove( "ElementGeometry", true );
                    Cache.Remove( "RenderArea", true );
                    Cache.Remove( "HitTestArea", true );

                    OnShapePrimitiveStyleChanged( primitive );
                    RaiseRenderAreaChangedEvent( );
                }
			}
		}

        /// <summary>This method is called by primitives when they change Style</summary>
		internal void ShapePrimitiveStyleChanging( ShapePrimitive primitive )
		{
			if ( !Deserializing && !combiningElements )
			{
                if ( !primitive.UsesOwnerStyle || !changingStyle )
                {
                    RaiseRenderAreaChangingEvent( );
                    OnShapePrimitiveStyleChanging( primitive );
				}
			}
		}

        /// <summary>This method is called by primitives when they change geometry primitives</summary>
		internal void ShapePrimitiveGeometryChanged( ShapePrimitive primitive )
		{
			if ( !Deserializing && !combiningElements )
            {
                Cache.Remove( "Bounds", false );
                Cache.Remove( "ElementGeometry", true );
                Cache.Remove( "RenderArea", true );
                Cache.Remove( "HitTestArea", true );

				OnShapePrimitiveGeometryChanged( primitive );
				RaiseRenderAreaChangedEvent( );
			}
		}

        /// <summary>This method is called by primitives when they change geometry primitives</summary>
		internal void ShapePrimitiveGeometryChanging( ShapePrimitive primitive )
		{
			if ( !Deserializing && !combiningElements )
			{
                RaiseRenderAreaChangingEvent( );
				OnShapePrimitiveGeometryChanging( primitive );
			}
		}


        /// <summary>This method is called by primitives when they change visibility</summary>
		internal void ShapePrimitiveVisibilityChanged( ShapePrimitive primitive )
		{
			if ( !Deserializing && !combiningElements )
			{
                Cache.Remove( "Bounds", false );
                Cache.Remove( "ElementGeometry", true );

                // When the frame is the hit-test area, a primitive's visibility does not change
                // it, so that cache entry is kept.
                if ( !UseFrameAsHitTestArea )
                    Cache.Remove( "HitTestArea", true );

				OnShapePrimitiveVisibilityChanged( primitive );
				RaiseRenderAreaChangedEvent( );
			}
		}

        /// <summary>This method is called by primitives when they change visibility</summary>
		internal void ShapePrimitiveVisibilityChanging( ShapePrimitive primitive )
		{
			if ( !Deserializing && !combiningElements )
			{
				RaiseRenderAreaChangingEvent( );
				OnShapePrimitiveVisibilityChanging( primitive );
			}
		}

		/// Removes itself from the primitive if its Owner was set to itself.
		internal void RemoveShapePrimitive( ShapePrimitive primitive )
		{
			if ( !Deserializing )
			{
				SavedGeometryForScaling = null;
			}

			OnRemoveShapePrimitive( primitive );
			// The owner is cleared only if it is still this shape, so a primitive already moved to
			// another shape is not cut loose.
			if ( primitive.Owner == this )
				primitive.Owner = null;
		}

        /// <summary>Removes properties independant from text primitives owning the shape as they need to have a unified style with that of the owner.</summary>
		protected void UpdateContainedTextPrimitives()
		{
			// The private field is used because the Primitives getter can itself call this method.
			foreach ( ShapePrimitive p in primitives )
			{
				if ( p.Geometry is ParagraphText )
				{
					ParagraphText pt = p.Geometry as ParagraphText;
					// A primitive without its own style takes its text settings from the shape
					// style.
					TextProperties tg = p.Style != null ? p.Style.TextProperties : Style.TextProperties;
					pt.Font = tg.Font;
					// Outside a page, paragraph text uses no scaling.
					pt.FontScale = Page != null ? Page.PageSize.Scale : IxdaLio.DrariRix.Scale.NoScale;
					pt.Format = tg.GetStringFormat( );
				}
				else if ( p.Geometry is ArtisticText )
				{
					ArtisticText pt = p.Geometry as ArtisticText;
					TextProperties tg = p.Style != null ? p.Style.TextProperties : Style.TextProperties;
					pt.Font = tg.Font;
				}
			}
		}

		#endregion

		#region Template building and managing

        /// <summary>
        /// Performs required actions when the element is build from a template.
        /// </summary>
        protected override void OnBuildElementFromTemplate( Template template )
        {
            // Building from a template pastes the template elements onto this page, so the shape
            // must already be placed on one.
            if ( Page == null )
                throw new InvalidOperationException( "Element must be inserted on page before building from template" );

            ElementClipping clip = template.DocumentClipping as ElementClipping;

            // if there is one element in the clipping with the same type as this shape
            // then the base implementation may be used safely
            if ( clip.Elements.Count == 1 && this.GetType( ).IsSubclassOf( clip.Elements[ 0 ].Element.GetType( ) ) )
            {
                base.OnBuildElementFromTemplate( template );
                return;
            }

            // Locking would stop the primitives below from being cleared and replaced, so it is
            // lifted here and restored afterwards.
            bool isLocked = Locked;
            Locked = false;

            Primitives.Clear( );
        
            ShapeRectangle = Rectangle2D.Empty;

                // The pasted elements go on top of the existing z-order, which starts at the
                // current element count.
                int startZOrder = Page.Elements.Count;
                ArrayList tempElements = clip.PasteToPage( Page, ref startZOrder );
                SimpleElementCollection pastedElements = new SimpleElementCollection( tempElements );

                if ( pastedElements.Count == 1 )
                {
                    // A single pasted element keeps its geometry but loses its transforms, so it
                    // is merged untransformed.
                    pastedElements[ 0 ].ClearTransforms( );
                }

                // complete combining elements
                Combine( pastedElements, true );

                if ( pastedElements.Count == 1 )
                {
                    // CopyInternalData overwrites the name, so the name is kept here and restored
                    // afterwards.
                    string name = Name;
                    ElementClippingData initData = clip.Elements[ 0 ];
        
                    Element.CopyInternalData( initData.Element, this );

                    Name = name;
					
                    // Text from a single text element already became a primitive, so the shape's
                    // own text is cleared to avoid drawing it twice.
                    if ( pastedElements[ 0 ] is ElementArtisticText || pastedElements[ 0 ] is ElementParagraphText )
                        Text = string.Empty;
                }

                Locked = isLocked;

			if ( Tooltip.Length == 0 )
			{
				// if template has a description then use it as a tooltip
				if ( template.TemplateInfo.Description != null && template.TemplateInfo.Description.Length > 0 )
					Tooltip = template.TemplateInfo.Description;
				else if ( template.TemplateInfo.Title != null && template.TemplateInfo.Title.Length > 0 )
					Tooltip = template.TemplateInfo.Title;
				else 
					Tooltip = template.Name;
			}

            // Combine with deletion removed the pasted elements from the page. They are queued for
            // disposal by the root, or by this shape when it is a proxy.
            foreach ( Element ce in tempElements )
            {
                DisposableObjects.AddDisposableObject( ProxyOwner == null ? Root : this, ce, false );
            }
        }

        /// <summary>
        /// Checks if an element can be assigned to a specific template.
        /// </summary>
        protected override bool OnCheckCanAssignToTemplate( Template template, out string message )
        {
            message = null;

            ElementClipping clip = template.DocumentClipping as ElementClipping;

            // if there is one element in the clipping with the same type as this element
            // then the base implementation may be used safely
            if ( clip.Elements.Count == 1 && this.GetType( ).IsSubclassOf( clip.Elements[ 0 ].Element.GetType( ) ) )
            {
                return base.OnCheckCanAssignToTemplate( template, out message );
            }

            return true;
        } 

		#endregion

		#region Tooltip

        /// <summary>Gets or sets the tooltip to be shown when the user hovers mouse cursor over the element.</summary>
		[Recordable( true )]
		public override string Tooltip
		{
			get
			{
				string s = string.Empty;
				// A tooltip on the hovered primitive takes precedence. An empty one falls back to
				// the element's own tooltip.
				if ( MouseOverPrimitive != null )
					s = MouseOverPrimitive.Tooltip;
				if ( s.Length == 0 )
					s = base.Tooltip;
				return s;
			}
			set
			{
				base.Tooltip = value;
			}
		}

		#endregion

		#region Mouse Events Handling

		ShapePrimitive mouseOverPrimitive;

        /// <summary>Gets the shape primitive that is under the mouse cursor.</summary>
		[Browsable( false )]
		protected ShapePrimitive MouseOverPrimitive
		{
			get
			{
				return mouseOverPrimitive;
			}
		}

        /// <summary>Sets the shape primitive that is under the mouse cursor.</summary>
		protected virtual void SetMouseOverPrimitive( ShapePrimitive primitive )
		{
			if ( mouseOverPrimitive != primitive )
			{
				mouseOverPrimitive = primitive;
			}
		}


        /// <summary>This method handles the event when the mouse leaves the area of the element.</summary>
		protected override void OnMouseLeave( DiagramMouseEventArgs e )
		{
			SetMouseOverPrimitive( null );
			base.OnMouseLeave( e );
		}

        /// <summary>Scans the geometry to find out if a mouse pointer is within a ShapePrimitive.</summary>
		protected override void OnMouseMove( DiagramMouseEventArgs e )
		{
			base.OnMouseMove( e );
			// Hover is tracked on every mouse move. A miss clears it, so the element tooltip
			// shows.
			int index = HitTestContainedPrimitive( e.DiagramPoint );
			if ( index != -1 )
				SetMouseOverPrimitive( Primitives[ index ] );
			else
				SetMouseOverPrimitive( null );
		}

        /// <summary>Gets index of a primitive that is contained within the shape. Since most elements need the same point tolerance it is easier to adjust point than to adjust all corresponding geometry by the tolerance. </summary>
		public int HitTestContainedPrimitive( Point2D point )
		{
			return HitTestContainedPrimitive( point, (IMeasurementUnit) MeasurementUnit.Empty );
		}

        /// <summary>Gets index of a primitive that is contained within the shape. Since most elements need the same point tolerance it is easier to adjust point than to adjust all corresponding geometry by the tolerance.</summary>
		public virtual int HitTestContainedPrimitive( Point2D point, IMeasurementUnit padWidth )
		{
			// The point is moved into the shape's local coordinates once, so primitive geometry
			// needs no offset. The transformed frame origin is first converted from container to
			// page coordinates.
			Point2D elementLocation = GetTransformedVector( ShapeRectangle.Location );

			elementLocation = (Point2D) CoordinateConverter.ContainerToPage( this, (Size2D) elementLocation );

			point -= elementLocation;

			// The first visible primitive in collection order that is hit wins, and -1 means no
			// visible primitive was hit.
			for ( int i = 0; i < Primitives.Count; i++ )
			{
				if ( !Primitives[ i ].Visible )
					continue;

				IGeometryPrimitive p = Primitives[ i ].Geometry;
				IGeometryPrimitive tr = GetTransformedGeometryPrimitive( p );
				bool result = HitTestGeometryPrimitive( tr, point, padWidth );

				// Only a transformed copy is disposed. When no transform applies, the same object
				// comes back and belongs to the primitive.
				if ( tr is IDisposable && tr != p )
					( tr as IDisposable ).Dispose( );

				if ( result )
					return i;
			}

			return -1;
		}

		#endregion

		#region ResolveContextMenu event handling

        /// <summary>This method is called to complete a context menu object.</summary>
		public override void CompleteContextMenu( IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu )
		{
			base.CompleteContextMenu( activeObjects, context, interactiveLogicalLocation, menu );

			// Checked before this method adds items, so a separator is added only when other items
			// were already present.
			bool elementsAvailable = menu.MenuItems.Count > 0;

			MenuItem toShapeItem = null;
			int position = 0;

			// A shape of the exact Shape type has nothing to convert, so only derived types
			// qualify.
			bool canConvToShape = ( CanBeConverted( ) && !this.GetType( ).Equals( typeof( Shape ) ) );

			// For a multiple selection, any object that is not a Shape hides the item. Otherwise
			// the item shows if at least one shape can be converted.
			if ( ContextMenuObjects.Count > 1 )
			{
				foreach ( object o in ContextMenuObjects )
				{
					Shape elem = o as Shape;

					if ( elem == null )
					{
						canConvToShape = false;
						break;
					}

					if ( !canConvToShape && elem.CanBeConverted( ) && !o.GetType( ).Equals( typeof( Shape ) ) )
						canConvToShape = true;
				}
			}

			if ( canConvToShape )
			{
				toShapeItem = new MenuItem( "To &shape", new EventHandler( OnContextMenuToShapeClicked ) );
				menu.MenuItems.Add( position, toShapeItem );
				position++;
			}

			if ( elementsAvailable && position > 0 )
				menu.MenuItems.Add( position, new MenuItem( "-" ) );

		}

        /// <summary>Handles the MenuItem Click event for the context menu 'To shape' item.</summary>
		[Description( "Handles the MenuItem Click event for the context menu 'To shape' item." )]
		private void OnContextMenuToShapeClicked( object sender, EventArgs e )
		{
			Guid uid = Guid.Empty;
			bool delayed = false;
			IElementContainer container = Container;
			Page page = Page;

			if ( ContextMenuObjects.Count > 1 )
			{
				uid = DiagramHostInstanceId;
				ActionUtility.RaiseStartAtomicActionEvent( uid, "Convert to shape elements", "Convert custom elements to shape elements" );
				// Updates are batched for more than 30 objects, or for more than 10 that also make
				// up more than half of the container. For example, 12 of 20 elements are batched,
				// but 12 of 30 are not.
				delayed = ( ContextMenuObjects.Count > 30 || ( ContextMenuObjects.Count > container.Elements.Count / 2 && ContextMenuObjects.Count > 10 ) );

				if ( delayed )
				{
					container.BeginUpdate( true, false, true );
					page.SelectedElements.DelayCollectionChangedEvent( true, true );
				}
			}

			// The selection is expected to hold only shapes here, since the item is offered only
			// when every selected object is a Shape.
			foreach ( Shape element in ContextMenuObjects )
			{
				if ( element.CanBeConverted( ) && !element.GetType( ).Equals( typeof( Shape ) ) )
				{
					ElementFunctionality.ConvertToShape( element, true );
				}
			}

			// Batching is ended in reverse order of how it was started, and then the atomic action
			// is closed so the whole conversion undoes as one step.
			if ( ContextMenuObjects.Count > 1 )
			{
				if ( delayed )
				{
					// perform delayed updates
					page.SelectedElements.DelayCollectionChangedEvent( false, true );
					container.EndUpdate( true, false, true );
				}

				ActionUtility.RaiseEndAtomicActionEvent( uid, false );
			}
		}

		#endregion

		#region Combining support

        /// <summary>Verifies whether the shape can be combined with other elements.</summary>
		public override bool CanBeCombined( )
		{
			if ( !base.CanBeCombined( ) )
				return false;

			// A rotated shape that contains a picture cannot be combined.
			if ( !Angle.IsEmpty )
			{
				foreach ( ShapePrimitive primitive in Primitives )
				{
					if ( primitive.Geometry is Picture )
						return false;
				}
			}

			return true;
		}

        /// <summary>Combines the specified elements into this shape.</summary>
		public void Combine( SimpleElementCollection elements, bool deleteElements )
		{
			Combine( elements, deleteElements, true );
		}

        /// <summary>Combines the specified elements into this shape and optionally unifies the styles of the resulting primitives.</summary>
		public void Combine( SimpleElementCollection elements, bool deleteElements, bool optimizeStylesInPrimitives )
		{
			if ( elements == null )
				throw new ArgumentNullException( "elements" );

			// An empty collection is refused because the page and container are taken from its
			// first element.
			if ( elements.Count == 0 )
				throw new ArgumentException( "There must be at least one element in the collection to proceed with Combine operation", "elements" );

			Page page = elements[ 0 ].Page;
			IElementContainer container = elements[ 0 ].Container;

			bool sameContainer = true;
			foreach ( Element element in elements )
			{
				if ( element.Container != container )
				{
					sameContainer = false;
					break;
				}
			}

			// grow the shape rectangle to cover all combined elements
			Rectangle2D rect = ShapeRectangle;
			// Every element is checked before any primitive is added, so a refused element fails
			// the call with the shape unchanged. The rectangle union is still computed only on the
			// way.
			for ( int i = 0; i < elements.Count; i++ )
			{
				Element element = elements[ i ];

				if ( deleteElements && !element.CanBeCombined( ) )
					throw new Exception( "Tried to include an element in the combine which is protected from being combined" );

				if ( deleteElements && !element.CanRemove( ) )
					throw new Exception( "Tried to include an element in the combine which is protected from being removed" );

				IGeometryPrimitive bounds = (IGeometryPrimitive) element.Bounds;

				// Bounds from another container are passed through world coordinates into this
				// shape's container, so all are unioned in one coordinate system.
				if ( element.Container != Container )
				{
					bounds = CoordinateConverter.ContainerToWorld( element, bounds );
					bounds = CoordinateConverter.WorldToContainer( (Element) this, bounds );
				}

				rect.Union( bounds.Bounds );
			}

			// The rectangle must be final before combining, because CombineElement offsets every
			// primitive by its location.
			ShapeRectangle = rect;

			// Removal events from the shared container are held back until the end. With elements
			// from several containers nothing is batched.
			if ( sameContainer && deleteElements )
				container.Elements.DelayCollectionChangedEvent( true, true );

			// Elements are added in z-order, so primitive order follows the original stacking.
			elements = PageFunctionality.SortElementsByZOrder( page, elements );

			bool hadPrimitives = Primitives.Count > 0;

			// While the flag is set, per-primitive notifications and cache clearing are
			// suppressed. Clearing the flag in the finally block runs them once.
			CombiningElements = true;

			try
			{
				for ( int i = 0; i < elements.Count; i++ )
				{
					Element element = elements[ i ];
					CombineElement( element, string.Empty );

					if ( deleteElements )
						element.Container = null;
				}
			}
			finally
			{
				CombiningElements = false;
			}

			if ( optimizeStylesInPrimitives )
			{
				// A shape that already had primitives keeps its own style. Only new primitives
				// whose style equals it switch to the owner style.
				if ( hadPrimitives )
				{
					Style ownerStyle = this.Style;

					foreach ( ShapePrimitive primitive in Primitives )
					{
						if ( !primitive.UsesOwnerStyle && ownerStyle.CompareValue( primitive.Style ) )
							primitive.UsesOwnerStyle = true;
					}
				}
				else
				{
					// group primitives by equal styles
					Hashtable styleGroups = new Hashtable( );
					Style commonStyle = null;

					foreach ( ShapePrimitive primitive in Primitives )
					{
						Style style = primitive.Style;
						bool isNewStyle = true;

						foreach ( DictionaryEntry entry in styleGroups )
						{
							Style groupStyle = entry.Key as Style;
							ArrayList group = entry.Value as ArrayList;

							if ( style.CompareValue( groupStyle ) )
							{
								group.Add( primitive );

								// A group that holds every primitive means all styles are equal,
								// so no search for the most frequent group is needed.
								if ( group.Count >= Primitives.Count )
									commonStyle = groupStyle;

								isNewStyle = false;
								break;
							}
						}

						if ( isNewStyle )
						{
							ArrayList newGroup = new ArrayList( );
							newGroup.Add( primitive );
							styleGroups[ style ] = newGroup;
						}
					}

					// use the most frequent style as the owner style
					if ( commonStyle == null )
					{
						int maxCount = 0;

						// The largest group becomes the owner style. On a tie the choice follows
						// Hashtable enumeration order.
						foreach ( DictionaryEntry entry in styleGroups )
						{
							ArrayList group = entry.Value as ArrayList;

							if ( group.Count > maxCount )
							{
								maxCount = group.Count;
								commonStyle = entry.Key as Style;
							}
						}
					}

					// The shape gets its own copy of the chosen style, and the primitives in that
					// group then defer to it.
					this.Style = commonStyle.Clone( ) as Style;
					ownsStyle = true;

					ArrayList commonGroup = styleGroups[ commonStyle ] as ArrayList;
					foreach ( ShapePrimitive primitive in commonGroup )
						primitive.UsesOwnerStyle = true;
				}
			}

			// Hidden primitives are included, so the frame covers everything that was combined.
			Trim( true );

			if ( sameContainer && deleteElements )
				container.Elements.DelayCollectionChangedEvent( false, true );
		}

        /// <summary>Adds the geometry of an element to the shape as new primitives.</summary>
		private void CombineElement( Element element, string prefix )
		{
			if ( element == null )
				throw new ArgumentNullException( "element" );

			// Shapes and containers are broken down into their parts. Every other element adds one
			// primitive per geometry piece.
			if ( element is Shape )
			{
				CombineShape( element as Shape, prefix );
				return;
			}

			if ( element is ElementContainer )
			{
				CombineElementContainer( element as ElementContainer, prefix );
				return;
			}

			IGeometryPrimitive[] geometry = element.GetGeometry( true );
			int index = 1;

			foreach ( IGeometryPrimitive source in geometry )
			{
				IGeometryPrimitive clonedGeometry = (IGeometryPrimitive) source.Clone( );
				bool wasText = clonedGeometry is TextBlock;

				// The clone goes through the element's transforms. The intermediate clone is
				// released only when the transform returned a new object.
				IGeometryPrimitive transformedGeometry = element.GetTransformedGeometryPrimitive( clonedGeometry );

				if ( clonedGeometry is IDisposable && clonedGeometry != transformedGeometry )
					( clonedGeometry as IDisposable ).Dispose( );

				IGeometryPrimitive convertedGeometry = transformedGeometry;

				// convert geometry primitive if the element is in another container
				if ( element.Container != Container )
				{
					convertedGeometry = CoordinateConverter.ContainerToWorld( element, transformedGeometry );

					if ( transformedGeometry is IDisposable && transformedGeometry != convertedGeometry )
						( transformedGeometry as IDisposable ).Dispose( );

					IGeometryPrimitive worldGeometry = convertedGeometry;
					convertedGeometry = CoordinateConverter.WorldToContainer( (Element) this, worldGeometry );

					if ( worldGeometry is IDisposable && worldGeometry != convertedGeometry )
						( worldGeometry as IDisposable ).Dispose( );
				}

				// Primitives are stored relative to the shape rectangle.
				convertedGeometry.Offset( -ShapeRectangle.Location );

				bool isText = convertedGeometry is TextBlock;

				// The primitive shares the element style. For paragraph text, the font and string
				// format of the geometry are copied into it.
				Style style = element.Style.CreateShare( );

				if ( source is ParagraphText )
				{
					ParagraphText text = source as ParagraphText;
					style.TextProperties.Font = text.Font;
					style.TextProperties.HorizontalAlignment = text.Format.Alignment;
					// Near maps to Top, Far to Bottom and any other alignment to Middle.
					style.TextProperties.VerticalAlignment = text.Format.LineAlignment == StringAlignment.Near ? VerticalAlignment.Top :
						text.Format.LineAlignment == StringAlignment.Far ? VerticalAlignment.Bottom : VerticalAlignment.Middle;
					style.TextProperties.Trimming = text.Format.Trimming;
					style.TextProperties.Wrap = ( text.Format.FormatFlags & StringFormatFlags.NoWrap ) == 0;
					style.TextProperties.Margins = Margins2DExtended.Empty;
				}

				// text converted to outlines is drawn with the text color
				if ( wasText && !isText )
				{
					Color textColor = style.TextProperties.Color;
					style.OutlineProperties.Color = textColor;
					style.OutlineProperties.DashStyle = LineDashStyle.Solid;
					style.OutlineProperties.JoinStyle = LineJoinStyle.Square;
					style.OutlineProperties.CompoundStyle = LineCompoundStyle.OneLine;
					style.FillProperties.Color = textColor;
					style.FillProperties.Type = FillType.Solid;
				}

				bool visible = element.Visible;
				float opacity = element.Opacity;

				// Visibility and opacity of all enclosing elements are folded in. For example,
				// element opacity 0.5 inside a group with opacity 0.8 gives 0.4.
				for ( IElementContainer c = element.Container; c != null && c.Object is Element; c = ( c.Object as Element ).Container )
				{
					Element parent = c.Object as Element;

					if ( visible && !parent.Visible )
						visible = false;

					opacity *= parent.Opacity;
				}

				ShapePrimitive primitive = new ShapePrimitive( this, convertedGeometry, style, visible );
				primitive.Opacity = opacity;

				StringBuilder name = new StringBuilder( element.Name );
				name.Insert( 0, prefix );

				// With exactly two pieces where one is paragraph text, the text piece is named
				// with "_Text" and the other keeps the bare name. Otherwise pieces are numbered
				// from 1, as "_1", "_2" and so on.
				if ( geometry.Length > 1 )
				{
					if ( geometry.Length == 2 && ( geometry[ 0 ] is ParagraphText || geometry[ 1 ] is ParagraphText ) )
					{
						if ( source is ParagraphText )
							name.Append( "_Text" );
					}
					else
					{
						name.Append( "_" );
						name.Append( index.ToString( ) );
					}
				}

				string primitiveName = name.ToString( );

				// On a name clash the primitive is added without a name, so it is never dropped.
				if ( Primitives.Contains( primitiveName ) )
					Primitives.Add( primitive );
				else
					Primitives.Add( primitive, primitiveName );

				index++;
			}
		}

        /// <summary>Adds the text and the contained elements of a container to the shape.</summary>
		protected void CombineElementContainer( ElementContainer elementContainer, string prefix )
		{
			if ( elementContainer == null )
				throw new ArgumentNullException( "elementContainer" );

			if ( elementContainer.Text.Length > 0 )
			{
				// The container's text is merged as a temporary paragraph element, which is
				// disposed once its geometry has been copied.
				using ( ElementParagraphText text = new ElementParagraphText( elementContainer.Text, elementContainer.FrameRectangle ) )
				{
					text.ProxyOwner = elementContainer;
					text.Style = elementContainer.Style;
					text.Name = text.Name + "_Text";
					CombineElement( text, prefix );
				}
			}

			// Nested element names get the container name as a prefix, for example "Group_Box_1".
			prefix = prefix + elementContainer.Name + "_";

			foreach ( Element element in elementContainer.Elements )
			{
				CombineElement( element, prefix );
			}
		}

        /// <summary>Adds the text and the primitives of another shape to this shape.</summary>
		protected void CombineShape( Shape shape, string prefix )
		{
			if ( shape == null )
				throw new ArgumentNullException( "shape" );

			if ( shape.Text.Length > 0 )
			{
				using ( ElementParagraphText text = new ElementParagraphText( shape.Text, shape.ShapeRectangle ) )
				{
					text.ProxyOwner = shape;
					text.Style = shape.Style;
					text.Name = text.Name + "_Text";
					CombineElement( text, prefix );
				}
			}

			foreach ( ShapePrimitive sp in shape.Primitives )
			{
				IGeometryPrimitive clonedGeometry = (IGeometryPrimitive) sp.Geometry.Clone( );
				bool wasText = clonedGeometry is TextBlock;

				// Shape primitives are local to their shape rectangle, so they are moved to
				// container coordinates before the shape's transforms apply.
				clonedGeometry.Offset( shape.ShapeRectangle.Location );
				IGeometryPrimitive transformedGeometry = shape.GetTransformedGeometryPrimitive( clonedGeometry );

				if ( clonedGeometry is IDisposable && clonedGeometry != transformedGeometry )
					( clonedGeometry as IDisposable ).Dispose( );

				IGeometryPrimitive convertedGeometry = transformedGeometry;

				// convert geometry primitive if the shape is in another container
				if ( shape.Container != Container )
				{
					convertedGeometry = CoordinateConverter.ContainerToWorld( (Element) shape, transformedGeometry );

					if ( transformedGeometry is IDisposable && transformedGeometry != convertedGeometry )
						( transformedGeometry as IDisposable ).Dispose( );

					IGeometryPrimitive worldGeometry = convertedGeometry;
					convertedGeometry = CoordinateConverter.WorldToContainer( (Element) this, worldGeometry );

					if ( worldGeometry is IDisposable && worldGeometry != convertedGeometry )
						( worldGeometry as IDisposable ).Dispose( );
				}

				convertedGeometry.Offset( -ShapeRectangle.Location );

				bool isText = convertedGeometry is TextBlock;

				// A primitive without its own style takes a share of its shape's style.
				Style style = sp.Style != null ? sp.Style.CreateShare( ) : shape.Style.CreateShare( );

				// text converted to outlines is drawn with the text color
				if ( wasText && !isText )
				{
					Color textColor = style.TextProperties.Color;
					style.OutlineProperties.Color = textColor;
					style.OutlineProperties.DashStyle = LineDashStyle.Solid;
					style.OutlineProperties.JoinStyle = LineJoinStyle.Square;
					style.OutlineProperties.CompoundStyle = LineCompoundStyle.OneLine;
					style.FillProperties.Color = textColor;
					style.FillProperties.Type = FillType.Solid;
				}

				// Primitive and shape values are combined, for example 0.5 × 0.6 = 0.3, before
				// enclosing elements are folded in below.
				bool visible = sp.Visible & shape.Visible;
				float opacity = sp.Opacity * shape.Opacity;

				for ( IElementContainer c = shape.Container; c != null && c.Object is Element; c = ( c.Object as Element ).Container )
				{
					Element parent = c.Object as Element;

					if ( visible && !parent.Visible )
						visible = false;

					opacity *= parent.Opacity;
				}

				ShapePrimitive primitive = new ShapePrimitive( this, convertedGeometry, style, visible );
				primitive.Opacity = opacity;

				StringBuilder name = new StringBuilder( shape.Name );
				name.Insert( 0, prefix );

				// The primitive name is added only when the source shape holds more than one
				// primitive.
				if ( shape.Primitives.Count > 1 )
				{
					name.Append( "_" );
					name.Append( sp.Name );
				}

				string primitiveName = name.ToString( );

				if ( Primitives.Contains( primitiveName ) )
					Primitives.Add( primitive );
				else
					Primitives.Add( primitive, primitiveName );
			}
		}

		#endregion

		#region Decomposition support

        /// <summary>Verifies whether protections on the shape allow decomposition to take place.</summary>
		public virtual bool CanDecompose( )
		{
			if ( Locked )
				return false;

			if ( !CanRemove( ) )
				return false;

			// A shape made of a single path would give back the same geometry, so it cannot be
			// decomposed.
			if ( Primitives.Count == 1 && Primitives[ 0 ].Geometry is Path )
				return false;

			return true;
		}

        /// <summary>Decompose the shape into separate elements and places them to the same container as Shape is in, or deletes the shape if enough protections disallow the operation.</summary>
        /// <returns>Returns a collection of decomposed elements (if any).</returns>
		public SimpleElementCollection Decompose( )
		{
			return Decompose( false );
		}

        /// <summary>Decomposes the shape into separate elements and place them to the specified container.</summary>
        /// <returns>Returns a collection of decomposed elements (if any).</returns>
		public SimpleElementCollection Decompose( IElementContainer container )
		{
			return Decompose( container, false );
		}

        /// <summary>Decompose the shape into separate elements and places them to the same container as Shape is in, or deletes the shape if enough protections disallow the operation.</summary>
        /// <returns>Returns a collection of decomposed elements (if any).</returns>
		public SimpleElementCollection Decompose( bool deleteShape )
		{
			return Decompose( Container, deleteShape );
		}

        /// <summary>Decomposes the shape into separate elements and place them to the specified container.</summary>
        /// <returns>Returns a collection of decomposed elements (if any).</returns>
		public SimpleElementCollection Decompose( IElementContainer container, bool deleteShape )
		{
			if ( !CanDecompose( ) )
				throw new Exception( "Tried to decompose a shape object which is protected from decomposition" );

			if ( container == null )
				throw new ArgumentNullException( "container" );

			// All insertions are reported once at the end. Each return path below releases the
			// hold.
			container.Elements.DelayCollectionChangedEvent( true, true );

			// generate all geometry in the coordinate system of the container of the shape
			// so that the elements are created at a proper place right away
			SimpleElementCollection elements = new SimpleElementCollection( );
			for ( int i = 0; i < Primitives.Count; i++ )
			{
				// convert from the shape coordinate system to the container coordinate system
				IGeometryPrimitive clonedGeometry = (IGeometryPrimitive) Primitives[ i ].Geometry.Clone( );
				// The local geometry is moved to container coordinates and the shape transforms
				// are applied, so each new element lands where the primitive was drawn.
				clonedGeometry.Offset( ShapeRectangle.Location );
				IGeometryPrimitive transformedGeometry = GetTransformedGeometryPrimitive( clonedGeometry );

				if ( clonedGeometry is IDisposable && clonedGeometry != transformedGeometry )
					( clonedGeometry as IDisposable ).Dispose( );

				IGeometryPrimitive convertedGeometry = transformedGeometry;

				// convert geometry primitive if shape is in another container
				// hence we calculate its new coordinates
				if ( container != Container )
				{
					// For a different target container the geometry goes through world coordinates
					// into the target container's coordinates.
					convertedGeometry = CoordinateConverter.ContainerToWorld( this, transformedGeometry );

					if ( transformedGeometry is IDisposable && transformedGeometry != convertedGeometry )
						( transformedGeometry as IDisposable ).Dispose( );

					IGeometryPrimitive worldGeometry = convertedGeometry;
					convertedGeometry = container.WorldToContainer( worldGeometry );

					if ( worldGeometry is IDisposable && worldGeometry != convertedGeometry )
						( worldGeometry as IDisposable ).Dispose( );
				}

				Element element = convertedGeometry.ToElement( );

				ShapePrimitive sp = Primitives[ i ];
				if ( sp.Style != null )
					element.Style = (Style) sp.Style.Clone( );
				else
					element.Style = Style.CreateShare( );
				// Each new element owns a copied or shared style, so later style edits stay
				// independent of the shape.
				element.ownsStyle = true;

				element.Name = sp.Name;

				// A failure while setting visibility is ignored unless the element has no layers.
				try
				{
					element.Visible = sp.Visible;
				}
				catch
				{
					if (element.LayerCount == 0)
						throw;
				}
				element.Opacity = sp.Opacity;

				// now add it to the container the shape resides in
				ElementFunctionality.AddElementToContainer( container, element, i );

				elements.Add( element );
			}

			if ( deleteShape )
			{
				// When the shape is in the target container, it is removed before the held events
				// are released, so one notification covers both changes.
				if ( Container == container )
				{
					Container = null;
					container.Elements.DelayCollectionChangedEvent( false, true );
					return elements;
				}
				else
				{
					container.Elements.DelayCollectionChangedEvent( false, true );
					Container = null;
					return elements;
				}
			}

			container.Elements.DelayCollectionChangedEvent( false, true );
			return elements;
		}

		#endregion

		#region Rendering

		/// This method renders prepares the collection of geometry primitives.
		protected internal override IGeometryPrimitive[] GetGeometry( bool includeElementText )
		{
			string key = "ElementGeometry" + ( includeElementText ? "_WithText" : string.Empty );

			// The cached array is returned as a copy, so callers cannot reorder the cached
			// entries. The geometry objects inside are shared.
			if ( Cache.Contains( key ) )
				return ( Cache[ key ] as IGeometryPrimitive[] ).Clone( ) as IGeometryPrimitive[];

			IGeometryPrimitive[] baseGeometry = base.GetGeometry( false );

			// Without element text, the base geometry is returned unchanged and nothing is cached
			// under this key.
			if ( !includeElementText || Text.Length == 0 )
				return baseGeometry;

			// The base pieces are cloned before they are stored in the cache alongside the text
			// pieces.
			for ( int i = 0; i < baseGeometry.Length; i++ )
			{
				IGeometryPrimitive g = baseGeometry[ i ];
				baseGeometry[ i ] = g.Clone( ) as IGeometryPrimitive;
			}

			ArrayList allGeometry = new ArrayList( baseGeometry );

			using ( ElementParagraphText pt = new ElementParagraphText( Text, shapeRect ) )
			{
				pt.ProxyOwner = this;

				pt.Style = this.Style;

				IGeometryPrimitive[] textGeometry = pt.GetGeometry( true );
				for ( int i = 0; i < textGeometry.Length; i++ )
				{
					IGeometryPrimitive g = textGeometry[ i ];
					if ( g is IDisposable )
						textGeometry[ i ] = g.Clone( ) as IGeometryPrimitive;
				}
				// The text geometry goes at the front of the array, ahead of the primitives.
				allGeometry.InsertRange( 0, textGeometry );
			}

			IGeometryPrimitive[] combinedGeometry = new IGeometryPrimitive[ allGeometry.Count ];
			if ( allGeometry.Count > 0 )
				allGeometry.CopyTo( combinedGeometry, 0 );
			Cache.Add( key, combinedGeometry, false );

			return combinedGeometry.Clone( ) as IGeometryPrimitive[];
		}

		/// This method handles the get render area event.
		public override Rectangle2D GetRenderArea( Type elementPointType, bool selected )
		{
			// The render area without selection decorations is cached once. Later calls, and calls
			// that ask for a point type, go to the base implementation.
			string key = "RenderArea_None";
			if ( !Cache.Contains( key ) )
			{
				Rectangle2D result = Rectangle2D.Empty;

				using ( ElementRectangle tempRect = new ElementRectangle( ShapeRectangle ) )
				{
					tempRect.ProxyOwner = this;

					tempRect.Style = this.Style;
					result = tempRect.GetRenderArea( );
				}

				foreach ( ShapePrimitive primitive in Primitives )
				{
					if ( !primitive.UsesOwnerStyle )
					{
						Style style = primitive.Style;

						// Primitives with their own style widen the area only when join, rounding
						// or a heavier outline weight can draw past what the owner style gives.
						if ( style.OutlineProperties.JoinStyle != this.Style.OutlineProperties.JoinStyle ||
							style.OutlineProperties.Rounding != this.Style.OutlineProperties.Rounding ||
							style.OutlineProperties.Weight.Weight > this.Style.OutlineProperties.Weight.Weight )
						{
							Rectangle2D rect = primitive.Geometry.Bounds;
							// Primitive bounds are local, so they are moved by the shape location
							// before being measured.
							rect.Offset( ShapeRectangle.Location );

							using ( ElementRectangle tempRect = new ElementRectangle( rect ) )
							{
								tempRect.ProxyOwner = this;

								tempRect.Style = style;
								result.Union( tempRect.GetRenderArea( ) );
							}
						}
						else if ( primitive.Geometry is TextBlock && !primitive.Style.TextProperties.Margins.IsEmpty )
						{
							using ( ElementParagraphText tempRect = new ElementParagraphText( primitive.Geometry.Clone( ) as ParagraphText ) )
							{
								tempRect.ProxyOwner = this;

								tempRect.Style = style;
								result.Union( tempRect.GetRenderArea( ) );
							}
						}
					}
				}
				Cache.Add( "RenderArea_None", result, true );

				if ( elementPointType == null )
					return result;
			}

			return base.GetRenderArea( elementPointType, selected );
		}

		/// This method handles the drawing event of the element.
		protected internal override void DrawShape( IRenderEngine engine )
		{
			int primitivesCount = Primitives.Count;
			if ( primitivesCount == 0 )
				return;

			IRenderGraphics gfx = engine.Graphics;

			//set offset according to newframerect
			Point2D offsetPoint = GetTransformedVector( ShapeRectangle.Location );

			// The frame origin is transformed by each enclosing container in turn, from the
			// nearest outward.
			for ( ElementContainer ae = Container as ElementContainer; ae != null; ae = ae.Container as ElementContainer )
			{
				offsetPoint = ae.GetTransformedVector( offsetPoint );
			}

			// Rendering works in scaled page units, so the offset is scaled too when the page
			// scale is not 1.
			if ( Page != null && Page.PageSize.Scale.Value != 1.0 )
				offsetPoint = Page.PageSize.Scale.OriginalToScaled( offsetPoint );

			PointF offsetPointF = offsetPoint.ToPointF( gfx.UnitType );

			PointF oldOrig = gfx.Origin;
			// The origin is moved rather than offsetting each geometry, so the local primitive
			// coordinates draw in place. The old origin is restored at the end.
			gfx.Origin = new PointF( oldOrig.X - offsetPointF.X, oldOrig.Y - offsetPointF.Y );

			// Drawing runs from the last primitive to the first, so primitive 0 is drawn on top.
			// Hit testing checks index 0 first, so it matches what the user sees.
			for ( int i = primitivesCount - 1; i >= 0; i-- )
			{
				ShapePrimitive primitive = Primitives[ i ];

				if ( primitive.Visible )
				{
					IGeometryPrimitive gp = primitive.Geometry;

					IRenderGraphicsState savedState = null;
					float oldOpacity = gfx.Opacity;

					if ( primitive.Style != null )
					{
						savedState = gfx.SaveState( );				// save previous style state
						gfx.SetStyle( primitive.Style );			// assign new style state
					}

					if ( primitive.Opacity != 1 )
					{
						gfx.Opacity *= primitive.Opacity;
					}


					// Text is never filled as a shape. Only two-dimensional and closed
					// one-dimensional geometry gets a fill before its outline.
					if ( !( gp is TextBlock ) )
					{
						if ( gp is IGeometry2DPrimitive || ( gp is IGeometry1DPrimitive && ( (IGeometry1DPrimitive) gp ).Closed ) )
							Rendering.FillGeometryPrimitive( engine, gp );
					}

					Rendering.DrawGeometryPrimitive( engine, gp );

					// When a state was saved, restoring it brings back the previous style.
					// Otherwise the opacity is reset explicitly.
					if ( savedState != null )
					{
						gfx.RestoreState( savedState );				// retrieve previous style state
						if ( savedState is IDisposable )
							( savedState as IDisposable ).Dispose( );
					}
					else
					{
						gfx.Opacity = oldOpacity;
					}
				}
			}

			gfx.Origin = oldOrig;
		}

		#endregion

		#region Interface

		protected virtual void OnPrimitivesCollectionChanged( object sender, CollectionChangeEventArgs e )
		{
            if (!Deserializing  && !combiningElements)
            {
				// Only adds, removes and a refresh without a specific element change the geometry.
				// Other refresh events leave the caches alone.
				if (e.Action == CollectionChangeAction.Add || e.Action == CollectionChangeAction.Remove || (e.Action == CollectionChangeAction.Refresh && e.Element == null))
				{
					Cache.Remove( "Bounds", false );
					Cache.Remove( "ElementGeometry", true );
					Cache.Remove( "RenderArea", true );
					Cache.Remove( "HitTestArea", true );

					RaiseRenderAreaChangedEvent();
				}
			}

			// The property change is raised in every case, also while loading or combining.
			RaisePropertyChangedEvent( "Primitives" );
		}

		protected virtual void OnPrimitivesCollectionChanging( object sender, CollectionChangeEventArgs e )
		{
			// The changing event comes before anything else, so recorders see the collection as it
			// was before the change.
			RaisePropertyChangingEvent( "Primitives" );

            if ( !Deserializing  && !combiningElements)
            {
                if ( e.Action == CollectionChangeAction.Add || e.Action == CollectionChangeAction.Remove || ( e.Action == CollectionChangeAction.Refresh && e.Element == null ) )
                {
                    RaiseRenderAreaChangingEvent();
                }
            }
		}

		#endregion

		#region Hit testing

		/// <summary>Implements the mechanism for the element's hit test area cache.</summary>
		protected override GraphicsPath CalculateHitTestArea( MeasurementUnitType unitType, IMeasurementUnit penWidth, bool flatten )
		{
			if ( UseFrameAsHitTestArea )
			{
				using ( ElementRectangle rect = new ElementRectangle( FrameRectangle ) )
				{
					rect.ProxyOwner = this;

					// The temporary rectangle takes this element's data, so its hit area uses the
					// same outline settings as the shape.
					CopyInternalData(this, rect);

					// The path is cloned because the temporary rectangle and its cache are
					// disposed when the using block ends.
					return rect.GetHitTestArea( unitType, penWidth, flatten ).Clone( ) as GraphicsPath;
				}
			}

			return base.CalculateHitTestArea( unitType, penWidth, flatten );
		}

		#endregion

		#region Recording actions

		/// <summary>Gets or sets a shape rectangle which is used to calculate and render the shape.</summary>
		[Recordable( true )]
		[RecordingCollapsible( true )]
		protected virtual Rectangle2D ShapeRectangle
		{
			get
			{
				return shapeRect;
			}

			set
			{
				// Events are raised only for a real change, with changing events before the
				// assignment and changed events after it.
				if ( shapeRect != value )
				{
					RaisePropertyChangingEvent( "ShapeRectangle" );

					RaiseSizePositionChangingEvent();

					shapeRect = value;

					RaiseSizePositionChangedEvent();

					RaisePropertyChangedEvent( "ShapeRectangle" );
				}
			}
		}

		#endregion

		#region Locking

		bool locked;

        /// <summary>Gets or sets the flag that specifies whether the shape is in a locked state. When a shape is locked then all contained primitives  are prevented from being removed and new primitives are not allowed to be added. Also locked shape is prevented from being decomposed.</summary>
		[Category( "Behavior" )]
		[Recordable( true )]
		[Description( "Flag that specifies whether the shape is in a locked state. When a shape is locked then all contained primitives " +
			"are prevented from being removed and new primitives are not allowed to be added. Also locked shape is prevented from being decomposed." )]
		public virtual bool Locked
		{
			get
			{
				return locked;
			}
			set
			{
				if ( locked != value )
				{
					RaisePropertyChangingEvent( "Locked" );
					locked = value;
					RaisePropertyChangedEvent( "Locked" );
				}
			}
		}

		#endregion

		#region Property hooking and Recording

        /// <summary>Gets or sets a collection of element geometry primitives and corresponding styles to be used to render the element.</summary>
		[InvalidateOnChanged( true )]
		[Hookable( true )]
		[Description( "The collection of shape primitives contained within this element." )]
		[Category( "Data" )]
		[MergableProperty( false )]
		[InvalidateOnChanging( true )]
		public ShapePrimitiveCollection Primitives
		{
			get
			{
				// The lazy text refresh runs on the first access after an add to a diagram or a
				// page scale change, and never on a disposed or disposing shape.
				if ( needUpdateTextPrimitives && !Disposed && !Disposing )
				{
					needUpdateTextPrimitives = false;
					UpdateContainedTextPrimitives( );
				}
				return primitives;
			}
		}

		bool needUpdateTextPrimitives;

		bool changingStyle = false;

        /// <summary>This method handles the OnStyleChanged event for the Style property simulation.</summary>
		protected override void OnStyleChanged( object sender, StylePropertyValueChangedEventArgs e )
		{
			if ( !Deserializing  )
			{
                // A local value set on the owner style is pushed down to every primitive that has
                // its own style.
                if ( e.Source is IBasicTypeStyleProperty && ( e.Source as IBasicTypeStyleProperty).IsLocal )
                {
                    if ( BaseStyleProperty.IsDescendantStyleProperty( this.Style, e.Source ) )
                    {
                        object val = ( e.Source as IBasicTypeStyleProperty).Current;

                        // build the tree of branches to the target property all along the tree
                        // so that we can set the same value to all properties with the same name
                        // as the target property
                        ArrayList propertyNames = new ArrayList( );
                        // The names of the changed property and its ancestors are collected from
                        // the changed property upward, without the root style. For
                        // Style.OutlineProperties.Color the list is ["Color",
                        // "OutlineProperties"], and it is read backwards below.
                        for ( BaseStyleProperty t = e.Source; t.Parent != null; t = t.Parent )
                            propertyNames.Add(  t.Name );

                        foreach ( ShapePrimitive sp in Primitives )
                        {
                            if ( sp.Style != null )
                            {
                                BaseStyleProperty styleProperty = sp.Style;
                                for ( int i = propertyNames.Count - 1; i >= 0; i-- )
                                {
                                    string propName = (string) propertyNames[ i ];
                                    PropertyInfo pi = styleProperty.GetType().GetProperty(propName);

                                    // Every primitive style must expose the same property path. A
                                    // missing name stops the update with an exception.
                                    if ( pi == null )
                                        throw new Exception( "Failed to find style property " + propName );

                                    if ( i > 0 )
                                        styleProperty = (BaseStyleProperty) pi.GetValue( styleProperty, null );
                                    else
                                        pi.SetValue( styleProperty, val, null );
                                }
                            }
                        }
                    }
                }

                if ( e.Source.Parent is TextProperties )
				{
                    // A color change does not affect font or layout, so it skips the text refresh.
                    if ( !( e.Source is IBasicTypeStyleProperty ) || !(( e.Source as IBasicTypeStyleProperty ).Current is Color ))
                        UpdateContainedTextPrimitives();
				}
			}

			base.OnStyleChanged( sender, e );

			// turn off flag in any case
			changingStyle = false; 
		}

        /// <summary>This method handles the OnStyleChanging event for the Style property simulation.</summary>
		protected override void OnStyleChanging( object sender, StylePropertyValueChangedEventArgs e )
		{
			// turn on flag in any case so that primitives know about additionaly external changes
			changingStyle = true; 

			base.OnStyleChanging( sender, e );
		}

		Hashtable savedGeometryForScaling;

        [Hookable( false ), Recordable( true )]
		protected Hashtable SavedGeometryForScaling
		{
			get
			{
				return savedGeometryForScaling;
			}

			set
			{
				if ( savedGeometryForScaling != value )
				{
					RaisePropertyChangingEvent( "SavedGeometryForScaling" );

					// Replaced disposable snapshot geometry is queued for disposal, not disposed
					// at once.
					if ( savedGeometryForScaling != null )
					{
						foreach ( IGeometryPrimitive g in savedGeometryForScaling.Values )
						{
							if ( g is IDisposable )
								DisposableObjects.AddDisposableObject( ProxyOwner == null ? Root : (BaseObject) this, (IDisposable) g, false );
						}
					}

					savedGeometryForScaling = value;

					RaisePropertyChangedEvent( "SavedGeometryForScaling" );
				}
			}
		}

		bool combiningElements;
		[Browsable( false ), Recordable( true )]
		private bool CombiningElements
		{
			get
			{
				return combiningElements;
			}
			set
			{
				if ( combiningElements != value )
				{
					// On leaving combine mode the caches are cleared and held events released
					// before the flag flips. On entering, events are held only after the flag is
					// set.
					if ( !value )
					{
						Cache.Remove( "Bounds", false );
						Cache.Remove( "ElementGeometry", true );
						Cache.Remove( "RenderArea", true );
						Cache.Remove( "HitTestArea", true );

						// Combining changes the primitive set, so any scaling snapshot is no
						// longer valid.
						SavedGeometryForScaling = null;
						Primitives.DelayCollectionChangedEvent( false, true );
					}

					RaisePropertyChangingEvent( "CombiningElements" );

					combiningElements = value;

					RaisePropertyChangedEvent( "CombiningElements" );

					if ( value )
						Primitives.DelayCollectionChangedEvent( true, true );
				}
			}
		}

        /// <summary>Gets the frame rectangle of the element which is the shape rectangle.</summary>
		[Browsable( false ), Recordable( false )]
		protected internal override Rectangle2D FrameRectangle
		{
			get
			{
				return ShapeRectangle;
			}
		}

        /// <summary>Gets the shape type for the element.</summary>
		[Browsable( false ), Recordable( false )]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.TwoDimensional;
			}
		}

        /// <summary>Gets the read-only set of flags that define built-in capabilities of this element.</summary>
		[Description( "The read-only set of flags that define built-in capabilities of this element." )]
		[Category( "Behavior" )]
		[Recordable( false ), ReadOnly( true )]
		public override ElementCapabilities Capabilities
		{
			get
			{
				return ElementCapabilities.CanDoAll;
			}
		}

		public override MeasurementUnitType UnitType
		{
			get
			{
				return base.UnitType;
			}
			set
			{
				RaisePropertyChangingEvent( "UnitType" );

				base.UnitType = value;
				// The shape rectangle and every primitive geometry are switched to the new unit.
				// Primitive events are held, and released without a notification.
				shapeRect.SetUnitType( value );

				Primitives.DelayCollectionChangedEvent( true, false );

				foreach ( ShapePrimitive primitive in Primitives )
				{
					// Value-type geometry is a copy, so the changed value has to be assigned back.
					if ( primitive.Geometry.GetType( ).IsValueType )
					{
						IGeometryPrimitive g = primitive.Geometry;
						g.SetUnitType( value );
						primitive.Geometry = g;
					}
					else
						primitive.Geometry.SetUnitType( value );
				}
				Primitives.DelayCollectionChangedEvent( false, false );

				RaisePropertyChangedEvent( "UnitType" );
			}
		}

        /// <summary>Gets or sets the flag that specifies whether the shape should use the frame rectangle as a hit test area on mouse events. If the frame rectangle and the actual shape geometry are the same then there is no real effect to rely on the frame for a hit test that is why the default value is for this property. If, however, the frame for an element differs from the actual geometry then using this property for value true will make the element to process mouse actions over the whole frame rectangle rather than use the shape area and the geometry behavior.</summary>
		[Hookable( false )]
		[Recordable( false )]
		[Browsable( false )]
		public bool UseFrameAsHitTestArea
		{
			get
			{
				// Computed lazily from the primitive bounds and then kept until set explicitly.
				if ( useFrameAsHitTestArea == -1 )
					useFrameAsHitTestArea = CheckPrimitivesBounds( ) ? 1 : 0;

				return useFrameAsHitTestArea == 1;
			}

			set
			{
				if ( useFrameAsHitTestArea != ( value ? 1 : 0 ) )
				{
					RaisePropertyChangingEvent( "UseFrameAsHitTestArea" );

					// The hit-test cache depends on this flag, so it is dropped before the value
					// changes.
					this.Cache.Remove( "HitTestArea", true );

					useFrameAsHitTestArea = value ? 1 : 0;

					RaisePropertyChangedEvent( "UseFrameAsHitTestArea" );
				}
			}
		}

		public override Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				bool isSizeChanged = false;

				if ( Size != value )
				{
					// While a snapshot exists, a size with an empty width or height brings back
					// the geometry that was saved before scaling.
					if ( SavedGeometryForScaling != null )
					{
						if ( value.Width.IsEmpty || value.Height.IsEmpty )
						{
							Rectangle2D rect = (Rectangle2D) SavedGeometryForScaling[ this ];
							ShapeRectangle = Rectangle2D.FromCenter( ShapeRectangle.Center, rect.Size );
							foreach ( ShapePrimitive sp in Primitives )
							{
								IGeometryPrimitive geom = sp.Geometry;
								// Value-type geometry is replaced by the saved value. Reference
								// geometry copies it in place so the primitive keeps its instance.
								if ( geom.GetType( ).IsValueType )
									sp.Geometry = (IGeometryPrimitive) SavedGeometryForScaling[ sp ];
								else
									geom.CopyFrom( (IGeometryPrimitive) SavedGeometryForScaling[ sp ] );
							}
						}
					}

					// Only a size with both width and height set counts as a real resize, and only
					// that drops the snapshot after the base class applies the size.
					if ( !value.Width.IsEmpty && !value.Height.IsEmpty )
						isSizeChanged = true;
				}

				base.Size = value;

				if ( isSizeChanged )
					SavedGeometryForScaling = null;
			}
		}

        /// <summary>Scales the element by the given factors relative to the specified point.</summary>
		public override bool Scale( float scaleX, float scaleY, Point2D point )
		{
			// An empty shape or a factor of 1 on both axes reports success without changing
			// anything.
			if ( Primitives.Count == 0 )
				return true;

			if ( scaleX == 1 && scaleY == 1 )
				return true;

			if ( !CanScale( scaleX, scaleY, point ) )
				return false;			

			// The first scaling of a shape with a non-empty width and height saves the frame and
			// clones of all geometry. Later scalings keep that original snapshot.
			if ( SavedGeometryForScaling == null )
			{
				MeasurementUnit width = Width;

				if ( !width.IsEmpty )
				{
					MeasurementUnit height = Height;
					if ( !height.IsEmpty )
					{
						Hashtable savedGeometry = new Hashtable( );

						savedGeometry[ this ] = ShapeRectangle;

						foreach ( ShapePrimitive sp in Primitives )
						{
							savedGeometry[ sp ] = sp.Geometry.Clone( ) as IGeometryPrimitive;
						}

						SavedGeometryForScaling = savedGeometry;
					}
				}
			}

			// The pivot is mapped into untransformed coordinates, because the frame is stored that
			// way.
			point = GetInvertedPoint( point );

			Rectangle2D r = ShapeRectangle;
			r.Scale( scaleX, scaleY, point );
			ShapeRectangle = r;

			Primitives.DelayCollectionChangedEvent( true, true );

			try
			{
				// Primitives scale without a pivot, since their coordinates are local to the shape
				// rectangle that was just scaled. For example, scaling by 2 doubles both the frame
				// and every local coordinate.
				for ( int i = 0; i < Primitives.Count; i++ )
					Primitives[ i ].Scale( scaleX, scaleY );
			}
			finally
			{
				Primitives.DelayCollectionChangedEvent( false, true );
			}

			return true;
		}

		#endregion
	}
}
