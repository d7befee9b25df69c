using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;



namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Style property for IxdaLio.CycadDOM.Measurement.MeasurementUnitExtended.
	/// </summary>
	public sealed class StyleMeasurementUnitExtended : BaseStyleProperty, IBasicTypeStyleProperty
	{
		/// <summary>
        /// Collection of dependant style properties.
		/// </summary>
		Hashtable dependants;
		
		/// <summary>
		/// External value source of this style property.
		/// </summary>
		StyleMeasurementUnitExtended external;

		/// <summary>
        /// Flag that indicates whether this property contains a local value.
		/// </summary>
		bool isLocal;
		
		/// <summary>
		/// Local value of this style property.
		/// </summary>
		Measurement.MeasurementUnitExtended local;

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		public StyleMeasurementUnitExtended() : base(string.Empty)
		{
			// With no source, Current falls back to this field, so it must start at the default
			// and not at null.
			this.local = DefaultValue;
			this.isLocal = false;

			// Marked complete only after local, isLocal and any source hook are set.
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		public StyleMeasurementUnitExtended(string name) : base(name)
		{
			this.local = DefaultValue;
			this.isLocal = false;

			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		public StyleMeasurementUnitExtended(string name, BaseStyleProperty parent) : base(name, parent)
		{
			this.local = DefaultValue;
			this.isLocal = false;

			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="local">Local value of style property.</param>
		public StyleMeasurementUnitExtended(string name, Measurement.MeasurementUnitExtended local) : base(name)
		{
			this.local = local;
			this.isLocal = true;

			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="external">External value source of style property.</param>
		public StyleMeasurementUnitExtended(string name, StyleMeasurementUnitExtended external) : base(name)
		{
			// A null source is rejected here. Use a constructor without the external parameter for
			// a property that has no source.
			if(external == null)
				throw new ArgumentNullException("external");

			this.local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			
			// Registration happens only when Root is a Style. For a property outside a Style tree,
			// the source never forwards events to it.
			HookExternalSourceEvents();

			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		/// <param name="local">Local value of style property.</param>
		public StyleMeasurementUnitExtended(string name, BaseStyleProperty parent, Measurement.MeasurementUnitExtended local) : base(name, parent)
		{
			this.local = local;
			this.isLocal = true;

			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		/// <param name="external">External repeatable group source of style property.</param>
		public StyleMeasurementUnitExtended(string name, BaseStyleProperty parent, StyleMeasurementUnitExtended external) : base(name, parent)
		{
			if(external == null)
				throw new ArgumentNullException("external");

			this.local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			
			HookExternalSourceEvents();

			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="local">Local value of style property.</param>
		/// <param name="external">External repeatable group source of style property.</param>
		public StyleMeasurementUnitExtended(string name, Measurement.MeasurementUnitExtended local, StyleMeasurementUnitExtended external) : base(name)
		{
			if(external == null)
				throw new ArgumentNullException("external");

			this.local = local;
			this.external = external;
			this.isLocal = true;

			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMeasurementUnitExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		/// <param name="local">Local value of style property.</param>
		/// <param name="external">External repeatable group source of style property.</param>
		public StyleMeasurementUnitExtended(string name, BaseStyleProperty parent, Measurement.MeasurementUnitExtended local, StyleMeasurementUnitExtended external) : base(name, parent)
		{
			if(external == null)
				throw new ArgumentNullException("external");

			this.local = local;
			this.external = external;
			this.isLocal = true;

			InitializationCompleted = true;
		}

		/// <summary>
		/// Clear any LOCAL value that this property has been set to.
		/// </summary>
		public override void ClearLocalValue()
		{
			// The body also runs when the property is not local but still holds a leftover
			// non-default local, for example one copied by CopyValue, so that leftover is reset
			// too.
			if(isLocal || local != DefaultValue)
			{
				// This predicts whether the resolved value will change: with a source, the old
				// local is compared with the source's value; without one, the old local is
				// compared with the default. If they are equal, no events are raised.
				bool effectiveValueChanged = (external != null && external.Current != local) 
					|| (external == null && local != DefaultValue);
				if(effectiveValueChanged)
					RaiseValueChangingEvent(this);

				// Only a property that was local needs hooking. A non-local one is already
				// registered with its source.
				if(isLocal)
					HookExternalSourceEvents();
				
				local = DefaultValue;
				isLocal = false;

				if(effectiveValueChanged)
					RaiseValueChangedEvent(this);
			}
		}

		/// <summary>
		/// Clone this style property.
		/// </summary>
		/// <returns>The cloned style property.</returns>
		public override object Clone()
		{
			// The clone keeps the same name and parent, then takes this property's source, local
			// value and flag through CopyValue.
			StyleMeasurementUnitExtended ret = null;
			if(Parent == null)
				ret = new StyleMeasurementUnitExtended(Name);
			else
				ret = new StyleMeasurementUnitExtended(Name, Parent);
			CopyValue(ret);
			return ret;
		}

		/// <summary>
		/// Get the current value of the option at the time during which this method is called.
		/// </summary>
		/// <returns>
		/// The current value of the option at the time during which this method is called.
		/// </returns>
		public Measurement.MeasurementUnitExtended CloneCurrentValue()
		{
			// Returns Current as it is, without making a copy.
			return Current;
		}

		/// <summary>
		/// Set the data of copyTo to the data in this instance.
		/// </summary>
		/// <param name="copyTo">The destination of copying action.</param>
		public void CopyValue(StyleMeasurementUnitExtended copyTo)
		{
			// Checked before any field changes, so the changing event sees the old state and the
			// changed event the new one.
			bool effectiveValueChanged = Current != copyTo.Current;
			if(effectiveValueChanged)
				copyTo.RaiseValueChangingEvent(copyTo);
	    
			// Registration must move from the old source to the new one only while copyTo is not
			// local, because local properties are never hooked here.
			if(!ReferenceEquals(copyTo.external, external))
			{
				if(!copyTo.IsLocal)
					copyTo.UnhookExternalSourceEvents();

				copyTo.external = external;
			
				if(!copyTo.IsLocal)
					copyTo.HookExternalSourceEvents();
			}
		
			// The local value is copied even when this property is not local, so a leftover value
			// travels with it and becomes Current if copyTo has no source.
			copyTo.local = local;
		
			// Flipping the flag re-aligns registration: becoming local unhooks from the source,
			// and becoming non-local hooks to it.
			if(copyTo.isLocal != isLocal)
			{
				copyTo.isLocal = isLocal;

				if(copyTo.IsLocal)
					copyTo.UnhookExternalSourceEvents();
				else
					copyTo.HookExternalSourceEvents();
			}
	    
			if(effectiveValueChanged)
				copyTo.RaiseValueChangedEvent(copyTo);
		}

		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return CloneCurrentValue();
		}
		
		/// <summary>
		/// Release all resources used by this object.  This object must not be used again.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if(!Disposed)
				{
					// Only non-local properties are registered with a source, so only they must be
					// removed from its dependants table.
					if(!IsLocal)
						UnhookExternalSourceEvents();
					this.external = null;
					this.dependants = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}

		/// <summary>
        /// Hook onto external style value sender to act upon value changes.
		/// </summary>
		void HookExternalSourceEvents()
		{
			// external.Dependants is used so the table is created on first use. The value stored
			// is irrelevant; only the key set matters.
			if(external != null && Root is Style)
				external.Dependants[this] = true;
		}

		/// <summary>
		/// Take an external referring value and set it as a local value, so that the relation with source is broken.
		/// </summary>
		/// <param name="replaceCurrentLocalValue">Whether or not to replace current local value, or to localize only if this value is not already local.</param>
		public override void Localize(bool replaceCurrentLocalValue)
		{
			// When the property is already local and replaceCurrentLocalValue is false, nothing
			// happens.
			if(replaceCurrentLocalValue || !IsLocal)
			{
				// With no source, localizing fixes the default value as the local value.
				Measurement.MeasurementUnitExtended v = DefaultValue;
				if(external != null)
					v = external.CloneCurrentValue();
				// Goes through the Local setter so that events fire and registration with the
				// source is dropped.
				Local = v;
			}
		}

		/// <summary>
		/// Merge this style property with another.
		/// </summary>
		/// <param name="mergeWith">The style property to merge with.</param>
		/// <param name="parent">Parent to assign to the new style property.  Assign as null if this property is to be top level property, otherwise assign as a BaseStyleProperty.</param>
		/// <returns>The merged style property.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			return Merge((StyleMeasurementUnitExtended) mergeWith, parent);
		}

		/// <summary>
		/// Merge this style property with another.
		/// </summary>
		/// <param name="mergeWith">The style property to merge with.</param>
		/// <param name="parent">Parent to assign to the new style property.  Assign as null if this property is to be top level property, otherwise assign as a BaseStyleProperty.</param>
		/// <returns>The merged style property.</returns>
		public StyleMeasurementUnitExtended Merge(StyleMeasurementUnitExtended mergeWith, BaseStyleProperty parent)
		{
			// Create merged name
			string name = Name == mergeWith.Name ? Name : Name.Length == 0 ? mergeWith.Name : Name;

			// Create merged external value source
			StyleMeasurementUnitExtended external = ReferenceEquals(this.external, mergeWith.external) ? this.external
				: this.external == null ? mergeWith.external : this.external;

			// Create merged value
			if(IsLocal || mergeWith.IsLocal)
			{
				// Create merged local value
				Measurement.MeasurementUnitExtended value = IsLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();

				// Create merged property
				if(parent != null && external != null)
					return new StyleMeasurementUnitExtended(name, parent, value, external);
				else if(parent != null)
					return new StyleMeasurementUnitExtended(name, parent, value);
				else if(external != null)
					return new StyleMeasurementUnitExtended(name, value, external);
				else
					return new StyleMeasurementUnitExtended(name, value);
			}
			else
			{
				// Create merged property
				if(parent != null && external != null)
					return new StyleMeasurementUnitExtended(name, parent, external);
				else if(parent != null)
					return new StyleMeasurementUnitExtended(name, parent);
				else if(external != null)
					return new StyleMeasurementUnitExtended(name, external);
				else
					return new StyleMeasurementUnitExtended(name);
			}
		}

		/// <summary>
		/// Respond to external value change event.
		/// </summary>
		/// <param name="sender">The value that raised the event.</param>
		/// <param name="e">Event arguments.</param>
		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// A local value shadows the source, and the sender check ignores notifications from a
			// source that has since been replaced.
			if(ReferenceEquals(sender, external) && !IsLocal)
				RaiseValueChangedEvent(e.Source);
		}

		/// <summary>
		/// Respond to external value change event.
		/// </summary>
		/// <param name="sender">The value that raised the event.</param>
		/// <param name="e">Event arguments.</param>
		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			if(ReferenceEquals(sender, external) && !IsLocal)
				RaiseValueChangingEvent(e.Source);
		}

		/// <summary>
		/// Respond to this style property value changed event, for external dependency management.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			// Listeners on this property are told first, then the change cascades down to the
			// dependants.
			base.OnValueChanged (e);

			// Forward changed event to dependant style properties
			if(!Deserializing && dependants != null)
			{
				// Each dependant re-raises the event with e.Source, so the original source of a
				// change is kept all the way down the chain.
				foreach(StyleMeasurementUnitExtended dependant in dependants.Keys)
					dependant.OnExternalSourceValueChanged(this, e);
			}
		}

		/// <summary>
		/// Respond to this style property value changing event, for external dependency management.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			// Forward changed event to dependant style properties
			if(!Deserializing && dependants != null)
			{
				// Dependants are warned before this property's own changing handlers run, which is
				// the reverse of the order used in OnValueChanged.
				foreach(StyleMeasurementUnitExtended dependant in dependants.Keys)
					dependant.OnExternalSourceValueChanging(this, e);
			}

			base.OnValueChanging (e);
		}

		/// <summary>
		/// An implicit style property cast operator, for shorthand expression in code.
		/// </summary>
		/// <param name="obj">Style property to cast to a IxdaLio.CycadDOM.Measurement.MeasurementUnitExtended.</param>
		/// <returns>Value of the style property.</returns>
		public static implicit operator Measurement.MeasurementUnitExtended (StyleMeasurementUnitExtended obj)
		{
			if(obj == null)
				throw new ArgumentNullException("obj");

			return obj.Current;
		}

		/// <summary>
		/// Set the EXTERNAL value source for the style property.  This does not remove any left over values.
		/// </summary>
		/// <param name="external">Style property to use as EXTERNAL value source.</param>
		/// <param name="keepLocalValue">Choose wether or not to keep and apply last LOCAL value.</param>
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// The as cast turns a source of any other type into null, so passing one detaches this
			// property from its current source.
			SetExternalSource(external as StyleMeasurementUnitExtended, keepLocalValue);
		}

		/// <summary>
		/// Set the EXTERNAL value source for the style property.  This does not remove any left over values.
		/// </summary>
		/// <param name="external">Style property to use as EXTERNAL value source.</param>
		/// <param name="keepLocalValue">Choose wether or not to keep and apply last LOCAL value.</param>
		public void SetExternalSource(StyleMeasurementUnitExtended external, bool keepLocalValue)
		{
			// Delay LOCAL value switch if applicable
			bool effectiveValueChanged = (this.IsLocal && !keepLocalValue) || 
				(!ReferenceEquals(this.external, external) && !this.IsLocal);
			// The value-changed events are held back while the source and local value are
			// switched, so listeners see only the final state.
			if(effectiveValueChanged)
				DelayValueChangedEvent(true, true);
			// The finally block releases the delay even if hooking or clearing throws.
			try
			{
				// Apply external value source change
				if(!ReferenceEquals(this.external, external))
				{
					if(!IsLocal)
						UnhookExternalSourceEvents();

					this.external = external;
		
					if(!IsLocal)
						HookExternalSourceEvents();
				}
		
				// ClearLocalValue also hooks the new source if the property was local, since the
				// block above skips hooking for local properties.
				if(!keepLocalValue)
					ClearLocalValue();
			}
			finally
			{
				if(effectiveValueChanged)
					DelayValueChangedEvent(false, true);
			}
		}

		/// <summary>
        /// Unhook onto external style value sender to act upon value changes.
		/// </summary>
		void UnhookExternalSourceEvents()
		{
			// Also guarded on the source's table existing, because the source may never have had a
			// dependant or may have been disposed.
			if(external != null && external.dependants != null && Root is Style)
				external.dependants.Remove(this);
		}

		/// <summary>
		/// Current value of this style property.  Bypasses and does not modify IsLocal flag.
		/// </summary>
		object IBasicTypeStyleProperty.Current
		{
			get
			{
				return this.Current;
			}
		}

		/// <summary>
		/// Default LOCAL value of this style property, as an object.
		/// </summary>
		[Hookable(false), Recordable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get
			{
				return DefaultValue;
			}
		}

		/// <summary>
		/// EXTERNAL value of this style property, as an object.  Bypasses and does not modify IsLocal flag.
		/// </summary>
		object IBasicTypeStyleProperty.External
		{
			get
			{
				return this.External;
			}
		}

		/// <summary>
		/// LOCAL value of this style property, as an object.  Bypasses and does not modify IsLocal flag.
		/// </summary>
		object IBasicTypeStyleProperty.Local
		{
			get
			{
				return this.Local;
			}

			set
			{
				this.Local = (Measurement.MeasurementUnitExtended) value;
			}
		}

		/// <summary>
		/// Currently resolved value of this style property.  Bypasses and does not modify IsLocal flag.
		/// </summary>
		[Browsable(false)]
		public Measurement.MeasurementUnitExtended Current
		{
			get
			{
				// A local value, or with no source the stored value, takes precedence. Only a
				// non-local property with a source follows it, recursively through a chain of
				// sources.
				if(isLocal)
					return local;
				else if(external == null)
					return local;
				else
					return external.Current;
			}
		}

		/// <summary>
		/// Default value of this style property.
		/// </summary>
		public static Measurement.MeasurementUnitExtended DefaultValue
		{
			get
			{
				return Measurement.MeasurementUnitExtended.Empty;
			}
		}

		/// <summary>
        /// Collection of dependant style properties.
		/// </summary>
		private Hashtable Dependants
		{
			get
			{
				// The table is created lazily, but not after disposal, so a disposed property
				// returns null here.
				if(this.dependants == null && !Disposed)
					this.dependants = new Hashtable();
				return this.dependants;
			}
		}

		/// <summary>
		/// EXTERNAL value of this style property.  Bypasses and does not modify IsLocal flag.
		/// </summary>
		[Browsable(false)]
		public Measurement.MeasurementUnitExtended External
		{
			get
			{
				// Reading External without a source throws, unlike Current, which falls back to
				// the local value.
				if(external == null)
					throw new NullReferenceException("External sender for style property is not assigned!");
				return external.Current;
			}
		}

		/// <summary>
        /// Flag that indicates whether this property contains a local value.
		/// </summary>
		[Browsable(false)]
		public bool IsLocal
		{
			get
			{
				return isLocal;
			}
		}

		/// <summary>
		/// LOCAL value of this style property.  Set to set and reset IsLocal flag.
		/// </summary>
		[Browsable(false)]
		public Measurement.MeasurementUnitExtended Local
		{
			get
			{
				return local;
			}
	    
			set
			{
				// Setting the same value on a local property does nothing. Setting any value on a
				// non-local property always raises events, even when the value is equal.
				if(!isLocal || local != value)
				{
					RaiseValueChangingEvent(this);
					// A property that becomes local is removed from its source's dependants, so
					// source changes stop reaching it.
					if(!isLocal)
						UnhookExternalSourceEvents();
					local = value;
					isLocal = true;
					RaiseValueChangedEvent(this);
				}
			}
		}
	}
}
