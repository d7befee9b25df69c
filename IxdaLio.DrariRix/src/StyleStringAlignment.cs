/*
 * Holds a StringAlignment style value that is either assigned locally or read from another
 * StyleStringAlignment serving as its source, and relays change notifications along that link.
 * While not local, an instance sits in its source's dependants table. The source's OnValueChanging
 * and OnValueChanged walk that table so followers re-raise the notification with the original
 * Source. Current prefers the local flag, then the source chain, and otherwise uses the stored
 * value, which starts as Center. Setting Local, clearing it, copying, changing the source and
 * disposing each adjust the table entry so that it matches the flag and source.
 */
namespace IxdaLio.DrariRix {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;

	using IxdaLio.Serialization;
	using IxdaLio.Utility;

    public sealed class StyleStringAlignment: BaseStyleProperty, IBasicTypeStyleProperty {

    #region FIELDS

        /// <summary>
        /// Hashtable used as a set of followers: keys are dependant instances and values are true.
        /// It is created lazily by Dependants and set to null by Dispose.
        /// </summary>
        Hashtable dependants;
        /// <summary>
        /// Source consulted while isLocal is false; null means the stored alignment is used.
        /// </summary>
        StyleStringAlignment external;
        /// <summary>
        /// While true, reads ignore the source and this instance is absent from the source's table.
        /// </summary>
        bool isLocal;
        /// <summary>
        /// Assigned alignment, or Center when none was given or after ClearLocalValue.
        /// </summary>
        StringAlignment local;

    #endregion

    #region CREATION

        public StyleStringAlignment(string name)
            : base(name)
        {
            local = DefaultValue;
            isLocal = false;
            InitializationCompleted = true;
        }

        public StyleStringAlignment(string name, BaseStyleProperty parent)
            : base(name, parent)
        {
            local = DefaultValue;
            isLocal = false;
            InitializationCompleted = true;
        }

        /// <summary>
        /// Builds a follower: with the flag false, HookExternalSourceEvents adds this instance to
        /// external's table when Root is a Style. A null source throws ArgumentNullException.
        /// </summary>
        public StyleStringAlignment(string name, StyleStringAlignment external)
            : base(name)
        {
            if (external == null) {
                throw new ArgumentNullException("external");
            }
            local = DefaultValue;
            this.external = external;
            isLocal = false;
            HookExternalSourceEvents();
            InitializationCompleted = true;
        }

        public StyleStringAlignment(string name, StringAlignment local)
            : base(name)
        {
            this.local = local;
            isLocal = true;
            InitializationCompleted = true;
        }

        public StyleStringAlignment(string name, BaseStyleProperty parent, StyleStringAlignment external)
            : base(name, parent)
        {
            if (external == null) {
                throw new ArgumentNullException("external");
            }
            local = DefaultValue;
            this.external = external;
            isLocal = false;
            HookExternalSourceEvents();
            InitializationCompleted = true;
        }

        public StyleStringAlignment(string name, BaseStyleProperty parent, StringAlignment local)
            : base(name, parent)
        {
            this.local = local;
            isLocal = true;
            InitializationCompleted = true;
        }

        /// <summary>
        /// Stores a source but leaves it unhooked because the flag is true; the source becomes
        /// visible only after ClearLocalValue.
        /// </summary>
        public StyleStringAlignment(string name, StringAlignment local, StyleStringAlignment external)
            : base(name)
        {
            if (external == null) {
                throw new ArgumentNullException("external");
            }
            this.local = local;
            this.external = external;
            isLocal = true;
            InitializationCompleted = true;
        }

        public StyleStringAlignment(string name, BaseStyleProperty parent, StringAlignment local, StyleStringAlignment external)
            : base(name, parent)
        {
            if (external == null) {
                throw new ArgumentNullException("external");
            }
            this.local = local;
            this.external = external;
            isLocal = true;
            InitializationCompleted = true;
        }

    #endregion

    #region METHODS

        /// <summary>
        /// Drops the local alignment and follows the source again. Nothing happens when the
        /// property is non-local and already holds Center. Events fire only if the values compared
        /// differ: the source's Current against the stored alignment, or without a source the
        /// stored alignment against Center. A local Far cleared over a source reading Far raises
        /// nothing.
        /// </summary>
        public override void ClearLocalValue() {
            if (this.isLocal || this.local != StyleStringAlignment.DefaultValue) {
                bool raiseEvents = (this.external != null && this.external.Current != this.local) || (this.external == null && this.local != StyleStringAlignment.DefaultValue);
                if (raiseEvents) {
                    this.RaiseValueChangingEvent(this);
                }
                // A local instance was unhooked when it became local, so it registers again before
                // the flag is reset.
                if (this.isLocal) {
                    this.HookExternalSourceEvents();
                }
                this.local = StyleStringAlignment.DefaultValue;
                this.isLocal = false;
                if (raiseEvents) {
                    this.RaiseValueChangedEvent(this);
                }
            }
        }

