/*
 * Holds the description of a crusher's feed material: its name, size points, fines, moisture,
 * clay, density, work indexes, abrasion, UCS, simulated dry feed rate and a solids content object.
 * Values move in three ways: by element name to and from an XML node, in a fixed order to and from
 * a versioned structured archive, and through virtual properties whose setters raise a changing
 * event and then a changed event. The Deserializing flag silences those events while it is true.
 * Clone gives a copy that has its own solids content object.
 */
using System;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;
using DorvoTec;
using ValleDex;

namespace ZenleTor
{
	/// <summary>
	/// Crusher feed parameters as a virtual class.
	/// </summary>
	public class JALTELINCrusherFeedParameters :
		IInlineSerialization,
		ICloneable // need to clone these 
	{
		#region Member Data

		/// <summary>
		/// Each field starts at the value shown, and neither constructor changes it. So an instance
		/// built for deserialization keeps these values for any field that an older archive does
		/// not contain.
		/// </summary>
		private string feed_material_type = "";
		private double feed_size_F100_mm = 200;
		private double feed_size_F80_mm = 100.518;
		private double feed_size_F50_mm = 50;
		private double feed_fines_percent = 0;
		private double feed_moisture = 8;
		private double feed_clay_percent = 0;
		private double feed_specific_gravity = 2.7;
		private double feed_bulk_density_tpm3 = 2.34;
		private double feed_bond_crusher = 10;
		private double feed_bond_ball = 10;
		private double feed_bond_rod = 10;
		private double feed_abrasion_index = 0.15;
		private double feed_ucs = 0;
		private double simulation_dry_feed_rate = 0;
		/// <summary>
		/// The only reference-type field that is not a string. Clone gives it a fresh instance. The
		/// property setter compares it by reference, not by contents.
		/// </summary>
		private ValueAndPercentage feedSolidsContent = new ValueAndPercentage();

		#endregion

		#region Serialization

		/// <summary>
		/// Write parameter values to an XML node.
		/// </summary>
		public void XmlWriteParameters(
			XmlNode node)
		{
			// Write process data from member variables.
			CycadXml brinorio_xml = new CycadXml();
			// Each value becomes a child element under its own name. double.ToString() uses the
			// current culture's number format, so the text depends on the thread's culture.
			brinorio_xml.AppendXmlNode(node, "MaterialType", feed_material_type.ToString());
			brinorio_xml.AppendXmlNode(node, "F100", feed_size_F100_mm.ToString());
			brinorio_xml.AppendXmlNode(node, "F80", feed_size_F80_mm.ToString());
			brinorio_xml.AppendXmlNode(node, "F50", feed_size_F50_mm.ToString());
			brinorio_xml.AppendXmlNode(node, "FinesPercent", feed_fines_percent.ToString());
			brinorio_xml.AppendXmlNode(node, "Moisture", feed_moisture.ToString());
			brinorio_xml.AppendXmlNode(node, "ClayPercent", feed_clay_percent.ToString());
			brinorio_xml.AppendXmlNode(node, "SpecificGravity", feed_specific_gravity.ToString());
			brinorio_xml.AppendXmlNode(node, "BulkDensity", feed_bulk_density_tpm3.ToString());
			brinorio_xml.AppendXmlNode(node, "BondCrusher", feed_bond_crusher.ToString());
			brinorio_xml.AppendXmlNode(node, "BondBall", feed_bond_ball.ToString());
			brinorio_xml.AppendXmlNode(node, "BondRod", feed_bond_rod.ToString());
			brinorio_xml.AppendXmlNode(node, "Abrasion", feed_abrasion_index.ToString());
			brinorio_xml.AppendXmlNode(node, "UCS", feed_ucs.ToString());
			brinorio_xml.AppendXmlNode(node, "DryFeedRate", simulation_dry_feed_rate.ToString());
			// Only the Percentage member of the solids content goes into the XML. Nothing else in
			// the ValueAndPercentage is carried through this path.
			brinorio_xml.AppendXmlNode(node, "SolidsContent", feedSolidsContent.Percentage.ToString());
		}//XmlWriteParameters

		/// <summary>
		/// Read parameter values from an XML node.
		/// </summary>
		public void XmlReadParameters(
			XmlNode node)
		{
			// Set process data to member variables.
			CycadXml brinorio_xml = new CycadXml();
			// Elements are looked up by name, so their order in the node does not matter. Element
			// names must stay the same as the ones XmlWriteParameters writes. These assignments
			// set the fields directly, so no property events fire here.
			feed_material_type = brinorio_xml.ReadXmlNode(node, "MaterialType");
			feed_size_F100_mm = brinorio_xml.ReadXmlNodeDouble(node, "F100");
			feed_size_F80_mm = brinorio_xml.ReadXmlNodeDouble(node, "F80");
			feed_size_F50_mm = brinorio_xml.ReadXmlNodeDouble(node, "F50");
			feed_fines_percent = brinorio_xml.ReadXmlNodeDouble(node, "FinesPercent");
			feed_moisture = brinorio_xml.ReadXmlNodeDouble(node, "Moisture");
			feed_clay_percent = brinorio_xml.ReadXmlNodeDouble(node, "ClayPercent");
			feed_specific_gravity = brinorio_xml.ReadXmlNodeDouble(node, "SpecificGravity");
			feed_bulk_density_tpm3 = brinorio_xml.ReadXmlNodeDouble(node, "BulkDensity");
			feed_bond_crusher = brinorio_xml.ReadXmlNodeDouble(node, "BondCrusher");
			feed_bond_ball = brinorio_xml.ReadXmlNodeDouble(node, "BondBall");
			feed_bond_rod = brinorio_xml.ReadXmlNodeDouble(node, "BondRod");
			feed_abrasion_index = brinorio_xml.ReadXmlNodeDouble(node, "Abrasion");
			feed_ucs = brinorio_xml.ReadXmlNodeDouble(node, "UCS");
			simulation_dry_feed_rate = brinorio_xml.ReadXmlNodeDouble(node, "DryFeedRate");
			// The text is assigned to Percentage of the instance already held. The object is not
			// replaced, so anything sharing this instance sees the change.
			feedSolidsContent.Percentage = brinorio_xml.ReadXmlNode(node, "SolidsContent");
		}//XmlReadParameters

		#endregion

		#region Construction

		/// <summary>Default constructor.</summary>
		public JALTELINCrusherFeedParameters()
		{
		}

		/// <summary>Overloaded constructor.</summary>
		protected JALTELINCrusherFeedParameters(
			StructuredDeserializationArchive archive)
		{
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Serialize an instance.
		/// </summary>
		public void Serialize(
			StructuredSerializationArchive archive)
		{
			// The minor number must match the last argument of ReadVersion in Deserialize. Raise
			// both together whenever a value is appended.
			byte minor = 4;

			// The write order below is the archive format. Deserialize reads the values back
			// positionally in the same order. F50 is not part of this stream, so after an archive
			// round trip it keeps its initial or existing value.
			archive.WriteVersion(2, 0, 0, minor);
			archive.Write(feed_material_type);
			archive.Write(feed_size_F100_mm);
			archive.Write(feed_size_F80_mm);
			archive.Write(feed_fines_percent);
			archive.Write(feed_moisture);
			archive.Write(feed_clay_percent);
			archive.Write(feed_specific_gravity);
			archive.Write(feed_bulk_density_tpm3);
			archive.Write(feed_bond_crusher);
			archive.Write(feed_abrasion_index);
			archive.Write(feed_ucs);
			archive.Write(simulation_dry_feed_rate);
			archive.WriteObject(feedSolidsContent);
			archive.Write(feed_bond_ball);
			archive.Write(feed_bond_rod);
		}//Serialize

		/// <summary>
		/// Deserialize this instance.
		/// </summary>
		public void Deserialize(
			StructuredDeserializationArchive archive)
		{
			// The returned version is compared below to decide which later fields exist in the
			// stream. The fields read before the checks are present in every version this method
			// accepts.
			int version = archive.ReadVersion(2, 0, 0, 4);
			feed_material_type = archive.ReadString();
			feed_size_F100_mm = archive.ReadDouble();
			feed_size_F80_mm = archive.ReadDouble();
			feed_fines_percent = archive.ReadDouble();
			feed_moisture = archive.ReadDouble();
			feed_clay_percent = archive.ReadDouble();
			feed_specific_gravity = archive.ReadDouble();
			feed_bulk_density_tpm3 = archive.ReadDouble();
			feed_bond_crusher = archive.ReadDouble();
			feed_abrasion_index = archive.ReadDouble();
			feed_ucs = archive.ReadDouble();
			simulation_dry_feed_rate = archive.ReadDouble();
			if (version > DottedVersion.BuildVersion(2, 0, 0, 2))
			{
				// Added in version 2.0.0.3.
				feedSolidsContent = archive.ReadObject() as ValueAndPercentage;
			}
			if (version > DottedVersion.BuildVersion(2, 0, 0, 3))
			{
				feed_bond_ball = archive.ReadDouble();
				feed_bond_rod = archive.ReadDouble();
			}
		}//Deserialize

		/// <summary>
		/// Set from outside this class. While it is true, property setters still store values but
		/// raise no events. It has no effect on Serialize or Deserialize, which touch the fields
		/// directly.
		/// </summary>
		private bool deserializing;
		public bool Deserializing
		{
			set { deserializing = value; }
			get { return deserializing; }
		}
		#endregion

		#region ICloneable Members

		/// <summary>
		/// MemberwiseClone already copies every field, including the bond indexes, F50 and the
		/// Deserializing flag. It also copies the event delegates, so handlers subscribed on the
		/// original also receive events from the copy.
		/// </summary>
		public object Clone()
		{
			// Memberwise copy.
			JALTELINCrusherFeedParameters copy_object = MemberwiseClone() as JALTELINCrusherFeedParameters;
			// Deep copy.
			copy_object.feed_material_type = feed_material_type;
			// These reassign value types and an immutable string to the values they already hold
			// after MemberwiseClone. They do not change the result.
			copy_object.feed_size_F100_mm = feed_size_F100_mm;
			copy_object.feed_size_F80_mm = feed_size_F80_mm;
			copy_object.feed_fines_percent = feed_fines_percent;
			copy_object.feed_moisture = feed_moisture;
			copy_object.feed_clay_percent = feed_clay_percent;
			copy_object.feed_specific_gravity = feed_specific_gravity;
			copy_object.feed_bulk_density_tpm3 = feed_bulk_density_tpm3;
			copy_object.feed_bond_crusher = feed_bond_crusher;
			copy_object.feed_abrasion_index = feed_abrasion_index;
			copy_object.feed_ucs = feed_ucs;
			copy_object.simulation_dry_feed_rate = simulation_dry_feed_rate;
			// Only this line separates the copy from the original. Without it, both objects would
			// share one ValueAndPercentage, and changing its Percentage through either object
			// would change both.
			copy_object.feedSolidsContent = feedSolidsContent.Clone() as ValueAndPercentage;
			return (copy_object);
		}//Clone

		#endregion

		#region Properties

		/// <summary>
		/// Crusher feed material type.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Crusher feed material type.")]
		virtual public string FeedMaterialType
		{
			get { return (feed_material_type); }
			set
			{
				// An equal value raises no events. String comparison is ordinal by value. For
				// doubles, assigning NaN always counts as a change, because NaN != NaN.
				if (feed_material_type != value)
				{
					RaisePropertyChangingEvent("FeedMaterialType");
					feed_material_type = value;
					RaisePropertyChangedEvent("FeedMaterialType");
				}
			}
		}

		/// <summary>
		/// Feed F100.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed F100.")]
		virtual public double FeedF100
		{
			// Like every double setter below, this raises events only when the new value differs
			// by !=. Changing comes before the field is assigned, and changed comes after.
			get { return (feed_size_F100_mm); }
			set
			{
				if (feed_size_F100_mm != value)
				{
					RaisePropertyChangingEvent("FeedF100");
					feed_size_F100_mm = value;
					RaisePropertyChangedEvent("FeedF100");
				}
			}
		}

		/// <summary>
		/// Feed F80.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed F80.")]
		virtual public double FeedF80
		{
			get { return (feed_size_F80_mm); }
			set
			{
				if (feed_size_F80_mm != value)
				{
					RaisePropertyChangingEvent("FeedF80");
					feed_size_F80_mm = value;
					RaisePropertyChangedEvent("FeedF80");
				}
			}
		}

		/// <summary>
		/// Feed F50.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed F50.")]
		virtual public double FeedF50
		{
			get { return (feed_size_F50_mm); }
			set
			{
				if (feed_size_F50_mm != value)
				{
					RaisePropertyChangingEvent("FeedF50");
					feed_size_F50_mm = value;
					RaisePropertyChangedEvent("FeedF50");
				}
			}
		}

		/// <summary>
		/// Percent of feed below closed side setting.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Percent of feed below closed side setting.")]
		virtual public double FeedFinesPercent
		{
			get { return (feed_fines_percent); }
			set
			{
				if (feed_fines_percent != value)
				{
					RaisePropertyChangingEvent("FeedFinesPercent");
					feed_fines_percent = value;
					RaisePropertyChangedEvent("FeedFinesPercent");
				}
			}
		}

		/// <summary>
		/// Feed moisture content.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed moisture content.")]
		virtual public double FeedMoisture
		{
			get { return (feed_moisture); }
			set
			{
				if (feed_moisture != value)
				{
					RaisePropertyChangingEvent("FeedMoisture");
					feed_moisture = value;
					RaisePropertyChangedEvent("FeedMoisture");
				}
			}
		}

		/// <summary>
		/// Feed solids content.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed moisture content.")]
		virtual public ValueAndPercentage FeedSolidsContent
		{
			get { return (feedSolidsContent); }
			set
			{
				// Reference comparison: assigning the same instance raises nothing. A different
				// instance with equal contents still raises both events, and null is accepted.
				if ((object)feedSolidsContent != (object)value)
				{
					RaisePropertyChangingEvent("FeedSolidsContent");
					feedSolidsContent = value;
					RaisePropertyChangedEvent("FeedSolidsContent");
				}
			}
		}

		/// <summary>
		/// Percent clay in feed.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Crusher feed Percent clay in feed.")]
		virtual public double FeedClayPercent
		{
			get { return (feed_clay_percent); }
			set
			{
				if (feed_clay_percent != value)
				{
					RaisePropertyChangingEvent("FeedClayPercent");
					feed_clay_percent = value;
					RaisePropertyChangedEvent("FeedClayPercent");
				}
			}
		}

		/// <summary>
		/// Dry solids specific gravity.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Crusher feed dry solids specific gravity.")]
		virtual public double FeedSpecificGravity
		{
			get { return (feed_specific_gravity); }
			set
			{
				if (feed_specific_gravity != value)
				{
					RaisePropertyChangingEvent("FeedSpecificGravity");
					feed_specific_gravity = value;
					RaisePropertyChangedEvent("FeedSpecificGravity");
				}
			}
		}

		/// <summary>
		/// Solids bulk density.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Crusher feed solids bulk density.")]
		virtual public double FeedBulkDensity
		{
			get { return (feed_bulk_density_tpm3); }
			set
			{
				if (feed_bulk_density_tpm3 != value)
				{
					RaisePropertyChangingEvent("FeedBulkDensity");
					feed_bulk_density_tpm3 = value;
					RaisePropertyChangedEvent("FeedBulkDensity");
				}
			}
		}

		/// <summary>
		/// Feed work index.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed work index.")]
		virtual public double FeedWorkIndexCrusher
		{
			get { return(feed_bond_crusher); }
			set
			{
				if (feed_bond_crusher != value)
				{
					// The event carries the name "FeedWorkIndex", not the property's own name.
					// Handlers that filter by property name must use this string.
					RaisePropertyChangingEvent("FeedWorkIndex");
					feed_bond_crusher = value;
					RaisePropertyChangedEvent("FeedWorkIndex");
				}
			}
		}

		/// <summary>
		/// Feed work index.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed work index.")]
		virtual public double FeedWorkIndexBondBall
		{
			get { return (feed_bond_ball); }
			set
			{
				if (feed_bond_ball != value)
				{
					RaisePropertyChangingEvent("FeedWorkIndexBondBall");
					// The name passed here matches the property name, as in all the other setters
					// except FeedWorkIndexCrusher.
					feed_bond_ball = value;
					RaisePropertyChangedEvent("FeedWorkIndexBondBall");
				}
			}
		}
		/// <summary>
		/// Feed work index.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Feed work index.")]
		virtual public double FeedWorkIndexBondRod
		{
			get { return (feed_bond_rod); }
			set
			{
				if (feed_bond_rod != value)
				{
					RaisePropertyChangingEvent("FeedWorkIndexBondRod");
					feed_bond_rod = value;
					RaisePropertyChangedEvent("FeedWorkIndexBondRod");
				}
			}
		}


		/// <summary>
		/// Abrasion Index.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Crusher feed abraision index.")]
		virtual public double FeedAbrasionIndex
		{
			get { return (feed_abrasion_index); }
			set
			{
				if (feed_abrasion_index != value)
				{
					RaisePropertyChangingEvent("FeedAbrasionIndex");
					feed_abrasion_index = value;
					RaisePropertyChangedEvent("FeedAbrasionIndex");
				}
			}
		}

		/// <summary>
		/// Feed UC Strength.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Crusher feed UCS.")]
		virtual public double FeedUCStrength
		{
			get { return (feed_ucs); }
			set
			{
				if (feed_ucs != value)
				{
					RaisePropertyChangingEvent("FeedUCStrength");
					feed_ucs = value;
					RaisePropertyChangedEvent("FeedUCStrength");
				}
			}
		}

		/// <summary>
		/// Simulation feed rate.
		/// </summary>
		[CategoryAttribute("Feed Parameters")]
		[DescriptionAttribute("Crusher feed rate from simulation.")]
		virtual public double SimulationFeedRate
		{
			get { return (simulation_dry_feed_rate); }
			set
			{
				if (simulation_dry_feed_rate != value)
				{
					RaisePropertyChangingEvent("SimulationFeedRate");
					simulation_dry_feed_rate = value;
					RaisePropertyChangedEvent("SimulationFeedRate");
				}
			}
		}

		#endregion// Properties

		#region Events

		//
		// This section implements Virtually Inheritable version of PropertyChanged.
		//

		/// <summary>
		/// PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		[DescriptionAttribute("The PropertyChanged event, raised after any object property value has been changed.")]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		//
		// This section implements Virtually Inheritable version of PropertyChanging.
		//

		/// <summary>
		/// PropertyChanging event, raised when any object property value is about to be changed.
		/// </summary>
		[DescriptionAttribute("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanging;

		/// <summary>
		///  Raise a PropertyChanged event, if there is an event handler and the instance is not deserializing.
		/// </summary>
		private void RaisePropertyChangedEvent(string propertyName)
		{
			// Both conditions must hold. When no handler is attached, nothing is created and
			// nothing is called. Only the event arguments carry the property name.
			if (!Deserializing && PropertyChanged != null)
			{
				System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
				// Handlers run synchronously inside the setter after the field has been updated,
				// so they can read the new value through the getter.
				PropertyChanged(this, e);
			}
		}

		/// <summary>
		///  Raise a PropertyChanging event, if there is an event handler and the instance is not deserializing.
		/// </summary>
		private void RaisePropertyChangingEvent(string propertyName)
		{
			// PropertyChanging uses the PropertyChanged handler and argument types. Subscribers
			// receive a PropertyChangedEventArgs before the field is updated, so the getter still
			// returns the old value.
			if (!Deserializing && PropertyChanging != null)
			{
				System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
				PropertyChanging(this, e);
			}
		}

		#endregion

	}//JALTELINCrusherFeedParameters

}// namespace ZenleTor
