namespace IxdaLio.DesktopHost.Modifiers
{
    /// <summary>
    /// Modifier Value class.
    /// </summary>
    public class ModifierValue
    {
        /// <summary>
        /// The force refresh flag for the value item
        /// </summary>
        private bool forceRefresh;

        /// <summary>
        /// The enabled value for the value item
        /// </summary>
        private bool itemEnabled;
        /// <summary>
        /// The latched (selected) value for the value item
        /// </summary>
        private bool itemLatched;
        /// <summary>
        /// The name for the value item
        /// </summary>
        private string itemName;
        /// <summary>
        /// The shortcut for the value item
        /// </summary>
        private System.Windows.Forms.Shortcut itemShortcut;
        /// <summary>
        /// The value for the value item
        /// </summary>
        private object itemValue;

        /// <summary>
        /// The PropertyChanged event, raised after any object property value has been changed.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModifierValue(object itemValue, string itemName)
        {
            // New items start enabled; Latched and ForceRefresh keep their false default, and the
            // shortcut stays at its default value.
            this.itemEnabled = true;
            this.itemValue = itemValue;
            this.itemName = itemName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ModifierValue(object itemValue, string itemName, System.Windows.Forms.Shortcut itemShortcut)
        {
            // Same as the two-argument constructor, but also stores the preferred shortcut.
            this.itemEnabled = true;
            this.itemValue = itemValue;
            this.itemName = itemName;
            this.itemShortcut = itemShortcut;
        }

        /// <summary>
        /// Raise the PropertyChanged event
        /// </summary>
        protected void RaisePropertyChangedEvent(string propertyName)
        {
            // With no handlers attached, nothing is raised and no event args are built.
            if (PropertyChanged != null)
            {
                System.ComponentModel.PropertyChangedEventArgs eventArgs = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// The enabled value of the value item.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return this.itemEnabled;
            }
            set
            {
                // Setting the current value again raises no event.
                if (this.Enabled != value)
                {
                    this.itemEnabled = value;
                    // The field is stored before the event is raised, so handlers read the new
                    // value.
                    this.RaisePropertyChangedEvent("Enabled");
                }
            }
        }

        /// <summary>
        /// The force refresh flag for the value item.
        /// </summary>
        public bool ForceRefresh
        {
            get
            {
                return this.forceRefresh;
            }
            set
            {
                // Changing this flag raises no event; it only affects later Value assignments.
                this.forceRefresh = value;
            }
        }

        /// <summary>
        /// The latched (i.e. selected) value of the value item.
        /// </summary>
        public bool Latched
        {
            get
            {
                return this.itemLatched;
            }
            set
            {
                if (this.Latched != value)
                {
                    this.itemLatched = value;
                    this.RaisePropertyChangedEvent("Latched");
                }
            }
        }

        /// <summary>
        /// The unique name of the value item.
        /// </summary>
        public string Name
        {
            get
            {
                return this.itemName;
            }
            set
            {
                // Strings compare by content here, so an equal name raises nothing.
                if (this.Name != value)
                {
                    this.itemName = value;
                    this.RaisePropertyChangedEvent("Name");
                }
            }
        }

        /// <summary>
        /// The preferred Shortcut for the modifier.
        /// </summary>
        public System.Windows.Forms.Shortcut PreferredShortcut
        {
            get
            {
                return this.itemShortcut;
            }
            set
            {
                if (value != this.PreferredShortcut)
                {
                    this.itemShortcut = value;
                    this.RaisePropertyChangedEvent("PreferredShortcut");
                }
            }
        }

        /// <summary>
        /// The value for the value item.
        /// </summary>
        public object Value
        {
            get
            {
                return this.itemValue;
            }
            set
            {
                // While ForceRefresh is set, every assignment raises PropertyChanged, even one
                // that stores the value it already holds.
                if (this.Value != value || this.ForceRefresh)
                {
                    this.itemValue = value;
                    this.RaisePropertyChangedEvent("Value");
                }
            }
        }
    }
}
