using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.ToolBox;


namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// EditorValue specific for collection of Element objects.
	/// </summary>
	public class ElementCollectionEditor : ExtendedCollectionEditor
	{
		/// <summary>
		/// Set on every EditValue call and read by CreateInstance, so the add dialog knows which
		/// collection the new element will join.
		/// </summary>
		ContainerElementCollection editedCollection;

		/// <summary>
		/// Fixed set of types offered in the editor's add menu; the order added here is the order
		/// shown in the menu.
		/// </summary>
		private static ArrayList PrimitiveElementTypes;


		static ElementCollectionEditor()
		{
			PrimitiveElementTypes = new ArrayList();
			PrimitiveElementTypes.Add(typeof(ElementArc));
			PrimitiveElementTypes.Add(typeof(ElementCircularArc));
			PrimitiveElementTypes.Add(typeof(ElementArtisticText));
			PrimitiveElementTypes.Add(typeof(ElementBezierCurve));
			PrimitiveElementTypes.Add(typeof(ElementCardinalCurve));
			PrimitiveElementTypes.Add(typeof(ElementClosedCardinalCurve));
			PrimitiveElementTypes.Add(typeof(ElementCurve));
			PrimitiveElementTypes.Add(typeof(ElementEllipse));
			PrimitiveElementTypes.Add(typeof(ElementLine));
			PrimitiveElementTypes.Add(typeof(ElementLines));
			PrimitiveElementTypes.Add(typeof(ElementParagraphText));
			PrimitiveElementTypes.Add(typeof(ElementPie));
			PrimitiveElementTypes.Add(typeof(ElementPolygon));
			PrimitiveElementTypes.Add(typeof(ElementPicture));
			PrimitiveElementTypes.Add(typeof(ElementRectangle));
			PrimitiveElementTypes.Add(typeof(ConnectorLine));
			PrimitiveElementTypes.Add(typeof(ConnectorCardinalCurve));
			PrimitiveElementTypes.Add(typeof(RoutingConnector));
		}

		/// <summary>
		/// Construct an instance of ElementCollectionEditor with the specified type.
		/// </summary>
		/// <param name="type">The specified type.</param>
		public ElementCollectionEditor( Type type ) : base( type )
		{
		}

		/// <summary>
		/// Tests to see whether an instance can be removed from the collection.
		/// </summary>
		/// <param name="value">The object to test for removal.</param>
		/// <returns><code>false</code> if <paramref name="value"/> is an Element object that cannot be removed; otherwise the result of the base class.</returns>
		protected override bool CanRemoveInstance(object value)
		{
			// An element that refuses removal blocks the base editor's remove action; values of
			// other types go straight to the base check.
			if(value is Element)
			{
				Element d  =(Element)value;
				if ( ! d.CanRemove() ) 
				{ 
					return false;
				}
			}
			return base.CanRemoveInstance (value);
		}
		

		/// <summary>
		/// Creates new instances of the data type, given its type.
		/// </summary>
		/// <param name="itemType">The item type to create.</param>
		/// <returns>A new instance of the specified item type. Returns <code>null</code> if the operation fails or if the type is not supported.</returns>
		protected override object CreateInstance(Type itemType)
		{
			// Types outside the primitive list are created by the base editor without a dialog.
			if ( ! PrimitiveElementTypes.Contains( itemType ) )
			{
				return base.CreateInstance (itemType);
			}

			Element newElement = null;
			AddPrimitiveElementDialog dialog = AddPrimitiveElementDialog.CreateDialog(editedCollection, itemType);
			dialog.ShowDialog();
			// A cancelled dialog returns null, which the collection editor treats as no item to
			// add.
			if (dialog.DialogResult == DialogResult.OK)
			{
				newElement = dialog.InstantiatedElement;
			}

			return newElement;
		}
		
		/// <summary>
		/// Retrieves the data types this collection editor can contain.
		/// </summary>
		/// <returns>An array of data types that this collection can contain.</returns>
		protected override Type[] CreateNewItemTypes()
		{
			// Copied into a fresh array so the editor cannot alter the shared static list.
			Type[] menus = new Type[PrimitiveElementTypes.Count];
			PrimitiveElementTypes.CopyTo(menus, 0);
			return menus;
		}
		
		/// <summary>
		/// Edits the value of the specified object using the editor style indicated by <see cref="GetEditStyle(ITypeDescriptorContext)"/>.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
		/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The element collection to edit.</param>
		/// <returns>The new value of the object, else the old value.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider ,object value )
		{
			// Reset first so a value that is not a ContainerElementCollection does not leave the
			// previous collection in place for the dialog.
			editedCollection = null;
			if(value != null && (value is ContainerElementCollection) )
			{
				editedCollection = (ContainerElementCollection) value;
			}

			return base.EditValue (context, provider, value);
		}
	}
}
