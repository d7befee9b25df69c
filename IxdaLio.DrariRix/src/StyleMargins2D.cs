using System;
using System.ComponentModel;
using IxdaLio;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents a style with Margins2D.
	/// </summary>
	public sealed class StyleMargins2D : BaseStyleProperty, IBasicTypeStyleProperty
	{
		#region [ Fields ]
		
		Margins2D			local;
		bool				isLocal;
		StyleMargins2D		external;

		/// <summary>
		/// Keys are the dependant properties that inherit from this one; the values are unused. It
		/// is created lazily and cleared on dispose.
		/// </summary>
		System.Collections.Hashtable dependants = null;

		#endregion

		#region [ Constructors ]

		#region  [Void]
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		public StyleMargins2D() : base("")
		{
			this.local = StyleMargins2D.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [1]
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		public StyleMargins2D(string name) : base(name)
		{
			this.local = StyleMargins2D.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [2] (name, parent)
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		public StyleMargins2D(string name, BaseStyleProperty parent) : base(name, parent)
		{
			this.local = StyleMargins2D.DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [3] (name, local)
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Specific margins value.</param>
		public StyleMargins2D(string name, Margins2D local) : base(name)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [4] (name, external)
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="external">External margins property to import style value from.</param>
		public StyleMargins2D(string name, StyleMargins2D external) : base(name)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = StyleMargins2D.DefaultValue;
			this.external = external;
			this.isLocal = false;
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [5] (name, parent, local)
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="local">Specific margins value.</param>
		public StyleMargins2D(string name, BaseStyleProperty parent, Margins2D local) : base(name, parent)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [6] (name, parent, external)
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="external">External margins property to import style value from.</param>
		public StyleMargins2D(string name, BaseStyleProperty parent, StyleMargins2D external) : base(name, parent)
		{
			if(external == null)
				throw new ArgumentNullException("external");
			this.local = StyleMargins2D.DefaultValue;
			this.external = external;
			this.isLocal = false;
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}
		#endregion
		#region  [7] (name, local, external)
		/// <summary>
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Specific margins value.</param>
		/// <param name="external">External margins property to cache the current style value.</param>
		public StyleMargins2D(string name, Margins2D local, StyleMargins2D external) : base(name)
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
		/// Constructs a new StyleMargins2D instance.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">The parent style object this style belongs to.</param>
		/// <param name="local">Specific margins value.</param>
		/// <param name="external">External margins property to cache the current style value.</param>
		public StyleMargins2D(string name, BaseStyleProperty parent, Margins2D local, StyleMargins2D external) : base(name, parent)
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
		/// Gets the margins.
		/// </summary>
		/// <remarks>This represents the margins in effect, computed from both local and external value.</remarks>
		[Browsable(false)]
		public Margins2D Current
		{
			get
			{
				if(this.isLocal)
					return this.local;
				else
				{
					// An unlinked, non-local property reports local, which stays at
					// Margins2D.Empty.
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
		/// Default Margins value.
		/// </summary>
		public static Margins2D DefaultValue
		{
			get
			{
				return Margins2D.Empty;
			}
		}

		#endregion

		#region [Dependants]

		System.Collections.Hashtable Dependants
		{
			get
			{
				// Returns null after dispose, so hooking to a disposed source throws.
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
		public Margins2D External
		{
			get
			{
				// Throws when unlinked. Check for an external source first.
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
		public Margins2D Local
		{
			get
			{
				return this.local;
			}
			set
			{
				// Uses Margins2D inequality. Setting an equal value on an inherited property still
				// converts it to local and raises events.
				if(this.isLocal == false || this.local != value)
				{
					this.RaiseValueChangingEvent(this);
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
				return StyleMargins2D.DefaultValue;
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
			// A value that is not a boxed Margins2D throws InvalidCastException.
			set { this.Local = (Margins2D)value; }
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
			return (IStyleProperty)Merge((StyleMargins2D)mergeWith, parent);
		}

		#endregion

		#region [ SetExternalSource ]

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// A mismatched type becomes null and detaches the external source.
			this.SetExternalSource(external as StyleMargins2D, keepLocalValue);
		}

		#endregion

		#region [ ClearLocalValue ]

		/// <summary>
		/// Clears the local value, so the style value is imported from the external source again.
		/// </summary>
		public override void ClearLocalValue()
		{
			if(this.isLocal || this.local != StyleMargins2D.DefaultValue)
			{
				// Events fire only when the effective margins change. With no external source,
				// they change only if local differs from Empty.
				bool raiseEvents = (this.external != null && this.external.Current != this.local) || (this.external == null && this.local != StyleMargins2D.DefaultValue);

				if(raiseEvents)
					this.RaiseValueChangingEvent(this);
				// Re-registers with external before Changed fires, so dependants keep following
				// it.
				if(this.isLocal)
					this.HookExternalSourceEvents();
				this.local = StyleMargins2D.DefaultValue;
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
				Margins2D val = StyleMargins2D.DefaultValue;
				// Without an external source, Localize produces local Empty margins.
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
		/// <returns>Returns a cloned StyleMargins2D object.</returns>
		/// <remarks>This method creates an exact replica clone of this StyleMargins2D object.</remarks>
		public override object Clone()
		{
			StyleMargins2D copy = null;
			// Clone
			if(this.Parent == null)
				copy = new StyleMargins2D(this.Name);
			else
				copy = new StyleMargins2D(this.Name, this.Parent);
			this.CopyValue(copy);
			return copy;
		}

		#endregion

		#region [ CloneCurrentValue ]

		/// <summary>
		/// Clones the current value.
		/// </summary>
		/// <returns>Returns a clone of the current value.</returns>
		public Margins2D CloneCurrentValue()
		{
			return this.Current;
		}

		#endregion

		#region [ CopyValue ]

		/// <summary>
		/// Copies the values, local or external to the specified StyleMargins2D.
		/// </summary>
		/// <param name="copyTo">StyleMargins2D to copy the values to.</param>
		public void CopyValue(StyleMargins2D copyTo)
		{
			// Effective values are compared before mutation, so the events bracket the whole copy.
			bool raiseEvent = this.Current != copyTo.Current;

			if(raiseEvent == true)
				// Signal all children bound to this old external
				copyTo.RaiseValueChangingEvent(copyTo);

			// Hooking follows the old isLocal state, and the flag switch below corrects it.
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
		/// Merges the specified StyleMargins2D object with the current StyleMargins2D object.
		/// </summary>
		/// <param name="mergeWith">StyleMargins2D to merge with the current StyleMargins2D object.</param>
		/// <param name="parent">Specific parent style the new StyleMargins2D should be associated to.</param>
		/// <returns>StyleMargins2D, being a merged result of the current StyleMargins2D object and the specified mergeWith StyleMargins2D object.</returns>
		/// <remarks>
		/// <para>A StyleMargins2D object may be merged to another one. The rule is as follows:</para>
		/// <para>A local style always wins over an external one.</para>
		/// <para>A external style is only applied if the current style is external too.</para>
		/// </remarks>
		public StyleMargins2D Merge(StyleMargins2D mergeWith, BaseStyleProperty parent)
		{
			// When the names differ, this property's name wins unless it is empty.
			string name = (this.Name == mergeWith.Name) ? this.Name : ((this.Name.Length == 0) ? mergeWith.Name : this.Name);
			StyleMargins2D external = (this.external == mergeWith.external) ? this.external : ((this.external == null) ? mergeWith.external : this.external);

			if(this.IsLocal || mergeWith.IsLocal)
			{
				// A local value on this property wins over a local value on mergeWith.
				Margins2D val = (this.IsLocal) ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if(parent != null && external != null)
					return new StyleMargins2D(name, parent, val, external);
				if(parent != null)
					return new StyleMargins2D(name, parent, val);
				else if(external != null)
					return new StyleMargins2D(name, val, external);
				else
					return new StyleMargins2D(name, val);
			}
			else
			{
				if(parent != null && external != null)
					return new StyleMargins2D(name, parent, external);
				if(parent != null)
					return new StyleMargins2D(name, parent);
				else if(external != null)
					return new StyleMargins2D(name, external);
				else
					return new StyleMargins2D(name);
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
		public void SetExternalSource(StyleMargins2D external, bool keepLocalValue)
		{
			// Raise when a local value is dropped, or when an inherited value changes source.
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
				// Clear after relinking so the fallback value comes from the new external.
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
				// Registration only happens within a Style tree; the unhook checks Root the same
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
				foreach(StyleMargins2D depend in this.dependants.Keys)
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
				foreach(StyleMargins2D dependant in this.dependants.Keys)
					dependant.OnExternalSourceValueChanging(this, e);
			}
			base.OnValueChanging(e);
		}

		#endregion

		#region [ OnExternalSourceValueChanging ]

		void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Ignores notifications from a source that is no longer linked.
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

		#region [ StyleMargins2D --> Margins2D ]
		/// <summary>
		/// Converts the StyleMargins2D instance to Margins2D instance.
		/// </summary>
		/// <param name="obj">Instance of StyleMargins2D to convert to Margins2D.</param>
		/// <returns>Instance of Margins2D.</returns>
		public static implicit operator Margins2D(StyleMargins2D obj)
		{
			if(obj == null)
				throw new System.ArgumentNullException("obj");
			else
				return obj.Current;
		}
		#endregion

		#endregion
	}
}
