/*
 * Connection point variant that adds two boolean flags, AllowNoConnections and
 * DissolveWhenNoConnections, to all the ConnectionPoint behaviour. The dissolve flag comes only
 * from a constructor or Deserialize, while AllowNoConnections also has a change-raising setter for
 * derived and assembly code. Both flags are appended to the base archive data under their own
 * version. Dissolve removes the point from its owner's ConnectionPoints list.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
    public class DynamicConnectionPoint : ConnectionPoint, ICloneable
    {
        /// <summary>
        /// Copied by Clone and written to the archive after the base data.
        /// </summary>
        private bool allowNoConnections;
        /// <summary>
        /// Has no setter, so it is fixed once construction or deserialization is done.
        /// </summary>
        private bool dissolveWhenNoConnections;

        #region Construction/Destruction

        /// <summary>Constructor.</summary>
        [Description("Constructor.")]
        protected DynamicConnectionPoint(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Leaves both flags false.
        /// </summary>
        public DynamicConnectionPoint()
        {
        }

        public DynamicConnectionPoint(ConnectionPointType type, ElementPointPositionType position,
            bool dissolveWhenNoConnections) : base(type, position)
        {
            this.dissolveWhenNoConnections = dissolveWhenNoConnections;
        }

        public DynamicConnectionPoint(ConnectionPointType type, ElementPointPositionType position, 
            Point2DExtended offset, bool dissolveWhenNoConnections) : 
            base(type, position, offset)
        {
            this.dissolveWhenNoConnections = dissolveWhenNoConnections;
        }

        public DynamicConnectionPoint(ConnectionPointType type, ElementPointPositionType position, 
            string name, bool dissolveWhenNoConnections) :
            base(type, position, name)
        {
            this.dissolveWhenNoConnections = dissolveWhenNoConnections;
        }

        public DynamicConnectionPoint(ConnectionPointType type, ElementPointPositionType position, 
            Point2DExtended offset, string name, bool dissolveWhenNoConnections) :
            base(type, position, offset, name)
        {
            this.dissolveWhenNoConnections = dissolveWhenNoConnections;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds through the offset constructor with the dissolve flag, then copies appearance,
        /// limit and AllowNoConnections. Locked goes last because the ConnectionsLimit setter
        /// throws on a locked point. Connections are not copied.
        /// </summary>
        public override object Clone()
        {
            DynamicConnectionPoint newPoint = new DynamicConnectionPoint(this.Type, this.PositionType,
                (Point2DExtended)this.Offset.Clone(), this.DissolveWhenNoConnections);

            newPoint.FillColor = this.FillColor;
            newPoint.OutlineColor = this.OutlineColor;
            newPoint.ShapeSize = this.ShapeSize;
            newPoint.ShapeType = this.ShapeType;
            newPoint.ConnectionsLimit = this.ConnectionsLimit;
            newPoint.AllowNoConnections = this.AllowNoConnections;
            newPoint.Locked = this.Locked;
            newPoint.rarelyModifiedPropertiesNeedSerialization =
                this.rarelyModifiedPropertiesNeedSerialization;

            return newPoint;
        }

        #region StructuredPersistent Members

        /// <summary>Deserializes the object using the given archive.</summary>
        [Description("Deserializes the object using the given archive.")]
        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            // The base layout is read first, matching the order Serialize writes it.
            base.Deserialize(archive);

            if (archive.ReadVersion((byte)1, 0, 0, 1) < DottedVersion.BuildVersion((byte)1, 0, 0, 1))
            {
                this.dissolveWhenNoConnections = true;
                this.allowNoConnections = false;
            }
            else
            {
                this.dissolveWhenNoConnections = archive.ReadBoolean();
                this.allowNoConnections = archive.ReadBoolean();
            }
        }

        /// <summary>
        /// Removes the point from its owner's list; with no owner it does nothing.
        /// </summary>
        protected virtual void Dissolve()
        {
            if (this.Owner != null)
                Owner.ConnectionPoints.Remove(this);
        }

        /// <summary>
        /// Forwards to the base relay so that collection changes still raise "Connections" property
        /// events.
        /// </summary>
        protected override void OnConnectionsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            base.OnConnectionsCollectionChanged(sender, e);
        }

        /// <summary>Serializes the object using the given archive.</summary>
        [Description("Serializes the object using the given archive.")]
        public override void Serialize(StructuredSerializationArchive archive)
        {
            // Writes the base layout, then this class's version and the two flags, in the order
            // Deserialize reads them.
            base.Serialize(archive);

            archive.WriteVersion((byte)1, 0, 0, 1);
            archive.Write(this.dissolveWhenNoConnections);
            archive.Write(this.allowNoConnections);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Hidden from the grid and not recorded. The setter raises change events only when the
        /// value differs.
        /// </summary>
        [Browsable(false)]
        [Recordable(false)]
        [ReadOnly(true)]
        protected internal bool AllowNoConnections
        {
            get
            {
                return allowNoConnections;
            }

            set
            {
                if (value != allowNoConnections)
                {
                    this.RaisePropertyChangingEvent("AllowNoConnections");
                    allowNoConnections = value;
                    this.RaisePropertyChangedEvent("AllowNoConnections");
                }
            }
        }

        /// <summary>
        /// Read-only; its value comes only from a constructor or Deserialize.
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        protected bool DissolveWhenNoConnections
        {
            get
            {
                return dissolveWhenNoConnections;
            }
        }

        /// <summary>
        /// Overridden only to hide the property from the property grid; get and set pass straight
        /// to the base.
        /// </summary>
        [Browsable(false)]
        public override ElementPointPositionType PositionType
        {
            get
            {
                return base.PositionType;
            }

            set
            {
                base.PositionType = value;
            }
        }

        #endregion
    }
}
