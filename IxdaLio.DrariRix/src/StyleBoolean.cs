/*
 * Keeps a boolean style setting that is either set locally or inherited from another StyleBoolean
 * acting as its external source, with true as the fallback. Current resolves the local value
 * first, then the stored value when there is no source, then the source's own Current. When the
 * root is a Style, a property records itself in its source's dependants table, so changing and
 * changed notifications travel on to non-local dependants. Local, ClearLocalValue, CopyValue and
 * SetExternalSource add or remove that record as the property moves between local and inherited
 * mode. Clone and Merge build new instances through the constructors below.
 */
using System;
using System.Collections;

using IxdaLio.Registrar;

namespace  IxdaLio.DrariRix
{
	public sealed class StyleBoolean:BaseStyleProperty,IBasicTypeStyleProperty,ICloneable
	{
		public StyleBoolean()
		{
			// Starts non-local with no source, so Current reads DefaultValue (true) until Local or
			// SetExternalSource is used.
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleBoolean(string name):base(name)
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleBoolean(string name, BaseStyleProperty parent):base(name, parent)
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleBoolean(string name, StyleBoolean external):base(name)
		{
			if(external == null) throw new ArgumentNullException("external");
			local = DefaultValue;
			this.external = external;
			isLocal = false;
			// A non-local property must hear its source's changes, so it registers at once; this
			// only takes effect if Root is already a Style here.
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleBoolean(string name, bool local):base(name)
		{
			this.local = local;
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleBoolean(string name, BaseStyleProperty parent, StyleBoolean external):base(name, parent)
		{
			if(external == null) throw new ArgumentNullException("external");
			local = DefaultValue;
			this.external = external;
			isLocal = false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleBoolean(string name, BaseStyleProperty parent, bool local):base(name, parent)
		{
			this.local = local;
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleBoolean(string name, bool local, StyleBoolean external):base(name)
		{
			if(external == null) throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			// A local value with a source keeps the source for later but does not register, since
			// local values ignore the source until ClearLocalValue.
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleBoolean(string name, BaseStyleProperty parent, bool local, StyleBoolean external):base(name, parent)
		{
			if(external == null) throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			isLocal = true;
			InitializationCompleted = true;
		}

		public override void ClearLocalValue()
		{
			// Runs when local, or when a stale non-default local is stored; a non-local property
			// that already holds the default has nothing to reset.
			if(isLocal || local != DefaultValue)
			{
				// Events fire only if the visible value changes: with a source, the old local
				// against the source's Current; without one, the old local against true. Example:
				// local false with no source becomes true, so both events fire.
				bool raiseValueChangingAndValueChangedEvents = external != null && external.Current != local ||
					external == null && local != DefaultValue;
				if(raiseValueChangingAndValueChangedEvents) RaiseValueChangingEvent(this);
				// Re-registers with the source before leaving local mode so later source changes
				// reach this property.
				if(isLocal) HookExternalSourceEvents();
				local = DefaultValue;
				isLocal = false;
				if(raiseValueChangingAndValueChangedEvents) RaiseValueChangedEvent(this);
			}
		}
		
		// Clone this instance
		public override object Clone()
		{
			StyleBoolean result = null;
			// The copy starts detached and non-local; CopyValue then brings over source, local
			// value and mode.
			if(Parent == null) result = new StyleBoolean(Name);
			else result = new StyleBoolean(Name, Parent);
			CopyValue(result);
			return result; 
		}
		public bool CloneCurrentValue()
		{
			return Current;
		}

		public void CopyValue(StyleBoolean copyTo)
		{
			// Compared before anything moves, so copyTo's listeners see one changing/changed pair
			// around the whole transfer.
			bool raiseValueChangingAndValueChangedEvents = Current != copyTo.Current;
			if(raiseValueChangingAndValueChangedEvents) copyTo.RaiseValueChangingEvent(copyTo);

			if(copyTo.external != external)
			{
				// Registration is swapped only for a non-local target, because a local target was
				// never registered with its old source.
				if(copyTo.IsLocal == false) copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if(copyTo.IsLocal == false) copyTo.HookExternalSourceEvents();
			}
			copyTo.local = local;
			// When the mode flips, registration follows it: becoming local unregisters from the
			// just-copied source, becoming non-local registers with it.
			if(copyTo.isLocal != isLocal)
			{
				copyTo.isLocal = isLocal;
				if(copyTo.IsLocal) copyTo.UnhookExternalSourceEvents();
				else copyTo.HookExternalSourceEvents();	
			}

			if(raiseValueChangingAndValueChangedEvents) copyTo.RaiseValueChangedEvent(copyTo);
		}

		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return CloneCurrentValue();
		}

		public override void Dispose()
		{
			try
			{
				if(Disposed == false)
				{
					if(IsLocal == false) UnhookExternalSourceEvents();
					external = null;
					// Once disposed, Dependants no longer recreates the table, so the cleared
					// field stays null.
					dependants = null;
				}
			}
			finally
			{
				// The finally makes base.Dispose run even if unregistering throws.
				base.Dispose();
			}
		}

		private void HookExternalSourceEvents()
		{
			// Presence of the key is what counts; the true value carries nothing, and repeated
			// calls leave a single entry.
			if(external != null && Root is Style) external.Dependants[this] = true;
		}

		public override void Localize(bool replaceCurrentLocalValue)
		{
			// An already-local property is left alone unless replace is asked; otherwise the
			// source's value, or true without a source, goes through Local, which raises events
			// and unregisters.
			if(replaceCurrentLocalValue || isLocal == false)
			{
				bool localValue = DefaultValue;
				if(external != null) localValue = external.CloneCurrentValue();
				Local = localValue;
			}
		}

		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			// Throws InvalidCastException if mergeWith is not a StyleBoolean.
			return Merge((StyleBoolean)mergeWith, parent);
		}

		public StyleBoolean Merge(StyleBoolean mergeWith, BaseStyleProperty parent)
		{
			// This side's name and source win unless the name is empty or the source is null;
			// mergeWith only fills those gaps.
			string mergeName = (Name == mergeWith.Name) ? Name : (Name.Length == 0) ? mergeWith.Name : Name;
			StyleBoolean newExternal = (external == mergeWith.external) ? external : (external == null) ? mergeWith.external : external;

			if(IsLocal || mergeWith.IsLocal)
			{
				// This side's value wins when it is local; otherwise mergeWith must be the local
				// one. Example: this non-local, mergeWith local false gives a new property with
				// local false.
				bool mergeLocal = isLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if(parent != null && newExternal != null) return new StyleBoolean(mergeName, parent, mergeLocal, newExternal);
				if(parent != null) return new StyleBoolean(mergeName, parent, mergeLocal);
				if(newExternal != null) return new StyleBoolean(mergeName, mergeLocal, newExternal);
				return new StyleBoolean(mergeName, mergeLocal);
			}
			else
			{
				if(parent != null && newExternal != null) return new StyleBoolean(mergeName, parent, newExternal);
				if(parent != null) return new StyleBoolean(mergeName, parent);
				if(newExternal != null) return new StyleBoolean(mergeName, newExternal);
				return new StyleBoolean(mergeName);
			}
		}

		private void OnExternalSourceValueChanged(object source, StylePropertyValueChangedEventArgs e)
		{
			// Forwards only from its current source and only while non-local; passing e.Source on
			// keeps the originating property visible through a chain of sources.
			if(source == external && IsLocal == false) RaiseValueChangedEvent(e.Source);
		}

		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			if(sender == external && IsLocal == false) RaiseValueChangingEvent(e.Source);
		}

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			base.OnValueChanged (e);
			// Dependants hear of the change after this property's own handlers, and not at all
			// while deserializing.
			if(Deserializing == false && dependants != null)
				foreach(StyleBoolean dependant in dependants.Keys) dependant.OnExternalSourceValueChanged(this, e);
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			// Dependants hear of the coming change before this property's own handlers.
			if(Deserializing == false && dependants != null)
				foreach(StyleBoolean dependant in dependants.Keys) dependant.OnExternalSourceValueChanging(this, e);
			base.OnValueChanging(e);
		}

		public static implicit operator bool(StyleBoolean obj)
		{
			if(obj == null) throw new ArgumentNullException("obj");
			return obj.Current;
		}

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// A property of another type becomes null through as, which detaches the source.
			SetExternalSource((external as StyleBoolean), keepLocalValue);
		}

		public void SetExternalSource(StyleBoolean external, bool keepLocalValue)
		{
			// Events are expected when a local value is dropped, or when a non-local property gets
			// a different source.
			bool raiseValueChangingAndValueChangedEvents = (IsLocal && keepLocalValue == false) ||
				(IsLocal == false && this.external != external);
			if(raiseValueChangingAndValueChangedEvents) DelayValueChangedEvent(true, true);

			try
			{
				if(this.external != external)
				{
					if(IsLocal == false) UnhookExternalSourceEvents();
					this.external = external;
					if(IsLocal == false) HookExternalSourceEvents();
				}
				// Runs after the new source is stored, so its comparison uses the new source's
				// value.
				if(keepLocalValue == false) ClearLocalValue();
			}
			finally
			{
				// The closing DelayValueChangedEvent call sits in finally so it pairs with the
				// opening call even if an exception escapes.
				if(raiseValueChangingAndValueChangedEvents) DelayValueChangedEvent(false, true);
			}
		}

		private void UnhookExternalSourceEvents()
		{
			// Reads the raw field rather than Dependants so unregistering never creates an empty
			// table.
			if(external != null && external.dependants != null && Root is Style) 
				external.dependants.Remove(this);
		}

		object IBasicTypeStyleProperty.Current
		{
			get
			{
				return Current;
			}
		}
		[Recordable(false)]
		[Hookable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get
			{
				return DefaultValue;
			}
		}
		object IBasicTypeStyleProperty.External
		{
			get
			{
				return External;
			}
		}
		object IBasicTypeStyleProperty.Local
		{
			get
			{
				return Local;
			}
			set
			{
				// Unboxing throws if value is null or not a bool.
				Local = (bool)value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool Current
		{
			get
			{
				if(isLocal) return local;
				if(external == null) return local;
				return external.Current;
			}
		}

		public static bool DefaultValue
		{
			get
			{
				return true;
			}
		}

		private Hashtable Dependants
		{
			get
			{
				if(dependants == null && Disposed == false) dependants = new Hashtable();
				return dependants;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool External
		{
			get
			{
				// Throws when no source is set instead of falling back to the local value.
				if(external == null)
					throw new NullReferenceException("External source for style property is not assigned!");  
				return external.Current;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public bool IsLocal
		{
			get
			{
				return isLocal;
			} 
		}

		[System.ComponentModel.Browsable(false)]
		public bool Local
		{
			get
			{
				return local;
			}
			set
			{
				// Assigning an equal value still fires when non-local, because the property
				// switches from its source to its own value.
				if(isLocal == false || local != value)
				{
					RaiseValueChangingEvent(this);
					if(isLocal == false) UnhookExternalSourceEvents();
					this.local = value;
					isLocal = true;
					RaiseValueChangedEvent(this);
				}
			}
		}


		/// <summary>
		/// Properties that use this one as their source, as keys; created on first registration.
		/// </summary>
		private Hashtable dependants;
		private StyleBoolean external = null;
		private bool isLocal;
		/// <summary>
		/// Kept while non-local too; Current returns it when no source is set.
		/// </summary>
		private bool local;
	}
}
