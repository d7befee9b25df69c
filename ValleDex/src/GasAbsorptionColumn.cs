/*
 * Defines a separator element for the process diagram. It draws a capsule-shaped column crossed by
 * an X, renames the base separator's connection points to gas and liquid streams, and records
 * which absorption model the calculation uses. The model choice is the only state it adds to what
 * the base saves, copies and exports: it is written after the base data under its own version
 * marker, copied in CloneInternals and appended to the exported parameter list. When the element
 * joins a diagram, OnAddToDiagram renames the inherited points first and then calls
 * PositionConnectionPoints, which looks them up by the new names.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.ComponentModel;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;


namespace ValleDex
{
	[
	CustomElementType("GasAbsorptionColumn", "Alex Morgan","Steady State"),
	Description("GasAbsorptionColumn"),
	CycadElement("GasAbsorptionColumn"),
	TypeConverter(typeof(CycadElementTypeConverter))
	]
	public class GasAbsorptionColumn : SeparatorBase
	{
		#region Member variables

		private eGasAbsorptionModelPFD gasAbsorptionModel = eGasAbsorptionModelPFD.Simple;
		private LengthAndUnit height = new LengthAndUnit();
		private LengthAndUnit diameter = new LengthAndUnit();
		private ProcessComponent transferingComponent = new ProcessComponent();
		private CompositionValueAndUnit absorbingComponentGas = new CompositionValueAndUnit();
		private CompositionValueAndUnit absorbingComponentLiquid = new CompositionValueAndUnit();
		#endregion

		#region Constructors and Initializers

		public GasAbsorptionColumn()
		{
			// The default footprint is 1.0 cm wide by 3.5 cm tall. DrawSymbol derives the cap size
			// from this width, so the tall proportion is what leaves a straight body between the
			// two caps.
			base.Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Centimeter), new MeasurementUnit(3.5, MeasurementUnitType.Centimeter));
		}

		[Description("Constructor.")]
		protected GasAbsorptionColumn(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void
			SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Base data is written first and the version marker plus model follow it.
			// DeserializeObjectInfo reads in the same order, so any new field must be added at the
			// same position in both methods.
			base.SerializeObjectInfo(archive);

			archive.WriteVersion(1, 0, 0, 1);
			archive.Write((int)gasAbsorptionModel);
		}

		[
		Description("Deserializes the object info part for the element.")
		]
		protected override void
			DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			archive.ReadVersion(1, 0, 0, 1);
			gasAbsorptionModel = (eGasAbsorptionModelPFD)(short)archive.ReadInt32();
		}


		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// Only a copy of this type receives the model; for any other target, the base copy is
			// all that happens.
			if (!(shallowCopy is GasAbsorptionColumn)) return;

			(shallowCopy as GasAbsorptionColumn).gasAbsorptionModel = gasAbsorptionModel;
		}
		#endregion
		#region Drawing

		protected override void DrawShape(IRenderEngine engine)
		{

			// The column symbol is drawn only in the standard drawing mode, and before the base
			// drawing, so the base output lands on top of it.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}

			base.DrawShape(engine);
		}

		protected void DrawSymbol(IRenderEngine engine)
		{

			// separator symbol
			MeasurementUnit capSizeLength = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) / 2;
			// The cap height is half the width, and the four corner points sit half a cap inside
			// the top and bottom edges, at the vertical middle of each cap. With the default 1.0
			// by 3.5 cm size, the cap is 0.5 cm and the points lie 0.25 cm inside the top and
			// bottom.
			Point2D upperLeft = new Point2D();
			upperLeft.Y = this.BoundingRectangle.Top + capSizeLength / 2;
			upperLeft.X = this.BoundingRectangle.Left;
			Point2D upperRight = new Point2D();
			upperRight.Y = this.BoundingRectangle.Top + capSizeLength / 2;
			upperRight.X = this.BoundingRectangle.Right;

			Point2D lowerLeft = new Point2D();
			lowerLeft.Y = this.BoundingRectangle.Bottom - capSizeLength / 2;
			lowerLeft.X = this.BoundingRectangle.Left;
			Point2D lowerRight = new Point2D();
			lowerRight.Y = this.BoundingRectangle.Bottom - capSizeLength / 2;
			lowerRight.X = this.BoundingRectangle.Right;
			
			// The body rectangle starts one cap below the top and ends one cap above the bottom:
			// 3.5 - 0.25 - 0.25 - 0.5 = 2.5 cm high, from 0.5 to 3.0 cm. Each cap rectangle is a
			// full cap high and centred on its corner points, so it spans the top or bottom 0.5
			// cm.
			Rectangle2D separatedRegion = new Rectangle2D(upperLeft.X, upperLeft.Y + capSizeLength / 2, upperRight.X - upperLeft.X, lowerLeft.Y - upperLeft.Y - capSizeLength);
			Rectangle2D topCapRect = new Rectangle2D(upperLeft.X, upperLeft.Y - capSizeLength / 2, upperRight.X - upperLeft.X, capSizeLength);
			Rectangle2D bottomCapRect = new Rectangle2D(lowerLeft.X, lowerLeft.Y - capSizeLength / 2, upperRight.X - upperLeft.X, capSizeLength);
			Polyspline separatorShell = new Polyspline();
			// A 180-degree arc on each cap rectangle is joined by CloseFigure into one closed
			// outline, which is filled and then stroked; the body rectangle is outlined over it.
			separatorShell.AddToTail(new Arc(topCapRect, 180, 180));
			separatorShell.AddToTail(new Arc(bottomCapRect, 0, 180));
			separatorShell.CloseFigure();
			Rendering.FillGeometryPrimitive(engine, separatorShell);
			Rendering.DrawGeometryPrimitive(engine, separatorShell);
			Rendering.DrawRectangle(engine, separatedRegion);
			

			// Moving the points half a cap further inward puts them on the corners of the body
			// rectangle. The two diagonals then form an X across the straight section only, from
			// 0.5 to 3.0 cm for the default size.
			upperLeft.Y += capSizeLength/2;
			upperRight.Y += capSizeLength/2;
			lowerRight.Y -= capSizeLength/2;
			lowerLeft.Y -= capSizeLength/2;
			Rendering.DrawLine(engine, upperLeft, lowerRight);
			Rendering.DrawLine(engine, lowerLeft, upperRight);
			
		}

		#endregion

		#region Properties
		[
		Category("Calculation"),
		Description("The type of model to be used."),
		CycadElement
		]
		public eGasAbsorptionModelPFD Model
		{
			get
			{
				return gasAbsorptionModel;
			}
			set
			{
				if (gasAbsorptionModel != value)
				{
					gasAbsorptionModel = value;
				}
			}
		}

		/// <summary>
		/// This is redeclared to attach the parameter editor and keep it out of XML serialization;
		/// both accessors pass straight through to the base value.
		/// </summary>
		[
		Category("Calculation"),
		Description("Parameter Property Editor"),
		Hookable(true),
		InvalidateOnChanged(true),
		MergableProperty(false),
		CycadElement
		]
		[Editor(typeof(UISeparatorBaseParameterEventEditor),
			 typeof(System.Drawing.Design.UITypeEditor))]
		[XmlIgnore]
		public new string Parameters
		{
			set
			{
				base.Parameters = value;
			}
			get
			{
				return base.Parameters;
			}
		}

		[
		Category("Calculation"),
		Description("Separation factors for each component in feed stream"),
		Hookable(true),
		InvalidateOnChanged(true),
		MergableProperty(false),
		]
		[Editor(typeof(UISeparatorBaseParameterEventEditor),
			 typeof(System.Drawing.Design.UITypeEditor))]

		[XmlIgnore]
		public new ArrayList SeparationsList
		{
			get
			{
				if (base.SeparationsList != null)
					return (ArrayList)base.SeparationsList;
				else
					return null;
			}
			set
			{
				// Change events fire only when a different list reference is assigned, and they
				// bracket the assignment.
				if (base.SeparationsList != value)
				{
					RaisePropertyChangingEvent("SeparationsList", true);
					base.SeparationsList = value;
					RaisePropertyChangedEvent("SeparationsList", true);
				}
			}
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// The base separator's four points are mapped: Wash becomes the gas feed, Inlet the
			// liquid feed, Outlet the gas product and Separated the liquid discharge.
			ReplaceConnectionPointName("Wash", "Gas In");
			ReplaceConnectionPointName("Inlet", "Liquid In");
			ReplaceConnectionPointName("Outlet", "Gas Out");
			ReplaceConnectionPointName("Separated", "Liquid Out");

			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}


		[
		Browsable(false)
		]
		public override string FriendlyProcessName
		{
			get
			{
				return "Gas absorption Column";
			}
		}

		[
		Browsable(false)
		]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Gas absorption Column";
			}
		}

		[
		Browsable(false)
		]
		public override string EquipmentCode
		{
			get
			{
				return "GAC";
			}
		}

		#endregion

		#region Geometry
		protected override void PositionConnectionPoints()
		{
			// In block mode the base block layout is used and none of the column-specific offsets
			// below are applied.
			if (DrawAsBlock)
			{
				PositionConnectionPointsDrawAsABlock();
				return;
			}
			// Half the width serves as the radius. Gas In sits that far above its top anchor and
			// Liquid In that far below its left anchor, which is 0.5 cm each at the default 1.0 cm
			// width.
			MeasurementUnit radius = this.BoundingRectangle.Width / 2;
			Point2D offset = new Point2D();
			ConnectionPoints["Liquid In"].Offset = new Point2DExtended(offset);

			if (ConnectionPoints.Contains("Gas In"))
			{
				// The shared offset is zeroed before each point so values from the previous point
				// do not carry over; Gas Out and Liquid Out keep this zero offset on their
				// anchors.
				offset.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter); offset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
				offset.Y = -radius;
				ConnectionPoints["Gas In"].Type = ConnectionPointType.Input;
				ConnectionPoints["Gas In"].PositionType = ElementPointPositionType.Top;
				ConnectionPoints["Gas In"].Offset = new Point2DExtended(offset);
			}
			if (ConnectionPoints.Contains("Liquid In"))
			{
				offset.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter); offset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
				offset.Y = radius;
				ConnectionPoints["Liquid In"].PositionType = ElementPointPositionType.Left;
				ConnectionPoints["Liquid In"].Offset = new Point2DExtended(offset);
			}
			if (ConnectionPoints.Contains("Gas Out"))
			{
				offset.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter); offset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
				ConnectionPoints["Gas Out"].PositionType = ElementPointPositionType.Right;
				ConnectionPoints["Gas Out"].Offset = new Point2DExtended(offset);
				ConnectionPoints["Gas Out"].Product = "Absorption Product Gas";
			}
			if (ConnectionPoints.Contains("Liquid Out"))
			{
				offset.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter); offset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
				ConnectionPoints["Liquid Out"].PositionType = ElementPointPositionType.Bottom;
				ConnectionPoints["Liquid Out"].Offset = new Point2DExtended(offset);
				ConnectionPoints["Liquid Out"].Product = "Absorption Column Liquid Discharge";
			}
			// A Wash Water point, when present, is looked up by index and removed from the
			// element.
			if (ConnectionPoints.Contains("Wash Water"))
			{
				int index = ConnectionPoints.IndexOf(ConnectionPoints["Wash Water"]);
				if (index >= 0 && index < ConnectionPoints.Count)
					ConnectionPoints.RemoveAt(index);
			}
		}

		#endregion


		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
			CycadXml cycad = new CycadXml();
			XmlNode paraMeterList;

			// The model is appended as a named entry under the ParameterList child of the exported
			// node, with the enum member name as its value.
			paraMeterList = node.SelectSingleNode("ParameterList");

			cycad.AppendXmlParameterNode(paraMeterList, "Absorption Model", gasAbsorptionModel.ToString(), "");
		}
	}
}
