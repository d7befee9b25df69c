using System;
using System.ComponentModel;
using IxdaLio;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents the line weight.
	/// </summary>
	public sealed class StyleLineWeight : BaseStyleProperty, IBasicTypeStyleProperty
	{
		#region [ Fields ]

		LineWeight			local;
		bool				isLocal;
		StyleLineWeight	external;

		/// <summary>
		/// Keys are the properties that inherit from this one; the values are unused. It is created
		/// lazily and set back to null on dispose.
		/// </summary>
		System.Collections.Hashtable dependants = null;

		/// <summary>
		/// Gets the maximum line weight value this StyleLineWeight accepts.
		/// </summary>
		/// <remarks>This sets the maximum line weight of 200 points.</remarks>
		public static readonly MeasurementUnit	MaxWeight = new MeasurementUnit(200, MeasurementUnitType.Point);

		/// <summary>
		/// Gets the minimum line weight value this StyleLineWeight accepts.
		/// </summary>
		/// <remarks>This sets the minimum line weight of 0.01 points.</remarks>
		public static readonly MeasurementUnit	MinWeight = new MeasurementUnit(0.01, MeasurementUnitType.Point);

		#endregion

		#region [ Constructors ]

		#region  [Void]
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		public StyleLineWeight() : base()
		{
			this.local = StyleLineWeight.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [1]
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		public StyleLineWeight(string name) : base(name)
		{
			this.local = StyleLineWeight.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [2] (name, parent)
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		public StyleLineWeight(string name, BaseStyleProperty parent) : base(name, parent)
		{
			this.local = StyleLineWeight.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [3] (name, local)
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Specific line weight value.</param>
		public StyleLineWeight(string name, LineWeight local) : base(name)
		{
			// A local value passed to a constructor skips the range check that the Local setter
			// applies.
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [4] (name, external)
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="external">Style property to import style value from.</param>
		public StyleLineWeight(string name, StyleLineWeight external) : base(name)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = StyleLineWeight.DefaultValue;
			this.external = external;
			this.isLocal = false;
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [5] (name, parent, local)
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="local">Specific line weight value.</param>
		public StyleLineWeight(string name, BaseStyleProperty parent, LineWeight local) : base(name, parent)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [6] (name, parent, external)
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="external">Style property to import style value from.</param>
		public StyleLineWeight(string name, BaseStyleProperty parent, StyleLineWeight external) : base(name, parent)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = StyleLineWeight.DefaultValue;
			this.external = external;
			this.isLocal = false;
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [7] (name, local, external)
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Specific line weight value.</param>
		/// <param name="external">Style property to import style value from.</param>
		public StyleLineWeight(string name, LineWeight local, StyleLineWeight external) : base(name)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [8] (name, parent, local, external)
		/// <summary>
		/// Constructs a new StyleLineWeight instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="local">Specific line weight value.</param>
		/// <param name="external">Style property to import style value from.</param>
		public StyleLineWeight(string name, BaseStyleProperty parent, LineWeight local, StyleLineWeight external) : base(name, parent)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = local;
			this.external = external;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion

		#endregion

		#region [ Properties ]

		#region [Current]

		/// <summary>
		/// Gets the line weight.
		/// </summary>
		/// <remarks>This represents the line weight in effect, computed from both local and external weights.</remarks>
		[Browsable(false)]
		public LineWeight Current
		{
			get
			{
				// Follows the external chain recursively until it reaches a local or unlinked
				// property.
				if(this.isLocal)
					return this.local;
				else
				{
					if(this.external == null)
						return this.local;
					else
						return this.external.Current;
				}
			}
		}

		#endregion

		#region [DefaultValue]

		/// <summary>
		/// Default line weight value.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public static LineWeight DefaultValue
		{
			get
			{
				return LineWeight.Normal;
			}
		}

		#endregion

		#region [Dependants]

		System.Collections.Hashtable Dependants
		{
			get
			{
				// Returns null once disposed, so hooking to a disposed source throws.
				if(this.dependants == null && !this.Disposed)
					this.dependants = new System.Collections.Hashtable();
				return this.dependants;
			}
		}

		#endregion

		#region [External]

		/// <summary>
		/// Gets the effective external source used to import styles from.
		/// </summary>
		/// <remarks>This represents the effective data source of external styles applied to this style property.</remarks>
		[Browsable(false)]
		public LineWeight External
		{
			get
			{
				// Throws when unlinked. Callers must check for an external source first.
				if(this.external == null)
					throw new NullReferenceException("External sender for style property is not assigned!");
				else
					return this.external.Current;
			}
		}

		#endregion

		#region [IsLocal]

		/// <summary>
		/// Gets if the style value is specified locally (TRUE), or the style value is imported from external source (FALSE).
		/// </summary>
		/// <remarks>This represents if the current effective style value was specified locally using this StyleProperty class instance
		/// or imported from an external source.</remarks>
		[Browsable(false)]
		public bool IsLocal
		{
			get
			{
				return this.isLocal;
			}
		}

		#endregion

		#region [Local]

		/// <summary>
		/// Gets or sets value for local styles.
		/// </summary>
		/// <remarks>Local styles are always defined locally as specific property value.</remarks>
		/// <param name="value">Value for local style.</param>
		/// <returns>Value of local style.</returns>
		[Browsable(false)]
		public LineWeight Local
		{
			get
			{
				return this.local;
			}
			set
			{
				// Setting an equal value on an inherited property still converts it to local and
				// raises events.
				if(this.isLocal == false || this.local != value)
				{
					// The range is checked only inside a Style tree. A free-standing property
					// accepts any weight. Example: 0.005 pt is rejected inside a Style and
					// accepted outside one.
					if(this.Root is Style)
					{
						MeasurementUnit weight = value.Weight;
						// The check happens before any events or state change, so an out-of-range
						// value leaves the property untouched.
						if(weight < StyleLineWeight.MinWeight || weight > StyleLineWeight.MaxWeight)
							throw new ArgumentOutOfRangeException("LineWeight", weight.ToString(), "Specified line weight value is out of acceptable range from " + MinWeight.ToString() + " to " + MaxWeight.ToString());
					}
					this.RaiseValueChangingEvent(this);
					// Local values no longer follow external, so this property leaves external's
					// dependant table.
					if(this.isLocal == false)
						this.UnhookExternalSourceEvents();
					this.local = value;
					this.isLocal = true;
					this.RaiseValueChangedEvent(this);
				}
			}
		}

		#endregion

		#endregion

		#region [ IBasicTypeStyleProperty Members ]

		[Recordable(false), Hookable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get
			{
				return StyleLineWeight.DefaultValue;
			}
		}

		object IBasicTypeStyleProperty.Current
		{
			get { return this.Current; }
		}
		object IBasicTypeStyleProperty.External
		{
			get { return this.External; }
		}
		object IBasicTypeStyleProperty.Local
		{
			get { return this.Local; }
			// A value that is not a boxed LineWeight throws InvalidCastException.
			set { this.Local = (LineWeight)value; }
		}

		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return this.CloneCurrentValue();
		}

		#endregion

		#region [ IBaseStyleProperty Members ]

		#region [ Merge ]

		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			return (IStyleProperty)this.Merge((StyleLineWeight)mergeWith, parent);
		}

		#endregion
		#region [ SetExternalSource ]

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// A mismatched type becomes null and detaches the external source.
			this.SetExternalSource(external as StyleLineWeight, keepLocalValue);
		}

		#endregion

		#region [ ClearLocalValue ]

		/// <summary>
		/// Clears the local value, so the style value is imported from the external source again.
		/// </summary>
		public override void ClearLocalValue()
		{
			// Skips work only when the property is already inherited at the default value.
			if(this.isLocal || this.local != StyleLineWeight.DefaultValue)
			{
				// Events fire only if the effective value changes. Without an external source, the
				// effective value becomes DefaultValue.
				bool raiseEvents = (this.external != null && this.external.Current != this.local) || (this.external == null && this.local != StyleLineWeight.DefaultValue);

				if(raiseEvents)
					this.RaiseValueChangingEvent(this);
				// Re-registers with external before Changed fires, so dependants follow later
				// changes.
				if(this.isLocal)
					this.HookExternalSourceEvents();
				this.local = StyleLineWeight.DefaultValue;
				this.isLocal = false;
				if(raiseEvents)
					this.RaiseValueChangedEvent(this);
			}
		}

		#endregion

		#region [ Localize ]

		public override void Localize(bool replaceCurrentLocalValue)
		{
			if(replaceCurrentLocalValue == true || this.IsLocal == false)
			{
				// Cache current value
				LineWeight val = StyleLineWeight.DefaultValue;
				if(this.external != null)
					val = this.external.CloneCurrentValue();
				// Goes through the Local setter, so a copied external weight is range-checked
				// again when Root is a Style.
				this.Local = val;
			}
		}

		#endregion

		#region [ Dispose ]

		public override void Dispose()
		{
			try
			{
				if(!this.Disposed)
				{
					// Only an inherited property is still registered with external.
					if(this.IsLocal == false)
						this.UnhookExternalSourceEvents();
					this.external = null;
					this.dependants = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}

		#endregion

		#region [ Clone ]

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>Returns a cloned StyleLineWeight object.</returns>
		/// <remarks>This method creates an exact replica clone of this StyleLineWeight object.</remarks>
		public override object Clone()
		{
			StyleLineWeight copy = null;
			// Clone
			if(this.Parent == null)
				copy = new StyleLineWeight(this.Name);
			else
				copy = new StyleLineWeight(this.Name, this.Parent);
			// Copying into a fresh default instance keeps the link and the local flag in step with
			// the source.
			this.CopyValue(copy);
			return copy;
		}

		#endregion

		#region [ CloneCurrentValue ]

		/// <summary>
		/// Clones the current value.
		/// </summary>
		/// <returns>Returns a clone of the current value.</returns>
		public LineWeight CloneCurrentValue()
		{
			return this.Current;
		}

		#endregion

		#region [ CopyValue ]

		/// <summary>
		/// Copies the values, local or external to the specified StyleLineWeight.
		/// </summary>
		/// <param name="copyTo">StyleLineWeight to copy the values to.</param>
		public void CopyValue(StyleLineWeight copyTo)
		{
			// Compares effective values before any mutation, so the Changing and Changed events
			// wrap the whole copy.
			bool raiseEvent = this.Current != copyTo.Current;

			if(raiseEvent == true)
				// Signal all children bound to this old external
				copyTo.RaiseValueChangingEvent(copyTo);

			// Hooking follows the old isLocal state; the flag switch below then re-hooks or
			// unhooks as needed.
			if(copyTo.external != this.external)
			{
				// Unhook old hook
				if(copyTo.IsLocal == false)
					copyTo.UnhookExternalSourceEvents();
				// Rehook the new external source
				copyTo.external = this.external;
				if(copyTo.IsLocal == false)
					copyTo.HookExternalSourceEvents();
			}
			// The local field is copied even when not local, so a fallback to it matches the
			// source.
			copyTo.local = this.local;
			if(copyTo.isLocal != this.isLocal)
			{
				copyTo.isLocal = this.isLocal;
				if(copyTo.IsLocal)
					copyTo.UnhookExternalSourceEvents();
				else
					copyTo.HookExternalSourceEvents();
			}

			if(raiseEvent == true)
				// Signal all children bound to this new external
				copyTo.RaiseValueChangedEvent(copyTo);
		}

		#endregion

		#region [ Merge ]

		/// <summary>
		/// Merges the specified StyleLineWeight object with the current StyleLineWeight object.
		/// </summary>
		/// <param name="mergeWith">StyleLineWeight to merge with the current StyleLineWeight object.</param>
		/// <param name="parent">Specific parent style the new StyleLineWeight should be associated to.</param>
		/// <returns>StyleLineWeight, being a merged result of the current StyleLineWeight object and the specified mergeWith StyleLineWeight object.</returns>
		/// <remarks>
		/// <para>A StyleLineWeight object may be merged to another one. The rule is as follows:</para>
		/// <para>A local style always wins over an external one.</para>
		/// <para>A external style is only applied if the current style is external too.</para>
		/// </remarks>
		public StyleLineWeight Merge(StyleLineWeight mergeWith, BaseStyleProperty parent)
		{
			// A differing name resolves to this property's name unless it is empty.
			string name = (this.Name == mergeWith.Name) ? this.Name : ((this.Name.Length == 0) ? mergeWith.Name : this.Name);
			// mergeWith's external is taken only when this property has none.
			StyleLineWeight external = (this.external == mergeWith.external) ? this.external : ((this.external == null) ? mergeWith.external : this.external);

			if(this.IsLocal || mergeWith.IsLocal)
			{
				// A local value on this property wins over mergeWith's. The merged value is not
				// range-checked, because constructors bypass the Local setter.
				LineWeight val = (this.IsLocal) ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if(parent != null && external != null)
					return new StyleLineWeight(name, parent, val, external);
				if(parent != null)
					return new StyleLineWeight(name, parent, val);
				else if(external != null)
					return new StyleLineWeight(name, val, external);
				else
					return new StyleLineWeight(name, val);
			}
			else
			{
				if(parent != null && external != null)
					return new StyleLineWeight(name, parent, external);
				if(parent != null)
					return new StyleLineWeight(name, parent);
				else if(external != null)
					return new StyleLineWeight(name, external);
				else
					return new StyleLineWeight(name);
			}
		}

		#endregion

		#region [ SetExternalSource ]

		/// <summary>
		/// Sets external source for this style property.
		/// </summary>
		/// <param name="external">External style property to source from.</param>
		/// <param name="keepLocalValue">If true, keeps the present local style value. If false, clears the local style value.</param>
		/// <remarks>This method is used by the parent, owning style to set the external source for this style property.</remarks>
		public void SetExternalSource(StyleLineWeight external, bool keepLocalValue)
		{
			// Raise when a local value will be dropped, or when an inherited value switches
			// source.
			bool raiseEvents = (this.IsLocal && !keepLocalValue) || (this.external != external && this.IsLocal == false);

			if(raiseEvents)
				// Signalize all children bound to this old external
				this.DelayValueChangedEvent(true, true);

			try
			{
				if(this.external != external)
				{
					if(this.IsLocal == false)
						this.UnhookExternalSourceEvents();
					this.external = external;
					if(this.IsLocal == false)
						this.HookExternalSourceEvents();
				}
				// Clearing after the new external is set makes the fallback use the new source.
				if(keepLocalValue == false)
					this.ClearLocalValue();
			}
			finally
			{
				if(raiseEvents)
					// Signalize all children bound to the new external
					this.DelayValueChangedEvent(false, true);
			}
		}

		#endregion

		#region [ HookExternalSources ]

		void HookExternalSourceEvents()
		{
			if(this.external != null)
			{
				// Registration only happens inside a Style tree; the unhook checks Root the same
				// way.
				if(this.Root is Style)
					this.external.Dependants[this] = true;
			}
		}

		void UnhookExternalSourceEvents()
		{
			if(this.external != null)
			{
				if(this.external.dependants != null)
				{
					if(this.Root is Style)
						this.external.dependants.Remove(this);
				}
			}
		}

		#endregion

		#region [ Value changed events are thanks to: ]

		#region [ OnValueChanged ]

		/// <summary>
		/// Raises the value changed event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			base.OnValueChanged(e);
			if(this.Deserializing == false && this.dependants != null)
			{
				// Dependants are notified after this property's own listeners, and not during
				// deserialization.
				foreach(StyleLineWeight depend in this.dependants.Keys)
					depend.OnExternalSourceValueChanged(this, e);
			}
		}

		#endregion

		#region [ OnValueChanging ]

		/// <summary>
		/// Raises the value changing event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			if(this.Deserializing == false && this.dependants != null)
			{
				foreach(StyleLineWeight dependant in this.dependants.Keys)
					dependant.OnExternalSourceValueChanging(this, e);
			}
			base.OnValueChanging(e);
		}

		#endregion

		#region [ OnExternalSourceValueChanging ]

		void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Stale notifications from a former source are ignored.
			if(sender == this.external)
			{
				if(this.IsLocal == false)
				{
					this.RaiseValueChangingEvent(e.Source);
				}
			}
		}

		#endregion

		#region [ OnExternalSourceValueChanged ]

		void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			if(sender == this.external)
			{
				if(this.IsLocal == false)
				{
					this.RaiseValueChangedEvent(e.Source);
				}
			}
		}

		#endregion

		#endregion

		#endregion

		#region [ Explicit Operators ]

		#region [ StyleLineWeight --> LineWeight ]
		/// <summary>
		/// Converts the StyleLineWeight instance to LineWeight instance.
		/// </summary>
		/// <param name="obj">Instance of StyleLineWeight to convert to LineWeight.</param>
		/// <returns>Instance of LineWeight.</returns>
		public static implicit operator LineWeight(StyleLineWeight obj)
		{
			// The conversion throws on null instead of returning a default.
			if(obj == null)
				throw new System.ArgumentNullException("obj");
			else
				return obj.Current;
		}
		#endregion

		#endregion
	}
}
