namespace IxdaLio.DrariRix.Searching
{
    #region Namespace imports
    using System;
    using System.ComponentModel;

    using IxdaLio.Serialization;
    #endregion

    /// <summary>
    /// Searches for objects whose name matches a pattern.
    /// </summary>
    public class SearchForName : SearchExpression, ICloneable {
        /// <summary>Constructs a searcher.</summary>
        public SearchForName() { }

        /// <summary>Constructor.</summary>
        [ Description("Constructor.") ]
        protected SearchForName(StructuredDeserializationArchive archive) : base(archive) { }

        /// <summary>Constructs a searcher.</summary>
        public SearchForName(string pattern) {
            // The pattern-only form matches against the short name and ignores case by default.
            Pattern = pattern;
            MatchAgainstFullyQualifiedName = false;
            IgnoreCase = true;
        }

        /// <summary>Constructs a searcher.</summary>
        public SearchForName(string pattern, bool matchAgainstFullyQualifiedName) {
            Pattern = pattern;
            MatchAgainstFullyQualifiedName = matchAgainstFullyQualifiedName;
            IgnoreCase = true;
        }

        /// <summary>Constructs a searcher.</summary>
        public SearchForName(string pattern, bool matchAgainstFullyQualifiedName, bool ignoreCase) {
            Pattern = pattern;
            MatchAgainstFullyQualifiedName = matchAgainstFullyQualifiedName;
            IgnoreCase = ignoreCase;
        }

        #region Methods
        /// <summary>Returns whether the search can be applied to the given type.</summary>
        /// <param name="type">The type to test.</param>
        /// <returns>Always true.</returns>
        public override bool CanApplyToType(Type type) {
            // Every object has a name, so this search applies to any type.
            return true;
        }

        /// <summary>Clones the object.</summary>
        /// <returns>A clone of the object.</returns>
        public override object Clone() {
            // Clone goes through a public constructor, so each subclass overrides Clone to keep
            // its own type.
            return new SearchForName(Pattern, MatchAgainstFullyQualifiedName, IgnoreCase);
        }

        /// <summary>Deserializes the object using the given archive.</summary>
        /// <param name="archive">The archive to deserialize from.</param>
        [ Description("Deserializes the object using the given archive.") ]
        public override void Deserialize(StructuredDeserializationArchive archive) {
            base.Deserialize(archive);

            int version = archive.ReadVersion(1, 0, 0, 1);

            // Fields are read in the same order Serialize writes them: pattern, full-name flag,
            // then ignore-case.
            pattern = archive.ReadString();
            matchAgainstFullyQualifiedName = archive.ReadBoolean();
            if (version >= DottedVersion.BuildVersion(1, 0, 0, 1)) ignoreCase = archive.ReadBoolean();
            else ignoreCase = true;
        }

        /// <summary>Matches the given object's name against the pattern.</summary>
        /// <param name="obj">The object to match.</param>
        /// <returns>The result of the match.</returns>
        public override bool Match(BaseObject obj) {
            if (obj == null) throw new ArgumentNullException("obj");

            // The flag picks whether FullyQualifiedName or Name is the text handed to
            // MatchPattern.
            string text = MatchAgainstFullyQualifiedName ? obj.FullyQualifiedName : obj.Name;
            return MatchPattern(text);
        }

        /// <summary>Matches a specific pattern of text.</summary>
        /// <param name="text">The text to match.</param>
        /// <returns>The result of the match.</returns>
        protected virtual bool MatchPattern(string text) {
            // Whole-string equality, not a substring test. With IgnoreCase true, "Box" matches
            // "box" but not "Box1". RegexSearchForName overrides this.
            return string.Compare(Pattern, text, IgnoreCase) == 0;
        }

        /// <summary>Serializes the object using the given archive.</summary>
        /// <param name="archive">The archive to serialize to.</param>
        [ Description("Serializes the object using the given archive.") ]
        public override void Serialize(StructuredSerializationArchive archive) {
            base.Serialize(archive);

            // This version must stay in step with the check in Deserialize; raise both together
            // when a field is added.
            archive.WriteVersion(1, 0, 0, 1);

            archive.Write(pattern);
            archive.Write(matchAgainstFullyQualifiedName);
            archive.Write(ignoreCase);
        }
        #endregion

        #region Properties
        /// <summary>Gets or sets whether the search should ignore case or not.</summary>
        public virtual bool IgnoreCase {
            get { return ignoreCase; }
            set { ignoreCase = value; }
        }

        /// <summary>Gets or sets whether the fully qualified name is matched instead of the name.</summary>
        public virtual bool MatchAgainstFullyQualifiedName {
            get { return matchAgainstFullyQualifiedName; }
            set { matchAgainstFullyQualifiedName = value; }
        }

        /// <summary>Gets or sets the pattern to match against.</summary>
        public virtual string Pattern {
            get { return pattern; }
            set { pattern = value; }
        }
        #endregion

        #region Fields
        private bool ignoreCase;
        private bool matchAgainstFullyQualifiedName;
        private string pattern;
        #endregion
    }
}
