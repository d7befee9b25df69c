/*
 * Defines a diagram tank element for the first compartment of an autoclave. It holds a list of
 * agitators, a heat-transfer coil and a flash fraction, and draws them. The agitator list is kept
 * in step with numberAgitators by ChangeNumberAgitators, by deserialization and by cloning, and
 * the drawing code indexes the list by that count. DrawShape draws the body, agitators and coil
 * when the standard drawing is selected. DrawCoil adds or strips heat-transfer connection points
 * according to heatTransferEquipment, which the HeatTransfer getter refreshes. Serialization
 * writes agitators, coil and flash in a fixed order that deserialization reads back, and reads
 * flash only from newer archives.
 */
using System;
using System.Collections.Generic;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using IxdaLio.Serialization;
using System.ComponentModel;

namespace ValleDex
{
	/// <summary>
	/// AutoclaveFirst is used to define the first compartment within an autoclave.
	/// Autoclaves often have multiple compartment. The first compartment is designated AutoclaveFirst.
	/// A Compartment is defined by an AutoclaveInterior_Component proxy object.
	/// </summary>
	[CustomElementType("AutoclaveFirst", "Syterix", "Steady State")]
	[System.ComponentModel.TypeConverterAttribute(typeof(CycadElementTypeConverter))]
	public class AutoclaveFirst : TankBase
	{
		/// <summary>
		/// When true, DrawAgitators draws a vertical divider line halfway between each pair of
		/// neighbouring agitators. There is no divider after the last one.
		/// </summary>
		bool compartmentWalls = false;
		/// <summary>
		/// Fraction of feed sent to the flash stream. It is serialized after the coil and exported
		/// to XML as the "Flash Fraction" parameter.
		/// </summary>
		ValueAndPercentage flash = new ValueAndPercentage();

