using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Collections;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Read only version of the <see cref="IxdaLio.DrariRix.Design.Point2DCollectionEditor"/>.
	/// </summary>
	public class ReadOnlyPoint2DCollectionEditor : Point2DCollectionEditor
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type">Collection type.</param>
		public ReadOnlyPoint2DCollectionEditor(Type type): base(type) {}

		/// <summary>
		/// Overridden to always return false since you can never remove any instance from the collection.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			// Together with CreateInstance returning null and the disabled buttons, this keeps the
			// number of points fixed while still letting them be edited.
			return false;
		}

		/// <summary>
		/// Overridden to make sure the Add and Remove buttons are disabled.
		/// </summary>
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			ArrayList buttons = new ArrayList();
			// Buttons are found by text ending in "Add" or "Remove", so this relies on the labels
			// of the base collection form.
			CollectButtons(form.Controls, ref buttons);
			foreach (Button button in buttons)
			{
				if (button.Text.EndsWith("Add") || button.Text.EndsWith("Remove") )
				{
					button.Enabled = false;
					// The handler forces each button back to disabled whenever the base form
					// enables it again.
					button.EnabledChanged += new EventHandler(OnAddRemoveButtonEnabledChanged);
				}
			}
			return form;
		}

		/// <summary>
		/// Overridden to always return null since new instance of this type cannot be created.
		/// </summary>
		protected override object CreateInstance(Type itemType)
		{
			return null;
		}

		// Is frequently called when buttons' enabled or visible state is being queried,
		// simply reset the enabled state to false immediately
		private void OnAddRemoveButtonEnabledChanged(object sender, EventArgs e)
		{
			if (sender is Button)
			{
				Button item = (Button)sender;
				if (item.Text.EndsWith("Add") || item.Text.EndsWith("Remove"))
				{
					if (item.Enabled == true)
						item.Enabled = false;
				}
			}
		}
	}
}
