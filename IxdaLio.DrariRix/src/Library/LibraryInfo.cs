/*
 * Holds descriptive metadata for a library (author, company, title, description, keywords and
 * three image settings) in a property bag keyed by hash codes that the static constructor
 * registers once for the type. The static constructor also fills a shared table from hash codes
 * built with a fixed type-name string to the hash codes of this type. MapFixedSizeHashCode
 * consults that table, so archives keyed under that string resolve to these properties. The three
 * ThumbnailProperties values are watched through their PropertyChanged events and relayed as
 * changes of this object under prefixed names. For that to keep working, the subscription is moved
 * whenever an image object is replaced, attached after deserialization and removed on disposal.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;

using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// LibraryInfo class.
	/// </summary>
	[DefaultProperty("Author")]
	public class LibraryInfo : PropertyBag, ICloneable
	{
		/// <summary>
		/// Keys returned by RegisterProperty in the static constructor; every accessor below reads
		/// and writes the bag through them, and the static constructor runs before any instance can
		/// use them.
		/// </summary>
		private static readonly int AuthorPropertyHashCode;
		private static readonly int CompanyPropertyHashCode;
		private static readonly int DescriptionPropertyHashCode;
		private static readonly int IconImagePropertiesPropertyHashCode;
		private static readonly int KeywordsPropertyHashCode;
		private static readonly int ListImagePropertiesPropertyHashCode;
		/// <summary>
		/// Shared by all instances: maps the hash of the fixed type-name string plus a property
		/// name to the hash of the same property on this type; it is filled once in the static
		/// constructor and only read afterward.
		/// </summary>
		private static Hashtable propertyHashMapping;
		private static readonly int ThumbnailImagePropertiesPropertyHashCode;
		private static readonly int TitlePropertyHashCode;

		[Description("Constructor.")]
		static LibraryInfo()
		{
			// Register property bag members
			AuthorPropertyHashCode = RegisterProperty(typeof(LibraryInfo), "Author", typeof(string), false, true);
			CompanyPropertyHashCode = RegisterProperty(typeof(LibraryInfo), "Company", typeof(string), false, true);
			DescriptionPropertyHashCode = RegisterProperty(typeof(LibraryInfo), "Description", typeof(string), false, true);
			IconImagePropertiesPropertyHashCode = RegisterProperty(typeof(LibraryInfo), "IconImage", typeof(ThumbnailProperties), false, true);
			KeywordsPropertyHashCode = RegisterProperty(typeof(LibraryInfo), "Keywords", typeof(KeywordCollection), false, true);
			ListImagePropertiesPropertyHashCode = RegisterProperty(typeof(LibraryInfo), "ListImage", typeof(ThumbnailProperties), false, true);
			ThumbnailImagePropertiesPropertyHashCode = RegisterProperty(typeof(LibraryInfo), "ThumbnailImage", typeof(ThumbnailProperties), false, true);
			TitlePropertyHashCode = RegisterProperty(typeof(LibraryInfo), "Title", typeof(string), false, false);
			
			// Map serialization names to new hash values
			propertyHashMapping = new Hashtable();

			// These eight names match the eight properties registered above, so every one of them
			// gets a mapping entry.
			string[] propertyNames = new string[]
				{
					"Author", 
					"Company", 
					"Title", 
					"Description", 
					"Keywords", 
					"ListImage", 
					"IconImage", 
					"ThumbnailImage"
				};

			// Since we are accessing a static method that is common across all library types, we must sync this map to avoid access
			// violations on the hash object.
			lock(propertyHashMapping) {

				// Key is the hash built from the fixed type-name string, value is the hash built
				// from typeof(LibraryInfo); Hashtable.Add throws on a duplicate key, so the names
				// must stay distinct.
				foreach(string propertyName in propertyNames)
					propertyHashMapping.Add(PropertyBag.GeneratePropertyHashCode("Dundas.Diagramming.Library.LibraryInfo", propertyName),
						PropertyBag.GeneratePropertyHashCode(typeof(LibraryInfo), propertyName));
			}
		}

		/// <summary>
		/// Stores the image defaults and the empty keyword collection first and hooks events last,
		/// because each hook helper subscribes only to an image object that is already stored.
		/// </summary>
		public LibraryInfo() : base(true)
		{
			// Initialize the default thumbnail sizes.  It is important that we initialize
			// the thumbnail size here and not inherently allow for NULL thumbnail sizes.
			// If a consumer allows for NULL objects, when deserialized
			// the object won't preserve the settings specified below.
			this[ListImagePropertiesPropertyHashCode] = new ThumbnailProperties(new Size(16,16));
			// Sizes grow by use: 16x16 for the list image, 32x32 for the icon and 128x128 for the
			// thumbnail.
			this[IconImagePropertiesPropertyHashCode] = new ThumbnailProperties(new Size(32,32));
			this[ThumbnailImagePropertiesPropertyHashCode] = new ThumbnailProperties(new Size(128,128));						
			
			// Initialize keywords so collection is never null.
			this[KeywordsPropertyHashCode] = new KeywordCollection();
			
			HookImageEvents();
		}

		/// <summary>
		/// Attaches no image event hooks itself; Deserialize below is where the hooks are attached
		/// for archived data.
		/// </summary>
		[Description("Constructor.")]
		protected LibraryInfo(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// The base restores the stored values first, so the hooks below attach to the
			// deserialized image objects rather than to ones about to be replaced.
			base.Deserialize(archive);
			HookImageEvents();
		}

		public override void Dispose()
		{
			try {
				// Skipped on a repeated Dispose; the finally makes base.Dispose run even if
				// unhooking throws.
				if(! this.Disposed) {
					UnhookImageEvents();
				}
			} finally {
				base.Dispose();
			}
		}

		/// <summary>
		/// Each hook and unhook helper tolerates a null image, in which case nothing is subscribed
		/// or removed.
		/// </summary>
		private void HookIconImageEvents()
		{
			if(IconImage != null)
				IconImage.PropertyChanged += new PropertyChangedEventHandler(IconImage_PropertyChanged);
		}

		private void HookImageEvents()
		{
			HookListImageEvents();
			HookIconImageEvents();
			HookThumbnailImageEvents();
		}

		private void HookListImageEvents()
		{
			if(ListImage != null)
				ListImage.PropertyChanged += new PropertyChangedEventHandler(ListImage_PropertyChanged);
		}

		private void HookThumbnailImageEvents()
		{
			if(ThumbnailImage != null)
				ThumbnailImage.PropertyChanged += new PropertyChangedEventHandler(ThumbnailImage_PropertyChanged);
		}

		/// <summary>
		/// Relays only two names from the icon settings: AutoGenerate becomes IconAutoGenerate and
		/// Image becomes IconImage, and any other name is dropped; the list and thumbnail handlers
		/// follow the same pattern with List and Thumbnail prefixes.
		/// </summary>
		protected virtual void IconImage_PropertyChanged(object sender, PropertyChangedEventArgs e) 
		{
			if (e.PropertyName == "AutoGenerate") {
				RaisePropertyChangedEvent("IconAutoGenerate");
			} else if (e.PropertyName == "Image") {
				RaisePropertyChangedEvent("IconImage");
			}
		}

		protected virtual void ListImage_PropertyChanged(object sender, PropertyChangedEventArgs e) 
		{
			if (e.PropertyName == "AutoGenerate") {
				RaisePropertyChangedEvent("ListAutoGenerate");
			} else if (e.PropertyName == "Image") {
				RaisePropertyChangedEvent("ListImage");
			}
		}

		[Description("Attempts to map a hash code from an old value to a new value for fixed size property bags.")]
		protected override int MapFixedSizeHashCode(int hashCode)
		{
			// Since we are accessing a static method that is common across all library types, we must sync this map to avoid access
			// violations on the hash object.
			lock(propertyHashMapping) {

				// A hash found in the table is translated; any other hash falls through to the
				// base mapping after the lock is released.
				if(propertyHashMapping.ContainsKey(hashCode))
					return (int)propertyHashMapping[hashCode];
			}
			
			return base.MapFixedSizeHashCode(hashCode);
		}

		protected virtual void ThumbnailImage_PropertyChanged(object sender, PropertyChangedEventArgs e) 
		{
			if (e.PropertyName == "AutoGenerate") {
				RaisePropertyChangedEvent("ThumbnailAutoGenerate");
			} else if (e.PropertyName == "Image") {
				RaisePropertyChangedEvent("ThumbnailImage");
			}
		}

		/// <summary>
		/// A new delegate built from the same method and instance equals the one added by the hook,
		/// so the -= removes that subscription.
		/// </summary>
		private void UnhookIconImageEvents()
		{
			if(IconImage != null)
				IconImage.PropertyChanged -= new PropertyChangedEventHandler(IconImage_PropertyChanged);
		}

		private void UnhookImageEvents()
		{
			UnhookListImageEvents();
			UnhookIconImageEvents();
			UnhookThumbnailImageEvents();
		}

		private void UnhookListImageEvents()
		{
			if(ListImage != null)
				ListImage.PropertyChanged -= new PropertyChangedEventHandler(ListImage_PropertyChanged);
		}

		private void UnhookThumbnailImageEvents()
		{
			if(ThumbnailImage != null)
				ThumbnailImage.PropertyChanged -= new PropertyChangedEventHandler(ThumbnailImage_PropertyChanged);
		}

		[Description("The name of the person that authored the library.")]
		public string Author {
			get {
				return this[AuthorPropertyHashCode] as string;
			}
			set {
				this[AuthorPropertyHashCode] = value;
			}
		}

		[Description("The name of the company that authored the library.")]
		public string Company {
			get {
				return this[CompanyPropertyHashCode] as string;
			}
			set {
				this[CompanyPropertyHashCode] = value;
			}
		}

		[Description("Describes the purpose and intent of the library.")]
		[Editor(typeof(MultilineTextEditor),typeof(UITypeEditor))]
		public string Description {
			get {
				return this[DescriptionPropertyHashCode] as string;
			}
			set {
				this[DescriptionPropertyHashCode] = value;
			}
		}

		[Description("Specifies the source for the library's icon.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ThumbnailProperties IconImage {
			get {
				return this[IconImagePropertiesPropertyHashCode] as ThumbnailProperties;
			}
			set {
				// Compares references, so assigning the instance already stored does nothing and
				// the handler is never added twice; unhooking before the store removes the handler
				// from the outgoing object, not the incoming one.
				if(value != this[IconImagePropertiesPropertyHashCode]) {

					//Unhook change events.
					UnhookIconImageEvents();
						
					this[IconImagePropertiesPropertyHashCode] = value;

					//Rehook change events.
					HookIconImageEvents();
				}
			}
		}

		[Description("A collection of keywords that describes the library's purpose and contents.")]
		[MergableProperty(false)]
		public KeywordCollection Keywords {
			get {
				return this[KeywordsPropertyHashCode] as KeywordCollection;
			}
			// Stores whatever is assigned, including null; only the constructor supplies a
			// non-null collection.
			set {
				this[KeywordsPropertyHashCode] = value;
			}
		}

		[Description("Specifies the source for the library's list image.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ThumbnailProperties ListImage {
			get {
				return this[ListImagePropertiesPropertyHashCode] as ThumbnailProperties;
			}
			set {
				if(value != this[ListImagePropertiesPropertyHashCode]) {

					//Unhook change events.
					UnhookListImageEvents();
						
					this[ListImagePropertiesPropertyHashCode] = value;

					//Rehook change events.
					HookListImageEvents();
				}
			}
		}

		[Description("Specifies the source for the library's thumbnail.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ThumbnailProperties ThumbnailImage {
			get {
				return this[ThumbnailImagePropertiesPropertyHashCode] as ThumbnailProperties;
			}
			set {
				if(value != this[ThumbnailImagePropertiesPropertyHashCode]) {
					
					//Unhook change events.
					UnhookThumbnailImageEvents();
						
					this[ThumbnailImagePropertiesPropertyHashCode] = value;

					//Rehook change events.
					HookThumbnailImageEvents();																						
				}
			}
		}

		[Description("Title of the library.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(false)]
		public string Title {
			get {
				return this[TitlePropertyHashCode] as string;
			}
			set {
				this[TitlePropertyHashCode] = value;
			}
		}
	}
}
