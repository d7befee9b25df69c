/*
 * Holds one Color style value that is either set locally or taken from another StyleOutlineColor
 * acting as its external source, and keeps change notifications flowing along that link. A
 * property that is not local registers itself in its source's dependants table. When the source
 * raises its changing or changed notifications, it forwards them to each dependant, which
 * re-raises them only while it still follows that source. Current checks the local flag first,
 * then walks the source chain, and otherwise falls back to the stored colour, which is Black by
 * default. The methods that flip the flag or replace the source unhook and rehook the registration
 * to keep that table consistent.
 */
namespace IxdaLio.DrariRix {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
    using System.Drawing;

	using IxdaLio.Serialization;
	using IxdaLio.Utility;

	public sealed class StyleOutlineColor: BaseStyleProperty, IBasicTypeStyleProperty {

		#region FIELDS

		/// <summary>
		/// Set of properties that follow this one: each key is a dependant StyleOutlineColor and
		/// each value is true. It is created on first use through Dependants and set to null by
		/// Dispose.
		/// </summary>
		Hashtable dependants;
   		/// <summary>
   		/// Source whose Current is read while isLocal is false; when null, the stored colour in
   		/// local is returned instead.
   		/// </summary>
   		StyleOutlineColor external;
		/// <summary>
		/// True once a colour was assigned locally; while true the source is ignored when reading,
		/// and this instance is not registered in the source's dependants.
		/// </summary>
		bool isLocal;
	    /// <summary>
	    /// The locally assigned colour, or DefaultValue after construction without a colour or
	    /// after ClearLocalValue.
	    /// </summary>
	    Color local;

	#endregion

	#region CREATION

        public StyleOutlineColor(string name)
            : base(name)
        {
            local = DefaultValue;
            isLocal = false;
            InitializationCompleted = true;
        }

        public StyleOutlineColor()
            : base("")
        {
            local = DefaultValue;
            isLocal = false;
            InitializationCompleted = true;
        }

        public StyleOutlineColor(string name, BaseStyleProperty parent)
            : base(name, parent)
        {
            local = DefaultValue;
            isLocal = false;
            InitializationCompleted = true;
        }

        /// <summary>
        /// Starts as a follower: the flag stays false, so HookExternalSourceEvents registers this
        /// instance with external when Root is a Style. A null source throws ArgumentNullException
        /// before any field is set.
        /// </summary>
        public StyleOutlineColor(string name, StyleOutlineColor external)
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

        public StyleOutlineColor(string name, Color local)
            : base(name)
        {
            this.local = local;
            isLocal = true;
            InitializationCompleted = true;
        }

        public StyleOutlineColor(string name, BaseStyleProperty parent, StyleOutlineColor external)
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

        public StyleOutlineColor(string name, BaseStyleProperty parent, Color local)
            : base(name, parent)
        {
            this.local = local;
            isLocal = true;
            InitializationCompleted = true;
        }

        /// <summary>
        /// Keeps both a colour and a source; because the flag is true the source is stored but not
        /// hooked, and it only takes effect after ClearLocalValue.
        /// </summary>
        public StyleOutlineColor(string name, Color local, StyleOutlineColor external)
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

        public StyleOutlineColor(string name, BaseStyleProperty parent, Color local, StyleOutlineColor external)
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
		/// Returns to following the source. The outer test skips the work when the property is
		/// already non-local and holds Black. Events fire only when the values compared differ:
		/// with a source, its Current against the stored colour; without one, the stored colour
		/// against Black. For example, a local Red over a source whose Current is Red is cleared
		/// without events.
		/// </summary>
		public override void ClearLocalValue() {
            if (this.isLocal || this.local != StyleOutlineColor.DefaultValue) {
                bool raiseEvents = (this.external != null && this.external.Current != this.local) || (this.external == null && this.local != StyleOutlineColor.DefaultValue);
                if (raiseEvents) {
                    this.RaiseValueChangingEvent(this);
                }
                // Registers with the source before the flag drops, because a property is unhooked
                // when it becomes local.
                if (this.isLocal) {
                    this.HookExternalSourceEvents();
                }
                this.local = StyleOutlineColor.DefaultValue;
            	this.isLocal = false;
                if (raiseEvents) {
                    this.RaiseValueChangedEvent(this);
                }
            }
		}

		/// <summary>
		/// Builds an empty instance with the same Name and Parent, then lets CopyValue transfer
		/// source, colour and flag so that hooking matches the copied state.
		/// </summary>
		public override object Clone() {
			StyleOutlineColor result = null;
			if (Parent == null) {
				result = new StyleOutlineColor(Name);
			}
			else {
				result = new StyleOutlineColor(Name, Parent);
			}
			CopyValue(result);
			return result;
		}

        public Color CloneCurrentValue() {
            return this.Current;
		}

