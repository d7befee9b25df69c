/*
 * Declares the template metadata type, which keeps its author, company, title, description,
 * keywords and three image settings in an inherited property bag keyed by integer hash codes. The
 * static constructor registers those keys once and builds a table that maps hash codes made from a
 * literal type-name string onto the registered ones, and the bag consults it through
 * MapFixedSizeHashCode. Both the default constructor and Deserialize fill or load the bag and then
 * subscribe to the PropertyChanged events of the list, icon and thumbnail image objects. Each
 * event is re-raised under a prefixed name. Dispose and the image setters remove the subscriptions
 * again.
 */
namespace IxdaLio.DrariRix.Library
{
    #region Namespace imports
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;

    using IxdaLio.DrariRix.Design;
    using IxdaLio.Serialization;
    #endregion

    /// <summary>
    /// Summary description for TemplateInfo.
    /// </summary>
    [DefaultProperty("Author")]
    public class TemplateInfo : PropertyBag, ICloneable {
        /// <summary>
        /// The static constructor runs once per type, before any instance exists, so every key
        /// field below is set before the constructors and property accessors use it as a bag index.
        /// </summary>
        [Description("Constructor.")]
        static TemplateInfo() {
            // Each registration returns the integer key for one named property. Every property
            // passes true as the last argument except Title, which passes false.
            AuthorPropertyHashCode = RegisterProperty(typeof(TemplateInfo), "Author", typeof(string), false,
                                                      true);
            CompanyPropertyHashCode = RegisterProperty(typeof(TemplateInfo), "Company", typeof(string), false,
                                                       true);
            DescriptionPropertyHashCode = RegisterProperty(typeof(TemplateInfo), "Description",
                                                           typeof(string), false, true);
            IconImagePropertiesPropertyHashCode = RegisterProperty(typeof(TemplateInfo), "IconImage",
                                                                   typeof(ThumbnailProperties), false, true);
            KeywordsPropertyHashCode = RegisterProperty(typeof(TemplateInfo), "Keywords",
                                                        typeof(KeywordCollection), false, true);
            ListImagePropertiesPropertyHashCode = RegisterProperty(typeof(TemplateInfo), "ListImage",
                                                                   typeof(ThumbnailProperties), false, true);
            // The table must exist before the lock and Add loop below.
            propertyHashMapping = new Hashtable();
            ThumbnailImagePropertiesPropertyHashCode = RegisterProperty(typeof(TemplateInfo), "ThumbnailImage",
                                                                        typeof(ThumbnailProperties),
                                                                        false, true);
            TitlePropertyHashCode = RegisterProperty(typeof(TemplateInfo), "Title", typeof(string), false,
                                                     false);

            // The string list holds the names added to the mapping. It covers the same eight
            // properties registered above.
            string[] properties = new string[] {
                                                   "Author",
                                                   "Company",
                                                   "Title",
                                                   "Description",
                                                   "Keywords",
                                                   "ListImage",
                                                   "IconImage",
                                                   "ThumbnailImage"
                                               };
            // For each name, the hash code built from the literal type-name string becomes a key
            // whose value is the hash code built from typeof(TemplateInfo). Adding the same key
            // twice would throw, so the names must stay distinct.
            lock (propertyHashMapping)
                foreach (string property in properties)
                    propertyHashMapping.Add(GeneratePropertyHashCode(
                                                "Dundas.Diagramming.Library.TemplateInfo",
                                                property),
                                            GeneratePropertyHashCode(
                                                    typeof(TemplateInfo), property));
        }
        
        /// <summary>
        /// Fills the bag with defaults: square images of 16, 32 and 128 pixels, and an empty
        /// keyword collection. The string properties stay unset, so their getters return null.
        /// </summary>
        public TemplateInfo() : base(true) {
            // populate property bag with default values
            this[ListImagePropertiesPropertyHashCode] = new ThumbnailProperties(new Size(16, 16));
            // AutoGenerate is set through the getter, so each image object must be stored before
            // its line. These changes happen before HookImageEvents, so they are not forwarded as
            // prefixed events.
            ListImage.AutoGenerate = true;
            this[IconImagePropertiesPropertyHashCode] = new ThumbnailProperties(new Size(32, 32));
            IconImage.AutoGenerate = true;
            this[ThumbnailImagePropertiesPropertyHashCode] = new ThumbnailProperties(new Size(128, 128));
            ThumbnailImage.AutoGenerate = true;

            // Keywords therefore starts as an empty collection rather than null.
            this[KeywordsPropertyHashCode] = new KeywordCollection();

            // Subscribes only once all three image objects are in the bag, so each one gets
            // exactly one handler.
            HookImageEvents();
        }

