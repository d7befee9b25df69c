namespace IxdaLio.DrariRix.Searching
{
    #region Namespace imports
    using System.ComponentModel;
    using System.Text.RegularExpressions;

    using IxdaLio.Serialization;
    #endregion

    /// <summary>
    /// Searches for a name using a regular expression string.
    /// </summary>
    public class RegexSearchForName : SearchForName {
        /// <summary>Constructor.</summary>
        [ Description("Constructor.") ]
        protected RegexSearchForName(StructuredDeserializationArchive archive) : base(archive) { }

        /// <summary>Constructs a searcher.</summary>
        public RegexSearchForName() { }

        /// <summary>Constructs a searcher.</summary>
        public RegexSearchForName(string pattern) : base(pattern) { }

        /// <summary>Constructs a searcher.</summary>
        public RegexSearchForName(string pattern, bool matchAgainstFullyQualifiedName) : base(pattern, matchAgainstFullyQualifiedName) { }

        /// <summary>Constructs a searcher.</summary>
        public RegexSearchForName(string pattern, bool matchAgainstFullyQualifiedName, bool ignoreCase) : 
                base(pattern, matchAgainstFullyQualifiedName, ignoreCase) { }

        #region Methods
        /// <summary>Rebuilds the regular expression from the pattern and ignore case setting.</summary>
        /// <returns>The regular expression.</returns>
        protected virtual Regex BuildRegex() {
            // Singleline lets '.' also match newline characters. The regex is rebuilt only from
            // the Pattern and IgnoreCase setters.
            if (IgnoreCase) return new Regex(Pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            else return new Regex(Pattern, RegexOptions.Singleline);
        }

        /// <summary>Clones the object.</summary>
        /// <returns>A clone of the object.</returns>
        public override object Clone() {
            return new RegexSearchForName(Pattern, MatchAgainstFullyQualifiedName, IgnoreCase);
        }

        /// <summary>Deserializes the object using the given archive.</summary>
        /// <param name="archive">The archive to deserialize from.</param>
        [ Description("Deserializes the object using the given archive.") ]
        public override void Deserialize(StructuredDeserializationArchive archive) {
            base.Deserialize(archive);

            // This class writes its own version block after the base class data, so the archive
            // holds both blocks in that order.
            archive.ReadVersion(1, 0, 0, 0);

            // The regex is read back as stored rather than rebuilt from the pattern.
            regex = archive.ReadObject() as Regex;
        }

        /// <summary>Matches a specific pattern of text using the regular expression.</summary>
        /// <param name="text">The text to match.</param>
        /// <returns>The result of the match.</returns>
        protected override bool MatchPattern(string text) {
            // Regex.Match succeeds on a match anywhere in the text unless the pattern is anchored;
            // with IgnoreCase, "box" matches "MyBox1".
            return Regex.Match(text).Success;
        }

        /// <summary>Serializes the object using the given archive.</summary>
        /// <param name="archive">The archive to serialize to.</param>
        [ Description("Serializes the object using the given archive.") ]
        public override void Serialize(StructuredSerializationArchive archive) {
            base.Serialize(archive);

            archive.WriteVersion(1, 0, 0, 0);

            // Order must match Deserialize: base data, then this version, then the regex object.
            archive.WriteObject(regex, true);
        }
        #endregion

        #region Properties
        /// <summary>Gets or sets whether the search should ignore case or not.</summary>
        public override bool IgnoreCase {
            get { return base.IgnoreCase; }
            set {
                if (IgnoreCase != value) {
                    base.IgnoreCase = value;
                    // Rebuilding on every change keeps the regex in step with the current pattern
                    // and case setting; an unchanged value skips the rebuild.
                    Regex = BuildRegex();
                }
            }
        }

        /// <summary>Gets or sets the pattern to match against.</summary>
        public override string Pattern {
            get { return base.Pattern; }
            set {
                if (Pattern != value) {
                    base.Pattern = value;
                    // An invalid pattern makes the Regex constructor throw here, after the new
                    // pattern has already been stored.
                    Regex = BuildRegex();
                }
            }
        }

        /// <summary>Gets or sets the regular expression used for matching.</summary>
        protected virtual Regex Regex {
            get { return regex; }
            set { regex = value; }
        }
        #endregion

        #region Fields
        private Regex regex;
        #endregion
    }
}
