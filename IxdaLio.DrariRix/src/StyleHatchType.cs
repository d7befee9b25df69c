using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Style property holding a HatchType that is either set locally or taken from another
	/// StyleHatchType, and that forwards value change events to the properties inheriting from it.
	/// </summary>
	public sealed class StyleHatchType : BaseStyleProperty, IBasicTypeStyleProperty
	{	
		/// <summary>
		/// Keys are the StyleHatchType instances that inherit from this one; the values are unused.
		/// Created lazily and filled only when the dependant's Root is a Style.
		/// </summary>
		private Hashtable dependants;
		private StyleHatchType external;
		private bool isLocal;
		private HatchType local;

		/// <summary>
		/// Creates new empty instance of StyleHatchType property.
		/// </summary>
		public StyleHatchType() : base("")
		{
			this.local = DefaultValue;
			this.isLocal = false;

			InitializationCompleted = true;
		}

		public StyleHatchType(string name) :
			base(name)
		{
			this.local = DefaultValue;
			this.isLocal = false;

			InitializationCompleted = true;
		}

		public StyleHatchType(string name, BaseStyleProperty parent) :
			base(name, parent)
		{
			this.local = DefaultValue;
			this.isLocal = false;

			InitializationCompleted = true;
		}

		public StyleHatchType(string name, HatchType local) :
			base(name)
		{
			this.local = local;
			this.isLocal = true;

			InitializationCompleted = true;
		}

		public StyleHatchType(string name, StyleHatchType external) :
			base(name)
		{
			// Constructors taking an external source reject null; use a constructor without one to
			// get no source.
			if (external == null) throw new ArgumentNullException("external");

			this.local = DefaultValue;
			this.external = external;
			this.isLocal = false;			
			HookExternalSourceEvents();

			InitializationCompleted = true;
		}

		public StyleHatchType(string name, BaseStyleProperty parent, HatchType local) : 
			base(name, parent)
		{
			this.local = local;
			this.isLocal = true;
			
			InitializationCompleted = true;
		}

		public StyleHatchType(string name, BaseStyleProperty parent, StyleHatchType external) : 
			base(name, parent)
		{
			if (external == null) throw new ArgumentNullException("external");

			this.local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			HookExternalSourceEvents();

			InitializationCompleted = true;
		}

		public StyleHatchType(string name, HatchType local, StyleHatchType external) :
			base(name)
		{
			if (external == null) throw new ArgumentNullException("external");

			this.local = local;
			this.external = external;
			this.isLocal = true;

			InitializationCompleted = true;
		}

		public StyleHatchType(string name, BaseStyleProperty parent, HatchType local, StyleHatchType external) : 
			base(name, parent)
		{
			if (external == null) throw new ArgumentNullException("external");

			this.local = local;
			this.external = external;
			this.isLocal = true;

			InitializationCompleted = true;
		}

		/// <summary>
		/// Indicates whether current value source is local value of this style
		/// property or external value source
		/// </summary>
		[Browsable(false)]
		public bool IsLocal 
		{
			get { return isLocal; }
		}

		/// <summary>
		/// Returns default value of StyleHatchType property instance.
		/// </summary>
		public static HatchType DefaultValue
		{
			get { return HatchType.Horizontal; }
		}

		/// <summary>
		/// Cleares local value of this style property instance. After this operation,
		/// if exteral source is assigned, this property will reference it. If not, this
		/// style property will reference default value of this property instance.
		/// </summary>
		public override void ClearLocalValue()
		{
			// Does nothing when there is no local value and local already holds the default.
			if (this.isLocal || this.local != DefaultValue)
			{
				// Events fire only if the effective value changes, comparing the source value, or
				// the default when there is no source, with the local value.
				bool raiseEvent = (this.external != null && this.external.Current != this.local) || (this.external == null && this.local != DefaultValue);
				if (raiseEvent) RaiseValueChangingEvent(this);
				
				// Registers with the external source again before dropping the local value, so
				// later source changes reach this instance.
				if (this.isLocal == true) HookExternalSourceEvents();
				this.local = DefaultValue;
				this.isLocal = false;
				if (raiseEvent) RaiseValueChangedEvent(this);
			}
		}

		/// <summary>
		/// Clones current instance of StyleHatchType property.
		/// </summary>
		/// <returns>Cloned instance.</returns>
		public override object Clone()
		{
			StyleHatchType propCopy = null;

			if (Parent == null) propCopy = new StyleHatchType(this.Name);
			else propCopy = new StyleHatchType(this.Name, this.Parent);

			CopyValue(propCopy);

			return propCopy;
		}
			
		/// <summary>
		/// Creates new object with value equal to current effective value of this
		/// StyleHatchType instance.
		/// </summary>
		public HatchType CloneCurrentValue()
		{
			return Current;
		}

		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return CloneCurrentValue();
		}

		/// <summary>
		/// Copyes current instance of style property to specified style property.
		/// </summary>
		/// <param name="copyTo">Destination style property.</param>
		public void CopyValue(StyleHatchType copyTo)
		{
			// Compares effective values before any field changes, so Changing and Changed are
			// raised as a pair only when Current actually differs.
			bool raiseEvent = (this.Current != copyTo.Current);
			if (raiseEvent == true) copyTo.RaiseValueChangingEvent(copyTo);

			if (copyTo.external != this.external)
			{
				// Only a non-local target is registered with its source, so it is unregistered
				// from the old source before the switch and registered with the new one after it.
				if (copyTo.IsLocal == false)
					copyTo.UnhookExternalSourceEvents();

				copyTo.external = this.external;

				if (copyTo.IsLocal == false)
					copyTo.HookExternalSourceEvents();
			}

			copyTo.local = this.local;

			// When the local flag flips, registration follows the new state: a local target leaves
			// the source's dependants and a non-local one joins them.
			if (copyTo.isLocal != this.isLocal)
			{
				copyTo.isLocal = this.isLocal;
				if (copyTo.IsLocal == true) copyTo.UnhookExternalSourceEvents();
				else copyTo.HookExternalSourceEvents();
			}

			if (raiseEvent == true) copyTo.RaiseValueChangedEvent(copyTo);
		}

		/// <summary>
		/// Disposes StyleHatchType instance and detach all referenced
		/// objects and events.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (this.Disposed == false)
				{
					// A local instance was already unregistered when it became local, so only a
					// non-local one has an entry to remove.
					if (IsLocal == false) UnhookExternalSourceEvents();

					external = null;
					dependants = null;
				}
			}
			finally
			{
				base.Dispose ();
			}
		}

		private void HookExternalSourceEvents()
		{
			// Registration happens only for properties whose Root is a Style.
			if (external != null)
				if (Root is Style) 
					external.Dependants[this] = true;
		}

		/// <summary>
		/// Localize this style property against external source, that is, 
		/// make local style property instance independant of the external
		/// sorce.
		/// </summary>
		public override void Localize(bool replaceCurrentLocalValue)
		{
			// With false, an existing local value is kept; otherwise the effective value of the
			// source, or the default, is frozen as the local value through Local.
			if (replaceCurrentLocalValue == true || this.IsLocal == false)
			{
				HatchType newLocal = DefaultValue;
				if (this.external != null) newLocal = this.external.CloneCurrentValue();

				Local = newLocal;
			}
		}

		/// <summary>
		/// Performs specialized merging operation with specified style property instance,
		/// using this instance of Style property as child class and specified parent
		/// style property as parent.
		/// </summary>
		/// <param name="mergeWith">Instance of StyleHatchType to merge with
		/// instance of stlye property hosted in a style.</param>
		/// <param name="parent">Parent instance of style property.</param>
		/// <returns>Merged instance of style property.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			return Merge((StyleHatchType)mergeWith, parent);
		}

		/// <summary>
		/// Performs specialized merging operation with specified style property instance,
		/// using this instance of Style property as child class and specified parent
		/// style property as parent.
		/// </summary>
		/// <param name="mergeWith">Instance of StyleHatchType to merge with
		/// instance of stlye property hosted in a style.</param>
		/// <param name="parent">Parent instance of style property.</param>
		/// <returns>Merged instance of style property.</returns>
		public StyleHatchType Merge(StyleHatchType mergeWith, BaseStyleProperty parent)
		{
			// The name and external source of this instance win; the merge partner's are used only
			// when this name is empty or this source is null.
			string mName = this.Name == mergeWith.Name ? this.Name : (this.Name.Length == 0 ? mergeWith.Name : this.Name);
			StyleHatchType mExternal = this.external == mergeWith.external ? this.external : (this.external == null ? mergeWith.external : this.external);

			if (this.IsLocal == true || mergeWith.IsLocal == true)
			{
				// A local value from this instance takes priority over one from mergeWith.
				HatchType mLocal = this.IsLocal == true ? CloneCurrentValue() : mergeWith.CloneCurrentValue();

				if (parent != null && mExternal != null) return new StyleHatchType(mName, parent, mLocal, mExternal);
				if (parent != null) return new StyleHatchType(mName, parent, mLocal);
				if (mExternal != null) return new StyleHatchType(mName, mLocal, mExternal);
				return new StyleHatchType(mName, mLocal);
			}
			else
			{
				if (parent != null && mExternal != null) return new StyleHatchType(mName, parent, mExternal);
				if (parent != null) return new StyleHatchType(mName, parent);
				if (mExternal != null) return new StyleHatchType(mName, mExternal);
				return new StyleHatchType(mName);
			}
		}

		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Forwards only while this instance inherits from that same source; a local value
			// hides source changes.
			if (sender == this.external &&
				this.IsLocal == false) RaiseValueChangedEvent(e.Source);
		}

		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			if (sender == this.external &&
				this.IsLocal == false) RaiseValueChangingEvent(e.Source);
		}

		/// <summary>
		/// Raiess ValueChanged event and cascades it to all child style 
		/// properties, if there are any.
		/// </summary>
		/// <param name="e">Data of the value change.</param>
		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			// Dependants are told after this instance's own handlers run, and never while
			// deserializing.
			base.OnValueChanged (e);

			if (Deserializing == false && dependants != null)
			{
				foreach (StyleHatchType dependant in dependants.Keys) dependant.OnExternalSourceValueChanged(this, e);
			}
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			// Dependants are told before the base handling of this instance.
			if (Deserializing == false && dependants != null)
			{
				foreach (StyleHatchType dependant in dependants.Keys) dependant.OnExternalSourceValueChanging(this, e);
			}

			base.OnValueChanging (e);
		}

		/// <summary>
		/// Converts StyleHatchType to HatchType type.
		/// </summary>
		/// <param name="obj">StyleHatchType type to convert.</param>
		/// <returns>Instance of HatchType represening value of StyleHatchType instance.</returns>
		public static implicit operator HatchType(StyleHatchType obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			return obj.Current;
		}

		/// <summary>
		/// Sets left value as initial value whilst preserving or clearing local value.
		/// </summary>
		/// <param name="external">Source style property to be used as source style
		/// property. It should be of the type StyleHatchType or null value.</param>
		/// <param name="keepLocalValue">Value indicating that specified source
		/// style property is to replace local source style property value.</param>
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			SetExternalSource(external as StyleHatchType, keepLocalValue);
		}

		/// <summary>
		/// Sets new initial value event with external source event.
		/// </summary>
		/// <param name="external">Instance of style property to cascade style property
		/// mechanism to.</param>
		public void SetExternalSource(StyleHatchType external, bool keepLocalValue)
		{
			// Delays change events only when the effective value may change: a local value is
			// being dropped, or a non-local instance switches source.
			bool delayEvent = (this.IsLocal == true && keepLocalValue == false) ||
				(this.external != external && this.IsLocal == false);

			if (delayEvent == true) DelayValueChangedEvent(true, true);

			try
			{
				if (this.external != external)
				{
					if (this.IsLocal == false) UnhookExternalSourceEvents();
					this.external = external;
					if (this.IsLocal == false) HookExternalSourceEvents();
				}

				if (keepLocalValue == false)
				{
					ClearLocalValue();
				}
			}
			finally
			{
				// Ends the delay in finally so a failure does not leave events held back.
				if (delayEvent == true) DelayValueChangedEvent(false, true);
			}
		}

		private void UnhookExternalSourceEvents()
		{
			if (external != null && external.dependants != null)
				if (Root is Style) 
					external.dependants.Remove(this);
		}

		#region IBasicTypeStyleProperty		
		object IBasicTypeStyleProperty.External { get { return this.External; } }
		object IBasicTypeStyleProperty.Local { get { return this.Local; } set { this.Local = (HatchType)value; } }
		[Hookable(false), Recordable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue { get { return DefaultValue; } }
		object IBasicTypeStyleProperty.Current { get { return this.Current; } }
		#endregion

		/// <summary>
		/// External source style object for this generic style object.
		/// </summary>
		[Browsable(false)]
		public HatchType External
		{
			get
			{
				// Throws when no source is set; check for a source before reading this.
				if (external == null) throw new NullReferenceException("External sender for style property is not assigned!");
				return external.Current;
			}
		}

		/// <summary>
		/// Local style value for this style property.
		/// </summary>
		[Browsable(false)]
		public HatchType Local
		{
			get { return this.local; }
			set
			{
				// Setting the value already held locally raises no events.
				if (this.isLocal == false || this.local != value)
				{
					RaiseValueChangingEvent(this);
					// Becoming local stops inheriting, so this instance leaves the source's
					// dependants.
					if (this.isLocal == false) UnhookExternalSourceEvents();

					this.local = value;
					this.isLocal = true;
					RaiseValueChangedEvent(this);
				}
			}
		}

		/// <summary>
		/// Returns current effective value of StyleHatchType style property instance.
		/// This property is read-only. To set local value, use Local
		/// property.
		/// </summary>
		[Browsable(false)]
		public HatchType  Current
		{
			get
			{
				if (this.isLocal == true) return local;
				if (this.external == null) return local;
				return external.Current;
			}
		}

		private Hashtable Dependants
		{
			get 
			{
				// Returns null after disposal, so a disposed source cannot take new dependants.
				if (dependants == null && Disposed == false)
				{
					dependants = new Hashtable();
				}
				return dependants;
			}
		}
	}
}
