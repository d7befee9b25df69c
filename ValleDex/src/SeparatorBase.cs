using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using DorvoTec;
using FarPoint.Win;
using FarPoint.Win.Spread;

namespace ValleDex
{
	/// <summary>
	/// Base for separation units: holds per-component separation factors and phase separations,
	/// persists them, exports them and adds the wash connection points.
	/// </summary>
	public class SeparatorBase : PFDLibProcessUnitBase, ISeparator, IPhaseSeparator, IRecoveryFactor
	{
		private eSeparationModel model = eSeparationModel.Basic;

		private string parameters = "Parameters";

		private ArrayList separationsList = new ArrayList();

		private ArrayList recoveryFactorsList = new ArrayList();

		private string separations = "Separations";

		private ArrayList phaseSeparationsList = new ArrayList();

		public ConnectionPoint inputA = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Left, "Wash Water");

		public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.Right, "Separated");

		public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.Right, "Wash");

		public SeparatorBase()
		{
		}

		[Description("Constructor.")]
		protected SeparatorBase(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The version must match the ReadVersion call in DeserializeObjectInfo, and the lists
			// must stay in the same order as they are read back.
			archive.WriteVersion(1, 0, 0, 1);
			archive.Write(separationsList.Count);
			for (int i = 0; i < separationsList.Count; i++)
			{
				archive.WriteObject(separationsList[i]);
			}
			archive.Write(phaseSeparationsList.Count);
			for (int i = 0; i < phaseSeparationsList.Count; i++)
			{
				archive.WriteObject(phaseSeparationsList[i]);
			}
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(1, 0, 0, 1);
			int count;
			// Each list is read as a count followed by that many objects, matching the order
			// written in SerializeObjectInfo; reordering either side breaks loading.
			for (count = archive.ReadInt32(); 0 < count; count--)
			{
				separationsList.Add(archive.ReadObject() as Separation);
			}
			for (count = archive.ReadInt32(); 0 < count; count--)
			{
				phaseSeparationsList.Add(archive.ReadObject() as PhaseSeparation);
			}
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
			if (!(shallowCopy is SeparatorBase))
			{
				return;
			}
			(shallowCopy as SeparatorBase).SeparationsList = (separationsList.Clone() as ArrayList);
			(shallowCopy as SeparatorBase).RecoveryFactors = (recoveryFactorsList.Clone() as ArrayList);
			(shallowCopy as SeparatorBase).PhaseSeparationsList = (phaseSeparationsList.Clone() as ArrayList);
			(shallowCopy as SeparatorBase).separations = separations;
		}

		public eSeparationModel Model
		{
			get
			{
				return model;
			}
			set
			{
				// Model changes raise no property events, unlike the list setters below.
				if (model != value)
				{
					model = value;
				}
			}
		}

		[XmlIgnore]
		[Category("Calculation")]
		[Description("Edit parameters.")]
		[Hookable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[Editor(typeof(UIPartitionCurveParameterPropertyEventEditor), typeof(UITypeEditor))]
		[CycadElement]
		public string Parameters
		{
			get
			{
				return parameters;
			}
			set
			{
				parameters = value;
			}
		}

		[Category("Calculation")]
		[Description("Separation factors for each component in feed stream")]
		[Hookable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[Editor(typeof(UISeparatorBaseParameterEventEditor), typeof(UITypeEditor))]
		public string Separations => separations;

		[Browsable(false)]
		public ArrayList SeparationsList
		{
			get
			{
				if (separationsList != null)
				{
					return separationsList;
				}
				return null;
			}
			set
			{
				// Change events are raised only when a different list instance is assigned; edits
				// made inside the current list raise none.
				if (separationsList != value)
				{
					RaisePropertyChangingEvent("SeparationsList", true);
					separationsList = value;
					RaisePropertyChangedEvent("SeparationsList", true);
				}
			}
		}

		[Browsable(false)]
		public ArrayList RecoveryFactors
		{
			get
			{
				if (recoveryFactorsList != null)
				{
					return recoveryFactorsList;
				}
				return null;
			}
			set
			{
				if (recoveryFactorsList != value)
				{
					RaisePropertyChangingEvent("RecoveryFactors", true);
					recoveryFactorsList = value;
					RaisePropertyChangedEvent("RecoveryFactors", true);
				}
			}
		}

		[Browsable(false)]
		public ArrayList PhaseSeparationsList
		{
			get
			{
				if (phaseSeparationsList != null)
				{
					return phaseSeparationsList;
				}
				return null;
			}
			set
			{
				if (phaseSeparationsList != value)
				{
					RaisePropertyChangingEvent("PhaseSeparations", true);
					phaseSeparationsList = value;
					RaisePropertyChangedEvent("PhaseSeparations", true);
				}
			}
		}

		[Browsable(false)]
		public ArrayList UpdateComponentsList()
		{
			bool flag = false;
			int num = -1;
			int num2 = 0;
			int i = 0;
			ArrayList arrayList = new ArrayList();
			for (i = 0; i < separationsList.Count; i++)
			{
				arrayList.Add(separationsList[i]);
			}
			separationsList.Clear();
			// With no prior entries, a zero-factor entry is seeded for every component, so the
			// matching pass below keeps all of them.
			if (arrayList.Count == 0)
			{
				for (num2 = 0; num2 < ComponentsList.Count; num2++)
				{
					arrayList.Add(new Separation(((ProcessComponent)ComponentsList[num2]).ChemicalFormulaName, ((ProcessComponent)ComponentsList[num2]).State, ((ProcessComponent)ComponentsList[num2]).Component, "0.0", ""));
				}
			}
			// First pass keeps the existing entries whose formula and state still match a
			// component, in component order.
			for (num2 = 0; num2 < ComponentsList.Count; num2++)
			{
				flag = false;
				num = 0;
				i = 0;
				while (i < arrayList.Count)
				{
					if (((Separation)arrayList[i]).ChemicalFormulaName == ((ProcessComponent)ComponentsList[num2]).ChemicalFormulaName && ((Separation)arrayList[i]).State == ((ProcessComponent)ComponentsList[num2]).State)
					{
						flag = true;
						break;
					}
					flag = false;
					i++;
				}
				if (flag)
				{
					separationsList.Add(arrayList[i]);
				}
			}
			// Second pass inserts a zero-factor entry for each component still missing, at that
			// component's index. When the list is empty the loop body never runs and the insert
			// goes at index 0.
			for (num2 = 0; num2 < ComponentsList.Count; num2++)
			{
				flag = false;
				num = 0;
				i = 0;
				while (i < separationsList.Count)
				{
					if (((Separation)separationsList[i]).ChemicalFormulaName == ((ProcessComponent)ComponentsList[num2]).ChemicalFormulaName && ((Separation)separationsList[i]).State == ((ProcessComponent)ComponentsList[num2]).State)
					{
						flag = true;
						break;
					}
					flag = false;
					// With components A, B, C and only A kept, B is inserted at 1 and C at 2.
					num = num2;
					i++;
				}
				if (!flag)
				{
					separationsList.Insert(num, new Separation(((ProcessComponent)ComponentsList[num2]).ChemicalFormulaName, ((ProcessComponent)ComponentsList[num2]).State, ((ProcessComponent)ComponentsList[num2]).Component, "0.0", ""));
				}
			}
			return separationsList;
		}

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
			XmlNode xmlNode = node.SelectSingleNode("ParameterList");
			// The separations are written under the node's ParameterList child; nothing is written
			// for an empty list.
			if (SeparationsList.Count > 0)
			{
				new Separation().XmlWriteSeparations(SeparationsList, (XmlElement)xmlNode);
			}
			if (phaseSeparationsList.Count > 0)
			{
				new PhaseSeparation().XmlWriteSeparations(phaseSeparationsList, (XmlElement)xmlNode);
			}
		}

		/// <summary>
		/// Returns new PhaseSeparation objects, so edits to the result leave the source list
		/// untouched.
		/// </summary>
		public ArrayList CloneSeparations(ArrayList PhaseSeparationList)
		{
			ArrayList arrayList = new ArrayList();
			foreach (PhaseSeparation phaseSeparation in PhaseSeparationList)
			{
				PhaseSeparation item = (PhaseSeparation)phaseSeparation.Clone();
				arrayList.Add(item);
			}
			return arrayList;
		}

		/// <summary>
		/// Writes a formula and factor table starting below row and returns the last row used; with
		/// an empty list it writes nothing and returns row unchanged.
		/// </summary>
		public int WriteSeparationPDC(int row, SheetView pdc, ArrayList separationsList)
		{
			int num = row;
			int num2 = 0;
			if (separationsList.Count > 0)
			{
				num++;
				pdc.Cells[num, 1].Text = "The separation factor is the fraction of material in the reactor that reports to the slag phase.";
				pdc.Cells[num, 1].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				num++;
				// Leaves one blank row between the note and the header.
				num++;
				num2 = num;
				pdc.Cells[num, 1].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				pdc.Cells[num, 1].Text = "Formula";
				pdc.Cells[num, 1].ColumnSpan = 2;
				pdc.Cells[num, 2].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				pdc.Cells[num, 3].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				pdc.Cells[num, 3].Text = "Separation Factor";
				pdc.Cells[num, 3].ColumnSpan = 2;
				for (int i = 0; i < separationsList.Count; i++)
				{
					string expression = ((Separation)separationsList[i]).Expression;
					double result = 0.0;
					double.TryParse(expression, out result);
					// Only factors that parse to a positive number get a row; zero, negative or
					// unparsable expressions are skipped.
					if (result > 0.0)
					{
						num++;
						pdc.Cells[num, 1].ColumnSpan = 2;
						pdc.Cells[num, 3].ColumnSpan = 2;
						pdc.Cells[num, 1].Text = ((Separation)separationsList[i]).ChemicalFormulaName;
						pdc.Cells[num, 3].Text = ((Separation)separationsList[i]).Expression;
					}
				}
				ComplexBorderSide edge = new ComplexBorderSide(visible: true, Color.Black, 1, System.Drawing.Drawing2D.DashStyle.Solid, null, new float[2]
				{
					0f,
					1f
				});
				pdc.Cells[num2, 1, num2, 3].Border = new ComplexBorder(edge, edge, edge, edge);
				// The body border is drawn only when at least one factor row was written.
				if (num > num2)
				{
					pdc.Cells[num2 + 1, 1, num, 3].Border = new ComplexBorder(edge, edge, edge, edge);
				}
			}
			return num;
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// Points are matched by instance and by name so a unit restored from a file does not
			// get duplicate points.
			if (!ConnectionPoints.Contains(inputA) && !ConnectionPoints.Contains("Wash Water"))
			{
				ConnectionPoints.Add(inputA);
			}
			if (!ConnectionPoints.Contains(outputA) && !ConnectionPoints.Contains("Separated"))
			{
				ConnectionPoints.Add(outputA);
			}
			if (!ConnectionPoints.Contains(outputB) && !ConnectionPoints.Contains("Wash"))
			{
				ConnectionPoints.Add(outputB);
			}
			ColorConnectionPoints();
		}

		public string Tops => GetTops();

		/// <summary>
		/// When both Overflow and Tops are connected, Tops wins because it is checked last; with
		/// neither, the result is empty.
		/// </summary>
		public string GetTops()
		{
			string result = "";
			if (ConnectionPoints.Contains("Overflow") && ConnectionPoints["Overflow"].Connections.Count > 0)
			{
				PlugPoint plugPoint = ConnectionPoints["Overflow"].Connections[0];
				if (plugPoint.Owner != null && plugPoint.Owner is ProcessStream)
				{
					result = ((ProcessStream)plugPoint.Owner).ProcessStreamTagAndPosition.ProcessStreamTag;
				}
			}
			if (ConnectionPoints.Contains("Tops") && ConnectionPoints["Tops"].Connections.Count > 0)
			{
				PlugPoint plugPoint2 = ConnectionPoints["Tops"].Connections[0];
				if (plugPoint2.Owner != null && plugPoint2.Owner is ProcessStream)
				{
					result = ((ProcessStream)plugPoint2.Owner).ProcessStreamTagAndPosition.ProcessStreamTag;
				}
			}
			return result;
		}
	}
}
