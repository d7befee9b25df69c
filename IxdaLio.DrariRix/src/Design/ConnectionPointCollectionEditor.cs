using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Represents a collection editor wrapper for the editor that edits the collection of 
	/// connection point objects (<see cref="ConnectionPoint" /> and it's inheritors) in the ElementText class.
	/// </summary>
	public class ConnectionPointCollectionEditor : ExtendedCollectionEditor
	{
		/// <summary>
		/// The type is passed unchanged to the base collection editor.
		/// </summary>
		public ConnectionPointCollectionEditor(Type type)
			: base(type)
		{
		}

		/// <summary>
		/// Instantiates the new item that this editor is editing.
		/// </summary>
		/// <remarks>
		/// We just instantiate a proper item and don't care about rest <see cref="CollectionEditor"/> does,
		/// cause we update our interface in <see cref="ExtendedCollectionEditor"/>.
		/// </remarks>
		protected override object CreateInstance(Type itemType)
		{
			// Instantiate only if enclosed item asked
			if (itemType != typeof(ConnectionPoint))
			{
				// Any type other than ConnectionPoint is created by the base editor in the usual
				// way.
				return base.CreateInstance(itemType);
			}

			// Find out index of the pin
			if (editedCollection != null)
			{
				// editedCollection is set only by EditValue, so without a prior EditValue on a
				// ConnectionPointCollection this branch is skipped and null is returned.
				AddConnectionPointDialog dialog = new AddConnectionPointDialog(editedCollection);
				dialog.ShowDialog();
				// Any result other than OK, including closing the dialog, gives null.
				if (dialog.DialogResult == DialogResult.OK)
				{
					return dialog.InstantiatedConnectionPoint;
				}
			}

			// else... nothing is returned!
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
			// A value of any other type leaves editedCollection null, so a new ConnectionPoint
			// then yields null.
			if (value != null && value is ConnectionPointCollection)
			{
				editedCollection = (ConnectionPointCollection)value;
			}

			// Now call the base method that use the above references and may use it
			return base.EditValue(context, provider, value);
		}


		/// <summary>
		/// Reference to the edited collection. This reference is required when user create a new instance of the
		/// contained type, so this does all our hacky tric for src collection and current collection state to operate.
		/// </summary>
		private ConnectionPointCollection editedCollection;

	}
}
