/*
 * Defines a pump element for a process-flow diagram library. It stores sizing, dynamic-head,
 * head-ratio and selected-pump values as plain fields and exposes each one through a property that
 * raises changing and changed events when its value actually changes. The element draws itself as
 * a picture. Its fields travel through SerializeObjectInfo and DeserializeObjectInfo, which run
 * after the base class has handled its own part and must write and read the same sequence under
 * the same version stamp. When the element is dropped onto a diagram, OnAddToDiagram resets its
 * size and then places the inlet and outlet connection points through PositionConnectionPoints.
 * None of the members shown here compute head, losses or ratios; those values are only stored and
 * passed on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;

namespace ZenleTor
{
    /// <summary>
    /// Registers the element in the JALTELIN library under a display name that differs from the
    /// class name.
    /// </summary>
    [CustomElementType("JALTELIN Mill Max Pump", "Alex Smith", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINMillPump : JALTELINProcessBase
    {
        /// <summary>
        /// Fitting counts for the pipe run, set through NumShortBends and the related properties.
        /// As ints with no initializer they start at zero.
        /// </summary>
        private int num_short_bends;
        private int num_long_bends;
        private int num_elbows;
        private int num_tees;
        private int num_rubber_bends;
        /// <summary>
        /// Unlike the sizing fields below, these two doubles are neither written by
        /// SerializeObjectInfo nor read by DeserializeObjectInfo, so they do not survive a save and
        /// load through the archive.
        /// </summary>
        private double calculated_frictionlosses;
        private double calculated_dynamic_head;

        #region Equipment Name

        /// <summary>
        /// The display names and the equipment code are fixed strings that are the same for every
        /// instance. Browsable(false) keeps them out of the property grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName => "Pump";

        [Browsable(false)]
        public override string FriendlyFullProcessName => "Pump";

        [Browsable(false)]
        public override string EquipmentCode => "PMP";

        #endregion

        #region Image descriptor
        /// <summary>
        /// Only the public constructor assigns and uses this field. An instance built through the
        /// archive constructor leaves it null.
        /// </summary>
        private ImageProvider _imageProvider;
        #endregion

        #region Automatic Sizing Data

        /// <summary>
        /// Defaults for a new element are one pump, both IDs set to "1" and the text fields empty.
        /// Each unit-bearing value starts as a fresh default object, so its getter returns a
        /// non-null object until a load or a setter replaces it.
        /// </summary>
        private int number_of_pumps = 1;
        private ValueAndFraction design_factor = new ValueAndFraction();
        private string pump_category = "";
        private string pump_category_id = "1";
        private string pump_model = "";
        private string pump_model_id = "1";
        private LengthAndUnit pump_suction_diameter = new LengthAndUnit();
        private LengthAndUnit pump_discharge_diameter = new LengthAndUnit();
        private string pump_impeller_vanes = "";
        private LengthAndUnit pump_impeller_diameter = new LengthAndUnit();
        private LengthAndUnit pump_max_solids_size = new LengthAndUnit();
        private string pump_impeller_curve = "";
        private string pump_impeller_revision = "";
        private VolumeFlowAndUnit flow_per_pump = new VolumeFlowAndUnit();
        private LengthAndUnit pump_head = new LengthAndUnit();
        private ValueAndFraction head_ratio = new ValueAndFraction();
        /// <summary>
        /// Starts at 1 and is a bare double, unlike the unit-bearing objects around it.
        /// </summary>
        private double froth_factor = 1;
        private string pipe_material = "";
        private LengthAndUnit inner_pipe_diameter = new LengthAndUnit();
        private LengthAndUnit static_head = new LengthAndUnit();
        private PressureAndUnit outlet_pressure = new PressureAndUnit();
        /// <summary>
        /// Exposed as DynamicCalcFlow rather than under a name that matches the field.
        /// </summary>
        private VolumeFlowAndUnit specified_flow = new VolumeFlowAndUnit();
        private LengthAndUnit straight_pipe_length = new LengthAndUnit();
        /// <summary>
        /// Every correction factor and both head ratios start at 1, so a new element shows a
        /// corrected ratio of 1 before anything is entered or loaded.
        /// </summary>
        private double uncorrected_head_ratio = 1;
        private double solids_sg_correction = 1;
        private double solids_conc_correction = 1;
        private double fines_correction = 1;
        private double corrected_head_ratio = 1;
        /// <summary>
        /// Backs HeadRatioImpellerDiameter. It is a separate value from pump_impeller_diameter,
        /// which backs PumpImpellerDiameter, and the archive writes the two at different positions.
        /// </summary>
        private LengthAndUnit impeller_diameter = new LengthAndUnit();
        private ValueAndPercentage psd_d50 = new ValueAndPercentage();
        private DensityAndUnit solids_sg = new DensityAndUnit();
        private ValueAndPercentage solids_percent = new ValueAndPercentage();
        private ValueAndPercentage solids_percent_sub75 = new ValueAndPercentage();
        private RotationSpeedAndUnit pump_speed = new RotationSpeedAndUnit();
        private ValueAndPercentage pump_efficiency = new ValueAndPercentage();
        private PowerAndUnit pump_power = new PowerAndUnit();
        private LengthAndUnit npsh_required = new LengthAndUnit();
        private SpeedAndUnit suction_velocity = new SpeedAndUnit();
        private SpeedAndUnit discharge_velocity = new SpeedAndUnit();


        #endregion

        /// <summary>
        /// Builds a new element: a size of 1 cm by 1 cm, combined stream and power drawing flags,
        /// and a picture loaded by file name from the image provider. Size is assigned before the
        /// picture is built from BoundingRectangle.
        /// </summary>
        public JALTELINMillPump()
        {
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter), new MeasurementUnit(1, MeasurementUnitType.Centimeter));
            DrawingSelection = eDrawingSelection.Stream | eDrawingSelection.Power;

            // The provider comes from its static GetInstance member; the constructor creates none
            // itself.
            _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;
            // The picture wraps the image loaded under this name and is laid over
            // BoundingRectangle as it stands right after Size was set.
            var img = _imageProvider.GetImage("JALTELIN_MillMaxPump1.png");
            ElePicture = new Picture(new ImageDescriptor(img), BoundingRectangle, 1F);
        }

        /// <summary>
        /// Used when loading. It passes the archive to the base class and sets nothing of its own,
        /// so every field keeps its initializer value until DeserializeObjectInfo assigns it.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINMillPump(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        #region "Object Info Serialization "

        /// <summary>
        /// Writes the base part first, then a version stamp, then every sizing field in a fixed
        /// order. DeserializeObjectInfo reads the same sequence. Adding, removing or reordering a
        /// field here without the identical change there, and a matching version in ReadVersion,
        /// shifts every value read after that point.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // 1st version
            archive.WriteVersion(1, 0, 0, 1);

            // Scalars go through Write and unit-bearing objects through WriteObject. The reader
            // must use ReadInt32, ReadString, ReadDouble or ReadObject to match each slot.
            archive.Write(number_of_pumps);
            archive.WriteObject(design_factor);
            archive.Write(pump_category);
            archive.Write(pump_category_id);
            archive.Write(pump_model);
            archive.Write(pump_model_id);
            archive.WriteObject(pump_suction_diameter);
            archive.WriteObject(pump_discharge_diameter);
            archive.Write(pump_impeller_vanes);
            archive.WriteObject(pump_impeller_diameter);
            archive.WriteObject(pump_max_solids_size);
            archive.Write(pump_impeller_curve);
            archive.Write(pump_impeller_revision);
            // flow_per_pump is written among the sizing values, straight after the impeller
            // revision, even though its property is grouped with the selected-pump results.
            archive.WriteObject(flow_per_pump);
            archive.WriteObject(pump_head);
            archive.WriteObject(head_ratio);
            archive.Write(froth_factor);
            archive.Write(pipe_material);
            archive.WriteObject(inner_pipe_diameter);
            archive.WriteObject(static_head);
            // specified_flow is written before outlet_pressure, although the fields are declared
            // the other way round. The reader follows this written order, not the declaration
            // order.
            archive.WriteObject(specified_flow);
            archive.WriteObject(outlet_pressure);
            archive.WriteObject(straight_pipe_length);
            // The five fitting counts form one block. The two calculated doubles declared next to
            // them are skipped.
            archive.Write(num_short_bends);
            archive.Write(num_long_bends);
            archive.Write(num_elbows);
            archive.Write(num_tees);
            archive.Write(num_rubber_bends);
            // The head-ratio inputs come next, then the five ratio and correction doubles, then
            // the selected-pump values, which close the record.
            archive.WriteObject(impeller_diameter);
            archive.WriteObject(psd_d50);
            archive.WriteObject(solids_sg);
            archive.WriteObject(solids_percent);
            archive.WriteObject(solids_percent_sub75);
            archive.Write(uncorrected_head_ratio);
            archive.Write(solids_sg_correction);
            archive.Write(solids_conc_correction);
            archive.Write(fines_correction);
            archive.Write(corrected_head_ratio);
            archive.WriteObject(pump_speed);
            archive.WriteObject(pump_efficiency);
            archive.WriteObject(pump_power);
            archive.WriteObject(npsh_required);
            archive.WriteObject(suction_velocity);
            archive.WriteObject(discharge_velocity);
        }

        /// <summary>
        /// Mirrors SerializeObjectInfo: the base part, then the version check, then each field in
        /// exactly the order it was written.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            //respect the versioning             
            archive.ReadVersion(1, 0, 0, 1);

            number_of_pumps = archive.ReadInt32();
            // Each ReadObject result goes through an as cast. An object of another type, or a
            // null, leaves the field null instead of throwing, and the matching property getter
            // then returns null.
            design_factor = archive.ReadObject() as ValueAndFraction;
            pump_category = archive.ReadString();
            pump_category_id = archive.ReadString();
            pump_model = archive.ReadString();
            pump_model_id = archive.ReadString();
            pump_suction_diameter = archive.ReadObject() as LengthAndUnit;
            pump_discharge_diameter = archive.ReadObject() as LengthAndUnit;
            pump_impeller_vanes = archive.ReadString();
            pump_impeller_diameter = archive.ReadObject() as LengthAndUnit;
            pump_max_solids_size = archive.ReadObject() as LengthAndUnit;
            pump_impeller_curve = archive.ReadString();
            pump_impeller_revision = archive.ReadString();
            flow_per_pump = archive.ReadObject() as VolumeFlowAndUnit;
            pump_head = archive.ReadObject() as LengthAndUnit;
            head_ratio = archive.ReadObject() as ValueAndFraction;
            froth_factor = archive.ReadDouble();
            pipe_material = archive.ReadString();
            inner_pipe_diameter = archive.ReadObject() as LengthAndUnit;
            static_head = archive.ReadObject() as LengthAndUnit;
            specified_flow = archive.ReadObject() as VolumeFlowAndUnit;
            // Read after specified_flow to match the write order, not the declaration order.
            outlet_pressure = archive.ReadObject() as PressureAndUnit;
            straight_pipe_length = archive.ReadObject() as LengthAndUnit;
            // Counts are read back as Int32 in the same five-slot order in which they were
            // written.
            num_short_bends = archive.ReadInt32();
            num_long_bends = archive.ReadInt32();
            num_elbows = archive.ReadInt32();
            num_tees = archive.ReadInt32();
            num_rubber_bends = archive.ReadInt32();
            impeller_diameter = archive.ReadObject() as LengthAndUnit;
            psd_d50 = archive.ReadObject() as ValueAndPercentage;
            solids_sg = archive.ReadObject() as DensityAndUnit;
            solids_percent = archive.ReadObject() as ValueAndPercentage;
            solids_percent_sub75 = archive.ReadObject() as ValueAndPercentage;
            // The ratio chain is read as raw doubles, in the order uncorrected, SG, concentration,
            // fines, corrected.
            uncorrected_head_ratio = archive.ReadDouble();
            solids_sg_correction = archive.ReadDouble();
            solids_conc_correction = archive.ReadDouble();
            fines_correction = archive.ReadDouble();
            corrected_head_ratio = archive.ReadDouble();
            pump_speed = archive.ReadObject() as RotationSpeedAndUnit;
            pump_efficiency = archive.ReadObject() as ValueAndPercentage;
            pump_power = archive.ReadObject() as PowerAndUnit;
            npsh_required = archive.ReadObject() as LengthAndUnit;
            suction_velocity = archive.ReadObject() as SpeedAndUnit;
            discharge_velocity = archive.ReadObject() as SpeedAndUnit;

            // Runs only once every field has been restored. OnAddToDiagram calls it as well.
            AssignPaternity();
        }

        /// <summary>
        /// Forwards the base copy with the same arguments and adds nothing of its own.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        /// The picture is drawn only when DrawingSelection equals Standard exactly. Because this is
        /// an equality test rather than a flag test, a value that combines Standard with other
        /// flags skips the picture. The base shape is drawn in every case, after the picture.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawImage(engine);
            base.DrawShape(engine);
        }

        #endregion

        #region Automatic Sizing Data

        /// <summary>
        /// Every property below follows this shape. The changing event, the assignment and the
        /// changed event happen only when the new value differs, so setting an equal value raises
        /// neither event. Each event name is a string literal equal to its property's name rather
        /// than nameof, so renaming a property leaves its literal unchanged.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Number of pumps.")]
        [CycadJALTELINElement()]
        public int NumberOfPumps
        {
            get => number_of_pumps;
            set
            {
                if (number_of_pumps != value)
                {
                    RaisePropertyChangingEvent("NumberOfPumps");
                    number_of_pumps = value;
                    RaisePropertyChangedEvent("NumberOfPumps");
                }
            }
        }

        /// <summary>
        /// For reference types such as ValueAndFraction the test uses that type's != operator.
        /// Unless the type overloads it, a different object with equal contents still counts as a
        /// change. Mutating the returned object in place changes this element without raising any
        /// event.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Design factor.")]
        [CycadJALTELINElement()]
        public ValueAndFraction DesignFactor12
        {
            get => design_factor;
            set
            {
                if (this.design_factor != value)
                {
                    RaisePropertyChangingEvent("DesignFactor12");
                    design_factor = value;
                    RaisePropertyChangedEvent("DesignFactor12");
                }
            }
        }

        /// <summary>
        /// Strings compare by value, so assigning an equal string raises no events. Null and the
        /// empty string count as different.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Pump category.")]
        [CycadJALTELINElement()]
        public string PumpCategory
        {
            get => pump_category;
            set
            {
                if (pump_category != value)
                {
                    RaisePropertyChangingEvent("PumpCategory");
                    pump_category = value;
                    RaisePropertyChangedEvent("PumpCategory");
                }
            }
        }

        /// <summary>
        /// The category name and its ID are independent properties with their own events, and
        /// setting one never updates the other.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Pump category ID.")]
        [CycadJALTELINElement()]
        public string PumpCategoryID
        {
            get => pump_category_id;
            set
            {
                if (pump_category_id != value)
                {
                    RaisePropertyChangingEvent("PumpCategoryID");
                    pump_category_id = value;
                    RaisePropertyChangedEvent("PumpCategoryID");
                }
            }
        }

        /// <summary>
        /// PumpModel and PumpModelID are likewise independent. The ID starts at "1" while the model
        /// name starts empty.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Pump model.")]
        [CycadJALTELINElement()]
        public string PumpModel
        {
            get => pump_model;
            set
            {
                if (pump_model != value)
                {
                    RaisePropertyChangingEvent("PumpModel");
                    pump_model = value;
                    RaisePropertyChangedEvent("PumpModel");
                }
            }
        }

        [Category("Pump Parameters")]
        [Description("Pump model ID.")]
        [CycadJALTELINElement()]
        public string PumpModelID
        {
            get => pump_model_id;
            set
            {
                if (pump_model_id != value)
                {
                    RaisePropertyChangingEvent("PumpModelID");
                    pump_model_id = value;
                    RaisePropertyChangedEvent("PumpModelID");
                }
            }
        }

        /// <summary>
        /// The getter returns the stored LengthAndUnit itself, so changing its contents in place
        /// bypasses the events.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Pump suction diameter")]
        [CycadJALTELINElement()]
        public LengthAndUnit PumpSuctionDiameter
        {
            get => pump_suction_diameter;
            set
            {
                if (this.pump_suction_diameter != value)
                {
                    RaisePropertyChangingEvent("PumpSuctionDiameter");
                    pump_suction_diameter = value;
                    RaisePropertyChangedEvent("PumpSuctionDiameter");
                }
            }
        }

        [Category("Pump Parameters")]
        [Description("Pump discharge diameter.")]
        [CycadJALTELINElement()]
        public LengthAndUnit PumpDischargeDiameter
        {
            get => pump_discharge_diameter;
            set
            {
                if (this.pump_discharge_diameter != value)
                {
                    RaisePropertyChangingEvent("PumpDischargeDiameter");
                    pump_discharge_diameter = value;
                    RaisePropertyChangedEvent("PumpDischargeDiameter");
                }
            }
        }

        /// <summary>
        /// Held as text, not a number, so nothing checks that it parses as a count.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Number of impeller vanes.")]
        [CycadJALTELINElement()]
        public string PumpImpellerVanes
        {
            get => pump_impeller_vanes;
            set
            {
                if (pump_impeller_vanes != value)
                {
                    RaisePropertyChangingEvent("PumpImpellerVanes");
                    pump_impeller_vanes = value;
                    RaisePropertyChangedEvent("PumpImpellerVanes");
                }
            }
        }

        [Category("Pump Parameters")]
        [Description("Impeller diameter.")]
        [CycadJALTELINElement()]
        public LengthAndUnit PumpImpellerDiameter
        {
            get => pump_impeller_diameter;
            set
            {
                if (this.pump_impeller_diameter != value)
                {
                    RaisePropertyChangingEvent("PumpImpellerDiameter");
                    pump_impeller_diameter = value;
                    RaisePropertyChangedEvent("PumpImpellerDiameter");
                }
            }
        }

        /// <summary>
        /// The property name says impeller, but the backing field is pump_max_solids_size.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Max solids size.")]
        [CycadJALTELINElement()]
        public LengthAndUnit PumpImpellerMaxSolidsSize
        {
            get => pump_max_solids_size;
            set
            {
                if (this.pump_max_solids_size != value)
                {
                    RaisePropertyChangingEvent("PumpImpellerMaxSolidsSize");
                    pump_max_solids_size = value;
                    RaisePropertyChangedEvent("PumpImpellerMaxSolidsSize");
                }
            }
        }

        [Category("Pump Parameters")]
        [Description("Impeller curve.")]
        [CycadJALTELINElement()]
        public string PumpImpellerCurve
        {
            get => pump_impeller_curve;
            set
            {
                if (pump_impeller_curve != value)
                {
                    RaisePropertyChangingEvent("PumpImpellerCurve");
                    pump_impeller_curve = value;
                    RaisePropertyChangedEvent("PumpImpellerCurve");
                }
            }
        }

        [Category("Pump Parameters")]
        [Description("Impeller revision.")]
        [CycadJALTELINElement()]
        public string PumpImpellerRevision
        {
            get => pump_impeller_revision;
            set
            {
                if (pump_impeller_revision != value)
                {
                    RaisePropertyChangingEvent("PumpImpellerRevision");
                    pump_impeller_revision = value;
                    RaisePropertyChangedEvent("PumpImpellerRevision");
                }
            }
        }

        /// <summary>
        /// Stored and exposed as given; no member shown derives it from the dynamic-head or ratio
        /// values.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Pump head.")]
        [CycadJALTELINElement()]
        public LengthAndUnit PumpHead
        {
            get => pump_head;
            set
            {
                if (this.pump_head != value)
                {
                    RaisePropertyChangingEvent("PumpHead");
                    pump_head = value;
                    RaisePropertyChangedEvent("PumpHead");
                }
            }
        }

        /// <summary>
        /// A ValueAndFraction entered in the sizing group. It is kept apart from the double
        /// HeadRatioCorrectedHeadRatio, and no shown member copies one into the other.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Head ratio.")]
        [CycadJALTELINElement()]
        public ValueAndFraction HeadRatio
        {
            get => head_ratio;
            set
            {
                if (this.head_ratio != value)
                {
                    RaisePropertyChangingEvent("HeadRatio");
                    head_ratio = value;
                    RaisePropertyChangedEvent("HeadRatio");
                }
            }
        }

        /// <summary>
        /// For doubles, assigning NaN always counts as a change because NaN never equals itself, so
        /// both events fire on every such assignment. The same holds for every double property
        /// here.
        /// </summary>
        [Category("Pump Parameters")]
        [Description("Froth factor.")]
        [CycadJALTELINElement()]
        public double FrothFactor
        {
            get => froth_factor;
            set
            {
                if (froth_factor != value)
                {
                    RaisePropertyChangingEvent("FrothFactor");
                    froth_factor = value;
                    RaisePropertyChangedEvent("FrothFactor");
                }
            }
        }

        #endregion

        #region Dynamic Head Calculation Data

        /// <summary>
        /// Free text. No list or check limits which materials are accepted.
        /// </summary>
        [Category("Dynamic Head Parameters")]
        [Description("Pipe material.")]
        [CycadJALTELINElement()]
        public string PipeMaterial
        {
            get => pipe_material;
            set
            {
                if (pipe_material != value)
                {
                    RaisePropertyChangingEvent("PipeMaterial");
                    pipe_material = value;
                    RaisePropertyChangedEvent("PipeMaterial");
                }
            }
        }

        [Category("Dynamic Head Parameters")]
        [Description("Inner pipe diameter.")]
        [CycadJALTELINElement()]
        public LengthAndUnit InnerPipeDiameter
        {
            get => inner_pipe_diameter;
            set
            {
                if (this.inner_pipe_diameter != value)
                {
                    RaisePropertyChangingEvent("InnerPipeDiameter");
                    inner_pipe_diameter = value;
                    RaisePropertyChangedEvent("InnerPipeDiameter");
                }
            }
        }

        /// <summary>
        /// Stored as a length, not a pressure, which sets it apart from OutletPressure in the same
        /// group.
        /// </summary>
        [Category("Dynamic Head Parameters")]
        [Description("Static head.")]
        [CycadJALTELINElement()]
        public LengthAndUnit StaticHead
        {
            get => static_head;
            set
            {
                if (this.static_head != value)
                {
                    RaisePropertyChangingEvent("StaticHead");
                    static_head = value;
                    RaisePropertyChangedEvent("StaticHead");
                }
            }
        }

        /// <summary>
        /// Backed by specified_flow, which the archive writes just before outlet_pressure.
        /// </summary>
        [Category("Dynamic Head Parameters")]
        [Description("Specified volumetric flow.")]
        [CycadJALTELINElement()]
        public VolumeFlowAndUnit DynamicCalcFlow
        {
            get => specified_flow;
            set
            {
                if (this.specified_flow != value)
                {
                    RaisePropertyChangingEvent("DynamicCalcFlow");
                    specified_flow = value;
                    RaisePropertyChangedEvent("DynamicCalcFlow");
                }
            }
        }

        /// <summary>
        /// Held as a PressureAndUnit, while every head value in this class is a LengthAndUnit.
        /// </summary>
        [Category("Dynamic Head Parameters")]
        [Description("Outlet pressure.")]
        [CycadJALTELINElement()]
        public PressureAndUnit OutletPressure
        {
            get => outlet_pressure;
            set
            {
                if (this.outlet_pressure != value)
                {
                    RaisePropertyChangingEvent("OutletPressure");
                    outlet_pressure = value;
                    RaisePropertyChangedEvent("OutletPressure");
                }
            }
        }

        [Category("Dynamic Head Parameters")]
        [Description("Straight pipe length.")]
        [CycadJALTELINElement()]
        public LengthAndUnit StraightPipeLength
        {
            get => straight_pipe_length;
            set
            {
                if (this.straight_pipe_length != value)
                {
                    RaisePropertyChangingEvent("StraightPipeLength");
                    straight_pipe_length = value;
                    RaisePropertyChangedEvent("StraightPipeLength");
                }
            }
        }

        /// <summary>
        /// No range check is made, so negative or very large counts are stored as given.
        /// </summary>
        [Category("Dynamic Head Parameters")]
        [Description("Number of short bends.")]
        [CycadJALTELINElement()]
        public int NumShortBends
        {
            get => num_short_bends;
            set
            {
                if (num_short_bends != value)
                {
                    RaisePropertyChangingEvent("NumShortBends");
                    num_short_bends = value;
                    RaisePropertyChangedEvent("NumShortBends");
                }
            }
        }

        [Category("Dynamic Head Parameters")]
        [Description("Number of long bends.")]
        [CycadJALTELINElement()]
        public int NumLongBends
        {
            get => num_long_bends;
            set
            {
                if (num_long_bends != value)
                {
                    RaisePropertyChangingEvent("NumLongBends");
                    num_long_bends = value;
                    RaisePropertyChangedEvent("NumLongBends");
                }
            }
        }

        [Category("Dynamic Head Parameters")]
        [Description("Number of elbows.")]
        [CycadJALTELINElement()]
        public int NumElbows
        {
            get => num_elbows;
            set
            {
                if (num_elbows != value)
                {
                    RaisePropertyChangingEvent("NumElbows");
                    num_elbows = value;
                    RaisePropertyChangedEvent("NumElbows");
                }
            }
        }

        [Category("Dynamic Head Parameters")]
        [Description("Number of tees.")]
        [CycadJALTELINElement()]
        public int NumTees
        {
            get => num_tees;
            set
            {
                if (num_tees != value)
                {
                    RaisePropertyChangingEvent("NumTees");
                    num_tees = value;
                    RaisePropertyChangedEvent("NumTees");
                }
            }
        }

        [Category("Dynamic Head Parameters")]
        [Description("Number of rubber bends.")]
        [CycadJALTELINElement()]
        public int NumRubberBends
        {
            get => num_rubber_bends;
            set
            {
                if (num_rubber_bends != value)
                {
                    RaisePropertyChangingEvent("NumRubberBends");
                    num_rubber_bends = value;
                    RaisePropertyChangedEvent("NumRubberBends");
                }
            }
        }

        /// <summary>
        /// Publicly settable and raises the same events as the inputs. Its value lives only in
        /// memory, because the archive leaves it out.
        /// </summary>
        [Category("Dynamic Head Parameters")]
        [Description("Calculated friction losses.")]
        [CycadJALTELINElement()]
        public double CalculatedFrictionLosses
        {
            get => calculated_frictionlosses;
            set
            {
                if (calculated_frictionlosses != value)
                {
                    RaisePropertyChangingEvent("CalculatedFrictionLosses");
                    calculated_frictionlosses = value;
                    RaisePropertyChangedEvent("CalculatedFrictionLosses");
                }
            }
        }

        /// <summary>
        /// Like CalculatedFrictionLosses, it is a unitless double that is not persisted, so after a
        /// load it holds zero unless something sets it again.
        /// </summary>
        [Category("Dynamic Head Parameters")]
        [Description("Calculated dynamic head.")]
        [CycadJALTELINElement()]
        public double CalculatedDynamicHead
        {
            get => calculated_dynamic_head;
            set
            {
                if (calculated_dynamic_head != value)
                {
                    RaisePropertyChangingEvent("CalculatedDynamicHead");
                    calculated_dynamic_head = value;
                    RaisePropertyChangedEvent("CalculatedDynamicHead");
                }
            }
        }
        #endregion

        #region Head Ratio Data

        /// <summary>
        /// Separate from PumpImpellerDiameter in the sizing group; setting one leaves the other
        /// unchanged.
        /// </summary>
        [Category("Head Ratio Parameters")]
        [Description("Head ratio impeller diameter.")]
        [CycadJALTELINElement()]
        public LengthAndUnit HeadRatioImpellerDiameter
        {
            get => impeller_diameter;
            set
            {
                if (this.impeller_diameter != value)
                {
                    RaisePropertyChangingEvent("HeadRatioImpellerDiameter");
                    impeller_diameter = value;
                    RaisePropertyChangedEvent("HeadRatioImpellerDiameter");
                }
            }
        }

        /// <summary>
        /// Stored as a ValueAndPercentage, the same wrapper type used for both solids-percentage
        /// properties below.
        /// </summary>
        [Category("Head Ratio Parameters")]
        [Description("Material D50.")]
        [CycadJALTELINElement()]
        public ValueAndPercentage HeadRatioPsdD50
        {
            get => psd_d50;
            set
            {
                if (this.psd_d50 != value)
                {
                    RaisePropertyChangingEvent("HeadRatioPsdD50");
                    psd_d50 = value;
                    RaisePropertyChangedEvent("HeadRatioPsdD50");
                }
            }
        }

        /// <summary>
        /// Held as a DensityAndUnit, unlike the ratio and correction values, which are bare
        /// doubles.
        /// </summary>
        [Category("Head Ratio Parameters")]
        [Description("Solids SG.")]
        [CycadJALTELINElement()]
        public DensityAndUnit HeadRatioSolidsSG
        {
            get => solids_sg;
            set
            {
                if (this.solids_sg != value)
                {
                    RaisePropertyChangingEvent("HeadRatioSolidsSG");
                    solids_sg = value;
                    RaisePropertyChangedEvent("HeadRatioSolidsSG");
                }
            }
        }

        [Category("Head Ratio Parameters")]
        [Description("Solids Percent.")]
        [CycadJALTELINElement()]
        public ValueAndPercentage HeadRatioSolidsPercent
        {
            get => solids_percent;
            set
            {
                if (this.solids_percent != value)
                {
                    RaisePropertyChangingEvent("HeadRatioSolidsPercent");
                    solids_percent = value;
                    RaisePropertyChangedEvent("HeadRatioSolidsPercent");
                }
            }
        }

        [Category("Head Ratio Parameters")]
        [Description("Solids Percent sub 75micron.")]
        [CycadJALTELINElement()]
        public ValueAndPercentage HeadRatioSolidsPercentSub75
        {
            get => solids_percent_sub75;
            set
            {
                if (this.solids_percent_sub75 != value)
                {
                    RaisePropertyChangingEvent("HeadRatioSolidsPercentSub75");
                    solids_percent_sub75 = value;
                    RaisePropertyChangedEvent("HeadRatioSolidsPercentSub75");
                }
            }
        }

        /// <summary>
        /// The ratio and each of the three factors are set independently. No shown member
        /// multiplies them into HeadRatioCorrectedHeadRatio.
        /// </summary>
        [Category("Head Ratio Parameters")]
        [Description("Uncorrected head ratio")]
        [CycadJALTELINElement()]
        public double HeadRatioUncorrectedHeadRatio
        {
            get => uncorrected_head_ratio;
            set
            {
                if (uncorrected_head_ratio != value)
                {
                    RaisePropertyChangingEvent("HeadRatioUncorrectedHeadRatio");
                    uncorrected_head_ratio = value;
                    RaisePropertyChangedEvent("HeadRatioUncorrectedHeadRatio");
                }
            }
        }

        [Category("Head Ratio Parameters")]
        [Description("Head ratio solids SG correction factor.")]
        [CycadJALTELINElement()]
        public double HeadRatioSolidsSGCorrectionFactor
        {
            get => solids_sg_correction;
            set
            {
                if (solids_sg_correction != value)
                {
                    RaisePropertyChangingEvent("HeadRatioSolidsSGCorrectionFactor");
                    solids_sg_correction = value;
                    RaisePropertyChangedEvent("HeadRatioSolidsSGCorrectionFactor");
                }
            }
        }

        [Category("Head Ratio Parameters")]
        [Description("Head ratio solids conc correction factor.")]
        [CycadJALTELINElement()]
        public double HeadRatioSolidsConcCorrectionFactor
        {
            get => solids_conc_correction;
            set
            {
                if (solids_conc_correction != value)
                {
                    RaisePropertyChangingEvent("HeadRatioSolidsConcCorrectionFactor");
                    solids_conc_correction = value;
                    RaisePropertyChangedEvent("HeadRatioSolidsConcCorrectionFactor");
                }
            }
        }

        [Category("Head Ratio Parameters")]
        [Description("Head ratio fine correction factor.")]
        [CycadJALTELINElement()]
        public double HeadRatioFinesCorrectionFactor
        {
            get => fines_correction;
            set
            {
                if (fines_correction != value)
                {
                    RaisePropertyChangingEvent("HeadRatioFinesCorrectionFactor");
                    fines_correction = value;
                    RaisePropertyChangedEvent("HeadRatioFinesCorrectionFactor");
                }
            }
        }

        /// <summary>
        /// Starts at 1 and changes only through this setter or a load.
        /// </summary>
        [Category("Head Ratio Parameters")]
        [Description("Corrected head ratio.")]
        [CycadJALTELINElement()]
        public double HeadRatioCorrectedHeadRatio
        {
            get => corrected_head_ratio;
            set
            {
                if (corrected_head_ratio != value)
                {
                    RaisePropertyChangingEvent("HeadRatioCorrectedHeadRatio");
                    corrected_head_ratio = value;
                    RaisePropertyChangedEvent("HeadRatioCorrectedHeadRatio");
                }
            }
        }

        #endregion

        #region Selected Pump Data

        /// <summary>
        /// Although it is grouped with the selected-pump results, its field is serialized among the
        /// sizing values.
        /// </summary>
        [Category("Selected Pump Parameters")]
        [Description("Flow per pump.")]
        [CycadJALTELINElement()]
        public VolumeFlowAndUnit SelectedPumpFlowPerPump
        {
            get => flow_per_pump;
            set
            {
                if (this.flow_per_pump != value)
                {
                    RaisePropertyChangingEvent("SelectedPumpFlowPerPump");
                    flow_per_pump = value;
                    RaisePropertyChangedEvent("SelectedPumpFlowPerPump");
                }
            }
        }

        /// <summary>
        /// Held as a RotationSpeedAndUnit, while the two velocity properties below use
        /// SpeedAndUnit.
        /// </summary>
        [Category("Selected Pump Parameters")]
        [Description("Selected pump speed.")]
        [CycadJALTELINElement()]
        public RotationSpeedAndUnit SelectedPumpSpeed
        {
            get => pump_speed;
            set
            {
                if (this.pump_speed != value)
                {
                    RaisePropertyChangingEvent("SelectedPumpSpeed");
                    pump_speed = value;
                    RaisePropertyChangedEvent("SelectedPumpSpeed");
                }
            }
        }

        [Category("Selected Pump Parameters")]
        [Description("Selected pump efficiency.")]
        [CycadJALTELINElement()]
        public ValueAndPercentage SelectedPumpEfficiency
        {
            get => pump_efficiency;
            set
            {
                if (this.pump_efficiency != value)
                {
                    RaisePropertyChangingEvent("SelectedPumpEfficiency");
                    pump_efficiency = value;
                    RaisePropertyChangedEvent("SelectedPumpEfficiency");
                }
            }
        }

        [Category("Selected Pump Parameters")]
        [Description("Selected pump power.")]
        [CycadJALTELINElement()]
        public PowerAndUnit SelectedPumpPower
        {
            get => pump_power;
            set
            {
                if (this.pump_power != value)
                {
                    RaisePropertyChangingEvent("SelectedPumpPower");
                    pump_power = value;
                    RaisePropertyChangedEvent("SelectedPumpPower");
                }
            }
        }

        /// <summary>
        /// Stored as a length, in the same LengthAndUnit type as the head values.
        /// </summary>
        [Category("Selected Pump Parameters")]
        [Description("Selected pump power.")]
        [CycadJALTELINElement()]
        public LengthAndUnit SelectedPumpNPSHr
        {
            get => npsh_required;
            set
            {
                if (this.npsh_required != value)
                {
                    RaisePropertyChangingEvent("SelectedPumpNPSHr");
                    npsh_required = value;
                    RaisePropertyChangedEvent("SelectedPumpNPSHr");
                }
            }
        }

        /// <summary>
        /// Suction and discharge velocities are independent stored values. Nothing shown derives
        /// them from flow and diameter.
        /// </summary>
        [Category("Selected Pump Parameters")]
        [Description("Selected pump suction velocity.")]
        [CycadJALTELINElement()]
        public SpeedAndUnit SelectedPumpSuctionVelocity
        {
            get => suction_velocity;
            set
            {
                if (this.suction_velocity != value)
                {
                    RaisePropertyChangingEvent("SelectedPumpSuctionVelocity");
                    suction_velocity = value;
                    RaisePropertyChangedEvent("SelectedPumpSuctionVelocity");
                }
            }
        }

        [Category("Selected Pump Parameters")]
        [Description("Selected pump discharge velocity.")]
        [CycadJALTELINElement()]
        public SpeedAndUnit SelectedPumpDischargeVelocity
        {
            get => discharge_velocity;
            set
            {
                if (this.discharge_velocity != value)
                {
                    RaisePropertyChangingEvent("SelectedPumpDischargeVelocity");
                    discharge_velocity = value;
                    RaisePropertyChangedEvent("SelectedPumpDischargeVelocity");
                }
            }
        }
        #endregion

        #region PFD Library Overrides

        /// <summary>
        /// The size is reset to 1 cm by 1 cm before PositionConnectionPoints, which reads
        /// BoundingRectangle when not drawing as a block. The points are colored once they have
        /// been placed. This reset also replaces any size restored from an archive.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            AssignPaternity();
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter), new MeasurementUnit(1, MeasurementUnitType.Centimeter));
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // Set last, on every call, so a tag position chosen earlier is replaced by bottom
            // centre whenever the element is added.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        /// <summary>
        /// Does nothing unless an Inlet point exists, so the outlet is placed only when an inlet is
        /// present too. In block mode the work goes to PositionConnectionPointsDrawAsABlock and
        /// returns, and neither point gets the offsets set below.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                // One Point2D is reused for both points. Both coordinates are overwritten before
                // each cast to Point2DExtended.
                Point2D conPos = new Point2D();
                if (ConnectionPoints.Contains("Inlet"))
                {
                    // The width times 0.0 and Top minus Top both come to zero, so the inlet sits
                    // exactly on its top-left anchor. For example, a rectangle 1 cm wide still
                    // gives X = 0 and Y = 0.
                    conPos.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    conPos.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(conPos);
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    // Both terms are scaled by 0.0, so the outlet also sits exactly on its anchor,
                    // the bottom-left corner, whatever the rectangle's size.
                    conPos.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    conPos.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomLeft;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(conPos);
                    // The product label is reassigned each time the points are positioned, so a
                    // label changed elsewhere is overwritten on the next call, such as the one
                    // from OnAddToDiagram.
                    ConnectionPoints["Outlet"].Product = "Mill Sump Outlet";
                }
            }
        }


        #endregion
        #region Xml Serialization
        /// <summary>
        /// Only the base XML handling runs, and no pump field is written to the node here.
        /// </summary>
        public void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
        #endregion
    }
}
