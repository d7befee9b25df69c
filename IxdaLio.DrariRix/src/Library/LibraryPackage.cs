/*
 * Bundles a library and a list of templates so they can be stored as one object. Serialize writes
 * the library, then the template count, then each template. Deserialize reads the same sequence
 * and replaces both the library and the templates collection.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Clipboard
{
	/// <summary>
	/// A library with its templates, as a library package carries them.
	/// </summary>
	[Description("Library Package class.")]
	public sealed class LibraryPackage : IInlineSerialization
	{
		private bool deserializing;
		private Library.Library library;
		/// <summary>
		/// Starts empty, so a new package holds no templates until callers add them through
		/// Templates.
		/// </summary>
		private SimpleTemplateCollection templates = new SimpleTemplateCollection();

		public LibraryPackage(Library.Library library)
		{
			this.library = library;
		}

		[Description("Constructor.")]
		private LibraryPackage(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// The packaged library.
		/// </summary>
		public Library.Library Library
		{
			get { return library; }
		}

		/// <summary>
		/// The packaged templates of the library.
		/// </summary>
		public SimpleTemplateCollection Templates
		{
			get { return templates; }
		}

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			library = archive.ReadObject() as Library.Library;
			// A new collection is made, so a reload keeps none of the templates held before it.
			templates = new SimpleTemplateCollection();
			int count = archive.ReadInt32();
			for (int i = 0; i < count; i++)
				templates.Add(archive.ReadObject() as Template);
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteObject(library);
			// The count is written ahead of the templates so that Deserialize can loop exactly
			// that many times.
			archive.Write(templates.Count);
			foreach (Template template in templates)
				archive.WriteObject(template);
		}

		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return deserializing; }
			set { deserializing = value; }
		}
	}
}
