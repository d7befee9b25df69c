#region Namespaces

using System;
using System.ComponentModel;
using System.Reflection;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Assembly Info structure: the name, version and public key token of one assembly
	/// entry read from the fusion cache.
	/// </summary>
	[Description("Assembly Info structure.")]
	public struct AssemblyInfo
	{
		#region Constructors

		#region AssemblyInfo(object)

		/// <summary>
		/// Constructor from a cache entry returned by the fusion admin type.
		/// </summary>
		[Description("Constructor from a cache entry returned by the fusion admin type.")]
		public AssemblyInfo( object cacheEntry )
		{
			// read the entry's fields by name
			name = ReadField( cacheEntry, "Name" );
			version = ReadField( cacheEntry, "Version" );
			publicKeyToken = ReadField( cacheEntry, "PublicKeyToken" );
		}

		#endregion

		#endregion

		#region Properties

		#region IsNull

		/// <summary>
		/// Indicates if this info holds no assembly.
		/// </summary>
		[Description("Indicates if this info holds no assembly.")]
		public bool IsNull
		{
			get
			{
				return name == null;
			}
		}

		#endregion

		#region Name

		/// <summary>
		/// The simple name of the assembly.
		/// </summary>
		[Description("The simple name of the assembly.")]
		public string Name
		{
			get
			{
				return name;
			}
		}

		#endregion

		#region PublicKeyToken

		/// <summary>
		/// The public key token of the assembly as a hex string.
		/// </summary>
		[Description("The public key token of the assembly as a hex string.")]
		public string PublicKeyToken
		{
			get
			{
				return publicKeyToken;
			}
		}

		#endregion

		#region Version

		/// <summary>
		/// The version of the assembly as a string.
		/// </summary>
		[Description("The version of the assembly as a string.")]
		public string Version
		{
			get
			{
				return version;
			}
		}

		#endregion

		#endregion

		#region Methods

		#region ReadField(object,string)

		/// <summary>
		/// Reads a named field or property of the cache entry as a string.
		/// </summary>
		[Description("Reads a named field or property of the cache entry as a string.")]
		private static string ReadField( object cacheEntry, string fieldName )
		{
			// the entry is a structure of the admin assembly, so it is read by reflection
			Type entryType = cacheEntry.GetType();
			FieldInfo field = entryType.GetField( fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if ( field != null )
			{
				return Convert.ToString( field.GetValue( cacheEntry ) );
			}
			PropertyInfo property = entryType.GetProperty( fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if ( property != null )
			{
				return Convert.ToString( property.GetValue( cacheEntry, null ) );
			}
			return null;
		}

		#endregion

		#endregion

		#region Fields

		/// <summary>
		/// The info that holds no assembly.
		/// </summary>
		[Description("The info that holds no assembly.")]
		public static readonly AssemblyInfo Null = new AssemblyInfo();

		private string name;
		private string version;
		private string publicKeyToken;

		#endregion
	}
}