		/// <summary>
		/// Constructor.
		/// </summary>
		public AutoclaveFirst() : base()
		{
			// Starts as a 2 m by 2 m symbol. The agitator and coil sizes below are scaled from
			// this box.
			this.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
			// numberAgitators starts at 1 and the list starts empty, so this creates exactly one
			// Agitator. That keeps the list long enough for DrawAgitators to index.
			this.ChangeNumberAgitators();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Constructor.")]
		protected AutoclaveFirst(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// Clone the object data, including the private attributes (for copy, alias, etc).
		/// </summary>
		/// <param name="shallowCopy"></param>
		/// <param name="resetNontransferableData"></param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Base fields are copied first; the type check then skips the agitator and coil copy
			// for any other target type.
			base.CloneInternals(shallowCopy, resetNontransferableData);
			if (!(shallowCopy is AutoclaveFirst)) return;
			AutoclaveFirst newAutoclave = shallowCopy as AutoclaveFirst;
			// The coil and each agitator are cloned rather than shared. Resizing or moving them
			// while drawing the copy then leaves the source untouched.
			newAutoclave.coil = (Coils)this.coil.Clone();
			newAutoclave.agitators = new List<Agitator>();
			foreach (Agitator agitator in this.agitators)
			{
				newAutoclave.agitators.Add((Agitator)agitator.Clone());
			}
			// The flash object is cloned too, so the copy and the source do not share it.
			newAutoclave.flash = this.flash.Clone() as ValueAndPercentage;
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// Archives written here are stamped 2.0.0.8. DeserializeObjectInfo uses that stamp to
			// decide whether a flash object follows the coil.
			archive.WriteVersion(2, 0, 0, 8);
			// The count is written before the agitators so the reader knows how many objects to
			// read. The write order of count, agitators, coil, flash must match
			// DeserializeObjectInfo.
			archive.Write(this.agitators.Count);
			foreach (Agitator agitator in this.agitators)
			{
				archive.WriteObject(agitator);
			}
			archive.WriteObject(this.coil);
			archive.WriteObject(this.flash);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			int ver = archive.ReadVersion(2, 0, 0, 8);
			// The agitators are appended to the list the field initializer already created;
			// numberAgitators is then set from the list so the two agree after loading.
			int agitatorCount = archive.ReadInt32();
			for (int i = 0; i < agitatorCount; i++)
			{
				Agitator agitator = archive.ReadObject() as Agitator;
				this.agitators.Add(agitator);
			}
			// For example, an archive holding three agitators gives numberAgitators 3, whatever
			// the field initializer set.
			this.numberAgitators = this.agitators.Count;
			this.coil = archive.ReadObject() as Coils;
			if (ver > DottedVersion.BuildVersion(2, 0, 0, 7))
			{
				this.flash = archive.ReadObject() as ValueAndPercentage;
			}
		}


		/// <summary>
		/// Wanted agitator count. ChangeNumberAgitators grows or trims the agitators list to match
		/// it, and DrawAgitators reads agitators[i] for every i below it.
		/// </summary>
		private int numberAgitators = 1;
		private List<Agitator> agitators = new List<Agitator>();

		/// <summary>
		/// Coil shape drawn when heat transfer is set to Coil. DrawCoil resizes and moves it on
		/// each draw.
		/// </summary>
		public Coils coil = new Coils();

		#region Render Routines
		/// <summary>
		/// Draws the image of the equipment on a diagram.
		/// </summary>
		/// <param name="engine"></param>
		protected override void DrawShape(IRenderEngine engine)
		{

			// In standard mode the body, agitators and coil are drawn before the base drawing.
			// DrawAgitators is then called again afterwards, whatever the mode.
			if (this.DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
			base.DrawShape(engine);

			this.DrawAgitators(engine);
		}

		/// <summary>
		/// Draws the image of the equipment symbol on a diagram.
		/// </summary>
		/// <param name="engine"></param>
		void DrawSymbol(IRenderEngine engine)
		{
			this.DrawBody(engine);
			this.DrawAgitators(engine);
			this.DrawCoil(engine);
		}
		/// <summary>
		/// Draws the image of the equipment body.
		/// </summary>
		/// <param name="engine"></param>
		private void DrawBody(IRenderEngine engine)
		{

			var radius = new MeasurementUnit();
			// Radius is half the bounding height. For the default 2 m box it is 1 m.
			radius = ((BoundingRectangle.Bottom - BoundingRectangle.Top) / 2);

			var point_1 = new Point2D();
			point_1.Y = BoundingRectangle.Top;
			point_1.X = BoundingRectangle.Left + radius;

			var point_2 = new Point2D();
			point_2.Y = BoundingRectangle.Top;
			point_2.X = BoundingRectangle.Right;

			var point_3 = new Point2D();
			point_3.Y = BoundingRectangle.Bottom;
			point_3.X = BoundingRectangle.Left + radius;

			var point_4 = new Point2D();
			point_4.Y = BoundingRectangle.Bottom;
			point_4.X = BoundingRectangle.Right;

			var points_5 = new Point2D();
			points_5.X = ((BoundingRectangle.Left + BoundingRectangle.Right + radius / 2) / 2);
			points_5.Y = point_4.Y - radius / 2;

			var points_6 = new Point2D();
			points_6.X = ((BoundingRectangle.Left + BoundingRectangle.Right + radius /2) / 2);
			points_6.Y = point_2.Y - radius;

			var points_9 = new Point2D();
			points_9.X = points_5.X - radius /4;
			points_9.Y = points_5.Y;

			var points_10 = new Point2D();
			points_10.X = points_5.X + radius /4;
			points_10.Y = points_5.Y;

			var points_7 = new Point2D();
			points_7.Y = BoundingRectangle.Top + radius /  2 + radius / 6;
			points_7.X = BoundingRectangle.Right + radius / 6;

			var points_8 = new Point2D();
			points_8.Y = BoundingRectangle.Bottom - radius /2 - radius /6;
			points_8.X = BoundingRectangle.Right + radius / 6;

			var points_9_ = new Point2D();
			points_9_.Y = BoundingRectangle.Top + radius /  2 + radius / 6;
			points_9_.X = BoundingRectangle.Left - radius / 6;

			var points_10_ = new Point2D();
			points_10_.Y = BoundingRectangle.Bottom - radius /2 - radius /6;
			points_10_.X = BoundingRectangle.Left - radius / 6;

			var points_11 = new Point2D();
			points_11.Y = BoundingRectangle.Bottom;
			points_11.X = (BoundingRectangle.Left + BoundingRectangle.Right)/2;

			var points_12 = new Point2D();
			points_12.Y = BoundingRectangle.Top;
			points_12.X = (BoundingRectangle.Right + BoundingRectangle.Left)/2;

			
			var points_1_ = new Point2D();
			points_1_.Y = BoundingRectangle.Bottom;
			points_1_.X = BoundingRectangle.Left;
			var points_2_ = new Point2D();
			points_2_.Y = BoundingRectangle.Bottom;
			points_2_.X = BoundingRectangle.Right;

			// The outline is built as one polyspline: the bottom line from the right edge to Left
			// + radius, an arc from the box at the left edge that is radius wide and full height,
			// then the top line back to the right edge. The polyspline is filled and then stroked.
			Rectangle2D rectangle = new Rectangle2D(point_1.X, point_1.Y, point_2.X - point_1.X, point_3.Y - point_1.Y);
			Rectangle2D rectangle_external = new Rectangle2D(point_1.X - radius, point_1.Y, radius, point_3.Y - point_1.Y);

			var spline = new Polyspline();
			var line = new Line(point_4, point_3);
			var arc = new Arc(rectangle_external, 90, 180);
			var line2 = new Line(point_1, point_2);
			spline.AddToTail(line);
			spline.AddToTail(arc);
			spline.AddToTail(line2);
			Rendering.FillGeometryPrimitive(engine, (IGeometryPrimitive)spline);
			Rendering.DrawGeometryPrimitive(engine, (IGeometryPrimitive)spline);
		}
		/// <summary>
		/// Draws the image of the agitators.
		/// </summary>
		/// <param name="engine"></param>
		void DrawAgitators(IRenderEngine engine)
		{
			var eqWidth = this.BoundingRectangle.Height / 2;
			// r is 1.2 times the height. For a 2 m box, r = 2.4 and r / 6 = 0.4, so the agitators
			// share a band that is 2 - 0.8 = 1.2 m wide, inset 0.4 m from each side.
			var r = this.BoundingRectangle.Height * 1.2;
			var point_1 = new Point2D();
			point_1.Y = this.BoundingRectangle.Top;
			point_1.X = this.BoundingRectangle.Right - r / 6;
			var point_2 = new Point2D();
			point_2.Y = this.BoundingRectangle.Bottom;
			point_2.X = this.BoundingRectangle.Right - r / 6;

			// When numberAgitators is zero or negative the loop body never runs. The divisions by
			// numberAgitators below are therefore never reached with zero.
			for (var i = 0; i < this.numberAgitators; i++)
			{
				MeasurementUnit xValue = new MeasurementUnit(0, MeasurementUnitType.Meter);
				MeasurementUnit width_r = new MeasurementUnit(0, MeasurementUnitType.Meter);
				MeasurementUnit yValue = new MeasurementUnit(0, MeasurementUnitType.Meter);
				width_r = (this.BoundingRectangle.Width - r / 3);
				// Each agitator is centred in an equal slot of the band. With 2 agitators in a 2 m
				// box, each slot is 0.6 m, so the centres are at Left + 0.7 and Left + 1.3. Both
				// sit 0.3 m below the top.
				xValue = i * (width_r / this.numberAgitators) + width_r / this.numberAgitators / 2 + this.BoundingRectangle.Left + r / 6;
				yValue = this.BoundingRectangle.Top + (this.BoundingRectangle.Height * 0.15);

				Point2D location = new Point2D(xValue, yValue);

				DrawAgitator(engine, this.agitators[i], location);

				var point_3 = new Point2D();
				var point_4 = new Point2D();
				// The divider sits at the right edge of the current slot and rises 0.66 of the
				// height from the bottom. With 2 agitators in a 2 m box that is x = Left + 1.0,
				// from the bottom up 1.32 m.
				if (this.compartmentWalls && (i < this.numberAgitators - 1))
				{
					point_3.X = xValue + width_r / this.numberAgitators / 2;
					point_3.Y = point_2.Y;
					point_4.X = xValue + width_r / this.numberAgitators / 2;
					point_4.Y = point_2.Y - (this.BoundingRectangle.Height * 0.66);
					Rendering.DrawLine(engine, point_3, point_4);

				}
			}
		}
		/// <summary>
		/// Draws the image of the coil tags based on selected heat transfer equipment.
		/// </summary>
		/// <param name="engine"></param>
		void DrawCoil(IRenderEngine engine)
		{
			// Values other than None and Coil take no action here, so existing heat-transfer
			// points stay as they are.
			switch (this.heatTransferEquipment)
			{
				case eHeatTransferEquipment.None:
					// With no heat-transfer equipment, any heat-transfer connection points left
					// from an earlier Coil drawing are removed.
					RemoveHeatTransferPoints();
					break;
				case eHeatTransferEquipment.Coil:
					double histXmultiplier = 1.0;
					double histYmultiplier = 1.0;

					histXmultiplier = this.BoundingRectangle.Width.Value / 1.0;
					histYmultiplier = this.BoundingRectangle.Height.Value / 1.0;

					// The coil is scaled from the body. It is 0.4 of the width by 0.25 of the
					// height, so a 2 m box gives a 0.8 m by 0.5 m coil.
					this.coil.Size = new Size2D(new MeasurementUnit(0.4 * histXmultiplier, MeasurementUnitType.Meter), new MeasurementUnit(0.25 * histYmultiplier, MeasurementUnitType.Meter));
					this.PositionCoilPoints();
					Point2D loc;
					loc = new Point2D();
					loc = this.Location;
					// The coil is centred vertically on the element's location, using (height -
					// coil height) / 2. For a 2 m box with a 0.5 m coil that is 0.75 m down; there
					// is no horizontal shift.
					loc.Offset(new Point2D() { X = 0 * (this.BoundingRectangle.Right - this.BoundingRectangle.Left), Y = this.BoundingRectangle.Height * 0.5 - this.coil.Height * 0.5 });
					this.coil.Location = loc;
					// A temporary copy of the element style gets a 0.35 mm outline for the coil.
					// The element's own style is set back afterwards so later drawing is not
					// thinned.
					using (Style st = new Style())
					{
						this.Style.CopyValue(st);
						st.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
						engine.Graphics.SetStyle(st);
						this.coil.Render(engine);
						this.coil.DrawTagText(engine);
						engine.Graphics.SetStyle(this.Style);
					}
					break;
			}
		}
		/// <summary>
		/// Draws the image of agitator based on selected heat transfer equipment.
		/// </summary>
		/// <param name="engine"></param>
		/// <param name="agitator"></param>
		private void DrawAgitator(IRenderEngine engine, Agitator agitator, Point2D location)
		{
			var aWidth = this.BoundingRectangle.Width.Value / 1.0;
			// The agitator is sized from the height only. With a 2 m box, aHeight is 1.6, so the
			// agitator is 0.8 m wide and 2.0 m tall, which matches the full element height.
			var aHeight = this.BoundingRectangle.Height.Value / 1.25;

			agitator.Size = new Size2D(new MeasurementUnit(aHeight * 0.5, MeasurementUnitType.Meter), new MeasurementUnit(aHeight * 1.25, MeasurementUnitType.Meter));
			// Agitators turn with the element so they stay aligned when it is rotated.
			agitator.Angle = this.Angle;
			agitator.Location = location;
			using (Style st = new Style())
			{
				this.Style.CopyValue(st);
				// Same pattern as the coil, but with a heavier 0.45 mm outline. The element style
				// is restored after the agitator and its tag are drawn.
				st.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Millimeter));
				engine.Graphics.SetStyle(st);
				agitator.Render(engine);
				agitator.DrawTagText(engine);
				engine.Graphics.SetStyle(this.Style);
			}
		}

