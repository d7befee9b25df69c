/*
 * Turns a cardinal-curve element into a connector with one start plug point and one end plug
 * point. Its geometry is kept in a normalised form: UpdateInternalCurve rotates the stored curve
 * back so that its chord runs along the x axis, then puts the chord's direction back as a rotation
 * transform on the element. The StartPoint and EndPoint setters never move a point directly. They
 * scale the element by the ratio of the chord lengths and rotate it about the opposite endpoint.
 * The context menu gains items for converting to a routing connector, a line connector or a plain
 * cardinal curve. The three click handlers wrap multi-object conversions in one atomic action and
 * can suspend container updates for large batches.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.Utility;
using IxdaLio.ToolboxCore;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace IxdaLio.DrariRix
{
   /// <summary>
   /// Represents a connector in the form of a cardinal curve. 
   /// </summary>
   [Description( "Cardinal curve connector" )]
   public class ConnectorCardinalCurve : ElementCardinalCurve, IConnector
   {
      /// <summary>
      /// Set on every cardinal-curve connector among the active objects only while
      /// base.CompleteContextMenu runs. While it is set, Capabilities hides CanConvert, so the base
      /// class builds its part of the menu without the conversion capability.
      /// </summary>
      private bool buildingMenuInBaseClass;
      /// <summary>
      /// Set for the whole body of UpdateInternalCurve, so a nested call raised by replacing
      /// InternalCurve or by Rotate returns without normalising again.
      /// </summary>
      private bool updatingInternalCurve;
      #region ConnectorCardinalCurve: Construction, destruction, initialization

      /// <summary>
      /// Initializes a new instance of the ConnectorCardinalCurve class.
      /// </summary>
      public ConnectorCardinalCurve()
      {
      }

      /// <summary>
      /// Initializes a new instance of the ConnectorCardinalCurve class.
      /// </summary>
      /// <param name="cardinalCurve">The Geometry2D.CardinalCurve to initialize from.</param>
      public ConnectorCardinalCurve( Geometry2D.CardinalCurve cardinalCurve ) : base( cardinalCurve )
      {
      }
      
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="archive"> The StructuredDeserializationArchive to deserialize from. </param>
      [Description( "Constructor." )]
      protected ConnectorCardinalCurve( StructuredDeserializationArchive archive ) : base( archive )
      {
      }

      /// <summary>
      /// Initializes a new instance of the ConnectorCardinalCurve class.
      /// </summary>
      /// <param name="tension">The tension.</param>
      public ConnectorCardinalCurve( float tension )
         : base( tension )
      {
      }
      #endregion ConnectorCardinalCurve: Construction, destruction, initialization

      /// <summary>
      /// Builds an ElementBehavior object and initializes it with data.
      /// </summary>
      /// <returns></returns>
      protected override ElementBehavior BuildBehavior()
      {
         ElementBehavior behavior = base.BuildBehavior();
         // XOR toggles ForRotation, which removes the rotation attribute from the default
         // selected-state set when that set contains it. This matches the Rotate submenu items
         // that CompleteContextMenu disables.
         behavior.ShowInSelectedState = DefaultAttributesFor1DElementInSelectedState
            ^ ShowElementAttributes.ForRotation;
         // Connector routing is set to RouteThrough for this element type.
         behavior.ConnectorRouting = ConnectorRouting.RouteThrough;
         return behavior;
      }

      /// <summary>
      /// Builds a collection of plug points and adds it to the PlugPoints of the ConnectorCrdinalCurve.
      /// </summary>
      /// <returns>The built collection of plug points.</returns>
      protected override PlugPointCollection BuildPlugPoints()
      {
         PlugPointCollection plugPoints = new PlugPointCollection( this );
         // Change notifications stay delayed while both plug points are added. The finally block
         // resumes them even if an Add throws.
         plugPoints.DelayCollectionChangedEvent(true, false);
         try
         {
            // Start is added at index 0 and End at index 1, and GetPlugPoint depends on this
            // order.
            plugPoints.Add( new ConnectorCardinalCurvePlugPoint( PlugPointType.Start, ElementPointPositionType.StartPoint ) );
            plugPoints.Add( new ConnectorCardinalCurvePlugPoint( PlugPointType.End, ElementPointPositionType.EndPoint ) );
         }
         finally
         {
            plugPoints.DelayCollectionChangedEvent(false, false);
         }
         return plugPoints;
      }
      
      /// <summary>
      /// Determines whether the element can be glued dynamically.
      /// </summary>
      /// <returns>True if the element can be glued dynamically or false if it cannot.</returns>
      public override bool CanGlueDynamically()
      {
         // Dynamic gluing is never allowed for this connector.
         return false;
      }

      /// <summary>
      /// Completes the context menu with the connector specific items.
      /// </summary>
      /// <param name="activeObjects">Active context menu object list.</param>
      /// <param name="context">Specifies the context menu context.</param>
      /// <param name="interactiveLogicalLocation">The position where the context menu was opened.</param>
      /// <param name="menu">The context menu being created.</param>
      public override void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
      {
         // Flags every selected cardinal-curve connector, this one included when it is in the
         // list, so each reports itself as non-convertible while the base menu is built. The
         // second loop clears the flags afterwards.
         foreach (object obj in activeObjects)
         {
            if (obj is ConnectorCardinalCurve)
            {
               (obj as ConnectorCardinalCurve).buildingMenuInBaseClass = true;
            }
         }
         base.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
         foreach (object obj in activeObjects)
         {
            if (obj is ConnectorCardinalCurve)
            {
               (obj as ConnectorCardinalCurve).buildingMenuInBaseClass = false;
            }
         }
         #region context menu option building
         // Only the ContextMenu context gets connector items; any other context keeps the menu
         // exactly as the base class built it.
         switch ( context )
         {
         case ContextMenuContext.ContextMenu:
            MenuItem submenuItem;
            int menuItemPosition = 0;
            // Check whether the menu already has items.
            bool hasItems = menu.MenuItems.Count > 0;
            // Check whether we can convert
            bool canConvert = CanBeConverted();
            // With several objects, conversion is offered only if every object is a cardinal-curve
            // connector and at least one of them can be converted. For example, this element
            // cannot convert, object A cannot and object B can: canConvert ends true. Any object
            // of another type sets it false and stops the loop.
            if ( ContextMenuObjects.Count > 1 )
            {
               foreach (object obj in ContextMenuObjects)
               {
                  if (!(obj is ConnectorCardinalCurve))
                  {
                     canConvert = false;
                     break;
                  }
                  else if (!canConvert && (obj as ConnectorCardinalCurve).CanBeConverted())
                  {
                     canConvert = true;
                  }
               }
            }
            if ( canConvert )
            {
               // The items are inserted at the top of the menu, at positions 0 to 3, with a
               // separator between the connector conversions and the plain cardinal-curve
               // conversion.
               submenuItem = new MenuItem( "To routing connector", new EventHandler( OnContextMenuToRoutingConnectorClicked ) );
               menu.MenuItems.Add( menuItemPosition++, submenuItem );
               submenuItem = new MenuItem( "To line connector", new EventHandler( OnContextMenuToLineConnectorClicked ) );
               menu.MenuItems.Add( menuItemPosition++, submenuItem );
               menu.MenuItems.Add(menuItemPosition++, new MenuItem("-"));
               submenuItem = new MenuItem( "To cardinal curve", new EventHandler( OnContextMenuToCardinalCurveClicked ) );
               menu.MenuItems.Add( menuItemPosition++, submenuItem );
            }
            // A separator after the inserted items is added only if the base class had already put
            // items in the menu.
            if ( hasItems && menuItemPosition > 0 )
            {
               menu.MenuItems.Add( menuItemPosition++, new MenuItem( "-" ) );
            }

            // When the curve holds exactly three points, the "Delete point" entry, found by its
            // display text, is removed and the menu is passed to MenuHelper.CleanMenu.
            if ( this.InternalCurve.Count == 3 )
            {
               MenuItem deletePointItem = null;
               foreach ( MenuItem item in menu.MenuItems )
               {
                  if ( item.Text == "Delete point" )
                  {
                     deletePointItem = item;
                     break;
                  }
               }
               if ( deletePointItem != null )
               {
                  menu.MenuItems.Remove( deletePointItem );
                  MenuHelper.CleanMenu( menu as Menu );
               }
            }
            // Only the first item whose text is "Rotate" is affected; all of its subitems stay
            // visible but disabled.
            foreach ( MenuItem item in menu.MenuItems )
            {
               if ( item.Text == "Rotate" )
               {
                  MenuItem rotationItem = item;
                  foreach ( MenuItem rotationSubItem in rotationItem.MenuItems )
                  {
                     rotationSubItem.Enabled = false;
                  }
                  break;
               }
            }
            break;
         }
         #endregion
      }

      /// <summary>
      /// Gets the PlugPoint of the requested type.
      /// </summary>
      /// <param name="type">Type of the requested PlugPoint. For one dimentional elements, this is either PlugPointType.Start or PlugPointType.End.</param>
      /// <returns>The requested plug point.</returns>
      public PlugPoint GetPlugPoint( PlugPointType type )
      {
         // The indices rely on the order used in BuildPlugPoints; any type other than Start or End
         // throws NotImplementedException.
         switch (type)
         {
            case PlugPointType.Start:
               return PlugPoints[0];
            case PlugPointType.End:
               return PlugPoints[1];
            default:
               throw new NotImplementedException( String.Format( "Support for PlugPointType.{0} is not implemented", type ) );
         }
      }
      #region Handlers for user interaction
      /// <summary>
      /// Handles the MenuItem Click event for the context menu 'To cardinal curve' item.
      /// </summary>
      [Description( "Handles the MenuItem Click event for the context menu 'To cardinal curve' item." )]
      private void OnContextMenuToCardinalCurveClicked( object sender, EventArgs e )
      {
         // A single-object conversion runs without an atomic action and without suspending
         // updates. Only a batch of more than one object gets that wrapping.
         Guid diagramHostInstanceId = Guid.Empty;
         bool invalidateOnInternalSuspend = false;
         IElementContainer elementContainer = this.Container;
         Page page = this.Page;
         if ( this.ContextMenuObjects.Count > 1 )
         {
            diagramHostInstanceId = this.DiagramHostInstanceId;
            ActionUtility.RaiseStartAtomicActionEvent( diagramHostInstanceId, "Convert to cardinal curves", "Convert a set of cardinal curve connectors to cardinal curve elements" );
            // Updates are suspended when more than 30 objects are selected, or when more than 10
            // are selected and they exceed half the container's elements (integer division). For
            // example, 20 of 36 elements gives 20 > 18, so updates are suspended; 20 of 40 gives
            // 20 > 20, which is false, so they are not.
            invalidateOnInternalSuspend  = this.ContextMenuObjects.Count > 30 || this.ContextMenuObjects.Count > elementContainer.Elements.Count / 2 && this.ContextMenuObjects.Count > 10;
            if ( invalidateOnInternalSuspend )
            {
               // The container's update and the page's selection-change events are suspended
               // together. They are resumed in the reverse order after the loop.
               elementContainer.BeginUpdate(true, false, true);
               page.SelectedElements.DelayCollectionChangedEvent(true, true);
            }
         }
         // The foreach casts each context object to ConnectorCardinalCurve, so an object of
         // another type would throw InvalidCastException. For multi-selections the menu item is
         // only offered when all objects are of this type.
         foreach ( ConnectorCardinalCurve element in this.ContextMenuObjects )
         {
            if ( element.CanBeConverted() )
            {
               // Each object that cannot be converted is skipped silently rather than ending the
               // batch.
               ConnectorFunctionality.ConvertToCardinalCurve( element, true );
            }
         }
         if ( this.ContextMenuObjects.Count > 1 )
         {
            if ( invalidateOnInternalSuspend )
            {
               page.SelectedElements.DelayCollectionChangedEvent(false, true);
               elementContainer.EndUpdate(true, false, true);
            }
            // Ends the atomic action started above, using the same host id, so the whole batch is
            // reported as one action.
            ActionUtility.RaiseEndAtomicActionEvent( diagramHostInstanceId, false );
         }
      }


      /// <summary>
      /// Handles the MenuItem Click event for the context menu 'To line connector' item.
      /// </summary>
      [Description( "Handles the MenuItem Click event for the context menu 'To line connector' item." )]
      private void OnContextMenuToLineConnectorClicked( object sender, EventArgs e )
      {
         // Same flow as the cardinal-curve handler, including the atomic action and the suspension
         // threshold, but each object goes to ConvertToLineConnector.
         Guid diagramHostInstanceId = Guid.Empty;
         bool invalidateOnInternalSuspend = false;
         IElementContainer elementContainer = this.Container;
         Page page = this.Page;
         if ( this.ContextMenuObjects.Count > 1 )
         {
            diagramHostInstanceId = this.DiagramHostInstanceId;
            ActionUtility.RaiseStartAtomicActionEvent( diagramHostInstanceId, "Convert to line connectors", "Convert a set of cardinal curve connectors to line connectors" );
            invalidateOnInternalSuspend = this.ContextMenuObjects.Count > 30 || this.ContextMenuObjects.Count > elementContainer.Elements.Count / 2 && this.ContextMenuObjects.Count > 10;
            if ( invalidateOnInternalSuspend )
            {
               elementContainer.BeginUpdate(true, false, true);
               page.SelectedElements.DelayCollectionChangedEvent(true, true);
            }
         }
         foreach ( ConnectorCardinalCurve element in this.ContextMenuObjects )
         {
            if ( element.CanBeConverted() )
            {
               ConnectorFunctionality.ConvertToLineConnector( element, true );
            }
         }
         if ( this.ContextMenuObjects.Count > 1 )
         {
            if ( invalidateOnInternalSuspend )
            {
               page.SelectedElements.DelayCollectionChangedEvent(false, true);
               elementContainer.EndUpdate(true, false, true);
            }
            ActionUtility.RaiseEndAtomicActionEvent( diagramHostInstanceId, false );
         }
      }


      /// <summary>
      /// Handles the MenuItem Click event for the context menu 'To routing connector' item.
      /// </summary>
      [Description( "Handles the MenuItem Click event for the context menu 'To routing connector' item." )]
      private void OnContextMenuToRoutingConnectorClicked( object sender, EventArgs e )
      {
         // Same flow as the cardinal-curve handler, including the atomic action and the suspension
         // threshold, but each object goes to ConvertToRoutingConnector.
         Guid diagramHostInstanceId = Guid.Empty;
         bool invalidateOnInternalSuspend = false;
         IElementContainer elementContainer = this.Container;
         Page page = this.Page;
         if ( this.ContextMenuObjects.Count > 1 )
         {
            diagramHostInstanceId = this.DiagramHostInstanceId;
            ActionUtility.RaiseStartAtomicActionEvent( diagramHostInstanceId, "Convert to routing connectors", "Convert a set of cardinal curve connectors to routing connectors" );
            invalidateOnInternalSuspend = this.ContextMenuObjects.Count > 30 || this.ContextMenuObjects.Count > elementContainer.Elements.Count / 2 && this.ContextMenuObjects.Count > 10;
            if ( invalidateOnInternalSuspend )
            {
               elementContainer.BeginUpdate(true, false, true);
               page.SelectedElements.DelayCollectionChangedEvent(true, true);
            }
         }
         foreach ( ConnectorCardinalCurve element in this.ContextMenuObjects )
         {
            if ( element.CanBeConverted() )
            {
               ConnectorFunctionality.ConvertToRoutingConnector( element, true );
            }
         }
         if ( this.ContextMenuObjects.Count > 1 )
         {
            if ( invalidateOnInternalSuspend )
            {
               page.SelectedElements.DelayCollectionChangedEvent(false, true);
               elementContainer.EndUpdate(true, false, true);
            }
            ActionUtility.RaiseEndAtomicActionEvent( diagramHostInstanceId, false );
         }
      }      

      #endregion Handlers for user interaction

      #region Internal representation of the cardinal curve
      /// <summary>
      /// After the base handling, a Refresh with no element renormalises the curve. This is skipped
      /// during deserialisation, so the loaded geometry and transforms are kept as stored.
      /// </summary>
      protected override void OnInternalGeometryCollectionChanged( object sender, CollectionChangeEventArgs e )
      {
         base.OnInternalGeometryCollectionChanged( sender, e );
         if ( !this.Deserializing && e.Action == CollectionChangeAction.Refresh && e.Element == null )
         {
            this.UpdateInternalCurve();
         }
      }

      /// <summary>
      /// Normalisation runs first, so the base method recomputes control points from the
      /// chord-aligned curve.
      /// </summary>
      protected override void UpdateCardinalCurveControlPoints()
      {
         this.UpdateInternalCurve();
         base.UpdateCardinalCurveControlPoints();
      }

      private void UpdateInternalCurve()
      {
         // Guards against re-entrancy.
         if ( !this.updatingInternalCurve )
         {
            this.updatingInternalCurve = true;
            // Measures, at the start point, the angle between a reference point one chord length
            // along the x axis and the end point, which gives the chord's direction. For example,
            // with start (0,0) and end (0,5) the reference is (5,0), so the angle lies between
            // those two directions.
            Measurement.Angle angle = GenericGeometry2D.CalculateAngle( this.InternalCurve.StartPoint, new Point2D( this.InternalCurve.StartPoint.X + ( new Geometry2D.Line( this.InternalCurve.StartPoint, this.InternalCurve.EndPoint ) ).Length, this.InternalCurve.StartPoint.Y ), this.InternalCurve.EndPoint );
            // When the angle is empty, the curve and its transforms are left unchanged.
            if ( !angle.IsEmpty )
            {
               // Existing transforms are cleared, so the rotation applied at the end replaces any
               // earlier rotation rather than adding to it.
               ClearTransforms();
               IxdaLio.DrariRix.Geometry2D.TransformOperationQueue transformInverse = new IxdaLio.DrariRix.Geometry2D.TransformOperationQueue();
               using ( transformInverse )
               {
                  // Inverting a rotation about the start point turns every copied point back by
                  // the chord angle, so the intrinsic curve has its chord along the x axis. The
                  // isEmpty result is not checked.
                  transformInverse.Enqueue( new TransformRotate( angle, InternalCurve.StartPoint ) );
                  Point2D[] pointArray = new Point2D[InternalCurve.Count];
                  InternalCurve.CopyTo( pointArray, 0 );
                  bool isEmpty;
                  transformInverse.InvertPoints( pointArray, out isEmpty );
                  // The rebuilt curve keeps the old tension, so only its orientation changes.
                  Geometry2D.CardinalCurve intrinsicCurve = new IxdaLio.DrariRix.Geometry2D.CardinalCurve( pointArray, 0, this.InternalCurve.Tension );
                  this.InternalCurve = intrinsicCurve;
                  // Reapplies the chord angle as an element rotation about StartPoint, so the
                  // visible curve stays where it was.
                  Rotate( angle, this.StartPoint ); 
               }
            }
            this.updatingInternalCurve = false;
         }
      } 
      #endregion Internal representation of the cardinal curve

      #region ConnectorCardinalCurve: Public properties
      /// <summary>
      /// Gets or sets the angle of rotation.
      /// </summary>
      /// <value>
      /// The angle of rotation.
      /// </value>
      [Description( "Angle of rotation. To rotate the element clockwise, enter a positive value. To rotate the element counterclockwise, enter a negative value. The rotation is relative to the current location of the element's PinPoint." )]
      [Recordable( false )]
      [Category( "Size and location" )]
      [ReadOnly( true )]
      [Hookable( false )]
      new public IxdaLio.DrariRix.Measurement.Angle Angle
      {
         // Hides the base Angle only to attach ReadOnly and the other attributes for the property
         // grid; get and set forward unchanged.
         get
         {
            return base.Angle;
         }
         set
         {
            base.Angle = value;
         }
      }

      /// <summary>
      /// Gets the Element capabilities.
      /// </summary>
      public override ElementCapabilities Capabilities
      {
         get
         {
            // The base capabilities are trimmed with XOR, and each XOR runs only after a check
            // that the flag is present, so no flag is ever added.
            ElementCapabilities capabilities = base.Capabilities;
            
            if ( this.buildingMenuInBaseClass && ( capabilities & ElementCapabilities.CanConvert ) == ElementCapabilities.CanConvert )
            {
               // Disable conversion if we're building a context menu for several connectors. No use trying to convert a connector into itself.
               capabilities = capabilities ^ ElementCapabilities.CanConvert;
            }

            // CanFlipXY is removed in every case, not only during menu building.
            if ( ( capabilities & ElementCapabilities.CanFlipXY ) == ElementCapabilities.CanFlipXY )
            {
               // The ConnectorCardinalCurve does not support FlipXY. Ignore the base capability.
               capabilities = capabilities ^ ElementCapabilities.CanFlipXY;
            }
            return capabilities;
         }
      }

      /// <summary>
      /// Returns the element as an object of type Element that implements the IConnector interface
      /// </summary>
      /// <value>The element itself expressed as type the IConnector interface.</value>
      [Hookable( false )]
      Element IConnector.Element
      {
         // The IConnector view is this element itself.
         get
         {
            return this;
         }
      }

      /// <summary>
      /// Gets or sets the end point.
      /// </summary>
      /// <value>The end point.</value>
      [Browsable( false )]
      public override Point2D EndPoint
      {
         get
         {
            return base.EndPoint;
         }
         set
         {
            // Assigning the current end point does nothing, and assigning the start point's
            // coordinates throws ArgumentException. The end is otherwise moved in two steps, a
            // scale and then a rotation, both about StartPoint.
            Point2D logicalPosition = this.EndPoint;
            if ( logicalPosition != value )
            {
               if ( value == this.StartPoint )
               {
                  throw new ArgumentException( "Cardinal curve connector does not support setting the same end point coordinates as start point coordinates.", "value" );
               }
               // Set the rotation
               Measurement.Angle rotation = GenericGeometry2D.CalculateAngle( this.StartPoint, logicalPosition, value );
               // The old and new chord lengths are measured from the fixed start point. When
               // either length is empty the scaling step is skipped and only the rotation applies.
               Measurement.MeasurementUnit oldLength = new Geometry2D.Line( this.StartPoint, logicalPosition ).Length;
               Measurement.MeasurementUnit newLength = new Geometry2D.Line( this.StartPoint, value ).Length;
               if ( !oldLength.IsEmpty && !newLength.IsEmpty )
               {
                  // The factor comes from Scale(newLength, oldLength). It is applied to the first
                  // axis only, with 1 for the second, and only when it differs from 1 and CanScale
                  // allows it.
                  float scaleFactor = (float)new Scale( newLength, oldLength ).Value;
                  // Set the scale
                  if ( scaleFactor != 1.0F && this.CanScale(scaleFactor, 1.0F, this.EndPoint) )
                  {
                     this.Scale( scaleFactor, 1.0F, this.StartPoint );
                  }
               }
               // Rotation uses the angle at the start point between the old and new end positions,
               // so after scaling the end swings onto the target. The rotation is skipped when the
               // angle is empty or CanRotate refuses.
               if ( !rotation.IsEmpty && this.CanRotate(rotation, this.StartPoint) )
               {
                  // Rotate around the start point 
                  this.Rotate( rotation, this.StartPoint );
               }
            }
         }
      }

      /// <summary> 
      /// Gets a string that represents the element type, used in generic messages.
      /// </summary>
      /// <value>The element type.</value>
      [Browsable( false )]
      public override string FriendlyTypeName
      {
         get
         {
            // Returns the base name unless that name is exactly "CardinalCurve", in which case
            // "CardinalCurveConnector" is used instead.
            string typeName = "CardinalCurveConnector";
            string cardinalTypeName = base.FriendlyTypeName;
            if ( cardinalTypeName != "CardinalCurve" )
            {
               typeName = cardinalTypeName;
            }
            return typeName;
         }
      }

      /// <summary>
      /// Gets or sets the start point.
      /// </summary>
      /// <value>The start point.</value>
      [Browsable( false )]
      public override Point2D StartPoint
      {
         get
         {
            return base.StartPoint;
         }
         set
         {
            // Mirrors the EndPoint setter with EndPoint as the fixed pivot. Assigning the current
            // start does nothing, and assigning the end's coordinates throws ArgumentException.
            Point2D logicalPosition = this.StartPoint;
            if ( logicalPosition != value )
            {
               if ( value == this.EndPoint )
               {
                  throw new ArgumentException( "Cardinal curve connector does not support setting the same start point coordinates as end point coordinates.", "value" );
               }
               // Set the rotation
               Measurement.Angle rotation = GenericGeometry2D.CalculateAngle( this.EndPoint, logicalPosition, value );
               // The lengths are measured from the end point, so the scale step, skipped when
               // either length is empty, stretches the element along the chord away from the end.
               Measurement.MeasurementUnit oldLength = new Geometry2D.Line( this.EndPoint, logicalPosition ).Length;
               Measurement.MeasurementUnit newLength = new Geometry2D.Line( this.EndPoint, value ).Length;
               if ( !oldLength.IsEmpty && !newLength.IsEmpty )
               {
                  // The factor comes from Scale(newLength, oldLength). It is applied to the first
                  // axis only, with 1 for the second, about EndPoint and only when it differs from
                  // 1 and CanScale allows it.
                  float scaleFactor = (float)new Scale( newLength, oldLength ).Value;
                  // Set the scale
                  if ( scaleFactor != 1.0F && this.CanScale(scaleFactor, 1.0F, this.EndPoint))
                  {
                     this.Scale( scaleFactor, 1.0F, this.EndPoint );
                  }
               }
               // The rotation by the angle at the end point between the old and new start moves
               // the start onto the target; it is skipped when the angle is empty or CanRotate
               // refuses.
               if ( !rotation.IsEmpty && this.CanRotate(rotation, this.EndPoint))
               {
                  // Rotate around the end point ( => use end point as rotation center point )
                  this.Rotate( rotation, this.EndPoint );
               }
            }
         }
      }
      
      #endregion ConnectorCardinalCurve: Public properties
   }
}
