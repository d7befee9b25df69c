/*
 * Process-diagram feeder element holding the settings that describe its outlet stream's particle
 * size distribution: an estimation method name, Rosin-Rammler D80, alpha and b values, target F80
 * and F100, target moisture, the outlet ProcessStream and a flag for updating all streams. Each
 * setting is exposed as a property that raises changing and changed events only when the new value
 * differs. The fields are persisted through a versioned archive and copied during cloning. The
 * element's connection points are arranged when it is added to a diagram.
 */
using System;
using System.ComponentModel;
using DorvoTec;
using ValleDex;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;


namespace ZenleTor
{

	// This is a basic template code for developing a process based element. 
	public class JALTELINFeederBase : JALTELINProcessBase
	{
		// JALTELINFeeder
		string psd_estimation_method = "JALTELIN ConeCrusher F80";
		double rr_d80;
		double rr_alpha;
		double rr_b;
		double target_F80 = 1.0;
		double specified_F100 = 10.0;
		ProcessStream outlet_stream = new ProcessStream();
		ValueAndPercentage target_moisture = new ValueAndPercentage();
		private bool update_all_streams = true;

		// Constructs the object.  This should not be called.
		public JALTELINFeederBase() { }

		#region Serialization
		[Description("Constructor.")]
		protected JALTELINFeederBase(StructuredDeserializationArchive archive) : base(archive) { }

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Base data is written first, and DeserializeObjectInfo reads the fields back in
			// exactly this order, so any change here must be mirrored there or later reads land on
			// the wrong values.
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(1, 0, 0, 2);
			archive.Write(psd_estimation_method);
			archive.Write(rr_d80);
			archive.Write(rr_alpha);
			
			archive.Write(target_F80);
			archive.Write(specified_F100);

			archive.WriteObject(target_moisture);
			archive.WriteObject(outlet_stream);
			archive.Write(update_all_streams);
			// rr_b goes last so that archives written before it existed still read cleanly: the
			// reader only takes it when the stored version is above 1.0.0.1.
			archive.Write(rr_b);
			
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			int version = archive.ReadVersion(1, 0, 0, 2);
			psd_estimation_method = archive.ReadString();
			rr_d80 = archive.ReadDouble();
			rr_alpha = archive.ReadDouble();

			target_F80 = archive.ReadDouble();
			specified_F100 =  archive.ReadDouble();
			
			// The as casts leave these fields null instead of throwing if the archive holds an
			// object of another type.
			target_moisture = archive.ReadObject() as ValueAndPercentage;
			outlet_stream = archive.ReadObject() as ProcessStream;
			update_all_streams = archive.ReadBoolean();
			
			if (version > DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				rr_b = archive.ReadDouble();
			}

			// Called once all fields are restored, as OnAddToDiagram also does after the base
			// setup.
			AssignPaternity();
		}
		#endregion

		#region Cloning
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// For a copy of some other type, only the base state is copied.
			if (!(shallowCopy is JALTELINFeederBase))
			{
				return;
			}

			JALTELINFeederBase obj = shallowCopy as JALTELINFeederBase;
			obj.psd_estimation_method = psd_estimation_method;
			obj.rr_d80 = rr_d80;
			obj.rr_alpha = rr_alpha;
			obj.rr_b = rr_b;
			// The shallow copy would otherwise share these mutable objects with the original, so
			// each non-null one is cloned and null stays null.
			obj.target_moisture = target_moisture == null ? null : target_moisture.Clone() as ValueAndPercentage;
			
