using System;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;


using IxdaLio.ToolboxCore;
using IxdaLio.Serialization;
using IxdaLio.ToolBox;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Element representing base class for all diagram elements.
	/// </summary>
	public abstract partial class Element : BaseObject, ITraversableHierarchicalObject, IHierarchicalObject, ICloneable
	{
		#region Class Public Methods and Operators

		#region ElementPoints

		/// <summary>
		/// Draws element points.
		/// </summary>
		protected virtual void DrawPoints( IRenderEngine engine )
		{
			IRenderGraphics g = engine.Graphics;

			// Handles are never part of the shadow pass.
			if( g.RenderShadow )
			{
				return;
			}

			// The selection pass draws only selected elements and the normal pass only unselected
			// ones, so each element draws its points exactly once.
			if( engine.RenderSelectionAttributes && !Selected )
			{
				return;
			}

			if( !engine.RenderSelectionAttributes && Selected )
			{
				return;
			}

			// Handles always draw fully opaque whatever the element opacity; the old value must be
			// restored on every exit path below.
			float opacity = g.Opacity;
			g.Opacity = 1f;

			ShowElementAttributes attribs = Application != null ? Application.ShowElementAttributes : ShowElementAttributes.All;

			if( HasVisibleFrame() )
			{
				if( ( attribs & ShowElementAttributes.Frame ) != 0 )
				{
					DrawFrame( engine );
				}
			}

			if( !HasVisibleElementPoints() )
			{
				g.Opacity = opacity;
				return;
			}

			if( ( attribs & ShowElementAttributes.AllPoints ) == 0 )
			{
				g.Opacity = opacity;
				return;
			}

			// With more than 20 selected elements on a page that uses the threshold, resize,
			// rotation, pin and control points are hidden to keep drawing fast; connection and
			// plug points still draw.
			bool suppressElementPoints = ( Selected && Page != null && Page.UseSelectedElementThreshold && Page.SelectedElements.Count > 20 );

			#region Connection points

			if( HasVisibleElementPoints( typeof( ConnectionPoint ) ) )
			{
				if( ( attribs & ShowElementAttributes.ConnectionPoints ) != 0 )
				{
					foreach( ConnectionPoint connectionPoint in ConnectionPoints )
					{
						if( connectionPoint.Visible )
						{
							connectionPoint.Render( engine );
						}
					}
				}
			}

			#endregion // Connection points

			#region Resize handles

			if( !suppressElementPoints )
			{
				if( HasVisibleElementPoints( typeof( ResizeHandle ) ) )
				{
					if( ( attribs & ShowElementAttributes.ResizeHandles ) != 0 )
					{
						foreach( ResizeHandle resizeHandle in ResizeHandles )
						{
							if( resizeHandle.Visible )
							{
								resizeHandle.Render( engine );
							}
						}
					}
				}
			}

			#endregion // Resize handles

			#region Rotation points

			if( !suppressElementPoints )
			{
				if( HasVisibleElementPoints( typeof( RotationPoint ) ) )
				{
					if( ( attribs & ShowElementAttributes.RotationPoints ) != 0 )
					{
						foreach( RotationPoint rotationPoint in RotationPoints )
						{
							if( rotationPoint.Visible )
							{
								rotationPoint.Render( engine );
							}
						}
					}
				}
			}

			#endregion // Rotation points

			#region Pin points

			if( !suppressElementPoints )
			{
				if( HasVisibleElementPoints( typeof( ElementPinPoint ) ) )
				{
					if( ( attribs & ShowElementAttributes.PinPoint ) != 0 )
					{
						if( PinPoint.Visible )
						{
							PinPoint.Render( engine );
						}
					}
				}
			}

			#endregion // Pin points

			#region Plug points

			if( HasVisibleElementPoints( typeof( PlugPoint ) ) )
			{
				if( ( attribs & ShowElementAttributes.PlugPoints ) != 0 )
				{
					foreach( PlugPoint plugPoint in PlugPoints )
					{
						if( plugPoint.Visible )
						{
							plugPoint.Render( engine );
						}
					}
				}
			}

			#endregion // Plug points

			#region Control points

			if( !suppressElementPoints )
			{
				if( HasVisibleElementPoints( typeof( ControlPoint ) ) )
				{
					if( ( attribs & ShowElementAttributes.AllControlPoints ) != 0 )
					{
						// A control point kind is drawn only when the behavior allows it for the
						// current selection state and the application flags allow it too.
						bool displayCustomControlPoints = ( Selected ? ( Behavior.ShowInSelectedState & ShowElementAttributes.CustomControlPoints ) != 0 : ( Behavior.ShowInNormalState & ShowElementAttributes.CustomControlPoints ) != 0 ) && ( attribs & ShowElementAttributes.CustomControlPoints ) != 0;
						bool displayGeometryControlPoints = ( Selected ? ( Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints ) != 0 : ( Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints ) != 0 ) && ( attribs & ShowElementAttributes.GeometryControlPoints ) != 0;

						foreach( ControlPoint controlPoint in ControlPoints )
						{
							bool isGeometry = controlPoint is IGeometryControlPoint;

							if( isGeometry && displayGeometryControlPoints || displayCustomControlPoints && !isGeometry )
							{
								if( controlPoint.Visible )
								{
									controlPoint.Render( engine );
								}
							}
						}
					}
				}
			}

			#endregion // Control points

			g.Opacity = opacity;
		}


		/// <summary>
		/// Draws element specific shape.
		/// </summary>
		/// <param name="engine">Render engine.</param>
		protected internal virtual void DrawShape( IRenderEngine engine )
		{
		}

		/// <summary>
		/// Draws element text.
		/// </summary>
		/// <param name="engine">Render engine.</param>
		protected internal virtual void DrawText( IRenderEngine engine )
		{
			if( engine.Graphics.RenderShadow )
			{
				return;
			}

			if( Text.Length == 0 )
			{
				return;
			}

			Geometry2D.Rectangle2D rc = FrameRectangle;

			// Rectangles grow to fit their text so short or narrow shapes do not clip it.
			if( ShapeType == ElementShapeType.Rectangle )
			{
				// make bigger for descenders

				Geometry2D.Size2D sz = rc.Size;
				IxdaLio.DrariRix.Measurement.MeasurementUnit wd = rc.Width;
				const string all = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
				// Average glyph width over the alphabet. Wrapping is measured in a width of at
				// least one character, so a zero-width rectangle still gives a finite text height.
				IxdaLio.DrariRix.Measurement.MeasurementUnit w = Rendering.MeasureString( engine, all ).Width / ( double ) all.Length;

				if( wd < w )
				{
					wd = w;
				}

				// make bigger for tiny rectangles

				Geometry2D.Size2D psz = Rendering.MeasureString( engine, Text, wd );

				// Height grows around the edge chosen by vertical alignment; for example, with
				// Bottom the bottom edge stays put and the top moves up.
				if( sz.Height < psz.Height )
				{
					sz.Height = psz.Height;

					switch( Style.TextProperties.VerticalAlignment )
					{
						case VerticalAlignment.Top:
							rc = new Geometry2D.Rectangle2D( rc.Location, sz );
							break;
						case VerticalAlignment.Middle:
							rc = Geometry2D.Rectangle2D.FromCenter( rc.Center, sz );
							break;
						case VerticalAlignment.Bottom:
							rc = new Geometry2D.Rectangle2D( new Geometry2D.Point2D( rc.X, rc.Bottom - sz.Height ), sz );
							break;
					}
				}

				// Width grows evenly about the centre whatever the horizontal alignment.
				if( sz.Width <= psz.Width )
				{
					sz.Width = psz.Width;
					rc = Geometry2D.Rectangle2D.FromCenter( rc.Center, sz );
				}
			}

			Rendering.DrawString( engine, Text, rc );
		}

		internal void ElementPointMouseEvent( ElementPoint elementPoint, MouseEventType eventType, DiagramMouseEventArgs e )
		{
			OnElementPointMouseEvent( elementPoint, eventType, e );
		}

		/// <summary>
		/// Called when internal element points change.
		/// </summary>
		/// <param name="element">Element.</param>
		/// <param name="type">Type.</param>
		/// <param name="e">EventArgs.</param>
        protected internal void ElementPointsChanged( Element element, System.Type type, EventArgs e )
		{
			if( type == null )
			{
				throw new ArgumentNullException( "type" );
			}

			bool oldRenderAreaSet = false;

			if( !Deserializing )
			{
				if( element == this )
				{
					// invalidate

					bool selectedPointsVisibleBefore = HasVisibleElementPoints( type, true );
					bool normalPointsVisibleBefore = HasVisibleElementPoints( type, false );

					string cacheKey = "HasVisibleElementPoints_" + type.Name;

					Cache.Remove( cacheKey + "_Selected", false );
					Cache.Remove( cacheKey + "_Normal", false );

					// The generic ElementPoint cache entries summarise every point type, so they
					// go stale whenever any specific type changes and must be dropped too.
					if( type != typeof( ElementPoint ) )
					{
						cacheKey = "HasVisibleElementPoints_" + typeof( ElementPoint ).Name;

						Cache.Remove( cacheKey + "_Selected", false );
						Cache.Remove( cacheKey + "_Normal", false );
					}

					bool selectedPointsVisibleAfter = HasVisibleElementPoints( type, true );
					bool normalPointsVisibleAfter = HasVisibleElementPoints( type, false );

					if( selectedPointsVisibleBefore || normalPointsVisibleBefore || selectedPointsVisibleAfter || normalPointsVisibleAfter )
					{
						// Only a change that touches the state the element is in now (selected or
						// normal) moves its on-screen area, so only then are the changing and
						// changed events raised.
						oldRenderAreaSet = Selected && ( selectedPointsVisibleBefore || selectedPointsVisibleAfter ) || !Selected && ( normalPointsVisibleBefore || normalPointsVisibleAfter );

						if( oldRenderAreaSet )
						{
							RaiseRenderAreaChangingEvent();
						}

						cacheKey = "ElementPointsBounds_" + type.Name + "_All";

						Cache.Remove( cacheKey, false );

						if( type != typeof( ElementPoint ) )
						{
							cacheKey = "ElementPointsBounds_" + typeof( ElementPoint ).Name + "_All";

							Cache.Remove( cacheKey, false );
						}

						if( selectedPointsVisibleBefore || selectedPointsVisibleAfter )
						{
							cacheKey = "ElementPointsBounds_" + type.Name + "_Selected";

							Cache.Remove( cacheKey, false );

							cacheKey = "RenderArea_" + type.Name + "_Selected";

							Cache.Remove( cacheKey, false );

							if( type != typeof( ElementPoint ) )
							{
								cacheKey = "ElementPointsBounds_" + typeof( ElementPoint ).Name + "_Selected";

								Cache.Remove( cacheKey, false );

								cacheKey = "RenderArea_" + typeof( ElementPoint ).Name + "_Selected";

								Cache.Remove( cacheKey, false );
							}
						}

						if( normalPointsVisibleBefore || normalPointsVisibleAfter )
						{
							cacheKey = "ElementPointsBounds_" + type.Name + "_Normal";

							Cache.Remove( cacheKey, false );

							cacheKey = "RenderArea_" + type.Name + "_Normal";

							Cache.Remove( cacheKey, false );

							if( type != typeof( ElementPoint ) )
							{
								cacheKey = "ElementPointsBounds_" + typeof( ElementPoint ).Name + "_Normal";

								Cache.Remove( cacheKey, false );

								cacheKey = "RenderArea_" + typeof( ElementPoint ).Name + "_Normal";

								Cache.Remove( cacheKey, false );
							}
						}
					}
				}
			}

			if( element == this )
			{
				// raise custom event

				OnElementPointsChanged( type, e );
			}

			// propagate the event down to apply

			if( ProxyOwner == null && Container is Element )
			{
				( Container as Element ).ElementPointsChanged( element, type, e );
			}

			// The changed event is raised only after the container has been told, pairing with the
			// changing event raised earlier in this method.
			if( oldRenderAreaSet )
			{
				RaiseRenderAreaChangedEvent();
			}

			// mark the shape as dirty

			if( !Deserializing && element == this && e is System.ComponentModel.PropertyChangedEventArgs && ( e as System.ComponentModel.PropertyChangedEventArgs ).PropertyName == "Visible" )
			{
				Invalidate();
			}
		}

		/// <summary>
		/// Called when internal element points are changing.
		/// </summary>
		/// <param name="element">Element.</param>
		/// <param name="type">Type.</param>
		/// <param name="e">EventArgs.</param>
        protected internal void ElementPointsChanging( Element element, System.Type type, EventArgs e )
		{
			// mark the shape as dirty

			if( !Deserializing && element == this && e is System.ComponentModel.PropertyChangedEventArgs && ( e as System.ComponentModel.PropertyChangedEventArgs ).PropertyName == "Visible" )
			{
				Invalidate();
			}

			if( ProxyOwner == null && Container is Element )
			{
				( Container as Element ).ElementPointsChanging( element, type, e );
			}

			if( element == this )
			{
				// raise custom event

				OnElementPointsChanging( type, e );
			}
		}

		#endregion // ElementPoints

		/// <summary>
		/// Executes object disposal.
		/// </summary>
		protected override void ExecuteDispose()
		{
			// unhook events

			UnhookStyleEvents();
			UnhookBehaviorEvents();
			UnhookTransformQueueEvents();
			UnhookPinPointEvents();
			UnhookConnectionPointsEvents();
			UnhookResizeHandlesEvents();
			UnhookRotationPointsEvents();
			UnhookControlPointsEvents();
			UnhookPlugPointsEvents();
			UnhookLayersEvents();

			// unreference from container

			if( container != null )
			{
				// When the container is itself being disposed, it clears its own list, so removing
				// from it here is skipped.
				if( !container.Object.Disposing )
				{
					container.Elements.Remove( this );
				}
				container = null;
			}

			// dispose

			if( layers != null )
			{
				layers.Dispose();
				layers = null;
			}

			masterLayer = null;
			proxyOwner = null;

			// dispose style

			if( style != null )
			{
				// A style the element does not own is shared with others and is only dropped, not
				// disposed.
				if( ownsStyle )
				{
					style.Dispose();
				}
				ownsStyle = false;
				style = null;
			}

			// dispose behavior

			if( behavior != null )
			{
				behavior.Dispose();
				behavior = null;
			}

			// dispose transform queue

			if( transformQueue != null )
			{
				transformQueue.Dispose();
				transformQueue = null;
			}

			// dispose pin point

			if( pinPoint != null )
			{
				pinPoint.Dispose();
				pinPoint = null;
			}

			// dispose connection points

			if( connectionPoints != null )
			{
				foreach( ConnectionPoint cp in connectionPoints )
				{
					cp.Dispose();
				}

				connectionPoints.Dispose();
				connectionPoints = null;
			}

			// dispose plug points

			if( plugPoints != null )
			{
				foreach( PlugPoint pp in plugPoints )
				{
					pp.Dispose();
				}

				plugPoints.Dispose();
				plugPoints = null;
			}

			// dispose control points

			if( controlPoints != null )
			{
				foreach( ControlPoint cp in controlPoints )
				{
					cp.Dispose();
				}

				controlPoints.Dispose();
				controlPoints = null;
			}

			// dispose resize handles

			if( resizeHandles != null )
			{
				foreach( ResizeHandle rh in resizeHandles )
				{
					rh.Dispose();
				}

				resizeHandles.Dispose();
				resizeHandles = null;
			}

			// dispose rotation points

			if( rotationPoints != null )
			{
				foreach( RotationPoint rp in rotationPoints )
				{
					rp.Dispose();
				}

				rotationPoints.Dispose();
				rotationPoints = null;
			}

			rebroadcastedEvents = null;

			prevContainer = null;
			if( prevContainerTransforms != null )
			{
				prevContainerTransforms.Dispose();
				prevContainerTransforms = null;
			}

			base.ExecuteDispose();
		}

		/// <summary>
		/// Called before element is finalized for specified container.
		/// </summary>
		/// <param name="container">Container to which to finalize. Cannot be null.</param>
		/// <returns><b>True</b> if finalization was success; <b>false</b> otherwise.</returns>
		internal bool FinalizeForContainer( IElementContainer container )
		{
			// disable recording.

			Document document = null;
			if( container is Page )
			{
				document = ( container as Page ).Document;
			}
			else if( container is ElementContainer )
			{
				document = ( container as ElementContainer ).Document;
			}

			if( document != null )
			{
				document.RecordingActions = false;
			}

			bool rc = false;
			try
			{
				rc = OnFinalizeForContainer( container );
			}
			finally
			{
				// enable recording.

				if( document != null )
				{
					document.RecordingActions = true;
				}
			}

			// raise hierarchy changed event

			if( !container.Object.Deserializing && Container == container && !containerBeingChangedViaPropertyMutator )
			{
				RaiseHierarchyChangedEvent();
			}

			return rc;
		}

		/// <summary>
		/// Horizontally flips the object.
		/// </summary>
		/// <returns><b>True</b> if flip was success; <b>false</b> otherwise.</returns>
		public virtual bool FlipX()
		{
			return FlipX( PinPoint.Location );
		}

		/// <summary>
		/// Horizontally flips the object using specified point.
		/// </summary>
		/// <param name="point">Flipping point.</param>
		/// <returns><b>True</b> if flip was success; <b>false</b> otherwise.</returns>
		public virtual bool FlipX( Geometry2D.Point2D point )
		{
			if( !CanFlipX( point ) )
			{
				return false;
			}

			// The flag marks the enqueue as internal to the element. It is reset without a finally
			// block, so it stays set if Enqueue throws.
			modifyingTransformQueue = true;
			TransformQueue.Enqueue( new Geometry2D.TransformFlip( Geometry2D.FlipType.FlipX, point ) );
			modifyingTransformQueue = false;

			return true;
		}

		/// <summary>
		/// Flips the object both horizontally and vertically.
		/// </summary>
		/// <returns><b>True</b> if flip was success; <b>false</b> otherwise.</returns>
		public virtual bool FlipXY()
		{
			return FlipXY( PinPoint.Location );
		}

		/// <summary>
		/// Flips the object both horizontally and vertically using specified point.
		/// </summary>
		/// <param name="point">Flipping point.</param>
		/// <returns><b>True</b> if flip was success; <b>false</b> otherwise.</returns>
		public virtual bool FlipXY( Geometry2D.Point2D point )
		{
			if( !CanFlipXY( point ) )
			{
				return false;
			}

			modifyingTransformQueue = true;
			TransformQueue.Enqueue( new Geometry2D.TransformFlip( Geometry2D.FlipType.FlipXY, point ) );
			modifyingTransformQueue = false;

			return true;
		}

		/// <summary>
		/// Vertically flips the object.
		/// </summary>
		/// <returns><b>True</b> if flip was success; <b>false</b> otherwise.</returns>
		public virtual bool FlipY()
		{
			return FlipY( PinPoint.Location );
		}

		/// <summary>
		/// Vertically flips the object using specified point.
		/// </summary>
		/// <param name="point">Flipping point.</param>
		/// <returns><b>True</b> if flip was success; <b>false</b> otherwise.</returns>
		public virtual bool FlipY( Geometry2D.Point2D point )
		{
			if( !CanFlipY( point ) )
			{
				return false;
			}

			modifyingTransformQueue = true;
			TransformQueue.Enqueue( new Geometry2D.TransformFlip( Geometry2D.FlipType.FlipY, point ) );
			modifyingTransformQueue = false;

			return true;
		}

		/// <summary>
		/// Gets child at specified index and type.
		/// </summary>
		/// <param name="index">Index.</param>
		/// <param name="type">Child type.</param>
		/// <returns>Child.</returns>
		public override BaseObject GetChild( int index, System.Type type )
		{
			throw new NotSupportedException( "No children" );
		}

		/// <summary>
		/// Gets count of the children of specified type.
		/// </summary>
		/// <param name="type">Childre type.</param>
		/// <returns>Children count.</returns>
		public override int GetChildCount( System.Type type )
		{
			throw new NotSupportedException( "No children" );
		}

		/// <summary>
		/// Gets clipping data.
		/// </summary>
		/// <returns>Clipping data.</returns>
		public virtual ElementClippingData GetClippingData()
		{
			ElementClippingData ecd = new ElementClippingData( this );

			// enqueue transforms from container to page.
			Element el = ecd.Element;
			// Each ancestor's transforms are cloned into the clipping element, nearest container
			// first, so the copy carries the full container-to-page transform; angles add, for
			// example 30 plus a container's 15 gives 45.
			el.modifyingTransformQueue = true;
			try
			{
				for( Element ccont = Container as Element; ccont != null; ccont = ccont.Container as Element )
				{
					if( ccont.IsTransformQueueEmpty == false )
					{
						foreach( Geometry2D.ITransformOperation transform in ccont.TransformQueue )
						{
							el.TransformQueue.Enqueue( transform.Clone() as Geometry2D.ITransformOperation );
						}
					}
					el.angle = el.angle + ccont.Angle;
				}
			}
			finally
			{
				el.modifyingTransformQueue = false;
			}

			// update the location.

			el.BypassMoveCheck = true;
			try
			{
				el.Location = CoordinateConverter.ContainerToWorld( this, Location );
			}
			finally
			{
				el.BypassMoveCheck = false;
			}

			// nullify the container.

			ecd.Element.prevContainer = null;
			if( ecd.Element.prevContainerTransforms != null )
			{
				ecd.Element.prevContainerTransforms.Dispose();
				ecd.Element.prevContainerTransforms = null;
			}

			// return clipping data

			return ecd;
		}

		/// <summary>
		/// Gets element point closest to specifed point.
		/// </summary>
		/// <param name="elementPointType">Element point type.</param>
		/// <param name="point">Point.</param>
		/// <param name="onlyVisible"><b>True</b> to search in the visible element points only; <b>false</b> otherwise.</param>
		/// <returns>Closest element point.</returns>
		public ElementPoint GetClosestElementPoint( System.Type elementPointType, Geometry2D.Point2D point, bool onlyVisible )
		{
			if( elementPointType == null )
			{
				throw new ArgumentNullException( "elementPointType" );
			}

			if( elementPointType == typeof( ElementPoint ) )
			{
				if( onlyVisible && !HasVisibleElementPoints( elementPointType ) )
				{
					return null;
				}
			}

			bool suppressElementPoints = false;

			if( Selected && Page != null && Page.UseSelectedElementThreshold && Page.SelectedElements.Count > 20 )
			{
				suppressElementPoints = true;
			}

			ElementPoint result = null;
			Measurement.MeasurementUnit closestDistance = Measurement.MeasurementUnit.MaxValue;

			// Distances are compared in the element's container coordinates, so the point from the
			// page is converted first.
			point = CoordinateConverter.PageToContainer( this, point );

			#region Control points

			// A type matches a branch if it is that point type, one of its base types, or a
			// subclass, so passing ElementPoint searches every kind.
			if( elementPointType == typeof( ControlPoint ) || typeof( ControlPoint ).IsSubclassOf( elementPointType ) || elementPointType.IsSubclassOf( typeof( ControlPoint ) ) )
			{
				if( !onlyVisible || ( !suppressElementPoints && HasVisibleElementPoints( typeof( ControlPoint ) ) ) )
				{
					bool displayCustomControlPoints = true;
					bool displayGeometryControlPoints = true;

					if( onlyVisible )
					{
						displayCustomControlPoints = Selected ? ( Behavior.ShowInSelectedState & ShowElementAttributes.CustomControlPoints ) != 0 : ( Behavior.ShowInNormalState & ShowElementAttributes.CustomControlPoints ) != 0;
						displayGeometryControlPoints = Selected ? ( Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints ) != 0 : ( Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints ) != 0;
					}

					foreach( ControlPoint controlPoint in ControlPoints )
					{
						bool isCandidate = true;

						if( onlyVisible )
						{
							bool isGeometry = controlPoint is IGeometryControlPoint;

							if( displayGeometryControlPoints && isGeometry || displayCustomControlPoints && !isGeometry )
							{
								isCandidate = controlPoint.Visible;
							}
							else
							{
								isCandidate = false;
							}
						}

						if( isCandidate )
						{
							// Points of unrelated subclasses within a branch are skipped by this
							// exact-or-derived check.
							if( elementPointType == controlPoint.GetType() || controlPoint.GetType().IsSubclassOf( elementPointType ) )
							{
								Measurement.MeasurementUnit newDistance = new Geometry2D.Line( point, controlPoint.Location ).Length;
								// A strict comparison means that on a tie the earlier candidate
								// wins, and the branches run in the order control, plug, pin,
								// rotation, resize, connection.
								if( newDistance < closestDistance )
								{
									closestDistance = newDistance;
									result = controlPoint;
								}
							}
						}
					}
				}
			}

			#endregion // Control points

			#region Plug points

			if( elementPointType == typeof( PlugPoint ) || typeof( PlugPoint ).IsSubclassOf( elementPointType ) || elementPointType.IsSubclassOf( typeof( PlugPoint ) ) )
			{
				if( !onlyVisible || HasVisibleElementPoints( typeof( PlugPoint ) ) )
				{
					foreach( PlugPoint plugPoint in PlugPoints )
					{
						if( !onlyVisible || plugPoint.Visible )
						{
							if( elementPointType == plugPoint.GetType() || plugPoint.GetType().IsSubclassOf( elementPointType ) )
							{
								Measurement.MeasurementUnit newDistance = new Geometry2D.Line( point, plugPoint.Location ).Length;
								if( newDistance < closestDistance )
								{
									closestDistance = newDistance;
									result = plugPoint;
								}
							}
						}
					}
				}
			}

			#endregion // Plug points

			#region Pin points

			if( elementPointType == typeof( ElementPinPoint ) || typeof( ElementPinPoint ).IsSubclassOf( elementPointType ) || elementPointType.IsSubclassOf( typeof( ElementPinPoint ) ) )
			{
				if( !onlyVisible || ( !suppressElementPoints && HasVisibleElementPoints( typeof( ElementPinPoint ) ) ) )
				{
					if( elementPointType == PinPoint.GetType() || PinPoint.GetType().IsSubclassOf( elementPointType ) )
					{
						Measurement.MeasurementUnit newDistance = new Geometry2D.Line( point, PinPoint.Location ).Length;

						if( newDistance < closestDistance )
						{
							closestDistance = newDistance;
							result = PinPoint;
						}
					}
				}
			}

			#endregion // Pin points

			#region Rotation points

			if( elementPointType == typeof( RotationPoint ) || typeof( RotationPoint ).IsSubclassOf( elementPointType ) || elementPointType.IsSubclassOf( typeof( RotationPoint ) ) )
			{
				if( !onlyVisible || ( !suppressElementPoints && HasVisibleElementPoints( typeof( RotationPoint ) ) ) )
				{
					foreach( RotationPoint rotationPoint in RotationPoints )
					{
						if( !onlyVisible || rotationPoint.Visible )
						{
							if( elementPointType == rotationPoint.GetType() || rotationPoint.GetType().IsSubclassOf( elementPointType ) )
							{
								Measurement.MeasurementUnit newDistance = new Geometry2D.Line( point, rotationPoint.Location ).Length;

								if( newDistance < closestDistance )
								{
									closestDistance = newDistance;
									result = rotationPoint;
								}
							}
						}
					}
				}
			}

			#endregion // Rotation points

			#region Resize handles

			if( elementPointType == typeof( ResizeHandle ) || typeof( ResizeHandle ).IsSubclassOf( elementPointType ) || elementPointType.IsSubclassOf( typeof( ResizeHandle ) ) )
			{
				if( !onlyVisible || ( !suppressElementPoints && HasVisibleElementPoints( typeof( ResizeHandle ) ) ) )
				{
					foreach( ResizeHandle resizeHandle in ResizeHandles )
					{
						if( !onlyVisible || resizeHandle.Visible )
						{
							if( elementPointType == resizeHandle.GetType() || resizeHandle.GetType().IsSubclassOf( elementPointType ) )
							{
								Measurement.MeasurementUnit newDistance = new Geometry2D.Line( point, resizeHandle.Location ).Length;

								if( newDistance < closestDistance )
								{
									closestDistance = newDistance;
									result = resizeHandle;
								}
							}
						}
					}
				}
			}

			#endregion // Resize handles

			#region Connection points

			if( elementPointType == typeof( ConnectionPoint ) || typeof( ConnectionPoint ).IsSubclassOf( elementPointType ) || elementPointType.IsSubclassOf( typeof( ConnectionPoint ) ) )
			{
				// With no visible connection points this returns the best match found so far
				// instead of null.
				if( onlyVisible && !HasVisibleElementPoints( typeof( ConnectionPoint ) ) )
				{
					return result;
				}

				foreach( ConnectionPoint connectionPoint in ConnectionPoints )
				{
					if( !onlyVisible || connectionPoint.Visible )
					{
						if( elementPointType == connectionPoint.GetType() || connectionPoint.GetType().IsSubclassOf( elementPointType ) )
						{
							Measurement.MeasurementUnit newDistance = new Geometry2D.Line( point, connectionPoint.Location ).Length;

							if( newDistance < closestDistance )
							{
								closestDistance = newDistance;
								result = connectionPoint;
							}
						}
					}
				}
			}

			#endregion // Connection points

			return result;
		}

		/// <summary>
		/// Gets elements connected to this element.
		/// </summary>
		/// <param name="connectionFlow">Connection flow.</param>
		/// <param name="onlyDirectConnections"><b>True</b> to return just direct connections; <b>false</b> for recursive.</param>
		/// <returns>A collection of connected elements.</returns>
		public SimpleElementCollection GetConnectedElements( ConnectionFlow connectionFlow, bool onlyDirectConnections )
		{
			SimpleElementCollection result = new SimpleElementCollection();

			// Reentrancy guard: connector chains can lead back to this element, and without the
			// flag the recursive walk would never end. A reentrant call returns an empty
			// collection.
			if( !gettingConnectedElements )
			{
				gettingConnectedElements = true;

				// Incoming walks use connection points flagged Flow, and every other flow value
				// uses points flagged Reverse; the test is a bit mask, so a point carrying both
				// flags is walked either way.
				ConnectionPointType flow = connectionFlow == ConnectionFlow.Incoming ? ConnectionPointType.Flow : ConnectionPointType.Reverse;

				foreach( ConnectionPoint connectionPoint in ConnectionPoints )
				{
					if( ( connectionPoint.Type & flow ) != 0 )
					{
						foreach( Element element in GetConnectedElements( connectionPoint, connectionFlow, onlyDirectConnections ) )
						{
							if( !result.Contains( element ) )
							{
								result.Add( element );
							}
						}
					}
				}

				gettingConnectedElements = false;
			}

			return result;
		}

		/// <summary>
		/// Gets elements connected to specified connection point.
		/// </summary>
		/// <param name="connectionPoint">Connection point.</param>
		/// <param name="connectionFlow">Connection flow.</param>
		/// <param name="onlyDirectConnections"><b>True</b> to return just direct connections; <b>false</b> for recursive.</param>
		/// <returns>A collection of connected elements.</returns>
		public SimpleElementCollection GetConnectedElements( ConnectionPoint connectionPoint, ConnectionFlow connectionFlow, bool onlyDirectConnections )
		{
			if( connectionPoint == null )
			{
				throw new ArgumentNullException( "connectionPoint" );
			}

			SimpleElementCollection result = new SimpleElementCollection();

			if( connectionPoint.ConnectionsCount != 0 )
			{
				foreach( PlugPoint plugPoint in connectionPoint.Connections )
				{
					if( plugPoint.Owner.IsConnector )
					{
						// A connector's Start plug attached here means the link leaves this
						// element (Outgoing); any other plug type counts as Incoming.
						ConnectionFlow connFlow = plugPoint.Type == PlugPointType.Start ? ConnectionFlow.Outgoing : ConnectionFlow.Incoming;

						if( connFlow == connectionFlow )
						{
							foreach( Element element in GetConnectedElements( plugPoint.Owner, connectionFlow, onlyDirectConnections ) )
							{
								if( !result.Contains( element ) )
								{
									result.Add( element );
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets collection of elements connected to specified connector through its plug points.
		/// </summary>
		/// <param name="connector">Connector element for which to collect connected elements.</param>
		/// <param name="connectionFlow">Connection flow.</param>
		/// <param name="onlyDirectConnections"><b>True</b> to return just direct connections; <b>false</b> for recursive.</param>
		/// <returns>A collection of elements connected to specified connector.</returns>
		protected SimpleElementCollection GetConnectedElements( Element connector, ConnectionFlow connectionFlow, bool onlyDirectConnections )
		{
			if( connector == null )
			{
				throw new ArgumentNullException( "connector" );
			}

			if( !connector.IsConnector )
			{
				throw new ArgumentException( "Specified element must act as a connector", "connector" );
			}

			SimpleElementCollection result = new SimpleElementCollection();

			foreach( PlugPoint plugPoint in connector.PlugPoints )
			{
				// Incoming follows only Start plugs and Outgoing follows only End plugs; any other
				// flow value accepts every plug.
				if( ( connectionFlow != ConnectionFlow.Incoming || plugPoint.Type == PlugPointType.Start ) && ( connectionFlow != ConnectionFlow.Outgoing || plugPoint.Type == PlugPointType.End ) )
				{
					if( plugPoint.ConnectedTo != null && plugPoint.ConnectedTo.Owner != null )
					{
						if( plugPoint.ConnectedTo.Owner.IsConnector )
						{
							if( !onlyDirectConnections )
							{
								// Recursing through a connector that is itself a connector; the
								// direct-only flag turns on when that connector is this element,
								// which stops the walk from looping back through the starting
								// connector.
								foreach( Element connectedElement in connector.GetConnectedElements( plugPoint.ConnectedTo.Owner, connectionFlow, plugPoint.ConnectedTo.Owner == this ) )
								{
									if( !result.Contains( connectedElement ) )
									{
										result.Add( connectedElement );
									}
								}
							}
						}
						else
						{
							if( !result.Contains( plugPoint.ConnectedTo.Owner ) )
							{
								result.Add( plugPoint.ConnectedTo.Owner );
							}
						}
					}
				}
			}

			// In recursive mode the connector's own connection points are walked as well, so
			// shapes reached through a connector-on-connector attachment are included.
			if( !onlyDirectConnections )
			{
				foreach( Element connectedElement in connector.GetConnectedElements( connectionFlow, onlyDirectConnections ) )
				{
					if( !result.Contains( connectedElement ) )
					{
						result.Add( connectedElement );
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Gets default size for the element when coordinates are initialized.
		/// </summary>
		/// <returns>Default size for the element when coordinates are initialized.</returns>
		public virtual Geometry2D.Size2D GetDefaultElementSizeToInitializeCoordinates()
		{
			// figure out which unit to use for the default element size
			// if the page unit is either inches or points then use inches otherwise use millimeters.

			bool useInches = true;
			if( Page != null )
			{
				switch( Page.PageUnitType )
				{
					case Measurement.MeasurementUnitType.Millimeter:
					case Measurement.MeasurementUnitType.Centimeter:
					case Measurement.MeasurementUnitType.Meter:
					case Measurement.MeasurementUnitType.Kilometer:
						useInches = false;
						break;
				}
			}


			// the default size is 1.25in x 1 in.

			Geometry2D.Size2D result = new Geometry2D.Size2D
				(
				useInches ? new IxdaLio.DrariRix.Measurement.MeasurementUnit( 1.25f, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Inch ) : new IxdaLio.DrariRix.Measurement.MeasurementUnit( 30f, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter ),
				useInches ? new IxdaLio.DrariRix.Measurement.MeasurementUnit( 1f, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Inch ) : new IxdaLio.DrariRix.Measurement.MeasurementUnit( 25f, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter )
				);

			if( this.Page != null )
			{
				// The size is a drawing-scale size, so it is converted back to page units through
				// the page scale.
				result = Page.PageSize.Scale.ScaledToOriginal( result );
				result.SetUnitType( Page.PageUnitType );
			}

			return result;
		}

		/// <summary>
		/// Gets default hit test pad size.
		/// </summary>
		/// <returns>Default hit test pad size.</returns>
		public virtual IxdaLio.DrariRix.Measurement.MeasurementUnit GetDefaultHitTestPadSize()
		{
			// Two pixels of pick tolerance plus the outline weight, so thick outlines stay easy to
			// hit.
			return IxdaLio.DrariRix.Measurement.UnitPixel.FromPixel( 2.0, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Point ) + GetOutlineWeight();
		}

		/// <summary>
		/// Gets value indicating whether element point custom callback is supported.
		/// </summary>
		/// <param name="elementPoint">Element point for which to check for a callback.</param>
		/// <returns><b>True</b> if custom callback is supported; <b>false</b> otherwise.</returns>
		public virtual bool GetElementPointCallbackSupported( ElementPoint elementPoint )
		{
			return false;
		}

		/// <param name="elementPoint">Element point for which to return location.</param>
		/// <returns>Element point location.</returns>
		public virtual Geometry2D.Point2D GetElementPointLocationCallback( ElementPoint elementPoint )
		{
			// Shapes exposing points positioned as ElementPointPositionType.Custom must override
			// this; the base has no location to give.
			throw new NotSupportedException( "GetElementPointLocationCallback must be implemented in the type that exposes element points which position type is defined as ElementPointPositionType.Custom" );
		}

		/// <summary>
		/// Gets the smalles rectangle to which all visible element points fit.
		/// </summary>
		/// <returns>Bounds.</returns>
		public Geometry2D.Rectangle2D GetElementPointsBounds()
		{
			return GetElementPointsBounds( typeof( ElementPoint ), true );
		}

		/// <summary>
		/// Gets the smalles rectangle to which all element points of specified type fit.
		/// </summary>
		/// <param name="onlyVisible"><b>True</b> to return just visible element points; <b>false</b> otherwise.</param>
		/// <returns>Bounds.</returns>
		public Geometry2D.Rectangle2D GetElementPointsBounds( bool onlyVisible )
		{
			return GetElementPointsBounds( typeof( ElementPoint ), onlyVisible );
		}

		/// <summary>
		/// Gets the smalles rectangle to which all visible element points of specified type fit.
		/// </summary>
		/// <param name="elementPointType">Element point type.</param>
		/// <returns>Bounds.</returns>
		public Geometry2D.Rectangle2D GetElementPointsBounds( System.Type elementPointType )
		{
			return GetElementPointsBounds( elementPointType, true );
		}

		/// <summary>
		/// Gets the smalles rectangle to which all element points of specified type fit.
		/// </summary>
		/// <param name="elementPointType">Element point type.</param>
		/// <param name="onlyVisible"><b>True</b> to return just visible element points; <b>false</b> otherwise.</param>
		/// <returns>Bounds.</returns>
		public Geometry2D.Rectangle2D GetElementPointsBounds( System.Type elementPointType, bool onlyVisible )
		{
			return GetElementPointsBounds( elementPointType, onlyVisible, Selected );
		}

		#endregion // Class Public Methods and Operators
	}
}