        /// <summary>Constructor.</summary>
        [Description("Constructor.")]
        protected TemplateInfo(StructuredDeserializationArchive archive) : base(archive) { }

        /// <summary>Deserializes the object using the given archive.</summary>
        /// <param name="archive">The archive to deserialize from.</param>
        [Description("Deserializes the object using the given archive.")]
        public override void Deserialize(StructuredDeserializationArchive archive) {
            // The archive constructor hooks nothing itself, so the image objects loaded here must
            // be subscribed afterwards.
            base.Deserialize(archive);
            HookImageEvents();
        }

        /// <summary>Disposes of the object and frees any used resources.</summary>
        public override void Dispose() {
            // Unhooking happens only on the first Dispose call. The finally block still runs
            // base.Dispose if unhooking throws.
            try { if (!Disposed) UnhookImageEvents(); }
            finally { base.Dispose(); }
        }

        /// <summary>
        /// Each Hook helper skips a null image, so clearing an image through its setter leaves
        /// nothing subscribed.
        /// </summary>
        private void HookIconImageEvents() {
            if (IconImage != null) IconImage.PropertyChanged += IconImage_PropertyChanged;
        }

        /// <summary>
        /// Must be paired with UnhookImageEvents on the same objects. Calling it twice on unchanged
        /// images would add each handler a second time.
        /// </summary>
        private void HookImageEvents() {
            HookListImageEvents();
            HookIconImageEvents();
            HookThumbnailImageEvents();
        }

        private void HookListImageEvents() {
            if (ListImage != null) ListImage.PropertyChanged += ListImage_PropertyChanged;
        }

        private void HookThumbnailImageEvents() {
            if (ThumbnailImage != null) ThumbnailImage.PropertyChanged += ThumbnailImage_PropertyChanged;
        }

        /// <summary>Handles the IconImage property changed event of the Image property.</summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The property changed arguments for the event.</param>
        protected virtual void IconImage_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Forwards the change with a prefix, so an AutoGenerate change on the icon image is
            // raised as "IconAutoGenerate".
            RaisePropertyChangedEvent("Icon" + e.PropertyName);
        }

