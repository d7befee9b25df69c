/*
 * Stores keywords in a CollectionBase and saves them as a count followed by each keyword object.
 * Clone copies each keyword through its own Clone, so the copy holds separate keyword objects.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The keywords of a document, library or template.
	/// </summary>
	[Description("Keyword Collection class.")]
	public sealed class KeywordCollection : CollectionBase, ICloneable, IInlineSerialization
	{
		private bool deserializing;

		public KeywordCollection()
		{
		}

		[Description("Constructor.")]
		private KeywordCollection(StructuredDeserializationArchive archive)
		{
		}

		public Keyword this[int index]
		{
			get { return (Keyword)List[index]; }
			set { List[index] = value; }
		}

		public int Add(Keyword keyword)
		{
			return List.Add(keyword);
		}

		/// <summary>
		/// A copy holding clones of the keywords.
		/// </summary>
		public object Clone()
		{
			KeywordCollection clone = new KeywordCollection();
			foreach (Keyword keyword in List)
				clone.Add((Keyword)keyword.Clone());
			return clone;
		}

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// Clearing first makes a load replace the existing keywords. Items go straight into
			// InnerList, which skips CollectionBase's insert and validate hooks.
			InnerList.Clear();
			int count = archive.ReadInt32();
			for (int i = 0; i < count; i++)
				InnerList.Add(archive.ReadObject());
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			// The count comes first so that Deserialize knows how many objects follow.
			archive.Write(List.Count);
			foreach (Keyword keyword in List)
				archive.WriteObject(keyword);
		}

		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return deserializing; }
			set { deserializing = value; }
		}
	}
}
