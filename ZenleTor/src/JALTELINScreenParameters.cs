/*
 * Holds the settings for a screen unit and its up to three decks, and moves them through three
 * channels: XML text (XmlWriteParameters and XmlReadParameters), a versioned structured archive
 * (Serialize and Deserialize) and Clone. Each writer has a reader that must visit the same fields
 * in the same order. The XML form carries feed moisture but not the screen model, while the
 * archive carries the model but not feed moisture. The deck count decides which deck elements the
 * XML pair writes and reads, but the archive and Clone always handle all three decks. The
 * properties wrap the fields, and each setter assigns only when the new value differs.
 */
using System;
using System.Xml;
using System.ComponentModel;
using IxdaLio.Serialization;
using DorvoTec;

namespace ZenleTor
{
	public class JALTELINScreenParameters: IInlineSerialization, ICloneable
	{
		/// <summary>
		/// Defaults of one screen, availability 100.0 and runtime 24.0 stay in place until a reader
		/// or setter replaces them.
		/// </summary>
		private int number_of_screens = 1;
		private double availability = 100.0;
		private double runtime = 24.0;
		private eScreenModel screenModel = eScreenModel.SVG;
		/// <summary>
		/// Decides how many deck elements the XML pair handles. With 1, only ScreenDeck1 is
		/// written; 2 adds ScreenDeck2; 3 or more adds ScreenDeck3. Zero or a negative count still
		/// writes ScreenDeck1.
		/// </summary>
		private int number_of_decks = 1;
		/// <summary>
		/// The unit-wrapped values are created here so that XmlReadParameters can assign into their
		/// members without a null check; Clone gives the copy its own instances.
		/// </summary>
		private MassFlowAndUnit design_feedrate = new MassFlowAndUnit();
		private DensityAndUnit design_bulk_density = new DensityAndUnit();
		private ValueAndPercentage design_feed_moisture = new ValueAndPercentage();
		private LengthAndUnit design_width = new LengthAndUnit();
		private DegreeAndUnit design_discharge_angle = new DegreeAndUnit();
		private SpeedAndUnit design_travel_speed = new SpeedAndUnit();
		private string design_material_shape = "CUBICAL";
		private MassFlowAndUnit nominal_feedrate = new MassFlowAndUnit();
		private bool design_wet_screening = false;
		private bool use_simulation_for_design = true;
		/// <summary>
		/// Feed descriptors default to empty strings and are stored as plain text in both formats.
		/// </summary>
		private string feed_material_type = "";
		private string feed_f100 = "";
		private string feed_f80 = "";

		/// <summary>
		/// Neither persistence method here writes these public fields, and Clone leaves them
		/// shared, because MemberwiseClone copies the references.
		/// </summary>
		public ProcessStream ps_input_stream;
		public Distribution feed_dist;
		/// <summary>
		/// A plain double, separate from design_feed_moisture. XML stores it under FeedMoisture,
		/// and Clone copies it.
		/// </summary>
		private double feed_moisture = 0.0;

		/// <summary>
		/// All three deck objects exist whatever number_of_decks says, so code that reaches an
		/// unused deck still finds an object.
		/// </summary>
		private JALTELINScreenDeck screenDeck1 = new JALTELINScreenDeck();
		private JALTELINScreenDeck screenDeck2 = new JALTELINScreenDeck();
		private JALTELINScreenDeck screenDeck3 = new JALTELINScreenDeck();

		public JALTELINScreenParameters( )
		{
		}

		/// <summary>
		/// Ignores the archive and leaves every field at its initializer; field values come from
		/// Deserialize.
		/// </summary>
		protected JALTELINScreenParameters( StructuredDeserializationArchive archive )
		{
		}

