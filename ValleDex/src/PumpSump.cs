/*
 * Defines a sump element that carries a submerged pump as a child object and draws that pump
 * inside its own outline when no picture is assigned. The pump is part of the element's state: it
 * is saved after the base data and cloned into copies. It is resized and placed relative to the
 * sump every time it is drawn, and its tag is exposed through PumpTagAndPosition.
 * PositionConnectionPoints places the inlet near the top and the outlet at the centre.
 */
using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Drawing;
namespace ValleDex
{
	[
	CustomElementType("PumpSump", "Alex Morgan", "Steady State")
	]
	[
	TypeConverter(typeof(CycadElementTypeConverter))
	]
	public class PumpSump : SpillageSump
	{
		public PumpSubmerged pump = new PumpSubmerged();
		public PumpSump()
		{
			// The sump is a wide, shallow 2.5 by 0.35 cm shape; the pump is given a 0.25 by 0.75
			// cm size and is made inactive.
			base.Size = new Size2D(new MeasurementUnit(2.5, MeasurementUnitType.Centimeter), new MeasurementUnit(0.35, MeasurementUnitType.Centimeter));
			this.pump.Size = new Size2D(new MeasurementUnit(0.25, MeasurementUnitType.Centimeter), new MeasurementUnit(0.75, MeasurementUnitType.Centimeter));
			this.pump.Active = false;
		}
		[
		Description("Constructor.")
		]
		protected PumpSump(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		[
		Description("Serializes the object info part for the element.")
		]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2, 0, 0, 7);
			archive.WriteObject(this.pump);
		}
		[
		Description("Deserializes the object info part for the element.")
		]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 7);
			// The pump is read back from the slot where SerializeObjectInfo wrote it, after the
			// base data and version marker.
			this.pump = (archive.ReadObject() as PumpSubmerged);
		}
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// The copy gets its own pump instance, so a change to the pump in one does not show
			// in the other.
			base.CloneInternals(shallowCopy, resetNontransferableData);
			if (!(shallowCopy is PumpSump))
			{
				return;
			}
			(shallowCopy as PumpSump).pump = (this.pump == null) ? null : (this.pump.Clone() as PumpSubmerged);
		}
		protected override void DrawShape(IRenderEngine engine)
		{
			// The pump symbol stands in only when the element has no picture image to show.
			if (base.ElePicture == null || base.ElePicture.Image == null)
			{
				this.DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}
		private void DrawSymbol(IRenderEngine engine)
		{
			this.DrawPump(engine);
		}
		private void DrawPump(IRenderEngine engine)
		{
			// The size is reset on each draw, so the pump always renders at 0.25 by 0.75 cm,
			// whatever was set on it before.
			this.pump.Size = new Size2D(new MeasurementUnit(0.25, MeasurementUnitType.Centimeter), new MeasurementUnit(0.75, MeasurementUnitType.Centimeter));
			Point2D origin = default(Point2D);
			origin = base.Location;
			// The horizontal offset is zero; the vertical one is 1.4 times the sump height minus
			// the pump height. For the default sizes that is 1.4 × 0.35 - 0.75 = -0.26 cm from the
			// sump location.
			origin.Offset(new Point2D
			{
				X = (base.BoundingRectangle.Right - base.BoundingRectangle.Left) * 0.0,
				Y = -(this.pump.Height - base.BoundingRectangle.Height) + base.BoundingRectangle.Height * 0.4
			});
			this.pump.Location = origin;
			// Copying the angle keeps the pump rotated with the sump.
			this.pump.Angle = base.Angle;
			using (new Style())
			{
				Style.CopyValue(this.pump.Style);
				// The pump outline is set to 0.35 mm before the pump renders, and its tag text is
				// drawn after it.
				this.pump.Style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
				this.pump.Render(engine);
				this.pump.DrawTagText(engine);
			}
		}
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// A size still in display units is replaced with 1.0 by 1.5 cm when the element is
			// placed.
			if (base.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				base.Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Centimeter), new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
			}
			this.PositionConnectionPoints();
		}
		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			// After any size or position change, a size held in display units is switched to
			// meters.
			if (base.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				base.Size.SetUnitType(MeasurementUnitType.Meter);
			}
		}


		[
		CycadElement,
		Category("Process Unit"),
		Description("The equipment number or tag.")
		]
		public EquipmentTagAndPositionNew PumpTagAndPosition
		{
			get
			{
				return this.pump.EquipmentTagAndPosition;
			}
			set
			{
				// The tag is stored on the pump. A change raises events named
				// EquipmentTagAndPosition around it and invalidates the element, so DrawPump
				// redraws the tag text.
				if (this.pump.EquipmentTagAndPosition != value)
				{
					base.RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
					this.pump.EquipmentTagAndPosition = value;
					this.Invalidate();
					base.RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
				}
			}
		}


		[
		Browsable(false)
		]
		public override string FriendlyProcessName
		{
			get
			{
				return "Pump Sump";
			}
		}


		[
		Browsable(false)
		]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Pump Sump";
			}
		}
		[
		Browsable(false)
		]
		protected override void PositionConnectionPoints()
		{
			// Without an Inlet point nothing is positioned, not even in block mode.
			if (!base.ConnectionPoints.Contains("Inlet"))
			{
				return;
			}
			if (this.DrawAsBlock)
			{
				this.PositionConnectionPointsDrawAsABlock();
				return;
			}
			MeasurementUnit width = base.BoundingRectangle.Right - base.BoundingRectangle.Left;
			MeasurementUnit height = base.BoundingRectangle.Bottom - base.BoundingRectangle.Top;
			Point2D offset = default(Point2D);
			MeasurementUnit inletOffset = default(MeasurementUnit);
			// Both offsets scale with height: 15% for the inlet, and half that, upward, for the
			// outlet. At the default 0.35 cm height the inlet sits 0.0525 cm right of and above
			// its top anchor, and the outlet 0.02625 cm above the centre with no horizontal shift.
			inletOffset = base.BoundingRectangle.Height * 0.15;
			offset.X = inletOffset;
			offset.Y = -inletOffset;
			if (base.ConnectionPoints.Contains("Inlet"))
			{
				base.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Top;
				base.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
			}
			offset.X = base.BoundingRectangle.Bottom - base.BoundingRectangle.Bottom;
			offset.Y = -inletOffset / 2.0;
			if (base.ConnectionPoints.Contains("Outlet"))
			{
				base.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Center;
				base.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
				base.ConnectionPoints["Outlet"].Product = "Sump Pump Discharge";
			}
		}
	}
}
