/*
 * Supplies the collection editor for UnitDesignerCollection values. EditValue records which
 * collection is being edited, and CreateInstance uses that record to decide whether a new
 * DorvoTec.UnitDesigner may be made.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace ValleDex
{
    public class UnitDesignerCollectionEditor : IxdaLio.DrariRix.Design.ExtendedCollectionEditor
    {
        private UnitDesignerCollection editedCollection = null;

        public UnitDesignerCollectionEditor(Type type) : base(type)
        {
        }

        /// <summary>
        /// A UnitDesigner is produced only while editedCollection is set; otherwise null is
        /// returned. Every other item type goes to the base editor.
        /// </summary>
        protected override object CreateInstance(Type itemType)
        {
            if (itemType == typeof(DorvoTec.UnitDesigner))
            {
                if (editedCollection != null)
                {
                    return new DorvoTec.UnitDesigner();
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return base.CreateInstance(itemType);
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Cleared first, so that a collection from an earlier edit cannot enable creation for
            // a value of another type.
            editedCollection = null;
            if ((value != null) && (value is UnitDesignerCollection))
            {
                editedCollection = (UnitDesignerCollection)value;
            }
            return base.EditValue(context, provider, value);
        }
    }
}
