using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using System.Diagnostics.CodeAnalysis;
using IxdaLio.DrariRix.Design;
using System.Drawing.Design;
using System.Collections;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Document information for the <see cref="IxdaLio.DrariRix.Document"/> class.
	/// </summary>
	[DefaultProperty("Author")]
	public class DocumentInfo : PropertyBag, ICloneable
	{
		#region Private Fields
		/// <summary>
		/// Each hash code is the key this class uses to read and write its slot in the property
		/// bag; they are filled once by the static constructor.
		/// </summary>
		private static readonly int AuthorPropertyHashCode;
		private static readonly int CompanyPropertyHashCode;
		private static readonly int DescriptionPropertyHashCode;
		private static readonly int KeywordsPropertyHashCode;
		private static Hashtable propertyHashMapping;
		private static readonly int ThumbnailPropertiesPropertyHashCode;
		private static readonly int TitlePropertyHashCode;
		#endregion

		#region Constructors
		#region Static Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		static DocumentInfo()
		{
			AuthorPropertyHashCode = RegisterProperty(typeof(DocumentInfo), "Author", typeof(string), false, true);
			CompanyPropertyHashCode = RegisterProperty(typeof(DocumentInfo), "Company", typeof(string), false, true);
			DescriptionPropertyHashCode = RegisterProperty(typeof(DocumentInfo), "Description", typeof(string), false, true);
			KeywordsPropertyHashCode = RegisterProperty(typeof(DocumentInfo), "Keywords", typeof(KeywordCollection), false, true);
			// The mapping table is created here so it exists before the loop below fills it.
			propertyHashMapping = new Hashtable();
			ThumbnailPropertiesPropertyHashCode = RegisterProperty(typeof(DocumentInfo), "ThumbnailImage", typeof(ThumbnailProperties), false, true);
			TitlePropertyHashCode = RegisterProperty(typeof(DocumentInfo), "Title", typeof(string), false, true);

			// Register property hash code mapping for backwards serialization compatibility
			string[] properties = new string[] { "Author", "Company", "Title", "Description", "Keywords", "ThumbnailImage" };
			// The lock guards the shared table, which MapFixedSizeHashCode also reads under the
			// same lock.
			lock (propertyHashMapping)
			{
				// Each entry maps the hash code computed from the "IxdaLio.DocumentInfo" name to
				// the one computed from the current type, so archives written under the old name
				// still resolve to these properties.
				foreach (string propertyName in properties)
					propertyHashMapping.Add(GeneratePropertyHashCode("IxdaLio.DocumentInfo", propertyName), GeneratePropertyHashCode(typeof(DocumentInfo), propertyName));
			}
		}
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public DocumentInfo()
			: base(true)
		{
			// A new instance always starts with a 192 x 136 thumbnail set to auto-generate and an
			// empty keyword collection, so those getters do not return null.
			this[ThumbnailPropertiesPropertyHashCode] = new ThumbnailProperties(new System.Drawing.Size(192, 136));
			ThumbnailImage.AutoGenerate = true;
			this[KeywordsPropertyHashCode] = new KeywordCollection();
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1822", Justification = "This is required by the framework.")]
		[Description("Constructor.")]
		protected DocumentInfo(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}
		#endregion

		#region Protected Methods
		/// <summary>
		/// Attempts to map a hash code from an old value to a new value for fixed size property bags.
		/// </summary>
		/// <param name="hashCode">The hash code to map to new version.</param>
		[Description("Attempts to map a hash code from an old value to a new value for fixed size property bags.")]
		protected override int MapFixedSizeHashCode(int hashCode)
		{
			// Updates the hash code to the most recent version if possible
			lock (propertyHashMapping)
			{
				// Codes found in the table are returned in their current form; any other code
				// falls through to the base mapping.
				if (propertyHashMapping.ContainsKey(hashCode))
					return (int)propertyHashMapping[hashCode];
			}
			return base.MapFixedSizeHashCode(hashCode);
		}
		#endregion

		#region Public Members
		/// <summary>
		/// The name of the person that authored the document.
		/// </summary>
		[Description("The name of the person that authored the document.")]
		[Recordable(true)]
		public string Author
		{
			get
			{
				return this[AuthorPropertyHashCode] as string;
			}
			set
			{
				this[AuthorPropertyHashCode] = value;
			}
		}

		/// <summary>
		/// The name of the company that authored the document.
		/// </summary>
		[Recordable(true)]
		[Description("The name of the company that authored the document.")]
		public string Company
		{
			get
			{
				return this[CompanyPropertyHashCode] as string;
			}
			set
			{
				this[CompanyPropertyHashCode] = value;
			}
		}

		/// <summary>
		/// Describes the purpose and intent of the document.
		/// </summary>
		[Description("Describes the purpose and intent of the document.")]
		[Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
		[Recordable(true)]
		public string Description
		{
			get
			{
				return this[DescriptionPropertyHashCode] as string;
			}
			set
			{
				this[DescriptionPropertyHashCode] = value;
			}
		}

		/// <summary>
		/// A collection of keywords that describes the document's purpose and contents.
		/// </summary>
		[Hookable(true)]
		[Recordable(true)]
		[MergableProperty(false)]
		[Description("A collection of keywords that describes the document's purpose and contents.")]
		public KeywordCollection Keywords
		{
			get
			{
				return this[KeywordsPropertyHashCode] as KeywordCollection;
			}
			set
			{
				this[KeywordsPropertyHashCode] = value;
			}
		}

		/// <summary>
		/// Specifies the source for the document's thumbnail.
		/// </summary>
		[Recordable(true)]
		[Description("Specifies the source for the document's thumbnail.")]
		[Hookable(true)]
		public ThumbnailProperties ThumbnailImage
		{
			get
			{
				return this[ThumbnailPropertiesPropertyHashCode] as ThumbnailProperties;
			}
			set
			{
				this[ThumbnailPropertiesPropertyHashCode] = value;
			}
		}

		/// <summary>
		/// Title of the document.
		/// </summary>
		[Recordable(true)]
		[Description("Title of the document.")]
		public string Title
		{
			get
			{
				return this[TitlePropertyHashCode] as string;
			}
			set
			{
				this[TitlePropertyHashCode] = value;
			}
		}
		#endregion
	}
}
