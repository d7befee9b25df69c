using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

namespace IxdaLio.DrariRix{	/// <summary>
	/// Represents style end fill color property.
	///</summary>
	public sealed class StyleFillEndColor : BaseStyleProperty, IBasicTypeStyleProperty, IHierarchicalObject, ICloneable
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		public StyleFillEndColor(string name) : base(name)
		{
			// A new property starts non-local, so Current falls back to the stored default until a
			// local value or an external source is given.
			this.local = DefaultValue;
			this.isLocal = false;

			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		public StyleFillEndColor() : base(String.Empty) 
		{
			this.local = DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> constructor.</param>
		public StyleFillEndColor(string name, BaseStyleProperty parent) : base(name, parent)
		{
			this.local = DefaultValue;
			this.isLocal = false;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> sender of new value.</param>
		public StyleFillEndColor(string name, StyleFillEndColor external) : base(name)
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
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Local <see cref="System.Drawing.Color"/> value.</param>
		public StyleFillEndColor(string name, Color local) : base(name)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> constructor.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> sender of new value.</param>
		public StyleFillEndColor(string name, BaseStyleProperty parent, StyleFillEndColor external) : base(name, parent)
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
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> constructor.</param>
		/// <param name="local">Local <see cref="System.Drawing.Color"/> value.</param>
		public StyleFillEndColor(string name, BaseStyleProperty parent, Color local) : base(name, parent)
		{
			this.local = local;
			this.isLocal = true;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Local <see cref="System.Drawing.Color"/> value.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> sender of new value.</param>
		public StyleFillEndColor(string name, Color local, StyleFillEndColor external) : base(name)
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
		/// Initializes a new instance of the <see cref="StyleFillEndColor"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> constructor.</param>
		/// <param name="local">Local <see cref="System.Drawing.Color"/> value.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> sender of new value.</param>
		public StyleFillEndColor(string name, BaseStyleProperty parent, Color local, StyleFillEndColor external) : base(name, parent)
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
		/// <see cref="IxdaLio.DrariRix.StyleFillEndColor"/>.
		/// </summary>
		public override void ClearLocalValue()
		{
			// Runs when a local value is set or when a non-local property still holds a
			// non-default stored value, so that the stored value is always reset to the default.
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
					// A local property was removed from the external source's dependants when it
					// became local, so it must be registered again before it starts following that
					// source.
					this.HookExternalSourceEvents();
				}
				
				// The flag is cleared only after the changing event, so handlers of that event
				// still see the old local state.
				this.local = DefaultValue;
				this.isLocal = false;

				if (firePropertyValueChanged)
				{
					this.RaiseValueChangedEvent(this);
				}
			}
		}

		/// <summary>
		/// Clones current style property object instance and sets cloned <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> its parent.
		/// </summary>
		/// <returns>
		/// A cloned version of the current <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> instance that has the current instance as its parent.
		/// </returns>
		public override object Clone()
		{
			StyleFillEndColor result = null;

			// The clone gets the same parent as this instance, not this instance as its parent.
			if (this.Parent == null)
			{
				result = new StyleFillEndColor(this.Name);
			}
			else
			{
				result = new StyleFillEndColor(this.Name, this.Parent);
			}

			// CopyValue brings over the external link, the local value and the local flag, and
			// registers the clone with the external source when it is not local.
			this.CopyValue(result);

			return (result);
		}

		/// <summary>
		/// Clones the current value.
		/// </summary>
		/// <returns>A cloned version of the current value.</returns>
		public Color CloneCurrentValue()
		{
			return (this.Current);
		}

		/// <summary>
		/// Copies the value.
		/// </summary>
		/// <param name="copyTo">Target <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> style property to copy the value.</param>
		public void CopyValue(StyleFillEndColor copyTo)
		{
			// Compared before any field changes, so the changing and changed events bracket the
			// whole copy as one change.
			bool firePropertyValueChanged = this.Current != copyTo.Current;

			if (firePropertyValueChanged)
			{
				copyTo.RaiseValueChangingEvent(copyTo);
			}

			// A non-local target is unregistered from its old source before the link is switched
			// and then registered with the new one; a local target is never listed as a dependant.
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

			// When the local flag flips, registration follows it: a local target leaves the
			// source's dependants and a non-local one joins them.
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
		/// Releases the resources used by the <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> instance.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (!this.Disposed)
				{
					// Only a non-local property is listed among its source's dependants, so only
					// then is there an entry to remove.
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
			// Dependants are tracked only when the root of this property's hierarchy is a Style;
			// elsewhere the link is kept but no change events are passed on.
			if ((this.external != null) && (this.Root is Style))
			{
				// The hashtable serves as a set; adding the same dependant twice leaves a single
				// entry.
				this.external.Dependants[this] = true;
			}
		}

		/// <summary>
		/// Localizes the style property or target members.
		/// </summary>
		/// <param name="replaceCurrentLocalValue">Forces to replace the current local value.</param>
		public override void Localize(bool replaceCurrentLocalValue)
		{
			// With replaceCurrentLocalValue false a property that is already local keeps its
			// value; otherwise it takes a snapshot of the source's current value, or the default
			// when no source is linked.
			if (replaceCurrentLocalValue || !this.IsLocal)
			{
				Color localValue = DefaultValue;
				if (this.external != null)
				{
					localValue = this.external.CloneCurrentValue();
				}
				
				this.Local = localValue;
			}
		}

		/// <summary>
		/// Merges the <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> instance with the specified style property.
		/// </summary>
		/// <param name="mergeWith">Style property to merge with.</param>
		/// <param name="parent">New <see cref="IxdaLio.DrariRix.StyleFillEndColor"/>'s parent.</param>
		/// <returns>A  <see cref="Framework.Serialization.Style.IStyleProperty"/> instance that represents the merged value.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			// The cast throws InvalidCastException when mergeWith is a different property type.
			return (this.Merge((StyleFillEndColor) mergeWith, parent));
		}

		/// <summary>
		/// Merges the <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> instance with the specified style property.
		/// </summary>
		/// <param name="mergeWith">Style property to merge with.</param>
		/// <param name="parent">New <see cref="IxdaLio.DrariRix.StyleFillEndColor"/>'s parent.</param>
		/// <returns>A  <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> instance that represents the merged value.</returns>
		public StyleFillEndColor Merge(StyleFillEndColor mergeWith, BaseStyleProperty parent)
		{
			// This instance wins on conflicts; mergeWith's name is used only when this name is
			// empty.
			string name = this.Name == mergeWith.Name ? this.Name : this.Name == "" ? mergeWith.Name : this.Name;
			// This instance's external source wins; mergeWith's source is used only when this one
			// has none.
			StyleFillEndColor external = this.external == mergeWith.external ? this.external : this.external == null ? mergeWith.external : this.external;

			// A local value on either side makes the result local, and this instance's value takes
			// precedence when both are local.
			if (this.IsLocal || mergeWith.IsLocal)
			{
				Color local = this.IsLocal ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if (parent != null && external != null)
				{
					return (new StyleFillEndColor(name, parent, local, external));
				}
				else if (parent != null)
				{
					return (new StyleFillEndColor(name, parent, local));
				}
				else if (external != null)
				{
					return (new StyleFillEndColor(name, local, external));
				}
				else
				{
					return (new StyleFillEndColor(name, local));
				}
			}

			if (parent != null && external != null)
			{
				return (new StyleFillEndColor(name, parent, external));
			}
			else if (parent != null)
			{
				return (new StyleFillEndColor(name, parent));
			}
			else if (external != null)
			{
				return (new StyleFillEndColor(name, external));
			}
			else
			{
				return (new StyleFillEndColor(name));
			}
		}

		/// <summary>
		/// Called when external style property source changed. Changes event is transferred to the registered <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> style
		/// dependants.
		/// </summary>
		/// <param name="sender">Event raised.</param>
		/// <param name="e">Event arguments passed to the dependant.</param>
		private void OnExternalSourceValueChanged(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Events from a former source, or arriving while this property holds its own value,
			// are ignored because they do not change Current.
			if (sender == this.external && !this.IsLocal)
			{
				// The original source is passed along so that every level of a chain reports the
				// property that really changed.
				this.RaiseValueChangedEvent(e.Source);
			}
		}

		/// <summary>
		/// Called when external style property source changing. Changing event is transferred to the registered 
		/// <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> style dependants.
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
			// Dependants are told after this property's own changed handlers have run, so Current
			// is already updated when they hear of it.
			base.OnValueChanged(e);

			// Forwarding is skipped during deserialization.
			if (!this.Deserializing && this.dependants != null)
			{
				foreach (StyleFillEndColor dependant in this.dependants.Keys)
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
			// Dependants are warned before this property's own changing handlers run, the mirror
			// of the order in OnValueChanged.
			if (!this.Deserializing && this.dependants != null)
			{
				foreach (StyleFillEndColor dependant in this.dependants.Keys)
				{
					dependant.OnExternalSourceValueChanging(this, e);
				}
			}

			base.OnValueChanging(e);
		}

		/// <summary>
		/// Defines an implicit conversion of a <see cref="StyleFillEndColor"/> to a <see cref="System.Drawing.Color"/>. This is a user-defined conversion.
		/// </summary>
		/// <param name="obj">The <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> to convert.</param>
		/// <returns>The <see cref="System.Drawing.Color"/> that represents the converted <see cref="IxdaLio.DrariRix.StyleFillEndColor"/>.</returns>
		public static implicit operator Color(StyleFillEndColor obj) 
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
		/// <param name="external">The external <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> source <see cref="IxdaLio.DrariRix.IElement"/>.</param>
		/// <param name="keepLocalValue">specifies whehter local <see cref="System.Drawing.Color"/> value should be cleared.</param>
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// A property of another type becomes null here, which detaches the current source.
			this.SetExternalSource(external as StyleFillEndColor, keepLocalValue);
		}

		/// <summary>
		/// Sets the external source.
		/// </summary>
		/// <param name="external">The external <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> source <see cref="IxdaLio.DrariRix.IElement"/>
		/// .</param>
		/// <param name="keepLocalValue">specifies whehter local <see cref="System.Drawing.Color"/> value should be cleared.</param>
		public void SetExternalSource(StyleFillEndColor external, bool keepLocalValue)
		{
			// Changed events are held back only when the visible value may move: a local value
			// about to be cleared, or a new source for a non-local property; they are released in
			// the finally block even if an exception occurs.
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
					// Clearing after the source is switched makes the property follow the new
					// source at once.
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
			// Registration is checked against Root in the same way as in HookExternalSourceEvents,
			// so the two stay symmetric.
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
		/// Gets the external <see cref="System.Object"/> value of <see cref="IxdaLio.DrariRix.StyleFillEndColor"/>'s external source.
		/// </summary>
		object IBasicTypeStyleProperty.External
		{
			get 
			{
				return (this.External);
			}
		}
		
		/// <summary>
		/// Gets the local <see cref="System.Object"/> value of <see cref="IxdaLio.DrariRix.StyleFillEndColor"/>.
		/// </summary>
		object IBasicTypeStyleProperty.Local
		{
			get
			{
				return (this.Local);
			}

			set
			{
				this.Local = (Color) value;
			}
		}

		/// <summary>
		/// Gets the current <see cref="System.Drawing.Color"/> style property.
		/// </summary>
		/// <value>Current <see cref="System.Drawing.Color"/> value.</value>
		[Browsable(false)]
		public Color Current
		{
			get
			{
				if (this.isLocal)
				{
					return (this.local);
				}

				// With no source a non-local property shows its stored value, which
				// ClearLocalValue keeps at the default.
				if (this.external == null)
				{
					return (this.local);
				}

				// Resolution is recursive through chains of sources; a cycle of sources would
				// recurse without end.
				return (this.external.Current);
			}
		}

		/// <summary>
		/// Gets <see cref="System.Drawing.Color"/>' default value.
		/// </summary>
		public static Color DefaultValue
		{
			get
			{
				return Color.Gray;
			}
		}

		/// <summary>
		/// Gets a hashtable of <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> styles that subscribed to the current external source's 
		/// events.
		/// </summary>
		/// <value><see cref="System.Collections.Hashtable"/> of dependants for the current <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> external source.</value>
		private Hashtable Dependants
		{
			get
			{
				// After disposal no table is created, so this returns null;
				// HookExternalSourceEvents on a disposed source would then throw.
				if ((this.dependants == null) && !this.Disposed)
				{
					this.dependants = new Hashtable();
				}

				return (this.dependants);
			}
		}

		/// <summary>
		/// Gets the current external <see cref="System.Drawing.Color"/> source.
		/// </summary>
		/// <value>External <see cref="System.Drawing.Color"/> source.</value>
		[Browsable(false)]
		public Color External
		{
			get
			{
				if (this.external == null)
				{
					// Callers must check that a source is linked before reading this; the
					// object-typed interface member throws in the same way.
					throw new NullReferenceException("External sender for style property is not assigned!");
				}

				return (this.external.Current);
			}
		}

		/// <summary>
		/// Gets a value indicating whether <see cref="IxdaLio.DrariRix.StyleFillEndColor"/> instance contains the local value.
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
		/// Gets or sets the current local <see cref="System.Drawing.Color"/> style property.
		/// </summary>
		/// <value>Current local <see cref="System.Drawing.Color"/> value.</value>
		[Browsable(false)]
		public Color Local
		{
			get
			{
				return (this.local);
			}

			set
			{
				// Setting any value on a non-local property makes it local, even when the value is
				// unchanged, so it stops following its source.
				if (!this.isLocal || this.local != value)
				{
					this.RaiseValueChangingEvent(this);

					if (!this.isLocal)
					{
						// Unregistering from the source while the local flag is still false keeps
						// the dependant list in step with the flag.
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
		private StyleFillEndColor external = null;
		private bool isLocal = false;
		private Color local = Color.Gray;
		#endregion // Fields
	}
}
