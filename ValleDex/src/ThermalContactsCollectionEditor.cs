using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;

namespace ValleDex
{
  public class ThermalContactsCollectionEditor: ExtendedCollectionEditor
	{

		public ThermalContactsCollectionEditor(Type type) : base(type) {}

    /// <summary>
    /// Holds the collection passed to the most recent EditValue call, or null when that value was
    /// not a ThermalContactsCollection.
    /// </summary>
    ThermalContactsCollection editedCollection;

    /// <summary>
    /// Returns null for a UnitDesigner item type when no collection is being edited. Otherwise it
    /// creates a new UnitDesigner, and every other type goes to the base editor.
    /// </summary>
    protected override object CreateInstance(Type itemType)
    {
      if (itemType == typeof(UnitDesigner))
      {
        if (editedCollection == null)
          return null;
        else
          return new UnitDesigner();
      }

      return base.CreateInstance (itemType);
    }
     
    /// <summary>
    /// The field is reset and then set before the base editor runs, so a CreateInstance call made
    /// during this edit sees the current collection.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      editedCollection = null;

      if (value != null)
      {
        if (value as ThermalContactsCollection != null)
        {
          editedCollection	= (ThermalContactsCollection)value;
        }
      }

      return base.EditValue (context, provider, value);
    }

	}
}
