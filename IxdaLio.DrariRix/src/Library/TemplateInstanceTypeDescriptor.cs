namespace IxdaLio.DrariRix.Library
{
    #region Namespace imports
    using System;
    using System.Reflection;
    using System.ComponentModel;

    using IxdaLio.Serialization;
    using IxdaLio.Utility;
    #endregion

    /// <summary>
    /// This class contains information about the model type to create (including
    /// assembly name and type name).
    /// </summary>
    [ Description("Template Instance Type Descriptor class.") ]
    public class TemplateInstanceTypeDescriptor : IInlineSerialization {
        /// <summary>Constructor.</summary>
        [ Description("Constructor.") ]
        protected TemplateInstanceTypeDescriptor(StructuredDeserializationArchive archive) { }

        /// <summary>Creates an uninitialized TemplateInstanceTypeDescriptor.</summary>
        public TemplateInstanceTypeDescriptor() { }

        /// <summary>Constructor.</summary>
        [ Description("Constructor.") ]
        public TemplateInstanceTypeDescriptor(string assemblyName, string typeName, string instanceName) {
            // Nothing is loaded here; the assembly and type are only resolved when BuildType is
            // called.
            this.assemblyName = assemblyName; this.typeName = typeName; this.instanceName = instanceName;
        }

        /// <summary>Builds an object from the descriptor.</summary>
        /// <returns>The built object.</returns>
        [ Description("Builds an object from the descriptor.") ]
        public object BuildObject() { return BuildType().GetConstructor(Type.EmptyTypes).Invoke(new object[0]); }

        /// <summary>Builds the type from the descriptor.</summary>
        /// <returns>The built type.</returns>
        [ Description("Builds the type from the descriptor.") ]
        public Type BuildType() {
            // The owning template prepares the assembly loader before loading, and the finally
            // block restores it even when Load throws.
            if (Owner != null) Owner.PrepareAssemblyLoader();
            Assembly assembly = null;
            try { assembly = AssemblyLoader.Load(AssemblyName); }
            finally { if (Owner != null) Owner.RestoreAssemblyLoader(); }
            // Passing true makes GetType throw instead of returning null when the type name is not
            // found.
            return assembly.GetType(TypeName, true);
        }

        /// <summary>Deserializes the object using the given archive.</summary>
        /// <param name="archive">The archive to deserialize from.</param>
        [ Description("Deserializes the object using the given archive.") ]
        public virtual void Deserialize(StructuredDeserializationArchive archive) {
            int version = archive.ReadVersion(1, 0, 0, 2);
            if (version < DottedVersion.BuildVersion(1, 0, 0, 2)) {
                // Names read from the archive are passed through the type mapping helper before
                // being stored.
                assemblyName = TypeMappingHelper.MapAssemblyFromDundasToBravotor(archive.ReadString());
                typeName = TypeMappingHelper.MapTypeFromDundasToBravotor(archive.ReadString());
                if (version < DottedVersion.BuildVersion(1, 0, 0, 1)) instanceName = typeName;
                else instanceName = archive.ReadString();
            } else {
                assemblyName = TypeMappingHelper.MapAssemblyFromDundasToBravotor(archive.ReadHashedString());
                typeName = TypeMappingHelper.MapTypeFromDundasToBravotor(archive.ReadHashedString());
                instanceName = archive.ReadHashedString();
            }
        }

        /// <summary>Serializes the object using the given archive.</summary>
        /// <param name="archive">The archive to serialize to.</param>
        [ Description("Serializes the object using the given archive.") ]
        public virtual void Serialize(StructuredSerializationArchive archive) {
            // Serialize always writes the newest format, three hashed strings in the order
            // Deserialize reads them.
            archive.WriteVersion(1, 0, 0, 2);
            archive.WriteHashedString(assemblyName);
            archive.WriteHashedString(typeName);
            archive.WriteHashedString(instanceName);
        }

        /// <summary>Converts the object instance to a human-readable string.</summary>
        /// <returns>Human-readable string.</returns>
        [ Description("Converts the object instance to a human-readable string.") ]
        public override string ToString() {
            // ToString never throws; any failure to load the assembly or type yields a fixed
            // marker text.
            try { return BuildType().FullName; }
            catch { return "**ERROR**"; }
        }


        /// <summary>The assembly name for the type descriptor.</summary>
        [ Description("The assembly name for the type descriptor.") ]
        public string AssemblyName { get { return assemblyName; }}

        /// <summary>The deserializing flag for the object.</summary>
        [ Browsable(false), Description("The deserializing flag for the object.") ]
        public bool Deserializing { get { return deserializing; } set { deserializing = value; }}

        /// <summary>The instance name for the type descriptor.</summary>
        [ Description("The instance name for the type descriptor.") ]
        public string InstanceName { get { return instanceName; }}

        /// <summary>The template that owns this type descriptor.</summary>
        [ Description("The template that owns this type descriptor.") ]
        public Template Owner { get { return owner; } set { owner = value; }}

        /// <summary>The type name for the type descriptor.</summary>
        [ Description("The type name for the type descriptor.") ]
        public string TypeName { get { return typeName; }}


        [ Description("The name of the assembly.") ]
        private string assemblyName;                                                      // The name of the assembly.
        [ Description("The deserializing flag for deserialization.") ]
        private bool deserializing;                                                       // The deserializing flag for deserialization.
        [ Description("The name of the instance.") ]
        private string instanceName;                                                      // The name of the instance.
        [ Description("The template that owns this type descriptor.") ]
        private Template owner;		                                                      // The template that owns this type descriptor.
        [ Description("The name of the type.") ]
        private string typeName;                                                          // The name of the type.
    }
}
