/*
 * Holds the settings for one serialization pass: the output format, a delay-load flag, the
 * field-name register and a reflection binder.
 */
using System;
using System.Reflection;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// Summary description for SerializationContext.
	/// </summary>
	public class SerializationContext
	{
		/// <summary>
		/// Null until assigned through FieldRegister, whose setter rejects null.
		/// </summary>
		private FieldSerializationRegister		fieldRegister;
		private SerializationFormat				serializationFormat;
		private bool							employDelayLoad;
		/// <summary>
		/// Starts as Type.DefaultBinder, and assigning null through the property restores that
		/// default. The three-argument constructor stores its argument as given.
		/// </summary>
		private Binder							binder;
		
		private SerializationContext()
		{
			this.binder								= Type.DefaultBinder;
		}

		public SerializationContext( SerializationFormat serializationFormat, bool employDelayLoad )
		{
			this.binder								= Type.DefaultBinder;
			this.serializationFormat				= serializationFormat;
			this.employDelayLoad					= employDelayLoad;
		}

		public SerializationContext(	SerializationFormat serializationFormat, 
										bool				employDelayLoad,
										System.Reflection.Binder binder)
		{
			this.binder								= Type.DefaultBinder;
			this.serializationFormat				= serializationFormat;
			this.employDelayLoad					= employDelayLoad;
			this.binder								= binder;
		}

		public Binder Binder
		{
			get{return this.binder;}
			set{ if( value == null ){ this.binder = Type.DefaultBinder;}else{ this.binder = value;} }
		}

		public bool EmployDelayLoad
		{
			get{return this.employDelayLoad;}
			set{ this.employDelayLoad = value;}
		}

		public FieldSerializationRegister FieldRegister
		{
			get{return this.fieldRegister;}
			set{ if( value == null ){ throw new System.ArgumentNullException("FieldRegister");} this.fieldRegister = value;}
		}

		public SerializationFormat SerializationFormat
		{
			get{return this.serializationFormat;}
			set{ this.serializationFormat = value;}
		}
	}
}