		public void XmlWriteParameters( XmlNode node )
		{
			// Values become text through ToString, so doubles follow the current culture's number
			// format and booleans become "True" or "False".
			CycadXml xml = new CycadXml();

			xml.AppendXmlNode( node, "NumberOf", this.number_of_screens.ToString() );
			xml.AppendXmlNode( node, "Availability", this.availability.ToString() );
			xml.AppendXmlNode( node, "RunTime", this.runtime.ToString() );
			xml.AppendXmlNode( node, "FeedRate", this.design_feedrate.MassFlow.ToString() );
			xml.AppendXmlNode( node, "BulkDensity", this.design_bulk_density.Density.ToString() );
			xml.AppendXmlNode( node, "Moisture", this.design_feed_moisture.Percentage.ToString() );
			xml.AppendXmlNode( node, "Width", this.design_width.Length.ToString() );
			xml.AppendXmlNode( node, "Angle", this.design_discharge_angle.Degree.ToString() );
			xml.AppendXmlNode( node, "Speed", this.design_travel_speed.Speed.ToString() );
			xml.AppendXmlNode( node, "MaterialShape", this.design_material_shape.ToString() );
			xml.AppendXmlNode( node, "Wet", this.design_wet_screening.ToString() );
			xml.AppendXmlNode( node, "NominalFeedRate", this.nominal_feedrate.MassFlow.ToString() );
			xml.AppendXmlNode( node, "UseSim", this.use_simulation_for_design.ToString() );
			xml.AppendXmlNode( node, "FeedMoisture", this.feed_moisture.ToString() );
			xml.AppendXmlNode( node, "FeedMaterialType", this.feed_material_type.ToString() );
			xml.AppendXmlNode( node, "F100", this.feed_f100.ToString() );
			xml.AppendXmlNode( node, "F80", this.feed_f80.ToString() );
			xml.AppendXmlNode( node, "NumberDecks", this.number_of_decks.ToString() );

			// Each deck is written into its own element, created from the node's owner document
			// and appended after the scalar values. With number_of_decks = 2, the node ends with
			// ScreenDeck1 and then ScreenDeck2.
			XmlElement element;
			element = node.OwnerDocument.CreateElement( "ScreenDeck1" );
			this.ScreenDeck1.XmlWriteParameters( element );
			node.AppendChild( element );

			if( this.number_of_decks > 1 )
			{
				element = node.OwnerDocument.CreateElement( "ScreenDeck2" );
				this.ScreenDeck2.XmlWriteParameters( element );
				node.AppendChild( element );
			}

			if( this.number_of_decks > 2 )
			{
				element = node.OwnerDocument.CreateElement( "ScreenDeck3" );
				this.ScreenDeck3.XmlWriteParameters( element );
				node.AppendChild( element );
			}
		}

		public void XmlReadParameters( XmlNode node )
		{
			CycadXml xml = new CycadXml();

			// Reads the same tags that XmlWriteParameters writes. NumberDecks must be read before
			// the deck children, because it decides which of them are looked up.
			this.number_of_screens = xml.ReadXmlNodeInt( node, "NumberOf" );
			this.availability = xml.ReadXmlNodeDouble( node, "Availability" );
			this.runtime = xml.ReadXmlNodeDouble( node, "RunTime" );
			// Assigns into the existing wrapper objects instead of replacing them, so an object
			// obtained earlier through DesignFeedrate and similar properties sees the new values.
			this.design_feedrate.MassFlow = xml.ReadXmlNode( node, "FeedRate" );
			this.design_bulk_density.Density = xml.ReadXmlNode( node, "BulkDensity" );
			this.design_feed_moisture.Percentage = xml.ReadXmlNode( node, "Moisture" );
			this.design_width.Length = xml.ReadXmlNode( node, "Width" );
			this.design_discharge_angle.Degree = xml.ReadXmlNode( node, "Angle" );
			this.design_travel_speed.Speed = xml.ReadXmlNode( node, "Speed" );
			this.design_material_shape = xml.ReadXmlNode( node, "MaterialShape" );
			this.design_wet_screening = xml.ReadXmlNodeBool( node, "Wet" );
			this.nominal_feedrate.MassFlow = xml.ReadXmlNode( node, "NominalFeedRate" );
			this.use_simulation_for_design = xml.ReadXmlNodeBool( node, "UseSim" );
			this.feed_moisture = xml.ReadXmlNodeDouble( node, "FeedMoisture" );
			this.feed_material_type = xml.ReadXmlNode( node, "FeedMaterialType" );
			this.feed_f100 = xml.ReadXmlNode( node, "F100" );
			this.feed_f80 = xml.ReadXmlNode( node, "F80" );
			this.number_of_decks  = xml.ReadXmlNodeInt( node, "NumberDecks" );

			// SelectSingleNode with a bare name finds a direct child element. If the element is
			// absent, it returns null, and that null is passed to the deck reader.
			XmlNode child = node.SelectSingleNode( "ScreenDeck1" );
			this.ScreenDeck1.XmlReadParameters( child );
			if( this.number_of_decks > 1 )
			{
				child = node.SelectSingleNode( "ScreenDeck2" );
				this.ScreenDeck2.XmlReadParameters( child );
			}

			if( this.number_of_decks > 2 )
			{
				child = node.SelectSingleNode( "ScreenDeck3" );
				this.ScreenDeck3.XmlReadParameters( child );
			}
		}

