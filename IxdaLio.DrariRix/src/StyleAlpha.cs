namespace IxdaLio.DrariRix {

	/// <summary>
	/// An uint style property value description.
	/// </summary>
	public sealed class StyleAlpha : BaseStyleProperty, IBasicTypeStyleProperty, System.ICloneable {

		/// <summary>
		/// Keys are the properties whose external source is this one; values are unused. The table
		/// is created lazily and stays null after disposal.
		/// </summary>
		private System.Collections.Hashtable dependants = null;
		private StyleAlpha external = null;
		private bool isLocal = false;
		/// <summary>
		/// Starts at the default (255) so that Current reports 255 when there is neither a local
		/// value nor an external source.
		/// </summary>
		private int local = DefaultValue;

		/// <summary>
		/// This constructor initializes all class members with null references and creates a simple alpha property
		/// initialized with the default parameter.
		/// </summary>
		/// <param name="name">The property name.</param>
		public StyleAlpha(string name) : base(name) {
			local = DefaultValue;
			isLocal = false;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// The default constructor of this class.
		/// </summary>
		public StyleAlpha():base() {
			local = DefaultValue;
			isLocal = false;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// This constructor initializes all class members with null references and creates a simple alpha property
		/// initialized with the default parameter.
		/// </summary>
		/// <param name="name">The property name.</param>
		/// <param name="parent">The parent to whom this style is related.</param>
		public StyleAlpha(string name, BaseStyleProperty parent) : base(name, parent) {

			local = DefaultValue;
			isLocal = false;
			this.InitializationCompleted = true;

		}

		/// <summary>
		/// When implemented in a derived class, this constructor creates a new style property instance given the specified external style property that will be used for reading the current value of the style property.
		/// </summary>
		/// <param name="name">The name of the style property.</param>
		/// <param name="external">The external source for reading the current value of this style property.</param>
		public StyleAlpha(string name, StyleAlpha external) : base(name) {
			
			if (external == null) {
				throw new System.ArgumentNullException("external");
			}

			local = DefaultValue;
			this.external = external;
			isLocal = false;

			// Registers this property with the source so it receives the source's changing/changed
			// notifications. The registration only takes effect when Root is a Style.
			this.HookExternalSourceEvents();

			this.InitializationCompleted = true;

		}// StyleAlpha

		/// <summary>
		/// This constructor creates a simple alpha property
		/// initialized with the parameter value.
		/// The create property has no name and no parent.
		/// </summary>
		/// <param name="local">The uint scalar local value of this style property.</param>
		public StyleAlpha(string name, int local) : base(name) {
			
			// The range 0..255 is checked before anything is assigned, so a rejected value leaves
			// the instance with no local value.
			if ((local < 0) || (local > 255)) {
				throw new System.ArgumentOutOfRangeException("local", local, "Alpha values must be between 0 and 255 inclusively");
			}

			this.local = local;
			this.isLocal = true;

			this.InitializationCompleted = true;

		}// StyleAlpha

		/// <summary>
		/// This constructor creates a simple alpha property
		/// initialized with the parameter value.
		/// The create property has named specified by the user
		/// but no parent.
		/// </summary>
		/// <param name="name">The property name.</param>
		/// <param name="parent">The parent to whom this style is related.</param>
		/// <param name="external">The external source of this style property.</param>
		public StyleAlpha(string name, BaseStyleProperty parent, StyleAlpha external) : base(name,parent) {

			if (external == null) {
				throw new System.ArgumentNullException("external");
			}

			this.local = DefaultValue;
			this.external = external;
			this.isLocal = false;

			this.HookExternalSourceEvents();

			this.InitializationCompleted = true;

		}// StyleAlpha

		/// <summary>
		/// This constructor creates a simple alpha property
		/// initialized with the parameter value.
		/// The create property has named specified by the user
		/// but no external values.
		/// </summary>
		/// <param name="name">The property name.</param>
		/// <param name="parent">The parent to whom this style is related.</param>
		/// <param name="local">The uint scalar local value of this style property.</param>
		public StyleAlpha(string name, BaseStyleProperty parent, int local) : base(name,parent) {

			if ((local < 0) || (local > 255)) {
				throw new System.ArgumentOutOfRangeException("local", local, "Alpha values must be between 0 and 255 inclusively");
			}

			this.local = local;
			this.isLocal = true;

			this.InitializationCompleted = true;

		}// StyleAlpha

		/// <summary>
		/// This constructor creates a simple alpha property
		/// initialized with the parameter value.
		/// The create property has no name and no parent
		/// but has an external value.
		/// </summary>
		/// <param name="local">The uint scalar local value of this style property.</param>
		/// <param name="external">The external source of this style property.</param>
		public StyleAlpha(string name, int local, StyleAlpha external) : base(name) {

			if ((local < 0) || (local > 255)) {
				throw new System.ArgumentOutOfRangeException("local", local, "Alpha values must be between 0 and 255 inclusively");
			}

			if (external == null) {
				throw new System.ArgumentNullException("external");
			}

			this.local = local;
			this.external = external;
			this.isLocal = true;

			this.InitializationCompleted = true;

		}// StyleAlpha

		/// <summary>
		/// This constructor creates a simple alpha property
		/// initialized with the parameter value.
		/// The create property has named specified by the user
		/// but no external values.
		/// </summary>
		/// <param name="name">The property name.</param>
		/// <param name="parent">The parent to whom this style is related.</param>
		/// <param name="local">The uint scalar local value of this style property.</param>
		/// <param name="external">The external source of this style property.</param>
		public StyleAlpha(string name, BaseStyleProperty parent, int local, StyleAlpha external) : base(name,parent) {

			if ((local < 0) || (local > 255)) {
				throw new System.ArgumentOutOfRangeException("local", local, "Alpha values must be between 0 and 255 inclusively");
			}
			if (external == null) {
				throw new System.ArgumentNullException("external");
			}

			this.local = local;
			this.external = external;
			this.isLocal = true;

			this.InitializationCompleted = true;

		}// StyleAlpha

		/// <summary>
		/// <b>OVERRIDE</b>: Clears the local value storage making this style property inherit values from the external style property.
		/// </summary>
		public override void ClearLocalValue() {
				
			// Work is needed only if a local value is set or a stale non-default value is left in
			// storage. Otherwise clearing changes nothing and raises no events.
			if ((isLocal) || (this.local != DefaultValue)) {

				// Events are raised only if the visible value will actually move. For example,
				// local 128 with an external source at 128 raises nothing, while local 128 with no
				// source raises events because Current falls back to 255.
				bool valueChangeDelayed = (((external != null) && (external.Current != local)) || ((external == null) && !(local == DefaultValue)));

				if (valueChangeDelayed) {
					RaiseValueChangingEvent(this);
				}

				// Hooking again after a local period restores delivery of the source's
				// notifications, which the Local setter unhooked.
				if (isLocal) {
					HookExternalSourceEvents();
				}

				// Storage is reset to the default, so a later clear with no source reads 255.
				local = DefaultValue;
				isLocal = false;

				if (valueChangeDelayed) {
					RaiseValueChangedEvent(this);
				}

			}
		
		}// ClearLocalValue

		/// <summary>
		/// <b>OVERRIDE</b>: Creates a new properly initialized copy of this style property component.
		/// </summary>
		/// <returns>The copy created.</returns>
		public override object Clone() {
			
			// The new instance carries only the name and parent. External source, local value and
			// flags all come from CopyValue, which also hooks the copy to the shared source.
			StyleAlpha result = null;

			if (Parent == null) {
				result = new StyleAlpha(Name);
			} else {
				result = new StyleAlpha(Name, Parent);
			}

			CopyValue(result);

			return result;

		}// Clone

		/// <summary>
		/// Creates a copy of this property, however it will not create a copy of any external style
		/// value sources, will just copy the references and will copy any value storage variables (like meta-attributes).
		/// </summary>
		/// <param name="copyTo">The property to copy this instance's values to.</param>
		public void CopyValue(StyleAlpha copyTo) {
			// Compares the visible values before any field moves, so events fire only when the
			// copy's Current will differ.
			bool valueChangeDelayed = !(this.Current == copyTo.Current);

			if (valueChangeDelayed) {
				copyTo.RaiseValueChangingEvent(copyTo);
			}

			// The old source is unhooked and the new one hooked only while the copy inherits. A
			// local copy is not registered, so there is nothing to unhook.
			if ((object)copyTo.external != (object)external) {
				if (!copyTo.IsLocal) {
					copyTo.UnhookExternalSourceEvents();
				}
				copyTo.external = external;
				if (!copyTo.IsLocal) {
					copyTo.HookExternalSourceEvents();
				}
			}

			copyTo.local = this.local;

			// Changing the local flag flips registration. Becoming local unhooks, and becoming
			// inherited hooks to the source assigned just above.
			if (copyTo.isLocal != this.isLocal) {
				copyTo.isLocal = this.isLocal;
				if (copyTo.IsLocal) {
					copyTo.UnhookExternalSourceEvents();
				} else {
					copyTo.HookExternalSourceEvents();
				}
			}

			if (valueChangeDelayed) {
				copyTo.RaiseValueChangedEvent(copyTo);
			}
		}// CopyValue

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// When implemented in a derived class, this property gets or sets the local value storage for the style property. The value may be <b>null</b>.
		/// </summary>
		object IBasicTypeStyleProperty.Local {
			get {
				return Local;
			}
			set {
				// Throws InvalidCastException unless the value is a boxed int. It also throws
				// NullReferenceException on null, because unboxing null to int fails.
				Local = (int)value;
			}
		}

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// A read only property that when implemented in a derived class allows you to retrieve the external style property, if any.
		/// </summary>
		object IBasicTypeStyleProperty.External {
			get {
				return External;
			}
		}

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// A read only property that when implemented in a derived class allows you to obtain the non <b>null</b> value of the style property.
		/// </summary>
		object IBasicTypeStyleProperty.Current {
			get {
				return Current;
			}
		}

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// A read only property that when implemented in a derived class allows you to obtain the default local value defined for this property.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue {
			get {
				return DefaultValue;
			}
		}

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// When implemented in a derived class, this method clones the local value storage.
		/// </summary>
		/// <returns>The cloned local value storage.</returns>
		object IBasicTypeStyleProperty.CloneCurrentValue() {
			return CloneCurrentValue();
		}// CloneLocal

		/// <summary>
		/// A method implemented to clone the current value.
		/// </summary>
		/// <returns>The current value as a clone.</returns>
		public int CloneCurrentValue() {
			return Current;
		}// CloneCurrentValue

		/// <summary>
		/// This read only property allows to obtain the current uint scalar value of this style property.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int Current {
			get {
				// The local value wins. With no source, storage is returned, which after a clear
				// or in the inheriting constructors is 255.
				if (isLocal) {
					return local;
				} else if (external == null) {
					return local;
				} else {
					// Reads through the chain of sources recursively. A chain that loops back on
					// itself would never end.
					return external.Current;
				}
			}
		}// Current

		/// <summary>
		/// Encapsulates a read/write external style property. Must not be null while reading the value.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int External {
			get {
				if (external == null) {
					// Unlike Current, this getter has no fallback. It throws when no source is
					// assigned.
					throw new System.NullReferenceException("External source for style property is not assigned!");
				}
				return external.Current;
			}
		}

		/// <summary>
		/// Encapsulates a read only defined default local value of this style property.
		/// </summary>
		public static int DefaultValue {
			get {
				return 255;
			}
		}

		/// <summary>
		/// Tells whether this style property holds a local value.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool IsLocal {
			get {
				return isLocal;
			}
		}
		
		/// <summary>
		/// The table of style properties that use this style property as their external source.
		/// </summary>
		private System.Collections.Hashtable Dependants {
			get {
				// Returns null once disposed, so callers such as HookExternalSourceEvents must not
				// run on a disposed source.
				if ((dependants == null) && !Disposed) {
					dependants = new System.Collections.Hashtable();
				}
				return dependants;
			}
		}

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// Disposes of this object.
		/// </summary>
		public override void Dispose() {
			try {
				if (!Disposed) {
					// Only an inheriting property is registered with its source, so only then does
					// it need removing.
					if (!IsLocal) {
						UnhookExternalSourceEvents();
					}
				
					external = null;
					dependants = null;
				}
			} finally {
				// The base disposal runs even if unhooking throws.
				base.Dispose();
			}
		}// Dispose

		/// <summary>
		/// Registers this property as a dependant of its external source.
		/// </summary>
		private void HookExternalSourceEvents() {
			if ((external != null) && (Root is Style)) {
				external.Dependants[this] = true;
			}
		}// HookExternalSourceEvents

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// A method that ""converts"" an inherited property value to a local value.
		/// </summary>
		/// <param name="replaceCurrentLocalValue">If so, the current local value (if any) will be replaced with a copy of the external source value.</param>
		public override void Localize(bool replaceCurrentLocalValue) {
			if (replaceCurrentLocalValue || !IsLocal) {
				// With no source, localizing stores the default 255. Going through the Local
				// setter raises events and unhooks from the source.
				int value = DefaultValue;
				if (external != null) {
					value = external.CloneCurrentValue();
				}
				this.Local = value;
			}
		}// Localize

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// This implementation will always return a <see cref="IxdaLio.CycadDOM.IStyleProperty">IStyleProperty</see> where there external source reference will point to the original external source of this style property and the local values will be <b>null</b>.
		/// </summary>
		/// <param name="mergeWith">The style property to merge with.</param>
		/// <param name="parent">The new parent for the merged property.</param>
		/// <returns>A strongly typed copy of the merged style properties.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent) {
			return Merge((StyleAlpha)mergeWith,parent);
		}

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// This implementation will always return a <see cref="IxdaLio.CycadDOM.StyleAlpha">StyleAlpha</see> where there external source reference will point to the original external source of this style property and the local values will be <b>null</b>.
		/// </summary>
		/// <param name="mergeWith">The style property to merge with.</param>
		/// <param name="parent">The new parent for the merged property.</param>
		/// <returns>A strongly typed copy of the merged style properties.</returns>
		public StyleAlpha Merge(StyleAlpha mergeWith, BaseStyleProperty parent) {

			// Prefers this name, using the other's name only when this name is empty. For example,
			// "" merged with "Fill" gives "Fill".
			string mergedName =
				this.Name == mergeWith.Name ?
				this.Name :
				this.Name.Length == 0 ? mergeWith.Name : this.Name;

			// Keeps this source, falling back to the other's source only when this one is null.
			IxdaLio.DrariRix.StyleAlpha mergedExternal =
				((object)this.external == (object)mergeWith.external) ?
				external :
				(external == null) ? mergeWith.external : external;

			if (this.IsLocal || mergeWith.IsLocal) {

				// This local value takes precedence. The other's value is used only when only the
				// other is local.
				int mergedLocal =
					this.IsLocal ?
					this.CloneCurrentValue() :
					mergeWith.CloneCurrentValue();

				// The constructor is chosen by which inputs are present.
				if ((parent != null) && (mergedExternal != null)) {
					return new StyleAlpha(mergedName, parent, mergedLocal, mergedExternal);
				} else if (parent != null) {
					return new StyleAlpha(mergedName, parent, mergedLocal);
				} else if (mergedExternal != null) {
					return new StyleAlpha(mergedName, mergedLocal, mergedExternal);
				} else {
					return new StyleAlpha(mergedName, mergedLocal);
				}

			} else {

					if ((parent != null) && (mergedExternal != null)) {
						return new StyleAlpha(mergedName, parent, mergedExternal);
					} else if (parent != null) {
						return new StyleAlpha(mergedName, parent);
					} else if (mergedExternal != null) {
						return new StyleAlpha(mergedName, mergedExternal);
					} else {
						return new StyleAlpha(mergedName);
					}

			}
		}

		/// <summary>
		/// Event handler called when the external source value changed.
		/// </summary>
		/// <param name="source">The event source.</param>
		/// <param name="e">Event parameters.</param>
		private void OnExternalSourceValueChanged(object source, StylePropertyValueChangedEventArgs e) {
			// Forwards the notification only from the current source, and only while inheriting,
			// since a local value hides source changes.
			if ((source == external) && !IsLocal) {
				this.RaiseValueChangedEvent(e.Source);
			}
		}// OnExternalSourceValueChanged

		/// <summary>
		/// Event handler called when the external source value changed.
		/// </summary>
		/// <param name="sender">The event source.</param>
		/// <param name="e">Event parameters.</param>
		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e) {
			if ((sender == external) && !IsLocal) {
				RaiseValueChangingEvent(e.Source);
			}
		}// OnExternalSourceValueChanging

		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// Raises the <see cref="IxdaLio.CycadDOM.StylePropertyValueChangedEventArgs">ValueChanged</see> events, and notifies all external dependants of this style property that there value has changed.
		/// </summary>
		/// <param name="e">The params of the event.</param>
		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e) {
			base.OnValueChanged(e);

			// During deserialization, dependants are not notified. Only the base events run.
			if (!Deserializing) {
				if (dependants != null) {
					// Each dependant re-raises on its own dependants in turn, so one change
					// cascades down the whole inheritance chain.
					foreach (StyleAlpha dependant in dependants.Keys) {
						dependant.OnExternalSourceValueChanged(this, e);
					}
				}
			}
		}// OnValueChanged
		/// <summary>
		/// <b>OVERRIDE</b>: 
		/// Raises the <see cref="IxdaLio.CycadDOM.StylePropertyValueChangedEventArgs">ValueChanging</see> events, and notifies all external dependants of this style property that there value is changing.
		/// </summary>
		/// <param name="e">The params of the event.</param>
		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e) {
			// Dependants hear "changing" before this property's own handlers. This is the reverse
			// of OnValueChanged, where this property's handlers run first.
			if (!Deserializing) {
				if (dependants != null) {
					foreach (StyleAlpha dependant in dependants.Keys) {
						dependant.OnExternalSourceValueChanging(this, e);
					}
				}
			}
			base.OnValueChanging(e);
		}// OnValueChanging

		public static implicit operator int(StyleAlpha obj) {
			// A null converts to an exception rather than to a default alpha.
			if (obj == null) {
				throw new System.ArgumentNullException("obj");
			}
			return obj.Current;
		}		

		/// <summary>
		/// Sets the external source of this style property.
		/// </summary>
		public void SetExternalSource(StyleAlpha external, bool keepLocalValue) {

			// Change events are held while the source is swapped and the local value cleared, so
			// that listeners see one notification rather than several. This applies only when the
			// visible value can move: clearing a local value, or changing the source of an
			// inheriting property.
			bool valueChangeDelayed = (this.IsLocal && !keepLocalValue) || ((object)this.external != (object)external) && !(IsLocal);

			if (valueChangeDelayed) {
				DelayValueChangedEvent(true, true);
			}

			try {
				// Registration follows the same rule as CopyValue: only an inheriting property is
				// hooked to its source.
				if ((object)this.external != (object)external) {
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
				// Released in finally so that a throw cannot leave events permanently delayed.
				if (valueChangeDelayed) {
					DelayValueChangedEvent(false, true);
				}
			}
		}// SetExternalSource		

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue) {
			// A source of another property type becomes null, which detaches this property from
			// any source.
			SetExternalSource(external as StyleAlpha,keepLocalValue);
		}

		private void UnhookExternalSourceEvents() {
			// Reads the raw field rather than the Dependants property, so that unhooking never
			// allocates a table on the source.
			if ((external != null) && (external.dependants != null) && (Root is Style)) {
				external.dependants.Remove(this);
			}
		}// UnhookExternalSourceEvents

		/// <summary>
		/// The uint scalar local value of this style property in case of being a
		/// local value.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int Local {
			get {
				return local;
			}
			set {
				// Setting the same value while already local is a no-op with no events. Setting
				// the same value while inheriting still turns the value local.
				if (!isLocal || (local != value)) {

					// The range check comes before the changing event, so an invalid value raises
					// no events.
					if ((value < 0) || (value > 255)) {
						throw new System.ArgumentOutOfRangeException("Local", value, "Alpha values must be between 0 and 255 inclusively");
					}
					RaiseValueChangingEvent(this);

					if (!isLocal) {
						UnhookExternalSourceEvents();
					}
					local = value;
					isLocal = true;
					RaiseValueChangedEvent(this);

				}
			}
		}
	
	}// StyleAlpha

}// IxdaLio.CycadDOM
