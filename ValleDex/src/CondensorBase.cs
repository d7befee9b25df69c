using System;
using System.Xml;
using System.ComponentModel;               // Required for Custom Editor
using System.Diagnostics;
using IxdaLio.DrariRix;             // Required for Process Element
using IxdaLio.DrariRix.Geometry2D;  // Required for Rendering
using IxdaLio.DrariRix.Library;     // Required for Custom Element Attribute
using IxdaLio.DrariRix.Measurement; // Required for MeasurementUnits
using IxdaLio.Serialization;        // Required for serialization
using DorvoTec;                 // Required for Process Library
using System.Resources;

namespace ValleDex
{
	// The headers include the following:
	//		Serializable Attribute		Marking the unit as Serializable.
	//		Process Element Attribute	Specifies the palette
	//		Type Converter Attribute	Specifies the custom type converter
	//		Process Unit inheritance	Inherits from HeatExchangerBase because this extends HeatExchanger
	[Serializable]
	[CycadElement("Process Unit")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class CondensorBase : HeatExchangerBase
  {
    #region Member Variables

    /// <summary>
    /// The condensate point is created per instance and attached to the diagram in OnAddToDiagram,
    /// not in the constructor.
    /// </summary>
    public ConnectionPoint condensate = new ConnectionPoint(
    ConnectionPointType.Control, ElementPointPositionType.TopRight, "Condensate");  // Condensate
        #endregion
    #region Construction Operations
    public CondensorBase() :
        base()
		{
 		}
    #endregion

    #region Serialization
    // This constructor is used during deserialization
		[Description("Constructor.")]
    protected CondensorBase(StructuredDeserializationArchive archive) : 
        base(archive)
		{
		}

    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);
      // Must stay paired with ReadVersion in DeserializeObjectInfo, and be written after the base
      // class data.
      archive.WriteVersion(2, 0, 0, 4);
    }

    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);
      archive.ReadVersion(2, 0, 0, 4);
    }

    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals(shallowCopy, resetNontransferableData);
    }
    #endregion

    #region Model Event Handling
    // This method is called when a process element is added to the process diagram
    protected override void OnAddToDiagram(Document document)
    {
        base.OnAddToDiagram(document);

		// The check covers both the instance and the name "Condensate". This keeps re-adding the
		// element, or loading one that already carries a point with that name, from creating a
		// duplicate.
		if ((!this.ConnectionPoints.Contains(condensate)) && (!this.ConnectionPoints.Contains("Condensate")))
        {
            this.ConnectionPoints.Add(this.condensate);
        }


        // Colouring runs after the condensate point may have been added, so that point is coloured
        // too.
        this.ColorConnectionPoints();
    }
    #endregion
	#region Element Serialization to XML
    public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
    {
      base.XmlProcessUnit(node, doc);
    }
		#endregion

		#region Behavior
		/// <summary>
		/// Each call builds a fresh MassAndEnergyFlowsProcessUnit helper and passes this unit to
		/// it. No state is kept between calls.
		/// </summary>
		private double MassToUnit()
		{
			MassAndEnergyFlowsProcessUnit flows = new MassAndEnergyFlowsProcessUnit();
			return flows.MassToUnit(this);
		}

		private double MassFromUnit()
		{
			MassAndEnergyFlowsProcessUnit flows = new MassAndEnergyFlowsProcessUnit();
			return flows.MassFromUnit(this);
		}

		/// <summary>
		/// The value is formatted with two decimals and followed by the stream volume unit. For
		/// example, 12.345 becomes "12.35, " plus the unit text.
		/// </summary>
		private string VolumeToUnit()
		{
			MassAndEnergyFlowsProcessUnit flows = new MassAndEnergyFlowsProcessUnit();
			int RoundDigitNum = 2;										// For rounding the output results
			string fmt = "{0:f" + RoundDigitNum.ToString() + "}";		// "{0:f2}"

			double volume = flows.VolumeToUnit(this);
			string volumeUnit = flows.ProcessStreamVolumeUnits();

			return string.Format(fmt, volume) + ", " + volumeUnit;
		}

		/// <summary>
		/// Uses the same format as VolumeToUnit, but takes the design volume instead.
		/// </summary>
		private string VolumeDesignToUnit()
		{
			MassAndEnergyFlowsProcessUnit flows = new MassAndEnergyFlowsProcessUnit();
			int RoundDigitNum = 2;										// For rounding the output results
			string fmt = "{0:f" + RoundDigitNum.ToString() + "}";		// "{0:f2}"

			double volume = flows.VolumeDesignToUnit(this);
			string volumeUnit = flows.ProcessStreamVolumeUnits();

			return string.Format(fmt, volume) + ", " + volumeUnit;
		}
		#endregion
	}
}
