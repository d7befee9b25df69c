namespace IxdaLio.DrariRix
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Runtime.Serialization.Formatters.Soap;
	using IxdaLio.DrariRix;
	using IxdaLio.Serialization;

/// <summary>
/// Base class for the style properties holding reference type values.
/// </summary>
public abstract class BaseStyleReferenceType : BaseStyleProperty, IStyleProperty
{
	protected BaseStyleReferenceType()
	{
		// This runs after the base constructor. It casts to IBasicTypeStyleProperty, so a derived
		// type that does not implement it throws a NullReferenceException here.
		localValue = (this as IBasicTypeStyleProperty).DefaultLocalValue;
		isLocalValue = false;
	}

	protected BaseStyleReferenceType(string name) : base (name)
	{
		localValue = (this as IBasicTypeStyleProperty).DefaultLocalValue;
		isLocalValue = false;
	}

	protected BaseStyleReferenceType(string name , BaseStyleProperty parent) : base (name , parent)
	{
		localValue = (this as IBasicTypeStyleProperty).DefaultLocalValue;
		isLocalValue = false;
	}

	protected BaseStyleReferenceType(string name , BaseStyleReferenceType external) : base (name)
	{
		if (external == null)
		{
			throw new System.ArgumentNullException("external");
		}
		localValue = (this as IBasicTypeStyleProperty).DefaultLocalValue;
		externalValue = external;
		isLocalValue = false;
		// Hooking registers this instance in the external source's Dependants only when Root is a
		// Style; at this point Parent is null, so Root is this instance itself.
		HookExternalSourceEvents();
	}

	protected BaseStyleReferenceType(string name , object local) : base (name)
	{
		localValue = local;
		isLocalValue = true;
	}

	protected BaseStyleReferenceType(string name , BaseStyleProperty parent , BaseStyleReferenceType external) : base (name , parent)
	{
		if (external == null)
		{
			throw new System.ArgumentNullException("external");
		}
		localValue = (this as IBasicTypeStyleProperty).DefaultLocalValue;
		externalValue = external;
		isLocalValue = false;
		HookExternalSourceEvents();
	}

	protected BaseStyleReferenceType(string name , BaseStyleProperty parent , object local) : base (name , parent)
	{
		localValue = local;
		isLocalValue = true;
	}

	protected BaseStyleReferenceType(string name , object local , BaseStyleReferenceType external) : base (name)
	{
		if (external == null)
		{
			throw new System.ArgumentNullException("external");
		}
		localValue = local;
		externalValue = external;
		isLocalValue = true;
	}

	protected BaseStyleReferenceType(string name , BaseStyleProperty parent , object local , BaseStyleReferenceType external) : base (name , parent)
	{
		if (external == null)
		{
			throw new System.ArgumentNullException("external");
		}
		localValue = local;
		externalValue = external;
		isLocalValue = true;
	}

	#region Interface IStyleProperty implementation
	/// <summary>
	/// Clears the local value.
	/// </summary>
	public override void ClearLocalValue()
	{
		object nullValue = (this as IBasicTypeStyleProperty).DefaultLocalValue;

		// References are compared, not values, so an equal but distinct default object still
		// counts as a change.
		if (isLocalValue || localValue != nullValue)
		{
			// Events are raised only when the effective value will differ: the inherited value for
			// a linked property, or the default otherwise.
			bool eventsNecessary = 
				((externalValue != null && externalValue.Current != localValue) 
				|| (externalValue == null && localValue != nullValue));

			if (eventsNecessary)
			{
				RaiseValueChangingEvent(this);
			}

			// Going from local to inherited re-registers with the external source so that its
			// changes flow through again.
			if (isLocalValue)
			{
				HookExternalSourceEvents();
			}

			localValue = (this as IBasicTypeStyleProperty).DefaultLocalValue;
			isLocalValue =  false;

			if (eventsNecessary)
			{
				RaiseValueChangedEvent(this);
			}
		}
	}

	/// <summary>
	/// Creates a copy of the current value.
	/// </summary>
	/// <returns>
	/// Returns a copy of the current value.
	/// </returns>
	public object CloneCurrentValue()
	{

