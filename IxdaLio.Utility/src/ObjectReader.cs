#region Namespaces

using System;
using System.ComponentModel;
using System.Reflection;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Object Reader class.
	/// </summary>
	[Description("Object Reader class.")]
	public class ObjectReader
	{
		#region Methods
		
		#region GetField(object,string)

		/// <summary>
		/// Gets the field from the source object.
		/// </summary>
		[Description("Gets the field from the source object.")]
		public static object GetField( object source, string name )
		{
			// Fields are looked up non-public as well as public, on the declared type only.
			// Members inherited from base types are not found.
			return GetMemberValue(source, name, BindingFlags.GetField);
		}
		
		#endregion
		
		#region GetMemberValue(object,string,BindingFlags)

		/// <summary>
		/// Gets the value of a member from a source object.
		/// </summary>
		[Description("Gets the value of a member from a source object.")]
		private static object GetMemberValue( object source, string name, BindingFlags flags )
		{
			// trying to get the type
			Type type = source is Type ? source as Type : source.GetType();
			
			// binding flags
			BindingFlags bindFlags = BindingFlags.DeclaredOnly | BindingFlags.NonPublic | BindingFlags.Public | ( source is Type ? BindingFlags.Static : BindingFlags.Instance ) |	flags;
			// A Type argument reads a static member of that type. Any other object reads instance
			// members, so a Type instance cannot be inspected for its own instance members here.
			object target = source is Type ? null : source;

			// invoke
			return type.InvokeMember(name, bindFlags, null, target, null);
		}
		
		#endregion
		
		#region GetProperty(object,string)

		/// <summary>
		/// Gets the property from the source object.
		/// </summary>
		[Description("Gets the property from the source object.")]
		public static object GetProperty( object source, string name )
		{
			// Properties are looked up on the declared type only and must take no arguments. The
			// call passes null for the arguments, so indexers do not match.
			return GetMemberValue(source, name, BindingFlags.GetProperty);
		}
		
		#endregion
		
		#endregion
	}
}
