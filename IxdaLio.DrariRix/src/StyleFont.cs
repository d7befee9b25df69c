using System;
using System.ComponentModel;
using System.Drawing;

namespace IxdaLio.DrariRix{	/// <summary>
	/// Represents style font property.
	/// Getting value of the style property is performed by Current property and setting by Local property. Also 
	/// class can keep track of defined styles that uses its values through Dependants property..
	/// Also class implements <see cref="Framework.Serialization.Style.IStyleProperty.MergeWith"/> method to create a 
	/// requierd merged <see cref="Font"/> style property.
	///</summary>
	public sealed class StyleFont : BaseStyleReferenceType, IBasicTypeStyleProperty, IHierarchicalObject, ICloneable
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		public StyleFont(string name) : base(name)
		{
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		public StyleFont() : base() 
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFont"/> constructor.</param>
		public StyleFont(string name, BaseStyleProperty parent) : base(name, parent)
		{
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFont"/> sender of new value.</param>
		public StyleFont(string name, StyleFont external) : base(name, external)
		{
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Local <see cref="Font"/> value.</param>
		public StyleFont(string name, Font local) : base(name, local)
		{
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFont"/> constructor.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFont"/> sender of new value.</param>
		public StyleFont(string name, BaseStyleProperty parent, StyleFont external) : base(name, parent, external)
		{
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFont"/> constructor.</param>
		/// <param name="local">Local <see cref="Font"/> value.</param>
		public StyleFont(string name, BaseStyleProperty parent, Font local) : base(name, parent, local)
		{
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="local">Local <see cref="Font"/> value.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFont"/> sender of new value.</param>
		public StyleFont(string name, Font local, StyleFont external) : base(name, local, external)
		{
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StyleFont"/> class.
		/// </summary>
		/// <param name="name">Style property name.</param>
		/// <param name="parent">Current <see cref="IxdaLio.DrariRix.BaseStyleProperty"/> parent that invokes this <see cref="IxdaLio.DrariRix.StyleFont"/> constructor.</param>
		/// <param name="local">Local <see cref="Font"/> value.</param>
		/// <param name="external">External <see cref="IxdaLio.DrariRix.StyleFont"/> sender of new value.</param>
		public StyleFont(string name, BaseStyleProperty parent, Font local, StyleFont external) : base(name, parent, local, external)
		{
			this.InitializationCompleted = true;
		}
		#endregion // Contruction

		#region Methods
		/// <summary>
		/// Clones current style property object instance and sets cloned <see cref="IxdaLio.DrariRix.StyleFont"/> its parent.
		/// </summary>
		/// <returns>
		/// A cloned version of the current <see cref="IxdaLio.DrariRix.StyleFont"/> instance that has the current instance as its parent.
		/// </returns>
		public override object Clone()
		{
			StyleFont result = null;

			if (this.Parent == null)
			{
				result = new StyleFont(this.Name);
			}
			else
			{
				result = new StyleFont(this.Name, this.Parent);
			}

			this.CopyValue(result);

			return (result);
		}

		/// <summary>
		/// Clones the current value.
		/// </summary>
		/// <returns>A cloned version of the current value.</returns>
		public new Font CloneCurrentValue()
		{
			// Current may be null, which is passed through; otherwise a Font clone is returned so
			// the caller owns a separate instance.
			Font current = this.Current;

			if (current == null)
			{
				return null;
			}

			return ((Font) current.Clone());
		}

		/// <summary>
		/// Copies the value.
		/// </summary>
		/// <param name="copyTo">Target <see cref="IxdaLio.DrariRix.StyleFont"/> style property to copy the value.</param>
		public void CopyValue(StyleFont copyTo)
		{
			bool firePropertyValueChanged = this.Current != copyTo.Current;

			if (firePropertyValueChanged)
			{
				copyTo.RaiseValueChangingEvent(copyTo);
			}

			if (copyTo.externalValue != this.externalValue)
			{
				if (!copyTo.IsLocal)
				{
					copyTo.UnhookExternalSourceEvents();
				}

				copyTo.externalValue = this.externalValue;

				if (!copyTo.IsLocal)
				{
					copyTo.HookExternalSourceEvents();
				}
			}

			// The local font is cloned so that source and target never share one Font; disposing
			// one does not affect the other.
			if (this.localValue != null)
			{
				copyTo.localValue = (Font) ((Font) this.localValue).Clone();
			}
			else
			{
				copyTo.localValue = null;
			}
			
			// Registration follows the local flag: a local target leaves the source's dependants
			// and a non-local one joins them.
			if (copyTo.isLocalValue != this.isLocalValue)
			{
				copyTo.isLocalValue = this.isLocalValue;
				if (copyTo.IsLocal)
				{
					copyTo.UnhookExternalSourceEvents();
				}
				else
				{
					copyTo.HookExternalSourceEvents();
				}
			}
			
			if (firePropertyValueChanged)
			{
				copyTo.RaiseValueChangedEvent(copyTo);
			}
		}

		/// <summary>
		/// Merges the <see cref="IxdaLio.DrariRix.StyleFont"/> instance with the specified style property.
		/// </summary>
		/// <param name="mergeWith">Style property to merge with.</param>
		/// <param name="parent">New <see cref="IxdaLio.DrariRix.StyleFont"/>'s parent.</param>
		/// <returns>A  <see cref="Framework.Serialization.Style.IStyleProperty"/> instance that represents the merged value.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			return (this.Merge((StyleFont) mergeWith, parent));
		}

		/// <summary>
		/// Merges the <see cref="IxdaLio.DrariRix.StyleFont"/> instance with the specified style property.
		/// </summary>
		/// <param name="mergeWith">Style property to merge with.</param>
		/// <param name="parent">New <see cref="IxdaLio.DrariRix.StyleFont"/>'s parent.</param>
		/// <returns>A  <see cref="IxdaLio.DrariRix.StyleFont"/> instance that represents the merged value.</returns>
		public StyleFont Merge(StyleFont mergeWith, BaseStyleProperty parent)
		{
			string name = this.Name == mergeWith.Name ? this.Name : this.Name == "" ? mergeWith.Name : this.Name;
			// This instance's source wins; mergeWith's is used only when this one has none.
			StyleFont external = this.externalValue == mergeWith.externalValue ? (StyleFont) this.externalValue : (StyleFont) (this.externalValue == null ? (StyleFont) mergeWith.externalValue : (StyleFont) this.externalValue);
			if (this.IsLocal || mergeWith.IsLocal)
			{
				// The local font is cloned, so the merged property does not share a Font with
				// either input.
				Font local = this.IsLocal ? this.CloneCurrentValue() : mergeWith.CloneCurrentValue();
				if (parent != null && external != null)
				{
					return (new StyleFont(name, parent, local, external));
				}
				else if (parent != null)
				{
					return (new StyleFont(name, parent, local));
				}
				else if (external != null)
				{
					return (new StyleFont(name, local, external));
				}
				else
				{
					return (new StyleFont(name, local));
				}
			}

			if (parent != null && external != null)
			{
				return (new StyleFont(name, parent, external));
			}
			else if (parent != null)
			{
				return (new StyleFont(name, parent));
			}
			else if (external != null)
			{
				return (new StyleFont(name, external));
			}
			else
			{
				return (new StyleFont(name));
			}
		}

		/// <summary>
		/// Defines an implicit conversion of a <see cref="StyleFont"/> to a <see cref="Font"/>. This is a user-defined conversion.
		/// </summary>
		/// <param name="obj">The <see cref="IxdaLio.DrariRix.StyleFont"/> to convert.</param>
		/// <returns>The <see cref="Font"/> that represents the converted <see cref="IxdaLio.DrariRix.StyleFont"/>.</returns>
		public static implicit operator Font(StyleFont obj) 
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			return obj.Current;
		}

		/// <summary>
		/// Sets the external source.
		/// </summary>
		/// <param name="external">The external <see cref="IxdaLio.DrariRix.StyleFont"/> source <see cref="IxdaLio.DrariRix.IElement"/>.</param>
		/// <param name="keepLocalValue">specifies whehter local <see cref="Font"/> value should be cleared.</param>
		public void SetExternalSource(StyleFont external, bool keepLocalValue)
		{
			base.SetExternalSource((BaseStyleReferenceType) external, keepLocalValue);
		}
		#endregion //methods

		#region Properties
		/// <summary>
		/// Defines the default <see cref="System.Object"/> value of <see cref="Dialog.IBasicTypeStyleProperty.Local"/> value.
		/// </summary>
		[Recordable(false), Hookable(false)]
		object IBasicTypeStyleProperty.DefaultLocalValue
		{
			get 
			{
				return (DefaultValue);
			}
		}

		/// <summary>
		/// Gets the current <see cref="Font"/> style property.
		/// </summary>
		/// <value>Current <see cref="Font"/> value.</value>
		[Browsable(false), Hookable(false)]
		public new Font Current
		{
			get
			{
				return (base.Current as Font);
			}			
		}
		
		/// <summary>
		/// Gets <see cref="Font"/>' default value.
		/// </summary>
		[Hookable(false), Recordable(false)]
		public static Font DefaultValue
		{
			get
			{
				return (StyleFont.DefaultFont);
			}
		}

		/// <summary>
		/// Gets the current external <see cref="Font"/> source.
		/// </summary>
		/// <value>External <see cref="Font"/> source.</value>
		[Browsable(false), Hookable(false)]
		public new Font External
		{
			get
			{
				return ((Font) base.External);
			}
		}

		/// <summary>
		/// Gets or sets the current local <see cref="Font"/> style property.
		/// </summary>
		/// <value>Current local <see cref="Font"/> value.</value>
		[Browsable(false)]
		public new Font Local
		{
			get
			{
				return ((Font) base.Local);
			}

			set
			{
				// The size range is enforced only under a Style root; null is always passed on
				// unchecked.
				if (value != null && (this.Root is Style))
				{
					float fontSizeInPoints = value.SizeInPoints;

					// The range is inclusive: 1pt and 500pt are accepted, 0.5pt or 501pt throw
					// before the stored value changes.
					if (fontSizeInPoints < StyleFont.MinFontSizeInPoints || fontSizeInPoints > StyleFont.MaxFontSizeInPoints)
					{
						throw new ArgumentOutOfRangeException("FontSize", fontSizeInPoints.ToString(), "Specified font size is out of acceptable range from " + StyleFont.MinFontSizeInPoints.ToString() + "pt to " + StyleFont.MaxFontSizeInPoints.ToString() + "pt ");
					}
				}

				base.Local = value;
			}
		}

		#endregion //properties

		#region Fields

		/// <summary>
		/// Defines maximum <see cref="Font"/>'s size in points.
		/// </summary>
		public const float MaxFontSizeInPoints = 500F;

		/// <summary>
		/// Defines minimum <see cref="Font"/>'s size in points.
		/// </summary>
		public const float MinFontSizeInPoints = 1F;
		
		/// <summary>
		/// One shared static instance is returned as DefaultValue, so callers must not dispose it.
		/// </summary>
		private static Font DefaultFont = new Font(FontFamily.GenericSansSerif, 10.0F);
		private static FontConverter FontConverter = new FontConverter() ;

		#endregion // Fields
	}
}
