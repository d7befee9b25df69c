using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
//
using IxdaLio.Utility;
//
namespace IxdaLio.DrariRix.Design {
//
// Extended collection object editor.
//
public class ExtendedCollectionEditor : CollectionEditor {
//
// Contructor.
public ExtendedCollectionEditor(Type type)
	: base(type) {
}
//
// Gets the display text for a given value.
protected override string GetDisplayText(object value) {
	return base.GetDisplayText(value);
}
//
// Changes editing status.
protected void ChangeCollectionEditingStatus(CollectionEditingStatus status) {
	// The edited collection opts in by declaring a
	// SetCollectionEditingStatus(CollectionEditingStatus) method, public or not. If it has none,
	// the status change is silently skipped. EditedValue must be non-null here, or GetType throws.
	Type editedType = EditedValue.GetType();
	const string methodName = "SetCollectionEditingStatus";
	BindingFlags methodFlags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
	Type[] methodParameters = new Type[1] { typeof(CollectionEditingStatus) };
	MethodInfo method = editedType.GetMethod(methodName,methodFlags, null, methodParameters, null);
	if(method != null) {
		method.Invoke(EditedValue,new object[1] {status});
		}
}
//
// Collects all the buttons in a control collection.
protected void CollectButtons(Control.ControlCollection controls,ref ArrayList buttons) {
	// Depth-first search that also finds buttons nested inside panels. Results are appended to the
	// caller's list in control order.
	foreach(Control control in controls) {
		if(control is Button) {
			buttons.Add(control);
			}
		if(control.Controls.Count > 0) {
			CollectButtons(control.Controls,ref buttons);
			}
		}
}
//
// Paints value.
public override void PaintValue(PaintValueEventArgs e) {
	base.PaintValue (e);
}
//
// Creates the UI for editing the collection value.
protected override CollectionForm CreateCollectionForm() {
	// Kept in a field so CollectionEditorForm can return the same form after it is created.
	collectionForm = base.CreateCollectionForm();
	collectionForm.Font = new System.Drawing.Font("Segoe UI", 8.25F);
	PropertyGrid grid = GetPropertyGrid(collectionForm.Controls);
	grid.HelpVisible = true;
	grid.CommandsVisibleIfAvailable = true;
	itemListBox = GetListBox(collectionForm.Controls);
	//
	ArrayList buttons = new ArrayList();
	CollectButtons(collectionForm.Controls,ref buttons);
	foreach(Button button in buttons) {
		// The OK button is found by its DialogResult rather than its caption. Any other button
		// that closes the dialog leaves clickedOk false, so the edit counts as cancelled.
		if(button.DialogResult == DialogResult.OK) {
			button.Click += new EventHandler(OnOkClicked);
			}
		else if(button.Text.EndsWith("Remove")) {
			button.Click += new EventHandler(OnRemoveClicked);
			}
		else if(button.Text.Length == 0 && !CanChangeItemsOrder) {
			button.Enabled = false;
			// The base form re-enables these buttons as the selection changes. This handler
			// switches them off again each time.
			button.EnabledChanged += new EventHandler(OnUpDownButtonEnabledChanged);			
			}
		}
	//
	return collectionForm;
}
//
// Gets the item type for this collection.
protected override Type CreateCollectionItemType() {
	// An array's item type is its element type. For example, Guide[] edits Guide items.
	if(CollectionType.IsArray) {
		return CollectionType.GetElementType();
		}
	else {
		return base.CreateCollectionItemType ();
		}
}
//
// Destroy an instance of an item created by a call to CreateInstance.
protected override void DestroyInstance(object instance) {
	IComponent component = instance as IComponent;
	if (component != null) {
		// Through the designer host the component is also removed from its container. Without a
		// host it is just disposed.
		IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
		if (host != null) {
			host.DestroyComponent(component);
			}
		else {
			component.Dispose();
			}
		}
}
//
// Displays an error message. This method can be overriden to show the
// error message in other ways.
protected virtual void DisplayError(Exception e) {
	IUIService uiService = (IUIService)GetService(typeof(IUIService));
	if(uiService != null) {
		uiService.ShowError(e);
		}
	else {
		string message = e.Message;
		// Falls back to the full exception text when the message is null or empty.
		if (message == null || message.Length == 0) {
			message = e.ToString();
			}
		// In a non-interactive session without IUIService, the error is not shown anywhere.
		if(Environment.UserInteractive) {
			MessageBox.Show(message, null, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
}
//
// Edits the value.
public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object value) {
	if(value != null) {
		// The start status is sent only for non-null values. On a null value, EditedValue and
		// clickedOk keep whatever the previous edit left.
		value = OnBeforeStartEditing(context,value);
		}
	//
	PropertyEditorUtility.RaiseStartPropertyEditEvent();
	value = base.EditValue(context,provider,value);
	PropertyEditorUtility.RaiseEndPropertyEditEvent();
	//
	if(value != null) {
		// clickedOk is true only if OK was clicked during this dialog, so every other way of
		// closing means discard.
		value = OnAfterFinishEditing(context,value,!clickedOk);
		}
	return value;
}
//
// Gets the collection items.
protected override object[] GetItems(object editValue) {
	if(editValue != null) {
		// A collection may supply its own parameterless GetItems returning object[]. This takes
		// precedence over array copying and the base behaviour.
		MethodInfo method = editValue.GetType().GetMethod("GetItems",
										BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
										null,new Type[0],null);
		if(method != null) {
			return (object[])method.Invoke(editValue,null);
			}
		else if(editValue is Array) {
			Array arrayObject = (Array)editValue;
			object[] objects = new object[arrayObject.Length];
			// Copies into an object[] so the dialog never edits the original array in place.
			Array.Copy(arrayObject,objects,objects.Length);
			return objects;
			}
		}
	return base.GetItems(editValue);
}
//
// Finds an instance of a list box control in the form (recursive).
protected ListBox GetListBox(Control.ControlCollection controls) {
	//
	foreach(Control control in controls) {
		if(control is ListBox) {
			return (ListBox)control;
			}
		if(control.Controls.Count > 0) {
			ListBox list = GetListBox(control.Controls);
			if(list != null) {
				return list;
				}
			}
		}
	return null;
}
//
// Converts a value to a collection that can be enumerated.
protected override IList GetObjectsFromInstance(object instance) {
	if(instance == null) {
		// A null instance yields an empty list instead of going to the base.
		return (IList)new ArrayList();
		}
	else {
		return base.GetObjectsFromInstance(instance);
		}
}
//
// Find an instance of a PropertyGrid control in the form (recursive).
protected PropertyGrid GetPropertyGrid(Control.ControlCollection controls) {
	//
	foreach(Control control in controls) {
		if(control is PropertyGrid) {
			return (PropertyGrid)control;
			}
		if(control.Controls.Count > 0) {
			PropertyGrid grid = GetPropertyGrid(control.Controls);
			if(grid != null) {
				return grid;
				}
			}
		}
	return null;
}
//
// Occurs when collection editing finishes, after the New value returns.
//  context	: Context interface.
//  value	: Newly edited value.
//  discardChanges	: Canceled editing flag.
protected virtual object OnAfterFinishEditing(ITypeDescriptorContext context,object value,bool discardChanges) {
	if(discardChanges) {
		ChangeCollectionEditingStatus(CollectionEditingStatus.EditingFinishedCancel);
		return value;
		}
	else {
		ChangeCollectionEditingStatus(CollectionEditingStatus.EditingFinishedOk);
		return value;
		}
}
//
// Occurs when collection editing begins.
protected virtual object OnBeforeStartEditing(ITypeDescriptorContext context,object value) {
	EditedValue = value;
	ChangeCollectionEditingStatus(CollectionEditingStatus.EditingStarted);
	// Reset for every edit, so an OK from an earlier dialog does not carry over.
	clickedOk = false;
	return value;
}
//
// Occurs when the Ok button is pressed.
protected virtual void OnOkClicked(object sender,EventArgs e) {
	clickedOk = true;
}
//
// Occurs when remove button is pressed.
protected virtual void OnRemoveClicked(object sender,EventArgs e) {
}
//
// Occurs when up/down buttons enabled state changed.
protected virtual void OnUpDownButtonEnabledChanged(object sender,EventArgs e) {
	if(!CanChangeItemsOrder) {
		Control control = (sender as Control);
		control.Enabled = false;
		}
}
//
// Sets the value of the collection items.
protected override object SetItems(object editValue, object[] value) {
	if(editValue != null) {
		MethodInfo method = editValue.GetType().GetMethod("SetItems",
										BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
										null,new Type[1]{value.GetType()},null);
		if(method != null) {
			method.Invoke(editValue,new object[1] {value});
			return editValue;
			}
		else if(editValue is Array) {
			// Arrays cannot be resized, so a new array of CollectionItemType replaces the old one.
			// Array.Copy throws if an item does not fit that type.
			Array arrayObject = Array.CreateInstance(CollectionItemType,value.Length);
			Array.Copy(value,arrayObject,value.Length);
			return arrayObject;
			}
		}
	return base.SetItems(editValue,value);
}
//
// Indicates whether move up and move down buttons are enabled.
protected virtual bool CanChangeItemsOrder {
	get {
		return true;
		}
}
//
// Gets clicked ok state value.
protected bool ClickedOk {
	get {
		return clickedOk;
		}
}
//
// Gets collection editor form.
protected CollectionForm CollectionEditorForm {
	get {
		return collectionForm;
		}
}
//
// Gets or sets edited value.
protected virtual object EditedValue {
	get {
		return editedValue;
		}
	set {
		editedValue = value;
		}
}
//
// Gets a reference to item list box.
protected ListBox ItemListBox {
	get {
		return itemListBox;
		}
}
//
// Data section.
//
// Clciked Ok flag.
private bool clickedOk = false;
//
// The collection editor form.
private CollectionForm collectionForm = null;
//
// Edited value.
private object editedValue = null;
//
// List box with the collection items.
private ListBox itemListBox = null;
//
}
}
