/*
 * Holds the sizing inputs and results for a crusher unit in a process diagram, and keeps them
 * consistent across saving, loading, copying and XML export. Each value lives in a private field
 * with an initial value and is exposed as a virtual property. The setter raises a changing event
 * and a changed event around the assignment, but only when the new value differs.
 * SerializeObjectInfo writes every field in one fixed order, and DeserializeObjectInfo reads them
 * back in that order, using the stored version to decide whether the two later blocks are present.
 * CloneInternals copies every field to a copy of this type and gives the copy its own Distribution
 * objects. XmlProcessUnit appends the product gradation as comma-separated lists of sizes and
 * passing fractions, and replaces an empty gradation with a default curve first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml;

using IxdaLio.CycadRenderer;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.Drawing;
using IxdaLio.Serialization;
using IxdaLio.Serialization.Xml;

using DorvoTec;
using ZenleTor.Resources;


namespace ZenleTor
{
	/// <summary>
	/// Crusher process unit base class.
	/// </summary>
	[ CustomElementType( "CrusherBase", "Alex Morgan", "JALTELIN Library" ), TypeConverter( typeof( CycadJALTELINElementTypeConverter ) ) ]
	public class JALTELINCrusherBase: JALTELINProcessBase
	{
		// Serialization version.
		const byte c_linesVersion = 1;
		const byte c_arcsVersion = 0;
		const byte c_displayGroupsVersion = 0;
		/// <summary>
		/// These four constants are passed in the same order as the DottedVersion.BuildVersion
		/// arguments that DeserializeObjectInfo compares against, so a new archive is stamped
		/// 1.0.0.3. Adding a field to the write order needs this build number raised and a matching
		/// read guarded by a new version check, or older archives will be misread.
		/// </summary>
		const byte c_buildVersion = 3;

		// Custom data exposed via the property grid.
		// NOTE : ALL elements of this object must be serializable. IF you declare ANY custom internal data
		// outside of the core data types provided, you must define a serialization method to serial and deserialize
		// the required data. To do so, please ensure that the class is serializable and complies with the
		// Serializable standards, and simply assign the class the [Serializable] attribute. Please refer to MSDN
		// for a more thorough discussion of custom class serialization.
		int number_of_crushers = 1;
		bool use_simulation_for_design = true;
		double design_factor = 1.15;
		double availability = 90;
		double run_time_hrs = 18;
		double simulation_dry_feed_rate = 0;
		double design_capacity_mtph;
		string feed_material_type = "";
		double feed_size_F100_mm = 200;
		double feed_size_F80_mm = 100.518;
		double feed_fines_percent = 0;
		double feed_moisture = 8;
		double feed_clay_percent;
		double feed_specific_gravity = 1.95;
		double feed_bulk_density_tpm3 = 2.34;
		double feed_crusher_bond = 10;
		double feed_abraision_index = 0.15;
		double feed_ucs = 0;
		double crusher_eccentric_speed = 99;
		double crusher_eccentric_speed_percent = -1;
		double crusher_feed_factor = 100;
		string crusher_application = "SECONDARY";
		string selected_crusher_model = "RAPTOR 250";
		string crusher_feeding_method = "CHOKED";
		double selected_closed_side_setting_mm = 6;
		string liner_material = "SDM (STANDARD DUTY)";
		string liner_selection = "FINE CHAMBER";
		string crusher_chamber = "STANDARD HEAD";
		/// <summary>
		/// Starts as a new Distribution rather than null. If its PsdXClasses is zero or less when
		/// XmlProcessUnit runs, that method overwrites it with a default curve.
		/// </summary>
		Distribution gradation_data = new Distribution();

		/// <summary>
		/// The fields from here through feed_psd_data form the block that is written after
		/// gradation_data. That block is read only from archives later than 1.0.0.1. When an older
		/// archive is loaded, these fields keep the initial values set here.
		/// </summary>
		double crusher_design_speed_rpm = 300;
		double crusher_avg_power_kW = 200;					// Average crusher power kW.
		double crusher_peak_power_kW = 300;					// Peak crusher power kW.
		double crusher_rated_power_kW = 250;				// Rated crusher power kW.
		Distribution feed_psd_data = new Distribution();		// Feed distribution data.
		/// <summary>
		/// These three fields are read only from archives later than 1.0.0.2. An older file
		/// therefore leaves them at 3, 45 and 200.
		/// </summary>
		double reduction_ratio = 3;
		double product_p80_mm = 45;
		double max_capacity = 200;



		/// <summary>
		/// Unit constructor.
		/// </summary>
		public JALTELINCrusherBase()
		{
		}

		/// <summary>
		/// Constructor for deserialization.
		/// </summary>
		/// <param name="archive">The Archive.</param>
		protected JALTELINCrusherBase(StructuredDeserializationArchive archive) : base( archive )
		{
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive">The SerializationInfo archive to write the data to.</param>
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// The base class data goes first because DeserializeObjectInfo also reads the base
			// part before anything else. The version header and this class's fields follow it.
			base.SerializeObjectInfo (archive);
			
			// The version goes ahead of the fields so that the reader knows which optional blocks
			// come after it.
			archive.WriteVersion( c_linesVersion, c_arcsVersion, c_displayGroupsVersion, c_buildVersion );

			// The order of these writes is the archive format. Each Write must match a read of the
			// same type at the same position in DeserializeObjectInfo; one mismatch shifts every
			// later value onto the wrong field.
			archive.Write( number_of_crushers );
			archive.Write( use_simulation_for_design );
			archive.Write( design_factor );
			archive.Write( availability );
			archive.Write( run_time_hrs );
			archive.Write( simulation_dry_feed_rate );
			archive.Write( design_capacity_mtph );
			archive.Write( feed_material_type );
			archive.Write( feed_size_F100_mm );
			archive.Write( feed_size_F80_mm );
			archive.Write( feed_fines_percent );
			archive.Write( feed_moisture );
			archive.Write( feed_clay_percent );
			archive.Write( feed_specific_gravity );
			archive.Write( feed_bulk_density_tpm3 );
			archive.Write( feed_crusher_bond );
			archive.Write( feed_abraision_index );
			archive.Write( feed_ucs );
			archive.Write( crusher_eccentric_speed );
			archive.Write( crusher_eccentric_speed_percent );
			archive.Write( crusher_feed_factor );
			archive.Write( crusher_application );
			archive.Write( selected_crusher_model );
			archive.Write( crusher_feeding_method );
			archive.Write( selected_closed_side_setting_mm );
			// liner_selection is written before liner_material, the reverse of their declaration
			// order. The reads use the same reversed order, and the two must stay in step.
			archive.Write( liner_selection );
			archive.Write( liner_material );
			archive.Write( crusher_chamber );
			// This writes the Distribution as a whole object. The reader takes it back with
			// ReadObject and a cast, so the object must be readable back as a Distribution.
			archive.WriteObject( gradation_data );

			// This block and the next are always written. Only the reading side checks the version
			// before reading them.
			archive.Write( crusher_design_speed_rpm );
			archive.Write( crusher_avg_power_kW );
			archive.Write( crusher_peak_power_kW );
			archive.Write( crusher_rated_power_kW );
			archive.WriteObject( feed_psd_data );

			archive.Write( reduction_ratio );
			archive.Write( product_p80_mm );
			archive.Write( max_capacity );
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive">The SerializationInfo archive to read the data from.</param>
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// The base data is read first, which mirrors the write order.
			base.DeserializeObjectInfo (archive);
			// The returned stored version, not the current constants, decides which of the guarded
			// blocks below are present in the archive.
			int serializedVersion = archive.ReadVersion( c_linesVersion, c_arcsVersion, c_displayGroupsVersion, c_buildVersion );

			// The reads start with the fields that every archive version contains. Each is read
			// with the same type and in the same position it was written.
			number_of_crushers = archive.ReadInt32( );
			use_simulation_for_design = archive.ReadBoolean( );
			design_factor = archive.ReadDouble( );
			availability = archive.ReadDouble( );
			run_time_hrs = archive.ReadDouble( );
			simulation_dry_feed_rate = archive.ReadDouble( );
			design_capacity_mtph = archive.ReadDouble( );
			feed_material_type = archive.ReadString( );
			feed_size_F100_mm = archive.ReadDouble( );
			feed_size_F80_mm = archive.ReadDouble( );
			feed_fines_percent = archive.ReadDouble( );
			feed_moisture = archive.ReadDouble( );
			feed_clay_percent = archive.ReadDouble( );
			feed_specific_gravity = archive.ReadDouble( );
			feed_bulk_density_tpm3 = archive.ReadDouble( );
			feed_crusher_bond = archive.ReadDouble( );
			feed_abraision_index = archive.ReadDouble( );
			feed_ucs = archive.ReadDouble( );
			crusher_eccentric_speed = archive.ReadDouble( );
			crusher_eccentric_speed_percent = archive.ReadDouble( );
			crusher_feed_factor = archive.ReadDouble( );
			crusher_application = archive.ReadString( );
			selected_crusher_model = archive.ReadString( );
			crusher_feeding_method = archive.ReadString( );
			selected_closed_side_setting_mm = archive.ReadDouble( );
			liner_selection = archive.ReadString( );
			liner_material = archive.ReadString( );
			crusher_chamber = archive.ReadString( );
			// The as-cast yields null instead of throwing when the object read is not a
			// Distribution. CloneInternals calls Clone on this field and XmlProcessUnit reads
			// PsdXClasses from it, so it must end up non-null.
			gradation_data = archive.ReadObject() as Distribution;

			if(serializedVersion > DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				crusher_design_speed_rpm = archive.ReadDouble( );
				crusher_avg_power_kW = archive.ReadDouble( );
				crusher_peak_power_kW = archive.ReadDouble( );
				crusher_rated_power_kW = archive.ReadDouble( );
				feed_psd_data = archive.ReadObject() as Distribution;
			}

			if(serializedVersion > DottedVersion.BuildVersion(1, 0, 0, 2))
			{
				reduction_ratio = archive.ReadDouble( );
				product_p80_mm = archive.ReadDouble( );
				max_capacity = archive.ReadDouble( );
			}
		}

		/// <summary>
		/// Copy internal function.
		/// </summary>
		/// <param name="shallowCopy">The shallow copy.</param>
		/// <param name="resetNontransferableData">The reset nontransferable data.</param>
		protected override void CloneInternals( BaseObject shallowCopy, bool resetNontransferableData )
		{
			// Call the base class function
			base.CloneInternals( shallowCopy, resetNontransferableData );

			// The fields are copied only when the target is this type or a subclass. Any other
			// target receives only the base class copy. Both Distribution fields are cloned, so
			// the copy and the source do not share the same gradation and feed PSD objects.
			if( shallowCopy is JALTELINCrusherBase )
			{
				(shallowCopy as JALTELINCrusherBase).number_of_crushers = number_of_crushers;
				(shallowCopy as JALTELINCrusherBase).use_simulation_for_design = use_simulation_for_design;
				(shallowCopy as JALTELINCrusherBase).design_factor = design_factor;
				(shallowCopy as JALTELINCrusherBase).availability = availability;
				(shallowCopy as JALTELINCrusherBase).run_time_hrs = run_time_hrs;
				(shallowCopy as JALTELINCrusherBase).simulation_dry_feed_rate = simulation_dry_feed_rate;
				(shallowCopy as JALTELINCrusherBase).design_capacity_mtph = design_capacity_mtph;
				(shallowCopy as JALTELINCrusherBase).feed_material_type = feed_material_type;
				(shallowCopy as JALTELINCrusherBase).feed_size_F100_mm = feed_size_F100_mm;
				(shallowCopy as JALTELINCrusherBase).feed_size_F80_mm = feed_size_F80_mm;
				(shallowCopy as JALTELINCrusherBase).feed_fines_percent = feed_fines_percent;
				(shallowCopy as JALTELINCrusherBase).feed_moisture = feed_moisture;
				(shallowCopy as JALTELINCrusherBase).feed_clay_percent = feed_clay_percent;
				(shallowCopy as JALTELINCrusherBase).feed_specific_gravity = feed_specific_gravity;
				(shallowCopy as JALTELINCrusherBase).feed_bulk_density_tpm3 = feed_bulk_density_tpm3;
				(shallowCopy as JALTELINCrusherBase).feed_crusher_bond = feed_crusher_bond;
				(shallowCopy as JALTELINCrusherBase).feed_abraision_index = feed_abraision_index;
				(shallowCopy as JALTELINCrusherBase).feed_ucs = feed_ucs;
				(shallowCopy as JALTELINCrusherBase).crusher_eccentric_speed = crusher_eccentric_speed;
				(shallowCopy as JALTELINCrusherBase).crusher_eccentric_speed_percent = crusher_eccentric_speed_percent;
				(shallowCopy as JALTELINCrusherBase).crusher_feed_factor = crusher_feed_factor;
				(shallowCopy as JALTELINCrusherBase).crusher_application = crusher_application;
				(shallowCopy as JALTELINCrusherBase).selected_crusher_model = selected_crusher_model;
				(shallowCopy as JALTELINCrusherBase).crusher_feeding_method = crusher_feeding_method;
				(shallowCopy as JALTELINCrusherBase).selected_closed_side_setting_mm = selected_closed_side_setting_mm;
				(shallowCopy as JALTELINCrusherBase).liner_selection = liner_selection;
				(shallowCopy as JALTELINCrusherBase).liner_material = liner_material;
				(shallowCopy as JALTELINCrusherBase).crusher_chamber = crusher_chamber;
				(shallowCopy as JALTELINCrusherBase).gradation_data = gradation_data.Clone() as Distribution;
				(shallowCopy as JALTELINCrusherBase).crusher_design_speed_rpm = crusher_design_speed_rpm;
				(shallowCopy as JALTELINCrusherBase).crusher_avg_power_kW = crusher_avg_power_kW;
				(shallowCopy as JALTELINCrusherBase).crusher_peak_power_kW = crusher_peak_power_kW;
				(shallowCopy as JALTELINCrusherBase).crusher_rated_power_kW = crusher_rated_power_kW;
				(shallowCopy as JALTELINCrusherBase).feed_psd_data = feed_psd_data.Clone() as Distribution;
				(shallowCopy as JALTELINCrusherBase).reduction_ratio = reduction_ratio;
				(shallowCopy as JALTELINCrusherBase).product_p80_mm = product_p80_mm;
				(shallowCopy as JALTELINCrusherBase).max_capacity = max_capacity;
			}
		}


		#region Custom Properties

		/// <summary>
		/// Every property below follows one pattern. When the value is unchanged the setter does
		/// nothing; otherwise it raises the changing event, stores the value, then raises the
		/// changed event. No range checks are made, so zero or negative values are stored as given.
		/// Strings compare by value. A double NaN never equals itself, so assigning NaN raises both
		/// events every time.
		/// </summary>
		[ Category( "Crusher Parameters" ), Description( "Number of crushers (only used for t/d and t/a calculations)." ) ]
        public virtual int NumberOfCrushers
		{
			get { return number_of_crushers; }
			set 
			{
				if( number_of_crushers != value )
				{
					RaisePropertyChangingEvent( "NumberOfCrushers" );
					number_of_crushers = value;
					RaisePropertyChangedEvent( "NumberOfCrushers" );
				}
			}
		}
		[ Category( "Crusher Parameters" ), Description( "Use simulation data for the sizing calculations." ) ]
        public virtual bool UseSimulationForDesign
		{
			get { return use_simulation_for_design; }
			set 
			{
				if( use_simulation_for_design != value )
				{
					RaisePropertyChangingEvent( "UseSimulationForDesign" );
					use_simulation_for_design = value;
					RaisePropertyChangedEvent( "UseSimulationForDesign" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Design factor for sizing calculations." ) ]
        public virtual double DesignFactor
		{
			get { return design_factor; }
			set 
			{
				if( design_factor != value )
				{
					RaisePropertyChangingEvent( "DesignFactor" );
					design_factor = value;
					RaisePropertyChangedEvent( "DesignFactor" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher availability." ) ]
        public virtual double CrusherAvailability
		{
			get { return availability; }
			set 
			{
				if( availability != value )
				{
					RaisePropertyChangingEvent( "CrusherAvailability" );
					availability = value;
					RaisePropertyChangedEvent( "CrusherAvailability" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher run time." ) ]
        public virtual double CrusherRunTime
		{
			get { return run_time_hrs; }
			set 
			{
				if( run_time_hrs != value )
				{
					RaisePropertyChangingEvent( "CrusherRunTime" );
					run_time_hrs = value;
					RaisePropertyChangedEvent( "CrusherRunTime" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher eccentric speed." ) ]
        public virtual double CrusherEccentricSpeed
		{
			get { return crusher_eccentric_speed; }
			set 
			{
				if( crusher_eccentric_speed != value )
				{
					RaisePropertyChangingEvent( "FeedAbraisionIndex" );
					crusher_eccentric_speed = value;
					RaisePropertyChangedEvent( "FeedAbraisionIndex" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher eccentric speed percent." ) ]
        public virtual double CrusherEccentricSpeedPercent
		{
			get { return crusher_eccentric_speed_percent; }
			set 
			{
				if( crusher_eccentric_speed_percent != value )
				{
					RaisePropertyChangingEvent( "CrusherEccentricSpeedPercent" );
					crusher_eccentric_speed_percent = value;
					RaisePropertyChangedEvent( "CrusherEccentricSpeedPercent" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher design speed RPM." ) ]
        public virtual double CrusherDesignSpeedRPM
		{
			get { return crusher_design_speed_rpm; }
			set 
			{
				if( crusher_design_speed_rpm != value )
				{
					RaisePropertyChangingEvent( "CrusherDesignSpeedRPM" );
					crusher_design_speed_rpm = value;
					RaisePropertyChangedEvent( "CrusherDesignSpeedRPM" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher feed factor." ) ]
        public virtual double CrusherFeedFactor
		{
			get { return crusher_feed_factor; }
			set 
			{
				if( crusher_feed_factor != value )
				{
					RaisePropertyChangingEvent( "CrusherFeedFactor" );
					crusher_feed_factor = value;
					RaisePropertyChangedEvent( "CrusherFeedFactor" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher application (secondary, tertiary or pebble)." ) ]
        public virtual string CrusherApplication
		{
			get { return crusher_application; }
			set 
			{
				if( crusher_application != value )
				{
					RaisePropertyChangingEvent( "CrusherApplication" );
					crusher_application = value;
					RaisePropertyChangedEvent( "FeedCrusherApplicationAbraisionIndex" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher Raptor model selected." ) ]
        public virtual string CrusherRaptorModel
		{
			get { return selected_crusher_model; }
			set 
			{
				if( selected_crusher_model != value )
				{
					RaisePropertyChangingEvent( "CrusherRaptorModel" );
					selected_crusher_model = value;
					RaisePropertyChangedEvent( "CrusherRaptorModel" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher feeding method (Chocked, intermittent)." ) ]
        public virtual string CrusherFeedingMethod
		{
			get { return crusher_feeding_method; }
			set 
			{
				if( crusher_feeding_method != value )
				{
					RaisePropertyChangingEvent( "CrusherFeedingMethod" );
					crusher_feeding_method = value;
					RaisePropertyChangedEvent( "CrusherFeedingMethod" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher closed side setting." ) ]
        public virtual double CrusherClosedSideSetting
		{
			get { return selected_closed_side_setting_mm; }
			set 
			{
				if( selected_closed_side_setting_mm != value )
				{
					RaisePropertyChangingEvent( "CrusherClosedSideSetting" );
					selected_closed_side_setting_mm = value;
					RaisePropertyChangedEvent( "CrusherClosedSideSetting" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher selection." ) ]
        public virtual string LinerSelection
		{
			get { return liner_selection; }
			set 
			{
				if( liner_selection != value )
				{
					RaisePropertyChangingEvent( "LinerSelection" );
					liner_selection = value;
					RaisePropertyChangedEvent( "LinerSelection" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher material." ) ]
        public virtual string LinerMaterial
		{
			get { return liner_material; }
			set 
			{
				if( liner_material != value )
				{
					RaisePropertyChangingEvent( "LinerMaterial" );
					liner_material = value;
					RaisePropertyChangedEvent( "LinerMaterial" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher chamber (standard- or short-head)." ) ]
        public virtual string CrusherChamber
		{
			get { return crusher_chamber; }
			set 
			{
				if( crusher_chamber != value )
				{
					RaisePropertyChangingEvent( "CrusherChamber" );
					crusher_chamber = value;
					RaisePropertyChangedEvent( "CrusherChamber" );
				}
			}
		}

		/// <summary>
		/// The getter hands out the live Distribution, so edits made through it change this element
		/// without raising any property event. A null assigned here is stored as it is, which later
		/// makes CloneInternals and XmlProcessUnit fail when they dereference the field.
		/// </summary>
		[ Category( "Crusher Parameters" ), Description( "Gradation data - product size distribution." ) ]
        public virtual Distribution GradationData
		{
			get
			{
				return gradation_data;
			}
			set
			{
				if( gradation_data != value )
				{
					RaisePropertyChangingEvent( "GradationData" );
					gradation_data = value;
					RaisePropertyChangedEvent( "GradationData" );
				}
			}
		}

		/// <summary>
		/// The same rules as GradationData apply here. CloneInternals calls Clone on this object
		/// too, so it must be non-null whenever a copy is made.
		/// </summary>
		[ Category( "Crusher Parameters" ), Description( "Feed size distribution." ) ]
        public virtual Distribution FeedPSDData
		{
			get
			{
				return feed_psd_data;
			}
			set
			{
				if( feed_psd_data != value )
				{
					RaisePropertyChangingEvent( "FeedPSDData" );
					feed_psd_data = value;
					RaisePropertyChangedEvent( "FeedPSDData" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Required average crusher power kW." ) ]
		public virtual double CrusherAveragePowerkW
		{
			get { return crusher_avg_power_kW; }
			set 
			{
				if( crusher_avg_power_kW != value )
				{
					RaisePropertyChangingEvent( "CrusherAveragePowerkW" );
					crusher_avg_power_kW = value;
					RaisePropertyChangedEvent( "CrusherAveragePowerkW" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Required peak crusher power kW." ) ]
		public virtual double CrusherPeakPowerkW
		{
			get { return crusher_peak_power_kW; }
			set 
			{
				if( crusher_peak_power_kW != value )
				{
					RaisePropertyChangingEvent( "CrusherPeakPowerkW" );
					crusher_peak_power_kW = value;
					RaisePropertyChangedEvent( "CrusherPeakPowerkW" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher rated power kW." ) ]
        public virtual double CrusherRatedPowerkW
		{
			get { return crusher_rated_power_kW; }
			set 
			{
				if( crusher_rated_power_kW != value )
				{
					RaisePropertyChangingEvent( "CrusherRatedPowerkW" );
					crusher_rated_power_kW = value;
					RaisePropertyChangedEvent( "CrusherRatedPowerkW" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher maximum capacity." ) ]
        public virtual double MaxCapacity
		{
			get { return max_capacity; }
			set 
			{
				if( max_capacity != value )
				{
					RaisePropertyChangingEvent( "CrusherRatedPowerkW" );
					max_capacity = value;
					RaisePropertyChangedEvent( "CrusherRatedPowerkW" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher reduction ratio." ) ]
        public virtual double ReductionRatio
		{
			get { return reduction_ratio; }
			set 
			{
				if( reduction_ratio != value )
				{
					RaisePropertyChangingEvent( "CrusherRatedPowerkW" );
					reduction_ratio = value;
					RaisePropertyChangedEvent( "CrusherRatedPowerkW" );
				}
			}
		}

		[ Category( "Crusher Parameters" ), Description( "Crusher product P80." ) ]
        public virtual double ProductP80
		{
			get { return product_p80_mm; }
			set 
			{
				if( product_p80_mm != value )
				{
					RaisePropertyChangingEvent( "CrusherRatedPowerkW" );
					product_p80_mm = value;
					RaisePropertyChangedEvent( "CrusherRatedPowerkW" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed rate from simulation." ) ]
        public virtual double SimulationFeedRate
		{
			get { return simulation_dry_feed_rate; }
			set 
			{
				if( simulation_dry_feed_rate != value )
				{
					RaisePropertyChangingEvent( "SimulationFeedRate" );
					simulation_dry_feed_rate = value;
					RaisePropertyChangedEvent( "SimulationFeedRate" );
				}
			}
		}

		/// <summary>
		/// The setter stores the value as given. It does not derive it from SimulationFeedRate,
		/// DesignFactor or the other feed inputs.
		/// </summary>
		[ Category( "Feed Parameters" ), Description( "Crusher feed rate used for sizing." ) ]
        public virtual double DesignCapacity
		{
			get { return design_capacity_mtph; }
			set 
			{
				if( design_capacity_mtph != value )
				{
					RaisePropertyChangingEvent( "DesignCapacity" );
					design_capacity_mtph = value;
					RaisePropertyChangedEvent( "DesignCapacity" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed material type." ) ]
        public virtual string FeedMaterialType
		{
			get { return feed_material_type; }
			set 
			{
				if( feed_material_type != value )
				{
					RaisePropertyChangingEvent( "FeedMaterialType" );
					feed_material_type = value;
					RaisePropertyChangedEvent( "DesignCFeedMaterialTypeapacity" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed F100." ) ]
        public virtual double FeedF100
		{
			get { return feed_size_F100_mm; }
			set 
			{
				if( feed_size_F100_mm != value )
				{
					RaisePropertyChangingEvent( "FeedF100" );
					feed_size_F100_mm = value;
					RaisePropertyChangedEvent( "FeedF100" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed F80." ) ]
        public virtual double FeedF80
		{
			get { return feed_size_F80_mm; }
			set 
			{
				if( feed_size_F80_mm != value )
				{
					RaisePropertyChangingEvent( "FeedF80" );
					feed_size_F80_mm = value;
					RaisePropertyChangedEvent( "FeedF80" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Percent of crusher feed below CSS." ) ]
        public virtual double FeedFinesPercent
		{
			get { return feed_fines_percent; }
			set 
			{
				if( feed_fines_percent != value )
				{
					RaisePropertyChangingEvent( "FeedFinesPercent" );
					feed_fines_percent = value;
					RaisePropertyChangedEvent( "FeedFinesPercent" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed moisture content." ) ]
        public virtual double FeedMoisture
		{
			get { return feed_moisture; }
			set 
			{
				if( feed_moisture != value )
				{
					RaisePropertyChangingEvent( "FeedMoisture" );
					feed_moisture = value;
					RaisePropertyChangedEvent( "FeedMoisture" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed Percent clay in feed." ) ]
        public virtual double FeedClayPercent
		{
			get { return feed_clay_percent; }
			set 
			{
				if( feed_clay_percent != value )
				{
					RaisePropertyChangingEvent( "FeedClayPercent" );
					feed_clay_percent = value;
					RaisePropertyChangedEvent( "FeedClayPercent" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed dry solids specific gravity." ) ]
        public virtual double FeedSpecificGravity
		{
			get { return feed_specific_gravity; }
			set 
			{
				if( feed_specific_gravity != value )
				{
					RaisePropertyChangingEvent( "FeedSpecificGravity" );
					feed_specific_gravity = value;
					RaisePropertyChangedEvent( "FeedSpecificGravity" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed solids bulk density." ) ]
        public virtual double FeedBulkDensity
		{
			get { return feed_bulk_density_tpm3; }
			set 
			{
				if( feed_bulk_density_tpm3 != value )
				{
					RaisePropertyChangingEvent( "FeedBulkDensity" );
					feed_bulk_density_tpm3 = value;
					RaisePropertyChangedEvent( "FeedBulkDensity" );
				}
			}
		}		

		[ Category( "Feed Parameters" ), Description( "Crusher feed crusher work index." ) ]
        public virtual double FeedCrusherWorkIndex
		{
			get { return feed_crusher_bond; }
			set 
			{
				if( feed_crusher_bond != value )
				{
					RaisePropertyChangingEvent( "FeedCrusherWorkIndex" );
					feed_crusher_bond = value;
					RaisePropertyChangedEvent( "FeedCrusherWorkIndex" );
				}
			}
		}

		[ Category( "Feed Parameters" ), Description( "Crusher feed abraision index." ) ]
        public virtual double FeedAbraisionIndex
		{
			get { return feed_abraision_index; }
			set 
			{
				if( feed_abraision_index != value )
				{
					RaisePropertyChangingEvent( "FeedAbraisionIndex" );
					feed_abraision_index = value;
					RaisePropertyChangedEvent( "FeedAbraisionIndex" );
				}
			}
		}
		
		[ Category( "Feed Parameters" ), Description( "Crusher feed UCS." ) ]
        public virtual double FeedUCStrength
		{
			get { return feed_ucs; }
			set 
			{
				if( feed_ucs != value )
				{
					RaisePropertyChangingEvent( "FeedUCStrength" );
					feed_ucs = value;
					RaisePropertyChangedEvent( "FeedUCStrength" );
				}
			}
		}

		#endregion		


		// Property overrides.
		#region Overrides
		/// <summary>
		/// Gets the Element's Description.
		/// </summary>
		/// <value>The Element's Description.</value>
		[ Browsable( false ) ]
		public override string Description
		{
			// This is constant text, the same for every instance and for any subclass that does
			// not override it.
			get { return "CrusherBase"; }
		}

		#endregion

		#region Method Overrides

		/// <summary>
		/// The function is called when this object has been added to the Diagram.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			// Call the base class function
			base.OnAddToDiagram(document);
		}

		// Drawing function.
		/// <summary>
		/// Draws the default shape for this JALTELINProcessBase.
		/// </summary>
		/// <param name="engine">The render engine.</param>
		protected override void DrawShape(IRenderEngine engine)
		{
			// Always call the base class function
			base.DrawShape(engine);
		}

		/// <summary>
		/// Processes the xml.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="doc">The doc.</param>
		public override void XmlProcessUnit( XmlNode node, XmlDocument doc )
		{
			// The base XML is written first, so the GradationData element lands after whatever the
			// base adds to node.
			base.XmlProcessUnit( node, doc );
			// Add size distribution
			CycadXml cyxml = new CycadXml();
			// The element is created from node's owner document so that it can be appended to
			// node. It is attached only at the end, after both of its child values are built.
			XmlNode xnode = node.OwnerDocument.CreateElement("GradationData");
			// Both lists begin with a leading point, class 0 at fraction 0.0. The data follows it
			// in both branches.
			string Classes = "";
			string Size = "";
			// A count above zero means stored data is exported as it is. Otherwise the else branch
			// installs and exports a default curve.
			if(this.gradation_data.PsdXClasses > 0)
			{
				Classes = "0";
				Size = "0.0";
				double y;
				double lastSize = 0;
				// Only the first and last stored sizes decide the direction. Equal ends count as
				// not ascending; with a single class this changes nothing, since index 0 is used
				// either way.
				bool ascending = Convert.ToDouble( this.gradation_data.PsdXSizes[0] ) < Convert.ToDouble( this.gradation_data.PsdXSizes[this.gradation_data.PsdXClasses - 1] );
				// Take stored sizes 10, 5 and 2 with values 100, 60 and 20. The first is not below
				// the last, so jr runs 2, 1, 0. Classes becomes "0,2,5,10" and Size becomes
				// "0.0,0.2,0.6,1", and lastSize ends at 10.
				for(int j = 0 ; j < this.gradation_data.PsdXClasses ; j++ )
				{
					// When the stored sizes descend, the index walks from the last stored class to
					// the first, for example from index 2, then 1, then 0 when there are three
					// classes. Stored ascending sizes are written in stored order.
					int jr = ascending ? j : this.gradation_data.PsdXClasses - j - 1;
					// InvariantCulture keeps a dot as the decimal separator on every machine, so a
					// comma inside a number cannot be confused with the list separator.
					Classes = Classes + "," + Convert.ToString( this.gradation_data.PsdXSizes[jr], CultureInfo.InvariantCulture );
					// lastSize starts at 0 and rises to the largest size written. The loop below
					// compares against it.
					lastSize = Math.Max( lastSize, Convert.ToDouble( this.gradation_data.PsdXSizes[jr] ) );
					// The (double) cast is an unboxing cast, so each PsdXValues entry must be a
					// boxed double, or it throws InvalidCastException. The stored percentage is
					// divided by 100 to give a fraction, so 60 is written as 0.6.
					y = ((double)this.gradation_data.PsdXValues[jr] / 100);
					Size = Size + "," + y.ToString( CultureInfo.InvariantCulture );
				}
				// Those of these nineteen sizes, 152.4 up to 508 mm, that lie above the real data
				// are appended after it. Each one is written at fraction 1.0, so the curve ends
				// fully passing at 508 mm whatever the stored top size is.
				double[] largeSizes = { 152.4, 165.1, 177.8, 190.5, 203.2, 215.9, 228.6, 241.3, 254.0, 266.7, 279.4, 304.8, 330.2, 355.6, 381.0, 406.4, 431.8, 457.2, 508 };
				for(int j = 0 ; j < largeSizes.Length ; j++ )
				{
					// A size equal to the stored top is skipped as well. For example, data ending
					// at 152.4 gets entries from 165.1 onward.
					if( largeSizes[j] <= lastSize )
						continue;
					Classes = Classes + "," + largeSizes[j].ToString( CultureInfo.InvariantCulture );
					// This is the literal text 1.0. Data fractions come from double.ToString, so a
					// stored 100 percent appears as 1 instead.
					Size += ",1.0";
				}
			}
			else
			{
				// This branch changes the element's own data, not only the XML. After it runs,
				// GradationData holds the default curve, and that curve is saved by
				// SerializeObjectInfo and copied to any clone made afterwards. The count of 39
				// must equal the length of both lists below.
				this.gradation_data.PsdXClasses = 39;
				// Sizes here and percentages on the next line pair by index. The first default
				// class is 2.00 at 38 percent passing, and every class from 12.7 up is at 100.
				this.gradation_data.PsdXSizes = new System.Collections.ArrayList {2.00, 3.00, 6.35, 9.525, 12.7, 15.875, 19.05, 22.225, 25.4, 31.75, 38.1, 44.45, 50.8, 63.5, 76.2, 88.9, 101.6, 114.3, 127.0, 139.7, 152.4, 165.1, 177.8, 190.5, 203.2, 215.9, 228.6, 241.3, 254.0, 266.7, 279.4, 304.8, 330.2, 355.6, 381.00, 406.4, 431.8, 457.20, 508.00};
				this.gradation_data.PsdXValues = new System.Collections.ArrayList {38.0, 52.0, 84.0, 99.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0, 100.0};
				// The unit is set with the default lists, so the replaced distribution is complete
				// and consistent with the sizes written.
				this.gradation_data.PsdUnitXClass = "mm";
				Classes = "0";
				Size = "0.0";
				// No sizes are appended after this loop because the default list already runs up
				// to 508. Classes becomes "0,2,3,6.35,…" and Size becomes
				// "0.0,0.38,0.52,0.84,0.99,1,…".
				for(int j = 0 ; j < this.gradation_data.PsdXClasses ; j++ )
				{
					Classes = Classes + "," + Convert.ToString( this.gradation_data.PsdXSizes[j], CultureInfo.InvariantCulture );
					double y = ((double)this.gradation_data.PsdXValues[j] / 100);
					Size = Size + "," + y.ToString( CultureInfo.InvariantCulture );
				}
			}
			// At this point Classes and Size hold the same count of entries: the leading point
			// plus one per class written. Their entries therefore pair by position.
			cyxml.AppendXmlNode( xnode, "Classes", Classes );
			cyxml.AppendXmlNode( xnode, "Size",	Size );

			// The element is appended only after both child values are in place. Each call adds a
			// new GradationData element to node.
			node.AppendChild( xnode );
		}

		#endregion

	}
}