		// The method must support all the serializable .NET types
		object source = this.Current;

		if (source == null)
		{
			return null;
		}

		// Values that are not ICloneable throw instead of being shared, so two properties never
		// end up holding the same mutable object.
		if (!(source is System.ICloneable))
		{
			throw new System.NotImplementedException("CloneCurrentValue() must be implemented " +
				"for the .NET native types that do not implement ICloneable interface");
		}

		return ((System.ICloneable)source).Clone();
	}

	/// <summary>
	/// The Dispose method performs resource cleanup operations before the </p> 
	/// object gets reclaimed by the garbage collector.<p>
	/// Should retures immediately the resources. The destructor of 
	/// an object still can be called.
	/// </summary>
	public override void Dispose()
	{
			
		try
		{

			if (Disposed)
			{
				return;
			}

			// Dispose Our Data
			if (this.isLocalValue == false)
			{
				UnhookExternalSourceEvents();
			}

			this.localValue = null;
			this.externalValue = null;
			// base.Dispose runs from the finally block so the parent is released and the disposed
			// flag is set even if unhooking throws.
			this.dependants = null;				
		}
		finally
		{
			base.Dispose();
		}
	}

	/// <summary>
	/// Links the event handlers of the LocalizationSource with itself so it will be notified
	/// for all changes inside the LocalizationSource instance.
	/// </summary>
	protected void HookExternalSourceEvents()
	{
		if (externalValue == null)
		{
			return;
		}
		if ((Root is Style) == false)
		{
			return;
		}
		// The Hashtable is used as a set keyed by dependant; assigning by key keeps a repeated
		// hook from adding a duplicate.
		externalValue.Dependants[this] = true;
	}

	/// <summary>
	/// The interface method for the display supplying.
	/// </summary>
	public override void Localize(bool replaceCurrentLocalValue)
	{
		if (replaceCurrentLocalValue == false  && this.IsLocal)
		{
			return;
		}

		// Clearing and copying raise their own events; the outer delay turns them into one
		// Changing and one Changed notice for the whole switch.
		this.DelayValueChangedEvent(true, true);
		try
		{
			this.ClearLocalValue();
			if (externalValue != null)
			{
				// The value is copied from the source's current value, so a chain of linked
				// properties resolves to the final value.
				this.localValue = externalValue.CloneCurrentValue();
			}
			this.UnhookExternalSourceEvents();
			this.isLocalValue = true;
		}
		finally
		{
			this.DelayValueChangedEvent(false, true);
		}
	}
	
    /// <summary>
    /// Raises the ValueChanged event. Invoked whenever the the external source changes its value .
    /// </summary>
    /// <param name="e">Arguments of the event.</param>
	protected virtual void OnExternalSourceValueChanged(object sender , StylePropertyValueChangedEventArgs e)
	{
		// Forwarding applies only to notices from the linked source, and only while this property
		// inherits from it; a local value hides external changes.
		if (!(sender == externalValue && !this.IsLocal))
		{
			return;
		}

		this.RaiseValueChangedEvent(e.Source);

	}
	
    /// <summary>
    /// Raises the ValueChanging event and notify the parent about
    /// the change.
    /// </summary>
    /// <param name="e">Arguments of the event.</param>
	protected virtual void OnExternalSourceValueChanging(object sender , StylePropertyValueChangedEventArgs e)
	{
		if (!(sender == externalValue && !this.IsLocal))
		{
			return;
		}
		this.RaiseValueChangingEvent(e.Source);
	}


	protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
	{
		base.OnValueChanged(e);

		if (Deserializing)
		{
			return;
		}

		if (dependants != null)
		{
			// Dependants see the change after this instance's own listeners. Their handlers must
			// not hook or unhook here, because changing the Hashtable during foreach throws.
			foreach (BaseStyleReferenceType dependant in dependants.Keys)
			{
				dependant.OnExternalSourceValueChanged(this, e);
			}
		}
	}


	protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
	{
		if (Deserializing)
		{
			return;
		}

		if (dependants != null)
		{
			// In this case dependants are told before this instance's own listeners, the reverse
			// of the changed order.
			foreach (BaseStyleReferenceType dependant in dependants.Keys)
			{
				dependant.OnExternalSourceValueChanging(this, e);
			}
		}
		base.OnValueChanging(e);
	}


	public void SetExternalSource(BaseStyleReferenceType external , bool keepLocalValue)
	{
		// Events are needed if a local value will be dropped, or if an inherited value switches to
		// another source.
		bool eventsNeeded = (IsLocal && !keepLocalValue) 
			|| (this.externalValue != external && !IsLocal);
		
		if (eventsNeeded)
		{
			this.DelayValueChangedEvent(true, true);
		}

		try
		{

			if (this.externalValue != external)
			{ 
				// Only non-local properties are registered with their source; a local one is
				// already unhooked.
				if (!IsLocal)
				{
					UnhookExternalSourceEvents();
				}

				this.externalValue = external;

				if (!IsLocal)
				{
					HookExternalSourceEvents();
				}
			}

			if (!keepLocalValue)
			{
				ClearLocalValue();
			}
		}
		finally
		{
			if (eventsNeeded)
			{
				this.DelayValueChangedEvent(false, true);
			}
		}
	}


	/// <summary>
	/// Sets the external source of the property.
	/// </summary>
	/// <param name="external">The instance of external value.</param>
	/// <param name="keepLocalValue">
	/// If true, then local value will be saved otherwise local value 
	/// will be defauled (ClearLocalValue() will be executed).
	/// </param>
	public override void SetExternalSource(IStyleProperty external , bool keepLocalValue)
	{
		// A source that is not a BaseStyleReferenceType becomes null and unlinks the property.
		SetExternalSource(external as BaseStyleReferenceType , keepLocalValue);
	}

	/// <summary>
	/// Provides all the cross event unhooking for the external and local sources.
	/// </summary>
	protected void UnhookExternalSourceEvents()
	{
		if (externalValue == null || externalValue.dependants == null)
		{
			return;
		}
		if ((Root is Style) == false)
		{
			return;
		}
		externalValue.dependants.Remove(this);
	}

	#endregion Interface IStyleProperty implementation

	#region Properties
	[Hookable(false)]
	[Browsable(false)]
	[Recordable(false)]
	public object Current
	{
		get
		{
			if (isLocalValue)
			{
				return localValue;
			}

			if (externalValue == null)
			{
				return localValue;
			}
			return externalValue.Current;
		}
	}

	protected Hashtable Dependants
	{
		get
		{
			// This stays null after Dispose, so callers must handle a null result once the
			// instance is disposed.
			if (dependants == null && !this.Disposed)
			{
				dependants = new Hashtable();
			}
			return dependants;
		}
	}

	[Browsable(false)]
	[Hookable(false)]
	[Recordable(false)]
	public object External
	{
		get
		{
			if (externalValue == null)
			{
				// Here NullReferenceException is thrown on purpose with a message; callers can
				// check for a source only by catching it.
				throw new System.NullReferenceException("External source for style property is not assigned!");
			}
			return externalValue.Current;
		}
	}

	[Browsable(false)]
	public bool IsLocal
	{
		get
		{
			return isLocalValue;
		}
	}

	[Browsable(false)]
	public object Local
	{
		get
		{
			return localValue;
		}
		set
		{
			// The equality check applies only when the value is already local; assigning the same
			// value to an inherited property still makes it local and raises events.
			if (this.isLocalValue && this.localValue == value)
			{
				return;
			}
			this.RaiseValueChangingEvent(this);

			if (!this.isLocalValue)
			{
				this.UnhookExternalSourceEvents();
			}

			this.localValue = value;
			this.isLocalValue = true;
			this.RaiseValueChangedEvent(this);
		}
	}

	#endregion Properties

	#region Data Members
	Hashtable dependants;
	protected BaseStyleReferenceType externalValue;
	protected bool isLocalValue;
	protected object localValue;
	#endregion Data Members

}
}