        /// <summary>
        /// The new instance starts with only Name and Parent; CopyValue then moves source,
        /// alignment and flag across and hooks to match.
        /// </summary>
        public override object Clone() {
            StyleStringAlignment result = null;
            if (Parent == null) {
                result = new StyleStringAlignment(Name);
            }
            else {
                result = new StyleStringAlignment(Name, Parent);
            }
            CopyValue(result);
            return result;
        }

        public StringAlignment CloneCurrentValue() {
            return this.Current;
        }

        public void CopyValue(StyleStringAlignment copyTo) {
            // Captured before any field changes, so copyTo's events fire only when its Current
            // will differ from this one's, with changing before the fields move and changed after.
            bool raiseEvents = this.Current != copyTo.Current;
            if (raiseEvents) {
                copyTo.RaiseValueChangingEvent(copyTo);
            }
            // A non-local copyTo leaves its old source's table and joins the new one's; a local
            // copyTo just stores the reference.
            if (copyTo.external != this.external) {
                if (!copyTo.IsLocal) {
                    copyTo.UnhookExternalSourceEvents();
                }
                copyTo.external = this.external;
                if (!copyTo.IsLocal) {
                    copyTo.HookExternalSourceEvents();
                }
            }
            copyTo.local = this.local;
            // A differing flag is copied and the registration adjusted: a copyTo turning local is
            // removed from the table, and one turning non-local joins the source assigned above.
            if (copyTo.isLocal != this.isLocal) {
                copyTo.isLocal = this.isLocal;
                if (copyTo.IsLocal) {
                    copyTo.UnhookExternalSourceEvents();
                }
                else {
                    copyTo.HookExternalSourceEvents();
                }
            }
            if (raiseEvents) {
                copyTo.RaiseValueChangedEvent(copyTo);
            }
        }

        object IBasicTypeStyleProperty.CloneCurrentValue() {
            return this.CloneCurrentValue();
        }

        /// <summary>
        /// Runs the cleanup only once; base.Dispose is in finally so it runs even if unhooking
        /// throws.
        /// </summary>
        public override void Dispose() {
			try {
				if (!Disposed) {
					if (!IsLocal) {
						UnhookExternalSourceEvents();
					}
					external = null;
					dependants = null;
				}
			}
			finally {
				base.Dispose();
			}
        }

        /// <summary>
        /// Requires a source and a Style as Root; because keys are instances, a repeated hook does
        /// not add a second entry.
        /// </summary>
        void HookExternalSourceEvents() {
            if (external != null && Root is Style) {
                external.Dependants[this] = true;
            }
        }

        /// <summary>
        /// When not local, or when replacing is requested, the source's current alignment (Center
        /// without a source) is stored through Local, which raises events and unhooks.
        /// </summary>
        public override void Localize(bool replaceCurrentLocalValue) {
            if (replaceCurrentLocalValue || (!IsLocal)) {
                StringAlignment localValue = DefaultValue;
                if (external != null) {
                    localValue = external.CloneCurrentValue();
                }
                Local = localValue;
            }
        }

        public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent) {
            // Throws InvalidCastException if mergeWith is not a StyleStringAlignment.
            return Merge((StyleStringAlignment)mergeWith, parent);
        }

        public StyleStringAlignment Merge(StyleStringAlignment mergeWith, BaseStyleProperty parent) {
            // This side's name is kept unless it is empty; "" with "Title" yields "Title", and
            // "Left" with "Right" yields "Left".
            string newName = (Name == mergeWith.Name) ? Name : (Name.Length == 0) ? mergeWith.Name : Name;
            // The source is chosen the same way: this side's unless it is null.
            StyleStringAlignment newExternal = (external == mergeWith.external) ? external : (external == null) ? mergeWith.external : external;
            // Local on either side makes the result local, preferring this side's alignment; the
            // branches differ only in which constructor fits the presence of parent and source.
            if (IsLocal || mergeWith.IsLocal) {
                StringAlignment newLocal = (IsLocal) ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
                if (parent != null && newExternal != null) {
                    return new StyleStringAlignment(newName, parent, newLocal, newExternal);
                }
                else if (parent != null) {
                    return new StyleStringAlignment(newName, parent, newLocal);
                }
                else if (newExternal != null) {
                    return new StyleStringAlignment(newName, newLocal, newExternal);
                }
                else {
                    return new StyleStringAlignment(newName, newLocal);
                }
            }
            else {
                if (parent != null && newExternal != null) {
                    return new StyleStringAlignment(newName, parent, newExternal);
                }
                else if (parent != null) {
                    return new StyleStringAlignment(newName, parent);
                }
                else if (newExternal != null) {
                    return new StyleStringAlignment(newName, newExternal);
                }
                else {
                    return new StyleStringAlignment(newName);
                }
            }
        }

