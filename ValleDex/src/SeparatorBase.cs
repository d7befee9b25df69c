/*
 * Keeps per-component separation factors and phase separations for a separator unit on a process
 * flow diagram, and carries them through archive serialization, cloning, XML export and a FarPoint
 * Spread sheet report. UpdateComponentsList rebuilds the separation list against the unit's
 * current ComponentsList. The property editor and the report then read that list.
 * SerializeObjectInfo and DeserializeObjectInfo must keep the same field order. OnAddToDiagram
 * attaches the three named connection points that GetTops and other stream lookups rely on.
 */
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
	public class SeparatorBase : PFDLibProcessUnitBase, ISeparator, IPhaseSeparator, IRecoveryFactor
	{
		/// <summary>
		/// Only stored and returned here; UISeparatorBaseParameterEventEditor reads a unit's Model
		/// to decide which form to open.
		/// </summary>
		private eSeparationModel model = eSeparationModel.Basic;

		private string parameters = "Parameters";

		private ArrayList separationsList = new ArrayList();

		private ArrayList recoveryFactorsList = new ArrayList();

		private string separations = "Separations";

		private ArrayList phaseSeparationsList = new ArrayList();

		/// <summary>
		/// The labels passed here ("Wash Water", "Separated", "Wash") are the names that
		/// OnAddToDiagram checks to avoid adding duplicates.
		/// </summary>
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
			// The version and both count-prefixed lists must match DeserializeObjectInfo exactly,
			// in the same order: separations first, then phase separations.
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
			// Each count is read just before its items, so a count of zero leaves that list
			// unchanged; the `as` casts add null if an archived object has a different type.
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
			// The base clone may produce a non-SeparatorBase copy; in that case only the base
			// state is copied.
			if (!(shallowCopy is SeparatorBase))
			{
				return;
			}
			(shallowCopy as SeparatorBase).SeparationsList = (separationsList.Clone() as ArrayList);
			(shallowCopy as SeparatorBase).RecoveryFactors = (recoveryFactorsList.Clone() as ArrayList);
			(shallowCopy as SeparatorBase).PhaseSeparationsList = (phaseSeparationsList.Clone() as ArrayList);
			// ArrayList.Clone copies only the list, so each separation is cloned too and the copy's
			// factors are its own.
			for (int i = 0; i < separationsList.Count; i++)
			{
				(shallowCopy as SeparatorBase).SeparationsList[i] = ((Separation)separationsList[i]).Clone();
			}
			// Phase separations are cloned element by element too, so editing the copy does not
			// touch this unit's objects.
			for (int i = 0; i < phaseSeparationsList.Count; i++)
			{
				(shallowCopy as SeparatorBase).PhaseSeparationsList[i] = ((PhaseSeparation)phaseSeparationsList[i]).Clone();
			}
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
				if (separationsList != value)
				{
					// Change events fire only when a different list instance is assigned; mutating
					// the existing list in place raises nothing.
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
			bool found = false;
			int insertIndex = -1;
			int componentIndex = 0;
			int i = 0;
			ArrayList previousSeparations = new ArrayList();
			for (i = 0; i < separationsList.Count; i++)
			{
				previousSeparations.Add(separationsList[i]);
			}
			separationsList.Clear();
			// A unit with no separations yet is seeded with one "0.0" entry per component, so the
			// first pass below keeps them all.
			if (previousSeparations.Count == 0)
			{
				for (componentIndex = 0; componentIndex < ComponentsList.Count; componentIndex++)
				{
					previousSeparations.Add(new Separation(((ProcessComponent)ComponentsList[componentIndex]).ChemicalFormulaName, ((ProcessComponent)ComponentsList[componentIndex]).State, ((ProcessComponent)ComponentsList[componentIndex]).Component, "0.0", ""));
				}
			}
			// First pass: keeps only previous entries whose formula name and state match a current
			// component, in component order, dropping entries for removed components; only the
			// first match per component is kept.
			for (componentIndex = 0; componentIndex < ComponentsList.Count; componentIndex++)
			{
				found = false;
				insertIndex = 0;
				i = 0;
				while (i < previousSeparations.Count)
				{
					if (((Separation)previousSeparations[i]).ChemicalFormulaName == ((ProcessComponent)ComponentsList[componentIndex]).ChemicalFormulaName && ((Separation)previousSeparations[i]).State == ((ProcessComponent)ComponentsList[componentIndex]).State)
					{
						found = true;
						break;
					}
					found = false;
					i++;
				}
				if (found)
				{
					separationsList.Add(previousSeparations[i]);
				}
			}
			// Second pass: adds a "0.0" entry for each component still missing. insertIndex stays
			// 0 when the list is empty, otherwise it becomes the component's index. Example:
			// components [A,B,C], previous [A,C]; the first pass gives [A,C], B is missing,
			// insertIndex=1, and the result is [A,B,C].
			for (componentIndex = 0; componentIndex < ComponentsList.Count; componentIndex++)
			{
				found = false;
				insertIndex = 0;
				i = 0;
				while (i < separationsList.Count)
				{
					if (((Separation)separationsList[i]).ChemicalFormulaName == ((ProcessComponent)ComponentsList[componentIndex]).ChemicalFormulaName && ((Separation)separationsList[i]).State == ((ProcessComponent)ComponentsList[componentIndex]).State)
					{
						found = true;
						break;
					}
					found = false;
					insertIndex = componentIndex;
					i++;
				}
				if (!found)
				{
					separationsList.Insert(insertIndex, new Separation(((ProcessComponent)ComponentsList[componentIndex]).ChemicalFormulaName, ((ProcessComponent)ComponentsList[componentIndex]).State, ((ProcessComponent)ComponentsList[componentIndex]).Component, "0.0", ""));
				}
			}
			return separationsList;
		}

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
			XmlNode xmlNode = node.SelectSingleNode("ParameterList");
			// Each list is written into the ParameterList node only when it has entries.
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
		/// Builds a new list of cloned items; every element must be a PhaseSeparation or the
		/// foreach cast throws InvalidCastException.
		/// </summary>
		public ArrayList CloneSeparations(ArrayList PhaseSeparationList)
		{
			ArrayList clones = new ArrayList();
			foreach (PhaseSeparation phaseSeparation in PhaseSeparationList)
			{
				PhaseSeparation item = (PhaseSeparation)phaseSeparation.Clone();
				clones.Add(item);
			}
			return clones;
		}

		/// <summary>
		/// Returns the last row written so the caller can continue below it; with an empty list
		/// nothing is written and row is returned unchanged.
		/// </summary>
		public int WriteSeparationPDC(int row, SheetView pdc, ArrayList separationsList)
		{
			int lastRow = row;
			int headerRow = 0;
			if (separationsList.Count > 0)
			{
				lastRow++;
				pdc.Cells[lastRow, 1].Text = "The separation factor is the fraction of material in the reactor that reports to the slag phase.";
				pdc.Cells[lastRow, 1].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				lastRow++;
				lastRow++;
				// The layout is a note row, a blank row, then the header. Example: row=10 puts the
				// note at 11 and the header at 13.
				headerRow = lastRow;
				pdc.Cells[lastRow, 1].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				pdc.Cells[lastRow, 1].Text = "Formula";
				pdc.Cells[lastRow, 1].ColumnSpan = 2;
				pdc.Cells[lastRow, 2].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				pdc.Cells[lastRow, 3].Font = new Font("Segoe UI", 8f, FontStyle.Italic);
				pdc.Cells[lastRow, 3].Text = "Separation Factor";
				pdc.Cells[lastRow, 3].ColumnSpan = 2;
				for (int i = 0; i < separationsList.Count; i++)
				{
					string expression = ((Separation)separationsList[i]).Expression;
					double result = 0.0;
					// Unparseable expressions leave result at 0, so they are skipped like zero or
					// negative factors. Example: expressions "0.5","x","0.0" with the header at 13
					// give one data row at 14, and 14 is returned.
					double.TryParse(expression, out result);
					if (result > 0.0)
					{
						lastRow++;
						pdc.Cells[lastRow, 1].ColumnSpan = 2;
						pdc.Cells[lastRow, 3].ColumnSpan = 2;
						pdc.Cells[lastRow, 1].Text = ((Separation)separationsList[i]).ChemicalFormulaName;
						pdc.Cells[lastRow, 3].Text = ((Separation)separationsList[i]).Expression;
					}
				}
				ComplexBorderSide edge = new ComplexBorderSide(visible: true, Color.Black, 1, System.Drawing.Drawing2D.DashStyle.Solid, null, new float[2]
				{
					0f,
					1f
				});
				pdc.Cells[headerRow, 1, headerRow, 3].Border = new ComplexBorder(edge, edge, edge, edge);
				// The data block gets a border only if at least one factor row was written.
				if (lastRow > headerRow)
				{
					pdc.Cells[headerRow + 1, 1, lastRow, 3].Border = new ComplexBorder(edge, edge, edge, edge);
				}
			}
			return lastRow;
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// Each point is added only if neither this instance nor a point with the same name is
			// already present, so repeated additions or points restored from an archive are not
			// duplicated.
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
		/// Checks "Overflow" first, then "Tops", so a stream on "Tops" overrides one on "Overflow".
		/// Only the first connection on each point is read, and the result is empty when neither
		/// has a ProcessStream attached.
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
