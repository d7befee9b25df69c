using System;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// Summary description for FieldRemovedAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct,Inherited=true, AllowMultiple=true)]
	[Serializable]
	public class FieldRemovedAttribute : System.Attribute
	{
		#region Fields

		/// <summary>
		/// This attribute is placed on the class or struct, because a removed field has no member
		/// to carry it.
		/// </summary>
		private string fieldName;
		private Version typeVersion;

		#endregion

		#region Constructors

		private FieldRemovedAttribute(){}

		/// <summary>
		/// Initializing constructor
		/// </summary>
		/// <param name="typeVersion">Vesion in which this information is relative to.</param>
		/// <param name="fieldName">Removed field name.</param>
		public FieldRemovedAttribute(string typeVersion, string fieldName)
		{
			// System.Version parsing throws on a malformed string, so a bad version fails when the
			// attribute is constructed.
			this.typeVersion = new Version( typeVersion );
			this.fieldName = fieldName;
		}

		#endregion

		#region Accessors
		
		/// <summary>
		/// Gest or sets the removed field name.
		/// </summary>
		public string FieldName
		{
			get{return this.fieldName;}
			set{this.fieldName = value;}
		}

		/// <summary>
		/// Gets or sets the version in which this information is releative to.
		/// </summary>
		public string TypeVersion
		{
			// ToString gives back only the parts that were given, so "2.1" stays "2.1" and is not
			// padded to four parts.
			get{return this.typeVersion.ToString();}
			set{this.typeVersion = new Version( value );}
		}

		#endregion

	}
}
