/*
 * Defines a diagram element that, under the standard drawing selection, outlines its bounding
 * rectangle and then hands drawing on to the base class. Its serialization hooks add nothing to
 * the base archive data. Its equipment tag property raises change notifications around the base
 * value, and both friendly names are the fixed text Box.
 */
using System.ComponentModel;


using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
    [CustomElementType("Box", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class Box : PFDLibTagBase
    {
        public Box() : base()
        {
        }

        [Description("Constructor.")]
        protected Box(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Adds no fields of its own, so the archive holds only the base class's data and
        /// DeserializeObjectInfo reads back exactly that part.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(
            StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(
           StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the standard drawing selection gets the rectangle symbol. The base shape
            // drawing runs for every selection, after the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        protected void DrawSymbol(IRenderEngine engine)
        {
            Rendering.DrawRectangle(engine, BoundingRectangle);
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Runs only after the base handling of the add has finished.
            PositionConnectionPoints();
        }

        #region input/output
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // An equal value returns at once, with no events and no redraw. Otherwise the
                // changing event, the store, the invalidate and the changed event happen in that
                // order, so listeners see the old value first and the new one last.
                if (base.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }
        #endregion

        #region ProcessUnitFriendlyName

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Box";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Box";
            }
        }

        #endregion

        protected override void PositionConnectionPoints()
        {
            this.ConnectionPoints.Contains("Inlet");
        }
    }
}
