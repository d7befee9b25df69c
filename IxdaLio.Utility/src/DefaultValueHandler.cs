#region Namespaces

using System;
using System.ComponentModel;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Default Value Handler class.
	/// </summary>
	[Description("Default Value Handler class.")]
	public class DefaultValueHandler
	{
		#region Constructors
		
		#region DefaultValueHandler()

		/// <summary>
		/// Private default constructor to prevent instances.
		/// </summary>
		[Description("Private default constructor to prevent instances.")]
		private DefaultValueHandler()
		{
		}

		#endregion

		#endregion
		
		#region Methods
		
		#region GetValue(Type)

		/// <summary>
		/// Gets the default value for the given enumeration type.
		/// </summary>
		[Description("Gets the default value for the given enumeration type.")]
		public static object GetValue( Type enumType )
		{
			// With throwOnError false, an enum without a DefaultValueAttribute falls back to its
			// first declared value.
			return GetValue(enumType, false);
		}

		/// <summary>
		/// Gets the default value for the given enumeration type.
		/// </summary>
		[Description("Gets the default value for the given enumeration type.")]
		public static object GetValue( Type enumType, bool throwOnError )
		{
			// get the options for the schema as a string
			object [] attributes = enumType.GetCustomAttributes(typeof(DefaultValueAttribute), false);
			
			// if there are any options then return them
			foreach (Attribute attr in attributes) 
			{
				// The first DefaultValueAttribute found is returned. Inherited attributes are not
				// searched.
				return ((DefaultValueAttribute)attr).Value;
			}
			
			// if we are to throw then do it now
			if ( throwOnError )
			{
				// This is reached only when no DefaultValueAttribute is present. The enum's values
				// are not consulted in this case.
				throw new Exception(ResourceHelper.GetString("EnumerationHasNoDefaultValue"));
			}
			
			// get the enum values
			Array values = Enum.GetValues(enumType);
			
			// if there are no values then throw
			if ( values.Length == 0 )
			{
				// An enum with no members has no value to fall back on.
				throw new Exception(ResourceHelper.GetString("EnumerationHasNoValues"));
			}
			
			// return the first value
			return values.GetValue(0);
		}
		
		#endregion
		
		#endregion
	}
}
