using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
  /// <summary>
  /// This abstract class is a direct implementation of the ILayoutEngine interface.
  /// </summary>
  public abstract class LayoutEngineBase : ILayoutEngine, IReferenceSerialization
  {
    /// <summary>
    /// Flag this engine should re-layout all elements once it resumes.
    /// </summary>
    private bool autoLayoutRequestedDuringPause;
    /// <summary>
    /// The associated element container.
    /// </summary>
    private IElementContainer container;
    /// <summary>
    /// The deserializing flag for deserialization.
    /// </summary>
    [Description("The deserializing flag for deserialization.")]
    private bool deserializing;
    /// <summary>
    /// Signals whether the engine needs to be validated before the next run.
    /// </summary>
    private bool needToValidateConnections;
    /// <summary>
    /// The PropertyChanged event, raised after any object property value has been changed.
    /// </summary>
    [Description("The PropertyChanged event, raised after any object property value has been changed.")]
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// The PropertyChanging event, raised when any object property value is about to be changed.
    /// </summary>
    [Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanging;
    /// <summary>
    /// The unique object ID for the object.
    /// </summary>
    [Description("The unique object ID for the object.")]
    private System.Guid objectId = System.Guid.Empty;
    /// <summary>
    /// Counter used to count the pauses.
    /// </summary>
    private int pauseCounter;
    /// <summary>
    /// Signals whether this layout engines validates the connections of all elements after layout.
    /// </summary>
    private bool validateConnections;
    /// <summary>
    /// Signals whether the engine is validating the connections.
    /// </summary>
    private bool validatingConnection;
    /// <summary>
    /// Constructor.
    /// </summary>
    protected LayoutEngineBase()
    {
      validateConnections = true;
      this.needToValidateConnections = true;
      // Each instance created this way gets a new id. The archive constructor leaves it empty
      // until Deserialize reads the stored one.
      objectId = System.Guid.NewGuid();
    }
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    protected LayoutEngineBase(IElementContainer container)
    {
      validateConnections = true;
      this.needToValidateConnections = true;
      // The flags above are set before the null check. The id and the container are assigned only
      // once the argument has passed.
      if (container == null)
      {
        throw (new ArgumentNullException("container"));
      }
      this.objectId = System.Guid.NewGuid();
      this.container = container;
    }
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="archive">The associated serialization archive.</param>
    [Description("Constructor.")]
    protected LayoutEngineBase(StructuredDeserializationArchive archive)
    {
      // The container and id are not set here. Deserialize restores both from the archive.
      validateConnections = true;
      this.needToValidateConnections = true;
    }
    /// <summary>
    /// Calculates the distance that should be applied between two given elements
    /// when this engine is applied to a container.
    /// This method may be hooked and override by user solutions.
    /// </summary>
    /// <returns>
    /// The recommended distance.
    /// </returns>
    protected virtual Size2D CalculateDistanceBetweenElements()
    {
      // Returns the same value as RecommendedDistance. Overriding one does not change the other.
      return this.Container.Spacing.BetweenElements;
    }
    /// <summary>
    /// This method is called after all the other properties have been copied as well
    /// and gives the inherited class a chance to do its thing.
    /// </summary>
    /// <param name="shallowCopy">The new instance of this object. (UNINITIALIZED!)</param>
    protected virtual void CloneInternals(ILayoutEngine shallowCopy)
    {
    }
    /// <summary>
    /// Called after an element has added to a container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    /// <param name="element">The added element.</param>
    void ILayoutEngine.AddElement(IElementContainer container, Element element)
    {
      // Every interface member of ILayoutEngine is implemented explicitly and forwards to a
      // protected virtual hook. Derived classes override the On* methods, not these.
      this.OnAddElement(container, element);
    }
    /// <inheritdoc/>
    ILayoutEngine ILayoutEngine.Clone(IElementContainer container)
    {
      // Call the constructor that takes the container:
      ConstructorInfo ci = this.GetType().GetConstructor(new Type[] {typeof(IElementContainer)});
      if (ci == null)
      {
        // No clonable constructor present
        return null;
      }
      // The new instance gets its own container and a fresh ObjectId from that constructor.
      // Nothing else is copied except what CloneInternals copies.
      ILayoutEngine result = ci.Invoke(new object[] { container }) as ILayoutEngine;
      // Finish the cloning
      this.CloneInternals(result);
      return result;
    }
    /// <summary>
    /// This method gets called when a context menu gets created and the layout engine can modify it.
    /// </summary>
    /// <param name="activeObjects">The active objects.</param>
    /// <param name="context">The context of the menu opening.</param>
    /// <param name="interactiveLogicalLocation">The location in the logical space of the container, where the click or tap occured. 
    /// The context of this location is given by the context value and should not be used in the case of ContextMenuContext.Object,
    /// as there will be no location information, if the cursor was not over the background real estate of a container.</param>
    /// <param name="menu">The context menu to complete.</param>
    void ILayoutEngine.CompleteContextMenu(System.Collections.IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
    {
      this.OnCompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
    }
    /// <summary>
    /// Called when the layout direction of the associated container has changed.
    /// </summary>
    void ILayoutEngine.ContainerLayoutDirectionChanged()
    {
      this.OnContainerLayoutDirectionChanged();
    }
    /// <summary>
    /// Called when the size of the associated container has changed.
    /// </summary>
    void ILayoutEngine.ContainerSizeChanged()
    {
      this.OnContainerSizeChanged();
    }
    /// <summary>
    /// Called when the spacing of the associated container has changed.
    /// </summary>
    void ILayoutEngine.ContainerSpacingChanged()
    {
      this.OnContainerSpacingChanged();
    }
    /// <summary>
    /// Called after an element owned by the associated container has been changed.
    /// </summary>
    /// <param name="element">The changed element.</param>
    /// <param name="e">Event arguments.</param>
    void ILayoutEngine.ElementPropertyChanged(Element element, PropertyChangedEventArgs e)
    {
      this.OnElementPropertyChanged(element, e);
    }
    /// <summary>
    /// Called after two elements have been connected.
    /// </summary>
    /// <param name="element">The changed element.</param>
    /// <param name="connectedElement">One of the two connected elements.</param>
    /// <param name="changedConnectionPoint">The connection point that changed as a result of the connection.</param>
    /// <param name="changedPlugPoint">The plug point that changed as a result of the connection.</param>
    /// <param name="affectedPlugPoint">The plug point that was affected other than by changing (directly or automatically) as a result of the connection.</param>
    void ILayoutEngine.ElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
    {
      this.OnElementsConnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
    }
    /// <summary>
    /// Called after two elements have been disconnected.
    /// </summary>
    /// <param name="element">The disconnected element.</param>
    /// <param name="connectedElement">One of the two disconnected elements.</param>
    /// <param name="changedConnectionPoint">The connection point that changed as a result of the disconnection.</param>
    /// <param name="changedPlugPoint">The plug point that changed as a result of the disconnection.</param>
    /// <param name="affectedPlugPoint">The plug point that was affected other than by changing (directly or automatically) as a result of the disconnection.</param>
    void ILayoutEngine.ElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
    {
      this.OnElementsDisconnected(element, connectedElement, changedConnectionPoint, changedPlugPoint, affectedPlugPoint);
    }
    /// <summary>
    /// Called after the location or size of an element in the container has changed.
    /// </summary>
    /// <param name="element">The changed element.</param>
    void ILayoutEngine.ElementSizePositionChanged(Element element)
    {
      this.OnElementSizePositionChanged(element);
    }
    /// <summary>
    /// Called after the visibility of an element has changed.
    /// </summary>
    /// <param name="element">The changed element.</param>
    void ILayoutEngine.ElementVisibilityChanged(Element element)
    {
      this.OnElementVisibilityChanged(element);
    }
    /// <summary>
    /// Called after an element has removed from a container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    /// <param name="element">The removed element.</param>
    void ILayoutEngine.RemoveElement(IElementContainer container, Element element)
    {
      this.OnRemoveElement(container, element);
    }
    /// <summary>
    /// Called when an update is requested for all diagram elements in the container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    void ILayoutEngine.UpdateElements(IElementContainer container)
    {
      this.OnUpdateElements(container);
    }
    /// <summary>
    /// Deserializes the object using the given context.
    /// </summary>
    /// <param name="archive">The associated serialization archive.</param>
    [Description("Deserializes the object using the given context.")]
    public virtual void Deserialize(StructuredDeserializationArchive archive)
    {
      int version = archive.ReadVersion(1, 0, 0, 1);
      this.objectId = archive.ReadGuid();
      this.container = archive.ReadObject() as IElementContainer;
      if (version >= DottedVersion.BuildVersion(1, 0, 0, 1))
      {
        this.validateConnections = archive.ReadBoolean();
      }
    }
    /// <summary>
    /// Performs automatic layout of all diagramming elements in the container.
    /// </summary>
    public void LayoutElements()
    {
      if (this.IsPaused)
      {
        this.autoLayoutRequestedDuringPause = true;
        return;
      }
      // Requires a container. The parameterless and archive constructors leave it null until
      // Deserialize assigns one. The object is captured before the try, so the finally block uses
      // the same instance that started the action.
      BaseObject bo = this.Container.Object;
      // The start and end atomic-action events bracket the whole layout so it is reported as one
      // action. The end event is raised in the finally block, so every start has a matching end
      // even when layout throws.
      ActionUtility.RaiseStartAtomicActionEvent(bo.DiagramHostInstanceId, "Layout elements", "Layout all elements");
      // While paused, a request is only recorded and no layout runs. Resume replays it once when
      // the last pause ends, so any number of calls during a pause yields a single layout.
      this.Container.BeginUpdate(true, false, true);
      // Cleared only when OnLayoutElements throws. The bare rethrow keeps the original exception.
      // The container object is invalidated only after a successful layout, and the end event
      // receives true when the layout failed.
      bool relayout = true;
      try
      {
        this.OnLayoutElements();
      }
      catch
      {
        relayout = false;
        throw;
      }
      finally
      {
        // Must stay paired with BeginUpdate above, with identical arguments. It runs in finally so
        // updates resume even after an exception.
        this.Container.EndUpdate(true, false, true);
        if (relayout)
        {
          bo.Invalidate();
        }
        ActionUtility.RaiseEndAtomicActionEvent(bo.DiagramHostInstanceId, !relayout);
      }
    }
    /// <summary>
    /// Called after an element has been added to a container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    /// <param name="element">The added element.</param>
    protected virtual void OnAddElement(IElementContainer container, Element element)
    {
    }
    /// <summary>
    /// This method gets called when a context menu gets created and the layout engine can modify it.
    /// </summary>
    /// <param name="activeObjects">The active objects.</param>
    /// <param name="context">The context of the menu opening.</param>
    /// <param name="interactiveLogicalLocation">The location in the logical space of the container, where the click or tap occured. 
    /// The context of this location is given by the context value and should not be used in the case of ContextMenuContext.Object,
    /// as there will be no location information, if the cursor was not over the background real estate of a container.</param>
    /// <param name="menu">The context menu to complete.</param>
    protected virtual void OnCompleteContextMenu(System.Collections.IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, ContextMenu menu)
    {
    }
    /// <summary>
    /// Called when the layout direction of the associated container has changed.
    /// </summary>
    protected virtual void OnContainerLayoutDirectionChanged()
    {
    }
    /// <summary>
    /// Called when the size of the associated container has changed.
    /// </summary>
    protected virtual void OnContainerSizeChanged()
    {
    }
    /// <summary>
    /// Called when the spacing of the associated container has changed.
    /// </summary>
    protected virtual void OnContainerSpacingChanged()
    {
    }
    /// <summary>
    /// Called after an element owned by the associated container has been changed.
    /// </summary>
    /// <param name="element">The changed element.</param>
    /// <param name="e">Event arguments.</param>
    protected virtual void OnElementPropertyChanged(Element element, PropertyChangedEventArgs e)
    {
    }
    /// <summary>
    /// Called after two elements have been connected.
    /// </summary>
    /// <param name="element">The changed element.</param>
    /// <param name="connectedElement">One of the two connected elements.</param>
    /// <param name="changedConnectionPoint">The connection point that changed as a result of the connection.</param>
    /// <param name="changedPlugPoint">The plug point that changed as a result of the connection.</param>
    /// <param name="affectedPlugPoint">The plug point that was affected other than by changing (directly or automatically) as a result of the connection.</param>
    protected virtual void OnElementsConnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
    {
    }
    /// <summary>
    /// Called after two elements have been disconnected.
    /// </summary>
    /// <param name="element">The disconnected element.</param>
    /// <param name="connectedElement">One of the two disconnected elements.</param>
    /// <param name="changedConnectionPoint">The connection point that changed as a result of the disconnection.</param>
    /// <param name="changedPlugPoint">The plug point that changed as a result of the disconnection.</param>
    /// <param name="affectedPlugPoint">The plug point that was affected other than by changing (directly or automatically) as a result of the disconnection.</param>
    protected virtual void OnElementsDisconnected(Element element, Element connectedElement, ConnectionPoint changedConnectionPoint, PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
    {
    }
    /// <summary>
    /// Called after the location or size of an element in the container has changed.
    /// </summary>
    /// <param name="element">The changed element.</param>
    protected virtual void OnElementSizePositionChanged(Element element)
    {
    }
    /// <summary>
    /// Called after the visibility of an element has changed.
    /// </summary>
    /// <param name="element">The changed element.</param>
    protected virtual void OnElementVisibilityChanged(Element element)
    {
    }
    /// <summary>
    /// Raises the PropertyChanged event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // All change notifications are suppressed while Deserializing is set. The flag is only
      // changed through the property, never by Deserialize itself.
      if (!this.Deserializing)
      {
        if (this.PropertyChanged != null)
        {
          this.PropertyChanged(this, e);
        }
      }
    }
    /// <summary>
    /// Raises the PropertyChanging event.
    /// </summary>
    /// <param name="e">Event arguments.</param>
    protected virtual void OnPropertyChanging(PropertyChangedEventArgs e)
    {
      if (!this.Deserializing)
      {
        if (this.PropertyChanging != null)
        {
          this.PropertyChanging(this, e);
        }
      }
    }
    /// <summary>
    /// Called after an element has removed from a container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    /// <param name="element">The removed element.</param>
    protected virtual void OnRemoveElement(IElementContainer container, Element element)
    {
    }
    /// <summary>
    /// Called when an update is requested for all diagram elements in the container.
    /// </summary>
    /// <param name="container">The associated element container.</param>
    protected virtual void OnUpdateElements(IElementContainer container)
    {
    }
    /// <summary>
    /// Pauses the layout engine.
    /// </summary>
    public virtual void Pause()
    {
      // Pauses nest. Only the first pause (counter 0 to 1) raises the IsPaused events, and the
      // Changing event comes before the increment, so handlers still see the old value.
      bool firePropertyNotification = this.pauseCounter == 0;
      if (firePropertyNotification)
      {
        this.RaisePropertyChangingEvent("IsPaused");
      }
      this.pauseCounter++;
      if (firePropertyNotification)
      {
        this.RaisePropertyChangedEvent("IsPaused");
      }
    }
    /// <summary>
    /// Raises the PropertyChanged event for the given property.
    /// </summary>
    /// <param name="propertyName">The given property.</param>
    protected void RaisePropertyChangedEvent(string propertyName)
    {
      PropertyChangedEventArgs evnt = new PropertyChangedEventArgs(propertyName);
      this.OnPropertyChanged(evnt);
    }
    /// <summary>
    /// Raises the PropertyChanging event for the given property.
    /// </summary>
    /// <param name="propertyName">The given property.</param>
    protected void RaisePropertyChangingEvent(string propertyName)
    {
      PropertyChangedEventArgs evnt = new PropertyChangedEventArgs(propertyName);
      this.OnPropertyChanging(evnt);
    }
    /// <summary>
    /// Resumes the layout engine.
    /// </summary>
    /// <exception cref="System.Exception">Engine has to be paused before getting resumed.</exception>
    public virtual void Resume()
    {
      // A resume without a matching pause throws, so the counter never goes below zero.
      if (this.pauseCounter == 0)
      {
        throw (new Exception("Engine has to be paused before getting resumed"));
      }
      // Only the outermost resume (counter 1 to 0) raises the IsPaused events and replays a
      // deferred layout. Inner resumes only decrement.
      bool firePropertyNotification = this.pauseCounter == 1;
      if (firePropertyNotification)
      {
        this.RaisePropertyChangingEvent("IsPaused");
      }
      this.pauseCounter--;
      if (firePropertyNotification)
      {
        if (this.autoLayoutRequestedDuringPause)
        {
          // The counter is already zero here, so IsPaused is false and LayoutElements actually
          // runs instead of deferring itself again.
          this.LayoutElements();
        }
        this.autoLayoutRequestedDuringPause = false;
        this.RaisePropertyChangedEvent("IsPaused");
      }
    }
    /// <summary>
    /// Serializes the object using the given context.
    /// </summary>
    /// <param name="archive">The associated serialization archive.</param>
    [Description("Serializes the object using the given context.")]
    public virtual void Serialize(StructuredSerializationArchive archive)
    {
      // The write order must stay in step with Deserialize. Adding a field needs a higher version
      // here and a version check there, so older archives still load.
      archive.WriteVersion(1, 0, 0, 1);
      archive.Write(this.objectId);
      archive.WriteObject(this.container);
      archive.Write(this.validateConnections);
    }
    /// <summary>
    /// Gets the associated element container.
    /// </summary>
    [Browsable(false)]
    [Hookable(false)]
    public IElementContainer Container
    {
      get
      {
        return this.container;
      }
    }
    /// <summary>
    /// Gets or sets the deserializing flag for the object.
    /// </summary>
    [Browsable(false)]
    [Description("The deserializing flag for the object.")]
    public bool Deserializing
    {
      get
      {
        return this.deserializing;
      }
      set
      {
        this.deserializing = value;
      }
    }
    /// <summary>
    /// Gets or sets whether the layout engine has been paused.
    /// </summary>
    [Browsable(false)]
    [Recordable(true)]
    public bool IsPaused
    {
      get
      {
        return this.pauseCounter > 0;
      }
      set
      {
        // Setting true twice nests two pauses, so two false assignments are needed to resume.
        // Setting false while not paused throws.
        if (value)
        {
          this.Pause();
        }
        else
        {
          this.Resume();
        }
      }
    }
    /// <summary>
    /// Gets the description of the layout algorithm.
    /// </summary>
    public abstract string Description
    {
      get;
    }
    /// <summary>
    /// Gets the name of the layout algorithm.
    /// </summary>
    public abstract string Name
    {
      get;
    }
    /// <summary>
    /// Called when an update is requested for all diagram elements in the container.
    /// </summary>
    protected abstract void OnLayoutElements();
    /// <summary>
    /// Gets the layout direction of the container.
    /// </summary>
    [Hookable(false)]
    protected virtual LayoutDirection LayoutDirection
    {
      get
      {
        // Read from the container on every access, so a direction change takes effect on the next
        // layout without any cached copy.
        return this.Container.LayoutDirection;
      }
    }
    /// <summary>
    /// Gets or sets whether the engine needs to be validated before the next run.
    /// </summary>
    protected bool NeedToValidateConnections
    {
      get
      {
        return this.needToValidateConnections;
      }
      set
      {
        this.needToValidateConnections = value;
      }
    }
    /// <summary>
    /// Gets the unique object ID for the object.
    /// </summary>
    [Browsable(false)]
    [Description("The unique object ID for the object.")]
    public System.Guid ObjectId
    {
      get
      {
        return this.objectId;
      }
    }
    /// <summary>
    /// Gets the associated Page.
    /// </summary>
    [Hookable(false)]
    protected Page Page
    {
      get
      {
        // Returns the container itself when it is a Page, else the page of the containing element,
        // and null for any other container type.
        if (this.Container is Page)
        {
          return (this.Container as Page);
        }
        else if (this.Container is Element)
        {
          return (this.Container as Element).Page;
        }
        else
        {
          return null;
        }
      }
    }
    /// <summary>
    /// Gets the distance that should be applied between two given elements
    /// when this engine is applied to a container.
    /// </summary>
    protected virtual Size2D RecommendedDistance
    {
      get
      {
        return this.Container.Spacing.BetweenElements;
      }
    }
    /// <summary>
    /// Gets or sets whether this engine will validate all connections after layout is done.
    /// </summary>
    [Description("Signals whether this engine will validate all connections after layout is done.")]
    [Recordable(true)]
    [DefaultValue(true)]
    public bool ValidateConnections
    {
      get
      {
        return this.validateConnections;
      }
      set
      {
        this.validateConnections = value;
      }
    }
    /// <summary>
    /// Signals whether the engine is validating the connections.
    /// </summary>
    protected bool ValidatingConnection
    {
      get
      {
        return this.validatingConnection;
      }
      set
      {
        this.validatingConnection = value;
      }
    }
  }
}
