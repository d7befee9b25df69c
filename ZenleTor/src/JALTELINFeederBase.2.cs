/*
 * Holds the feeder settings shared by JALTELIN feeder elements: a PSD estimation method with its
 * Rosin-Rammler and cone-crusher size parameters, a target moisture, an outlet process stream and
 * an update flag. Each property setter compares first and raises change notifications only when
 * the value differs. The fields travel through a versioned serialization block, written and read
 * in one fixed order after the base class's block. CloneInternals copies them onto a clone. When
 * the element is added to a diagram, the outlet connection point is named, laid out by the process
 * base layout and coloured.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.ComponentModel;
using System;
using System.Drawing.Drawing2D;
using ValleDex;
using System.Xml;

namespace ZenleTor
{
    public class JALTELINFeederBase : JALTELINProcessBase
    {
        /// <summary>
        /// Default method name used until the property is set; it is the first field of this
        /// class's archive block.
        /// </summary>
        private String psd_estimation_method = "JALTELIN ConeCrusher F80";
        private double target_F80 = 0.0;
        private double specified_F100 = 0.0;
        private double rr_d80 = 0.0;
        private double rr_alpha = 0.0;
        /// <summary>
        /// Created up front so a new feeder starts with a non-null outlet stream; the property
        /// setter and deserialization can still leave it null.
        /// </summary>
        private ProcessStream outlet_stream = new ProcessStream();
        private ValueAndPercentage target_moisture = new ValueAndPercentage();
        /// <summary>
        /// Defaults to true for newly constructed feeders.
        /// </summary>
        private bool update_all_streams = true;

        public JALTELINFeederBase()
            : base()
        {

        }

        [global::System.ComponentModel.DescriptionAttribute("Constructor.")]
        protected JALTELINFeederBase(StructuredDeserializationArchive archive)
          : base(archive)
        {
        }


        [global::System.ComponentModel.DescriptionAttribute("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 1);
            // The write order here is the read order in DeserializeObjectInfo: method, D80, alpha,
            // F80, F100, moisture, stream, flag. Adding or moving a field means changing both
            // methods and the version together.
            archive.Write(psd_estimation_method);
            archive.Write(rr_d80);
            archive.Write(rr_alpha);
            archive.Write(target_F80);
            archive.Write(specified_F100);
            archive.WriteObject(target_moisture);
            archive.WriteObject(outlet_stream);
            archive.Write(update_all_streams);
        }

        [global::System.ComponentModel.DescriptionAttribute("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion((byte)1, (byte)0, (byte)0, (byte)1);
            psd_estimation_method = archive.ReadString();
            rr_d80 = archive.ReadDouble();
            rr_alpha = archive.ReadDouble();
            target_F80 = archive.ReadDouble();
            specified_F100 = archive.ReadDouble();
            // The as casts turn a stored object of another type into null instead of throwing, so
            // target_moisture and outlet_stream can be null after loading.
            target_moisture = archive.ReadObject() as ValueAndPercentage;
            outlet_stream = archive.ReadObject() as ProcessStream;
            update_all_streams = archive.ReadBoolean();
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // The base part is copied first; if the copy is not a feeder, none of the fields below
            // exist on it and the method stops.
            if (!(shallowCopy is JALTELINFeederBase))
                return;

            JALTELINFeederBase feederBase = shallowCopy as JALTELINFeederBase;
            // Strings and doubles are copied by value.
            feederBase.psd_estimation_method = psd_estimation_method;
            feederBase.rr_d80 = rr_d80;
            feederBase.rr_alpha = rr_alpha;
            
            // The moisture is deep-cloned so the copy does not share it with the source; a null
            // moisture stays null.
            if (target_moisture == null)
                feederBase.target_moisture = null;
            else
                feederBase.target_moisture = target_moisture.Clone() as ValueAndPercentage;

            // The stream is cloned through BaseObject, so the copy gets its own ProcessStream
            // rather than sharing this one; a null stream stays null.
            if (outlet_stream == null)
                feederBase.outlet_stream = null;
            else
                feederBase.outlet_stream = (outlet_stream as BaseObject).Clone() as ProcessStream;
        }

        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Method used for estimating the stream PSD.")]
        public virtual string PSDEstimationMethod
        {
            get
            {
                return this.psd_estimation_method;
            }
            set
            {
                // Changing and changed events bracket the assignment and fire only when the new
                // value differs, so assigning the same string again raises nothing.
                if (this.psd_estimation_method != value)
                {
                    this.RaisePropertyChangingEvent("PSDEstimationMethod");
                    this.psd_estimation_method = value;
                    this.RaisePropertyChangedEvent("PSDEstimationMethod");
                }
            }
        }

        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Rosin-Rammler D80 parameter if used for PSD.")]
        public virtual double PSDRosinRammlerD80
        {
            get
            {
                return this.rr_d80;
            }
            set
            {
                if (this.rr_d80 != value)
                {
                    this.RaisePropertyChangingEvent("PSDRosinRammlerD80");
                    this.rr_d80 = value;
                    this.RaisePropertyChangedEvent("PSDRosinRammlerD80");
                }
            }

        }


        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Rosin-Rammler alpha parameter if used for PSD.")]
        public virtual double PSDRosinRammlerAlpha
        {
            get
            {
                return this.rr_alpha;
            }
            set
            {
                if (this.rr_alpha != value)
                {
                    this.RaisePropertyChangingEvent("PSDRosinRammlerAlpha");
                    this.rr_alpha = value;
                    this.RaisePropertyChangedEvent("PSDRosinRammlerAlpha");
                }
            }
        }

        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Target F80 for ConeCrusher Method.")]
        public virtual double PSDConeCrusherF80
        {
            get
            {
                return this.target_F80;
            }
            set
            {
                if (this.target_F80 != value)
                {
                    this.RaisePropertyChangingEvent("PSDConeCrusherF80");
                    this.target_F80 = value;
                    this.RaisePropertyChangedEvent("PSDConeCrusherF80");
                }
            }
        }

        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Target F80 for ConeCrusher Method.")]
        public virtual double PSDConeCrusherF100
        {
            get
            {
                return this.specified_F100;
            }
            set
            {
                if (this.specified_F100 != value)
                {
                    this.RaisePropertyChangingEvent("PSDConeCrusherF100");
                    this.specified_F100 = value;
                    this.RaisePropertyChangedEvent("PSDConeCrusherF100");
                }
            }
        }

        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Target moisture for stream.")]
        public virtual ValueAndPercentage TargetMoisture
        {
            get
            {
                return this.target_moisture;
            }
            set
            {
                // The getter returns the stored object itself, so edits made through the returned
                // moisture change this feeder's value without passing through this setter or
                // raising these events.
                if (this.target_moisture != value)
                {
                    this.RaisePropertyChangingEvent("TargetMoisture");
                    this.target_moisture = value;
                    this.RaisePropertyChangedEvent("TargetMoisture");
                }
            }
        }


        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Process stream containing all stream proaperties.")]
        public virtual ProcessStream OutputProcessStream
        {
            get
            {
                return this.outlet_stream;
            }
            set
            {
                if (this.outlet_stream != value)
                {
                    this.RaisePropertyChangingEvent("OutputProcessStream");
                    this.outlet_stream = value;
                    this.RaisePropertyChangedEvent("OutputProcessStream");
                }
            }
        }

        [CategoryAttribute("Feeder Parameters")]
        [DescriptionAttribute("Flag for whether to update all streams or just the feeder unit stream.")]
        public virtual Boolean UpdateAllStreams
        {
            get
            {
                return this.update_all_streams;
            }
            set
            {
                if (this.update_all_streams != value)
                {
                    this.RaisePropertyChangingEvent("UpdateAllStreams");
                    this.update_all_streams = value;
                    this.RaisePropertyChangedEvent("UpdateAllStreams");
                }
            }
        }

        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);

            // The rename is guarded by Contains, so an element without an Outlet point skips it.
            if (this.ConnectionPoints.Contains("Outlet"))
            {
                this.ConnectionPoints["Outlet"].Name = "Outlet";
            }

            // This calls the process base layout directly, not any override in a derived class
            // such as the stockpile; colouring runs only after the points are placed.
            base.PositionConnectionPoints();
            ColorConnectionPoints();
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)             
        {
            return;
        }
    }
}
