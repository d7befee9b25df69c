using IxdaLio.Serialization;

namespace IxdaLio.Serialization
{
	/// <summary>Structured Deserialization Context class.</summary>
	public class StructuredDeserializationContext
	{
		/// <summary>The object info file for the object.</summary>
		private DocumentFile objectInfoFile;

		/// <summary>Current object serialization method.</summary>
		private SerializationMethod serializationMethod;

		/// <summary>The serialization storage object for the object.</summary>
		private SerializationStorage serializationStorage;

		/// <summary>The string dictionary for the serialization system.</summary>
		private StringHashDictionary stringDictionary;

		/// <summary>The type dictionary for the serialization system.</summary>
		private TypeHashDictionary typeDictionary;

		/// <summary>Constructor.</summary>
		public StructuredDeserializationContext
			(
			  SerializationStorage serializationStorage
			, DocumentFile objectInfoFile
			, TypeHashDictionary typeDictionary
			, StringHashDictionary stringDictionary
			, SerializationMethod serializationMethod
			)
		{
			// Initialize the object state
			this.serializationStorage = serializationStorage;
			// Arguments are stored as given with no validation, so a null passed in is simply
			// returned later by its property.
			this.objectInfoFile = objectInfoFile;
			this.typeDictionary = typeDictionary;
			this.stringDictionary = stringDictionary;
			this.serializationMethod = serializationMethod;
		}
		/// <summary>The object info file for the object.</summary>
		public DocumentFile ObjectInfoFile
		{
			// None of the properties has a setter, so all five values stay fixed for the life of
			// the context.
			get {return objectInfoFile;}
		}
		/// <summary>The object info file for the object.</summary>
		public SerializationMethod SerializationMethod
		{
			get {return serializationMethod;}
		}
		/// <summary>The serialization storage object for the object.</summary>
		public SerializationStorage SerializationStorage
		{
			get {return serializationStorage;}
		}
		/// <summary>The string dictionary for the serialization system.</summary>
		public StringHashDictionary StringDictionary
		{
			get {return stringDictionary;}
		}
		/// <summary>The type dictionary for the serialization system.</summary>
		public TypeHashDictionary TypeDictionary
		{
			get {return typeDictionary;}
		}
	}
}