        /// <summary>Handles the ListImage property changed event of the Image property.</summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The property changed arguments for the event.</param>
        protected virtual void ListImage_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // A change on the list image is raised with the "List" prefix, such as
            // "ListAutoGenerate".
            RaisePropertyChangedEvent("List" + e.PropertyName);
        }

        /// <summary>Attempts to map a hash code from an old value to a new value for fixed size property bags.</summary>
        /// <param name="hashCode">The hash code to map.</param>
        /// <returns>The mapped hash code value.</returns>
        [ Description("Attempts to map a hash code from an old value to a new value for fixed size property bags.") ]
        protected override int MapFixedSizeHashCode(int hashCode) {
            // The lookup runs under the same lock as the static filling loop. A hash code found in
            // the table returns its registered counterpart. Any other hash code goes to the base
            // mapping.
            lock (propertyHashMapping)
                if (propertyHashMapping.ContainsKey(hashCode)) return (int)propertyHashMapping[hashCode];
            return base.MapFixedSizeHashCode(hashCode);
        }

        /// <summary>Handles the ThumbnailImage property changed event of the Image property.</summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The property changed arguments for the event.</param>
        protected virtual void ThumbnailImage_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // A change on the thumbnail image is raised with the "Thumbnail" prefix.
            RaisePropertyChangedEvent("Thumbnail" + e.PropertyName);
        }

        private void UnhookIconImageEvents() {
            if (IconImage != null) IconImage.PropertyChanged -= IconImage_PropertyChanged;
        }

        /// <summary>
        /// Unhooks the same three objects in the same order as HookImageEvents. It reads them from
        /// the bag, so it must run before they are replaced or cleared.
        /// </summary>
        private void UnhookImageEvents() {
            UnhookListImageEvents();
            UnhookIconImageEvents();
            UnhookThumbnailImageEvents();
        }

        private void UnhookListImageEvents() {
            if (ListImage != null) ListImage.PropertyChanged -= ListImage_PropertyChanged;
        }

        private void UnhookThumbnailImageEvents() {
            if (ThumbnailImage != null) ThumbnailImage.PropertyChanged -= ThumbnailImage_PropertyChanged;
        }


        [Description("The name of the person that authored the template.")]
        public string Author {
            // Each getter casts with as, so an unset value or a value of another type reads as
            // null.
            get { return this[AuthorPropertyHashCode] as string; }
            set { this[AuthorPropertyHashCode] = value; }
        }

        [Description("The name of the company that authored the template.")]
        public string Company {
            get { return this[CompanyPropertyHashCode] as string; }
            set { this[CompanyPropertyHashCode] = value; }
        }

        [Description("Describes the purpose and intent of the template.")]
        [Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
        public string Description {
            get { return this[DescriptionPropertyHashCode] as string; }
            set { this[DescriptionPropertyHashCode] = value; }
        }

        [Description("Specifies the source for the template's icon.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ThumbnailProperties IconImage {
            get { return this [ IconImagePropertiesPropertyHashCode ] as ThumbnailProperties; }
            set { 
                // This is a reference comparison. Assigning the instance already stored does
                // nothing, so no duplicate handler is attached.
                if (value != this[IconImagePropertiesPropertyHashCode]) {
                    // The old object is unhooked before it is replaced. Otherwise it would keep
                    // raising events through this template.
                    UnhookIconImageEvents();
                    this[IconImagePropertiesPropertyHashCode] = value;
                    // The new object is hooked after it is stored, because the hook helper reads
                    // it back from the bag. A null value leaves nothing hooked.
                    HookIconImageEvents();
                }
            }
        }

        [MergableProperty(false)]
        [Description("A collection of keywords that describes the template's purpose and contents.")]
        public KeywordCollection Keywords {
            // The setter stores any collection, including null, with no event wiring.
            get { return this[KeywordsPropertyHashCode] as KeywordCollection; }
            set { this[KeywordsPropertyHashCode] = value; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the source for the template's list image.")]
        public ThumbnailProperties ListImage {
            get { return this [ ListImagePropertiesPropertyHashCode ] as ThumbnailProperties; }
            set {
                // Uses the same unhook, store, hook order as IconImage, for the same reasons.
                if (value != this[ListImagePropertiesPropertyHashCode]) {
                    UnhookListImageEvents();
                    this[ListImagePropertiesPropertyHashCode] = value;
                    HookListImageEvents();
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Specifies the source for the template's thumbnail.")]
        public ThumbnailProperties ThumbnailImage
        {
            get { return this [ ThumbnailImagePropertiesPropertyHashCode ] as ThumbnailProperties; }
            set {
                // The same reference check and hook order apply as for the other two image
                // setters.
                if (value != this[ThumbnailImagePropertiesPropertyHashCode]) {
                    UnhookThumbnailImageEvents();
                    this[ThumbnailImagePropertiesPropertyHashCode] = value;
                    HookThumbnailImageEvents();
                }
            }
        }

        [Browsable(false)]
        [Description("Title of the template.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public string Title {
            // Title is hidden from property grids by Browsable(false), but it is still read and
            // written through the bag like the other strings.
            get { return this[TitlePropertyHashCode] as string; }
            set { this[TitlePropertyHashCode] = value; }
        }


        /// <summary>
        /// The static readonly keys are fixed by the static constructor and shared by all instances
        /// as indexes into each instance's bag.
        /// </summary>
        private static readonly int AuthorPropertyHashCode;
        private static readonly int CompanyPropertyHashCode;
        private static readonly int DescriptionPropertyHashCode;
        private static readonly int IconImagePropertiesPropertyHashCode;
        private static readonly int KeywordsPropertyHashCode;
        private static readonly int ListImagePropertiesPropertyHashCode;
        /// <summary>
        /// Not readonly. It is created in the static constructor, filled there, and only read later
        /// under a lock in MapFixedSizeHashCode.
        /// </summary>
        private static Hashtable propertyHashMapping;
        private static readonly int ThumbnailImagePropertiesPropertyHashCode;
        private static readonly int TitlePropertyHashCode;
    }
}
