namespace IxdaLio.DrariRix {
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
//
using IxdaLio.Utility;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;
using IxdaLio.ToolBox.Design;
using IxdaLio.Serialization;
//
// Page guide. It is a dotted line that appears on page and can be used
// to align objects to a page.
[PropertyGridFriendlyTypeNameAttribute("Guide")]
[TypeConverter(typeof(StaticNameObjectConverter))]
//
public class Guide : ICloneable, IInlineSerialization {
//
// Constructor.
public Guide() {
	// Color.Empty stands for "no color chosen". ResetColor returns to it.
	location = MeasurementUnit.Empty;
	color = Color.Empty;
	alwaysVisible = true;
}
//
// Constructor.
public Guide(IMeasurementUnit location) {
	// Stores its own MeasurementUnit built from the value and unit type rather than keeping the
	// passed object.
	this.location = new MeasurementUnit(location.Value,location.UnitType);
	this.color = Color.Empty;
	this.alwaysVisible = true;
}
//
// Deserialization constructor.
[Description("Constructor.")]
protected Guide(StructuredDeserializationArchive archive) {
}
//
// Constructor with visibility specification.
public Guide(IMeasurementUnit location,bool alwaysVisible) {
	this.location = new MeasurementUnit(location.Value,location.UnitType);
	this.color = Color.Empty;
	this.alwaysVisible = alwaysVisible;
}
//
// Constructor with a color specification.
public Guide(IMeasurementUnit location,Color color) {
	this.location = new MeasurementUnit(location.Value,location.UnitType);
	this.color = color;
	this.alwaysVisible = true;
}
//
// Constructor with a color and visibility specification.
public Guide(IMeasurementUnit location,Color color,bool alwaysVisible) {
	this.location = new MeasurementUnit(location.Value,location.UnitType);
	this.color = color;
	this.alwaysVisible = alwaysVisible;
}
//
// Clones the guide.
public virtual object Clone() {
	// Cloning goes through the constructor, so location is rebuilt and event subscribers are not
	// copied.
	return new Guide(location,color,alwaysVisible);
}
//
// Deserializes the object using the given archive.
[Description("Deserializes the object using the given archive.")]
public virtual void Deserialize(StructuredDeserializationArchive archive) {
	//
	// Check version.
	archive.ReadVersion(1,0,0,0);
	//
	location = DomSerializationHelper.ReadMeasurementUnit(archive);
	// The read order must match Serialize: version, location, color, visibility.
	color = archive.ReadColor();
	alwaysVisible = archive.ReadBoolean();
}
//
// Occurs after any of the properties has been changed.
// Fires the PropertyChanged event.
//  propertyName	: Property name.
private void RaisePropertyChangedEvent(string propertyName) {
	// Notifications are suppressed while Deserializing is true. Deserialize does not set this flag
	// itself, so the caller must.
	if(!Deserializing && PropertyChanged != null) {
		PropertyChangedEventArgs changedEvent = new PropertyChangedEventArgs(propertyName);
		PropertyChanged(this, changedEvent);
		}
}
//
// Occurs before any one of the properties is about to be changed.
// Fires the PropertyChanging event.
//  propertyName	: Property name.
private void RaisePropertyChangingEvent(string propertyName) {
	if(!Deserializing && PropertyChanging != null) {
		// The Changing event reuses PropertyChangedEventArgs, as its handler type requires.
		PropertyChangedEventArgs changedEvent = new PropertyChangedEventArgs(propertyName);
		PropertyChanging(this, changedEvent);
		}
}
//
// Resets color.
public virtual void ResetColor() {
	// Goes through the property so the change events fire.
	this.Color = Color.Empty;
}
//
// Serializes the object using the given archive.
[Description("Serializes the object using the given archive.")]
public virtual void Serialize(StructuredSerializationArchive archive) {
	//
	// Write version.
	archive.WriteVersion(1,0,0,0);
	//
	DomSerializationHelper.WriteMeasurementUnit(archive,location);
	archive.Write(color);
	archive.Write(alwaysVisible);
}
//
// Gets or sets the guide visibility flag.
[Recordable(true)]
[Description("Guide visibility flag. Set it to 'True' to ensure that guide is visible at all times when page is rendered; set it to 'false' to render it only during interactive move operations.")]
public bool AlwaysVisible {
	get {
		return alwaysVisible;
		}
	set {
		// Events fire only when the value actually changes. Setting the same value raises nothing.
		if(alwaysVisible != value) {
			RaisePropertyChangingEvent("AlwaysVisible");
			alwaysVisible = value;
			RaisePropertyChangedEvent("AlwaysVisible");
			}
		}
}
//
// Gets or sets the guide color.
[Editor(typeof(ExtendedColorEditor),typeof(UITypeEditor))]
[Recordable(true)]
[Description("Guide outline color.")]
public Color Color {
	get {
		return color;
		}
	set {
		if(color != value) {
			RaisePropertyChangingEvent("Color");
			color = value;
			RaisePropertyChangedEvent("Color");
			}
		}
}
//
// Gets or sets deserializing flag.
[Description("The deserializing flag for the object.")]
[Browsable(false)]
public bool Deserializing {
	get {
		return deserializing;
		}
	set {
		deserializing = value;
		}
}
//
// Gets or sets the guide location.
[Recordable(true)]
[Description("Guide location on a page.")]
public MeasurementUnit Location {
	get {
		return location;
		}
	set {
		if(location != value) {
			RaisePropertyChangingEvent("Location");
			location = value;
			RaisePropertyChangedEvent("Location");
			}
		}
}
//
// Occurs after any of the properties has been changed.
[Description("The PropertyChanged event, raised after any object property value has been changed.")]
public event PropertyChangedEventHandler PropertyChanged = null;
//
// Occurs when any of the object's properties is about to be changed.
[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
public event PropertyChangedEventHandler PropertyChanging = null;
//
// Data section.
//
// Guide location.
private MeasurementUnit location;
//
// Color used to draw the guide.
private Color color;
//
// When false guide is only rendered during interactive move operation.
private bool alwaysVisible;
//
// Used for deserialization.
[Description("The deserializing flag for deserialization.")]
private bool deserializing = false;
//
}
}