		public void Serialize( StructuredSerializationArchive archive )
		{
			// The version numbers written here are the ones Deserialize reads back, so a change to
			// the field list has to change both methods together.
			archive.WriteVersion( 2, 0, 0, 1 );

			// The enum is stored as an int. Deserialize turns it back through short, so the order
			// of the values written here must match the order they are read there.
			archive.Write( ( int ) this.screenModel );
			archive.Write( this.number_of_screens );
			archive.Write( this.number_of_decks );
			archive.WriteObject( this.design_feedrate );
			archive.WriteObject( this.design_bulk_density );
			archive.WriteObject( this.design_feed_moisture );
			archive.WriteObject( this.design_width );
			archive.WriteObject( this.design_discharge_angle );
			archive.WriteObject( this.design_travel_speed );
			archive.Write( this.design_material_shape );
			archive.Write( this.design_wet_screening );
			archive.Write( this.use_simulation_for_design );
			// All three decks are written whatever number_of_decks holds, which keeps the archive
			// layout fixed.
			archive.WriteObject( this.screenDeck1 );
			archive.WriteObject( this.screenDeck2 );
			archive.WriteObject( this.screenDeck3 );
			archive.WriteObject( this.nominal_feedrate );
			archive.Write( this.feed_material_type );
			archive.Write( this.feed_f100 );
			archive.Write( this.feed_f80 );
			archive.Write( this.availability );
			archive.Write( this.runtime );
		}

		public void Deserialize( StructuredDeserializationArchive archive )
		{
			archive.ReadVersion( 2, 0, 0, 1 );

			this.screenModel = ( eScreenModel ) ( short ) archive.ReadInt32();
			this.number_of_screens = archive.ReadInt32();
			this.number_of_decks = archive.ReadInt32();
			// The as casts yield null instead of throwing when the archive holds an object of
			// another type. The field then becomes null, and Clone or the XML methods would later
			// throw on it.
			this.design_feedrate = archive.ReadObject() as MassFlowAndUnit;
			this.design_bulk_density = archive.ReadObject() as DensityAndUnit;
			this.design_feed_moisture = archive.ReadObject() as ValueAndPercentage;
			this.design_width = archive.ReadObject() as LengthAndUnit;
			this.design_discharge_angle = archive.ReadObject() as DegreeAndUnit;
			this.design_travel_speed = archive.ReadObject() as SpeedAndUnit;
			this.design_material_shape = archive.ReadString();
			this.design_wet_screening = archive.ReadBoolean();
			this.use_simulation_for_design = archive.ReadBoolean();
			this.screenDeck1 = archive.ReadObject() as JALTELINScreenDeck;
			this.screenDeck2 = archive.ReadObject() as JALTELINScreenDeck;
			this.screenDeck3 = archive.ReadObject() as JALTELINScreenDeck;
			this.nominal_feedrate = archive.ReadObject() as MassFlowAndUnit;
			this.feed_material_type = archive.ReadString();
			this.feed_f100 = archive.ReadString();
			this.feed_f80 = archive.ReadString();
			this.availability = archive.ReadDouble();
			this.runtime = archive.ReadDouble();
		}

		/// <summary>
		/// Only stored and returned here; no method in this class reads it.
		/// </summary>
		private bool deserializing = false;
		public bool Deserializing
		{
			get
			{
				return deserializing;
			}
			set
			{
				this.deserializing = value;
			}
		}