        /// <summary>
        /// Keeps e.Source from the first property, so a chain A → B → C tells C that A changed;
        /// ignored if this instance is local or follows another source.
        /// </summary>
        void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e) {
            if (sender == external && !IsLocal) {
                RaiseValueChangedEvent(e.Source);
            }
        }

        void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e) {
            if (sender == external && !IsLocal) {
                RaiseValueChangingEvent(e.Source);
            }
        }

        /// <summary>
        /// Base handlers first, then followers; forwarding is skipped while Deserializing.
        /// </summary>
        protected override void OnValueChanged(StylePropertyValueChangedEventArgs e) {
            base.OnValueChanged(e);
            if (!Deserializing && dependants != null) {
                foreach (StyleStringAlignment dependant in this.dependants.Keys) {
                    dependant.OnExternalSourceValueChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Followers are told first, then this property's own handlers, mirroring OnValueChanged.
        /// </summary>
        protected override void OnValueChanging(StylePropertyValueChangedEventArgs e) {
            if (!Deserializing && dependants != null) {
                foreach (StyleStringAlignment dependant in this.dependants.Keys) {
                    dependant.OnExternalSourceValueChanging(this, e);
                }
            }
            base.OnValueChanging(e);
        }

        /// <summary>
        /// Returns Current, so a follower yields its source's alignment.
        /// </summary>
        public static implicit operator StringAlignment(StyleStringAlignment obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return obj.Current;
        }

        public override void SetExternalSource(IStyleProperty external, bool keepLocalValue) {
            // A source of any other type becomes null through as, detaching this property.
            this.SetExternalSource((external as StyleStringAlignment), keepLocalValue);
        }

        public void SetExternalSource(StyleStringAlignment external, bool keepLocalValue) {
            // The delay brackets changes that can alter the visible value: clearing a local
            // alignment, or a non-local property switching sources. The finally block ends the
            // delay even when an exception escapes.
            bool delayValueChangedEvent = (IsLocal && !keepLocalValue) || (!IsLocal && this.external != external);
			if (delayValueChangedEvent) {
				DelayValueChangedEvent(true, true);
			}
			try {
	            // A local property only stores the new source; a non-local one also moves its
	            // registration.
	            if (this.external != external) {
					if (!IsLocal) {
						UnhookExternalSourceEvents();
					}
					this.external = external;
					if (!IsLocal) {
						HookExternalSourceEvents();
					}
				}
                // When keepLocalValue is false, ClearLocalValue switches to the new source and
                // raises events if the alignment changes.
                if (!keepLocalValue) {
                    ClearLocalValue();
                }
			}
			finally {
				if (delayValueChangedEvent) {
					DelayValueChangedEvent(false, true);
				}
			}
        }

        /// <summary>
        /// Uses the field rather than Dependants so that removing never creates a table.
        /// </summary>
        void UnhookExternalSourceEvents() {
            if (external != null && external.dependants != null && Root is Style) {
                external.dependants.Remove(this);
            }
        }

    #endregion

    #region PROPERTIES

        object IBasicTypeStyleProperty.Current {
            get {
                return this.Current;
            }
        }

		[Hookable(false)]
		[Recordable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue {
			get {
				return DefaultValue;
			}
		}

		object IBasicTypeStyleProperty.External {
			get {
				return External;
			}
		}

        object IBasicTypeStyleProperty.Local {
            get {
                return this.Local;
            }
			set {
				// InvalidCastException for a value that is not a StringAlignment; null fails with
				// NullReferenceException when unboxed.
				Local = (StringAlignment)value;
			}
        }

		[Browsable(false)]
		public StringAlignment Current {
			// Without a source and without the flag, the stored alignment is returned; that is
			// Center unless CopyValue copied another.
			get {
				if (isLocal) {
					return this.local;
				}
				if (external == null){
					return this.local;
    	    	}
				return this.external.Current;
			}
		}

		[Recordable(false)]
		[Hookable(false)]
        public static StringAlignment DefaultValue {
            get {
                return StringAlignment.Center;
            }
        }

        /// <summary>
        /// Never creates a table once Disposed is set, so a disposed instance returns null here.
        /// </summary>
        Hashtable Dependants {
            get {
                if (dependants == null && !Disposed) {
                    dependants = new Hashtable();
                }
                return dependants;
            }
        }

		[Browsable(false)]
        public StringAlignment External {
            get {
                // Throws whenever no source is set, whether or not the property is local.
                if (external == null) {
                    throw new NullReferenceException("External sender for style property is not assigned!");
                }
                return this.external.Current;
            }
        }

		[Browsable(false)]
		public bool IsLocal {
			get {
				return this.isLocal;
			}
		}

		[Browsable(false)]
        public StringAlignment Local {
            get {
                return this.local;
            }
            set {
                // Becoming local raises events even for an equal alignment, since the source stops
                // applying; repeating the same alignment on a local property is a no-op.
                if (!isLocal || this.local != value) {
                    this.RaiseValueChangingEvent(this);
                    if (!isLocal) {
                        UnhookExternalSourceEvents();
                    }
                    this.local = value;
                    this.isLocal = true;
                    this.RaiseValueChangedEvent(this);
                }
            }
        }

    #endregion
    }
}
