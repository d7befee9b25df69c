/*
 * Holds the parameter groups that describe a heap for a property grid: constitutive flow
 * relations, bulk properties, dimensions, gas flow parameters and liquid flow parameters. Each
 * group keeps its values in fields with defaults. It writes them to a versioned archive and reads
 * them back in the same field order. It also exports them as named parameter nodes under its own
 * XML element. HeapFlowParameters owns a HeapFlowConstitutiveRelations, writing it through the
 * archive and nesting its XML element inside its own list. Several getters parse the stored value
 * text and rewrite it in place to four decimals, so reading a property can change the object it
 * returns.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using FarPoint.Win.Spread;
using DorvoTec;
using IxdaLio.Serialization;
using System.Xml;

namespace MiviLio
{
	/// <summary>
	/// Carries the closed-form relation between head and water content: the relationship type, the
	/// saturated and residual water contents, alpha, the pore distribution exponent, the saturated
	/// conductivity, and two hidden values. Alpha and Ks are unit-carrying objects written with
	/// WriteObject; everything else is a plain double or an enum written as an int.
	/// </summary>
	[TypeConverter(typeof(HeapRelationshipsPropertiesConverter))]
	public class HeapFlowConstitutiveRelations : ICloneable, IxdaLio.Serialization.IInlineSerialization
	{
		public HeapFlowConstitutiveRelations()
		{
		}

		protected HeapFlowConstitutiveRelations( StructuredDeserializationArchive archive )
		{
		}

		public void Serialize( StructuredSerializationArchive archive )
		{
			// The serialization version.
			archive.WriteVersion(2,0,0,2);
			// The write order here is the read order in Deserialize: the enum as an int, then the
			// doubles and objects. Adding or moving a field on one side without the other shifts
			// every later value read.
			archive.Write( (int) constitutiveRelationship );	
			archive.Write(thetaS);
			archive.Write(thetaR);
			archive.WriteObject(alpha);
			archive.Write(poreDistribution);
			archive.WriteObject(Ks);
			archive.Write(neta);
			archive.Write(Ss);
 
		}

		public void Deserialize( StructuredDeserializationArchive archive )
		{
			archive.ReadVersion( 2,0,0,2);
			// The stored 32-bit value is narrowed to short before becoming the enum. Only values
			// within the short range come back unchanged.
			constitutiveRelationship = (eFlowConstitutiveRelationship)(short)archive.ReadInt32();
			thetaS = archive.ReadDouble();
			thetaR = archive.ReadDouble();
			// With "as", a stored object of any other type leaves alpha null instead of throwing.
			// The same holds for Ks below.
			alpha =  archive.ReadObject() as LengthReciprocalAndUnit;
			poreDistribution = archive.ReadDouble();
			Ks =  archive.ReadObject() as VelocityAndUnit;	
			neta = archive.ReadDouble();
			Ss = archive.ReadDouble();

		}

		private System.Guid objectId;

		private bool deserializing = false;
		[Browsable(false)]
		public bool Deserializing
		{
			get{ return deserializing; }
			set{ deserializing = value; }
		}

		/// <summary>
		/// These initializers are the values a new instance starts with, such as Van Genuchten with
		/// thetaS 0.25, thetaR 0.153, alpha 0.79 and n 10.4. Deserialize overwrites all eight from
		/// the archive.
		/// </summary>
		private eFlowConstitutiveRelationship constitutiveRelationship = eFlowConstitutiveRelationship.VanGenuchten;
		private double thetaS = 0.25;
		private double thetaR = 0.153;
		private LengthReciprocalAndUnit alpha = new LengthReciprocalAndUnit(0.79);
		private double poreDistribution = 10.4;
		private VelocityAndUnit Ks = new VelocityAndUnit(1.08);
		private double neta = 0.5;
		private double Ss = 1e-6;
			/// <summary>
			/// MemberwiseClone copies the doubles and the enum, but alpha and Ks stay shared
			/// references, so changing their contents through a clone also changes the original.
			/// </summary>
			public object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Hidden from the grid with Browsable(false), yet still serialized with the other fields.
		/// It is not written to the XML export.
		/// </summary>
		[Browsable(false)]
		public double Ssat
		{
			get{return Ss;}
			set
			{
				if(Ss != value)
				{
					Ss = value;
				}
			}
		}

		[ Browsable(false)]
		public double NEta
		{
			get{return neta;}
			set
			{
				if(neta != value)
				{
					neta = value;
				}
			}
		}

		[Description("The type of constitutive relationship.")]
		public eFlowConstitutiveRelationship ConstitutiveRelationship
		{
			get{return constitutiveRelationship;}
			set
			{
				if(constitutiveRelationship != value)
				{
					constitutiveRelationship = value;
				}
			}
		}

		[Description("The residual water content of the solids.")]
		public double ResidualWaterContent
		{
			get{return thetaR;}
			set
			{
				if(thetaR != value)
				{
					thetaR = value;
				}
			}
		}

		[Description("The saturated water content of the solids.")]
		public double SaturatedWaterContent
		{
			get{return thetaS;}
			set
			{
				if(thetaS != value)
				{
					thetaS = value;
				}
			}
		}

		[Description("The value alpha in the Van Genutchen equation: theta = [1+(alpha|head|)^n]^m .")]
		public LengthReciprocalAndUnit Alpha
		{
			get{ return alpha;}
			set
			{
				if(alpha != value)
				{
					alpha = value;
				}
			}
		}

		/// <summary>
		/// Per this description, m follows from n. With the default n of 10.4, m = 1 - 1/10.4 ≈
		/// 0.9038.
		/// </summary>
		[Description("The value n in the Van Genutchen equation: theta = [1+(alpha|head|)^n]^m . Note that m is 1-1/n.")]
		public double PoreDistribution
		{
			get{return poreDistribution;}
			set
			{
				if(poreDistribution != value)
				{
					poreDistribution = value;
				}
			}
		}

		[Description("The saturated conductivity in through the heap.")]
		public VelocityAndUnit SaturatedConductivity
		{
			get{return Ks;}
			set
			{
				if(Ks != value)
				{
					Ks = value;
				}
			}
		}

		/// <summary>
		/// Builds a ConstitutiveParameterList element from node's owner document and appends it to
		/// node; the doc argument is not read. The relationship is written by enum name, and each
		/// entry is given an empty unit. Ss and neta are left out of this list.
		/// </summary>
		public void XmlHeapConstitutiveRelations(XmlNode node, XmlDocument doc)
		{
			XmlElement ParameterCollection = node.OwnerDocument.CreateElement("ConstitutiveParameterList");

			CycadXml cycadXml = new CycadXml();

			cycadXml.AppendXmlParameterNode(ParameterCollection, "Relationship", this.constitutiveRelationship.ToString(), "");
			// double.ToString() here uses the current culture, so the decimal separator depends on
			// the machine's settings.
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Saturated Water Content", this.SaturatedWaterContent.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Residual Water Content", this.ResidualWaterContent.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Alpha", this.Alpha.LengthReciprocal.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Pore Distribution", this.PoreDistribution.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Saturated Conductivity", this.SaturatedConductivity.Velocity.ToString(), "");
		
			node.AppendChild(ParameterCollection);

		}
	}

	/// <summary>
	/// Gives the grid the fixed caption "Flow Properties" when the value is a
	/// HeapFlowConstitutiveRelations converted to string. Any other request goes to
	/// ExpandableObjectConverter, which lets the grid expand the object's properties.
	/// </summary>
	internal class HeapRelationshipsPropertiesConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
			object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is HeapFlowConstitutiveRelations)
			{
				return "Flow Properties";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Class <code>HeapBulkProperties</code>
	/// Gets and sets the Bulk properties object.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(HeapBulkPropertiesConverter))]
	public class HeapBulkProperties : ICloneable, IxdaLio.Serialization.IInlineSerialization
	{
		/// <summary>
		/// The density, diffusivity and rate fields are unit-carrying objects whose values are
		/// stored as text. Porosity, retardation and solution volume fraction are plain doubles.
		/// </summary>
		private DensityAndUnit averageHeapDensity = new DensityAndUnit();
		private double bacterialRetardation = 0.0;
		private double porosity = 0.5;
		public double solutionVolumeFraction = 0.1;
		private DiffusivityAndUnit verticalDiffusivity = new DiffusivityAndUnit();
		private DiffusivityAndUnit horizontalDiffusivity = new DiffusivityAndUnit();
		private IrrigationRateAndUnit irrigationRate = new IrrigationRateAndUnit();
		private IrrigationRateAndUnit aerationRate = new IrrigationRateAndUnit();

		// Control the number of decimal places to use.
		static int decimals = 4;
		/// <summary>
		/// decimals is a static field initialized before any instance exists, so this builds
		/// "{0:f4}". For example, 0.1 formats as "0.1000".
		/// </summary>
		string precision = "{0:f" + decimals + "}";
		
		/// <summary>This is the constructor</summary>
		public HeapBulkProperties()
		{

			// Only this public constructor assigns a fresh GUID; the archive constructor leaves
			// objectId empty.
			objectId = System.Guid.NewGuid();

		}

		protected HeapBulkProperties( StructuredDeserializationArchive archive )
		{
		}

		public void Serialize( StructuredSerializationArchive archive )
		{
			// The serialization version.
			archive.WriteVersion(2,0,0,1);
			archive.WriteObject(averageHeapDensity);
			archive.Write(bacterialRetardation);
			archive.Write(porosity);
			archive.Write(solutionVolumeFraction);
			archive.WriteObject(verticalDiffusivity);
			archive.WriteObject(horizontalDiffusivity);
			archive.WriteObject(irrigationRate);
			archive.WriteObject(aerationRate);
		}

		public void Deserialize( StructuredDeserializationArchive archive )
		{
			// ReadVersion returns the stored version as a number that can be compared with
			// DottedVersion.BuildVersion values.
			int version = archive.ReadVersion( 2,0,0,1);
			averageHeapDensity = archive.ReadObject() as DensityAndUnit;
			bacterialRetardation = archive.ReadDouble();
			porosity = archive.ReadDouble();
			solutionVolumeFraction = archive.ReadDouble();
			verticalDiffusivity = archive.ReadObject() as DiffusivityAndUnit;
			horizontalDiffusivity =  archive.ReadObject() as DiffusivityAndUnit;	
			if (version > DottedVersion.BuildVersion(2, 0, 0, 0))
			{
				irrigationRate = archive.ReadObject() as IrrigationRateAndUnit;
				aerationRate = archive.ReadObject() as IrrigationRateAndUnit;
			}
		}

		/// <summary>
		/// The GUID for this object.
		/// </summary>
		private System.Guid objectId;
		
		private bool deserializing = false;
		[Browsable(false)]
		public bool Deserializing
		{
			get{ return deserializing; }
			set{ deserializing = value; }
		}

		/// <summary>
		///  Allow us to do a shallow copy.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Exposes no setter; callers change the rate through the returned object. Each read parses
		/// the stored text with the invariant culture, allowing exponents and thousands separators.
		/// If that parse succeeds, the text is rewritten in fixed four-decimal form; if it fails,
		/// the text is left as it was.
		/// </summary>
		[ Category("Calculation"),
		Description("Rate of irrigation solution onto the heap."),
		CycadElement()]
		public IrrigationRateAndUnit IrrigationRate
		{
			get
			{
				double e = 0.0;
				// Parsing and formatting use the invariant culture, as the value text does.
				if( double.TryParse(irrigationRate.IrrigationRate, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out e) )
				{
					// For example, stored text "1,234.5" parses to 1234.5 and is replaced by
					// "1234.5000". Stored text "abc" fails TryParse and stays "abc".
					irrigationRate.IrrigationRate = string.Format(CultureInfo.InvariantCulture, precision, e);
				}
				return irrigationRate;

			}
		}

		[ Category("Calculation"),
		Description("Rate of gas flow into the heap."),
		CycadElement()]
		public IrrigationRateAndUnit AerationRate
		{
			get
			{
				double e = 0.0;
				// Uses the same parse-and-rewrite steps as IrrigationRate, applied to the aeration
				// object's rate text.
				if (double.TryParse(aerationRate.IrrigationRate, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out e))
				{
					aerationRate.IrrigationRate = string.Format(CultureInfo.InvariantCulture, precision, e);
				}
				return aerationRate;

			}
		}

		[ Category("Calculation"),
		Description("Average density of the heap."),
		CycadElement()]
		public DensityAndUnit AverageHeapDensity
		{
			get
			{
				double d = 0.0;
				// Rewrites the density text to four decimals on read, as the rate getters do.
				// Because Clone is shallow, a clone sharing this object sees the rewritten text
				// too.
				if( double.TryParse(averageHeapDensity.Density, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d) )
				{
					averageHeapDensity.Density = string.Format(CultureInfo.InvariantCulture, precision, d);
				}
				return averageHeapDensity;
			}
		}

		[ Category("Bulk Properties"),
		Description("Sets the factor by how much the bacterial motility is retarded. 0 = no retardation, 1 = fully retarded, "),
		CycadElement()]
		public double BacterialRetardation
		{
			get{return bacterialRetardation;}
			set
			{
				if(bacterialRetardation != value)
				{
					bacterialRetardation = value;
				}
			}
		}

		[ Category("Bulk Properties"),
		Description("Sets the bulk porosity of the heap."),
		CycadElement()]
		public double Porosity
		{
			get{return porosity;}
			set
			{
				if (porosity != value)
				{				
					porosity = value;
				}
			}
		}

		[ Category("Bulk Properties"),
		Description("Sets the bulk solution volume fraction in the heap."),
		CycadElement()]
		public string SolutionVolumeFraction
		{
			// Formats with the current culture, unlike the other getters, which use the invariant
			// culture. With decimals at 4, a fraction of 0.1 reads "0.1000" or "0,1000" depending
			// on locale. The value can only be changed through the public field.
			get{return string.Format(precision, solutionVolumeFraction);}
		}

		[ Category("Bulk Properties"),
		Description("The vertical diffusivity is a  proportionality factor for the mechanical disersion of the liquid phase in the vertical direction."),
		CycadElement()]
		public DiffusivityAndUnit VerticalDiffusivity
		{
			get{ return verticalDiffusivity; }
			set
			{
				if(verticalDiffusivity != value)
				{
					verticalDiffusivity = value;
				}
			}
		}

		[ Category("Bulk Properties"),
		Description("The horizontal diffusivity is a  proportionality factor for the mechanical disersion of the liquid phase in the horizontal direction."),
		CycadElement()]
		public DiffusivityAndUnit HorizontalDiffusivity
		{
			get{ return horizontalDiffusivity; }
			set
			{
				if(horizontalDiffusivity != value)
				{
					horizontalDiffusivity = value;
				}
			}
		}

		/// <summary>
		///  Write the heap bulk properties to the XML file.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="doc"></param>
		public void XmlheapBulkProperties(XmlNode node, XmlDocument doc)
		{

			XmlElement ParameterCollection = node.OwnerDocument.CreateElement("BulkParameterList");

			CycadXml cycadXml = new CycadXml();

			// Reads the fields directly rather than the getters, so the text is exported exactly
			// as stored. It is in four-decimal form only if a getter has already rewritten it.
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Average Heap Density", this.averageHeapDensity.Density, averageHeapDensity.Unit); 
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Bacterial Retardation", this.bacterialRetardation.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Porosity", this.porosity.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Solution Volume Fraction", this.solutionVolumeFraction.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Vertical Diffusivity", this.verticalDiffusivity.Diffusivity, verticalDiffusivity.Unit );
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Horzontal Diffusivity", this.horizontalDiffusivity.Diffusivity, horizontalDiffusivity.Unit);
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Irrigation Rate", this.irrigationRate.IrrigationRate, irrigationRate.Unit);
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Aeration Rate", this.aerationRate.IrrigationRate, aerationRate.Unit);


			node.AppendChild(ParameterCollection);
		}
	
	}


	/// <summary>
	/// Supplies the fixed caption "Bulk Properties" for a HeapBulkProperties shown as a string.
	/// Otherwise it falls back to the expandable converter.
	/// </summary>
	internal class HeapBulkPropertiesConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
			object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is HeapBulkProperties)
			{
				return "Bulk Properties";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}


	/// <summary>
	/// Class <code>HeapDimensions</code>
	/// Gets and sets the Heap dimension object.
	/// </summary>
	[Serializable()]
	[TypeConverter(typeof(HeapDimensionsConverter))]
	public class HeapDimensions : ICloneable, IxdaLio.Serialization.IInlineSerialization
	{
		/// <summary>
		/// Volume, area and the three lengths are unit-carrying objects holding their values as
		/// text. The grid counts default to 20 along X and 1 along Y and Z.
		/// </summary>
		private VolumeAndUnit volume = new VolumeAndUnit();
		private AreaAndUnit area = new AreaAndUnit();
		private LengthAndUnit height = new LengthAndUnit();
		private LengthAndUnit width = new LengthAndUnit();
		private LengthAndUnit length = new LengthAndUnit();
		private int gridPointsX = 20;
		private int gridPointsY = 1;
		private int gridPointsZ = 1;

		// Control the number of decimal places to use.
		static int decimals = 4;
		string precision = "{0:f" + decimals + "}";

		/// <summary>This is the constructor</summary>
		public HeapDimensions()
		{

			objectId = System.Guid.NewGuid();

		}

		protected HeapDimensions( StructuredDeserializationArchive archive )
		{
		}

		public void Serialize( StructuredSerializationArchive archive )
		{
			// The serialization version.
			archive.WriteVersion(2,0,0,0);
			archive.WriteObject(volume);
			archive.WriteObject(area);
			archive.WriteObject(height);
			archive.WriteObject(width);
			archive.WriteObject(length);
			archive.Write(gridPointsX);
			archive.Write(gridPointsY);
			archive.Write(gridPointsZ);
		}

		public void Deserialize( StructuredDeserializationArchive archive )
		{
			// There is no version branch here, so every archive must hold all eight fields.
			archive.ReadVersion(2,0,0,0);
			volume = archive.ReadObject() as VolumeAndUnit;
			area =  archive.ReadObject() as AreaAndUnit;	
			height =  archive.ReadObject() as LengthAndUnit;	
			width =  archive.ReadObject() as LengthAndUnit;	
			length =  archive.ReadObject() as LengthAndUnit;	
			gridPointsX = archive.ReadInt32();
			gridPointsY = archive.ReadInt32();
			gridPointsZ = archive.ReadInt32();
		}

		/// <summary>
		/// The GUID for this object.
		/// </summary>
		private System.Guid objectId;

		private bool deserializing = false;
		[Browsable(false)]
		public bool Deserializing
		{
			get{ return deserializing; }
			set{ deserializing = value; }
		}

		/// <summary>
		///  Allow us to do a shallow copy.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		[ Category("Calculation"),
		Description("Volume of the heap."),
		CycadElement()]
		public VolumeAndUnit Volume
		{
			get
			{
				double e = 0.0;
				// Rewrites the volume text to four decimals when it parses under the invariant
				// culture. Otherwise the text is left untouched.
				if( double.TryParse(volume.Volume, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out e) )
				{
					volume.Volume = string.Format(CultureInfo.InvariantCulture, precision, e);
				}
				return volume;

			}

		}
		
		[ Category("Calculation"),
		Description("Area of the heap under irrigation."),
		CycadElement()]
public AreaAndUnit Area
		{
			get
			{
				
				double w = 0.0;
				double l = 0.0;

				// Area is derived here, not stored independently. Both width and length must parse
				// for area to be recomputed; if either fails, the last stored area text is
				// returned.
				if(double.TryParse(width.Length, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out w) &&  double.TryParse(length.Length, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out l) )
				{

					// For example, width "10" and length "2.5" give 25.0, and area becomes
					// "25.0000". The width and length texts themselves are not rewritten here.
					double e = w * l;
					area.Area = string.Format(CultureInfo.InvariantCulture, precision, e);

				}

				return area;
			}
		}



		[ Category("Calculation"),
		Description("Height of the heap under irrigation."),
		CycadElement()]
		public LengthAndUnit HeapHeight
		{
			get
			{
				// Unlike width, the height text is returned without reformatting.
				return height;
			}
			set
			{
				if(height != value)
				{
					height = value;
				}
			}
		}		

		[ Category("Calculation"),
		Description("Width of the heap under irrigation."),
		CycadElement()]
		public LengthAndUnit HeapWidth
		{
			get
			{

				double e = 0.0;
				// Reading HeapWidth rewrites the width text to four decimals in place. Area later
				// parses that same text.
				if( double.TryParse(width.Length, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out e) )
				{
					width.Length = string.Format(CultureInfo.InvariantCulture, precision, e);
				}
				return width;
			}
		}		

		[ Category("Calculation"),
		Description("Length of the heap under irrigation."),
		CycadElement()]
		public LengthAndUnit HeapLength
		{
			get
			{
				return length;

			}
			set
			{
				if(length != value)
				{
					length = value;
				}
			}
		}		

		/// <summary>
		/// Only the X count is shown in the grid. The default of 20 sits against 1 for Y and Z.
		/// </summary>
		[ Category("Calculation"),
		Description("Sets the number of grid points in the X direction for the heap calcualtion."),
		CycadElement()]
		public int GridPointsX
		{
			get
			{
				return gridPointsX;
			}
			set
			{
				if(gridPointsX != value)
				{
					gridPointsX = value;
				}
			}
		}		
		
		/// <summary>
		/// Hidden from the grid. The Y and Z counts are still serialized and exported.
		/// </summary>
		[ Category("Calculation"),
		Description("Sets the number of grid points in the Y direction for the heap calcualtion."),
		Browsable(false)]
		public int GridPointsY
		{
			get
			{
				return gridPointsY;
			}
			set
			{
				if(gridPointsY != value)
				{
					gridPointsY = value;
				}
			}
		}		

		[ Category("Calculation"),
		Description("Sets the number of grid points in the Z direction for the heap calcualtion."),
		Browsable(false)]
		public int GridPointsZ
		{
			get
			{
				return gridPointsZ;
			}
			set
			{
				if(gridPointsZ != value)
				{
					gridPointsZ = value;
				}
			}
		}		

		public void XmlHeapDimensions(XmlNode node, XmlDocument doc)
		{

			XmlElement ParameterCollection = node.OwnerDocument.CreateElement("DimensionsParameterList");

			CycadXml cycadXml = new CycadXml();

			// Goes through the Volume getter, so the volume text is rewritten to four decimals
			// before export. Height, width and length below use the raw fields and are exported as
			// stored.
			cycadXml.AppendXmlParameterUtilNode(ParameterCollection, "Volume", this.Volume.Volume, Volume.Unit, Volume.VolumeLiquid);
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Height", this.height.Length, this.height.Unit);
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Width", this.width.Length, this.width.Unit);
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Length", this.length.Length, this.length.Unit);
			cycadXml.AppendXmlParameterNode(ParameterCollection, "X Grid Number", this.gridPointsX.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Y Grid Number", this.gridPointsY.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Z Grid Number", this.gridPointsZ.ToString(),"");

			node.AppendChild(ParameterCollection);
		}
	
	}


	/// <summary>
	/// Supplies the fixed caption "Heap Dimensions" for a HeapDimensions shown as a string.
	/// Otherwise it falls back to the expandable converter.
	/// </summary>
	internal class HeapDimensionsConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
			object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is HeapDimensions)
			{
				return "Heap Dimensions";
			}
			return base.ConvertTo(context, culture, value, destinationType);

		}

	}



	/// <summary>
	/// Class <code>HeapGasFlowParameters</code>
	/// Gets and sets the Heap Gas Flow Parameters.
	/// </summary>
	[TypeConverter(typeof(HeapGasFlowPropertiesConverter))]
	public class HeapGasFlowParameters : ICloneable, IxdaLio.Serialization.IInlineSerialization
	{
		/// <summary>
		/// Defaults to constant mass flow. The permeability is held as text, not as a number, and
		/// starts at "1.0e-11".
		/// </summary>
		eGasFlowMethod flowMethod = eGasFlowMethod.ConstantMassFlow;
		private string gasPermeability = "1.0e-11";


		/// <summary>This is the constructor</summary>
		public HeapGasFlowParameters()
		{
		}

		protected HeapGasFlowParameters( StructuredDeserializationArchive archive )
		{
		}

		public void Serialize( StructuredSerializationArchive archive )
		{
			// The serialization version.
			archive.WriteVersion(2,0,0,1);
			// The enum goes out as an int and the permeability as a string. Deserialize reads them
			// in that order at version 2.0.0.1.
			archive.Write( (int) flowMethod );	
			archive.Write( gasPermeability);
		}

		public void Deserialize( StructuredDeserializationArchive archive )
		{
			archive.ReadVersion( 2,0,0,1);
			// As in the other groups, the int is narrowed to short before the enum conversion.
			flowMethod = (eGasFlowMethod)(short)archive.ReadInt32();
			gasPermeability =  archive.ReadString();	
		}
		/// <summary>
		/// The GUID for this object.
		/// </summary>
		private System.Guid objectId;

		private bool deserializing = false;
		[Browsable(false)]
		public bool Deserializing
		{
			get{ return deserializing; }
			set{ deserializing = value; }
		}

		/// <summary>
		///  Allow us to do a shallow copy.
		/// </summary>
		public object Clone()
		{
			return this.MemberwiseClone();
		}

		[Description("The method for specifying which gas flow method to use, either constant mass flow throughout the heap depth, or constant molar flow (temperature effect), or forced convection equation.")]
		public eGasFlowMethod FlowMethod
		{
			get{return flowMethod;}
			set
			{
				if(flowMethod != value)
				{
					flowMethod = value;
				}
			}
		}
		
		/// <summary>
		/// The text is stored and serialized unparsed, so any string is accepted here. The export
		/// writes it unchanged.
		/// </summary>
		[Description("Value of the permeability of the gas in m2. Typically about 1.0E-11 m2 for 1 mm sand.")]
		public string GasPermeability
		{
			get{return gasPermeability;}
			set
			{
				if(gasPermeability != value)
				{
					gasPermeability = value;
				}
			}
		}

		public void XmlHeapFlowParameters(XmlNode node, XmlDocument doc)
		{
			XmlElement ParameterCollection = node.OwnerDocument.CreateElement("GasFlowParameterList");

			CycadXml cycadXml = new CycadXml();

			cycadXml.AppendXmlParameterNode(ParameterCollection, "Flow Method", this.flowMethod.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Gas Permeability", this.gasPermeability.ToString(), "");

			node.AppendChild(ParameterCollection);
		}
	}

	internal class HeapGasFlowPropertiesConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
			object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is HeapGasFlowParameters)
			{
				return "Gas Flow Properties";
			}
			return base.ConvertTo(context, culture, value, destinationType);

		}
	}

	/// <summary>
	/// Class <code>HeapFlowParameters</code>
	/// Gets and sets the Heap Flow Parameters.
	/// </summary>
	[TypeConverter(typeof(HeapFlowPropertiesConverter))]
	public class HeapFlowParameters : ICloneable, IxdaLio.Serialization.IInlineSerialization
	{
		/// <summary>
		/// Defaults are flow at the top, free drainage at the bottom, an initial state from water
		/// content, and constant flow. A fresh set of constitutive relations is created with each
		/// instance.
		/// </summary>
		private eTopBoundaryCondition topBC = eTopBoundaryCondition.Flow;
		private eBottomBoundaryCondition bottomBC = eBottomBoundaryCondition.FreeDrainage;
		private eInitialCondition initialCondition = eInitialCondition.FromWaterContent;
		eFlowMethod flowMethod = eFlowMethod.Constant;
		private HeapFlowConstitutiveRelations heapFlowConstitutiveRelations = new HeapFlowConstitutiveRelations();


		/// <summary>This is the constructor</summary>
		public HeapFlowParameters()
		{

		}

		protected HeapFlowParameters( StructuredDeserializationArchive archive )
		{
		}

		public void Serialize( StructuredSerializationArchive archive )
		{
			// The serialization version.
			archive.WriteVersion(2,0,0,3);
			archive.Write( (int) topBC );	
			archive.Write( (int) bottomBC );	
			archive.Write( (int) initialCondition );	
			archive.WriteObject( this.heapFlowConstitutiveRelations );
			archive.Write((int)flowMethod );
		}

		public void Deserialize( StructuredDeserializationArchive archive )
		{
			int version = archive.ReadVersion( 2,0,0,3);
			topBC = (eTopBoundaryCondition)(short)archive.ReadInt32();	
			bottomBC = (eBottomBoundaryCondition)(short)archive.ReadInt32();
			initialCondition = (eInitialCondition)(short)archive.ReadInt32();
			heapFlowConstitutiveRelations =  archive.ReadObject() as HeapFlowConstitutiveRelations;	
			if (version > DottedVersion.BuildVersion(2, 0, 0, 2))
			{
				flowMethod = (eFlowMethod)(short)archive.ReadInt32();
			}
		}

		/// <summary>
		/// The GUID for this object.
		/// </summary>
		private System.Guid objectId;

		private bool deserializing = false;
		[Browsable(false)]
		public bool Deserializing
		{
			get{ return deserializing; }
			set{ deserializing = value; }
		}

		/// <summary>
		///  Allow us to do a shallow copy.
		/// </summary>
		public object Clone()
		{
			// The shallow copy shares the nested HeapFlowConstitutiveRelations, so editing the
			// relations of a clone also edits the original's.
			return this.MemberwiseClone();
		}

		[Description("The closed form relationship between head and water content.")]
		public HeapFlowConstitutiveRelations ConstitutiveRelations
		{
			set
			{
				if(heapFlowConstitutiveRelations != value)
				{
					heapFlowConstitutiveRelations = value;
				}

			}

			get
			{
				return heapFlowConstitutiveRelations;
			}

		}

		[ Browsable(false),
		Description("The method for calculating the top boundary condition.")]
		public eTopBoundaryCondition TopBoundaryCondition
		{
			get{return topBC;}
			set
			{
				if(topBC != value)
				{
					topBC = value;
				}
			}
		}

		[ Browsable(false),
		Description("The method for calculating the bottom boundary condition.")]
		public eBottomBoundaryCondition BottomBoundaryCondition
		{
			get{return bottomBC;}
			set
			{
				if(bottomBC != value)
				{
					bottomBC = value;
				}
			}
		}

		[Description("The method for specifying how the head is initally calculated - either from the water conent or from the heap height.")]
		public eInitialCondition InitialFlowCondition
		{
			get{return initialCondition;}
			set
			{
				if(initialCondition != value)
				{
					initialCondition = value;
				}
			}
		}
		
		[Description("The method for specifying which flow method to use, either constant throughout the heap depth (as Dixon), or using Richards Equation.")]
		public eFlowMethod FlowMethod
		{
			get{return flowMethod;}
			set
			{
				if(flowMethod != value)
				{
					flowMethod = value;
				}
			}
		}

		public void XmlHeapFlowParameters(XmlNode node, XmlDocument doc)
		{
			XmlElement ParameterCollection = node.OwnerDocument.CreateElement("FlowParameterList");

			CycadXml cycadXml = new CycadXml();

			cycadXml.AppendXmlParameterNode(ParameterCollection, "Top BC", this.topBC.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Bottom BC", this.bottomBC.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Initial Conditions", this.initialCondition.ToString(), "");
			cycadXml.AppendXmlParameterNode(ParameterCollection, "Flow Method", this.flowMethod.ToString(), "");
			// Passes ParameterCollection as the parent, so the ConstitutiveParameterList element
			// nests inside FlowParameterList. That happens before FlowParameterList is attached to
			// node.
			this.heapFlowConstitutiveRelations.XmlHeapConstitutiveRelations(ParameterCollection, doc);

			node.AppendChild(ParameterCollection);
		}
	}

	/// <summary>
	/// Supplies the caption "Flow Properties" for a HeapFlowParameters shown as a string, the same
	/// text the constitutive relations converter returns. Otherwise it falls back to the expandable
	/// converter.
	/// </summary>
	internal class HeapFlowPropertiesConverter : ExpandableObjectConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, 
			object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is HeapFlowParameters)
			{
				return "Flow Properties";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