		public void CopyValue(StyleOutlineColor copyTo) {
            // Effective colours are compared before any field changes, so copyTo raises events
            // only when its Current differs from this one's; changing is raised before the fields
            // move and changed after.
            bool raiseEvents = this.Current != copyTo.Current;
            if (raiseEvents) {
                copyTo.RaiseValueChangingEvent(copyTo);
            }
            // Moves copyTo's registration from its old source to the new one, but only while
            // copyTo is not local, since local properties are not registered.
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
            // When the copied flag differs, the registration follows the new state: becoming local
            // removes it, and becoming non-local adds it with the source assigned just above.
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
		/// Removes this instance from its source's table and drops both references on the first
		/// call; base.Dispose sits in finally, so it runs even if unhooking throws.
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
		/// Nothing is registered without a source or unless Root is a Style. The table is keyed by
		/// instance, so hooking twice leaves one entry.
		/// </summary>
		void HookExternalSourceEvents() {
			if (external != null && Root is Style) {
				external.Dependants[this] = true;
			}
		}

		/// <summary>
		/// Freezes the followed value: when not local, or when replacing is requested, the source's
		/// current colour (or Black without a source) goes through the Local setter, which raises
		/// events and unhooks.
		/// </summary>
		public override void Localize(bool replaceCurrentLocalValue) {
			if (replaceCurrentLocalValue || (!IsLocal)) {
				Color localValue = DefaultValue;
				if (external != null) {
					localValue = external.CloneCurrentValue();
				}
				Local = localValue;
			}
		}

		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent) {
			// A mergeWith of another type throws InvalidCastException at the cast.
			return Merge((StyleOutlineColor)mergeWith, parent);
		}

		public StyleOutlineColor Merge(StyleOutlineColor mergeWith, BaseStyleProperty parent) {
			// This instance's name wins unless it is empty: "" merged with "Outline" gives
			// "Outline", while "A" merged with "B" gives "A".
			string newName = (Name == mergeWith.Name) ? Name : (Name.Length == 0) ? mergeWith.Name : Name;
			StyleOutlineColor newExternal = (external == mergeWith.external) ? external : (external == null) ? mergeWith.external : external;
			// The result is local when either side is; this side's colour is taken first. The
			// branches below only pick the constructor that matches which of parent and source are
			// present.
			if (IsLocal || mergeWith.IsLocal) {
                Color newLocal = (IsLocal) ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if (parent != null && newExternal != null) {
					return new StyleOutlineColor(newName, parent, newLocal, newExternal);
				}
				else if (parent != null) {
					return new StyleOutlineColor(newName, parent, newLocal);
				}
				else if (newExternal != null) {
					return new StyleOutlineColor(newName, newLocal, newExternal);
				}
				else {
					return new StyleOutlineColor(newName, newLocal);
				}
			}
			else {
				if (parent != null && newExternal != null) {
					return new StyleOutlineColor(newName, parent, newExternal);
				}
				else if (parent != null) {
					return new StyleOutlineColor(newName, parent);
				}
				else if (newExternal != null) {
					return new StyleOutlineColor(newName, newExternal);
				}
				else {
					return new StyleOutlineColor(newName);
				}
			}
		}

		/// <summary>
		/// Passes on the original Source, so in a chain A → B → C, C reports A's change; ignored
		/// once this property is local or follows a different source.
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
		/// Own handlers run before dependants are told; nothing is forwarded while Deserializing.
		/// </summary>
		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e) {
			base.OnValueChanged(e);
			if (!Deserializing && dependants != null) {
				foreach (StyleOutlineColor dependant in this.dependants.Keys) {
					dependant.OnExternalSourceValueChanged(this, e);
				}
			}
		}

		/// <summary>
		/// Dependants hear of the coming change before this property's own handlers run, the
		/// reverse of OnValueChanged.
		/// </summary>
		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e) {
			if (!Deserializing && dependants != null) {
				foreach (StyleOutlineColor dependant in this.dependants.Keys) {
					dependant.OnExternalSourceValueChanging(this, e);
				}
			}
			base.OnValueChanging(e);
		}

        /// <summary>
        /// Reads Current, so a follower converts to its source's colour.
        /// </summary>
        public static implicit operator Color(StyleOutlineColor obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return obj.Current;
        }

        /// <summary>
        /// The as-cast turns a source of another type into null, which detaches this property from
        /// any source.
        /// </summary>
        public override void SetExternalSource(IStyleProperty external, bool keepLocalValue) {
            this.SetExternalSource((external as StyleOutlineColor), keepLocalValue);
		}

		public void SetExternalSource(StyleOutlineColor external, bool keepLocalValue) {
            // Delays are used when the visible value may change: a local colour is about to be
            // cleared, or a non-local property switches source. The closing call in finally runs
            // even if hooking or ClearLocalValue throws.
            bool delayValueChangedEvent = (IsLocal && !keepLocalValue) || (this.external != external && !IsLocal);
			if (delayValueChangedEvent) {
				DelayValueChangedEvent(true, true);
			}
			try {
	            // Only a non-local property moves its registration; a local one just stores the
	            // new source.
	            if (this.external != external) {
					if (!IsLocal) {
						UnhookExternalSourceEvents();
					}
					this.external = external;
					if (!IsLocal) {
						HookExternalSourceEvents();
					}
				}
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
		/// Reads the source's dependants field directly, so no table is created just to remove an
		/// entry.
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
			// A value that is not a Color throws InvalidCastException; null throws
			// NullReferenceException when unboxed.
			set {
				Local = (Color)value;
			}
        }

		/// <summary>
		/// With no source and no local flag, the stored colour is returned; that is Black unless
		/// CopyValue copied a different one.
		/// </summary>
		[Browsable(false)]
		public Color Current {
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

        public static Color DefaultValue {
            get {
                return Color.Black;
            }
        }

		/// <summary>
		/// Creates the table lazily, and never after Dispose, so a disposed instance returns null.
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
        public Color External {
            get {
                if (external == null) {
                    // This throws even while the property is local, whenever no source is
                    // assigned.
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
        public Color Local {
            get {
                return this.local;
            }
            set {
                // Events fire when the property becomes local even if the colour is the same,
                // since it stops following its source; setting an equal colour on a property that
                // is already local does nothing.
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
