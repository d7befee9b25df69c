/*
 * Bundles the inputs of a tumbling mill calculation with its MillResults, for editing in a
 * property grid, storing in a structured archive, deep copying and export as XML parameter nodes.
 * Serialize writes a version stamp, twenty nested value objects, a string, a double, a bool, six
 * enums as integers and finally the results object. Deserialize must read them back in exactly
 * that order and with matching read calls, or every later field comes out shifted. Clone copies
 * the scalars member-wise and then clones each nested object, including MillResults, so the copy
 * can be changed independently. XmlParameters exports only a subset of the inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The design parameters of a tumbling mill (dimensions, charge, speed, media, liners, drive) and its results.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MillParameters : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// All nested values start as new default objects, so every member of a fresh instance is
        /// non-null, which XmlParameters relies on.
        /// </summary>
        private LengthAndUnit millDiameter = new LengthAndUnit();
        private LengthAndUnit millLength = new LengthAndUnit();
        private LengthAndUnit millTrunnion = new LengthAndUnit();
        private LengthAndUnit ballDiameter = new LengthAndUnit();
        private LengthAndUnit targetP80 = new LengthAndUnit();
        private LengthAndUnit bondP80 = new LengthAndUnit();
        private LengthAndUnit productD80 = new LengthAndUnit();
        private ValueAndPercentage totalCharge = new ValueAndPercentage();
        private ValueAndPercentage ballCharge = new ValueAndPercentage();
        private ValueAndPercentage criticalSpeed = new ValueAndPercentage();
        private ValueAndPercentage powerlosses = new ValueAndPercentage();
        private ValueAndPercentage interstitialFilling = new ValueAndPercentage();
        private ValueAndPercentage recirculatingLoad = new ValueAndPercentage();
        private ValueAndPercentage targetRecirculatingLoad = new ValueAndPercentage();
        private MassAndUnit millLoad = new MassAndUnit();
        private PowerAndUnit loadPower = new PowerAndUnit();
        private PowerAndUnit powerProcess = new PowerAndUnit();
        private DegreeAndUnit liftAngle = new DegreeAndUnit();
        private DensityAndUnit ballDensity = new DensityAndUnit();
        private DensityAndUnit ballBulkDensity = new DensityAndUnit();
        private string specificBreakageModel = "";
        /// <summary>
        /// Starts at 1.0 and is only stored, written to the archive and copied here; no calculation
        /// in this class reads it.
        /// </summary>
        private double powerAdjustment = 1.0;
        /// <summary>
        /// Off by default; like powerAdjustment, it is carried through Serialize, Deserialize and
        /// Clone without being read by this class.
        /// </summary>
        private bool matchRecirculatingLoad = false;
        /// <summary>
        /// The defaults are MILL_BALL, Rubber, Smooth, MILL_LINER_NEW, Gear and eIsForged. Each is
        /// stored in the archive as its integer value, so changing an enum's numbers changes how
        /// saved data loads.
        /// </summary>
        private eMillType millType = eMillType.MILL_BALL;
        private eMillLinerType linerType = eMillLinerType.Rubber;
        private eMillLinerProfile linerProfile = eMillLinerProfile.Smooth;
        private eMillLinerCondition linerCondition = eMillLinerCondition.MILL_LINER_NEW;
        private eMillGearing gearing = eMillGearing.Gear;
        private eForged forged = eForged.eIsForged;
        /// <summary>
        /// Holds the calculated outputs next to the inputs; it is written last in the archive and
        /// deep-cloned along with the rest.
        /// </summary>
        private MillResults millResults = new MillResults();
        /// <summary>
        /// Not written to the archive and not set by this class; MemberwiseClone carries its value
        /// into a copy.
        /// </summary>
        private bool deserializing;

        public MillParameters()
        {
        }

        /// <summary>
        /// Does not read the archive; every field keeps its initializer default.
        /// </summary>
        protected MillParameters(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit MillDiameter
        {
            // Setters accept any object, including null or an object also held by another
            // instance; such sharing lasts until Clone gives a copy its own object.
            get { return millDiameter; }
            set { millDiameter = value; }
        }

        public LengthAndUnit MillLength
        {
            get { return millLength; }
            set { millLength = value; }
        }

        public LengthAndUnit MillTrunnion
        {
            get { return millTrunnion; }
            set { millTrunnion = value; }
        }

        public LengthAndUnit BallDiameter
        {
            get { return ballDiameter; }
            set { ballDiameter = value; }
        }

        public LengthAndUnit TargetP80
        {
            get { return targetP80; }
            set { targetP80 = value; }
        }

        public LengthAndUnit BondP80
        {
            get { return bondP80; }
            set { bondP80 = value; }
        }

        public LengthAndUnit ProductD80
        {
            get { return productD80; }
            set { productD80 = value; }
        }

        public ValueAndPercentage TotalCharge
        {
            get { return totalCharge; }
            set { totalCharge = value; }
        }

        public ValueAndPercentage BallCharge
        {
            get { return ballCharge; }
            set { ballCharge = value; }
        }

        public ValueAndPercentage CriticalSpeed
        {
            get { return criticalSpeed; }
            set { criticalSpeed = value; }
        }

        public ValueAndPercentage Powerlosses
        {
            get { return powerlosses; }
            set { powerlosses = value; }
        }

        public ValueAndPercentage InterstitialFilling
        {
            get { return interstitialFilling; }
            set { interstitialFilling = value; }
        }

        public ValueAndPercentage RecirculatingLoad
        {
            get { return recirculatingLoad; }
            set { recirculatingLoad = value; }
        }

        public ValueAndPercentage TargetRecirculatingLoad
        {
            get { return targetRecirculatingLoad; }
            set { targetRecirculatingLoad = value; }
        }

        public MassAndUnit MillLoad
        {
            get { return millLoad; }
            set { millLoad = value; }
        }

        public PowerAndUnit LoadPower
        {
            get { return loadPower; }
            set { loadPower = value; }
        }

        public PowerAndUnit PowerProcess
        {
            get { return powerProcess; }
            set { powerProcess = value; }
        }

        public DegreeAndUnit LiftAngle
        {
            get { return liftAngle; }
            set { liftAngle = value; }
        }

        public DensityAndUnit BallDensity
        {
            get { return ballDensity; }
            set { ballDensity = value; }
        }

        public DensityAndUnit BallBulkDensity
        {
            get { return ballBulkDensity; }
            set { ballBulkDensity = value; }
        }

        /// <summary>
        /// Can be set to null, but Serialize writes null as an empty string, so the value reloads
        /// as "".
        /// </summary>
        public string SpecificBreakageModel
        {
            get { return specificBreakageModel; }
            set { specificBreakageModel = value; }
        }

        public double PowerAdjustment
        {
            get { return powerAdjustment; }
            set { powerAdjustment = value; }
        }

        public bool MatchRecirculatingLoad
        {
            get { return matchRecirculatingLoad; }
            set { matchRecirculatingLoad = value; }
        }

        public eMillType MillType
        {
            get { return millType; }
            set { millType = value; }
        }

        public eMillLinerType LinerType
        {
            get { return linerType; }
            set { linerType = value; }
        }

        public eMillLinerProfile LinerProfile
        {
            get { return linerProfile; }
            set { linerProfile = value; }
        }

        public eMillLinerCondition LinerCondition
        {
            get { return linerCondition; }
            set { linerCondition = value; }
        }

        public eMillGearing Gearing
        {
            get { return gearing; }
            set { gearing = value; }
        }

        public eForged Forged
        {
            get { return forged; }
            set { forged = value; }
        }

        /// <summary>
        /// Replacing this swaps the whole results object; Serialize, Clone and any caller then use
        /// the object set here.
        /// </summary>
        public MillResults MillResults
        {
            get { return millResults; }
            set { millResults = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            // The version stamp comes first, and Deserialize reads the same four numbers back
            // before any field.
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(millDiameter);
            archive.WriteObject(millLength);
            archive.WriteObject(millTrunnion);
            archive.WriteObject(ballDiameter);
            archive.WriteObject(targetP80);
            archive.WriteObject(bondP80);
            archive.WriteObject(productD80);
            archive.WriteObject(totalCharge);
            archive.WriteObject(ballCharge);
            archive.WriteObject(criticalSpeed);
            archive.WriteObject(powerlosses);
            archive.WriteObject(interstitialFilling);
            archive.WriteObject(recirculatingLoad);
            archive.WriteObject(targetRecirculatingLoad);
            archive.WriteObject(millLoad);
            archive.WriteObject(loadPower);
            archive.WriteObject(powerProcess);
            archive.WriteObject(liftAngle);
            archive.WriteObject(ballDensity);
            archive.WriteObject(ballBulkDensity);
            // Null is written as an empty string, so the reader always finds a string at this
            // position.
            archive.Write(specificBreakageModel == null ? "" : specificBreakageModel);
            // The double and the bool must be read back with ReadDouble and ReadBoolean at the
            // same position, or every later value is misread.
            archive.Write(powerAdjustment);
            archive.Write(matchRecirculatingLoad);
            // Enums are stored as integers in this fixed order: mill type, liner type, profile,
            // condition, gearing, forged.
            archive.Write((int)millType);
            archive.Write((int)linerType);
            archive.Write((int)linerProfile);
            archive.Write((int)linerCondition);
            archive.Write((int)gearing);
            archive.Write((int)forged);
            // The results object goes last, after the scalars, and Deserialize reads it last too.
            archive.WriteObject(millResults);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Each "as" cast yields null instead of throwing when the archive returns another
            // type, which leaves that member null for later code.
            millDiameter = archive.ReadObject() as LengthAndUnit;
            millLength = archive.ReadObject() as LengthAndUnit;
            millTrunnion = archive.ReadObject() as LengthAndUnit;
            ballDiameter = archive.ReadObject() as LengthAndUnit;
            targetP80 = archive.ReadObject() as LengthAndUnit;
            bondP80 = archive.ReadObject() as LengthAndUnit;
            productD80 = archive.ReadObject() as LengthAndUnit;
            totalCharge = archive.ReadObject() as ValueAndPercentage;
            ballCharge = archive.ReadObject() as ValueAndPercentage;
            criticalSpeed = archive.ReadObject() as ValueAndPercentage;
            powerlosses = archive.ReadObject() as ValueAndPercentage;
            interstitialFilling = archive.ReadObject() as ValueAndPercentage;
            recirculatingLoad = archive.ReadObject() as ValueAndPercentage;
            targetRecirculatingLoad = archive.ReadObject() as ValueAndPercentage;
            millLoad = archive.ReadObject() as MassAndUnit;
            loadPower = archive.ReadObject() as PowerAndUnit;
            powerProcess = archive.ReadObject() as PowerAndUnit;
            liftAngle = archive.ReadObject() as DegreeAndUnit;
            ballDensity = archive.ReadObject() as DensityAndUnit;
            ballBulkDensity = archive.ReadObject() as DensityAndUnit;
            specificBreakageModel = archive.ReadString();
            powerAdjustment = archive.ReadDouble();
            matchRecirculatingLoad = archive.ReadBoolean();
            // Integer values that match no member of the enum are still cast without error.
            millType = (eMillType)archive.ReadInt32();
            linerType = (eMillLinerType)archive.ReadInt32();
            linerProfile = (eMillLinerProfile)archive.ReadInt32();
            linerCondition = (eMillLinerCondition)archive.ReadInt32();
            gearing = (eMillGearing)archive.ReadInt32();
            forged = (eForged)archive.ReadInt32();
            // A null here leaves the parameters without results, and Clone keeps that null.
            millResults = archive.ReadObject() as MillResults;
        }

        public object Clone()
        {
            // MemberwiseClone copies the string, the double, both bools, the enums and the two
            // public rate fields; only the object members need the explicit clones below.
            MillParameters c = MemberwiseClone() as MillParameters;
            // Each nested object gets its own clone, with null kept as null, so changing a value
            // on the copy does not touch the original.
            c.millDiameter = millDiameter == null ? null : millDiameter.Clone() as LengthAndUnit;
            c.millLength = millLength == null ? null : millLength.Clone() as LengthAndUnit;
            c.millTrunnion = millTrunnion == null ? null : millTrunnion.Clone() as LengthAndUnit;
            c.ballDiameter = ballDiameter == null ? null : ballDiameter.Clone() as LengthAndUnit;
            c.targetP80 = targetP80 == null ? null : targetP80.Clone() as LengthAndUnit;
            c.bondP80 = bondP80 == null ? null : bondP80.Clone() as LengthAndUnit;
            c.productD80 = productD80 == null ? null : productD80.Clone() as LengthAndUnit;
            c.totalCharge = totalCharge == null ? null : totalCharge.Clone() as ValueAndPercentage;
            c.ballCharge = ballCharge == null ? null : ballCharge.Clone() as ValueAndPercentage;
            c.criticalSpeed = criticalSpeed == null ? null : criticalSpeed.Clone() as ValueAndPercentage;
            c.powerlosses = powerlosses == null ? null : powerlosses.Clone() as ValueAndPercentage;
            c.interstitialFilling = interstitialFilling == null ? null : interstitialFilling.Clone() as ValueAndPercentage;
            c.recirculatingLoad = recirculatingLoad == null ? null : recirculatingLoad.Clone() as ValueAndPercentage;
            c.targetRecirculatingLoad = targetRecirculatingLoad == null ? null : targetRecirculatingLoad.Clone() as ValueAndPercentage;
            c.millLoad = millLoad == null ? null : millLoad.Clone() as MassAndUnit;
            c.loadPower = loadPower == null ? null : loadPower.Clone() as PowerAndUnit;
            c.powerProcess = powerProcess == null ? null : powerProcess.Clone() as PowerAndUnit;
            c.liftAngle = liftAngle == null ? null : liftAngle.Clone() as DegreeAndUnit;
            c.ballDensity = ballDensity == null ? null : ballDensity.Clone() as DensityAndUnit;
            c.ballBulkDensity = ballBulkDensity == null ? null : ballBulkDensity.Clone() as DensityAndUnit;
            // MillResults.Clone in turn clones its own nested values, so the results are
            // deep-copied too.
            c.millResults = millResults == null ? null : millResults.Clone() as MillResults;
            return c;
        }

        /// <summary>The nominal dry feed rate, t/h.</summary>
        public double nominal_dry_feed_rate;

        /// <summary>The design capacity, t/h.</summary>
        public double design_capacity_mtph;

        /// <summary>
        /// Appends the mill dimensions, charge and power parameters under node.
        /// </summary>
        public void XmlParameters(XmlNode node)
        {
            // Appends twelve name, value and unit entries in the order of the calls below, which
            // differs from the field order. The two public rate fields, the results and the
            // remaining inputs are not exported.
            CycadXml xml = new CycadXml();
            // Every exported member is dereferenced without a null check, so each must be non-null
            // before this is called, as the constructors leave them.
            xml.AppendXmlParameterNode(node, "Mill Diameter", millDiameter.Length, millDiameter.Unit);
            xml.AppendXmlParameterNode(node, "Mill Length", millLength.Length, millLength.Unit);
            xml.AppendXmlParameterNode(node, "Total Charge", totalCharge.Percentage, totalCharge.Unit);
            xml.AppendXmlParameterNode(node, "Ball Charge", ballCharge.Percentage, ballCharge.Unit);
            xml.AppendXmlParameterNode(node, "Critical Speed", criticalSpeed.Percentage, criticalSpeed.Unit);
            xml.AppendXmlParameterNode(node, "Ball Diameter", ballDiameter.Length, ballDiameter.Unit);
            xml.AppendXmlParameterNode(node, "Ball Density", ballDensity.Density, ballDensity.Unit);
            xml.AppendXmlParameterNode(node, "Lift Angle", liftAngle.Degree, liftAngle.Unit);
            xml.AppendXmlParameterNode(node, "Interstitial Filling", interstitialFilling.Percentage, interstitialFilling.Unit);
            xml.AppendXmlParameterNode(node, "Power Losses", powerlosses.Percentage, powerlosses.Unit);
            xml.AppendXmlParameterNode(node, "Target P80", targetP80.Length, targetP80.Unit);
            // The breakage model is text without a unit, so an empty unit is passed.
            xml.AppendXmlParameterNode(node, "Specific Breakage Model", specificBreakageModel, "");
        }

        public override string ToString()
        {
            // A fixed label, which an expandable property grid row shows instead of the values.
            return "Mill Parameters";
        }
    }
}
