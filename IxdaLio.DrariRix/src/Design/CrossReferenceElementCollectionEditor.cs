using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Represents a custom collection editor that allows user to choose from existing elements to create a cross-reference object
	/// collection.
	/// </summary>
	/// <remarks>
	/// Editor is tightly coupled with the IxdaLio object model, because it relies on it - you can choose from a collection
	/// of elements. However, it is not a specific type of element, so you can cross reference the element objects only of certain
	/// base type specified along with element container.
	/// </remarks>
	public abstract class CrossReferenceElementCollectionEditor
		: CrossReferenceCollectionEditor
	{
		/// <summary>
		/// Creates a new instance of the <see cref="CrossReferenceElementCollectionEditor"/> class using the
		/// specified collection type.
		/// </summary>
		/// <param name="type">A <see cref="System.Type" /> indicating the type of collection you intend to create.</param>
		protected CrossReferenceElementCollectionEditor(Type type)
			: base(type)
		{
			// One list is kept for the editor's lifetime; PopulateSourceCollection clears and
			// refills it.
			sourceCollection = new ArrayList();
		}


		/// <summary>
		/// Adds all elements contained in the specified container to the source collection, optionally making
		/// it recursive for containers contained in the specified container.
		/// </summary>
		/// <param name="container"></param>
		/// <param name="recursive"></param>
		private void AddContainerContentsToSourceCollection(IElementContainer container, bool recursive)
		{
			// Populate the source collection with WYSIWYG elements, that in turn may contain
			// collection of elements and do recursive population if needed.
			foreach (Element element in container.Elements)
			{
				// Containers are added themselves before their children are walked, so parents
				// come before their contents. Duplicates are not checked, so an element reached
				// twice appears twice.
				sourceCollection.Add(element);
				if (recursive && element is IElementContainer)
				{
					AddContainerContentsToSourceCollection(element as IElementContainer, recursive);
				}
			}
		}

		/// <summary>
		/// Populates the source collection with elements contained in the specified container. Derived classes may
		/// override this function to populate source collection with any type of elements in any way the are required.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="container">The container which contents are to put in the source collection.</param>
		/// <param name="recursive"><b>True</b> if all elements must be populated recursively (i.e. groups, tables, etc.),
		/// otherwise <b>False</b> - only first level elements are populated.</param>
		protected virtual void PopulateSourceCollection(ITypeDescriptorContext context, IServiceProvider provider,
			IElementContainer container, bool recursive)
		{
			// Cleared first so repeated calls don't accumulate. A null container leaves the source
			// empty; with an empty list as well, 0 equals 0 and CreateInstance reports nothing
			// left to add.
			sourceCollection.Clear();
			if (container != null)
			{
				AddContainerContentsToSourceCollection(container, recursive);
			}
		}

		/// <summary>
		/// Gets the inner source collection.
		/// </summary>
		protected ArrayList InnerList
		{
			get
			{
				return sourceCollection;
			}
		}

		/// <summary>
		/// Gets the source collection.
		/// </summary>
		protected override ICollection SourceCollection
		{
			get
			{
				// The same ArrayList as InnerList, so changes made through InnerList are what
				// CreateInstance compares against.
				return InnerList;
			}
		}

		/// <summary>
		/// Inner collection that provide source collection for the editor.
		/// </summary>
		private ArrayList sourceCollection;
	}
}
