using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix {
    /// <summary>
    /// Favorites Location Usage Attribute class.
    /// </summary>
    [
    Description( "Favorites Location Usage Attribute class." ),
    AttributeUsage( AttributeTargets.Field )
    ]
    internal class FavoritesLocationUsageAttribute : Attribute {
        /// <summary>
        /// The optional condition object for this favorites location.
        /// </summary>
        [Description("The optional condition object for this favorites location.")]
        private FavoritesLocationConditionBase condition;

        /// <summary>
        /// The friendly text for the enum value.
        /// </summary>
        [Description("The friendly text for the enum value.")]
        private string friendlyText;

        /// <summary>
        /// The image resource name for the enum value.
        /// </summary>
        [Description("The image resource name for the enum value.")]
        private string imageResourceName;

        /// <summary>
        /// The locator object for this favorites location.
        /// </summary>
        [Description("The locator object for this favorites location.")]
        private FavoritesLocationLocatorBase locator;

        /// <summary>
        /// The valid modes bitmask for the enum value.
        /// </summary>
        [Description("The valid modes bitmask for the enum value.")]
        private DiagramModeUsageFlags validModes;
		
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public FavoritesLocationUsageAttribute( string friendlyText, string imageResourceName, DiagramModeUsageFlags validModes, FavoritesLocationLocatorType locatorType ) {
            // Every locator type is given a fresh locator instance, and the condition stays null
            // until the Condition property is set.
            this.friendlyText = friendlyText;
            this.imageResourceName = imageResourceName;
            this.validModes = validModes;
            switch ( locatorType ) {
                case FavoritesLocationLocatorType.ApplicationFolder:
                    this.locator = new ApplicationFolderLocator();
                    break;
                case FavoritesLocationLocatorType.SpecialFolder:
                    this.locator = new SpecialFolderLocator();
                    break;
                case FavoritesLocationLocatorType.LastLocation:
                    this.locator = new LastLocationLocator();
                    break;
                // Any locator type not listed here fails at construction, which happens when the
                // attribute is read by reflection.
                default:
                    throw new Exception( "Unhandled locator type" );
            }
        }

        /// <summary>
        /// The optional condition object for this favorites location.
        /// </summary>
        [Description("The optional condition object for this favorites location.")]
        public Type Condition {
            get {
                // Throws a NullReferenceException if no condition type was ever assigned, because
                // the condition field starts out null.
                return this.condition.GetType();
            }
            set {
                // The condition type needs a public parameterless constructor, because attribute
                // syntax can only supply a Type and not an instance.
                System.Reflection.ConstructorInfo constructor = value.GetConstructor( Type.EmptyTypes );
                if ( constructor == null ) {
                    throw new Exception( "There was no default constructor for the condition" );
                }
                // A type that does not derive from FavoritesLocationConditionBase ends up as null
                // here, and MeetsConditions then treats the location as unconditional.
                this.condition = constructor.Invoke( new object[]{} ) as FavoritesLocationConditionBase;
            }
        }

        /// <summary>
        /// The special folder ID for the special folder locator.
        /// </summary>
        [Description("The special folder ID for the special folder locator.")]
        public Environment.SpecialFolder FolderID {
            get {
                // Valid only while the locator is a special folder locator, so in an attribute
                // declaration Locator must be set to SpecialFolder before FolderID is read or
                // assigned.
                if ( !( this.locator is SpecialFolderLocator ) ) {
                    throw new Exception( "Current locator is not special folder locator" );
                }
                return ( this.locator as SpecialFolderLocator ).FolderID;
            }
            set {
                if ( !( this.locator is SpecialFolderLocator ) ) {
                    throw new Exception( "Current locator is not special folder locator" );
                }
                ( this.locator as SpecialFolderLocator ).FolderID = value;
            }
        }

        /// <summary>
        /// Gets the usage attribute for the given favorites location.
        /// </summary>
        [Description("Gets the usage attribute for the given favorites location.")]
        public static FavoritesLocationUsageAttribute GetAttribute( FavoritesLocation location ) {
            // Looks up the enum field by name, so a value with no named field, such as a combined
            // or out-of-range value, gives no match and returns null.
            System.Reflection.MemberInfo[] members = typeof( FavoritesLocation ).GetMember( location.ToString() );
            if ( members != null && members.Length == 1 ) {
                object[] attributes = members[0].GetCustomAttributes( typeof( FavoritesLocationUsageAttribute ), false );
                // Returns null unless the field carries exactly one attribute of this type.
                if ( attributes != null && attributes.Length == 1 ) {
                    return attributes[0] as FavoritesLocationUsageAttribute;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the location for the favorites location.
        /// </summary>
        [Description("Gets the location for the favorites location.")]
        public string GetLocation( DiagramFilePicker picker ) {
            return this.locator.GetLocation( picker );
        }

        /// <summary>
        /// Gets whether or not the location for the favorites location meets the conditions.
        /// </summary>
        [Description("Gets whether or not the location for the favorites location meets the conditions.")]
        public bool MeetsConditions( DiagramFilePicker picker ) {
            // A location with no condition always qualifies.
            return this.condition == null ? true : this.condition.MeetsConditions( picker );
        }

        /// <summary>
        /// The friendly text for the enum value.
        /// </summary>
        [Description("The friendly text for the enum value.")]
        public string FriendlyName {
            get {
                return this.friendlyText;
            }
            set {
                this.friendlyText = value;
            }
        }

        /// <summary>
        /// The image resource name for the enum value.
        /// </summary>
        [Description("The image resource name for the enum value.")]
        public string ImageResourceName {
            get {
                return this.imageResourceName;
            }
            set {
                this.imageResourceName = value;
            }
        }

        /// <summary>
        /// The application folder is the template's folder flag for the application folder locator.
        /// </summary>
        [Description("The application folder is the template's folder flag for the application folder locator.")]
        public bool IsTemplatesFolder {
            get {
                // Valid only while the locator is an application folder locator; any other locator
                // type throws here.
                if ( !( this.locator is ApplicationFolderLocator ) ) {
                    throw new Exception( "Current locator is not application folder locator" );
                }
                return ( this.locator as ApplicationFolderLocator ).TemplatesFolder;
            }
            set {
                if ( !( this.locator is ApplicationFolderLocator ) ) {
                    throw new Exception( "Current locator is not application folder locator" );
                }
                ( this.locator as ApplicationFolderLocator ).TemplatesFolder = value;
            }
        }

        /// <summary>
        /// The locator object for this favorites location.
        /// </summary>
        [Description("The locator object for this favorites location.")]
        public FavoritesLocationLocatorType Locator {
            get {
                return this.locator.LocatorType;
            }
            set {
                // Each assignment replaces the locator, which discards any FolderID or
                // IsTemplatesFolder set earlier, so set Locator before those properties.
                switch ( value ) {
                    case FavoritesLocationLocatorType.ApplicationFolder:
                        this.locator = new ApplicationFolderLocator();
                        break;
                    case FavoritesLocationLocatorType.SpecialFolder:
                        this.locator = new SpecialFolderLocator();
                        break;
                    case FavoritesLocationLocatorType.LastLocation:
                        this.locator = new LastLocationLocator();
                        break;
                    default:
                        throw new Exception( "Unhandled locator type" );
                }
            }
        }

        /// <summary>
        /// The valid modes bitmask for the enum value.
        /// </summary>
        [Description("The valid modes bitmask for the enum value.")]
        public DiagramModeUsageFlags ValidModes {
            get {
                return this.validModes;
            }
            set {
                this.validModes = value;
            }
        }

        /// <summary>
        /// Checks if the favorites location is valid for the given mode.
        /// </summary>
        [Description("Checks if the favorites location is valid for the given mode.")]
        public bool ValidForMode( DiagramFilePickerMode mode ) {
            // Each mode is tested against its own flag bit; a mode added to the enum without a
            // case here throws.
            switch( mode ) {
                case DiagramFilePickerMode.Diagram:
                    return ( this.validModes & DiagramModeUsageFlags.Diagram ) == DiagramModeUsageFlags.Diagram;
                case DiagramFilePickerMode.DiagramTemplate:
                    return ( this.validModes & DiagramModeUsageFlags.DiagramTemplate ) == DiagramModeUsageFlags.DiagramTemplate;
                default:
                    throw new Exception( "Unhandled file picker mode" );
            }
        }
    }
}
