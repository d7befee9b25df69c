/*
 * Defines the screen elements for a process flow diagram, plus the plain data holders that group a
 * screen deck's panel choice, inputs, computed results and form controls. ScreenGrizzly and
 * ScreenSingle are drawable diagram elements that follow the same lifecycle. The constructor sets
 * the default size, and serialization writes base data first and then a version stamp. On
 * insertion into a diagram, the "Outlet" point is renamed to "Undersize" and the connection points
 * are then placed against the bounding rectangle. Their calculation properties only forward to the
 * base class and wrap each real change in property-changing and property-changed events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;
using static IxdaLio.DrariRix.Rendering;
using FarPoint.Win.Spread;
using System.Collections.Generic;

namespace ValleDex
{
	public partial class ScreenParameters : Form
	{
		/// <summary>
		/// Describes one selectable screen panel by name, material, aperture, open area and slot
		/// ratio; as a struct it is copied by value on assignment.
		/// </summary>
		private struct ScreenPanel
		{
			public string panel_name;
			public string panel_material;
			public double panel_aperture;
			public double panel_open_area;
			public double panel_slot_ratio;

			/// <summary>
			/// Every field must be assigned before a struct constructor returns, so all five
			/// arguments are stored unchanged.
			/// </summary>
			public ScreenPanel(string name_, string material_, double aperture_, double open_area_, double slot_ratio_)
			{
				this.panel_name = name_;
				this.panel_material = material_;
				this.panel_aperture = aperture_;
				this.panel_open_area = open_area_;
				this.panel_slot_ratio = slot_ratio_;
			}
		}		
	}

	/// <summary>
	/// Holds computed figures for one deck; units are carried in the field names (mm, m2, ft), and
	/// all values start at 0 because the constructor sets nothing.
	/// </summary>
	public class ScreenDeckCalcs
	{
		public double bed_depth_mm;
		public double feedside_bed_depth_mm;
		public double basic_capacity;
		public double adjusted_capacity;
		public double area_m2;
		public double length_ft;
		public ScreenDeckCalcs()
		{

		}
	}

	/// <summary>
	/// Holds the inputs for one deck; numeric fields start at 0 and the two string fields start
	/// empty rather than null.
	/// </summary>
	public class ScreenDeckParameters
	{
		public string deck_panel = "";
		public string deck_material = "";
		public double oversize;
		public double overflow_moisture;
		public double wash_water_ratio;
		public double deck_aperture_mm;
		public double percent_passing_aperture;
		public double percent_passing_half_aperture;
		public double percent_open_area;
		public double slot_ratio;
		/// <summary>
		/// q_banana starts at 1 while every other numeric field here starts at 0.
		/// </summary>
		public double q_banana = 1;
		public bool efficiency95;
		public double deck_efficiency;
		/// <summary>
		/// Each instance creates its own PartitionCurve, so two parameter objects never share a
		/// curve unless one is assigned over the other.
		/// </summary>
		public DorvoTec.PartitionCurve partition_curve = new DorvoTec.PartitionCurve();
		public ScreenDeckParameters()
		{

		}
	}

	/// <summary>
	/// Groups references to one deck's form controls so code can address a deck's set as a unit;
	/// every field is null until it is assigned, since the constructor sets nothing.
	/// </summary>
	public class DeckControls
	{
		public System.Windows.Forms.TextBox txtbox_aperture;
		public System.Windows.Forms.TextBox txtbox_open_area;
		public System.Windows.Forms.TextBox txtbox_slot_ratio;

		public System.Windows.Forms.ComboBox cmb_panel;
		public System.Windows.Forms.ComboBox cmb_material;
		public System.Windows.Forms.CheckBox chkbox_eff95;
		public System.Windows.Forms.ComboBox cmb_partition_curve_dist;
		public System.Windows.Forms.TextBox txtbox_D50_deck;
		public System.Windows.Forms.TextBox txtbox_alpha_deck;
		public System.Windows.Forms.TextBox txtbox_short_circuit_deck;
		public System.Windows.Forms.TextBox txtbox_Dvalue_deck;

		/// <summary>
		/// Design capacity, moisture, simulated passing and wash water boxes sit beside the inputs
		/// of ScreenDeckParameters, but nothing in this class links them to those fields.
		/// </summary>
		public System.Windows.Forms.TextBox textbox_design_capacity;
		public System.Windows.Forms.TextBox txtbox_overflow_moisture_deck;
		public System.Windows.Forms.TextBox txtbox_sim_passing_deck;

		public System.Windows.Forms.TextBox txtbox_wash_water_ratio_deck;

		/// <summary>
		/// The remaining boxes carry the same names as the ScreenDeckCalcs fields and the q_
		/// factors; any copying between them has to be done by the code that owns the form.
		/// </summary>
		public System.Windows.Forms.TextBox textbox_screen_efficiency;
		public System.Windows.Forms.TextBox txtbox_passing;
		public System.Windows.Forms.TextBox txtbox_half_passing;
		public System.Windows.Forms.TextBox txtbox_bed_depth;
		public System.Windows.Forms.TextBox txtbox_feedside_bed_depth;
		public System.Windows.Forms.TextBox txtbox_basic_capacity;		
		public System.Windows.Forms.TextBox txtbox_q_bulk_density;
		public System.Windows.Forms.TextBox txtbox_q_slot;
		public System.Windows.Forms.TextBox txtbox_q_shape;
		public System.Windows.Forms.TextBox txtbox_q_open_area;
		public System.Windows.Forms.TextBox txtbox_q_wet_screening;
		public System.Windows.Forms.TextBox txtbox_q_moisture;
		public System.Windows.Forms.TextBox txtbox_q_banana;
		public System.Windows.Forms.TextBox txtbox_q_combined;
		public System.Windows.Forms.TextBox txtbox_m_factor;
		public System.Windows.Forms.TextBox txtbox_k_factor;
		public System.Windows.Forms.TextBox txtbox_adjusted_capacity;
		public System.Windows.Forms.TextBox txtbox_area;
		public System.Windows.Forms.TextBox txtbox_length;

		public DeckControls()
		{

		}
	}

    /// <summary>
    /// Registers the grizzly as a custom diagram element type and supplies the type converter used
    /// to present it.
    /// </summary>
    [
    CustomElementType("ScreenGrizzly", "Nardo", "Steady State"), 
    TypeConverter(typeof(CycadElementTypeConverter))
    ]

	internal class ScreenGrizzly : ScreenMultiDeckBase, IScreenDecks, IXmlProcessUnitResults
	{
		/// <summary>
		/// A new grizzly is 1.5 by 0.75 inch, has no protection flags, and starts with exactly one
		/// deck. The archive constructor below skips all of this, so a loaded grizzly gets its
		/// decks from the base archive constructor instead.
		/// </summary>
		public ScreenGrizzly()
		{
            this.Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Inch), new MeasurementUnit(0.75, MeasurementUnitType.Inch));
			this.Behavior.Protection = (Protection)(Protection.None);

			ScreenDeck deck = new ScreenDeck();
            this.ScreenDecks.Add(deck);
		}

		[Description("Constructor.")]
		protected ScreenGrizzly(StructuredDeserializationArchive archive) : base(archive)
		{

		}

		/// <summary>
		/// Base data is written before the version stamp, so DeserializeObjectInfo must call the
		/// base first and then read a version, in the same order.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// Version history:
			// [1.0.0] - No notes available.
			// [1.0.1] - Element asset info changes.
			// [2.0.0] - Multiple Deck additions.
			// [2.0.1] - Site changes for multiple decks

			
			archive.WriteVersion(2, 0, 0, 1);
		}

		/// <summary>
		/// Mirrors SerializeObjectInfo: the base class reads its part first, then the version stamp
		/// is read from the archive.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// Version history:
			// [1.0.0] - No notes available.
			// [1.0.1] - Element asset info changes.
			// [2.0.0] - Multiple Deck additions.
			// [2.0.1] - Site changes for multiple decks
			
			archive.ReadVersion(2, 0, 0, 8);
			
		}

		/// <summary>
		/// After the base copy, the two ValueAndPercentage values are replaced with the results of
		/// Clone. The source's references are not handed over. The assignment goes through the
		/// property setters, so a change event is raised when the new value differs. Copies that
		/// are not ScreenGrizzly get only the base handling.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			if (!(shallowCopy is ScreenGrizzly))
				return;

			(shallowCopy as ScreenGrizzly).MoistureInOversize = this.MoistureInOversize.Clone() as ValueAndPercentage;
			(shallowCopy as ScreenGrizzly).Oversize = this.Oversize.Clone() as ValueAndPercentage;
		}

		/// <summary>
		/// The symbol is drawn only in the Standard drawing selection, and before the base drawing,
		/// so anything the base draws lands on top of it.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			if (this.DrawingSelection == eDrawingSelection.Standard)
			{
				this.DrawSymbol(engine);				
			}
			base.DrawShape(engine);
		}

		/// <summary>
		/// Builds the grizzly outline from the bounding rectangle. For a 1.5 by 0.75 inch box the
		/// vertices run from (1.5, 0) to (1.5, 0.1875), then (1.125, 0.75), (0.9, 0.75), (0,
		/// 0.1875) and back to (0, 0), relative to the top left.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D pTopLeft = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
			MeasurementUnit width = new MeasurementUnit();
			width = this.BoundingRectangle.Width;
			MeasurementUnit height = new MeasurementUnit();
			height = this.BoundingRectangle.Height;

			Point2D vertex1 = new Point2D();
			Point2D vertex2 = new Point2D();
			Point2D vertex3 = new Point2D();
			Point2D vertex4 = new Point2D();
			Point2D vertex5 = new Point2D();
			Point2D vertex6 = new Point2D();

			vertex1.X = pTopLeft.X;
			vertex1.Y = pTopLeft.Y;

			vertex2.X = pTopLeft.X + width;
			vertex2.Y = pTopLeft.Y;

			vertex3.X = pTopLeft.X + width;
			vertex3.Y = pTopLeft.Y + (height * .25);

			vertex4.X = pTopLeft.X + (width * .75);
			vertex4.Y = pTopLeft.Y + height;

			vertex5.X = pTopLeft.X + (width * .6);
			vertex5.Y = pTopLeft.Y + height;

			vertex6.X = pTopLeft.X;
			vertex6.Y = pTopLeft.Y + (height * .25);

			Line line1 = new Line(vertex2, vertex3);
			Line line2 = new Line(vertex3, vertex4);
			Line line3 = new Line(vertex4, vertex5);
			Line line4 = new Line(vertex5, vertex6);
			Line line5 = new Line(vertex6, vertex1);

			Line line6 = new Line(vertex6, vertex3);

			// The five lines are added in order so each one starts where the previous one ended,
			// giving one continuous path to fill and stroke.
			Polyspline pListofprimitives = new Polyspline();

			pListofprimitives.AddToTail(line1);
			pListofprimitives.AddToTail(line2);
			pListofprimitives.AddToTail(line3);
			pListofprimitives.AddToTail(line4);
			pListofprimitives.AddToTail(line5);

			FillGeometryPrimitive(engine, pListofprimitives);
			DrawGeometryPrimitive(engine, pListofprimitives);

            // Seven gray squares of side width/12 are drawn along the top edge. Their pitch is
            // width/12 plus one sixth of the width the squares leave free: 1.5/12 + (1.5 -
            // 0.875)/6 ≈ 0.229 inch for a 1.5 inch box. The seventh square therefore starts at 6 ×
            // 0.229 = 1.375 and ends at 1.5, exactly at the right edge.
            double i = 0;
            using (Style style = new Style())
            {
                style.FillProperties.Color = Color.Gray;
                engine.Graphics.SetStyle(style);

                for (i = 0; i < 7; i++)
                {
                    MeasurementUnit localspace = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    localspace = (width / 12) + (((width - (width * 7 / 12)) / 6));
                    MeasurementUnit currentHeight = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    currentHeight = (height * 0 / 3);

                    Rectangle2D squareRectangle = new Rectangle2D(this.BoundingRectangle.Left + (localspace * i), this.BoundingRectangle.Top, width / 12, width / 12);

                    FillGeometryPrimitive(engine, squareRectangle);
                    DrawGeometryPrimitive(engine, squareRectangle);
                }
                // The element's own style is restored before the temporary gray style is disposed,
                // so later drawing does not use the gray fill.
                engine.Graphics.SetStyle(this.Style);
            }
		}

		/// <summary>
		/// Re-exposes the base value with calculation attributes. The setter raises events under
		/// the name "Moisture", not the property name, and does nothing when the value is
		/// unchanged.
		/// </summary>
		[CategoryAttribute("Calculation"),
		DescriptionAttribute("Set the moisture in the oversize stream.")]
		[CycadElement]
		public ValueAndPercentage MoistureInOversize
		{
			get
			{
				return base.MoistureInOversize;
			}
			set
			{
				if (base.MoistureInOversize != value)
				{
					this.RaisePropertyChangingEvent("Moisture");
					base.MoistureInOversize = value;
					this.RaisePropertyChangedEvent("Moisture");
				}
			}
		}

		/// <summary>
		/// Same pattern as MoistureInOversize, raising events under the name "Oversize" around the
		/// base assignment.
		/// </summary>
		[CategoryAttribute("Calculation"),
		DescriptionAttribute("Set the percentage of solids reporting to the oversize stream.")]
		[CycadElement]
		public ValueAndPercentage Oversize
		{
			get
			{
				return base.Oversize;
			}
			set
			{
				if (base.Oversize != value)
				{
					this.RaisePropertyChangingEvent("Oversize");
					base.Oversize = value;
					this.RaisePropertyChangedEvent("Oversize");
				}
			}
		}

		/// <summary>
		/// The base handling runs first. The rename must come before positioning, so that the point
		/// is placed by the "Undersize" branch of PositionConnectionPoints. Coloring comes last,
		/// once every point is in place.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			this.ReplaceConnectionPointName("Outlet", "Undersize");
			this.PositionConnectionPoints();
			this.ColorAllConnectionPoints();
		}

		/// <summary>
		/// Display name and three-letter equipment code for this element; the getters return fixed
		/// strings.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
            get { return "Grizzly Screen"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
            get { return "Grizzly Screen"; }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
                return "SCG";
			}
		}

		/// <summary>
		/// Does nothing until an "Inlet" point exists. Each call first removes any "Wash" point.
		/// Block drawing hands placement to PositionConnectionPointsDrawAsABlock and stops.
		/// Otherwise each point that is present gets an offset measured from the bounding
		/// rectangle.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			if (this.ConnectionPoints.Contains("Inlet"))
			{
				//Clean up existing connection points.
				if (this.ConnectionPoints.Contains("Wash"))
				{
					this.ConnectionPoints.Remove(this.ConnectionPoints["Wash"]);
				}

				if (this.DrawAsBlock)
				{
					this.PositionConnectionPointsDrawAsABlock();
					return;
				}

				if (this.ConnectionPoints.Contains("Inlet"))
				{
					// Both inlet offsets evaluate to zero, so the inlet is pinned to the reference
					// corner of its DeltaLeftTopRightBottom positioning.
					Point2D ptOffset = new Point2D();
					ptOffset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.000;
					ptOffset.Y = this.BoundingRectangle.Top - (this.BoundingRectangle.Top);
					((ElementPoint)(this.ConnectionPoints["Inlet"])).PositionType =
						ElementPointPositionType.DeltaLeftTopRightBottom;
					((ElementPoint)(this.ConnectionPoints["Inlet"])).Offset = (Point2DExtended)(ptOffset);
				}
				if (this.ConnectionPoints.Contains("Outlet"))
				{
					Point2D ptOffset = new Point2D();
					// For a 1.5 by 0.75 inch box, X = 1.5 × 0.667 ≈ 1.0 and Y = -(Top - Bottom) =
					// 0.75, which puts the point on the bottom edge between the outline's two
					// lower vertices.
					ptOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * .667;
					ptOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.00;
					((ElementPoint)(this.ConnectionPoints["Outlet"])).PositionType =
						ElementPointPositionType.DeltaLeftTopRightBottom;
					((ElementPoint)(this.ConnectionPoints["Outlet"])).Offset = (Point2DExtended)(ptOffset);
					this.ConnectionPoints["Outlet"].Product = "Grizzy Screen Undersize Product";
				}
				// Matches the "Outlet" branch, so the renamed point lands at the same place and
				// carries the same product label.
				if (this.ConnectionPoints.Contains("Undersize"))
				{
					Point2D ptOffset = new Point2D();
					ptOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * .667;
					ptOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.00;
					((ElementPoint)(this.ConnectionPoints["Undersize"])).PositionType =
						ElementPointPositionType.DeltaLeftTopRightBottom;
					((ElementPoint)(this.ConnectionPoints["Undersize"])).Offset = (Point2DExtended)(ptOffset);
					this.ConnectionPoints["Undersize"].Product = "Grizzy Screen Undersize Product";
				}
				// Measured with DeltaRightTopRightBottom, an X of 0 and a Y of a quarter of the
				// height (0.1875 inch for a 0.75 inch box) line up with the outline's right-hand
				// vertex at quarter height.
				if (this.ConnectionPoints.Contains("Oversize"))
				{
					Point2D ptOffset = new Point2D();
					ptOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.00;
					ptOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.25;
					((ElementPoint)(this.ConnectionPoints["Oversize"])).PositionType =
						ElementPointPositionType.DeltaRightTopRightBottom;
					((ElementPoint)(this.ConnectionPoints["Oversize"])).Offset = (Point2DExtended)(ptOffset);
					this.ConnectionPoints["Oversize"].Product = "Grizzy Screen Oversize Product";
				}
			}
		}

		/// <summary>
		/// Adds nothing to the base XML output or to mouse hover handling; both overrides only
		/// delegate.
		/// </summary>
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
		}

		protected override void OnMouseHover(DiagramMouseEventArgs e)
		{
			base.OnMouseHover(e);
		}
	}

    /// <summary>
    /// Registers the single screen as a custom diagram element type. Unlike ScreenGrizzly it
    /// derives from ScreenBase and keeps no deck list here.
    /// </summary>
    [CustomElementType("ScreenSingle", "Nardo", "Steady State"),
     TypeConverter(typeof(CycadElementTypeConverter))]
    internal class ScreenSingle : ScreenBase, IPartitionCurves, IScreenSimple
    {
        /// <summary>
        /// Same default size and protection as the grizzly, but no deck is added.
        /// </summary>
        public ScreenSingle()
        {
            this.Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Inch), new MeasurementUnit(0.75, MeasurementUnitType.Inch));
            this.Behavior.Protection = (Protection)(Protection.None);            
        }

        [Description("Constructor.")]
        protected ScreenSingle(StructuredDeserializationArchive archive) : base(archive)
        {

        }

        /// <summary>
        /// Base data first, then the version stamp; DeserializeObjectInfo reads in the same order.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // Version history:
            // [1.0.0] - No notes available.
            // [1.0.1] - Element asset info changes.
            // [2.0.0] - Multiple Deck additions.
            // [2.0.1] - Site changes for multiple decks


            archive.WriteVersion(2, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Version history:
            // [1.0.0] - No notes available.
            // [1.0.1] - Element asset info changes.
            // [2.0.0] - Multiple Deck additions.
            // [2.0.1] - Site changes for multiple decks

            archive.ReadVersion(2, 0, 0, 8);

        }

        /// <summary>
        /// Model is copied by direct assignment, while the two ValueAndPercentage values are copied
        /// through Clone. All three go through the property setters, so a change event is raised
        /// when a value differs.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            if (!(shallowCopy is ScreenSingle))
                return;

            (shallowCopy as ScreenSingle).Model = this.Model;
            (shallowCopy as ScreenSingle).MoistureInOversize = this.MoistureInOversize.Clone() as ValueAndPercentage;
            (shallowCopy as ScreenSingle).Oversize = this.Oversize.Clone() as ValueAndPercentage;
        }

        /// <summary>
        /// As in the grizzly, the symbol is drawn only in the Standard selection and underneath the
        /// base drawing.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// For a 1.5 by 0.75 inch box the outline runs (0, 0), (1.5, 0), (1.5, 0.1875), (1.0,
        /// 0.75), (0, 0.1875) relative to the top left. CloseFigure then closes the path before it
        /// is filled and stroked.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D pTopLeft = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit width = new MeasurementUnit();
            width = this.BoundingRectangle.Width;
            MeasurementUnit height = new MeasurementUnit();
            height = this.BoundingRectangle.Height;

            Point2D vertex1 = new Point2D();
            Point2D vertex2 = new Point2D();
            Point2D vertex3 = new Point2D();
            Point2D vertex4 = new Point2D();
            Point2D vertex5 = new Point2D();

            vertex1.X = pTopLeft.X;
            vertex1.Y = pTopLeft.Y;

            vertex2.X = pTopLeft.X + width;
            vertex2.Y = pTopLeft.Y;

            vertex3.X = pTopLeft.X + width;
            vertex3.Y = pTopLeft.Y + (height * .25);

            vertex4.X = pTopLeft.X + (width * .667);
            vertex4.Y = pTopLeft.Y + height;

            vertex5.X = pTopLeft.X;
            vertex5.Y = pTopLeft.Y + (height * .25);

            Line line1 = new Line(vertex1, vertex2);
            Line line2 = new Line(vertex2, vertex3);
            Line line3 = new Line(vertex3, vertex4);
            Line line4 = new Line(vertex4, vertex5);
            Line line5 = new Line(vertex5, vertex1);

            Line line6 = new Line(vertex5, vertex3);

            Polyspline pListofPrimitives = new Polyspline();

            pListofPrimitives.AddToTail(line1);
            pListofPrimitives.AddToTail(line2);
            pListofPrimitives.AddToTail(line3);
            pListofPrimitives.AddToTail(line4);
            pListofPrimitives.AddToTail(line5);
            
            pListofPrimitives.CloseFigure();

            FillGeometryPrimitive(engine, pListofPrimitives);
            DrawGeometryPrimitive(engine, pListofPrimitives);
            // The line across the shape at quarter height, from vertex5 to vertex3, is stroked
            // dashed on top of the fill. The element's style is then restored.
            using (Style style = new Style())
            {
                style.OutlineProperties = this.Style.OutlineProperties;
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(style);

                DrawGeometryPrimitive(engine, line6);
                engine.Graphics.SetStyle(this.Style);
            }
        }

        /// <summary>
        /// Forwards to the base model, raising events named "Screen Model" only when the value
        /// changes.
        /// </summary>
        [CategoryAttribute("Calculation"),
        DescriptionAttribute("Choose the model type for the calculation of the screen.")]
        [CycadElement]
        public eScreenModelSimple Model
        {
            get
            {
                return base.Model;
            }
            set
            {
                if (base.Model != value)
                {
                    this.RaisePropertyChangingEvent("Screen Model");
                    base.Model = value;
                    this.RaisePropertyChangedEvent("Screen Model");
                }
            }
        }

        /// <summary>
        /// Passes through to PartitionCurvesClass.PartitionIndividualCurves. ArrayList has no
        /// overloaded !=, so the check compares references. Assigning the same list object again
        /// after editing its contents raises no events.
        /// </summary>
        [CategoryAttribute("Calculation"),
        DescriptionAttribute("Choose the model type for the calculation of the screen.")]
        public ArrayList PartitionCurves
        {
            get
            {
                return PartitionCurvesClass.PartitionIndividualCurves;
            }
            set
            {
                if (PartitionCurvesClass.PartitionIndividualCurves != value)
                {
                    this.RaisePropertyChangingEvent("PartitionCurves");
                    PartitionCurvesClass.PartitionIndividualCurves = value;
                    this.RaisePropertyChangedEvent("PartitionCurves");
                }
            }
        }

        /// <summary>
        /// Same forwarding and event pattern as the grizzly's MoistureInOversize and Oversize
        /// properties.
        /// </summary>
        [CategoryAttribute("Calculation"),
		DescriptionAttribute("Set the moisture in the oversize stream.")]
		[CycadElement]
		public ValueAndPercentage MoistureInOversize
        {
            get
            {
                return base.MoistureInOversize;
            }
            set
            {
                if (base.MoistureInOversize != value)
                {
                    this.RaisePropertyChangingEvent("Moisture");
                    base.MoistureInOversize = value;
                    this.RaisePropertyChangedEvent("Moisture");
                }
            }
        }

        [CategoryAttribute("Calculation"),
        DescriptionAttribute("Set the percentage of solids reporting to the oversize stream.")]
        [CycadElement]
        public ValueAndPercentage Oversize
        {
            get
            {
                return base.Oversize;
            }
            set
            {
                if (base.Oversize != value)
                {
                    this.RaisePropertyChangingEvent("Oversize");
                    base.Oversize = value;
                    this.RaisePropertyChangedEvent("Oversize");
                }
            }
        }

        /// <summary>
        /// Same order as the grizzly: base handling, the rename to "Undersize", positioning, then
        /// coloring.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            this.ReplaceConnectionPointName("Outlet", "Undersize");
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }

        /// <summary>
        /// Display name "Screen" and equipment code "SCN"; the getters return fixed strings.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Screen"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Screen"; }
        }
        
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "SCN";
            }
        }        

        /// <summary>
        /// Same placement rules as the grizzly. Undersize sits at two thirds of the width on the
        /// bottom edge, which is the outline's lower vertex here. Oversize sits at quarter height
        /// on the right edge. Only the product labels differ.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                //Clean up existing connection points.
                if (this.ConnectionPoints.Contains("Wash"))
                {
                    this.ConnectionPoints.Remove(this.ConnectionPoints["Wash"]);
                }

                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    Point2D ptOffset = new Point2D();
                    ptOffset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.000;
                    ptOffset.Y = this.BoundingRectangle.Top - (this.BoundingRectangle.Top);
                    ((ElementPoint)(this.ConnectionPoints["Inlet"])).PositionType =
                        ElementPointPositionType.DeltaLeftTopRightBottom;
                    ((ElementPoint)(this.ConnectionPoints["Inlet"])).Offset = (Point2DExtended)(ptOffset);
                }
                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    Point2D ptOffset = new Point2D();
                    ptOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * (.667);
                    ptOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.00;
                    ((ElementPoint)(this.ConnectionPoints["Outlet"])).PositionType =
                        ElementPointPositionType.DeltaLeftTopRightBottom;
                    ((ElementPoint)(this.ConnectionPoints["Outlet"])).Offset = (Point2DExtended)(ptOffset);
                    this.ConnectionPoints["Outlet"].Product = "Screen Undersize Product";
                }
                if (this.ConnectionPoints.Contains("Undersize"))
                {
                    Point2D ptOffset = new Point2D();
                    ptOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * .667;
                    ptOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.00;
                    ((ElementPoint)(this.ConnectionPoints["Undersize"])).PositionType =
                        ElementPointPositionType.DeltaLeftTopRightBottom;
                    ((ElementPoint)(this.ConnectionPoints["Undersize"])).Offset = (Point2DExtended)(ptOffset);
                    this.ConnectionPoints["Undersize"].Product = "Screen Undersize Product";
                }
                if (this.ConnectionPoints.Contains("Oversize"))
                {
                    Point2D ptOffset = new Point2D();
                    ptOffset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.00;
                    ptOffset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.25;
                    ((ElementPoint)(this.ConnectionPoints["Oversize"])).PositionType =
                        ElementPointPositionType.DeltaRightTopRightBottom;
                    ((ElementPoint)(this.ConnectionPoints["Oversize"])).Offset = (Point2DExtended)(ptOffset);
                    this.ConnectionPoints["Oversize"].Product = "Screen Oversize Product";
                }
            }
        }

        /// <summary>
        /// Both overrides only delegate to the base class.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }

        protected override void OnMouseHover(DiagramMouseEventArgs e)
        {
            base.OnMouseHover(e);
        }

    }
}
