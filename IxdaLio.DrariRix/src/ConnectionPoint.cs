/*
 * Models a fixed point on an element where plug points attach. It keeps a lazily created
 * ConnectionCollection, a MaxLimit cap on connections, a name checked for uniqueness against the
 * owning element's points, a type, a product string and a visibility flag. Most setters refuse
 * changes on a locked point, and the data setters raise a changing event before and a changed
 * event after each real change. Handlers attached by HookConnectionsEvents pass the collection's
 * own change events on as a "Connections" property change. Serialize and Deserialize share one
 * versioned layout, and Deserialize fills defaults for fields that older archives lack. The point
 * counts as Enabled only while it has room for another connection, and that flag drives its
 * cursors and whether CanMove allows dragging.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Soap;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix
{
    /// <summary>The connection point that represents a fixed point belonging to a
    /// visual element where plug points are connected together.</summary>
    [TypeConverter(typeof(ConnectionPointConverter))]
    public class ConnectionPoint : ElementPoint, ICloneable
    {
        /// <summary>
        /// Stays null until the Connections getter creates a collection or Deserialize reads one.
        /// ConnectionsCount and Enabled read this field directly, so neither of them ever creates a
        /// collection.
        /// </summary>
        private ConnectionCollection connections;
        /// <summary>
        /// Cap on connections. Enabled compares it against the current count, and the
        /// ConnectionsLimit setter refuses any value below the count.
        /// </summary>
        private MaxLimit connectionsLimit;
        private string name;
        /// <summary>
        /// Starts as empty, and the Product setter turns null into empty before storing.
        /// </summary>
        private string product = string.Empty;
        /// <summary>
        /// Keeps the enum's default value until a typed constructor or Deserialize sets it.
        /// </summary>
        private ConnectionPointType type;
        /// <summary>
        /// The stored flag only. The Visible property still reports false while the point has no
        /// owner.
        /// </summary>
        private bool visible;

        #region Construction/Destruction

        /// <summary>Constructor.</summary>
        [Description("Constructor.")]
        protected ConnectionPoint(StructuredDeserializationArchive archive) : base(archive)
        {
            // Sets the same defaults as the other constructors. No collection is created or hooked
            // here; Deserialize reads the collection and hooks it.
            this.connectionsLimit = MaxLimit.NoLimit;
            this.name = string.Empty;
            this.visible = true;
        }

        /// <summary>
        /// Unlike the typed constructors, this one sets neither the type nor the RoyalBlue cross
        /// appearance.
        /// </summary>
        public ConnectionPoint()
        {
            this.connectionsLimit = MaxLimit.NoLimit;
            this.name = string.Empty;
            this.visible = true;
        }

        /// <summary>
        /// Applies the RoyalBlue cross look, which Deserialize treats as the default appearance.
        /// Because nothing differs from that default, the rarely-modified flag is cleared.
        /// </summary>
        public ConnectionPoint(ConnectionPointType type, ElementPointPositionType position) :
            base(position)
        {
            this.connectionsLimit = MaxLimit.NoLimit;
            this.name = string.Empty;
            this.visible = true;

            this.type = type;
            this.OutlineColor = Color.RoyalBlue;
            this.ShapeType = ElementPointShapeType.Cross;
            this.rarelyModifiedPropertiesNeedSerialization = false;
            // connections is still null at this point, so this call attaches nothing. The
            // Connections getter hooks the collection once it creates one.
            HookConnectionsEvents();
        }

        /// <summary>
        /// Same as the position-only constructor, plus an offset passed to the base.
        /// </summary>
        public ConnectionPoint(ConnectionPointType type, ElementPointPositionType position,
            Point2DExtended offset) :
            base(position, offset)
        {
            this.connectionsLimit = MaxLimit.NoLimit;
            this.name = string.Empty;
            this.visible = true;

            this.type = type;
            this.OutlineColor = Color.RoyalBlue;
            this.ShapeType = ElementPointShapeType.Cross;
            // The offset is the only thing that can differ from the defaults here, so the flag is
            // set only when the offset is not empty.
            this.rarelyModifiedPropertiesNeedSerialization = !offset.IsEmpty;
            HookConnectionsEvents();
        }

        public ConnectionPoint(ConnectionPointType type, ElementPointPositionType position,
            string name) :
            base(position)
        {
            this.connectionsLimit = MaxLimit.NoLimit;
            this.name = string.Empty;
            this.visible = true;

            this.type = type;
            // Assigned straight to the field, so the Name setter's Locked check and
            // owner-uniqueness check do not apply. The point has no owner yet in any case.
            this.name = name;
            this.OutlineColor = Color.RoyalBlue;
            this.ShapeType = ElementPointShapeType.Cross;
            this.rarelyModifiedPropertiesNeedSerialization = false;
            HookConnectionsEvents();
        }

        public ConnectionPoint(ConnectionPointType type, ElementPointPositionType position,
            Point2DExtended offset, string name) :
            base(position, offset)
        {
            this.connectionsLimit = MaxLimit.NoLimit;
            this.name = string.Empty;
            this.visible = true;

            this.type = type;
            this.name = name;
            this.OutlineColor = Color.RoyalBlue;
            this.ShapeType = ElementPointShapeType.Cross;
            // As in the offset-only constructor, a non-empty offset alone turns the
            // rarely-modified flag on.
            this.rarelyModifiedPropertiesNeedSerialization = !offset.IsEmpty;
            HookConnectionsEvents();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks run in order. A locked point cannot move. A full point also cannot move, since
        /// Enabled is false, e.g. at limit 2 with 2 connections. A Custom-positioned point whose
        /// owner supports callbacks lets the owner decide, and the owner may adjust the offset
        /// through the ref parameter. Any other point moves only while Alt is held, read live from
        /// Control.ModifierKeys.
        /// </summary>
        public override bool CanMove(ref Size2D offset, bool allowAdjustingOffset)
        {
            if (this.Locked)
                return false;

            if (!this.Enabled)
                return false;

            if (this.PositionType == ElementPointPositionType.Custom && this.Owner != null &&
                this.Owner.GetElementPointCallbackSupported(this))
                return this.Owner.CanMoveElementPointCallback(this, ref offset, allowAdjustingOffset);

            // Connection points can be moved only while holding Alt key.
            return ((Control.ModifierKeys & Keys.Alt) == Keys.Alt);
        }

        /// <summary>
        /// Builds a fresh point from the type, position type, a cloned offset and the name, then
        /// copies appearance and settings. Connections are not copied, so the copy starts with an
        /// empty count.
        /// </summary>
        public override object Clone()
        {
            ConnectionPoint newPoint = new ConnectionPoint(this.Type, this.PositionType,
                (Point2DExtended)this.Offset.Clone(), this.Name);

            newPoint.FillColor = this.FillColor;
            newPoint.OutlineColor = this.OutlineColor;
            newPoint.ShapeSize = this.ShapeSize;
            newPoint.ShapeType = this.ShapeType;
            // Assigned before Locked because the ConnectionsLimit setter throws on a locked point.
            // The copy has no connections, so the count check cannot reject the value.
            newPoint.ConnectionsLimit = this.ConnectionsLimit;
            newPoint.product = this.product;
            // Writes the stored flag directly, so the copy keeps it even though Visible reports
            // false until the copy gets an owner.
            newPoint.SetVisibility(this.Visible);
            newPoint.Locked = this.Locked;
            // Replaces the value the constructor derived from the offset, so the copy serializes
            // its appearance exactly as the source would.
            newPoint.rarelyModifiedPropertiesNeedSerialization =
                this.rarelyModifiedPropertiesNeedSerialization;

            return newPoint;
        }

        #region StructuredPersistent Members

        /// <summary>Deserializes the object using the given archive.</summary>
        [Description("Deserializes the object using the given archive.")]
        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            // Base fields come first, matching the order Serialize writes them.
            base.Deserialize(archive);

            // The stored version decides which of the fields below are present; each later step is
            // gated on it.
            int version = archive.ReadVersion((byte)1, 0, 0, 4);

            this.type = (ConnectionPointType)archive.ReadInt32();
            this.connectionsLimit = DomSerializationHelper.ReadMaxLimit(archive);
            if (version < DottedVersion.BuildVersion((byte)1, 0, 0, 2))
                this.connections = archive.ReadObject() as ConnectionCollection;
            else if (!archive.ReadBoolean())
                this.connections = archive.ReadObject() as ConnectionCollection;

            if (version < DottedVersion.BuildVersion((byte)1, 0, 0, 1))
                this.name = string.Empty;
            else
                this.name = archive.ReadString();

            if (version < DottedVersion.BuildVersion((byte)1, 0, 0, 3))
                this.visible = true;
            else
                this.visible = archive.ReadBoolean();

            if (version < DottedVersion.BuildVersion((byte)1, 0, 0, 4))
                this.product = string.Empty;
            else
                this.product = archive.ReadString();

            if (version < DottedVersion.BuildVersion((byte)1, 0, 0, 2))
            {
                if (!this.rarelyModifiedPropertiesNeedSerialization)
                {
                    this.rarelyModifiedPropertiesNeedSerialization =
                        (this.OutlineColor != Color.RoyalBlue ||
                        this.ShapeType != ElementPointShapeType.Cross);
                }
            }
            else
            {
                if (!this.rarelyModifiedPropertiesNeedSerialization)
                {
                    this.OutlineColor = Color.RoyalBlue;
                    this.ShapeType = ElementPointShapeType.Cross;
                    this.rarelyModifiedPropertiesNeedSerialization = false;
                }
            }

            // Attaches the handlers to the collection just read. If none was read, the getter
            // creates and hooks one later.
            HookConnectionsEvents();
        }

        /// <summary>
        /// The Disposed guard keeps repeat calls from redoing the cleanup. Handlers are detached
        /// before the collection is disposed, so this point stops reacting to it, and base.Dispose
        /// runs in finally even if disposing the collection throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (!this.Disposed)
                {
                    this.UnhookConnectionsEvents();

                    if (connections != null)
                    {
                        connections.Dispose();
                        connections = null;
                    }
                }
            }
            finally
            {
                base.Dispose();
            }
        }

        /// <summary>
        /// Subscribes the two relay handlers to the current collection, if there is one. Callers
        /// pair it with UnhookConnectionsEvents whenever the collection is replaced.
        /// </summary>
        private void HookConnectionsEvents()
        {
            if (connections != null)
            {
                connections.CollectionChanging += new CollectionChangeEventHandler(OnConnectionsCollectionChanging);
                connections.CollectionChanged += new CollectionChangeEventHandler(OnConnectionsCollectionChanged);
            }
        }

        /// <summary>
        /// Passes a finished collection change on as a "Connections" property change. It is
        /// virtual, so subclasses can add their own reaction.
        /// </summary>
        protected virtual void OnConnectionsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            this.RaisePropertyChangedEvent("Connections");
        }

        /// <summary>
        /// Raises "Connections" as changing before the collection itself changes.
        /// </summary>
        protected virtual void OnConnectionsCollectionChanging(object sender, CollectionChangeEventArgs e)
        {
            this.RaisePropertyChangingEvent("Connections");
        }

        /// <summary>
        /// Goes through the ConnectionsLimit setter, so the Locked check and the change events both
        /// apply.
        /// </summary>
        public void ResetConnectionsLimit()
        {
            this.ConnectionsLimit = MaxLimit.NoLimit;
        }

        /// <summary>Serializes the object using the given archive.</summary>
        [Description("Serializes the object using the given archive.")]
        public override void Serialize(StructuredSerializationArchive archive)
        {
            base.Serialize(archive);

            archive.WriteVersion((byte)1, 0, 0, 4);

            archive.Write((int)this.type);
            DomSerializationHelper.WriteMaxLimit(archive, this.connectionsLimit);
            // A null or zero-count collection is written as the flag alone, e.g. a point with no
            // connections stores true and no object.
            bool empty = (this.connections == null || this.connections.Count == 0);
            archive.Write(empty);
            if (!empty)
                archive.WriteObject(this.connections);

            archive.Write(this.name);

            archive.Write(this.visible);
            archive.Write(this.product);
        }

        #endregion

        /// <summary>
        /// Raises events only when the value actually changes. No Locked check is made here.
        /// </summary>
        public void SetVisibility(bool visible)
        {
            if (this.visible != visible)
            {
                this.RaisePropertyChangingEvent("Visible");

                this.visible = visible;

                this.RaisePropertyChangedEvent("Visible");
            }
        }

        private void UnhookConnectionsEvents()
        {
            if (connections != null)
            {
                // Removal works with new delegate instances because delegates compare equal by
                // target and method.
                connections.CollectionChanging -= new CollectionChangeEventHandler(OnConnectionsCollectionChanging);
                connections.CollectionChanged -= new CollectionChangeEventHandler(OnConnectionsCollectionChanged);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Shows the move cursor while the point has room for another connection and the No cursor
        /// once it is full.
        /// </summary>
        [Browsable(false)]
        [Hookable(false)]
        public override Cursor ClickedCursor
        {
            get
            {
                if (Enabled)
                    return ElementPointCursorHelper.Move;
                else
                    return Cursors.No;
            }
        }

        /// <summary>Gets or sets the collection of plug points that are connected
        /// to this connection point.</summary>
        [Browsable(false)]
        [Hookable(false)]
        [Recordable(false)]
        [Category("Data")]
        [Description("The collection of plug points that are connected to this connection point.")]
        [MergableProperty(false)]
        public ConnectionCollection Connections
        {
            // Creates a collection owned by this point and hooks it on first read, so the getter
            // never returns null.
            get
            {
                if (this.connections == null)
                {
                    this.connections = new ConnectionCollection(this);
                    this.HookConnectionsEvents();
                }

                return this.connections;
            }

            set
            {
                // Assigning the same instance does nothing. Otherwise null values and locked
                // points are rejected before any event is raised.
                if (this.connections != value)
                {
                    if (value == null)
                        throw new ArgumentNullException("value");

                    if (this.Locked)
                        throw new Exception("Cannot modify connections collection - connection point is in " +
                            "locked state.");

                    this.RaisePropertyChangingEvent("Connections");

                    this.UnhookConnectionsEvents();
                    // The replaced collection is not disposed at once but handed to the owner, or
                    // to the root when the owner has no proxy owner, to dispose later. This step
                    // reads Owner; a point with no owner disposes the replaced collection at once.
                    if (this.connections != null && this.Owner == null)
                        this.connections.Dispose();
                    else if (this.connections != null)
                        DisposableObjects.AddDisposableObject(
                            this.Owner.ProxyOwner == null ? this.Owner.Root : this.Owner, connections, false);
                    // The new collection is hooked so that its changes raise "Connections" events
                    // on this point.
                    this.connections = value;
                    this.HookConnectionsEvents();

                    this.RaisePropertyChangedEvent("Connections");
                }
            }
        }

        /// <summary>Gets the number of plug points connected to this connection
        /// point.</summary>
        [Browsable(false)]
        [MergableProperty(false)]
        [Hookable(false)]
        [Recordable(false)]
        public int ConnectionsCount
        {
            get
            {
                // Reads the field rather than the property, so asking for the count never creates
                // a collection.
                if (this.connections != null)
                    return this.connections.Count;
                else
                    return 0;
            }
        }

        /// <summary>Gets or sets the maximum number of plug points that can be
        /// connected to this connection point.</summary>
        [Recordable(true)]
        [Category("Behavior")]
        [Description("The maximum number of plug points that can be connected to this connection point.")]
        public MaxLimit ConnectionsLimit
        {
            get
            {
                return this.connectionsLimit;
            }

            set
            {
                if (this.connectionsLimit != value)
                {
                    if (this.Locked)
                        throw new Exception("Cannot modify connections limit - connection point is in locked " +
                            "state.");

                    // Worked case: with 3 connections, setting the limit to 2 throws, while 3 is
                    // accepted and leaves Enabled false.
                    if (value < this.ConnectionsCount)
                        throw new Exception("Cannot modify connections limit - specified value is less than a " +
                            "number of existing connections.");

                    this.RaisePropertyChangingEvent("ConnectionsLimit");

                    this.connectionsLimit = value;

                    this.RaisePropertyChangedEvent("ConnectionsLimit");
                }
            }
        }

        [Browsable(false)]
        public override string Description
        {
            get
            {
                // Joins name and type, e.g. a point named "Inlet" of type Any yields "Inlet -
                // Any".
                return String.Format("{0} - {1}", this.Name, this.Type);
            }
        }

        /// <summary>
        /// Same rule as ClickedCursor: the move cursor while Enabled, the No cursor when full.
        /// </summary>
        [Browsable(false)]
        [Hookable(false)]
        public override Cursor DraggedCursor
        {
            get
            {
                if (Enabled)
                    return ElementPointCursorHelper.Move;
                else
                    return Cursors.No;
            }
        }

        [Browsable(false)]
        public override bool Enabled
        {
            get
            {
                // True while no collection exists or the count is below the limit, e.g. at limit
                // 2, one connection keeps the point enabled and two disable it.
                return (this.connections == null || this.connectionsLimit > this.connections.Count);
            }
        }

        /// <summary>
        /// Shows the hover variant of the move cursor while Enabled and the No cursor otherwise.
        /// </summary>
        [Browsable(false)]
        [Hookable(false)]
        public override Cursor HoveredCursor
        {
            get
            {
                if (Enabled)
                    return ElementPointCursorHelper.MoveHover;
                else
                    return Cursors.No;
            }
        }

        /// <summary>Gets or sets the connection point name.</summary>
        [MergableProperty(false)]
        [Category("Data")]
        [Description("Connection point name.")]
        [Recordable(true)]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                // The Locked and uniqueness checks run only when the value differs. A point
                // without an owner gets no uniqueness check.
                if (this.name != value)
                {
                    if (this.Locked)
                        throw new Exception("Cannot modify name - connection point is in locked state.");

                    // Looks the new name up in the owning element's connection points; a match is
                    // rejected with ArgumentException.
                    if (this.Owner != null && this.Owner.ConnectionPoints.Contains(value))
                        throw new ArgumentException("Invalid name. Connection point name must be unique within " +
                            "the scope of the element that owns this connection point.", "value");

                    this.RaisePropertyChangingEvent("Name");

                    this.name = value;

                    this.RaisePropertyChangedEvent("Name");
                }
            }
        }

        /// <summary>Gets or sets the name of the product (stream) that passes the connection point.</summary>
        [Category("Data")]
        [Description("Name of the product (stream) that passes the connection point.")]
        [DefaultValue("")]
        [Recordable(true)]
        public string Product
        {
            get
            {
                return product;
            }

            set
            {
                // Null is stored as empty, so setting null on an empty product raises no events.
                if (value == null)
                    value = string.Empty;
                if (this.product != value)
                {
                    this.RaisePropertyChangingEvent("Product");

                    this.product = value;

                    this.RaisePropertyChangedEvent("Product");
                }
            }
        }

        [Browsable(false)]
        [Recordable(false)]
        [Hookable(false)]
        public override Element Owner
        {
            get
            {
                return base.Owner;
            }

            set
            {
                // base.Owner is set first. The point then leaves the previous owner's list and
                // joins the new owner's list, and the Contains check keeps it from being listed
                // twice.
                if (this.Owner != value)
                {
                    Element previousOwner = this.Owner;

                    base.Owner = value;

                    if (previousOwner != null)
                        previousOwner.ConnectionPoints.Remove(this);

                    if (this.Owner != null && !this.Owner.ConnectionPoints.Contains(this))
                        this.Owner.ConnectionPoints.Add(this);
                }
            }
        }

        [Recordable(true)]
        [DefaultValue(ConnectionPointType.Any)]
        [Category("Behavior")]
        [Description("Connection point type.")]
        public ConnectionPointType Type
        {
            get
            {
                return type;
            }

            set
            {
                // Like Name, a changed type is refused on a locked point before any event is
                // raised.
                if (this.type != value)
                {
                    if (this.Locked)
                        throw new Exception("Cannot modify type - connection point is in locked " +
                            "state.");

                    this.RaisePropertyChangingEvent("Type");

                    this.type = value;

                    this.RaisePropertyChangedEvent("Type");
                }
            }
        }

        [Browsable(false)]
        public override bool Visible
        {
            get
            {
                // An unowned point reports itself invisible whatever the stored flag says.
                if (this.Owner == null)
                    return false;

                return visible;
            }
        }

        #endregion
    }
}
