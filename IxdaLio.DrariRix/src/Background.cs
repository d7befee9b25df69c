using System;
using System.ComponentModel;
using IxdaLio;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	#region The Background class.

	/// <summary>
	///  The <b>Background</b> class represents the background properties of drawing element. 
	/// </summary>
	[DefaultEvent("PropertyChanged")]
	[DefaultProperty("Color")]
	[TypeConverter(typeof(BackgroundConverter))]
	public sealed class Background: ICloneable, IDisposable, IInlineSerialization
	{
		#region The constructors.

		/// <summary>
		///  Callable constructor. Just creates a new default instance of the <see cref="Background"/> class for use as  
		///  an embedded subordinate background style of a DOM element.
		/// </summary>
		public Background() {
			fill=new FillProperties("BackgroundFill");
			visibility=new RenderVisibility(true);
			visibility=new RenderVisibility(true);
			fill.Localize(false);
			HookFillEvents();
			HookRenderVisibilityEvents();
		}

		/// <summary>
		///  Constructor.
		/// </summary>
		private Background(StructuredDeserializationArchive archive) {
			// No events are hooked here. Deserialize assigns fill and visibility from the archive
			// and hooks them afterwards.
			fill=new FillProperties("BackgroundFill");
			visibility = new RenderVisibility(true);
		}

		/// <summary>
		///  Constructor.
		/// </summary>
		public Background(bool defaultVisibility) {
			fill=new FillProperties("BackgroundFill");
			visibility = new RenderVisibility(true);
			visibility=new RenderVisibility(defaultVisibility);
			fill.Localize(false);
			HookFillEvents();
			HookRenderVisibilityEvents();
		}
		#endregion

		#region Public Methods.

		/// <summary>
		/// Clones the background object.
		/// </summary>
		public object Clone() {
			// The copy starts from the default constructor, which already built and hooked a fill
			// of its own. That fill is disposed and replaced with a clone of this fill.
			Background backgroundCopy=new Background();
			if (backgroundCopy.fill!=null) backgroundCopy.fill.Dispose();
			if (fill!=null)
				backgroundCopy.fill=(FillProperties)fill.Clone();
			else
				backgroundCopy.fill=null;
			if (visibility!=null)
				backgroundCopy.visibility=(RenderVisibility)visibility.Clone();
			else
				backgroundCopy.visibility=null;
			// The hooks go onto the copy's own objects, so changes to the copy raise the copy's
			// events. A null fill or visibility is carried over as null, and the hook methods skip
			// it.
			backgroundCopy.HookFillEvents();
			backgroundCopy.HookRenderVisibilityEvents();
			return backgroundCopy;
		}
		
		/// <summary>
		///  Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to use.</param>
		public void Deserialize(StructuredDeserializationArchive archive) {
			// Deserialization version.
			archive.ReadVersion(1, 0, 0, 0);
			
			// Deserialize the fill.
			fill=archive.ReadObject() as FillProperties;

			// Read the render visibility.
			visibility= archive.ReadObject() as RenderVisibility;

			// Hook to the events.
			HookFillEvents();
			// Whatever ReadObject returns that is not the expected type becomes null through "as",
			// and the hook methods skip a null field.
			HookRenderVisibilityEvents();
		}

		/// <summary>
		/// Implementation of the IDisposable interface.
		/// </summary>
		public void Dispose() {
			// Repeated calls do nothing, because of the flag. Events are unhooked while fill and
			// visibility still refer to the hooked objects; once the fields are nulled, the unhook
			// methods would find nothing to detach.
			if (!disposed) {
				UnhookFillEvents();
				UnhookRenderVisibilityEvents();
				if (fill!=null) {
					fill.Dispose();
					fill=null;
				}
				visibility=null;
				// Also releases objects registered against this instance, such as previous fills
				// that the Fill setter handed to DisposableObjects.
				DisposableObjects.DisposeObjects(this);
			}
			disposed=true;
		}

		/// <summary>
		/// Hooks to the fill's events.
		/// </summary>
		private void HookFillEvents() {
			if (fill != null) {
				fill.ValueChanging+=new StylePropertyValueChangedEventHandler(OnFillChanging);
				fill.ValueChanged+=new StylePropertyValueChangedEventHandler(OnFillChanged);
			}
		}

		/// <summary>
		/// Hooks to the RenderVisibility object's events.
		/// </summary>
		private void HookRenderVisibilityEvents() {
			if (visibility != null) {
				visibility.PropertyChanging+=new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanging);
				visibility.PropertyChanged+=new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanged);
				visibility.CollectionChanging+=new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanging);
				visibility.CollectionChanged+=new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanged);
			}
		}

		/// <summary>
		/// Handles the fill's ValueChanged event.
		/// </summary>
		private void OnFillChanged(object sender, StylePropertyValueChangedEventArgs e) {
			RaisePropertyChangedEvent("Fill");
		}

		/// <summary>
		/// Handles the fill's ValueChanging event.
		/// </summary>
		private void OnFillChanging(object sender, StylePropertyValueChangedEventArgs e) {
			RaisePropertyChangingEvent("Fill");
		}

		private void OnRenderVisibilityCollectionChanged(object sender, CollectionChangeEventArgs e) {
			RaisePropertyChangedEvent("RenderVisibility");
		}

		private void OnRenderVisibilityCollectionChanging(object sender, CollectionChangeEventArgs e) {
			RaisePropertyChangingEvent("RenderVisibility");
		}

		private void OnRenderVisibilityPropertyChanged(object sender, PropertyChangedEventArgs e) {
			RaisePropertyChangedEvent("RenderVisibility");
		}

		private void OnRenderVisibilityPropertyChanging(object sender, PropertyChangedEventArgs e) {
			RaisePropertyChangingEvent("RenderVisibility");
		}

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		private void RaisePropertyChangedEvent(string propertyName) {
			// Both property notifications are suppressed while Deserializing is true.
			if (!Deserializing && PropertyChanged!=null) {
				PropertyChangedEventArgs e=new PropertyChangedEventArgs(propertyName);
				PropertyChanged(this,e);
			}
		}

		/// <summary>
		/// Raises the PropertyChanging event.
		/// </summary>
		private void RaisePropertyChangingEvent(string propertyName) {
			if (!Deserializing && PropertyChanging!=null) {
				// PropertyChanging carries PropertyChangedEventArgs because the event is declared
				// with PropertyChangedEventHandler.
				PropertyChangedEventArgs e=new PropertyChangedEventArgs(propertyName);
				PropertyChanging(this,e);
			}
		}
		
		/// <summary>
		/// Renders the background element using the given rendering engine.
		/// </summary>
		/// <param name="engine">The device rendering engine.</param>
		/// <param name="rect">The element bounding rectangle.</param>
		public void Render(IRenderEngine engine, Rectangle2D rect) {
			IRenderGraphics graphics;
			lock(this) {
				graphics=engine.Graphics;
				// A fill of type None draws nothing and leaves the graphics state untouched.
				if (Fill.Type!=FillType.None) {
					// The state is saved before FillProperties is replaced and restored
					// afterwards, so the caller's graphics keeps its own fill settings.
					IRenderGraphicsState state=graphics.SaveState();
					graphics.FillProperties=Fill;
					// The rectangle is converted to the unit type the graphics currently uses.
					graphics.FillRectangle(rect.ToRectangleF(graphics.UnitType));
					graphics.RestoreState(state);
				}
			}
		}

		/// <summary>
		/// Resets the background fill to the default value, causing the style to use the inherited value if any.
		/// </summary>
		public void ResetFill() {
			fill.ClearLocalValue();
		}

		/// <summary>
		///  Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The serialization archive.</param>
		public void Serialize(StructuredSerializationArchive archive) {
			// Write the version.
			archive.WriteVersion(1, 0, 0, 0);
			
			// Store the fill.
			archive.WriteObject(fill);

			// Store the render visibility object here.
			archive.WriteObject(visibility);
		}
		
		/// <summary>
		/// Unhooks from the fill's events.
		/// </summary>
		private void UnhookFillEvents() {
			if (fill != null) {
				// Removing through a new delegate works because delegates with the same target and
				// method compare equal.
				fill.ValueChanging-=new StylePropertyValueChangedEventHandler(OnFillChanging);
				fill.ValueChanged-=new StylePropertyValueChangedEventHandler(OnFillChanged);
			}
		}

		/// <summary>
		/// Unhooks from the RenderVisibility object's events.
		/// </summary>
		private void UnhookRenderVisibilityEvents() {
			if (visibility != null) {
				visibility.PropertyChanging-=new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanging);
				visibility.PropertyChanged-=new PropertyChangedEventHandler(OnRenderVisibilityPropertyChanged);
				visibility.CollectionChanging-=new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanging);
				visibility.CollectionChanged-=new CollectionChangeEventHandler(OnRenderVisibilityCollectionChanged);
			}
		}
		#endregion

		#region Public Properties.

		[Recordable(true), Hookable(true), Category("Appearance"), TypeConverter(typeof(BackgroundFillPropertiesConverter))]
		[Description("Presentation properties that define how the background is filled when rendered.")]
		public FillProperties Fill {
			get {return fill;}
			set {
				// Assigning the current instance is a no-op and raises no events. Null is rejected
				// only when it differs from the current fill.
				if (fill != value) {
					if (value == null) throw new ArgumentNullException("value");
					
					// Raise Fill.PropertyChanging event.
					RaisePropertyChangingEvent("Fill");
					
					// Unhook the events on the current object.
					UnhookFillEvents();

					// Remove the old FillProperties object from hierarchy.
					if (fill!=null)
						// Dispose itself.
						DisposableObjects.AddDisposableObject(this,fill,false);
					
					// The order matters. Changing is raised and the old hooks are removed before
					// the swap, and the new hooks and Changed come after it. Listeners therefore
					// read the old fill during Changing and the new one during Changed.
					fill=value;
						
					// Hook the new FillProperties object.
					HookFillEvents();

					// Raise Fill.PropertyChanged event.
					RaisePropertyChangedEvent("Fill");
				}
			}
		}

		/// <summary>
		/// The event that notifies PropertyChanged hook for someone interested in this event.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// The event that notifies PropertyChanging hook for someone interested in this event.
		/// </summary>
		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;

		/// <summary>
		///  The RenderVisibility object.
		/// </summary>
		[Hookable(true)]
		[Description("A set of flags that define how the background is rendered for various output devices.")]
		public IxdaLio.DrariRix.RenderVisibility RenderVisibility {
			// Read-only. The field is assigned only by the constructors, Clone, Deserialize and
			// Dispose; callers change the object in place, and its events are forwarded as
			// RenderVisibility changes.
			get {
				return visibility;
			}
		}
		#endregion
		
		#region Private Properties.

		/// <summary>
		///  The deserializing flag for deserialization.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;
		private bool disposed;
		private FillProperties fill;
		private RenderVisibility visibility;

		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing {
			// Nothing in this class sets the flag. Callers set it around archive reads to mute
			// events.
			get {return deserializing;}
			set {deserializing=value;}
		}
		#endregion
	}
	#endregion	

	#region The SnappingPoints class.
	
	[Editor(typeof(NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(SnappingPointsConverter))]	
	public sealed class SnappingPoints : System.Collections.IDictionary, ICloneable, IInlineSerialization
	{
		private static System.Collections.Hashtable DefaultSnappingPoints; 
		
		static SnappingPoints()
		{
			DefaultSnappingPoints = new System.Collections.Hashtable();
			lock(DefaultSnappingPoints)
			{
				DefaultSnappingPoints[SnappingPointType.ConnectionPoints] = SnappingOptions.DynamicGuide |
					SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.PlugPoint | SnappingOptions.Ruler;
				DefaultSnappingPoints[SnappingPointType.PinPoint] = SnappingOptions.DynamicGuide |
					SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.Ruler;
				DefaultSnappingPoints[SnappingPointType.PlugPoints] = SnappingOptions.ConnectionPoint |
					SnappingOptions.DynamicGuide | SnappingOptions.ElementGeometry | SnappingOptions.Grid |
					SnappingOptions.Guide | SnappingOptions.Ruler;
				DefaultSnappingPoints[SnappingPointType.ControlPoints]  = SnappingOptions.DynamicGuide |
					SnappingOptions.ElementGeometry | SnappingOptions.Grid | SnappingOptions.Guide |
					SnappingOptions.Ruler;
				DefaultSnappingPoints[SnappingPointType.FrameBottomRight]  = SnappingOptions.DynamicGuide |
					SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.Ruler;
				DefaultSnappingPoints[SnappingPointType.FrameTopLeft]  = SnappingOptions.DynamicGuide |
					SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.Ruler;
				DefaultSnappingPoints[SnappingPointType.FrameCenter]  = SnappingOptions.DynamicGuide |
					SnappingOptions.Grid | SnappingOptions.Guide | SnappingOptions.Ruler;
			}
		}
		
		/// <summary>
		///  The deserializing flag for deserialization.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;
		/// <summary>
		/// Holds overrides only. An empty table means every point type uses its built-in default.
		/// </summary>
		private System.Collections.Hashtable snappingPoints;
		
		/// <summary>
		/// Initializes a new instance of the SnappingPoints class, using the
		/// default settings.
		/// </summary>
		public SnappingPoints()
		{
			snappingPoints = new System.Collections.Hashtable();
		}

		/// <summary>
		///  Constructor.
		/// </summary>
		private SnappingPoints(StructuredDeserializationArchive archive) {
			snappingPoints = new System.Collections.Hashtable();
		}
		
	
		#region ICloneable implementation.
		/// <summary>
		/// Creates a new SnappingPoints instance that is exactly like this
		/// instance.
		/// </summary>
		/// <returns>
		/// An Object implementing SnappingPoints that can be cast to a
		/// SnappingPoints that is exactly like this instance.
		/// </returns>
		public object Clone()
		{
			// Only the override table is copied. Event subscribers and the Deserializing flag are
			// not carried over, and the keys and values are boxed enums.
			SnappingPoints clone = new SnappingPoints();
			
			foreach (System.Collections.DictionaryEntry entry in this.snappingPoints)
			{
				clone.snappingPoints.Add(entry.Key, entry.Value);
			}
			return clone;
		}
		#endregion

		#region IInlineSerialization implementation.
		
		/// <summary>
		///  Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive to use.</param>
		public void Deserialize(StructuredDeserializationArchive archive) {
			// Deserialization version.
			archive.ReadVersion(1, 0, 0, 0);
			
			// Deserialize the snapping points.
			int numPoints=archive.ReadInt32();
			// Existing overrides are dropped first. Clear and Add on the raw table raise no
			// collection events, and a duplicate key in the archive makes Hashtable.Add throw.
			snappingPoints.Clear();
			for(int i=0; i<numPoints; i++) {
				// Each entry is two Int32 values, key then value, following the count, which
				// matches the layout Serialize writes.
				SnappingPointType key=(SnappingPointType)archive.ReadInt32();
				SnappingOptions val=(SnappingOptions)archive.ReadInt32();
				snappingPoints.Add(key, val);
			}
		}

		/// <summary>
		///  Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The serialization archive.</param>
		public void Serialize(StructuredSerializationArchive archive) {
			// Write the version.
			archive.WriteVersion(1, 0, 0, 0);
			
			// Store the snapping points.
			archive.Write(snappingPoints.Count);
			// Only overrides are written and defaults are never stored, so an archive read later
			// picks up whatever DefaultSnappingPoints holds at that time.
			foreach(System.Collections.DictionaryEntry de in snappingPoints) {
				archive.Write((int)de.Key);
				archive.Write((int)de.Value);
			}
		}
		#endregion

		#region IDictionary implementation.

		/// <summary>
		///  Part of IDictionary implementation.
		/// </summary>
		void System.Collections.ICollection.CopyTo(Array array, int index)
		{
			snappingPoints.CopyTo(array, index);
		}

		/// <summary>
		/// Behaves like the indexer. An existing key is overwritten rather than rejected, and a
		/// value equal to the effective one is ignored.
		/// </summary>
		void System.Collections.IDictionary.Add(object key, object value)
		{
			this[(SnappingPointType)key] = (SnappingOptions)value;
		}

		void System.Collections.IDictionary.Clear()
		{
			// An empty override table raises nothing. Refresh with a null element reports that the
			// whole collection changed.
			if (snappingPoints.Count > 0)
			{
				RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
				snappingPoints.Clear();
				RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
			}
		}
		
		bool System.Collections.IDictionary.Contains(object key)
		{
			return snappingPoints.Contains(key);
		}

		System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
		{
			return snappingPoints.GetEnumerator();
		}

		void System.Collections.IDictionary.Remove(object key)
		{
			// Events fire only when an override existed, and the entry they carry holds the
			// override being removed.
			if (snappingPoints.ContainsKey(key))
			{
				SnappingPointType snappingPointType = (SnappingPointType) key;
				SnappingOptions snappingOptions = this[snappingPointType];
				System.Collections.DictionaryEntry entry = new System.Collections.DictionaryEntry(
					snappingPointType, snappingOptions);
				RaiseCollectionChangingEvent(CollectionChangeAction.Remove, entry);
				snappingPoints.Remove(key);
				RaiseCollectionChangedEvent(CollectionChangeAction.Remove, entry);
			}
			snappingPoints.Remove(key);
		}

		/// <summary>
		///  Part of IDictionary implementation.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)this.snappingPoints).GetEnumerator();
		}
		#endregion

		#region Private Methods.
		private void RaiseCollectionChangedEvent(CollectionChangeAction action, object entry) {
			// Collection events are muted while Deserializing is true.
			if (!Deserializing && CollectionChanged!=null) {
				CollectionChangeEventArgs e=new CollectionChangeEventArgs(action, entry);
				CollectionChanged(this, e);
			}
		}
		
		private void RaiseCollectionChangingEvent(CollectionChangeAction action, object entry) {
			if (!Deserializing && CollectionChanging!=null) {
				CollectionChangeEventArgs e=new CollectionChangeEventArgs(action, entry);
				CollectionChanging(this, e);
			}
		}
		#endregion

		#region Public Properties and Methods.

		/// <summary>
		/// The event that handles any change to the collection.
		/// </summary>
		public event System.ComponentModel.CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// The event that notifies when the collection is changing.
		/// </summary>
		public event System.ComponentModel.CollectionChangeEventHandler CollectionChanging;
		
		/// <summary>
		/// The deserializing flag for the object.
		/// </summary>
		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing {
			get {return deserializing;}
			set {deserializing=value;}
		}
		
		/// <summary>
		/// Indexed Item property.
		/// </summary>
		public SnappingOptions this[SnappingPointType snappingPointType]
		{
			get
			{
				// The override wins if one is stored, otherwise the built-in default is used. A
				// type found in neither table throws, because unboxing null to SnappingOptions
				// fails.
				if (snappingPoints.ContainsKey(snappingPointType))
					return (SnappingOptions) snappingPoints[snappingPointType];
				else
					return (SnappingOptions) DefaultSnappingPoints[snappingPointType];
			}
			set
			{
				// The comparison is against the effective value, including the default. So setting
				// a type to its default while no override exists stores nothing and raises
				// nothing. Setting it while an override exists keeps an override holding the
				// default value, and IsDefault stays false.
				if (this[snappingPointType] != value)
				{
					// Add is raised for a first override and Refresh when an existing one is
					// replaced.
					bool add = !snappingPoints.ContainsKey(snappingPointType);
					System.Collections.DictionaryEntry entry = new System.Collections.DictionaryEntry(
						snappingPointType, value);
					
					RaiseCollectionChangingEvent(add?CollectionChangeAction.Add:CollectionChangeAction.Refresh, entry);
					snappingPoints[snappingPointType] = value;
					RaiseCollectionChangedEvent(add?CollectionChangeAction.Add:CollectionChangeAction.Refresh, entry);
				}
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether this SnappingPoints instance contains
		/// default values.  A SnappingPoints instance that is default can be
		/// converted to an empty string.
		/// </summary>
		public bool IsDefault(SnappingPointType snappingPointType)
		{
			return !snappingPoints.Contains(snappingPointType);
		}

		public void ResetDefault(SnappingPointType snappingPointType)
		{
			if (snappingPoints.Contains(snappingPointType))
			{
				SnappingOptions snappingOptions = this[snappingPointType];
				System.Collections.DictionaryEntry entry = new System.Collections.DictionaryEntry(
					snappingPointType, snappingOptions);
				RaiseCollectionChangingEvent(CollectionChangeAction.Remove, entry);
				snappingPoints.Remove(snappingPointType);
				RaiseCollectionChangedEvent(CollectionChangeAction.Remove, entry);
			}
		}

		/// <summary>
		/// Gets a collection containing the keys in the Hashtable.
		/// </summary>
		System.Collections.ICollection System.Collections.IDictionary.Keys
		{
			// Keys, Values, Count and enumeration cover only the stored overrides, while the
			// indexer also answers for point types that only have defaults.
			get {return snappingPoints.Keys;}
		}

		/// <summary>
		/// Gets a collection containing the values in the Hashtable.
		/// </summary>
		System.Collections.ICollection System.Collections.IDictionary.Values
		{
			get {return snappingPoints.Values;}
		}

		/// <summary>
		/// Indexed Item property.
		/// </summary>
		object System.Collections.IDictionary.this[object key]
		{
			get
			{
				return this[(SnappingPointType)key];
			}
			set
			{
				this[(SnappingPointType)key] = (SnappingOptions)value;
			}
		}

		/// <summary>
		/// Gets the number of key/values pairs contained in the Hashtable.
		/// </summary>
		int System.Collections.ICollection.Count
		{
			get {return snappingPoints.Count;}
		}

		/// <summary>
		/// Implements System.Collections.ICollection.IsSynchronized for
		/// this instance.
		/// </summary>
		bool System.Collections.ICollection.IsSynchronized
		{
			get {return snappingPoints.IsSynchronized;}
		}

		/// <summary>
		/// Implements System.Collections.ICollection.SyncRoot for this instance.
		/// </summary>
		object System.Collections.ICollection.SyncRoot
		{
			get {return snappingPoints.SyncRoot;}
		}

		/// <summary>
		/// Gets a value indicating whether the Hashtable has a fixed size.
		/// </summary>
		bool System.Collections.IDictionary.IsFixedSize
		{
			get {return snappingPoints.IsFixedSize;}
		}

		/// <summary>
		/// Gets a value indicating whether the Hashtable is read-only.
		/// </summary>
		bool System.Collections.IDictionary.IsReadOnly
		{
			get {return snappingPoints.IsReadOnly;}
		}
		#endregion
	}
	#endregion
}
