namespace IxdaLio.DrariRix.Library

{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using IxdaLio.Serialization;
	using IxdaLio.Utility;

	/// <summary>
	/// Custom element type descriptor.
	/// </summary>
	[Description("Custom Element Type Descriptor class.")]
	public class CustomElementTypeDescriptor : IInlineSerialization
	{

		[Description("The name of the assembly.")]
		private string assemblyName;

		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		[Description("The name of the element.")]
		private string elementName;

		[Description("The name of the type.")]
		private string typeName;

		[Description("The template that owns this type descriptor.")]
		private Template owner;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected CustomElementTypeDescriptor(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public CustomElementTypeDescriptor(string assemblyName, string typeName, string elementName)
		{
			this.assemblyName = assemblyName;
			this.typeName     = typeName;
			this.elementName  = elementName;
		}

		/// <summary>
		/// Builds an object from the descriptor.
		/// </summary>
		[Description("Builds an object from the descriptor.")]
		public object BuildObject()
		{
			// BuildType throws if the type cannot be found. The type must also have a public
			// parameterless constructor, because GetConstructor with an empty Type array looks
			// only for that one.
			Type type = BuildType();
			// returns an instance of the type 
			return type.GetConstructor(new Type[0]).Invoke(new object[]{});
		}

		/// <summary>
		/// Builds the type from the descriptor.
		/// </summary>
		[Description("Builds the type from the descriptor.")]
		public Type BuildType()
		{
			// Loads the type of the descriptor
			if(Owner != null)
			{
				// The owner prepares the loader before the load and restores it in the finally
				// block, so the restore runs even when Load throws. With no owner, the loader is
				// used as it stands.
				Owner.PrepareAssemblyLoader();
			}
			
			Assembly asm = null;
			
			try
			{
				asm = AssemblyLoader.Load(AssemblyName);
			}
			finally
			{
				if(Owner != null)
				{
					Owner.RestoreAssemblyLoader();
				}
			}

			// Passing true makes GetType throw rather than return null when the type name is not
			// in the assembly.
			return asm.GetType(TypeName, true);
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public virtual void Deserialize(StructuredDeserializationArchive archive)
		{
			//
			// Read in version info.
			//
			int version = archive.ReadVersion(1,0,0,2);

			//
			// Read assembly.
			//
			if(version < DottedVersion.BuildVersion(1,0,0,2))
			{
				this.assemblyName = TypeMappingHelper.MapAssemblyFromDundasToBravotor(archive.ReadString());
				this.typeName     = TypeMappingHelper.MapTypeFromDundasToBravotor(archive.ReadString());
				if(version < DottedVersion.BuildVersion(1,0,0,1))
				{
					this.elementName = this.typeName;
				}
				else
				{
					this.elementName = archive.ReadString();
				}
			}
			else
			{
				this.assemblyName = TypeMappingHelper.MapAssemblyFromDundasToBravotor(archive.ReadHashedString());
				this.typeName     = TypeMappingHelper.MapTypeFromDundasToBravotor(archive.ReadHashedString());
				this.elementName  = archive.ReadHashedString();
			}
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public virtual void Serialize(StructuredSerializationArchive archive)
		{
			//
			// Write version info.
			//
			archive.WriteVersion(1,0,0,2);

			//
			// Write data.
			//
			archive.WriteHashedString(this.assemblyName);
			// The write order (assembly, type, element) must match the read order in Deserialize.
			archive.WriteHashedString(this.typeName);
			archive.WriteHashedString(this.elementName);
		}

		/// <summary>
		/// Converts the object instance to a human-readable string.
		/// </summary>
		[Description("Converts the object instance to a human-readable string.")]
		public override string ToString()
		{
			// ToString never throws. Any failure to load the assembly or type yields the marker
			// text instead.
			try
			{
				return this.BuildType().FullName;
			}
			catch
			{
				return "**ERROR**";
			}
		}




		/// <summary>
		/// The assembly name for the type descriptor.
		/// </summary>
		[Description("The assembly name for the type descriptor.")]
		public string AssemblyName
		{
			get
			{
				return assemblyName;
			}
		}

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Description("The deserializing flag for the object.")]
		[Browsable(false)]
		public bool Deserializing
		{
			get
			{
				return deserializing;
			}
			set
			{
				deserializing = value;
			}
		}

		/// <summary>
		/// The element name for the type descriptor.
		/// </summary>
		[Description("The element name for the type descriptor.")]
		public string ElementName
		{
			get
			{
				return elementName;
			}
		}

		/// <summary>
		/// The template that owns this type descriptor.
		/// </summary>
		[Description("The template that owns this type descriptor.")]
		public Template Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		/// <summary>
		/// The type name for the type descriptor.
		/// </summary>
		[Description("The type name for the type descriptor.")]
		public string TypeName
		{
			get
			{
				return typeName;
			}
		}
	}
}
