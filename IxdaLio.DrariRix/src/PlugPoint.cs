using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Tool object that dynamically represents plugging point at connected location.
	/// </summary>
	[TypeConverter (typeof (IxdaLio.DrariRix.Design.ConnectionPointConverter))]
	public class PlugPoint: ElementPoint, ICloneable
	{
		private ConnectionPoint connectedTo;
		private Color fillColorGlued;
		private Element proxyElementForInteractiveMove;
		private PlugPointType type;
		
		#region // Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		protected PlugPoint (StructuredDeserializationArchive archive): base (archive)
		{
			this.fillColorGlued = Color.Red;
		} // PlugPoint
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public PlugPoint ()
		{
			this.fillColorGlued = Color.Red;
		} // PlugPoint

		/// <summary>
		/// Constructor.
		/// </summary>
		public PlugPoint (PlugPointType type,
			ElementPointPositionType position):
			base (position)
		{
			// Set color used for points when glued and construct point
			this.fillColorGlued = Color.Red;
			this.type = type;
			this.FillColor = Color.Beige;
			this.ShapeType = ElementPointShapeType.CrossedSquare;
			this.rarelyModifiedPropertiesNeedSerialization = false;
		} // PlugPoint
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public PlugPoint (PlugPointType type,
			ElementPointPositionType position,
			Point2DExtended offset):
			base (position, offset)
		{
			// Set color used for points when glued and construct point
			this.fillColorGlued = Color.Red;
			this.type = type;
			this.FillColor = Color.Beige;
			this.ShapeType = ElementPointShapeType.CrossedSquare;
			this.rarelyModifiedPropertiesNeedSerialization = false;
		} // PlugPoint
		#endregion

		#region // Methods
		/// <summary>
		/// Applies the given offset to the given element.
		/// </summary>
		protected virtual Size2D ApplyOffset (Element element, Size2D offset)
		{
			if (element == null)
			{ throw new ArgumentNullException ("element"); }
			
			switch (this.Type)
			{
				case PlugPointType.Start:
				{
					Point2D point = element.StartPoint;
					point.Offset (offset);
					element.StartPoint = point;
					// The element may clamp or snap the point it is given, so the offset is
					// reduced by the part that was not applied. For example, an offset of (10, 0)
					// that the element clamps to (6, 0) returns (6, 0).
					offset = offset - (Size2D) (point - element.StartPoint);
					break;
				} // case
				case PlugPointType.End:
				{
					Point2D point = element.EndPoint;
					point.Offset (offset);
					element.EndPoint = point;
					offset = offset - (Size2D) (point - element.EndPoint);
					break;
				} // case
				default:
				{ throw new NotImplementedException (string.Format ("Support for PlugPointType.{0} not implemented", this.Type)); }
			} // switch

			return offset;
		} // ApplyOffset

		/// <summary>
		/// Check whether the given plug point type is compatible with the given connection point type.
		/// </summary>
		public static bool CheckConnectionPointTypeCompatibility (PlugPointType plugPointType, ConnectionPointType connectionPointType)
		{
			switch (plugPointType)
			{
				case PlugPointType.Start:
				{
					// A start plug cannot attach to an Input point and an end plug cannot attach
					// to an Output point; all other pairs are allowed.
					if (connectionPointType == ConnectionPointType.Input)
					{ return false; }
					break;
				} // case
				case PlugPointType.End:
				{
					if (connectionPointType == ConnectionPointType.Output)
					{ return false; }
					break;
				} // case
				default:
				{ throw new NotImplementedException (string.Format ("Support for PlugPointType.{0} not implemented", plugPointType)); }
			} // switch
			
			return true;
		} // CheckConnectionPointTypeCompatibility

		#region ICloneable Members
		/// <summary>
		/// Creates a new element point that is a copy of the current instance
		/// </summary>
		public override object Clone ()
		{
			PlugPoint newElementConnector = new PlugPoint (this.Type, this.PositionType, this.Offset);
			newElementConnector.FillColor = this.FillColor;
			newElementConnector.OutlineColor = this.OutlineColor;
			newElementConnector.ShapeSize = this.ShapeSize;
			newElementConnector.ShapeType = this.ShapeType;
			newElementConnector.FillColorGlued = this.FillColorGlued;
			newElementConnector.Locked = this.Locked;
			
			newElementConnector.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;
			
			return newElementConnector;
		} // Clone
		#endregion
		
		/// <summary>
		/// Creates proxy plug point.
		/// </summary>
		public static PlugPoint CreateProxy (Element owner,
			PlugPointType type,
			ElementPointPositionType position)
		{
			PlugPoint newCurvePoint = new PlugPoint (type, position);
			newCurvePoint.SetOwner (owner);
			
			return newCurvePoint;
		} // CreateProxy
		
		/// <summary>
		/// Creates proxy plug point.
		/// </summary>
		public static PlugPoint CreateProxy (Element owner,
			PlugPointType type,
			ElementPointPositionType position,
			Point2DExtended offset)
		{
			PlugPoint newCurvePoint = new PlugPoint (type, position, offset);
			newCurvePoint.SetOwner (owner);
			
			return newCurvePoint;
		} // CreateProxy
		
		
		/// <summary>
		/// Creates proxy element for interactive move.
		/// </summary>
		protected virtual Element CreateProxyForInteractiveMove ()
		{
			if (this.Owner == null)
			{ return null; }
			
			// Remember if document was originally dirty
			bool wasDirty = this.Owner.Page != null && this.Owner.Page.Document != null ? this.Owner.Page.Document.IsDirty : false;
			
			// Create element to represent the connector during interactive move (while plug point is disconnected)
			Element element = null;
			if (this.Owner is PrimitiveElement || this.Owner is Custom1DElement  || this.Owner is Custom2DElement)
			{ element = this.Owner.Clone () as Element; }
			else if (this.Owner is ElementContainer && this.Owner.Behavior.ResizeChildren != ResizeChildren.NoChange ||
				this.Owner.GetGeometry (false).Length > 7)
			{ element = this.Owner.FrameRectangle.ToElement (); }
			else
			{
				// Move everything represented by the element
				Shape shape = ElementFunctionality.ConvertToShape (this.Owner, false);
				foreach (ShapePrimitive primitive in shape.Primitives)
				{ primitive.UsesOwnerStyle = true; }
				element = shape;
			} // else
			
			// Set proxy owner to allow the element to find any primitive index that has been set
			element.ProxyOwner = this.Owner;
			
			// Setup proxy element to show the owner
			ElementBehavior elementBehavior = element.Behavior;
			elementBehavior.ShowInNormalState |= ShowElementAttributes.PlugPoints;
			
			// Restore dirty status cleared as a result of interactive primitive manipulation
			if (!wasDirty && this.Owner.Page != null && this.Owner.Page.Document != null && this.Owner.Page.Document.IsDirty)
			{ this.Owner.Page.Document.IsDirty = false; }
			
			return element;
		} // CreateProxyForInteractiveMove
		
		#region // Events
		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		public override void Deserialize (StructuredDeserializationArchive archive)
		{
			// Deserialize element point
			base.Deserialize (archive);
			
			int versionUsed = archive.ReadVersion (1, 0, 0, 2);

			this.type = (PlugPointType) archive.ReadInt32 ();
			this.connectedTo = archive.ReadObject () as ConnectionPoint;
			
			// From version 1.0.0.1, plug point supports having different fill color when glued
			if (versionUsed >= DottedVersion.BuildVersion (1, 0, 0, 1))
			{
				if (versionUsed >= DottedVersion.BuildVersion (1, 0, 0, 2))
				{
					if (rarelyModifiedPropertiesNeedSerialization)
					{ this.fillColorGlued = archive.ReadColor (); }
				} // if
				else
				{ this.fillColorGlued = archive.ReadColor (); }
			} // if

			if (versionUsed < DottedVersion.BuildVersion (1, 0, 0, 2))
			{
				// Older files have no flag, so it is derived: it is set when any of these
				// properties differs from its constructor default, so a later save keeps the
				// value.
				rarelyModifiedPropertiesNeedSerialization |=
					this.OutlineColor != Color.Beige ||
					this.ShapeType != ElementPointShapeType.CrossedSquare ||
					this.FillColorGlued != Color.Red;
			} // if
			else
			{
				if (!rarelyModifiedPropertiesNeedSerialization)
				{
					// Without the flag the rarely modified values were not stored, so the
					// constructor defaults are restored.
					this.FillColor = Color.Beige;
					this.ShapeType = ElementPointShapeType.CrossedSquare;
					this.rarelyModifiedPropertiesNeedSerialization = false;
				} // if
			} // else

			// Hook events
			this.HookConnectionPointEvents ();
			this.HookOwnerEvents ();
		} // Deserialize
		
		/// <summary>
		/// Releases the resources used by this <see cref="Object"/>.
		/// </summary>
		public override void Dispose ()
		{
			try
			{
				if (!this.Disposed)
				{
					this.UnhookOwnerEvents ();
				
					this.UnhookConnectionPointEvents ();
					this.connectedTo = null;
				} // if
			} // try
			finally
			{ base.Dispose (); }
		} // Dispose

		/// <summary>
		/// Renders the connector using the given rendering engine.
		/// NOTE Owned element is rendered interactively by requesting a translate of rendering surface
		/// </summary>
		public override void DrawTool (IRenderEngine engine,
			Size2D offset)
		{
			// Make sure we have an owner to prepare representation for
			if (this.Owner == null)
			{ return; }
			
			// The proxy is shifted by the drag offset only for rendering, then moved back so its
			// stored point stays at this plug point's location between calls.
			bool emptyOffset = offset.IsEmpty;
			if (!emptyOffset)
			{ this.ApplyOffset (this.proxyElementForInteractiveMove, offset); }

			this.proxyElementForInteractiveMove.Render (engine);
			
			if (!emptyOffset)
			{
				// Moving back uses the gap between this.Location and the proxy's end rather than
				// negating the offset, because ApplyOffset may have applied only part of the
				// offset.
				Size2D backOffset = (Size2D) (this.Location - (this.Type == PlugPointType.Start ?
					this.proxyElementForInteractiveMove.StartPoint : this.proxyElementForInteractiveMove.EndPoint));
				this.ApplyOffset (this.proxyElementForInteractiveMove, backOffset);
			} // if
		} // DrawTool

		/// <summary>
		/// Ends interactive move - discard proxy
		/// </summary>
		public override void EndInteractiveMove ()
		{
			if (this.proxyElementForInteractiveMove != null)
			{
				this.proxyElementForInteractiveMove.Style.Dispose ();
				this.proxyElementForInteractiveMove.Dispose ();
				this.proxyElementForInteractiveMove = null;
			} // if

			base.EndInteractiveMove ();
		} // EndInteractiveMove

		/// <summary>
		/// Returns the rendering area of the tool inside the given owner, accounting for being repainted
		/// with the provided offset (adding the non-offset area and the offset area is returned to achieve this).
		/// NOTE Render area of contained element has to be returned as well
		/// </summary>
		public override Rectangle2D GetToolBoundingRectangle (Rectangle2D boundingRect,
			Size2D offset)
		{
			boundingRect = base.GetToolBoundingRectangle (boundingRect, offset);

			if (this.Owner != null && this.proxyElementForInteractiveMove != null)
			{
				bool emptyOffset = offset.IsEmpty;
				if (!emptyOffset)
				{ this.ApplyOffset (this.proxyElementForInteractiveMove, offset); }

				// The proxy is offset in the same way as in DrawTool, so the area to repaint
				// covers the proxy where it is drawn during the drag.
				IGeometryPrimitive pointBoundingRectangle = (IGeometryPrimitive) this.proxyElementForInteractiveMove.GetRenderArea (typeof (ElementPoint));
				pointBoundingRectangle = CoordinateConverter.ContainerToPage (this.proxyElementForInteractiveMove, pointBoundingRectangle);

				if (!emptyOffset)
				{
					Size2D backOffset = (Size2D) (this.Location - (this.Type == PlugPointType.Start ?
						this.proxyElementForInteractiveMove.StartPoint : this.proxyElementForInteractiveMove.EndPoint));
					this.ApplyOffset (this.proxyElementForInteractiveMove, backOffset);
				} // if

				boundingRect.Union (pointBoundingRectangle.Bounds);
			} // if
			
			return boundingRect;
		} // GetToolBoundingRectangle
		
		/// <summary>
		/// Hooks connection point events.
		/// </summary>
		protected void HookConnectionPointEvents ()
		{
			if (this.connectedTo != null)
			{
				this.connectedTo.PropertyChanging += new PropertyChangedEventHandler (this.OnConnectionPointPropertyChanging);
				this.connectedTo.PropertyChanged += new PropertyChangedEventHandler (this.OnConnectionPointPropertyChanged);

				this.HookConnectionPointOwnerEvents ();
			} // if
		} // HookConnectionPointEvents
		
		/// <summary>
		/// Hooks connection point owner chain.
		/// </summary>
		protected virtual void HookConnectionPointOwnerEvents ()
		{
			if (this.connectedTo != null && this.connectedTo.Owner != null)
			{ this.HookConnectionPointOwnerEvents (this.connectedTo.Owner); }
		} // HookConnectionPointOwnerEvents
		
		/// <summary>
		/// Hooks connection point owner chain.
		/// </summary>
		protected void HookConnectionPointOwnerEvents (Element startFrom)
		{
			Element owner = startFrom;
			while (owner != null)
			{
				owner.PropertyChanging += new PropertyChangedEventHandler (this.OnConnectionPointOwnerPropertyChanging);
				owner.PropertyChanged += new PropertyChangedEventHandler (this.OnConnectionPointOwnerPropertyChanged);

				owner = owner.Container as Element;
			} // while
		} // HookConnectionPointOwnerEvents
		
		/// <summary>
		/// Hooks element events.
		/// </summary>
		protected virtual void HookOwnerEvents ()
		{
			if (this.Owner != null)
			{ this.Owner.PropertyChanged += new PropertyChangedEventHandler (this.OnOwnerPropertyChanged); }
		} // HookOwnerEvents

		/// <summary>
		/// Moves plug point with the specified offset.
		/// </summary>
		public override void Move (Size2D offset)
		{
			if (offset.IsEmpty)
			{ return; }

			if (this.PositionType == ElementPointPositionType.Custom && this.Owner != null && this.Owner.GetElementPointCallbackSupported (this))
			{ this.Owner.MoveElementPointCallback (this, offset); }
			else
			{
				if (this.Owner != null)
				{ this.ApplyOffset (this.Owner, offset); }
				else
				{ base.Move (offset); }
			} // else
		} // Move

		/// <summary>
		/// Called when a frame owner changes.
		/// </summary>
		protected virtual void OnConnectionPointOwnerPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			Element frame = sender as Element;
			bool recalculateLocation = !frame.Deserializing && !frame.PreservePageDataOnContainerChange;
			if (frame.Container != null && frame.Container is Element)
			{
				// The position is not recalculated while a container is deserializing or in a bulk
				// update, to avoid work on incomplete state.
				recalculateLocation &= !(frame.Container as Element).Deserializing && !frame.Container.BulkUpdate;

				// A frame that moves to a new container gets the new ancestor chain hooked; the
				// old chain was unhooked in the Changing handler.
				if (e.PropertyName == "Container")
				{ this.HookConnectionPointOwnerEvents (frame.Container as Element); }
			} // if

			if (recalculateLocation && this.Owner.Application != null)
			{
				// Only undo and redo move the plug point here, because action recording is
				// switched off when it is updated.
				if (this.Owner.Application.CurrentInteractiveOperation == InteractiveOperation.Undo ||
					this.Owner.Application.CurrentInteractiveOperation == InteractiveOperation.Redo)
				{ this.UpdateConnectedPlugPointLocation (); }
			} // if
		} // OnConnectionPointOwnerPropertyChanged
		
		/// <summary>
		/// Called when frame owner is about to change.
		/// </summary>
		protected virtual void OnConnectionPointOwnerPropertyChanging (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Container")
			{
				Element frame = sender as Element;
				// The old ancestors are unhooked before the container changes, because once it
				// changes the old chain can no longer be reached from the frame.
				if (frame.Container != null && frame.Container is Element)
				{ this.UnhookConnectionPointOwnerEvents (frame.Container as Element); }
			} // if
		} // OnConnectionPointOwnerPropertyChanging

		/// <summary>
		/// Called when connection point has changed.
		/// </summary>
		protected virtual void OnConnectionPointPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			// Make sure that plug point and connection point type is still compatible
			if (e.PropertyName == "Type")
			{
				// When the connection point changes type so the plug no longer fits, only the
				// reference is cleared.
				if (!CheckConnectionPointTypeCompatibility (this.Type, this.connectedTo.Type))
				{
					// Do not use this.DisconnectFrom () - the connection point is not disconnecting (see implementation there)
					this.ConnectedTo = null;
					return;
				} // if
			} // if

			// Response to the owner update of the connection point by hooking the changing events again
			else if (e.PropertyName == "Owner")
			{
				this.HookConnectionPointOwnerEvents ();
				this.UpdateConnectedPlugPointLocation ();
				return;
			} // else if

			// Response to the local offset change of the connection point by updating the location
			else if (e.PropertyName == "Offset")
			{
				this.UpdateConnectedPlugPointLocation ();
				return;
			} // else if

			// Response to the location change of the connection point by updating the location
			else if (e.PropertyName == "PositionType")
			{ this.UpdateConnectedPlugPointLocation (); } // else if
		} // OnConnectionPointPropertyChanged
		
		/// <summary>
		/// Called when connection point is about to change.
		/// </summary>
		protected virtual void OnConnectionPointPropertyChanging (object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Owner")
			{ this.UnhookConnectionPointOwnerEvents (); }
		} // OnConnectionPointPropertyChanging
		
		/// <summary>
		/// Called when element has changed.
		/// </summary>
		protected virtual void OnOwnerPropertyChanged (object sender, PropertyChangedEventArgs e)
		{}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		public override void Serialize (StructuredSerializationArchive archive)
		{
			base.Serialize (archive);
			
			// 1.0.0.1: Support the FillColorGlued
			// 1.0.0.2: Support choice not to serialize rarely modified properties
			archive.WriteVersion (1, 0, 0, 2);

			archive.Write ((int) this.type);
			archive.WriteObject (this.connectedTo);

			// This must match Deserialize: the glued colour is written only under the same flag
			// that is tested when reading.
			if (rarelyModifiedPropertiesNeedSerialization)
			{ archive.Write (this.fillColorGlued); }
		} // Serialize
		
		/// <summary>
		/// Sets owner of the plug point.
		/// </summary>
		protected internal override void SetOwner (Element owner)
		{
			// Events are unhooked from the old owner before the switch so handlers never stay on
			// an element the point has left.
			this.UnhookOwnerEvents ();
			base.SetOwner (owner);
			this.HookOwnerEvents ();
		} // SetOwner

		/// <summary>
		/// Starts interactive move - create proxy
		/// </summary>
		public override void StartInteractiveMove ()
		{
			base.StartInteractiveMove ();

			if (this.Owner != null)
			{
				this.proxyElementForInteractiveMove = this.CreateProxyForInteractiveMove ();

				// Create transparent and lined proxy element
				Style style = new Style ("ProxyElementForMove", this.Owner.Style);
				style.OutlineProperties.DashStyle = LineDashStyle.Dash;
				Color color = Element.FrameNormalColor;
				style.OutlineProperties.Color = color;
				color = style.FillProperties.Color;
				// Alpha 128 makes the proxy about half transparent and keeps the original RGB.
				style.FillProperties.Color = Color.FromArgb (128, color.R, color.G, color.B);
				color = style.FillProperties.EndColor;
				style.FillProperties.EndColor = Color.FromArgb (128, color.R, color.G, color.B);
				color = style.TextProperties.Color;
				style.TextProperties.Color = Color.FromArgb (128, color.R, color.G, color.B);
				this.proxyElementForInteractiveMove.Style = style;
			} // if
		} // StartInteractiveMove
		
		/// <summary>
		/// Unhooks connection point events.
		/// </summary>
		protected void UnhookConnectionPointEvents ()
		{
			if (this.connectedTo != null)
			{
				this.connectedTo.PropertyChanging -= new PropertyChangedEventHandler (this.OnConnectionPointPropertyChanging);
				this.connectedTo.PropertyChanged -= new PropertyChangedEventHandler (this.OnConnectionPointPropertyChanged);
				
				this.UnhookConnectionPointOwnerEvents ();
			} // if
		} // UnhookConnectionPointEvents
		
		/// <summary>
		/// Unhooks connection point owner chain.
		/// </summary>
		protected virtual void UnhookConnectionPointOwnerEvents ()
		{
			if (this.connectedTo != null && this.connectedTo.Owner != null)
			{ this.UnhookConnectionPointOwnerEvents (this.connectedTo.Owner); }
		} // UnhookConnectionPointOwnerEvents
		
		/// <summary>
		/// Unhooks connection point owner chain.
		/// </summary>
		protected void UnhookConnectionPointOwnerEvents (Element startFrom)
		{
			Element owner = startFrom;
			while (owner != null)
			{
				owner.PropertyChanging -= new PropertyChangedEventHandler (this.OnConnectionPointOwnerPropertyChanging);
				owner.PropertyChanged -= new PropertyChangedEventHandler (this.OnConnectionPointOwnerPropertyChanged);

				owner = owner.Container as Element;
			} // while
		} // UnhookConnectionPointOwnerEvents
		
		/// <summary>
		/// Unhooks element events.
		/// </summary>
		protected virtual void UnhookOwnerEvents ()
		{
			if (this.Owner != null)
			{ this.Owner.PropertyChanged -= new PropertyChangedEventHandler (this.OnOwnerPropertyChanged); }
		} // UnhookOwnerEvents

		/// <summary>
		/// Updates the location of the connected plug point. Used when when this plug point is moved.
		/// </summary>
		protected internal virtual void UpdateConnectedPlugPointLocation ()
		{
			if (this.Owner == null || this.Owner.Deserializing || this.ConnectedTo == null || this.ConnectedTo.Owner == null)
			{ return; }

			// Avoid recording of the current operation of moving
			Document document = this.Owner.Document;
			bool recording = false;
			// Moving the connector end to follow the connection point is not recorded as its own
			// undoable action; the finally block restores recording even if an exception is
			// thrown.
			if (document != null && document.RecordingActions)
			{
				recording = true;
				document.RecordingActions = false;
			} // if

			try
			{
				Point2D point = this.ConnectedTo.Location;

				// Transform between container coordinates
				if (this.Owner.Container != this.ConnectedTo.Owner.Container)
				{
					point = CoordinateConverter.ContainerToWorld (this.ConnectedTo.Owner, point);
					point = CoordinateConverter.WorldToContainer (this.Owner, point);
				} // if

				switch (this.Type)
				{
					case PlugPointType.Start:
					{
						this.Owner.StartPoint = point;
						break;
					} // case

					case PlugPointType.End:
					{
						this.Owner.EndPoint = point;
						break;
					} // case

					default:
					{ throw new NotImplementedException (string.Format ("Support for PlugPointType.{0} not implemented", this.Type)); }
				} // switch
			} // try
			finally
			{
				if (recording)
				{ document.RecordingActions = true; }
			} // finally
		} // UpdateConnectedPlugPointLocation
		#endregion
		#endregion

		#region // Properties
		/// <summary>
		/// Cursor to show while clicking is performed.
		/// </summary>
		[Browsable (false), Hookable (false)]
		public override Cursor ClickedCursor { get { return ElementPointCursorHelper.Move; } }
		
		/// <summary>
		/// Connection point this plugging is pointing at.
		/// </summary>
		[Browsable (false), Hookable (false), Recordable (true)]
		public ConnectionPoint ConnectedTo
		{
			get { return this.connectedTo; }
			set
			{
				if (this.connectedTo != value)
				{
					// Inform connection point before connection destination is changed
					if (this.Owner != null &&
						this.connectedTo != null && this.connectedTo.Owner != null)
					{
						this.connectedTo.Owner.DisconnectingFromPlugPoint (this.connectedTo, this);
						this.Owner.UnpluggingFromConnectionPoint (this, this.connectedTo);
					} // if

					// Inform connection point before connection destination is changed
					if (this.Owner != null &&
						value != null && value.Owner != null)
					{
						value.Owner.ConnectingToPlugPoint (value, this);
						this.Owner.PluggingIntoConnectionPoint (this, value);
					} // if

					// Raise PropertyChanging event
					this.RaisePropertyChangingEvent ("ConnectedTo");

					// Remove event hooks from the old connected connection point
					this.UnhookConnectionPointEvents ();

					// Assign reference to the connection point
					ConnectionPoint oldConnection = this.connectedTo;
					this.connectedTo = value;

					// Remove plug point from the connection point
					// NOTE The plug point can be already removed from the connected point when clearing the connections is done (see ElementContainer)
					// NOTE and any connection point has been deserialized before this plug point, restoring the connection reference
					// NOTE The only way to be sure is to check the ConnectionsCount and Connections collection for the plug point
					if (oldConnection != null && oldConnection.ConnectionsCount > 0 && oldConnection.Connections.Contains (this))
					{ oldConnection.Connections.Remove (this); }

					// Add plug point to the new connection point
					if (this.connectedTo != null && !this.connectedTo.Connections.Contains (this))
					{ this.connectedTo.Connections.Add (this); }

					// Respond to the connection point (set location to the connected point location)
					if (this.connectedTo != null)
					{ this.UpdateConnectedPlugPointLocation (); }

					// Hook event hook to the new connected connection point
					this.HookConnectionPointEvents ();
					
					// Raise PropertyChanged event
					this.RaisePropertyChangedEvent ("ConnectedTo");

					// Inform old connection point after connection destination is changed
					if (this.Owner != null && oldConnection != null && oldConnection.Owner != null)
					{
						this.Owner.UnpluggedFromConnectionPoint (this, oldConnection);
						oldConnection.Owner.DisconnectedFromPlugPoint (oldConnection, this);
					} // if
					
					// Inform new connection point after connection destination is changed
					if (this.Owner != null && this.connectedTo != null && this.connectedTo.Owner != null)
					{
						this.connectedTo.Owner.ConnectedToPlugPoint (this.connectedTo, this);
						this.Owner.PluggedIntoConnectionPoint (this, this.connectedTo);
					} // if
				} // if
			} // set
		} // ConnectedTo
		
		/// <summary>
		/// Gets description for the element point. Intended to be used in element point selection user interfaces.
		/// </summary>
		[Browsable (false)]
		public override string Description { get { return string.Format ("PlugPoint - {0}", this.Type); } }
		
		/// <summary>
		/// Cursor to show while dragging is performed.
		/// </summary>
		[Browsable (false), Hookable (false)]
		public override Cursor DraggedCursor { get { return ElementPointCursorHelper.Move; } }
		
		/// <summary>
		/// If false, can not edit the plug
		/// </summary>
		[Browsable (false)]
		public override bool Enabled
		{ get { ElementCapabilities plugElementPropertiesProtection = (this.Type == PlugPointType.Start ? ElementCapabilities.MovePlugStart : ElementCapabilities.MovePlugEnd);
			// Editing is disabled when the owner lacks the move capability for this end, or when
			// its behaviour protects that end.
			Protection protection = this.Type == PlugPointType.Start ? Protection.StartPoint : Protection.EndPoint;

			if (!this.Owner.CheckCapabilities (plugElementPropertiesProtection, false))
			{ return false; }

			if (this.Owner.Behavior.CheckProtection (protection, true))
			{ return false; }

			return true;
			} // get
		} // Enabled
		
		/// <summary>
		/// Fill color to be used when rendering the element point.
		/// </summary>
		[Browsable (false), Recordable (false)]
		public override Color FillColor
		{
			get
			{
				// The fill colour shown depends on whether the point is connected; the setter
				// writes only the normal colour.
				if (this.connectedTo != null)
				{ return this.FillColorGlued; }
				else
				{ return this.FillColorNormal; }
			} // get
			
			set { base.FillColor = value; }
		} // FillColor

		/// <summary>
		/// Fill color used when rendering the visual representation of the plug point which is glued to another element point.
		/// </summary>
		[Category ("Appearance")]
		[Description ("Fill color used when rendering the visual representation of the plug point which is glued to another element point.")]
		[Recordable (true)]
		public virtual Color FillColorGlued
		{
			get { return this.fillColorGlued; }
			set
			{
				if (this.fillColorGlued != value)
				{
					this.RaisePropertyChangingEvent ("FillColorGlued");
					this.fillColorGlued = value;
					// The glued colour is written at the next save once it has changed from its
					// default.
					this.rarelyModifiedPropertiesNeedSerialization = true;
					this.RaisePropertyChangedEvent ("FillColorGlued");
				} // if
			} // set
		} // FillColorGlued

		/// <summary>
		/// Fill color used when rendering the visual representation of the plug point which is not glued to any other element point.
		/// </summary>
		[Category ("Appearance")]
		[Description ("Fill color used when rendering the visual representation of the plug point which is not glued to any other element point.")]
		[Recordable (true)]
		public virtual Color FillColorNormal
		{
			get { return base.FillColor; }
			set
			{
				if (base.FillColor != value)
				{
					this.RaisePropertyChangingEvent ("FillColorNormal");
					base.FillColor = value;
					this.RaisePropertyChangedEvent ("FillColorNormal");
				} // if
			} // set
		} // FillColorNormal
		
		/// <summary>
		/// Cursor to show while hovering (hot-spot area).
		/// </summary>
		[Browsable (false), Hookable (false)]
		public override Cursor HoveredCursor { get { return ElementPointCursorHelper.MoveHover; } }
		
		/// <summary>
		/// Element that is connected to.
		/// </summary>
		[Browsable (false), Recordable (false), Hookable (false)]
		public override Element Owner
		{
			get { return base.Owner; }
			set
			{
				if (base.Owner != value)
				{
					Element oldOwner = this.Owner;
					base.Owner = value;

					// Unregister from old owner
					if (oldOwner != null)
					{ oldOwner.PlugPoints.Remove (this); }

					// Register with new owner
					if (this.Owner != null && !this.Owner.PlugPoints.Contains (this))
					{ this.Owner.PlugPoints.Add (this); }
				} // if
			} // set
		} // Owner

		/// <summary>
		/// Element point proxy used when moving the plug point - represents the element while not being connected to anything
		/// </summary>
		[Hookable (false)]
		protected Element ProxyElementForInteractiveMove
		{ get { return this.proxyElementForInteractiveMove; } } // ProxyElementForInteractiveMove

		/// <summary>
		/// Type of plugging.
		/// </summary>
		[Category ("Behavior")]
		[Description ("The type of plug point.")]
		[Recordable (true)]
		public PlugPointType Type
		{
			get { return this.type; }
			set
			{
				if (this.type != value)
				{
					// The type is fixed once Locked is set; changing it throws.
					if (this.Locked)
					{ throw new Exception ("Cannot modify type - plug point is in locked state."); }

					this.RaisePropertyChangingEvent ("Type");
					this.type = value;

					// Make sure that the plug point is still compatible with the connected connection point
					if (this.connectedTo != null && !CheckConnectionPointTypeCompatibility (this.type, this.connectedTo.Type))
					{
						// Do not use this.DisconnectFrom () - the connection point is not disconnecting (see implementation there)
						this.ConnectedTo = null;
					} // if

					this.RaisePropertyChangedEvent ("Type");
				} // if
			} // set
		} // Type
		
		/// <summary>
		/// True if this element point should be visible.
		/// </summary>
		[Browsable (false)]
		public override bool Visible
		{ get { return this.Owner != null ? true : false; } }
		#endregion
	} // PlugPoint
} // IxdaLio.DrariRix