		public object Clone()
		{
			// MemberwiseClone first copies every field shallowly, including ps_input_stream,
			// feed_dist, number_of_screens, availability, runtime and the deserializing flag. The
			// lines below replace the wrapper objects and the three decks with their own clones,
			// so the copy does not share them with the original. The assignments of value-typed
			// and string fields repeat what MemberwiseClone already copied.
			JALTELINScreenParameters it = this.MemberwiseClone() as JALTELINScreenParameters;

			it.screenModel = this.screenModel;
			it.number_of_decks = this.number_of_decks;
			it.design_feedrate = this.design_feedrate.Clone() as MassFlowAndUnit;
			it.design_bulk_density = this.design_bulk_density.Clone() as DensityAndUnit;
			it.design_feed_moisture = this.design_feed_moisture.Clone() as ValueAndPercentage;
			it.design_width = this.design_width.Clone() as LengthAndUnit;
			it.design_discharge_angle = this.design_discharge_angle.Clone() as DegreeAndUnit;
			it.design_travel_speed = this.design_travel_speed.Clone() as SpeedAndUnit;
			it.design_material_shape = this.design_material_shape;
			it.design_wet_screening = this.design_wet_screening;
			it.nominal_feedrate = this.nominal_feedrate.Clone() as MassFlowAndUnit;
			it.use_simulation_for_design = this.use_simulation_for_design;
			it.feed_moisture = this.feed_moisture;
			it.feed_material_type = this.feed_material_type;
			it.feed_f100 = this.feed_f100;
			it.feed_f80 = this.feed_f80;
			it.screenDeck1 = this.screenDeck1.Clone() as JALTELINScreenDeck;
			it.screenDeck2 = this.screenDeck2.Clone() as JALTELINScreenDeck;
			it.screenDeck3 = this.screenDeck3.Clone() as JALTELINScreenDeck;

			return it;
		}

