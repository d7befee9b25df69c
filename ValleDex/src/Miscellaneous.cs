/*
 * Draws a diagram element that, in the standard drawing selection, writes its Text inside its
 * bounding rectangle and then hands over to the base class drawing. A new instance starts at 1.5
 * cm by 1 cm. Serialization adds only a version marker after the base class data, so the values
 * written and the values read must stay in step.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;


namespace ValleDex
{
    #region Miscellaneous

    [CustomElementType("Miscellaneous", "Sam Carter", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class Miscellaneous : PFDLibTagBase
    {
        #region Constructors and Deserializers

        public Miscellaneous()
        {
            // The default size is 1.5 cm wide by 1 cm high; the archive constructor does not set a
            // size, so a loaded element depends on the base class and the archive for its size.
            Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Centimeter),
                              new MeasurementUnit(1, MeasurementUnitType.Centimeter));
        }

        [Description("Constructor.")]
        protected Miscellaneous(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Never forget to serialize the base class object info first.
            base.SerializeObjectInfo(archive);

            // Write a version number for this class
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Never forget to deserialize the base class object info first.
            base.DeserializeObjectInfo(archive);

            // Keep these four values equal to the ones written in SerializeObjectInfo, since this
            // call reads the marker written there.
            archive.ReadVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// Creates a deep copy (clone) of the object
        /// </summary>
        /// <param name="shallowCopy">The shallow copy.</param>
        /// <param name="resetNontransferableData">if set to <c>true</c> [reset nontransferable data].</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class adds no fields of its own, so cloning is left entirely to the base class.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        [CycadElement, Category("Equipment")]
        protected override void DrawShape(IRenderEngine engine)
        {
            // Text is drawn only for the standard drawing selection; any other selection gets just
            // the base drawing.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            // The base drawing runs after the text, so anything it draws lands on top of the text.
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Rendering.DrawString(engine, Text, BoundingRectangle);
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
        }
    }

    #endregion
}
