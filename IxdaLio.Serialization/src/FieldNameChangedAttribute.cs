using System;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// Serializaiton field name changed attribute class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field,Inherited=true, AllowMultiple=true)]
	[Serializable]
	public class FieldNameChangedAttribute : System.Attribute
	{
		#region Fields

		/// <summary>
		/// One attribute is kept per rename, which is why AllowMultiple is true on this attribute.
		/// </summary>
		private string oldName;
		private Version typeVersion;

		#endregion

		#region Constructors

		private FieldNameChangedAttribute(){}

		/// <summary>
		/// Initializing constructor
		/// </summary>
		/// <param name="typeVersion">Vesion in which this information is relative to.</param>
		/// <param name="oldName">Old field name.</param>
		public FieldNameChangedAttribute(string typeVersion, string oldName)
		{
			// System.Version parsing throws on a malformed string, so a bad version fails when the
			// attribute is constructed.
			this.typeVersion = new Version( typeVersion );
			this.oldName = oldName;
		}

		#endregion

		#region Accessors
		
		/// <summary>
		/// Gest or sets the old field name.
		/// </summary>
		public string OldName
		{
			get{return this.oldName;}
			set{this.oldName = value;}
		}

		/// <summary>
		/// Gets or sets the version in which this information is releative to.
		/// </summary>
		public string TypeVersion
		{
			// ToString gives back only the parts that were given, so "1.0" stays "1.0" and is not
			// padded to four parts.
			get{return this.typeVersion.ToString();}
			set{this.typeVersion = new Version( value );}
		}

		#endregion

	}
}
