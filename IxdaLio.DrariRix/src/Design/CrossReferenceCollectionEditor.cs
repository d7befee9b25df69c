using System;
using System.ComponentModel;
using System.Collections;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Represents the custom collection editor that lets user to choose from existing object(s) and store references
	/// to them in it's edited collection. This is the base class that provides basic editing functionality and
	/// requires further inheritance that will specify a source collection on which editor relies.
	/// </summary>
	public abstract class CrossReferenceCollectionEditor : ExtendedCollectionEditor
	{

		/// <summary>
		/// Creates a new instance of the <see cref="CrossReferenceCollectionEditor"/> class using the specified collection type.
		/// </summary>
		/// <param name="type">A <see cref="System.Type" /> indicating the type of collection you intend to create.</param>
		protected CrossReferenceCollectionEditor(Type type) : base(type)
		{
		}


		/// <summary>
		/// Edited collection should not create new instances, but should rather add existing ones from source
		/// collection. Thus we take care about creating new instances when itemType equals source collection contained
		/// object's type. In other cases we just used inherited (base) method.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{

			// CollectionItemType comes from the base collection editor; only that type is taken
			// from the source collection instead of being constructed.
			if (itemType != this.CollectionItemType)
			{
				// Types other than the collection item type are instantiated by the base class as usual.
				return base.CreateInstance(itemType);
			}
			else
			{
				// Here we take src collection instance directly to specify items that can be added to edited collection.
				if (SourceCollection == null)
				{
					// Derived classes must supply a non-null SourceCollection before the user adds
					// items, or adding throws.
					throw new Exception("Source collection for objects that can be added to the edited cross-reference collection is not defined!");
				}

				// Generate an array list for the AddCrossReferenceDialog constructor, that will specify allowed cross
				// reference values. Basically this instantiation hack goes around the problem with dialog invosation
				// b/c we need to provide it not only with source collection, but with current edited collection state
				// as well. Since this state is not updated when user performs
				// opperations, we must keep it up to date on our own.
				ArrayList alowedItems = new ArrayList();
				PropertyInfo pi;
				// The items counted here are read from the editor's list box, not from
				// editedCollection.
				foreach (Object item in ItemListBox.Items)
				{
					// A list box entry may wrap the real item in a public or non-public Value
					// property. It is unwrapped so the dialog sees the source items; entries
					// without such a property are used as they are.
					pi = item.GetType().GetProperty("Value",
						BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (pi != null)
					{
						alowedItems.Add(pi.GetValue(item, null));
					}
					else
					{
						alowedItems.Add(item);
					}
				}

				// Prepare and display AddCrossReferenceDialog class to select and instantiate an item from the edited
				// collection.
				if (SourceCollection.Count == alowedItems.Count)
				{
					// Completeness is judged by comparing counts alone. For example, a source of 3
					// with 3 listed entries shows this message.
					MessageBox.Show(
						"There are no more items that can be added.",
						"CycadProcess",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information
					);
				}
				else
				{
					// The dialog receives both the already-listed items and the source, so it can
					// offer only what is not yet referenced.
					AddCrossReferenceDialog dialog = new AddCrossReferenceDialog(alowedItems, this.SourceCollection);
					dialog.ShowDialog();
					// Cancel falls through to the final null.
					if (dialog.DialogResult == DialogResult.OK)
					{
						// Return newly created instance(s) to the base class that in turn will populate item list box
						// and do further job.
						return dialog.SelectedValue;
					}
				}

			}

			// Reached on cancel, when nothing is left to add, or when no dialog is shown.
			return null;
		}


		/// <summary>
		/// Edits the specified value using the editor style indicated by the <see cref="UITypeEditor.GetEditStyle()"/> method.
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="System.IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Store reference to the enclosed controll inarded in object for further usage in this editor routines.
			// This is required b/c when editor is up and we want to create a new instance we need to specify collection
			// that already contains objects to exclude them, and we do it on behalf of reference stored.
			editedCollection = null;
			// A value that is not an ICollection leaves editedCollection null, so
			// CrossReferenceCollection then returns null.
			if (value != null && value is ICollection)
			{
				editedCollection = (ICollection)value;
			}

			// Now call the base method that use the above references and may use it
			return base.EditValue(context, provider, value);
		}


		/// <summary>
		/// Gets the source collection that determines the boundaries of cross-reference ability.
		/// </summary>
		protected abstract ICollection SourceCollection
		{
			// Its Count is compared with the listed entries, so it must hold the full set of items
			// that can be referenced.
			get;
		}


		/// <summary>
		/// Returns the collection enclosed into the edited collection of this editor. This class is intended to specify
		/// cross-reference collection editing, thus stores the reference to sorce collection.
		/// </summary>
		/// <remarks>
		/// In the <see cref="CrossReferenceCollectionEditor"/> this property returns just enclosed resource collection and
		/// need further overriding overriding by the inheritors for the purpose of specifying or returning a new
		/// collection object.
		/// </remarks>
		protected virtual ICollection CrossReferenceCollection
		{
			get
			{
				// Null until EditValue has run with an ICollection value.
				return editedCollection;
			}
		}

		/// <summary>
		/// Reference to the edited collection. This reference is required when user create a new instance of the
		/// contained type, so this does all our hacky tric for src collection and current collection state to operate.
		/// </summary>
		private ICollection editedCollection;

	}
}
