/*
 * Maps names to CustomElementType objects and keeps each stored type's Owner in step with
 * membership. The DictionaryBase hooks set Owner to the assembly given to the constructor on
 * insert or replace. They reset it to null on remove, replace or clear. After each completed
 * change, the Complete hooks call RaiseDirtyNotificationEvent on that assembly's own Owner when it
 * is not null. Values that are not CustomElementType, which can arrive through the IDictionary
 * interface, are stored without any Owner handling.
 */
namespace IxdaLio.DrariRix.Library
{
    using System;
    using System.Collections;
    using System.ComponentModel;

    [Description("Custom Element Type Dictionary class")]
    public sealed class CustomElementTypeDictionary : DictionaryBase
    {
        /// <summary>
        /// The assembly assigned as Owner to every inserted type. The Complete hooks read its
        /// Owner, so a null owner makes them throw.
        /// </summary>
        [Description("The element type assembly that owns this dictionary.")]
        private ElementTypeAssembly owner;

        [Description("Constructor")]
        public CustomElementTypeDictionary(ElementTypeAssembly owner)
        {
            this.owner = owner;
        }

        [Description("Add a element type")]
        public void Add(string name, CustomElementType elementType)
        {
            base.Dictionary.Add(name, elementType);
        }

        [Description("Check for a element type")]
        public bool Contains(string name)
        {
            return base.Dictionary.Contains(name);
        }

        [Description("Handle the clear event")]
        protected override void OnClear()
        {
            foreach (DictionaryEntry entry in base.Dictionary)
            {
                CustomElementType type = entry.Value as CustomElementType;
                if (type != null)
                {
                    type.Owner = null;
                }
            }
            base.OnClear();
        }

        [Description("Handle the clear complete event")]
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            if (this.owner.Owner != null)
            {
                this.owner.Owner.RaiseDirtyNotificationEvent();
            }
        }

        [Description("Handle the insert event")]
        protected override void OnInsert(object key, object item)
        {
            base.OnInsert(key, item);
            CustomElementType type = item as CustomElementType;
            if (type != null)
            {
                type.Owner = this.owner;
            }
        }

        [Description("Handle the insert complete event")]
        protected override void OnInsertComplete(object key, object item)
        {
            base.OnInsertComplete(key, item);
            if (this.owner.Owner != null)
            {
                this.owner.Owner.RaiseDirtyNotificationEvent();
            }
        }

        [Description("Handle the remove event")]
        protected override void OnRemove(object key, object item)
        {
            CustomElementType type = item as CustomElementType;
            if (type != null)
            {
                type.Owner = null;
            }
            base.OnRemove(key, item);
        }

        [Description("Handle the remove complete event")]
        protected override void OnRemoveComplete(object key, object item)
        {
            base.OnRemoveComplete(key, item);
            if (this.owner.Owner != null)
            {
                this.owner.Owner.RaiseDirtyNotificationEvent();
            }
        }

        [Description("Handle the set event")]
        protected override void OnSet(object key, object oldItem, object newItem)
        {
            CustomElementType type = oldItem as CustomElementType;
            if (type != null)
            {
                type.Owner = null;
            }
            base.OnSet(key, oldItem, newItem);
            type = newItem as CustomElementType;
            if (type != null)
            {
                type.Owner = this.owner;
            }
        }

        [Description("Handle the set complete event")]
        protected override void OnSetComplete(object key, object oldItem, object newItem)
        {
            base.OnSetComplete(key, oldItem, newItem);
            if (this.owner.Owner != null)
            {
                this.owner.Owner.RaiseDirtyNotificationEvent();
            }
        }

        [Description("Remove a element type")]
        public void Remove(string name)
        {
            base.Dictionary.Remove(name);
        }

        [Description("The CustomElementType at a specified name")]
        public CustomElementType this[string name]
        {
            get
            {
                return (base.Dictionary[name] as CustomElementType);
            }
            set
            {
                base.Dictionary[name] = value;
            }
        }
    }
}
