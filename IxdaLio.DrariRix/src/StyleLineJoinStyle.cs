using System;
using System.ComponentModel;
using IxdaLio;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents the line join style for line drawing.
	/// </summary>
	public sealed class StyleLineJoinStyle : BaseStyleProperty, IBasicTypeStyleProperty
	{
		#region [ Fields ]

		/// <summary>
		/// Effective value comes from local when isLocal is true, otherwise from external's
		/// Current. With no external it falls back to local, which stays at DefaultValue while not
		/// local.
		/// </summary>
		LineJoinStyle	local;
		bool					isLocal;
		StyleLineJoinStyle		external;

		/// <summary>
		/// Keys are the properties that source from this one; the values are unused. It is created
		/// lazily through Dependants and set back to null on dispose.
		/// </summary>
		System.Collections.Hashtable	dependants = null;

		#endregion

		#region [ Constructors ]

		#region  [Void]
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		public StyleLineJoinStyle() : base()
		{
			this.local = StyleLineJoinStyle.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [1]
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		public StyleLineJoinStyle(string name) : base(name)
		{
			this.local = StyleLineJoinStyle.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [2] (name, parent)
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		public StyleLineJoinStyle(string name, BaseStyleProperty parent) : base(name, parent)
		{
			this.local = StyleLineJoinStyle.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [3] (name, local)
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Specific line join style value.</param>
		public StyleLineJoinStyle(string name, LineJoinStyle local) : base(name)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [4] (name, external)
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="external">External line join style property to import style value from.</param>
		public StyleLineJoinStyle(string name, StyleLineJoinStyle external) : base(name)
		{
			// Constructors that take an external source reject null. Use a constructor without an
			// external source for an unlinked property.
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = StyleLineJoinStyle.DefaultValue;
			this.external = external;
			this.isLocal = false;
			// Registers this property as a dependant of external. The registration only happens
			// when Root is a Style.
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [5] (name, parent, local)
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="local">Specific line join style value.</param>
		public StyleLineJoinStyle(string name, BaseStyleProperty parent, LineJoinStyle local) : base(name, parent)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [6] (name, parent, external)
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="external">External line join style property to import style value from.</param>
		public StyleLineJoinStyle(string name, BaseStyleProperty parent, StyleLineJoinStyle external) : base(name, parent)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = StyleLineJoinStyle.DefaultValue;
			this.external = external;
			this.isLocal = false;
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [7] (name, local, external)
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Specific line join style value.</param>
		/// <param name="external">External line join style property to cache the current style value.</param>
		public StyleLineJoinStyle(string name, LineJoinStyle local, StyleLineJoinStyle external) : base(name)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			// Both local and external are stored. The local value wins, but external is kept so
			// that ClearLocalValue can fall back to it.
			this.local = local;
			this.external = external;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [8] (name, parent, local, external)
		/// <summary>
		/// Constructs a new StyleLineJoinStyle instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="local">Specific line join style value.</param>
		/// <param name="external">External line join style property to cache the current style value.</param>
		public StyleLineJoinStyle(string name, BaseStyleProperty parent, LineJoinStyle local, StyleLineJoinStyle external) : base(name, parent)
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
		/// Gets the line join style.
		/// </summary>
		/// <remarks>This represents the line join style in effect, computed from both local and external values.</remarks>
		[Browsable(false)]
		public LineJoinStyle Current
		{
			get
			{
				// Resolution recurses up the external chain. A chain that loops back on itself
				// would recurse without end.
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
		/// Default line join style value.
		/// </summary>
		public static LineJoinStyle DefaultValue
		{
			get
			{
				return LineJoinStyle.Square;
			}
		}

		#endregion

		#region [Dependants]

		System.Collections.Hashtable Dependants
		{
			get
			{
				// After dispose this returns null instead of a new table, so
				// HookExternalSourceEvents on a disposed source would throw.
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
		public LineJoinStyle External
		{
			get
			{
				// With no external source this throws rather than returning a default. Check for
				// an external source before reading this property.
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
		public LineJoinStyle Local
		{
			get
			{
				return this.local;
			}
			set
			{
				// Setting the same value again is a no-op only when already local. Setting any
				// value on an inherited property converts it to local and raises events even if
				// the value matches.
				if(this.isLocal == false || this.local != value)
				{
					this.RaiseValueChangingEvent(this);
					// Once local, this property stops being notified by external. ClearLocalValue
					// hooks it again.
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
				return StyleLineJoinStyle.DefaultValue;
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
			// A value that is not a boxed LineJoinStyle throws InvalidCastException here.
			set { this.Local = (LineJoinStyle)value; }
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
			// The direct cast throws if mergeWith is a different property type.
			return (IStyleProperty)this.Merge((StyleLineJoinStyle)mergeWith, parent);
		}

		#endregion

		#region [ SetExternalSource ]

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// The 'as' cast turns a mismatched type into null, which detaches the external source
			// instead of throwing.
			this.SetExternalSource(external as StyleLineJoinStyle, keepLocalValue);
		}

		#endregion

		#region [ ClearLocalValue ]

		/// <summary>
		/// Clears the local value, so the style value is imported from the external source again.
		/// </summary>
		public override void ClearLocalValue()
		{
			// Nothing to do when already inherited at the default. The check also covers a
			// non-local property whose local field was left non-default.
			if(this.isLocal || this.local != StyleLineJoinStyle.DefaultValue)
			{
				// Events fire only when the effective value actually changes. Example: local
				// Round, external Current Round gives no event; local Round with no external
				// source fires, because the value falls back to Square.
				bool raiseEvents = (this.external != null && this.external.Current != this.local) || (this.external == null && !(this.local == StyleLineJoinStyle.DefaultValue));

				if(raiseEvents)
					this.RaiseValueChangingEvent(this);
				// Re-registers with external before the change event, so dependants of this
				// property also see later external changes.
				if(this.isLocal)
					this.HookExternalSourceEvents();
				this.local = StyleLineJoinStyle.DefaultValue;
				this.isLocal = false;
				if(raiseEvents)
					this.RaiseValueChangedEvent(this);
			}
		}

		#endregion

		#region [ Localize ]

		public override void Localize(bool replaceCurrentLocalValue)
		{
			// When already local and replaceCurrentLocalValue is false, the existing local value
			// is kept.
			if(replaceCurrentLocalValue == true || this.IsLocal == false)
			{
				// Cache current value
				LineJoinStyle val = StyleLineJoinStyle.DefaultValue;
				// Copies the external's effective value. Without an external source the property
				// becomes local at DefaultValue.
				if(this.external != null)
					val = this.external.CloneCurrentValue();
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
					// A local property is already unhooked, so only an inherited one must leave
					// external's dependant table.
					if(this.IsLocal == false)
						this.UnhookExternalSourceEvents();
					this.external = null;
					// Dropping the dependants table stops further notifications to properties that
					// still point here.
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
		/// <returns>Returns a cloned StyleLineJoinStyle object.</returns>
		/// <remarks>This method creates an exact replica clone of this StyleLineJoinStyle object.</remarks>
		public override object Clone()
		{
			// Clone starts as a default, non-local property and then takes the value, external
			// link and local flag through CopyValue.
			StyleLineJoinStyle copy = null;
			// Clone
			if(this.Parent == null)
				copy = new StyleLineJoinStyle(this.Name);
			else
				copy = new StyleLineJoinStyle(this.Name, this.Parent);
			this.CopyValue(copy);
			return copy;
		}

		#endregion

		#region [ CloneCurrentValue ]

		/// <summary>
		/// Clones the current value.
		/// </summary>
		/// <returns>Returns a clone of the current value.</returns>
		public LineJoinStyle CloneCurrentValue()
		{
			return this.Current;
		}

		#endregion

		#region [ CopyValue ]

		/// <summary>
		/// Copies the values, local or external to the specified StyleLineJoinStyle.
		/// </summary>
		/// <param name="copyTo">StyleLineJoinStyle to copy the values to.</param>
		public void CopyValue(StyleLineJoinStyle copyTo)
		{
			// The comparison is made before any state changes, so the Changing and Changed events
			// bracket the whole copy.
			bool raiseEvent = !(this.Current == copyTo.Current);

			if(raiseEvent == true)
				// Signal all children bound to this old external
				copyTo.RaiseValueChangingEvent(copyTo);

			// The hook goes under the old isLocal state; the isLocal switch below then corrects
			// it. Keep this order so the unhook targets the old external.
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
		/// Merges the specified StyleLineJoinStyle object with the current StyleLineJoinStyle object.
		/// </summary>
		/// <param name="mergeWith">StyleLineJoinStyle to merge with the current StyleLineJoinStyle object.</param>
		/// <param name="parent">Specific parent style the new StyleLineJoinStyle should be associated to.</param>
		/// <returns>StyleLineJoinStyle, being a merged result of the current StyleLineJoinStyle object and the specified mergeWith StyleLineJoinStyle object.</returns>
		/// <remarks>
		/// <para>A StyleLineJoinStyle object may be merged to another one. The rule is as follows:</para>
		/// <para>A local style always wins over an external one.</para>
		/// <para>A external style is only applied if the current style is external too.</para>
		/// </remarks>
		public StyleLineJoinStyle Merge(StyleLineJoinStyle mergeWith, BaseStyleProperty parent)
		{
			// When the names differ, this property's name wins unless it is empty.
			string name = (this.Name == mergeWith.Name) ? this.Name : ((this.Name.Length == 0) ? mergeWith.Name : this.Name);
			// This property's external wins. mergeWith's external is used only when this one has
			// none.
			StyleLineJoinStyle external = (this.external == mergeWith.external) ? this.external : ((this.external == null) ? mergeWith.external : this.external);

			if(this.IsLocal || mergeWith.IsLocal)
			{
				// A local value on this property wins over a local value on mergeWith.
				LineJoinStyle val = (this.IsLocal) ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if(parent != null && external != null)
					return new StyleLineJoinStyle(name, parent, val, external);
				if(parent != null)
					return new StyleLineJoinStyle(name, parent, val);
				else if(external != null)
					return new StyleLineJoinStyle(name, val, external);
				else
					return new StyleLineJoinStyle(name, val);
			}
			else
			{
				if(parent != null && external != null)
					return new StyleLineJoinStyle(name, parent, external);
				if(parent != null)
					return new StyleLineJoinStyle(name, parent);
				else if(external != null)
					return new StyleLineJoinStyle(name, external);
				else
					return new StyleLineJoinStyle(name);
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
		public void SetExternalSource(StyleLineJoinStyle external, bool keepLocalValue)
		{
			// Events are needed when a local value is about to be cleared, or when an inherited
			// value gets a new source.
			bool raiseEvents = (this.IsLocal && !keepLocalValue) || (this.IsLocal == false && this.external != external);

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
				// ClearLocalValue runs after the new external is set, so its comparison uses the
				// new source.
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
				// Registration depends on the current Root. If Root changes between hook and
				// unhook, an entry can remain in the table.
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
				// Dependants are notified after this property's own listeners. During
				// deserialization they are skipped.
				foreach(StyleLineJoinStyle depend in this.dependants.Keys)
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
			// Dependants hear Changing before this property's own listeners, mirroring
			// OnValueChanged.
			if(this.Deserializing == false && this.dependants != null)
			{
				foreach(StyleLineJoinStyle dependant in this.dependants.Keys)
					dependant.OnExternalSourceValueChanging(this, e);
			}
			base.OnValueChanging(e);
		}

		#endregion

		#region [ OnExternalSourceValueChanging ]

		void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Ignores notifications from sources this property no longer references.
			if(sender == this.external)
			{
				if(this.IsLocal == false)
				{
					// Passes the original source through the event chain.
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

		#region [ StyleLineJoinStyle --> LineJoinStyle ]
		/// <summary>
		/// Converts the StyleLineJoinStyle instance to LineJoinStyle instance.
		/// </summary>
		/// <param name="obj">Instance of StyleLineJoinStyle to convert to LineJoinStyle.</param>
		/// <returns>Instance of LineJoinStyle.</returns>
		public static implicit operator LineJoinStyle(StyleLineJoinStyle obj)
		{
			// The conversion never yields a default for null; it throws instead.
			if(obj == null)
				throw new System.ArgumentNullException("obj");
			else
				return obj.Current;
		}
		#endregion

		#endregion
	}
}
