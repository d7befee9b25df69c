using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The friendly type name the property grid shows for objects of the marked class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class PropertyGridFriendlyTypeNameAttribute : Attribute
	{
		private string name;

		public PropertyGridFriendlyTypeNameAttribute(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// The friendly type name.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}
	}
}
