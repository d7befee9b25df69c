/*
 * Bundles the shared state one serialization pass needs: the storage that writes whole objects,
 * the object info file, the type and string hash dictionaries, and the current serialization
 * method. All values are set once in the constructor and are then only read. Archives built over
 * the same context therefore add every hashed string to the same string dictionary.
 */
using System.ComponentModel;

namespace IxdaLio.Serialization
{
	[Description("Structured Serialization Context class.")]
	public class StructuredSerializationContext
	{
		[Description("The object info file for the object.")]
		private	DocumentFile objectInfoFile;
		[Description("Current object serialization method.")]
		private SerializationMethod				serializationMethod;
		[Description("The serialization storage object for the object.")]
		private SerializationStorage				serializationStorage;
		[Description("The string dictionary for the serialization system.")]
		private	StringHashDictionary	stringDictionary;
		[Description("The type dictionary for the serialization system.")]
		private TypeHashDictionary		typeDictionary;

		/// <summary>
		/// No argument is checked here. A null storage or dictionary only shows up when an archive
		/// first uses it.
		/// </summary>
		[Description("Constructor.")]
		public StructuredSerializationContext(SerializationStorage serializationStorage, DocumentFile objectInfoFile, TypeHashDictionary typeDictionary, StringHashDictionary stringDictionary, SerializationMethod serializationMethod)
		{
			this.serializationStorage	= serializationStorage;
			this.objectInfoFile		= objectInfoFile;
			this.typeDictionary		= typeDictionary;
			this.stringDictionary	= stringDictionary;
			this.serializationMethod = serializationMethod;
		}

		[Description("The object info file for the object.")]
		public DocumentFile ObjectInfoFile
		{
			get
			{
				return this.objectInfoFile;
			}
		}

		[Description("The object info file for the object.")]
		public SerializationMethod SerializationMethod
		{
			get
			{
				return this.serializationMethod;
			}
		}

		[Description("The serialization storage object for the object.")]
		public SerializationStorage SerializationStorage
		{
			get
			{
				return this.serializationStorage;
			}
		}

		[Description("The string dictionary for the serialization system.")]
		public StringHashDictionary StringDictionary
		{
			get
			{
				return this.stringDictionary;
			}
		}

		[Description("The type dictionary for the serialization system.")]
		public TypeHashDictionary TypeDictionary
		{
			get
			{
				return this.typeDictionary;
			}
		}
	}
}
