/*
 * Wraps a Polygon geometry as a drawable, editable two-dimensional element and keeps one
 * PolygonControlPoint per polygon vertex. It listens to the polygon's CollectionChanging and
 * CollectionChanged events to add, remove or rebuild control points and to raise the element's
 * change events. The right-click menu hit-tests a vertex or side, stores it in the contextMenu
 * fields, and the menu-item handlers later pass it to PrimitiveElementFunctionality. The polygon
 * itself can be replaced, serialized, converted to an open ElementLines figure or disposed; every
 * path that swaps it unhooks the old events and hooks the new ones.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Polygon.
	/// </summary>
	[Description("Polygon")]
	
	
	public class ElementPolygon : PolyPrimitiveElement, ITraversableHierarchicalObject, ICloneable
	{
		/// <summary>
		/// Context-menu state is captured when the menu is built and read later by the click
		/// handlers. The side index is -1 and the break point is Point2D.Empty when no side has
		/// been hit.
		/// </summary>
		private Point2D contextMenuBreakPointLocation;
		private PolygonControlPoint contextMenuControlPoint;
		private int contextMenuSideIndex;
		
		/// <summary>
		/// Holds the vertex count taken just before a bulk Refresh, so the Changed handler can skip
		/// a rebuild when the count did not change.
		/// </summary>
		private int pointsCountBeforeRefresh;
		
		private Polygon polygon;


		public ElementPolygon()
			: base()
		{
			this.contextMenuSideIndex = -1;
			this.contextMenuBreakPointLocation = Point2D.Empty;
			polygon = new Polygon();
			
			this.HookInternalGeometryEvents();
			
		}

		/// <summary>
		/// Builds control points for an existing polygon before hooking its events, so the initial
		/// vertices are not added a second time by the Add handler.
		/// </summary>
		public ElementPolygon( Polygon polygon )
		{
			this.contextMenuSideIndex = -1;
			this.contextMenuBreakPointLocation = Point2D.Empty;
			
			this.polygon = polygon;
			this.UpdatePolygonControlPoints();
			this.HookInternalGeometryEvents();
			
		}

		/// <summary>
		/// Leaves the polygon unset; DeserializeData assigns it, builds the control points and
		/// hooks its events.
		/// </summary>
		[Description("Constructor.")]
		protected ElementPolygon( StructuredDeserializationArchive archive )
			: base( archive )
		{
			this.contextMenuSideIndex = -1;
			this.contextMenuBreakPointLocation = Point2D.Empty;
		}


		#region Properties

		[Browsable( false )]
		public override string FriendlyTypeName
		{
			// Returns "Polygon" unless the base class reports a name other than the runtime type
			// name, in which case that name is kept.
			get
			{
				string name = "Polygon";
				string baseName = base.FriendlyTypeName;
				if ( baseName != this.GetType().Name )
				{
					name = baseName;
				}
				return name;
			}
		}

		[Recordable( true )]
		[Hookable( true )]
		[Description("Geometry polygon.")]
		[MergableProperty( false )]
		[Category("Size and location")]
		[RecordingCollapsible( true )]
		protected internal Polygon InternalPolygon
		{
			get { return polygon; }
			// The order matters: changing events are raised, the old polygon is unhooked, the new
			// one is stored, control points are rebound, the new polygon is hooked, and the old
			// one goes to the disposable-objects registry under the root, or under this element
			// when ProxyOwner is set. SavedGeometryForScaling is cleared before the changed events
			// are raised. Assigning the same instance does nothing; null throws.
			set
			{
				if ( polygon != value )
				{
					if ( value == null )
					{
						throw new ArgumentNullException( "value" );
					}

					RaisePropertyChangingEvent( "InternalGeometry" );
					RaisePropertyChangingEvent( "InternalPolygon" );
					RaiseSizePositionChangingEvent();

					this.UnhookInternalGeometryEvents();
					Polygon oldPolygon = polygon;
					polygon = value;
					this.UpdatePolygonControlPoints();
					this.HookInternalGeometryEvents();

					if ( oldPolygon != null )
					{
						DisposableObjects.AddDisposableObject( this.ProxyOwner == null? this.Root : (Element)this, oldPolygon, false );
					}
					this.SavedGeometryForScaling = null;

					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent( "InternalPolygon" );
					RaisePropertyChangedEvent( "InternalGeometry" );
				}
			}
		}

		[Recordable( false )]
		[Hookable( false )]
		[Browsable( false )]
		protected internal override IGeometryPrimitive InternalGeometry
		{
			get { return InternalPolygon; }
			// A geometry that is not a Polygon becomes null here, so the InternalPolygon setter
			// throws ArgumentNullException.
			set { InternalPolygon = value as Polygon; }
		}

		[Browsable( false )]
		public override ElementShapeType ShapeType
		{
			get
			{
				return ElementShapeType.TwoDimensional;
			}
		}

		#endregion


		#region methods

		public override bool CanConvertToClosedFigure()
		{
			return false;
		}

		public override bool CanConvertToOpenFigure()
		{
			return this.CanBeConverted();
		}

		/// <summary>
		/// New items are inserted from index 0, ahead of anything the base class added. A separator
		/// then follows them only if the menu already had items and at least one item was inserted
		/// here.
		/// </summary>
		public override void CompleteContextMenu( IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu )
		{
			base.CompleteContextMenu( activeObjects, context, interactiveLogicalLocation, menu );
			if ( context == ContextMenuContext.ActiveElement )
			{
				bool existingOptions = menu.MenuItems.Count > 0;
				int menuItemIndex = 0;

				// If unique control point is selected, then add menu items to remove it.
				if ( ContextMenuObjects.Count == 1 )
				{
					Point2D unscaledPoint = CoordinateConverter.WorldToPage( this, interactiveLogicalLocation );
					PolygonControlPoint controlPoint = this.HitTestElementPoint( typeof ( PolygonControlPoint ), unscaledPoint, true ) as PolygonControlPoint;

					if ( controlPoint != null )
					{
						// A vertex may be deleted from a polygon of four or more points only when
						// it can be converted, and always from one of five or more. For example, a
						// 4-point polygon shows "Delete point" only if CanBeConverted is true.
						if ( ( this.CanBeConverted() && this.InternalPolygon.Count > 3 ) ||
							this.InternalPolygon.Count > 4 )
						{
							this.contextMenuControlPoint = controlPoint;

							MenuItem deletePointItem = new MenuItem( "Delete point", new EventHandler( OnContextMenuDeleteControlPointItemClicked ) );
							menu.MenuItems.Add( menuItemIndex, deletePointItem );
							menuItemIndex++;
						}
					}
					else
					{
						// Hit test side.		
						Point2D containerPoint = CoordinateConverter.WorldToContainer( this, interactiveLogicalLocation );
						// Snaps the click onto the outline, then inverts the element transform.
						// The untransformed point is kept for "Add point", and it is transformed
						// back to page space only for the side hit test.
						this.ConvertToClosestLocationOnGeometryOutline( ref containerPoint, this.GetDefaultHitTestPadSize() );
						containerPoint = GetInvertedPoint( containerPoint );
						unscaledPoint = CoordinateConverter.ContainerToPage( this, GetTransformedPoint( containerPoint ) );

						int index = HitTestSection( unscaledPoint, this.GetDefaultHitTestPadSize() );

						if ( index != -1 )
						{
							this.contextMenuSideIndex = index;
							this.contextMenuBreakPointLocation = containerPoint;

							MenuItem addBreakPointItem = new MenuItem( "Add point", new EventHandler( OnContextMenuAddBreakPointItemClicked ) );
							menu.MenuItems.Add( menuItemIndex, addBreakPointItem );
							menuItemIndex++;

							if ( this.CanBeConverted() )
							{
								addBreakPointItem = new MenuItem( "Delete side", new EventHandler( OnContextMenuDeleteSideItemClicked ) );
								menu.MenuItems.Add( menuItemIndex, addBreakPointItem );
								menuItemIndex++;

								menu.MenuItems.Add( menuItemIndex, new MenuItem( "-" ) );
								menuItemIndex++;

								addBreakPointItem = new MenuItem( "Side to cardinal curve", new EventHandler( OnContextMenuSideToCardinalCurveItemClicked ) );
								menu.MenuItems.Add( menuItemIndex, addBreakPointItem );
								menuItemIndex++;

								addBreakPointItem = new MenuItem( "Side to Bezier curve", new EventHandler( OnContextMenuSideToBezierCurveItemClicked ) );
								menu.MenuItems.Add( menuItemIndex, addBreakPointItem );
								menuItemIndex++;

								addBreakPointItem = new MenuItem( "Side to arc", new EventHandler( OnContextMenuSideToArcItemClicked ) );
								menu.MenuItems.Add( menuItemIndex, addBreakPointItem );
								menuItemIndex++;
							}
						}
					}
				}

				if ( existingOptions && menuItemIndex > 0 )
				{
					menu.MenuItems.Add( menuItemIndex, new MenuItem( "-" ) );
				}
			}
		}

		public override Element ConvertToClosedFigure()
		{
			throw new NotSupportedException( "Conversion to closed figure is not supported - element already represents closed figure" );
		}

		/// <summary>
		/// ShowInSelectedState of the new ElementLines is saved and restored around
		/// CopyInternalData, so the copy keeps its own value instead of taking this element's.
		/// </summary>
		public override Element ConvertToOpenFigure()
		{
			Element result = new ElementLines( this.InternalPolygon.ToLines() );
			ShowElementAttributes showElementAttributesInSelectedState = result.Behavior.ShowInSelectedState;

			Element.CopyInternalData( this, result );

			result.Behavior.ShowInSelectedState = showElementAttributesInSelectedState;

			return result;
		}

		[Description("Deserializes the data part for the element.")]
		protected override void DeserializeData( StructuredDeserializationArchive archive )
		{
			base.DeserializeData( archive );
			// The version is read before the polygon, matching the write order in SerializeData.
			archive.ReadVersion( 1, 0, 0, 0 );

			this.polygon = archive.ReadObject() as Polygon;
			this.UpdatePolygonControlPoints();
			this.HookInternalGeometryEvents();
		}

		protected internal override void DrawShape( IRenderEngine engine )
		{
			Rendering.FillGeometryPrimitive( engine, this.InternalPolygon );
			Rendering.DrawGeometryPrimitive( engine, this.InternalPolygon );
		}

		protected override void ExecuteDispose()
		{
			// Events are unhooked before the polygon is disposed and cleared, so this element gets
			// no further notifications from it.
			this.UnhookInternalGeometryEvents();

			// Dispose of object within element.
			if ( this.polygon != null )
			{
				this.polygon.Dispose();
				this.polygon = null;
			}

			this.contextMenuControlPoint = null;

			// Execute base class dispose.
			base.ExecuteDispose();
		}

		public int HitTestSection( Point2D point )
		{
			return HitTestSection( point, MeasurementUnit.Empty );
		}

		/// <summary>
		/// Returns -1 if the polygon is empty or the whole element misses the point. Otherwise it
		/// tests sides 0 to Count-1, each side transformed like the element, and returns the first
		/// side hit. Where sides meet at a shared vertex, the lower index wins.
		/// </summary>
		public virtual int HitTestSection( Point2D point, IMeasurementUnit padWidth )
		{
			if ( !this.InternalPolygon.IsEmpty )
			{
				if ( !HitTest( point, padWidth ) )
				{
					return -1;
				}
				for ( int i = 0; i < this.InternalPolygon.Count; i++ )
				{
					Line side = this.InternalPolygon.GetSide( i );
					IGeometryPrimitive transformedSide = GetTransformedGeometryPrimitive( side );
					if ( HitTestGeometryPrimitive( transformedSide, point, padWidth ) )
					{
						return i;
					}
				}
			}
			return -1;
		}

		private void HookInternalGeometryEvents()
		{
			if ( this.polygon != null )
			{
				this.polygon.CollectionChanging += new CollectionChangeEventHandler( this.OnInternalGeometryCollectionChanging );
				this.polygon.CollectionChanged += new CollectionChangeEventHandler( this.OnInternalGeometryCollectionChanged );
			}
		}

		/// <summary>
		/// Pads a polygon of one or two points to three by repeating its last point, so [A] becomes
		/// [A, A, A] and [A, B] becomes [A, B, B]. Each Add fires the collection events, which
		/// append the matching control points.
		/// </summary>
		protected override void InitializeCoordinates()
		{
			switch ( this.InternalPolygon.Count )
			{
				case 0:
					break;
				case 1:
					this.InternalPolygon.Add( this.InternalPolygon[0] );
					this.InternalPolygon.Add( this.InternalPolygon[0] );
					break;
				case 2:
					this.InternalPolygon.Add( this.InternalPolygon[1] );
					break;
				default:
					break;
			}
		}

		[Description("Handles the MenuItem Click event for the context menu Add control point item.")]
		private void OnContextMenuAddBreakPointItemClicked( object sender, EventArgs e )
		{
			// Splits the stored side at the untransformed location captured when the menu was
			// built.
			PrimitiveElementFunctionality.BreakSide( this, this.contextMenuSideIndex, this.contextMenuBreakPointLocation, true );
		}

		[Description("Handles the MenuItem Click event for the context menu Delete control point item.")]
		private void OnContextMenuDeleteControlPointItemClicked( object sender, EventArgs e )
		{
			// Uses the vertex index of the control point captured when the menu was built.
			PrimitiveElementFunctionality.DeletePoint( this, this.contextMenuControlPoint.PolygonPointIndex, true );
		}

		[Description("Handles the MenuItem Click event for the context menu Delete side item.")]
		private void OnContextMenuDeleteSideItemClicked( object sender, EventArgs e )
		{
			PrimitiveElementFunctionality.DeleteSide( this, this.contextMenuSideIndex, true );
		}

		[Description("Handles the MenuItem Click event for the context menu 'Side to arc' item.")]
		private void OnContextMenuSideToArcItemClicked( object sender, EventArgs e )
		{
			PrimitiveElementFunctionality.ConvertToCircularArc( this, this.contextMenuSideIndex, true );
		}

		[Description("Handles the MenuItem Click event for the context menu 'Side to Bezier curve' item.")]
		private void OnContextMenuSideToBezierCurveItemClicked( object sender, EventArgs e )
		{
			PrimitiveElementFunctionality.ConvertToBezierCurve( this, this.contextMenuSideIndex, true );
		}

		[Description("Handles the MenuItem Click event for the context menu 'Side to cardinal curve' item.")]
		private void OnContextMenuSideToCardinalCurveItemClicked( object sender, EventArgs e )
		{
			PrimitiveElementFunctionality.ConvertToCardinalCurve( this, this.contextMenuSideIndex, true );
		}

		/// <summary>
		/// While deserializing, control points are left alone and only the change events are
		/// raised. An Add is assumed to append, so the new control point gets index Count-1. A
		/// Remove drops the control point whose index equals the new Count, which is the highest
		/// index. Other control points are indexed, so after a removal they refer to whatever
		/// vertex now sits at their index. Any other action throws NotSupportedException.
		/// </summary>
		protected virtual void OnInternalGeometryCollectionChanged( object sender, CollectionChangeEventArgs e )
		{
			if ( !this.Deserializing )
			{
				switch ( e.Action )
				{
					case CollectionChangeAction.Add:
						this.ControlPoints.Add( new PolygonControlPoint( this.InternalPolygon, this.InternalPolygon.Count - 1 ) );
						break;

					case CollectionChangeAction.Remove:
						for ( int i = this.ControlPoints.Count - 1; i >= 0; i-- )
						{
							if ( this.ControlPoints[i] is PolygonControlPoint )
							{
								PolygonControlPoint pcp = (PolygonControlPoint)this.ControlPoints[i];
								if ( pcp.PolygonPointIndex == this.InternalPolygon.Count )
								{
									this.ControlPoints.Remove( pcp );
									break;
								}
							}
						}
						break;

					case CollectionChangeAction.Refresh:
						// Only a Refresh with no element, whose count differs from the one saved
						// in the Changing handler, triggers a full rebuild. For example, 5 points
						// before and 4 after causes a rebuild, while 5 and 5 does not.
						if ( e.Element == null && this.pointsCountBeforeRefresh != this.InternalPolygon.Count )
						{
							this.UpdatePolygonControlPoints();
						}
						break;

					default:
						throw new NotSupportedException( string.Format( "Support for CollectionChangeAction.{0} is not implemented", e.Action ) );
				}
			}
			RaiseSizePositionChangedEvent();
			RaisePropertyChangedEvent( "InternalPolygon" );
			RaisePropertyChangedEvent( "InternalGeometry" );
		}

		/// <summary>
		/// The changing events are raised first, then the pre-refresh count is saved for the
		/// Changed handler.
		/// </summary>
		protected virtual void OnInternalGeometryCollectionChanging( object sender, CollectionChangeEventArgs e )
		{
			RaisePropertyChangingEvent( "InternalGeometry" );
			RaisePropertyChangingEvent( "InternalPolygon" );
			
			if ( !this.Deserializing && e.Action == CollectionChangeAction.Refresh && e.Element == null )
			{
				this.pointsCountBeforeRefresh = this.InternalPolygon.Count;
			}
			RaiseSizePositionChangingEvent();
		}

		[Description("Serializes the data part for the element.")]
		protected override void SerializeData( StructuredSerializationArchive archive )
		{
			base.SerializeData( archive );
			archive.WriteVersion( 1, 0, 0, 0 );

			archive.WriteObject( this.polygon );
		}

		private void UnhookInternalGeometryEvents()
		{
			if ( this.polygon != null )
			{
				this.polygon.CollectionChanging -= new CollectionChangeEventHandler( this.OnInternalGeometryCollectionChanging );
				this.polygon.CollectionChanged -= new CollectionChangeEventHandler( this.OnInternalGeometryCollectionChanged );
			}
		}

		/// <summary>
		/// Control-point events are unhooked for the whole update and rehooked in finally. The
		/// collection's changed notification is delayed on the first actual edit and released once
		/// at the end.
		/// </summary>
		protected virtual void UpdatePolygonControlPoints()
		{
			this.UnhookControlPointsEvents();
			bool delayCollectionChangedEvent = false;

			try
			{
				int lastPolygonPointIndex = -1;

				// Walks backward so RemoveAt does not shift entries still to be visited. Control
				// points past the polygon's end, or all of them if the polygon is null, are
				// removed. The rest are rebound to the current polygon, and the highest surviving
				// index is tracked.
				for ( int i = this.ControlPoints.Count - 1; i >= 0; i-- )
				{
					if ( this.ControlPoints[i] is PolygonControlPoint )
					{
						PolygonControlPoint pcp = (PolygonControlPoint)this.ControlPoints[i];

						if ( this.InternalPolygon == null || pcp.PolygonPointIndex >= this.InternalPolygon.Count )
						{
							if ( !delayCollectionChangedEvent )
							{
								this.ControlPoints.DelayCollectionChangedEvent( true, true );
								delayCollectionChangedEvent = true;
							}
							this.ControlPoints.RemoveAt( i );
						}
						else
						{
							if ( pcp.Geometry != this.InternalPolygon )
							{
								if ( !delayCollectionChangedEvent )
								{
									this.ControlPoints.DelayCollectionChangedEvent( true, true );
									delayCollectionChangedEvent = true;
								}

								pcp.Geometry = this.InternalPolygon;
							}

							if ( lastPolygonPointIndex < pcp.PolygonPointIndex )
							{
								lastPolygonPointIndex = pcp.PolygonPointIndex;
							}
						}
					}
				}

				if ( this.InternalPolygon != null )
				{
					// Adds control points for every vertex above the highest surviving index. For
					// example, with indices 0 to 2 kept and a 5-point polygon, indices 3 and 4 are
					// added; when no control point survives, every vertex is added from 0.
					for ( int i = lastPolygonPointIndex + 1; i < this.InternalPolygon.Count; i++ )
					{
						if ( !delayCollectionChangedEvent )
						{
							this.ControlPoints.DelayCollectionChangedEvent( true, true );
							delayCollectionChangedEvent = true;
						}
						this.ControlPoints.Add( new PolygonControlPoint( this.InternalPolygon, i ) );
					}
				}
			}
			finally
			{
				if ( delayCollectionChangedEvent )
				{
					this.ControlPoints.DelayCollectionChangedEvent( false, true );
				}
				this.HookControlPointsEvents();
			}
		}
		#endregion
	}
}
