/*
 * Attribute that carries a version for one field, stored as System.Version and exposed as a
 * string.
 */
using System;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// Summary description for FieldVersionAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field,Inherited=true, AllowMultiple=false)]
	[Serializable]
	public class FieldVersionAttribute : System.Attribute
	{
		#region Fields

		private Version typeVersion;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializing constructor.
		/// </summary>
		public FieldVersionAttribute()
		{
			// Without an argument, the version is 1.0.0.0.
			this.typeVersion = new Version(1,0,0,0);
		}

		/// <summary>
		/// Initializing constructor.
		/// </summary>
		public FieldVersionAttribute( string typeVersion )
		{
			this.typeVersion = new Version( typeVersion );
		}

		#endregion

		#region Accessors

		public string TypeVersion
		{
			get{return this.typeVersion.ToString();}
			// Strings are parsed by System.Version, so a malformed value throws; ToString returns
			// only the parts given, so "2.1" stays "2.1".
			set{this.typeVersion = new Version( value );}
		}

		#endregion
	}
}