		/// <summary>
		/// Disables Heat Transfer points.
		/// </summary>
		void RemoveHeatTransferPoints()
		{
			for (int i = 0; i < this.ConnectionPoints.Count; i++)
			{
				ConnectionPoint point = this.ConnectionPoints[i];
				if (point is HeatTransferPoint)
				{
					this.ConnectionPoints.Remove(point);
					// Removing shifts the following points down one slot. Stepping i back makes
					// the point that moved into slot i get checked too.
					i--;
				}
			}
		}
		/// <summary>
		/// Calculates the coil position points.
		/// </summary>
		void PositionCoilPoints()
		{
			Point2D offset;
			offset = new Point2D();
			MeasurementUnit shift;
			shift = new MeasurementUnit();
			// The inlet and outlet are placed half a coil width either side of the element centre.
			// For a 0.8 m coil that is -0.4 m and +0.4 m.
			shift = this.coil.Width / 2;
			// The points are created once and reused on later draws, so connections made to them
			// survive redrawing.
			if (this.heatTransferPtIn == null)
			{
				this.heatTransferPtIn = new HeatTransferPoint(ConnectionPointType.Inlet, ElementPointPositionType.CenterCenter);
				this.heatTransferPtIn.Name = "Heat Transfer Inlet";
			}

			if (this.heatTransferPtOut == null)
			{
				this.heatTransferPtOut = new HeatTransferPoint(ConnectionPointType.Outlet, ElementPointPositionType.CenterCenter);
				this.heatTransferPtOut.Name = "Heat Transfer Outlet";
			}

			if (this.heatTransferPtIn != null)
			{
				offset.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
				offset.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
				offset.X -= shift;

				this.heatTransferPtIn.Offset = new Point2DExtended(offset);
				// The Contains checks stop repeated draws from adding the same point twice. They
				// also re-add a point that RemoveHeatTransferPoints took out when the mode was
				// None.
				if (!ConnectionPoints.Contains(this.heatTransferPtIn))
				{
					this.heatTransferPtIn.Name = "Heat Transfer Inlet";
					ConnectionPoints.Add(this.heatTransferPtIn);
				}
			}
			if (this.heatTransferPtOut != null)
			{
				offset.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
				offset.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
				offset.X += shift;

				this.heatTransferPtOut.Offset = new Point2DExtended(offset);
				if (!ConnectionPoints.Contains(this.heatTransferPtOut))
				{
					this.heatTransferPtOut.Name = "Heat Transfer Outlet";
					ConnectionPoints.Add(this.heatTransferPtOut);
				}
			}

		}

