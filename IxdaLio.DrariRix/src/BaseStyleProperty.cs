namespace IxdaLio.DrariRix 
{
	using System;
	using System.ComponentModel;
	using IxdaLio.Serialization;

	



/// <summary>
/// Base class for the style properties.
/// </summary>
[DefaultEvent("ValueChanged")]
public abstract class BaseStyleProperty : IStyleProperty, IDisposable, IInlineSerialization
{
	protected BaseStyleProperty()
	{
		name = string.Empty;
		parent = null;
	}

	[Description("Constructor.")]
	protected BaseStyleProperty(StructuredDeserializationArchive archive)
	{
	}

	protected BaseStyleProperty(string name)
	{
		this.name = name;
		parent = null;
	}

	protected BaseStyleProperty(string name , BaseStyleProperty parent)
	{
		if (parent == null)
		{
			throw new System.ArgumentNullException("parent");
		}
		this.parent = parent;
		this.name = name;
	}

	#region Events

	/// <summary>
	/// Occurs when value of the current instance changed.
	/// </summary>
	public event StylePropertyValueChangedEventHandler ValueChanged;

	/// <summary>
	/// Occurs before value of the current instance changed.
	/// </summary>
	public event StylePropertyValueChangedEventHandler ValueChanging;

	#endregion Events

	#region Interface IHierarchicalObject implementation

	[Hookable(false)]
	[Recordable(false)]
	IHierarchicalObject IHierarchicalObject.Parent
	{
		get
		{
			return Parent;
		}
	}

	#endregion Interface IHierarchicalObject implementation

	#region Interface IStyleProperty implementation

	/// <summary>
	/// Clears the local value.
	/// </summary>
	public abstract void ClearLocalValue();

	/// <summary>
	/// Creates a new object that is a copy of the current instance.
	/// </summary>
	/// <returns>
	/// A new object that is a copy of this instance.
	/// </returns>
	public abstract object Clone();

	/// <summary>
	/// The interface method for the display supplying.
	/// </summary>
	public abstract void Localize(bool replaceCurrentLocalValue);

	/// <summary>
	/// Merges a Style Property with this instance of a style property.
	/// </summary>
	/// <param name="mergeWith">Property to merge the style property with..</param>
	/// <returns>A style property containing the merged values of both instances.</returns>
	public abstract IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent);

	/// <summary>
	/// Sets the external source of the property.
	/// </summary>
	/// <param name="external">The instance of external value.</param>
	/// <param name="keepLocalValue">
	/// If true, then local value will be saved otherwise local value 
	/// will be defauled (ClearLocalValue() will be executed).
	/// </param>
	public abstract void SetExternalSource(IStyleProperty external, bool keepLocalValue);

	#endregion Interface IStyleProperty implementation

	#region Interface IInlineSerializable Members
	/// <summary>
	/// Deserializes the object using the given archive.
	/// </summary>
	/// <param name="archive">The archive to retrieve the states from.</param>
	[Description("Deserializes the object using the given archive.")]
	public virtual void Deserialize(StructuredDeserializationArchive archive)
	{
		int dottedVersion = (int)archive.ReadVersion(VERSION_MAJOR, VERSION_MINOR, VERSION_FIXER, VERSION_BUILD_CURRENT);

		// The parent is read before the name, matching the order Serialize writes it in.
		this.parent = archive.ReadObject() as BaseStyleProperty;

		// Only archives stamped with the minimum build carry a name; for current-build archives
		// the name keeps whatever the constructor left.
		if (dottedVersion == DottedVersion.BuildVersion(VERSION_MAJOR, VERSION_MINOR, VERSION_FIXER, VERSION_BUILD_MIN))
		{
			this.name = archive.ReadString();
		}
	}

	/// <summary>
	/// Serializes the object using the given archive.
	/// </summary>
	/// <param name="archive">The archive for storing the states.</param>
	[Description("Serializes the object using the given archive.")]
	public virtual void Serialize(StructuredSerializationArchive archive)
	{
		archive.WriteVersion(VERSION_MAJOR, VERSION_MINOR, VERSION_FIXER, VERSION_BUILD_CURRENT);
		
		archive.WriteObject(parent);
	}
 
	#endregion Interface IInlineSerializable Members

	#region Interface IDisposable Members
	/// <summary>
	/// The Dispose method performs resource cleanup operations before the </p> 
	/// current instance gets reclaimed by the garbage collector.<p>
	/// Should retures immediately the resources. The destructor of current 
	/// object still can be called.
	/// </summary>
	public virtual void Dispose()
	{

		// Repeated calls are harmless; the parent link is dropped once and the flag then stays
		// set.
		if (!disposed)
		{
			// Dispose Our Data
			parent = null;
		}

		disposed = true;
	}
	#endregion Interface IDisposable Members

	#region Properties

	/// <summary>
	/// Gets/sets a value indicating whether the object is deserializing.
	/// </summary>
	[Browsable(false)]
	[Description("The deserializing flag for the object.")]
	public bool Deserializing
	{
		get 
		{
			return deserializing;
		}
		set 
		{
			deserializing = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether the current instance has been disposed.
	/// </summary>
	[Browsable(false)]
	public bool Disposed
	{
		get 
		{
			return disposed;
		}
	}

	[Recordable(false)]
	protected bool InitializationCompleted
	{
		// Initialization counts as complete only when this instance and every ancestor up to the
		// root have completed, so events stay silent until the whole chain is ready.
		get 
		{
			if (!initializationCompleted)
			{
				return false;
			}

			if (Parent == null)
			{
				return true;
			}

			return Parent.InitializationCompleted;
		}
		set 
		{
			initializationCompleted = value;
		}
	}

	/// <summary>
	/// Gets a value inicating whether the value changed event(s) is delayed.
	/// </summary>
	[Browsable(false)]
	public bool IsValueChangedEventDelayed
	{
		get 
		{
			return delayValueChangedCount > 0;
		}
	}

	/// <summary>
	/// Gets name of the current instance.
	/// </summary>
	[Browsable(false)]
	public string Name
	{
		get
		{
			return name;
		}
	}

	[Browsable(false)]
	[Recordable(false)]
	[Hookable(false)]
	public BaseStyleProperty Parent
	{
		get
		{
			return parent;
		}
	}

	[Browsable(false)]
	[Recordable(false)]
	[Hookable(false)]
	public BaseStyleProperty Root
	{
		get 
		{
			if(Parent == null)
			{
				return this;
			}

			return Parent.Root;
		}
	}

	#endregion Properties

	#region Protected Methods
	/// <summary>
	/// Delays the firing of the 'ValueChanged/ValueChanging' event, caller of the method responsibly 
	/// to call the method after all change events processed and set parameter delay to false.
	/// </summary>
	/// <param name="delay">
	/// The flag controls if the firing of the event should be actually 
	/// delayed. If false value is passed the event will be fired immediately.
	/// </param>
	/// <param name="raiseEvent">
	/// The flag determinate if event 'Changing/Changed' event must be 
	/// fired in case of 'delay == false'.
	/// </param>
	public void DelayValueChangedEvent(bool delay, bool raiseEvent)
	{  

		// With delay true the Changing notice goes out before the counter rises, because once it
		// is above zero RaiseValueChangingEvent returns early.
		if (raiseEvent)
		{
			if (delay)
			{
				RaiseValueChangingEvent(this);
			}
		}

		// Calls nest: each delay=true needs a matching delay=false. An unmatched false drives the
		// counter below zero, and IsValueChangedEventDelayed then reads false.
		if (delay)
		{
			delayValueChangedCount++;
		}
		else
		{
			delayValueChangedCount--;
		}
		
		// The Changed notice is raised after the decrement, so it fires only when this call brings
		// the counter back to zero; inner pairs stay silent.
		if (raiseEvent && !delay)
		{
			RaiseValueChangedEvent(this);
		}
	}

	/// <summary>
	/// Determinates if one style property located one level deeper than other style property.
	/// </summary>
	/// <param name="parentProperty">Style property supposed to be a parent of testProperty.</param>
	/// <param name="testProperty">Style property supposed to be a child of parentProperty.</param>

	public static bool IsDescendantStyleProperty(IStyleProperty parentProperty , IStyleProperty testProperty)
	{
		// Walks up through the Parent chain, so any depth of nesting returns true, not only one
		// level. A null testProperty throws here.
		IStyleProperty parentToTest = testProperty.Parent as IStyleProperty;

		// A null parentProperty matches the first null Parent, so it returns true for any property
		// whose chain ends.
		if (parentToTest == parentProperty)
		{
			return true;
		}

		if (parentToTest == null)
		{
			return false;
		}

		return IsDescendantStyleProperty(parentProperty , parentToTest);
	}

	/// <summary>
	/// Raises the ValueChanged event.
	/// </summary>
	/// <param name="e">Arguments of the event.</param>
	protected virtual void OnValueChanged(StylePropertyValueChangedEventArgs e)
	{
		if (Deserializing)
		{
			return;
		}

		if (ValueChanged != null)
		{
			ValueChanged(this , e);
		}
	}


	/// <summary>
	/// Raises the OnValueChanging event.
	/// </summary>
	/// <param name="e">Arguments of the event.</param>
	protected virtual void OnValueChanging(StylePropertyValueChangedEventArgs e)
	{
		if (Deserializing)
		{
			return;
		}

		if (ValueChanging != null)
		{
			ValueChanging(this  , e);
		}
	}

	/// <summary>
	/// Raises the ValueChanged event and notify the parent about
	/// the change.
	/// </summary>
	/// <param name="source">The instance that is the source of the event.</param>
	protected void RaiseValueChangedEvent(BaseStyleProperty source)
	{
		if (IsValueChangedEventDelayed)
		{
			return;
		}

		if (!InitializationCompleted)
		{
			return;
		}

		// Ancestors get ValueChanged first, innermost last, while in RaiseValueChangingEvent the
		// instance is notified before its ancestors.
		if (Parent != null)
		{
			Parent.RaiseValueChangedEvent(source);
		}

		// Each level builds its own args object but passes the original source, so listeners can
		// tell which property actually changed.
		StylePropertyValueChangedEventArgs e = new StylePropertyValueChangedEventArgs(source);
		OnValueChanged(e);
	}


	/// <summary>
	/// Raises the ValueChanging event and notify the parent about
	/// the change.
	/// </summary>
	/// <param name="source">The instance that is the source of the event.</param>
	protected void RaiseValueChangingEvent(BaseStyleProperty source)
	{
		if (IsValueChangedEventDelayed)
		{
			return;
		}

		if (!InitializationCompleted)
		{
			return;
		}

		StylePropertyValueChangedEventArgs e = new StylePropertyValueChangedEventArgs(source);
		OnValueChanging(e);

		if (Parent != null)
		{
			Parent.RaiseValueChangingEvent(source);
		}
	}

	/// <summary>
	/// Lets derived types set the name after construction, for example when the archive constructor
	/// leaves it unset.
	/// </summary>
	protected void SetName(string name)
	{
		this.name = name;
	}

	protected void SetParent(BaseStyleProperty parent)
	{
		this.parent = parent;
	}
	#endregion Protected Methods

	#region Data Members
	
	int delayValueChangedCount;
	[Description("The deserializing flag for deserialization.")]
	bool deserializing;
	bool disposed;
	bool initializationCompleted;
	string name;
	BaseStyleProperty parent;
	#endregion Data Members

	#region Constants
	/// <summary>
	/// The four bytes form the dotted version passed to the archive; only the build byte differs
	/// between the current and minimum formats.
	/// </summary>
	private const byte VERSION_MAJOR = 1;
	private const byte VERSION_MINOR = 0;
	private const byte VERSION_FIXER = 0;
	private const byte VERSION_BUILD_MIN = 0;
	private const byte VERSION_BUILD_CURRENT = 1;
	#endregion Constants

}
}
