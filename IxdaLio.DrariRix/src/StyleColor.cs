/*
 * Keeps a System.Drawing.Color style setting that is either its own local value or read from
 * another StyleColor serving as external source, with Color.Empty as the fallback. Current checks
 * the local value, then the stored value when no source exists, then the source's Current.
 * Properties under a Style root list themselves in their source's dependants table, and
 * notifications flow from a source to each listed dependant that is not local, changing before
 * this property's own handlers and changed after. Local, ClearLocalValue, CopyValue and
 * SetExternalSource add or remove that listing as the mode changes.
 */
using System;
using IxdaLio.Registrar;

namespace IxdaLio.DrariRix
{
	public sealed class StyleColor:BaseStyleProperty,IBasicTypeStyleProperty,ICloneable
	{
		public StyleColor()
		{
			// No source and not local, so Current yields Color.Empty until a value or source is
			// supplied.
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleColor(string name):base(name)
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleColor(string name, BaseStyleProperty parent):base(name, parent)
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleColor(string name, StyleColor external):base(name)
		{
			if(external == null) throw new ArgumentNullException("external");
			local = DefaultValue;
			this.external = external;
			isLocal = false;
			// Inherited mode needs the source's notifications, so the property registers now,
			// provided Root is a Style at this point.
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleColor(string name, System.Drawing.Color local):base(name)
		{
			this.local = local;
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleColor(string name, BaseStyleProperty parent, StyleColor external):base(name, parent)
		{
			if(external == null) throw new ArgumentNullException("external");
			local = DefaultValue;
			this.external = external;
			isLocal = false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleColor(string name, BaseStyleProperty parent, System.Drawing.Color local):base(name, parent)
		{
			this.local = local;
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleColor(string name, System.Drawing.Color local, StyleColor external):base(name)
		{
			if(external == null) throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			// Local with a source: the source is remembered but not registered with, since it is
			// not consulted until the local value is cleared.
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleColor(string name, BaseStyleProperty parent, System.Drawing.Color local, StyleColor external):base(name, parent)
		{
			if(external == null) throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			isLocal = true;
			InitializationCompleted = true;
		}

		public override void ClearLocalValue()
		{
			// Uses Color's ==, which also compares name and known-color state, so a stored
			// Color.FromArgb(0, 0, 0, 0) counts as different from Color.Empty and is still reset.
			if(isLocal || local != DefaultValue)
			{
				// Events are raised only when the old local differs from what will show
				// afterwards: the source's Current if there is one, otherwise Color.Empty.
				bool raiseValueChangingAndValueChangedEvents = external != null && external.Current != local ||
					external == null && local != DefaultValue;
				if(raiseValueChangingAndValueChangedEvents) RaiseValueChangingEvent(this);
				// The property registers again before isLocal turns false, so source changes keep
				// arriving once it inherits.
				if(isLocal) HookExternalSourceEvents();
				local = DefaultValue;
				isLocal = false;
				if(raiseValueChangingAndValueChangedEvents) RaiseValueChangedEvent(this);
			}
		}
		
		// Clone this instance
		public override object Clone()
		{
			StyleColor result = null;
			// The new instance is blank and detached; CopyValue fills in source, value and mode.
			if(Parent == null) result = new StyleColor(Name);
			else result = new StyleColor(Name, Parent);
			CopyValue(result);
			return result; 
		}
		public System.Drawing.Color CloneCurrentValue()
		{
			return Current;
		}

		public void CopyValue(StyleColor copyTo)
		{
			// Decided up front so the target raises exactly one changing/changed pair, and none
			// when its visible color stays the same.
			bool raiseValueChangingAndValueChangedEvents = Current != copyTo.Current;
			if(raiseValueChangingAndValueChangedEvents) copyTo.RaiseValueChangingEvent(copyTo);

			if(copyTo.external != external)
			{
				// A local target never registered with its old source, so only a non-local one is
				// unregistered and re-registered.
				if(copyTo.IsLocal == false) copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if(copyTo.IsLocal == false) copyTo.HookExternalSourceEvents();
			}
			copyTo.local = local;
			// If the mode differs, the target's registration is brought in line with its new mode,
			// using the source copied above.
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
					// After disposal the Dependants getter stops creating tables, so this stays
					// null.
					dependants = null;
				}
			}
			finally
			{
				// base.Dispose is guaranteed by the finally even if unregistering fails.
				base.Dispose();
			}
		}

		private void HookExternalSourceEvents()
		{
			// Repeated registration overwrites the same key, so a dependant is listed once.
			if(external != null && Root is Style) external.Dependants[this] = true;
		}

		public override void Localize(bool replaceCurrentLocalValue)
		{
			// Skips a property that is already local unless replace is requested; the value
			// written is the source's Current, or Color.Empty with no source.
			if(replaceCurrentLocalValue || isLocal == false)
			{
				System.Drawing.Color localValue = DefaultValue;
				if(external != null) localValue = external.CloneCurrentValue();
				Local = localValue;
			}
		}

		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			// A mergeWith of another type makes this cast throw InvalidCastException.
			return Merge((StyleColor)mergeWith, parent);
		}

		public StyleColor Merge(StyleColor mergeWith, BaseStyleProperty parent)
		{
			// Ties go to this side: its name unless empty, its source unless null.
			string mergeName = (Name == mergeWith.Name) ? Name : (Name.Length == 0) ? mergeWith.Name : Name;
			StyleColor newExternal = (external == mergeWith.external) ? external : (external == null) ? mergeWith.external : external;

			if(IsLocal || mergeWith.IsLocal)
			{
				// If this side is not local, mergeWith is, so its Current is its local value.
				// Example: this local Red, mergeWith local Blue gives Red.
				System.Drawing.Color mergeLocal = isLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();
				// Each branch only selects the constructor that matches which of parent and source
				// exist.
				if(parent != null && newExternal != null) return new StyleColor(mergeName, parent, mergeLocal, newExternal);
				if(parent != null) return new StyleColor(mergeName, parent, mergeLocal);
				if(newExternal != null) return new StyleColor(mergeName, mergeLocal, newExternal);
				return new StyleColor(mergeName, mergeLocal);
			}
			else
			{
				if(parent != null && newExternal != null) return new StyleColor(mergeName, parent, newExternal);
				if(parent != null) return new StyleColor(mergeName, parent);
				if(newExternal != null) return new StyleColor(mergeName, newExternal);
				return new StyleColor(mergeName);
			}
		}

		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Ignored when the sender is no longer the source or this property is local; e.Source
			// carries the original property along a chain.
			if(sender == external && IsLocal == false) RaiseValueChangedEvent(e.Source);
		}

		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			if(sender == external && IsLocal == false) RaiseValueChangingEvent(e.Source);
		}

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			base.OnValueChanged (e);
			// Suppressed while deserializing; otherwise each dependant is told after the
			// property's own handlers.
			if(Deserializing == false && dependants != null)
				foreach(StyleColor dependant in dependants.Keys) dependant.OnExternalSourceValueChanged(this, e);
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			// Dependants are warned before this property's own changing handlers run.
			if(Deserializing == false && dependants != null)
				foreach(StyleColor dependant in dependants.Keys) dependant.OnExternalSourceValueChanging(this, e);
			base.OnValueChanging(e);
		}

