using System;
using System.ComponentModel;
using System.Drawing;
using DorvoTec;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace ValleDex
{
  /// <summary>
  /// A tag to tag equipment in diagram
  /// </summary>
  [CustomElementType("EquipmentTag", "Alex Morgan", "Steady State")]
  [TypeConverter(typeof(CycadElementTypeConverter))]
  public class EquipmentTag : PFDLibTagBase
  {

    /// <summary>
    /// Default Constructor
    /// </summary>
    public EquipmentTag()
    {
      // Default size is 1.5 by 1 measurement units, wider than tall so a short tag text fits on
      // one line.
      this.Size = new Size2D(new MeasurementUnit(1.5d, MeasurementUnitType.Centimeter),new MeasurementUnit(1, MeasurementUnitType.Centimeter));
    }

    /// <summary>
    /// Deserialization constructor.
    /// </summary>
    [Description("Constructor.")]
    protected EquipmentTag(StructuredDeserializationArchive archive)
      : base(archive)
    {
    }

    /// <summary>
    /// Serializes the object info part for the element
    /// </summary>
    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);
      // The version written here must match the one read in DeserializeObjectInfo; changing one
      // without the other breaks reading saved diagrams.
      archive.WriteVersion(2, 0,0,7);
    }

    /// <summary>
    /// Deserializes the data member
    /// </summary>
    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);
      // Reads the version block written by SerializeObjectInfo, after the base data, in the same
      // order it was written.
      archive.ReadVersion(2,0, 0,7);
    }

    /// <summary>
    /// Clone Internals
    /// </summary>
    /// <param name="shallowCopy"></param>
    /// <param name="resetNontransferableData"></param>
    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals(shallowCopy, resetNontransferableData);
    }
    #region DrawShape functions


    /// <summary>
    /// Draws the "shape" of the component. This is the main of this class.
    /// </summary>
    [Category("Equipment")]
    [CycadElement]
    protected override void DrawShape(IRenderEngine engine)
    {

      // The text is drawn only for the standard drawing selection; other selections get only what
      // the base class draws.
      if (DrawingSelection == eDrawingSelection.Standard)
      {
        DrawSymbol(engine);
      }

      // Now call the base class to draw everything else
      base.DrawShape(engine);

    }

    private void DrawSymbol(IRenderEngine engine)
    {

      // The tag text is laid out inside the element's bounding rectangle, so resizing the element
      // changes the space for the text.
      Rendering.DrawString(engine,Text,BoundingRectangle);

    }
    #endregion

    #region Public virtual functions overriding the base class functions

    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram(document);
    }

    protected override void OnSizePositionChanged(EventArgs e)
    {
      base.OnSizePositionChanged(e);
    }
    #endregion

  }
}
