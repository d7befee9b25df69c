/*
 * Keeps a fill Color for a style, either set locally or taken from another StyleFillColor acting
 * as external source, and falls back to Color.White when neither applies. Current looks at the
 * local value first, then uses the stored value if no source exists, and otherwise asks the source
 * for its Current. Under a Style root each property enters itself in its source's dependants
 * table, so a source's changing notice reaches dependants before its own handlers and its changed
 * notice after them. Local, ClearLocalValue, CopyValue and SetExternalSource keep that entry
 * matched to the current mode.
 */
using System;
using IxdaLio.Registrar;

namespace IxdaLio.DrariRix
{
	public sealed class StyleFillColor:BaseStyleProperty,IBasicTypeStyleProperty,ICloneable
	{
		public StyleFillColor()
		{
			// With no source and no local value, Current reports white.
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleFillColor(string name):base(name)
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleFillColor(string name, BaseStyleProperty parent):base(name, parent)
		{
			local = DefaultValue;
			isLocal = false;
			InitializationCompleted = true;
		}

		public StyleFillColor(string name, StyleFillColor external):base(name)
		{
			if(external == null) throw new ArgumentNullException("external");
			local = DefaultValue;
			this.external = external;
			isLocal = false;
			// The property starts out inheriting, so it joins the source's dependants table at
			// once, provided Root is already a Style.
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleFillColor(string name, System.Drawing.Color local):base(name)
		{
			this.local = local;
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleFillColor(string name, BaseStyleProperty parent, StyleFillColor external):base(name, parent)
		{
			if(external == null) throw new ArgumentNullException("external");
			local = DefaultValue;
			this.external = external;
			isLocal = false;
			HookExternalSourceEvents();
			InitializationCompleted = true;
		}

		public StyleFillColor(string name, BaseStyleProperty parent, System.Drawing.Color local):base(name, parent)
		{
			this.local = local;
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleFillColor(string name, System.Drawing.Color local, StyleFillColor external):base(name)
		{
			if(external == null) throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			// The source is stored but not joined, because a local value ignores it until
			// ClearLocalValue.
			isLocal = true;
			InitializationCompleted = true;
		}

		public StyleFillColor(string name, BaseStyleProperty parent, System.Drawing.Color local, StyleFillColor external):base(name, parent)
		{
			if(external == null) throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			isLocal = true;
			InitializationCompleted = true;
		}

		public override void ClearLocalValue()
		{
			// Nothing to do when the property inherits and already stores white.
			if(isLocal || local != DefaultValue)
			{
				// Events fire only if the color seen afterwards differs from the old local.
				// Example: local Red with no source resets to White, so both fire; local White
				// with a source showing White fires none.
				bool raiseValueChangingAndValueChangedEvents = external != null && external.Current != local ||
					external == null && local != DefaultValue;
				if(raiseValueChangingAndValueChangedEvents) RaiseValueChangingEvent(this);
				// The property has to rejoin the source's table before it stops being local, or
				// source changes would no longer reach it.
				if(isLocal) HookExternalSourceEvents();
				local = DefaultValue;
				isLocal = false;
				if(raiseValueChangingAndValueChangedEvents) RaiseValueChangedEvent(this);
			}
		}
		
		// Clone this instance
		public override object Clone()
		{
			StyleFillColor result = null;
			// The blank instance receives source, local value and mode through CopyValue.
			if(Parent == null) result = new StyleFillColor(Name);
			else result = new StyleFillColor(Name, Parent);
			CopyValue(result);
			return result; 
		}
		public System.Drawing.Color CloneCurrentValue()
		{
			return Current;
		}

		public void CopyValue(StyleFillColor copyTo)
		{
			// One changing/changed pair is raised on the target, and only if its resolved color
			// changes.
			bool raiseValueChangingAndValueChangedEvents = Current != copyTo.Current;
			if(raiseValueChangingAndValueChangedEvents) copyTo.RaiseValueChangingEvent(copyTo);

			if(copyTo.external != external)
			{
				// Only a non-local target is listed with its source, so only it needs unlisting
				// and relisting.
				if(copyTo.IsLocal == false) copyTo.UnhookExternalSourceEvents();
				copyTo.external = external;
				if(copyTo.IsLocal == false) copyTo.HookExternalSourceEvents();
			}
			copyTo.local = local;
			// A flipped mode moves the target into or out of the copied source's table.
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
					// Dependants will not rebuild the table after disposal, so this stays null.
					dependants = null;
				}
			}
			finally
			{
				// Runs through the finally even if leaving the source's table throws.
				base.Dispose();
			}
		}

		private void HookExternalSourceEvents()
		{
			// The key is the dependant; a second registration replaces the same entry.
			if(external != null && Root is Style) external.Dependants[this] = true;
		}

		public override void Localize(bool replaceCurrentLocalValue)
		{
			// Leaves an existing local value unless replace is true; the new local is the source's
			// Current, or white without a source.
			if(replaceCurrentLocalValue || isLocal == false)
			{
				System.Drawing.Color localValue = DefaultValue;
				if(external != null) localValue = external.CloneCurrentValue();
				Local = localValue;
			}
		}

		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			// Throws InvalidCastException for any other property type.
			return Merge((StyleFillColor)mergeWith, parent);
		}

		public StyleFillColor Merge(StyleFillColor mergeWith, BaseStyleProperty parent)
		{
			// The merged name and source come from this side first and from mergeWith only when
			// this side's is empty or null.
			string mergeName = (Name == mergeWith.Name) ? Name : (Name.Length == 0) ? mergeWith.Name : Name;
			StyleFillColor newExternal = (external == mergeWith.external) ? external : (external == null) ? mergeWith.external : external;

			if(IsLocal || mergeWith.IsLocal)
			{
				// The local side supplies the value; when both are local this side wins.
				System.Drawing.Color mergeLocal = isLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();
				// Branches only pick the constructor fitting the presence of parent and source.
				if(parent != null && newExternal != null) return new StyleFillColor(mergeName, parent, mergeLocal, newExternal);
				if(parent != null) return new StyleFillColor(mergeName, parent, mergeLocal);
				if(newExternal != null) return new StyleFillColor(mergeName, mergeLocal, newExternal);
				return new StyleFillColor(mergeName, mergeLocal);
			}
			else
			{
				if(parent != null && newExternal != null) return new StyleFillColor(mergeName, parent, newExternal);
				if(parent != null) return new StyleFillColor(mergeName, parent);
				if(newExternal != null) return new StyleFillColor(mergeName, newExternal);
				return new StyleFillColor(mergeName);
			}
		}

		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Only the present source's notices count, and only while inheriting; e.Source keeps
			// the original sender through chains.
			if(sender == external && IsLocal == false) RaiseValueChangedEvent(e.Source);
		}

		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			if(sender == external && IsLocal == false) RaiseValueChangingEvent(e.Source);
		}

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			base.OnValueChanged (e);
			// Dependants are told after this property's own handlers; nothing is forwarded during
			// deserialization.
			if(Deserializing == false && dependants != null)
				foreach(StyleFillColor dependant in dependants.Keys) dependant.OnExternalSourceValueChanged(this, e);
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			// Dependants are warned first, then this property's handlers run.
			if(Deserializing == false && dependants != null)
				foreach(StyleFillColor dependant in dependants.Keys) dependant.OnExternalSourceValueChanging(this, e);
			base.OnValueChanging(e);
		}

		public static implicit operator System.Drawing.Color(StyleFillColor obj)
		{
			// Null throws rather than giving white.
			if(obj == null) throw new ArgumentNullException("obj");
			return obj.Current;
		}

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// A non-StyleFillColor argument becomes null and so removes the source.
			SetExternalSource((external as StyleFillColor), keepLocalValue);
		}

		public void SetExternalSource(StyleFillColor external, bool keepLocalValue)
		{
			// Marks the cases that can alter the fill: dropping a local value, or switching the
			// source while inheriting.
			bool raiseValueChangingAndValueChangedEvents = (IsLocal && keepLocalValue == false) ||
				(IsLocal == false && this.external != external);
			// Paired with the DelayValueChangedEvent call in the finally, which runs even if an
			// exception escapes.
			if(raiseValueChangingAndValueChangedEvents) DelayValueChangedEvent(true, true);

			try
			{
				if(this.external != external)
				{
					if(IsLocal == false) UnhookExternalSourceEvents();
					this.external = external;
					if(IsLocal == false) HookExternalSourceEvents();
				}
				// Placed after the swap so the clear compares with the new source.
				if(keepLocalValue == false) ClearLocalValue();
			}
			finally
			{
				if(raiseValueChangingAndValueChangedEvents) DelayValueChangedEvent(false, true);
			}
		}

		private void UnhookExternalSourceEvents()
		{
			// Avoids the Dependants getter so unregistering never creates a table.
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
		[Hookable(false)]
		[Recordable(false)]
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
				// Unboxing throws on null or on any type other than Color.
				Local = (System.Drawing.Color)value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public System.Drawing.Color Current
		{
			get
			{
				if(isLocal) return local;
				// An inheriting property with no source shows its stored value, white after
				// clearing.
				if(external == null) return local;
				return external.Current;
			}
		}

		public static System.Drawing.Color DefaultValue
		{
			get
			{
				// White is a known color, so an equal-looking Color.FromArgb(255, 255, 255) is not
				// == to it and is treated as a non-default value.
				return System.Drawing.Color.White;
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
				// No fallback to the local value; a missing source is an error.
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
				// Entering local mode fires events even for the same color, since the source stops
				// driving it.
				if(isLocal == false || local != value)
				{
					RaiseValueChangingEvent(this);
					// Leaves the source's table while the state still says it is listed.
					if(isLocal == false) UnhookExternalSourceEvents();
					this.local = value;
					isLocal = true;
					RaiseValueChangedEvent(this);
				}
			}
		}


		/// <summary>
		/// Properties that inherit from this one, as keys; built on first registration.
		/// </summary>
		private System.Collections.Hashtable dependants;
		private StyleFillColor external = null;
		private bool isLocal;
		/// <summary>
		/// Holds the color even when inheriting; Current uses it only when no source is set.
		/// </summary>
		private System.Drawing.Color local;
	}
}