		#endregion

		/// <summary>
		/// Adds the equipment to the diagram.
		/// </summary>
		/// <param name="document"></param>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// The size is reset to 2 m by 2 m each time the element is placed, before the
			// connection points are laid out against that box.
			this.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
			this.PositionConnectionPoints();

			foreach (Agitator item in this.agitators)
			{
				// Every agitator tag gets 0.8 m spacing. Agitators added later by
				// NumberOfAgitators start with their own defaults.
				item.EquipmentTagAndPosition.TagSpacing = new MeasurementUnit(0.8, MeasurementUnitType.Meter);
			}

			this.ColorAllConnectionPoints();
			this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopLeft;
		}

	

		/// <summary>
		/// Positions the connection points.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an "Inlet" point exists. Block drawing uses its own
			// layout routine.
			if (this.ConnectionPoints.Contains("Inlet"))
			{
				if (this.DrawAsBlock)
				{
					this.PositionConnectionPointsDrawAsABlock();
				}
				else
				{
					Point2D offset;
					offset = new Point2D();

					if (this.ConnectionPoints.Contains("Inlet"))
					{
						this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.BottomLeft;
					}
					if (this.ConnectionPoints.Contains("Inlet2"))
					{
						// Inlet2 sits on the left edge, shifted right by 10% of the width: 0.2 m
						// for a 2 m box. The Y term is always zero.
						offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.10;
						offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top) * 0;
						this.ConnectionPoints["Inlet2"].Offset = (Point2DExtended)(offset);
						this.ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.Left;
					}
					if (this.ConnectionPoints.Contains("Outlet"))
					{
						this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomRight;
						this.ConnectionPoints["Outlet"].Product = "Autoclave Discharge";
					}
					if (this.ConnectionPoints.Contains("Outlet2"))
					{
						// Outlet2 is offset 20% of the width to the left and 20% of the height
						// down: (-0.4, 0.4) m for a 2 m box. Only its product is renamed here; its
						// position type is left unchanged.
						offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2;
						offset.Y = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2;
						this.ConnectionPoints["Outlet2"].Offset = (Point2DExtended)(offset);
						this.ConnectionPoints["Outlet2"].Product = "Autoclave Flash";
					}
					if (this.ConnectionPoints.Contains("Vent"))
					{
						// The vent sits at the top, shifted left by 10% of the width (0.2 m for a
						// 2 m box), with zero vertical offset.
						offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1;
						offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top) * 0;
						this.ConnectionPoints["Vent"].Offset = (Point2DExtended)(offset);
						this.ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Top;
						this.ConnectionPoints["Vent"].Product = "Autoclave Vent";
					}

				}
			}
		}
		/// <summary>
		/// Gets the friendly process name.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
				return "Autoclave";
			}
		}
		/// <summary>
		/// Gets the friendly full process name.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Autoclave First Compartment";
			}
		}
		/// <summary>
		/// Gets the equipment code.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				return "AUC";
			}
		}
		/// <summary>
		/// Called when the element points are changing.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="type"></param>
		protected override void OnElementPointsChanging(Type type, EventArgs e)
		{
			// Only forwards to the base class; this type adds nothing here.
			base.OnElementPointsChanging(type, e);

		}
		/// <summary>
		/// Gets or sets the number of agitators.
		/// </summary>
		[CycadElement]
		[Category("Equipment"), Description("The number of agitators.")]
		public int NumberOfAgitators
		{
			get { return this.numberAgitators; }
			set
			{
				this.RaisePropertyChangingEvent("NumberofAgitators", false);
				// Any int is stored as given. ChangeNumberAgitators then resizes the list; for a
				// negative value it only empties the list, and drawing shows no agitators.
				this.numberAgitators = value;
				this.RaisePropertyChangedEvent("NumberofAgitators", false);
				this.ChangeNumberAgitators();
			}
		}

		private void ChangeNumberAgitators()
		{
			// The difference between wanted and held agitators decides the change. For example,
			// going from 1 to 3 adds two new Agitators, and going from 3 to 1 removes the last
			// two.
			var newItems = numberAgitators - this.agitators.Count;
			if (newItems > 0)
			{
				for (int i = 0; i < newItems; i++)
				{
					Agitator agitator = new Agitator();
					this.agitators.Add(agitator);
				}
			}
			if (newItems < 0)
			{
				// The Count > 0 guard stops the removal at an empty list. This covers a target of
				// zero or below.
				for (int i = 0; i < -newItems && this.agitators.Count > 0; i++)
				{
					var index = this.agitators.Count - 1;
					this.agitators.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Gets or sets the coil information.
		/// </summary>
		[Category("EnergyBalance")]
		[CycadElement]
		[Description("Set the information required in order to calculate the heat transfer to the equipment.")]
		public HeatTransfer HeatTransfer
		{
			get
			{
#pragma warning disable CS0618 // Type or member is obsolete
				// Reading the property copies the equipment choice from the HeatTransfer object
				// into heatTransferEquipment, which DrawCoil switches on. It also invalidates the
				// element on every read, so an edit made through the returned object is picked up
				// at the next draw.
				this.heatTransferEquipment = this.heatTransfer.HeatTransferEquipment;
#pragma warning restore CS0618 // Type or member is obsolete
				this.Invalidate();
				return this.heatTransfer;
			}

			set
			{
				// The comparison is by reference, so assigning the same object again raises no
				// change events.
				if (this.heatTransfer != value)
				{
					this.RaisePropertyChangingEvent("HeatTransfer");
					this.heatTransfer = value;
					this.Invalidate();
					this.RaisePropertyChangedEvent("HeatTransfer");
				}
			}
		}

		/// <summary>
		/// Gets or sets the flash information.
		/// </summary>
		[Category("Calculation"), Description("Sets the fraction of the feed material that is flashed to the flash stream (if there is a flash stream)."), CycadElement, InvalidateOnChanged(true)]
		public ValueAndPercentage FlashFraction
		{
			get
			{
				return this.flash;
			}

			set
			{
				// Change events are raised only when a different object is assigned. Edits made
				// inside the current ValueAndPercentage do not pass through this setter.
				if (this.flash != value)
				{
					this.RaisePropertyChangingEvent("FlashFraction", true);
					this.flash = value;
					this.RaisePropertyChangedEvent("FlashFraction", true);
				}
			}
		}




		/// <summary>
		/// Handle export method for this Unit.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="doc"></param>
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);

			// The flash percentage and its unit are added under the ParameterList node found in
			// the base export output.
			var Parameters_node = node.SelectSingleNode("ParameterList");
			new CycadXml().AppendXmlParameterNode(Parameters_node, "Flash Fraction", this.flash.Percentage, this.flash.Unit);
		}


	}
}
