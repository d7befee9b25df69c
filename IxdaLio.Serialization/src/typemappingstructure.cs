/*
 * Holds old and new assembly and type names plus a wildcard flag as plain settable properties. It
 * has no validation and no matching logic of its own.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.Serialization
{
	[Description("Type Mapping Structure class.")]
	internal class TypeMappingStructure
	{
		[Description("The new assembly name.")]
		private	string	newAssembly;
		[Description("The new type name.  This is the fully qualified type name.")]
		private	string	newType;
		[Description("The old assembly name.")]
		private	string	oldAssembly;
		/// <summary>
		/// The flag is only stored here, and nothing in this class reads it.
		/// </summary>
		[Description("Flag to indicate if the old assembly name is a wildcard.")]
		private bool	oldAssemblyIsWildcard;
		[Description("The old type name.  This is the fully qualified type name.")]
		private	string	oldType;

		[Description("The new assembly name.")]
		public string NewAssembly
		{
			get { return this.newAssembly; }
			set { this.newAssembly = value; }
		}

		[Description("The new type name.  This is the fully qualified type name.")]
		public string NewType
		{
			get { return this.newType; }
			set { this.newType = value; }
		}

		[Description("The old assembly name.")]
		public string OldAssembly
		{
			get { return this.oldAssembly; }
			set { this.oldAssembly = value; }
		}

		[Description("Flag to indicate if the old assembly name is a wildcard.")]
		public bool OldAssemblyIsWildcard
		{
			get { return this.oldAssemblyIsWildcard; }
			set { this.oldAssemblyIsWildcard = value; }
		}

		[Description("The old type name.  This is the fully qualified type name.")]
		public string OldType
		{
			get { return this.oldType; }
			set { this.oldType = value; }
		}
	}
}
