using System;
using System.ComponentModel;



namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Style property for IxdaLio.CycadDOM.Geometry2D.Margins2DExtended.
	/// </summary>
	public sealed class StyleMargins2DExtended : BaseStyleReferenceType, IBasicTypeStyleProperty
	{
		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		public StyleMargins2DExtended() : base(string.Empty)
		{
			// Set only after the base constructor has run, so the instance counts as initialized
			// only once it is fully built.
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		public StyleMargins2DExtended(string name) : base(name)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		public StyleMargins2DExtended(string name, BaseStyleProperty parent) : base(name, parent)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="local">Local value of style property.</param>
		public StyleMargins2DExtended(string name, Geometry2D.Margins2DExtended local) : base(name, local)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="external">External value source of style property.</param>
		public StyleMargins2DExtended(string name, StyleMargins2DExtended external) : base(name, external)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		/// <param name="local">Local value of style property.</param>
		public StyleMargins2DExtended(string name, BaseStyleProperty parent, Geometry2D.Margins2DExtended local) : base(name, parent, local)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		/// <param name="external">External repeatable group source of style property.</param>
		public StyleMargins2DExtended(string name, BaseStyleProperty parent, StyleMargins2DExtended external) : base(name, parent, external)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="local">Local value of style property.</param>
		/// <param name="external">External repeatable group source of style property.</param>
		public StyleMargins2DExtended(string name, Geometry2D.Margins2DExtended local, StyleMargins2DExtended external) : base(name, local, external)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of StyleMargins2DExtended.
		/// </summary>
		/// <param name="name">Name of style property.</param>
		/// <param name="parent">Parent style property, if there is one.  Not needed for top level properties.</param>
		/// <param name="local">Local value of style property.</param>
		/// <param name="external">External repeatable group source of style property.</param>
		public StyleMargins2DExtended(string name, BaseStyleProperty parent, Geometry2D.Margins2DExtended local, StyleMargins2DExtended external) : base(name, parent, local, external)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Clone this style property.
		/// </summary>
		/// <returns>The cloned style property.</returns>
		public override object Clone()
		{
			// The copy starts blank, under the same name and parent, and CopyValue then brings
			// over the source, the local value and the IsLocal flag.
			StyleMargins2DExtended ret = null;
			if(Parent == null)
				ret = new StyleMargins2DExtended(Name);
			else
				ret = new StyleMargins2DExtended(Name, Parent);
			// The copy shares the same external source object, which is not cloned, but it gets
			// its own clone of the local margins.
			CopyValue(ret);
			return ret;
		}

		/// <summary>
		/// Get the current value of the option at the time during which this method is called.
		/// </summary>
		/// <returns>
		/// The current value of the option at the time during which this method is called.
		/// </returns>
		public Geometry2D.Margins2DExtended CloneCurrentValue()
		{
			Geometry2D.Margins2DExtended currentValue = Current;
			// The caller gets a separate copy, so editing it cannot change this property.
			return (Geometry2D.Margins2DExtended) currentValue.Clone();
		}

		/// <summary>
		/// Set the data of copyTo to the data in this instance.
		/// </summary>
		/// <param name="copyTo">The destination of copying action.</param>
		public void CopyValue(StyleMargins2DExtended copyTo)
		{
			// Equality is tested before anything changes. The changing and changed events on
			// copyTo are raised only when the resolved value differs, and they wrap the whole
			// copy.
			bool effectiveValueChanged = Current != copyTo.Current;
			if(effectiveValueChanged)
				copyTo.RaiseValueChangingEvent(copyTo);
	    
			// Only a source that is not local is registered with its external source. It must
			// leave the old source before the field is swapped and join the new one after.
			if(!ReferenceEquals(copyTo.externalValue, externalValue))
			{
				if(!copyTo.IsLocal)
					copyTo.UnhookExternalSourceEvents();

				copyTo.externalValue = externalValue;
			
				if(!copyTo.IsLocal)
					copyTo.HookExternalSourceEvents();
			}
		
			// The margins are cloned so that the two properties never share one mutable local
			// instance.
			if(localValue != null)
				copyTo.localValue = (Geometry2D.Margins2DExtended) ((Geometry2D.Margins2DExtended) this.localValue).Clone();
			else
				copyTo.localValue = null;
		
			// When the local flag flips, the registration follows it: going local leaves the
			// external source, and going non-local joins it.
			if(copyTo.isLocalValue != this.isLocalValue)
			{
				copyTo.isLocalValue = isLocalValue;

				if(copyTo.IsLocal)
					copyTo.UnhookExternalSourceEvents();
				else
					copyTo.HookExternalSourceEvents();
			}
	    
			// Raised only after all fields are set, so handlers see the final state of copyTo.
			if(effectiveValueChanged)
				copyTo.RaiseValueChangedEvent(copyTo);
		}

		/// <summary>
		/// Merge this style property with another.
		/// </summary>
		/// <param name="mergeWith">The style property to merge with.</param>
		/// <param name="parent">Parent to assign to the new style property.  Assign as null if this property is to be top level property, otherwise assign as a BaseStyleProperty.</param>
		/// <returns>The merged style property.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			// A mergeWith of another style property type fails this cast with
			// InvalidCastException.
			return Merge((StyleMargins2DExtended) mergeWith, parent);
		}

		/// <summary>
		/// Merge this style property with another.
		/// </summary>
		/// <param name="mergeWith">The style property to merge with.</param>
		/// <param name="parent">Parent to assign to the new style property.  Assign as null if this property is to be top level property, otherwise assign as a BaseStyleProperty.</param>
		/// <returns>The merged style property.</returns>
		public StyleMargins2DExtended Merge(StyleMargins2DExtended mergeWith, BaseStyleProperty parent)
		{
			// Create merged name
			string name = Name == mergeWith.Name ? Name : Name.Length == 0 ? mergeWith.Name : Name;

			// Create merged external value source
			StyleMargins2DExtended external = ReferenceEquals(this.externalValue, mergeWith.externalValue) ? (StyleMargins2DExtended) this.externalValue
				: this.externalValue == null ? (StyleMargins2DExtended) mergeWith.externalValue : (StyleMargins2DExtended) this.externalValue;

			// Create merged value
			if(IsLocal || mergeWith.IsLocal)
			{
				// Create merged local value
				Geometry2D.Margins2DExtended value = IsLocal ? CloneCurrentValue() : mergeWith.CloneCurrentValue();

				// Create merged property
				if(parent != null && external != null)
					return new StyleMargins2DExtended(name, parent, value, external);
				else if(parent != null)
					return new StyleMargins2DExtended(name, parent, value);
				else if(external != null)
					return new StyleMargins2DExtended(name, value, external);
				else
					return new StyleMargins2DExtended(name, value);
			}
			else
			{
				// Create merged property
				if(parent != null && external != null)
					return new StyleMargins2DExtended(name, parent, external);
				else if(parent != null)
					return new StyleMargins2DExtended(name, parent);
				else if(external != null)
					return new StyleMargins2DExtended(name, external);
				else
					return new StyleMargins2DExtended(name);
			}
		}

		/// <summary>
		/// An implicit style property cast operator, for shorthand expression in code.
		/// </summary>
		/// <param name="obj">Style property to cast to a IxdaLio.CycadDOM.Geometry2D.Margins2DExtended.</param>
		/// <returns>Value of the style property.</returns>
		public static implicit operator Geometry2D.Margins2DExtended (StyleMargins2DExtended obj)
		{
			// The conversion rejects a null property rather than yielding a null value, but a
			// property whose resolved value is null still converts to null.
			if(obj == null)
				throw new ArgumentNullException("obj");

			return obj.Current;
		}

		/// <summary>
		/// Set the EXTERNAL value source for the style property.  This does not remove any left over values.
		/// </summary>
		/// <param name="external">Style property to use as EXTERNAL value source.</param>
		/// <param name="keepLocalValue">Choose wether or not to keep and apply last LOCAL value.</param>
		public void SetExternalSource(StyleMargins2DExtended external, bool keepLocalValue)
		{
			// Passes the typed source to the base implementation, which does the hooking and any
			// clearing of the local value.
			base.SetExternalSource(external, keepLocalValue);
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
		/// Currently resolved value of this style property.  Bypasses and does not modify IsLocal flag.
		/// </summary>
		[Hookable(false), Browsable(false)]
		public Geometry2D.Margins2DExtended Current
		{
			get
			{
				// The local value starts as DefaultValue, so the base value is always set.
				return (Geometry2D.Margins2DExtended) base.Current;
			}
		}

		/// <summary>
		/// Default value of this style property.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public static Geometry2D.Margins2DExtended DefaultValue
		{
			get
			{
				// Returns Margins2DExtended.Empty each time it is read.
				return Geometry2D.Margins2DExtended.Empty;
			}
		}

		/// <summary>
		/// Currently selected EXTERNAL value source.
		/// </summary>
		[Hookable(false), Browsable(false)]
		public Geometry2D.Margins2DExtended External
		{
			get
			{
				// This is a direct cast, so a base external value of another type throws
				// InvalidCastException.
				return (Geometry2D.Margins2DExtended) base.External;
			}
		}

		/// <summary>
		/// LOCAL value for this style.  Set to null to clear.
		/// </summary>
		[Hookable(false), Browsable(false)]
		public Geometry2D.Margins2DExtended Local
		{
			get
			{
				return (Geometry2D.Margins2DExtended) base.Local;
			}

			set
			{
				// Setting a value, null included, is handled by the base setter, which per the
				// summary clears the local value on null.
				base.Local = value;
			}
		}
	}
}
