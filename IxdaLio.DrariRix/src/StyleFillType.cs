using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix{	/// <summary>
	/// Represents style fill type property.
	/// Getting value of the style property is performed by Current property and setting by Local property. Also 
	/// class can keep track of defined styles that uses its values through Dependants property..
	/// Also class implements <see cref="Framework.Serialization.Style.IStyleProperty.MergeWith"/> method to create a 
	/// requierd merged <see cref="FillType"/> style property.
	///</summary>
	public sealed class StyleFillType : BaseStyleProperty, IBasicTypeStyleProperty, IHierarchicalObject, ICloneable
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		public StyleFillType(string name) : base(name)
		{
			// A new property starts non-local, so Current falls back to the stored default until a
			// local value or an external source is given.
			this.local = DefaultValue;
			this.isLocal = false;

			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		public StyleFillType() : base(String.Empty) 
		{
			this.local = DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillType"/> constructor.</param>
		public StyleFillType(string name, BaseStyleProperty parent) : base(name, parent)
		{
			this.local = DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Local <see cref="FillType"/> value.</param>
		public StyleFillType(string name, FillType local) : base(name)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillType"/> sender of new value.</param>
		public StyleFillType(string name, StyleFillType external) : base(name)
		{
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			this.local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillType"/> constructor.</param>
		/// <param name="local">Local <see cref="FillType"/> value.</param>
		public StyleFillType(string name, BaseStyleProperty parent, FillType local) : base(name, parent)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillType"/> constructor.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillType"/> sender of new value.</param>
		public StyleFillType(string name, BaseStyleProperty parent, StyleFillType external) : base(name, parent)
		{
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			this.local = DefaultValue;
			this.external = external;
			this.isLocal = false;
			this.HookExternalSourceEvents();
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Local <see cref="FillType"/> value.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillType"/> sender of new value.</param>
		public StyleFillType(string name, FillType local, StyleFillType external) : base(name)
		{
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			this.local = local;
			this.external = external;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillType"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillType"/> constructor.</param>
		/// <param name="local">Local <see cref="FillType"/> value.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillType"/> sender of new value.</param>
		public StyleFillType(string name, BaseStyleProperty parent, FillType local, StyleFillType external) : base(name, parent)
		{
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			this.local = local;
			this.external = external;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}
		#endregion // Contruction

		#region Methods
		/// <summary>
		/// Clears the local value of the current style property. After this property value depends on external 
		/// <see cref="IxdaLio.DrariRix.StyleFillType"/>.
		/// </summary>
		public override void ClearLocalValue()
		{
			if (this.isLocal || this.local != DefaultValue)
			{
				// Events fire only when the visible value will actually differ: against the
				// external value if one is linked, otherwise against the default that Current will
				// return once the local flag is cleared.
				bool firePropertyValueChanged = (this.external != null && this.external.Current != this.local || this.external == null && this.local != DefaultValue);
				
				if (firePropertyValueChanged)
				{
					this.RaiseValueChangingEvent(this);
				}
				
				if (this.isLocal)
				{
					// A local property was removed from the source's dependants when it became
					// local, so it must be registered again before it follows that source.
					this.HookExternalSourceEvents();
				}
				
				this.local = DefaultValue;
				this.isLocal = false;

				if (firePropertyValueChanged)
				{
					this.RaiseValueChangedEvent(this);
				}
			}
		}

		/// <summary>
		/// Clones current style property object instance and sets cloned <see cref="IxdaLio.DrariRix.StyleFillType"/> its parent.
		/// </summary>
		/// <returns>
		/// A cloned version of the current <see cref="IxdaLio.DrariRix.StyleFillType"/> instance that has the current instance as its parent.
		/// </returns>
		public override object Clone()
		{
			StyleFillType result = null;

			if (this.Parent == null)
			{
				result = new StyleFillType(this.Name);
			}
			else
			{
				// The clone gets the same parent as this instance; CopyValue then copies the link,
				// the value and the local flag.
				result = new StyleFillType(this.Name, this.Parent);
			}

			this.CopyValue(result);

			return (result);
		}

		/// <summary>
		/// Clones the current value.
		/// </summary>
		/// <returns>A cloned version of the current value.</returns>
		public FillType CloneCurrentValue()
		{
			return (this.Current);
		}

		/// <summary>
		/// Copies the value.
		/// </summary>
		/// <param name="copyTo">Target <see cref="IxdaLio.DrariRix.StyleFillType"/> style property to copy the value.</param>
		public void CopyValue(StyleFillType copyTo)
		{
			// Compared before any field changes, so the events bracket the whole copy as one
			// change.
			bool firePropertyValueChanged = this.Current != copyTo.Current;

			if (firePropertyValueChanged)
			{
				copyTo.RaiseValueChangingEvent(copyTo);
			}

			// A non-local target is unregistered from its old source before the link is switched,
			// then registered with the new one.
			if (copyTo.external != this.external)
			{
				if (!copyTo.IsLocal)
				{
					copyTo.UnhookExternalSourceEvents();
				}

				copyTo.external = this.external;

				if (!copyTo.IsLocal)
				{
					copyTo.HookExternalSourceEvents();
				}
			}

			copyTo.local = this.local;

			// Registration follows the local flag: a local target leaves the source's dependants
			// and a non-local one joins them.
			if (copyTo.isLocal != this.isLocal)
			{
				copyTo.isLocal = this.isLocal;
				if (copyTo.IsLocal)
				{
					copyTo.UnhookExternalSourceEvents();
				}
				else
				{
					copyTo.HookExternalSourceEvents();
				}
			}
			
			if (firePropertyValueChanged)
			{
				copyTo.RaiseValueChangedEvent(copyTo);
			}
		}

		/// <summary>
		/// Clones the <see cref="Dialog.IBasicTypeStyleProperty.Local"/> <see cref="object"/> value.
		/// </summary>
		/// <returns>Cloned value of the <see cref="Dialog.IBasicTypeStyleProperty.Local"/>.</returns>
		object IBasicTypeStyleProperty.CloneCurrentValue()
		{
			return (this.CloneCurrentValue());
		}

		/// <summary>
		/// Releases the resources used by the <see cref="IxdaLio.DrariRix.StyleFillType"/> instance.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (!this.Disposed)
				{
					if (!this.IsLocal)
					{
						this.UnhookExternalSourceEvents();
					}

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
		/// Hooks the external source events.
		/// </summary>
		private void HookExternalSourceEvents()
		{
			// Dependants are tracked only under a Style root; elsewhere no change events are
			// passed on.
			if ((this.external != null) && (this.Root is Style))
			{
				this.external.Dependants[this] = true;
			}
		}

		/// <summary>
		/// Localizes the style property or target members.
		/// </summary>
		/// <param name="replaceCurrentLocalValue">Forces to replace the current local value.</param>
		public override void Localize(bool replaceCurrentLocalValue)
		{
			// A property that is already local is kept unless replacement is forced; otherwise it
			// takes a snapshot of the source's value, or the default.
			if (replaceCurrentLocalValue || !this.IsLocal)
			{
				FillType localValue = DefaultValue;
				if (this.external != null)
				{
					localValue = this.external.CloneCurrentValue();
				}
				
				this.Local = localValue;
			}
		}

		/// <summary>
		/// Merges the <see cref="IxdaLio.DrariRix.StyleFillType"/> instance with the specified style property.
		/// </summary>
		/// <param name="mergeWith">Style property to merge with.</param>
		/// <param name="parent">New <see cref="IxdaLio.DrariRix.StyleFillType"/>'s parent.</param>
		/// <returns>A  <see cref="Framework.Serialization.Style.IStyleProperty"/> instance that represents the merged value.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			return (this.Merge((StyleFillType) mergeWith, parent));
		}

		/// <summary>
		/// Merges the <see cref="IxdaLio.DrariRix.StyleFillType"/> instance with the specified style property.
		/// </summary>
		/// <param name="mergeWith">Style property to merge with.</param>
		/// <param name="parent">New <see cref="IxdaLio.DrariRix.StyleFillType"/>'s parent.</param>
		/// <returns>A  <see cref="IxdaLio.DrariRix.StyleFillType"/> instance that represents the merged value.</returns>
		public StyleFillType Merge(StyleFillType mergeWith, BaseStyleProperty parent)
		{
			// This instance wins on conflicts; mergeWith's name is used only when this name is
			// empty, and its source only when this one has none.
			string name = this.Name == mergeWith.Name ? this.Name : this.Name == "" ? mergeWith.Name : this.Name;
			StyleFillType external = this.external == mergeWith.external ? this.external : this.external == null ? mergeWith.external : this.external;

			// A local value on either side makes the result local, and this instance's value takes
			// precedence when both are local.
			if (this.IsLocal || mergeWith.IsLocal)
			{
				FillType local = this.IsLocal ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if (parent != null && external != null)
				{
					return (new StyleFillType(name, parent, local, external));
				}
				else if (parent != null)
				{
					return (new StyleFillType(name, parent, local));
				}
				else if (external != null)
				{
					return (new StyleFillType(name, local, external));
				}
				else
				{
					return (new StyleFillType(name, local));
				}
			}

			if (parent != null && external != null)
			{
				return (new StyleFillType(name, parent, external));
			}
			else if (parent != null)
			{
				return (new StyleFillType(name, parent));
			}
			else if (external != null)
			{
				return (new StyleFillType(name, external));
			}
			else
			{
				return (new StyleFillType(name));
			}
		}

		/// <summary>
		/// Called when external style property source changed. Changes event is transferred to the registered <see cref="IxdaLio.DrariRix.StyleFillType"/> style
		/// dependants.
		/// </summary>
		/// <param name="sender">Event raised.</param>
		/// <param name="e">Event arguments passed to the dependant.</param>
		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Events from a former source, or arriving while local, are ignored because they do
			// not change Current.
			if (sender == this.external && !this.IsLocal)
			{
				this.RaiseValueChangedEvent(e.Source);
			}
		}

		/// <summary>
		/// Called when external style property source changing. Changing event is transferred to the registered 
		/// <see cref="IxdaLio.DrariRix.StyleFillType"/> style dependants.
		/// </summary>
		/// <param name="sender">Event raised.</param>
		/// <param name="e">Event arguments passed to the dependant.</param>
		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			if (sender == this.external && !this.IsLocal)
			{
				this.RaiseValueChangingEvent(e.Source);
			}
		}

		/// <summary>
		/// Called when style property value changed.
		/// </summary>
		/// <param name="e">Event args that holds target style property.</param>
		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			// Dependants are told after this property's own handlers have run, and are warned in
			// OnValueChanging before them.
			base.OnValueChanged(e);

			if (!this.Deserializing && this.dependants != null)
			{
				foreach (StyleFillType dependant in this.dependants.Keys)
				{
					dependant.OnExternalSourceValueChanged(this, e);
				}
			}
		}

		/// <summary>
		/// Called when style property value changing.
		/// </summary>
		/// <param name="e">Event args that holds target style property.</param>
		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			if (!this.Deserializing && this.dependants != null)
			{
				foreach (StyleFillType dependant in this.dependants.Keys)
				{
					dependant.OnExternalSourceValueChanging(this, e);
				}
			}

			base.OnValueChanging(e);
		}

		/// <summary>
		/// Defines an implicit conversion of a <see cref="StyleFillType"/> to a <see cref="FillType"/>. This is a user-defined conversion.
		/// </summary>
		/// <param name="obj">The <see cref="IxdaLio.DrariRix.StyleFillType"/> to convert.</param>
		/// <returns>The <see cref="FillType"/> that represents the converted <see cref="IxdaLio.DrariRix.StyleFillType"/>.</returns>
		public static implicit operator FillType(StyleFillType obj) 
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return obj.Current;
		}

		/// <summary>
		/// Sets the external.
		/// </summary>
		/// <param name="external">The external <see cref="IxdaLio.DrariRix.StyleFillType"/> source <see cref="IxdaLio.DrariRix.IElement"/>.</param>
		/// <param name="keepLocalValue">specifies whehter local <see cref="FillType"/> value should be cleared.</param>
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// A property of another type becomes null here, which detaches the current source.
			this.SetExternalSource(external as StyleFillType, keepLocalValue);
		}

		/// <summary>
		/// Sets the external source.
		/// </summary>
		/// <param name="external">The external <see cref="IxdaLio.DrariRix.StyleFillType"/> source <see cref="IxdaLio.DrariRix.IElement"/>
		/// .</param>
		/// <param name="keepLocalValue">specifies whehter local <see cref="FillType"/> value should be cleared.</param>
		public void SetExternalSource(StyleFillType external, bool keepLocalValue)
		{
			// Changed events are held back only when the visible value may move, and are released
			// in the finally block even on failure.
			bool delayValueChanged = (this.IsLocal && !keepLocalValue) || (this.external != external && !this.IsLocal);
			if (delayValueChanged)
			{
				this.DelayValueChangedEvent(true,true);
			}

			try
			{
				if (this.external != external)
				{
					if (!this.IsLocal)
					{
						this.UnhookExternalSourceEvents();
					}

					this.external = external;

					if (!this.IsLocal)
					{
						this.HookExternalSourceEvents();
					}
				}

				if (!keepLocalValue)
				{
					this.ClearLocalValue();
				}
			}
			finally
			{
				if (delayValueChanged)
				{
					this.DelayValueChangedEvent(false,true);
				}
			}
		}

		/// <summary>
		/// Unhooks the external source events.
		/// </summary>
		private void UnhookExternalSourceEvents()
		{
			if ((this.external != null) && (this.external.dependants != null) && (this.Root is Style))
			{
				this.external.dependants.Remove(this);
			}
		}
		#endregion //methods

		#region Properties
		/// <summary>
		/// Gets the current <see cref="System.Object"/> value of the <see cref="Dialog.IBasicTypeStyleProperty.Local"/> value.
		/// </summary>
		/// <value>Current <see cref="System.Object"/> value.</value>
		object IBasicTypeStyleProperty.Current
		{
			get
			{
				return (this.Current);
			}
		}

		/// <summary>
		/// Defines the default <see cref="System.Object"/> value of <see cref="Dialog.IBasicTypeStyleProperty.Local"/> value.
		/// </summary>
		[Recordable(false), Hookable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get 
			{
				return (DefaultValue);
			}
		}

		/// <summary>
		/// Gets the external <see cref="System.Object"/> value of <see cref="IxdaLio.DrariRix.StyleFillType"/>'s external source.
		/// </summary>
		object IBasicTypeStyleProperty.External
		{
			get 
			{
				return (this.External);
			}
		}
		
		/// <summary>
		/// Gets the local <see cref="System.Object"/> value of <see cref="IxdaLio.DrariRix.StyleFillType"/>.
		/// </summary>
		object IBasicTypeStyleProperty.Local
		{
			get
			{
				return (this.Local);
			}

			set
			{
				this.Local = (FillType) value;
			}
		}

		/// <summary>
		/// Gets the current <see cref="FillType"/> style property.
		/// </summary>
		/// <value>Current <see cref="FillType"/> value.</value>
		[Browsable(false)]
		public FillType Current
		{
			get
			{
				if (this.isLocal)
				{
					return (this.local);
				}

				if (this.external == null)
				{
					return (this.local);
				}

				return (this.external.Current);
			}
		}

		/// <summary>
		/// Gets <see cref="FillType"/>' default value.
		/// </summary>
		public static FillType DefaultValue
		{
			get
			{
				return FillType.Solid;
			}
		}

		/// <summary>
		/// Gets a hashtable of <see cref="IxdaLio.DrariRix.StyleFillType"/> styles that subscribed to the current external source's 
		/// events.
		/// </summary>
		/// <value><see cref="System.Collections.Hashtable"/> of dependants for the current <see cref="IxdaLio.DrariRix.StyleFillType"/> external source.</value>
		private Hashtable Dependants
		{
			get
			{
				// After disposal this returns null rather than creating a table.
				if ((this.dependants == null) && !this.Disposed)
				{
					this.dependants = new Hashtable();
				}

				return (this.dependants);
			}
		}

		/// <summary>
		/// Gets the current external <see cref="FillType"/> source.
		/// </summary>
		/// <value>External <see cref="FillType"/> source.</value>
		[Browsable(false)]
		public FillType External
		{
			get
			{
				if (this.external == null)
				{
					// Callers must check that a source is linked before reading this.
					throw new NullReferenceException("External sender for style property is not assigned!");
				}

				return (this.external.Current);
			}
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="IxdaLio.DrariRix.StyleFillType"/> instance contains the local value.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance contains the local value; otherwise, <c>false</c>.
		/// </value>
		[Browsable(false)]
		public bool IsLocal
		{
			get
			{
				return (this.isLocal);
			}
		}
		
		/// <summary>
		/// Gets or sets the current local <see cref="FillType"/> style property.
		/// </summary>
		/// <value>Current local <see cref="FillType"/> value.</value>
		[Browsable(false)]
		public FillType Local
		{
			get
			{
				return (this.local);
			}

			set
			{
				// Setting any value on a non-local property makes it local, even when the value is
				// unchanged.
				if (!this.isLocal || this.local != value)
				{
					this.RaiseValueChangingEvent(this);

					if (!this.isLocal)
					{
						this.UnhookExternalSourceEvents();
					}
				
					this.local = value;
					this.isLocal = true;

					this.RaiseValueChangedEvent(this);
				}
			}
		}

		#endregion //properties

		#region Fields
		private Hashtable dependants = null;
		private StyleFillType external = null;
		private bool isLocal = false;
		private FillType local = FillType.Solid;
		#endregion // Fields
	}
}