			if (outlet_stream == null)
			{
				obj.outlet_stream = null;
			}
			else
			{
				obj.outlet_stream = outlet_stream.Clone() as ProcessStream;
			}
		}
		#endregion

		#region Persistent Properties
		// Persistent Properties
		[Category("Feeder Parameters")]
		[Description("Method used for estimating the stream PSD.")]
		public virtual string PSDEstimationMethod
		{
			get
			{
				return psd_estimation_method;
			}
			set
			{
				// The events fire only on an actual change, so assigning the current value again
				// raises nothing; every property below follows the same pattern.
				if (psd_estimation_method != value)
				{
					RaisePropertyChangingEvent("PSDEstimationMethod");
					psd_estimation_method = value;
					RaisePropertyChangedEvent("PSDEstimationMethod");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Rosin-Rammler D80 parameter if used for PSD.")]
		public virtual double PSDRosinRammlerD80
		{
			get
			{
				return rr_d80;
			}
			set
			{
				if (rr_d80 != value)
				{
					RaisePropertyChangingEvent("PSDRosinRammlerD80");
					rr_d80 = value;
					RaisePropertyChangedEvent("PSDRosinRammlerD80");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Rosin-Rammler D80 parameter if used for PSD.")]
		public virtual double PSDb
		{
			get
			{
				return rr_b;
			}
			set
			{
				if (rr_b != value)
				{
					RaisePropertyChangingEvent("PSDb");
					rr_b = value;
					RaisePropertyChangedEvent("PSDb");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Rosin-Rammler alpha parameter if used for PSD.")]
		public virtual double PSDRosinRammlerAlpha
		{
			get
			{
				return rr_alpha;
			}
			set
			{
				if (rr_alpha != value)
				{
					RaisePropertyChangingEvent("PSDRosinRammlerAlpha");
					rr_alpha = value;
					RaisePropertyChangedEvent("PSDRosinRammlerAlpha");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Target F80 for ConeCrusher Method.")]
		public virtual double PSDConeCrusherF80
		{
			get
			{
				return target_F80;
			}
			set
			{
				if (target_F80 != value)
				{
					RaisePropertyChangingEvent("PSDConeCrusherF80");
					target_F80 = value;
					RaisePropertyChangedEvent("PSDConeCrusherF80");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Target F80 for ConeCrusher Method.")]
		public virtual double PSDConeCrusherF100
		{
			get
			{
				return specified_F100;
			}
			set
			{
				if (specified_F100 != value)
				{
					RaisePropertyChangingEvent("PSDConeCrusherF100");
					specified_F100 = value;
					RaisePropertyChangedEvent("PSDConeCrusherF100");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Target moisture for stream.")]
		public virtual ValueAndPercentage TargetMoisture
		{
			get
			{
				return target_moisture;
			}
			set
			{
				if (target_moisture != value)
				{
					RaisePropertyChangingEvent("TargetMoisture");
					target_moisture = value;
					RaisePropertyChangedEvent("TargetMoisture");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Process stream containing all stream proaperties.")]
		public virtual ProcessStream OutputProcessStream
		{
			get
			{
				return outlet_stream;
			}
			set
			{
				if (outlet_stream != value)
				{
					RaisePropertyChangingEvent("OutputProcessStream");
					outlet_stream = value;
					RaisePropertyChangedEvent("OutputProcessStream");
				}
			}
		}

		[Category("Feeder Parameters")]
		[Description("Flag for whether to update all streams or just the feeder unit stream.")]
		public virtual bool UpdateAllStreams
		{
			get
			{
				return update_all_streams;
			}
			set
			{
				if (update_all_streams != value)
				{
					RaisePropertyChangingEvent("UpdateAllStreams");
					update_all_streams = value;
					RaisePropertyChangedEvent("UpdateAllStreams");
				}
			}
		}
		#endregion
			
		// PFD Specific
		#region PFD Specific.
		// Runs the start routine when added to the diagram.
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			AssignPaternity();

			// The rename only runs when an Outlet connection point exists, so elements without one
			// skip it without error.
			if (ConnectionPoints.Contains("Outlet"))
			{
				ConnectionPoints["Outlet"].Name = "Outlet";
			}

			// Positioning and colouring run after the base hook and AssignPaternity have set up
			// the element.
			PositionConnectionPoints();
			ColorConnectionPoints();
		}

		#endregion

		/// <summary>
		/// Empty override: nothing is added to node or doc for this element.
		/// </summary>
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
		}

	}
}
