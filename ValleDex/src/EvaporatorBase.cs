/*
 * An evaporator process unit layered on the heat exchanger base, adding a Vapour outlet when it is
 * placed on a diagram. It serializes only its own version marker after the base data and adds
 * nothing to cloning or XML export. EvaporatorModel is re-declared so it shows as a Calculation
 * property while storing its value in the base. Private helpers build throwaway flow calculators
 * to read mass and volume flows for this unit.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	[Serializable, CycadElement("Process Unit"), TypeConverter(typeof(CycadElementTypeConverter))]
	public class EvaporatorBase : ValleDex.HeatExchangerBase
	{
		/// <summary>
		/// Added in OnAddToDiagram only if no point named Vapour exists yet, so repeated additions
		/// keep a single vapour outlet.
		/// </summary>
		private ConnectionPoint			vapOut				= new ConnectionPoint(ConnectionPointType.Outlet,ElementPointPositionType.Top,"Vapour");
		#region Construction and serialization

		public EvaporatorBase()
		{
		}

		[Description("Constructor.")]protected EvaporatorBase(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		#region Serialization

		[Description("Serializes the object info part for the element.")]protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// This class writes no fields of its own; the version marker must still be read in the
			// same position on deserialization.
			archive.WriteVersion(2,0,0,4);
		}
		[Description("Deserializes the object info part for the element.")]protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2,0,0,4);
		}
		#endregion

		protected override void CloneInternals(BaseObject shallowCopy,bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy,resetNontransferableData);
		}
		#endregion

		[CycadElement, Category("Calculation"), Description("The type of evaporator model to be used.")]
		public new eEvaporatorModel EvaporatorModel
		{
			get
			{
				return base.EvaporatorModel;
			}
			set
			{
				if (base.EvaporatorModel != value)
				{
					base.EvaporatorModel = value;
				}
			}
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			if( !ConnectionPoints.Contains(vapOut) && !ConnectionPoints.Contains("Vapour") )
			{
				ConnectionPoints.Add(vapOut);
			}

			// Coloring runs after the vapour point is added so it is colored along with the
			// inherited points.
			base.ColorConnectionPoints();
		}

		public override void XmlProcessUnit(XmlNode node,XmlDocument doc)
		{
			base.XmlProcessUnit (node,doc);
		}

		#region Helper Functions

		private double MassToUnit()
		{
			MassAndEnergyFlowsProcessUnit massAndEnergyFlowsProcessUnit=new MassAndEnergyFlowsProcessUnit();
			return massAndEnergyFlowsProcessUnit.MassToUnit(this);
		}

		private double MassFromUnit()
		{
			MassAndEnergyFlowsProcessUnit massAndEnergyFlowsProcessUnit=new MassAndEnergyFlowsProcessUnit();
			return massAndEnergyFlowsProcessUnit.MassFromUnit(this);
		}

		private string VolumeToUnit()
		{
			MassAndEnergyFlowsProcessUnit massAndEnergyFlowsProcessUnit=new MassAndEnergyFlowsProcessUnit();
			int decPlaces = 2;
			// Builds "{0:f2}", so a flow of 12.3456 becomes "12.35, " followed by the volume unit
			// text; formatting uses the current culture.
			string format = "{0:f" + decPlaces.ToString() + "}";
			double dDV = massAndEnergyFlowsProcessUnit.VolumeToUnit(this);
			string stt = massAndEnergyFlowsProcessUnit.ProcessStreamVolumeUnits();
			return string.Format(format, dDV) + ", " + stt;
		}

		private string VolumeDesignToUnit()
		{
			MassAndEnergyFlowsProcessUnit massAndEnergyFlowsProcessUnit=new MassAndEnergyFlowsProcessUnit();
			int decPlaces = 2;
			string format = "{0:f" + decPlaces.ToString() + "}";
			double dDV = massAndEnergyFlowsProcessUnit.VolumeDesignToUnit(this);
			string stt = massAndEnergyFlowsProcessUnit.ProcessStreamVolumeUnits();
			return string.Format(format, dDV) + ", " + stt;
		}
		#endregion Helper Functions
	}
}
