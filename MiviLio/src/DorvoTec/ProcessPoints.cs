using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The connection point through which a design specification (controller, target) is attached
    /// to a process unit. It carries the unit's list of process components.
    /// </summary>
    public class DesignPoint : ConnectionPoint
    {
        private ArrayList componentsList = new ArrayList();

        protected DesignPoint(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        public DesignPoint()
        {
        }

        public DesignPoint(ConnectionPointType type, ElementPointPositionType position)
            : base(type, position)
        {
        }

        public DesignPoint(ConnectionPointType type, ElementPointPositionType position, string name)
            : base(type, position, name)
        {
        }

        [Browsable(false)]
        public ArrayList ComponentsList
        {
            get { return componentsList; }
            set { componentsList = value; }
        }

        /// <summary>
        /// The copy stays a DesignPoint (with the same name, position and offset).
        /// </summary>
        public override object Clone()
        {
            DesignPoint p = new DesignPoint(this.Type, this.PositionType, this.Name);
            p.Offset = this.Offset;
            p.componentsList = componentsList;
            return p;
        }
    }

    /// <summary>
    /// The connection point through which measured data is attached to a process unit.
    /// </summary>
    public class DataPoint : ConnectionPoint
    {
        private ArrayList componentsList = new ArrayList();

        protected DataPoint(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        public DataPoint()
        {
        }

        public DataPoint(ConnectionPointType type, ElementPointPositionType position)
            : base(type, position)
        {
        }

        public DataPoint(ConnectionPointType type, ElementPointPositionType position, string name)
            : base(type, position, name)
        {
        }

        [Browsable(false)]
        public ArrayList ComponentsList
        {
            get { return componentsList; }
            set { componentsList = value; }
        }

        public override object Clone()
        {
            DataPoint p = new DataPoint(this.Type, this.PositionType, this.Name);
            p.Offset = this.Offset;
            p.componentsList = componentsList;
            return p;
        }
    }

    /// <summary>
    /// The connection point through which a controller acts on a process unit.
    /// </summary>
    public class ControllerPoint : ConnectionPoint
    {
        protected ControllerPoint(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        public ControllerPoint()
        {
        }

        public ControllerPoint(ConnectionPointType type, ElementPointPositionType position)
            : base(type, position)
        {
        }

        public ControllerPoint(ConnectionPointType type, ElementPointPositionType position, string name)
            : base(type, position, name)
        {
        }

        public override object Clone()
        {
            ControllerPoint p = new ControllerPoint(this.Type, this.PositionType, this.Name);
            p.Offset = this.Offset;
            return p;
        }
    }

    /// <summary>
    /// The inlet or outlet connection point of a heating or cooling medium (coil, jacket).
    /// </summary>
    public class HeatTransferPoint : ConnectionPoint
    {
        protected HeatTransferPoint(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        public HeatTransferPoint()
        {
        }

        public HeatTransferPoint(ConnectionPointType type, ElementPointPositionType position)
            : base(type, position)
        {
        }

        public HeatTransferPoint(ConnectionPointType type, ElementPointPositionType position, string name)
            : base(type, position, name)
        {
        }

        public override object Clone()
        {
            HeatTransferPoint p = new HeatTransferPoint(this.Type, this.PositionType, this.Name);
            p.Offset = this.Offset;
            return p;
        }
    }
}
