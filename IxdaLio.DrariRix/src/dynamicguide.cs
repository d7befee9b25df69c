using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
//
using IxdaLio.Utility;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;
using IxdaLio.ToolBox.Design;
using IxdaLio.Serialization;
//
namespace IxdaLio.DrariRix {
//
// Dynamic guide - its position is can be dynamically calculated based on an object
// edge position and its size.
[PropertyGridFriendlyTypeNameAttribute("DynamicGuide")]
[TypeConverter(typeof(StaticNameObjectConverter))]
//
public sealed class DynamicGuide : Guide,ICloneable,IInlineSerialization {
//
// Constructor.
public DynamicGuide()
	: base() {
	//
	// Create hash table.
	elements = new Hashtable();
}
//
// Deserialization constructor.
[Description("Deserialization constructor.")]
private DynamicGuide(StructuredDeserializationArchive archive)
	: base (archive) {
	//
	// Create hash table.
	elements = new Hashtable();
}
//
// Constructor.
public DynamicGuide(Element element,IMeasurementUnit location)
	: base (location,DynamicGuideColor,false) {
	//
	// Assert element
	if(element == null) {
		// The base constructor has already run when this throws.
		throw new ArgumentNullException("element");
		}
	//
	// Create hash table.
	elements = new Hashtable();
 	//
	// Add element
	elements[element] = element;
}
//
// Constructor.
public DynamicGuide(Element element,IMeasurementUnit location,Color color)
	: base (location,color,false) {
	//
	// Assert element
	if(element == null) {
		throw new ArgumentNullException("element");
		}
	//
	// Create hash table.
	elements = new Hashtable();
 	//
	// Add element
	elements[element] = element;
}
//
// Dynamic guide color.
public static Color DynamicGuideColor = Color.FromArgb(128,Color.Gray);
/// <summary>
/// Adds element to the list of elements.
/// </summary>
public void AddElement(Element element) {
	if(element == null) {
		throw new ArgumentNullException("element");
		}
	// The Hashtable is used as a set keyed by the element itself. Adding the same element twice
	// keeps one entry.
	elements[element] = element;
}
//
// Clones the object.
public override object Clone() {
	// Built with the parameterless constructor and then filled through properties. The clone has
	// no subscribers yet, so no events reach anyone. Element references are shared, not copied.
	DynamicGuide clone = new DynamicGuide();
	clone.Location = this.Location;
	clone.Color = this.Color;
	clone.AlwaysVisible = this.AlwaysVisible;
	foreach (DictionaryEntry entry in elements) {
		clone.elements.Add(entry.Key,entry.Value);
		}
	return clone;
}
//
// Indicates whether guide is defined for an element.
public bool DefinedForElement(Element element) {
	if(element == null) {
		throw new ArgumentNullException("element");
		}
	return elements.Contains(element);
}
//
// Deserializes the object using the given archive.
[Description("Deserializes the object using the given archive.")]
public override void Deserialize(StructuredDeserializationArchive archive) {
	//
	// Read base state.
	base.Deserialize(archive);
	//
	// Check version.
	archive.ReadVersion(1,0,0,0);
	//
	// Clear current elements
	elements.Clear();
	// Base state is read first, then this class's own version, mirroring Serialize. Changing
	// either order breaks existing data.
	int count = archive.ReadInt32();
	for(int i = 0; i < count; ++i) {
		object item = archive.ReadObject();
		// Items are stored as read, keyed by themselves, so duplicates collapse.
		elements[item] = item;
		}
}
//
// Gets element count.
public int GetElementCount() {
	return elements.Count;
}
//
// Removes element from the collection. Returns true if at least one element remains attached to the guide and
// false otherwise.
public bool RemoveElement(Element element) {
	if(element == null) {
		throw new ArgumentNullException("element");
		}
	// Removing an element that is not attached does nothing.
	elements.Remove(element);
	// Returns false once the last element is gone, including when it was already empty.
	return (elements.Count > 0);
}
//
// Resets color to the default.
public override void ResetColor() {
	// The dynamic default is half-transparent gray, unlike the base guide's Color.Empty.
	this.Color = DynamicGuideColor;
}
//
// Serializes the object using the given archive.
[Description("Serializes the object using the given archive.")]
public override void Serialize(StructuredSerializationArchive archive) {
	//
	// Write base state.
	base.Serialize(archive);
	//
	// Write version.
	archive.WriteVersion(1,0,0,0);
	//
	// Write elements.
	int count = elements.Count;
	archive.Write(count);
	// Hashtable order is unspecified, so the write order can vary. Reading rebuilds a set, so
	// order does not matter.
	foreach(object item in elements.Keys) {
		archive.WriteObject(item);
		}
}
//
// List of elements.
private Hashtable elements;
//
}
}