		public static implicit operator System.Drawing.Color(StyleColor obj)
		{
			// A null StyleColor throws instead of converting to Color.Empty.
			if(obj == null) throw new ArgumentNullException("obj");
			return obj.Current;
		}

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// Any other property type turns into null here, so the source is removed.
			SetExternalSource((external as StyleColor), keepLocalValue);
		}

		public void SetExternalSource(StyleColor external, bool keepLocalValue)
		{
			// True when the visible color may change: a local value is being dropped, or a
			// non-local property gets a new source.
			bool raiseValueChangingAndValueChangedEvents = (IsLocal && keepLocalValue == false) ||
				(IsLocal == false && this.external != external);
			// Opens a DelayValueChangedEvent bracket whose closing call is in the finally, so it
			// runs even on an exception.
			if(raiseValueChangingAndValueChangedEvents) DelayValueChangedEvent(true, true);

			try
			{
				if(this.external != external)
				{
					if(IsLocal == false) UnhookExternalSourceEvents();
					this.external = external;
					if(IsLocal == false) HookExternalSourceEvents();
				}
				// Clearing comes after the source swap, so ClearLocalValue compares against the
				// new source.
				if(keepLocalValue == false) ClearLocalValue();
			}
			finally
			{
				if(raiseValueChangingAndValueChangedEvents) DelayValueChangedEvent(false, true);
			}
		}

		private void UnhookExternalSourceEvents()
		{
			// Uses the field so that removing never creates a table on the source.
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
				// Unboxing throws if value is null or not a Color.
				Local = (System.Drawing.Color)value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public System.Drawing.Color Current
		{
			get
			{
				if(isLocal) return local;
				// Without a source the stored value is the answer even when not local, which after
				// clearing is Color.Empty.
				if(external == null) return local;
				return external.Current;
			}
		}

		public static System.Drawing.Color DefaultValue
		{
			get
			{
				return System.Drawing.Color.Empty;
			}
		}

		private System.Collections.Hashtable Dependants
		{
			get
			{
				if(dependants == null && Disposed == false)
					dependants = new System.Collections.Hashtable();
				return dependants;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public System.Drawing.Color External
		{
			get
			{
				// Unlike Current, no fallback: a missing source throws.
				if(external == null)
					throw new NullReferenceException("External sender for style property is not assigned!");  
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
		public System.Drawing.Color Local
		{
			get
			{
				return local;
			}
			set
			{
				// Switching from inherited to local fires even when the color is equal, since the
				// source no longer drives the value.
				if(isLocal == false || local != value)
				{
					RaiseValueChangingEvent(this);
					// Unregistered while isLocal still says the property is listed.
					if(isLocal == false) UnhookExternalSourceEvents();
					this.local = value;
					isLocal = true;
					RaiseValueChangedEvent(this);
				}
			}
		}


		/// <summary>
		/// Keys are the properties inheriting from this one; created lazily.
		/// </summary>
		private System.Collections.Hashtable dependants;
		private StyleColor external = null;
		private bool isLocal;
		private System.Drawing.Color local;
	}
}
