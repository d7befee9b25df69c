using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Image style property; storage, inheritance and dependant tracking come from
	/// BaseStyleReferenceType, and the value is an ImageDescriptor, where null means no image.
	/// </summary>
	public sealed class StyleImage : BaseStyleReferenceType, IBasicTypeStyleProperty
	{		
		/// <summary>
		/// Creates new empty instance of StyleImage property.
		/// </summary>
		public StyleImage() : base()
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name) :
			base(name)
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name, BaseStyleProperty parent) :
			base(name, parent)
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name, ImageDescriptor local) :
			base(name, (object)local)
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name, StyleImage external) :
			base(name, (BaseStyleReferenceType)external)
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name, BaseStyleProperty parent, ImageDescriptor local) :
			base(name, parent, (object)local)
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name, BaseStyleProperty parent, StyleImage external) :
			base(name, parent, (BaseStyleReferenceType)external)
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name, ImageDescriptor local, StyleImage external) :
			base(name, (object)local, (BaseStyleReferenceType)external)
		{
			InitializationCompleted = true;
		}

		public StyleImage(string name, BaseStyleProperty parent, ImageDescriptor local, StyleImage external) :
			base(name, parent, (object)local, (BaseStyleReferenceType)external)
		{
			InitializationCompleted = true;
		}

		/// <summary>
		/// Returns default value of StyleImage property instance.
		/// </summary>
		public static ImageDescriptor DefaultValue
		{
			get { return null; }
		}

		/// <summary>
		/// Clones current instance of StyleImage property.
		/// </summary>
		/// <returns>Cloned instance.</returns>
		public override object Clone()
		{
			StyleImage propCopy = null;

			if (Parent == null) propCopy = new StyleImage(this.Name);
			else propCopy = new StyleImage(this.Name, this.Parent);

			CopyValue(propCopy);

			return propCopy;
		}
			
		/// <summary>
		/// Creates new object with value equal to current effective value of this
		/// StyleImage instance.
		/// </summary>
		public ImageDescriptor CloneCurrentValue()
		{
			ImageDescriptor val = Current;
			// A null image stays null; any other value is returned as a clone, so callers cannot
			// change the stored descriptor.
			if (val == null) return null;

			return (ImageDescriptor)val.Clone();
		}

		/// <summary>
		/// Copyes current instance of style property to specified style property.
		/// </summary>
		/// <param name="copyTo">Destination style property.</param>
		public void CopyValue(StyleImage copyTo)
		{
			// Compares by reference, so two equal but separate descriptors still raise events.
			bool raiseEvent = ((object)this.Current != (object)copyTo.Current);
			if (raiseEvent == true) copyTo.RaiseValueChangingEvent(copyTo);

			if (copyTo.externalValue != this.externalValue)
			{
				if (copyTo.IsLocal == false)
					copyTo.UnhookExternalSourceEvents();

				copyTo.externalValue = this.externalValue;

				if (copyTo.IsLocal == false)
					copyTo.HookExternalSourceEvents();
			}

			// The target gets its own clone of the local descriptor, so later changes to one
			// property's image do not affect the other.
			if (this.localValue != null) copyTo.localValue = (ImageDescriptor)((ImageDescriptor)this.localValue).Clone();
			else copyTo.localValue = null;

			if (copyTo.isLocalValue != this.isLocalValue)
			{
				copyTo.isLocalValue = this.isLocalValue;
				// A target that becomes local leaves its source's dependants, and one that stops
				// being local rejoins them.
				if (copyTo.IsLocal == true) copyTo.UnhookExternalSourceEvents();
				else copyTo.HookExternalSourceEvents();
			}

			if (raiseEvent == true) copyTo.RaiseValueChangedEvent(copyTo);
		}

		/// <summary>
		/// Performs specialized merging operation with specified style property instance,
		/// using this instance of Style property as child class and specified parent
		/// style property as parent.
		/// </summary>
		/// <param name="mergeWith">Instance of StyleImage to merge with
		/// instance of stlye property hosted in a style.</param>
		/// <param name="parent">Parent instance of style property.</param>
		/// <returns>Merged instance of style property.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			return Merge((StyleImage)mergeWith, parent);
		}

		/// <summary>
		/// Performs specialized merging operation with specified style property instance,
		/// using this instance of Style property as child class and specified parent
		/// style property as parent.
		/// </summary>
		/// <param name="mergeWith">Instance of StyleImage to merge with
		/// instance of stlye property hosted in a style.</param>
		/// <param name="parent">Parent instance of style property.</param>
		/// <returns>Merged instance of style property.</returns>
		public StyleImage Merge(StyleImage mergeWith, BaseStyleProperty parent)
		{
			string mName = this.Name == mergeWith.Name ? this.Name : (this.Name.Length == 0 ? mergeWith.Name : this.Name);
			// The external source of this instance wins unless it is null.
			StyleImage mExternal = this.externalValue == mergeWith.externalValue ? (StyleImage)this.externalValue : (this.externalValue == null ? (StyleImage)mergeWith.externalValue : (StyleImage)this.externalValue);

			if (this.IsLocal == true || mergeWith.IsLocal == true)
			{
				// The merged property gets a cloned descriptor, not one shared with either input.
				ImageDescriptor mLocal = this.IsLocal == true ? CloneCurrentValue() : mergeWith.CloneCurrentValue();

				if (parent != null && mExternal != null) return new StyleImage(mName, parent, mLocal, mExternal);
				if (parent != null) return new StyleImage(mName, parent, mLocal);
				if (mExternal != null) return new StyleImage(mName, mLocal, mExternal);
				return new StyleImage(mName, mLocal);
			}
			else
			{
				if (parent != null && mExternal != null) return new StyleImage(mName, parent, mExternal);
				if (parent != null) return new StyleImage(mName, parent);
				if (mExternal != null) return new StyleImage(mName, mExternal);
				return new StyleImage(mName);
			}
		}

		/// <summary>
		/// Converts StyleImage to ImageDescriptor type.
		/// </summary>
		/// <param name="obj">StyleImage type to convert.</param>
		/// <returns>Instance of ImageDescriptor represening value of StyleImage instance.</returns>
		/// <exception cref="System.ArgumentNullException">If obj is null.</exception>
		public static implicit operator ImageDescriptor(StyleImage obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			return obj.Current;
		}

		/// <summary>
		/// Performs rotate/flip operation on Local value. Local value is localized by executing this method.
		/// </summary>
		/// <param name="rotateFlipType">RotateFlipType of the operation.</param>
		public void RotateFlip(System.Drawing.RotateFlipType rotateFlipType)
		{
			// Makes the image local first so the rotation does not change the inherited source
			// image. With no source and no local value, Local is null and the next line throws.
			Localize(false);
			Local.Image.RotateFlip(rotateFlipType);
		}

		/// <summary>
		/// Sets left value as initial value whilst preserving or clearing local value.
		/// </summary>
		/// <param name="external">Instance of style property to cascade style property
		/// mechanism to.</param>
		public void SetExternalSource(StyleImage external, bool keepLocalValue)
		{
			base.SetExternalSource((BaseStyleReferenceType)external, keepLocalValue);
		}
		
		/// <summary>
		/// External source style object for this generic style object.
		/// </summary>
		[Browsable(false), Hookable(false)]
		public new ImageDescriptor External
		{
			get
			{
				return (ImageDescriptor)base.External;
			}
		}
		
		/// <summary>
		/// Local style value for this style property.
		/// </summary>
		[Browsable(false), Hookable(false)]
		public new ImageDescriptor Local
		{
			get { return (ImageDescriptor)base.Local; }
			set
			{
				base.Local = value;
			}
		}

		/// <summary>
		/// Returns current effective value of StyleImage style property instance.
		/// This property is read-only. To set local value, use Local
		/// property.
		/// </summary>
		[Browsable(false), Hookable(false)]
		public new ImageDescriptor Current
		{
			get
			{
				return base.Current as ImageDescriptor;
			}
		}

		[Recordable(false), Hookable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue { get { return DefaultValue; } }
	}
}
