/*
 * Defines a screen element on the partition-curve base that stores a model choice plus oversize
 * moisture and oversize fraction values. All three are saved after the base data, copied into
 * clones and written to the exported parameter list. When the element is placed on a diagram, the
 * inherited Outlet and Separated points become Undersize and Oversize points, and any Wash points
 * are dropped.
 */
using System;
using System.ComponentModel;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	[
	TypeConverter(typeof(CycadElementTypeConverter))
	]
	class ScreenBase : PartitionCurveBase
	{

		#region Member variables

		eScreenModelSimple screenModel = eScreenModelSimple.StandardModel;
		ValueAndPercentage overSizeMoisture = new ValueAndPercentage();
		ValueAndPercentage overSizeFraction = new ValueAndPercentage();
		#endregion

		#region Constructors and Initializers

		public ScreenBase()
			: base()
		{
		}

		[
		Description("Constructor.")
		]
		protected ScreenBase(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		[
		Description("Serializes the object info part for the element.")
		]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{

			base.SerializeObjectInfo(archive);

			archive.WriteVersion(1, 0, 0, 1);
			// The write order of model, moisture and fraction must match the read order in
			// DeserializeObjectInfo.
			archive.Write((int)screenModel);
			archive.WriteObject(overSizeMoisture);
			archive.WriteObject(overSizeFraction);
		}

		[
		Description("Deserializes the object info part for the element.")
		]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{

			base.DeserializeObjectInfo(archive);

			archive.ReadVersion(1, 0, 0, 1);
			screenModel = (eScreenModelSimple)(short)archive.ReadInt32();
			overSizeMoisture = archive.ReadObject() as ValueAndPercentage;
			overSizeFraction = archive.ReadObject() as ValueAndPercentage;
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// The copy is set through the public properties, so it raises its own change events,
			// and it gets clones of both value objects.
			if (!(shallowCopy is ScreenBase)) return;

			(shallowCopy as ScreenBase).Model = this.Model;
			(shallowCopy as ScreenBase).MoistureInOversize = this.MoistureInOversize.Clone() as ValueAndPercentage;
			(shallowCopy as ScreenBase).Oversize = this.Oversize.Clone() as ValueAndPercentage;
		}
		#endregion

		#region Properties
		[
		Category("Calculation"),
		Description("Choose the model type for the calculation of the screen.")
		]
		public eScreenModelSimple Model
		{
			get
			{
				return screenModel;
			}
			set
			{
				// Change events fire only on a different value and carry the name Screen Model.
				if (screenModel != value)
				{
					RaisePropertyChangingEvent("Screen Model");
					screenModel = value;
					RaisePropertyChangedEvent("Screen Model");
				}
			}
		}

		[
		Category("Calculation"),
		Description("Set the moisture in the oversize stream.")
		]
		public virtual ValueAndPercentage MoistureInOversize
		{
			get
			{
				return overSizeMoisture;
			}
			set
			{
				if (overSizeMoisture != value)
				{
					RaisePropertyChangingEvent("Moisture");
					overSizeMoisture = (ValueAndPercentage)value;
					RaisePropertyChangedEvent("Moisture");
				}
			}
		}

		[
		Category("Calculation"),
		Description("Set the percentage of solids reporting to the oversize stream.")
		]
		public virtual ValueAndPercentage Oversize
		{
			get
			{
				return overSizeFraction;
			}
			set
			{
				if (overSizeFraction != value)
				{
					RaisePropertyChangingEvent("Oversize");
					overSizeFraction = (ValueAndPercentage)value;
					RaisePropertyChangedEvent("Oversize");
				}
			}
		}
		#endregion

		#region Element methods

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// The Outlet point is cloned so whatever it holds carries over, renamed Undersize, and
			// the original is removed. The clone is added only if no Undersize point exists yet,
			// so placing the element again does not create a duplicate.
			if (ConnectionPoints.Contains("Outlet"))
			{
				int index = ConnectionPoints.IndexOf(ConnectionPoints["Outlet"]);
				if (index >= 0 && index < ConnectionPoints.Count)
				{
					ConnectionPoint undersizeConnectionPoint = (ConnectionPoint)ConnectionPoints[index].Clone();
					undersizeConnectionPoint.Name = "Undersize";
					ConnectionPoints.RemoveAt(index);
					if (!ConnectionPoints.Contains("Undersize"))
						ConnectionPoints.Add(undersizeConnectionPoint);
				}
			}
			// The Separated point is turned into Oversize in the same way.
			if (ConnectionPoints.Contains("Separated"))
			{
				int i = ConnectionPoints.IndexOf(ConnectionPoints["Separated"]);
				if (i >= 0 && i < ConnectionPoints.Count)
				{
					ConnectionPoint overSizeConnectionPoint = (ConnectionPoint)ConnectionPoints[i].Clone();
					overSizeConnectionPoint.Name = "Oversize";
					ConnectionPoints.RemoveAt(i);
					if (!ConnectionPoints.Contains("Oversize"))
						ConnectionPoints.Add(overSizeConnectionPoint);
				}
			}

			// Stepping i back after a removal rechecks the index that the next point has shifted
			// into. With Wash, Wash, Inlet, both Wash points are removed and Inlet stays.
			for (int i = 0; i < ConnectionPoints.Count; i++)
		    {
  				if(ConnectionPoints[i].Name == "Wash")
				{
					ConnectionPoints.RemoveAt(i);
					i--;
				}
		    }
		}
		#endregion

		#region

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
			CycadXml cycad = new CycadXml();
			XmlNode paraMeterList;

			paraMeterList = node.SelectSingleNode("ParameterList");

			// Each value object contributes only its Percentage to the export, next to the model's
			// enum member name.
			cycad.AppendXmlParameterNode(paraMeterList, "Screen Model", screenModel.ToString(), "");
			cycad.AppendXmlParameterNode(paraMeterList, "Oversize Moisture", overSizeMoisture.Percentage, "");
			cycad.AppendXmlParameterNode(paraMeterList, "Oversize Fraction", overSizeFraction.Percentage, "");
		}
		#endregion

	}
}
