/*
 * Keeps an ordered list of Template objects on top of ExtendedCollectionBase. It refuses
 * non-Template items in OnValidate and refuses a template already present in OnInsert. Typed Add,
 * Contains, IndexOf, CopyTo and Remove go through base.List, so those checks apply to them. Clone
 * fills InnerList directly and hooks each item itself.
 */
namespace IxdaLio.DrariRix.Library
{
    using IxdaLio.DrariRix.Design;
    using IxdaLio.Serialization;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing.Design;

    [Description("Simple Template Collection class."), Editor(typeof(ExtendedCollectionEditor), typeof(UITypeEditor))]
    public sealed class SimpleTemplateCollection : ExtendedCollectionBase, IList, ICollection, IEnumerable, ICloneable
    {
        public SimpleTemplateCollection() : base(false)
        {
        }

        [Description("Constructor.")]
        private SimpleTemplateCollection(StructuredDeserializationArchive archive) : base(archive)
        {
            base.RaiseRefreshOnItemPropertyChanged = false;
        }

        public void Add(Template template)
        {
            base.List.Add(template);
        }

        /// <summary>
        /// Makes a shallow copy: the new collection holds the same Template objects. Items go
        /// straight into InnerList, skipping OnValidate and OnInsert, and HookItem is then called
        /// for each one.
        /// </summary>
        public object Clone()
        {
            SimpleTemplateCollection templates = new SimpleTemplateCollection();
            foreach (Template template in base.List)
            {
                templates.InnerList.Add(template);
            }
            foreach (object item in templates.InnerList)
            {
                templates.HookItem(item);
            }
            return templates;
        }

        public bool Contains(Template template)
        {
            return base.List.Contains(template);
        }

        public void CopyTo(Template[] array, int index)
        {
            base.List.CopyTo(array, index);
        }

        public int IndexOf(Template template)
        {
            return base.List.IndexOf(template);
        }

        /// <summary>
        /// Rejects a template that InnerList.Contains already finds (an Equals comparison) with a
        /// plain Exception, before the base insert runs.
        /// </summary>
        protected override void OnInsert(int index, object item)
        {
            if (item is Template)
            {
                Template template = item as Template;
                if (base.InnerList.Contains(template))
                {
                    throw new Exception("Specified template is already in this collection. Duplicates are not allowed");
                }
            }
            base.OnInsert(index, item);
        }

        /// <summary>
        /// Refuses anything that is not a Template, including null.
        /// </summary>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            if (!(value is Template))
            {
                throw new Exception("This collection only handles items of Template type");
            }
        }

        /// <summary>
        /// Removing a template that is not in the collection is silently ignored.
        /// </summary>
        public void Remove(Template template)
        {
            if (this.Contains(template))
            {
                base.List.Remove(template);
            }
        }

        public Template this[int index]
        {
            get
            {
                return (base.List[index] as Template);
            }
        }
    }
}