		#region public properties

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Choose the model type for the calculation of the screen." )
		]
		public virtual eScreenModel Model
		{
			get
			{
				return screenModel;
			}
			set
			{
				// Each setter compares before assigning. For reference-typed properties, != means
				// reference equality unless the type overloads it, so an equal but distinct object
				// is still swapped in.
				if( this.screenModel != value )
				{
					this.screenModel = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Number of screen units." )
		]
		public virtual int NumberOfScreens
		{
			get
			{
				return this.number_of_screens;
			}

			set
			{
				if( this.number_of_screens != value )
				{
					this.number_of_screens = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Number of decks." )
		]
		public virtual int NumberOfDecks
		{
			get
			{
				return this.number_of_decks;
			}

			set
			{
				if( this.number_of_decks != value )
				{
					this.number_of_decks = value;
				}
			}
		}

		/// <summary>
		/// Maps to the Availability tag in XML and is written last but one in the archive. It
		/// carries no category or description attribute.
		/// </summary>
		public virtual double ScreenAvailability
		{

			get
			{
				return this.availability;
			}

			set
			{
				if( this.availability != value )
				{
					this.availability = value;
				}
			}
		}

		/// <summary>
		/// Maps to the RunTime tag and is the final value in the archive.
		/// </summary>
		public virtual double ScreenRunTime
		{

			get
			{
				return this.runtime;
			}

			set
			{
				if( this.runtime != value )
				{
					this.runtime = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Use simulation results for design and sizing." )
		]
		public virtual bool UseSimulationForDesign
		{

			get
			{
				return this.use_simulation_for_design;
			}

			set
			{
				if( this.use_simulation_for_design != value )
				{
					this.use_simulation_for_design = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design feed rate to screen for capacity calculation." )
		]
		public virtual MassFlowAndUnit DesignFeedrate
		{

			get
			{
				return this.design_feedrate;
			}

			set
			{
				// Replaces the held object outright. Later reads, writes and clones use the new
				// object, and the old one no longer changes with this instance.
				if( this.design_feedrate != value )
				{
					this.design_feedrate = value;
				}
			}
		}

		/// <summary>
		/// Stored under NominalFeedRate in XML and after the three decks in the archive; Clone
		/// gives the copy its own instance.
		/// </summary>
		public virtual MassFlowAndUnit NominalFeedrate
		{

			get
			{
				return this.nominal_feedrate;
			}

			set
			{
				if( this.nominal_feedrate != value )
				{
					this.nominal_feedrate = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design bulk density for capacity calculation." )
		]
		public virtual DensityAndUnit DesignBulkDensity
		{

			get
			{
				return this.design_bulk_density;
			}

			set
			{
				if( this.design_bulk_density != value )
				{
					this.design_bulk_density = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design feed moisture for capacity calculation." )
		]
		public virtual ValueAndPercentage DesignFeedMoisture
		{

			get
			{
				return this.design_feed_moisture;
			}

			set
			{
				if( this.design_feed_moisture != value )
				{
					this.design_feed_moisture = value;
				}
			}
		}
		
		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design screen width for capacity calculation." )
		]
		public virtual LengthAndUnit DesignWidth
		{

			get
			{
				return this.design_width;
			}

			set
			{
				if( this.design_width != value )
				{
					this.design_width = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design discharge angle for capacity calculation." )
		]
		public virtual DegreeAndUnit DesignDischargeAngle
		{

			get
			{
				return this.design_discharge_angle;
			}

			set
			{
				if( this.design_discharge_angle != value )
				{
					this.design_discharge_angle = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design travel speed for capacity calculation." )
		]
		public virtual SpeedAndUnit DesignTravelSpeed
		{

			get
			{
				return this.design_travel_speed;
			}

			set
			{
				if( this.design_travel_speed != value )
				{
					this.design_travel_speed = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design material shape for capacity calculation." )
		]
		public virtual string DesignMaterialShape
		{

			get
			{
				return this.design_material_shape;
			}

			set
			{
				// String comparison here is by value, so setting an equal string leaves the field
				// untouched.
				if( this.design_material_shape != value )
				{
					this.design_material_shape = value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" )
		]
		public virtual string FeedMaterialType
		{

			get
			{
				return this.feed_material_type;
			}

			set
			{
				if( this.feed_material_type != value )
				{
					this.feed_material_type = value;
				}
			}
		}
		/// <summary>
		/// The F100 and F80 strings are stored and copied verbatim; no parsing or validation
		/// happens in this class.
		/// </summary>
		public virtual string FeedF100
		{

			get
			{
				return this.feed_f100;
			}

			set
			{
				if( this.feed_f100!= value )
				{
					this.feed_f100= value;
				}
			}
		}
		public virtual string FeedF80
		{

			get
			{
				return this.feed_f80;
			}

			set
			{
				if( this.feed_f80!= value )
				{
					this.feed_f80= value;
				}
			}
		}

		[ 
		CategoryAttribute( "Screen Parameters" ),
		DescriptionAttribute( "Design wet screening for capacity calculation." )
		]
		public virtual bool DesignWetScreening
		{

			get
			{
				return this.design_wet_screening;
			}

			set
			{
				// Written to XML as "True" or "False" under the Wet tag and read back with
				// ReadXmlNodeBool.
				if( this.design_wet_screening != value )
				{
					this.design_wet_screening = value;
				}
			}
		}
		#endregion

		#region Information about screen decks

		[ 
		CategoryAttribute( "Deck Parameters" ),
		DescriptionAttribute( "Deck parameters." ),
		CycadElementAttribute()
		]
		public virtual JALTELINScreenDeck ScreenDeck1
		{
			get
			{
				return this.screenDeck1;
			}

			set
			{
				// Setting a deck to null makes Clone throw, since Clone calls Clone on all three
				// decks. XmlWriteParameters always writes ScreenDeck1, so it would throw too.
				if( this.screenDeck1 != value )
				{
					this.screenDeck1 = value;
				}
			}
		}

		/// <summary>
		/// Used by the XML pair only when number_of_decks is above 1, but always archived and
		/// cloned.
		/// </summary>
		public virtual JALTELINScreenDeck ScreenDeck2
		{
			get
			{
				return this.screenDeck2;
			}

			set
			{
				if( this.screenDeck2 != value )
				{
					this.screenDeck2 = value;
				}
			}
		}

		/// <summary>
		/// Used by the XML pair only when number_of_decks is above 2, but always archived and
		/// cloned, like ScreenDeck2.
		/// </summary>
		public virtual JALTELINScreenDeck ScreenDeck3
		{
			get
			{
				return this.screenDeck3;
			}

			set
			{
				if( this.screenDeck3 != value )
				{
					this.screenDeck3 = value;
				}
			}
		}

		#endregion
	}
}
