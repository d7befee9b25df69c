/*
 * Holds the ten text-rendering settings of a style: font, text and background colors, both
 * alignments, trimming, margins, wrapping, anti-aliasing and shadow color. Each setting lives in a
 * value object that is created only when needed. Every getter resolves a setting through the same
 * chain: the owning Style's shared style first, then this object's own value object, then an
 * external TextProperties source, then a built-in default. Each setter first detaches the owner
 * from its shared style, then creates its value object on first use, chained to the external
 * source's matching value object, and records the setting's name as instantiated. A source keeps a
 * table of dependants, and each dependant re-raises the source's change notifications for settings
 * it has not instantiated itself. Merging, copying, localizing, comparing, mask-based
 * serialization and building a GDI+ StringFormat all work on the same ten fields.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.Serialization.Formatters;
using System.ComponentModel;
using System.Xml.Serialization;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.ToolBox.Design;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Text properties
	/// </summary>
	[TypeConverter(typeof(TextPropertiesConverter))]
	[DefaultProperty("Font")]
	public sealed class TextProperties :
												BaseStyleProperty,
												ICompositeTypeStyleProperty
	{
		#region Enumerations

		/// <summary>
		/// Property Indexes enumeration.
		/// </summary>
		[Description("Property Indexes enumeration.")]
		private enum PropertyIndexes
		{
			/// <summary>
			/// The this.font field.
			/// </summary>
			[Description("The this.font field.")]
			Font = 0,

			/// <summary>
			/// The this.color field.
			/// </summary>
			[Description("The this.color field.")]
			Color = 1,

			/// <summary>
			/// The this.backgroundColor field.
			/// </summary>
			[Description("The this.backgroundColor field.")]
			BackgroundColor = 2,

			/// <summary>
			/// The this.horizontalAlignment field.
			/// </summary>
			[Description("The this.horizontalAlignment field.")]
			HorizontalAlignment = 3,

			/// <summary>
			/// The this.verticalAlignment field.
			/// </summary>
			[Description("The this.verticalAlignment field.")]
			VerticalAlignment = 4,

			/// <summary>
			/// The this.margins field.
			/// </summary>
			[Description("The this.margins field.")]
			Margins = 5,

			/// <summary>
			/// The this.enableAntialiasing field.
			/// </summary>
			[Description("The this.enableAntialiasing field.")]
			EnableAntialiasing = 6,

			/// <summary>
			/// The this.shadowColor field.
			/// </summary>
			[Description("The this.shadowColor field.")]
			ShadowColor = 7,

			/// <summary>
			/// The this.wrap field.
			/// </summary>
			[Description("The this.wrap field.")]
			Wrap = 8,

			/// <summary>
			/// The this.trimming field.
			/// </summary>
			[Description("The this.trimming field.")]
			Trimming = 9
		}

		#endregion Enumerations

		#region Fields

		/// <summary>
		/// Each of the ten attribute fields stays null until a setter, Localize,
		/// LocalizeDifference, CopyValue, Merge or Deserialize creates it. While a field is null,
		/// reads of that attribute fall through to the external source or the type default.
		/// </summary>
		private StyleColor backgroundColor = null;

		private StyleTextColor color = null;

		/// <summary>
		/// Keys are the TextProperties objects that use this instance as their external source, and
		/// every value stored is true. The table is filled by HookExternalSourceEvents on those
		/// objects and walked by OnValueChanged and OnValueChanging to forward notifications.
		/// </summary>
		private Hashtable dependants = null;

		private StyleBoolean enableAntialiasing = null;

		/// <summary>
		/// The fallback source for attributes that have no field here. When a new field is created,
		/// it is also given this source's matching field, if that field exists.
		/// </summary>
		private TextProperties externalTextProperties = null;

		private StyleFont font = null;

		private StyleStringAlignment horizontalAlignment = null;

		/// <summary>
		/// The set of attribute names (such as "Font") whose field has been created here. A null or
		/// empty table is the fast path for every "nothing instantiated" check. Names listed here
		/// are not re-raised when the external source reports a change.
		/// </summary>
		private Hashtable instantiatedProperties = null;

		private StyleMargins2DExtended margins = null;

		private StyleColor shadowColor = null;

		private StyleStringTrimming trimming = null;

		private StyleVerticalAlignment verticalAlignment = null;

		private StyleBoolean wrap = null;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		public TextProperties() : base("TextProperties")
		{
			// With no external source, every attribute reads its type default (or true for Wrap
			// and EnableAntialiasing) until it is set.
			externalTextProperties = null;
			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		/// <param name="parent">Parent style property of this text properties.</param>
		public TextProperties(BaseStyleProperty parent) : base("TextProperties", parent)
		{
			externalTextProperties = null;
			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		/// <param name="external">External text properties source.</param>
		public TextProperties(TextProperties external) : base("TextProperties")
		{
			// Null is rejected here; the overloads without an external parameter cover the case
			// with no source.
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			// This runs while nothing is instantiated, so SetExternalSource takes its
			// event-raising branch. It assigns the source and registers this object as a dependant
			// when the root is a Style.
			SetExternalSource(external, false);

			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">Archive where to deserialize the input from.</param>
		[Description("Constructor.")]
		private TextProperties(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		/// <param name="name">Name given to this style property.</param>
		public TextProperties(string name) : base(name)
		{
			externalTextProperties = null;
			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		/// <param name="parent">Parent style property of this text properties.</param>
		/// <param name="external">External text properties source.</param>
		public TextProperties(BaseStyleProperty parent, TextProperties external) : base("TextProperties", parent)
		{
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			SetExternalSource(external, false);

			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		/// <param name="name">Name given to this style property.</param>
		/// <param name="parent">Parent style property of this text properties.</param>
		public TextProperties(string name, BaseStyleProperty parent) : base(name, parent)
		{
			externalTextProperties = null;
			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		/// <param name="name">Name given to this style property.</param>
		/// <param name="external">External text properties source.</param>
		public TextProperties(string name, TextProperties external) : base(name)
		{
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			SetExternalSource(external, false);

			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		/// <summary>
		/// Initializes a new instance of the TextProperties class.
		/// </summary>
		/// <param name="name">Name given to this style property.</param>
		/// <param name="parent">Parent style property of this text properties.</param>
		/// <param name="external">External text properties source.</param>
		public TextProperties(string name, BaseStyleProperty parent, TextProperties external) : base(name, parent)
		{
			if (external == null)
			{
				throw new ArgumentNullException("external");
			}

			SetExternalSource(external, false);

			//All changes from now on will be notified
			InitializationCompleted = true;
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Text background color.
		/// </summary>
		[Editor(typeof(ExtendedColorEditor), typeof(UITypeEditor))]
		[Description("Text background color.")]
		public Color BackgroundColor
		{
			get
			{
				// All ten getters follow this order. A shared style wins outright. Next comes this
				// object's field (its Current value), then the external source's getter, which
				// walks its own chain. Last is the type default. Example: with no shared style and
				// no local field, and an external source whose BackgroundColor resolves to a set
				// color, that color is returned.
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.BackgroundColor;
				}
				if (backgroundColor != null)
				{
					return backgroundColor.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.BackgroundColor;
				}

				return StyleColor.DefaultValue;
			}
			set
			{
				// The owner is detached first because the getter checks SharedStyle before
				// anything else. If the shared style stayed attached, the value written below
				// would never be read back.
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (backgroundColor == null)
				{
					// The field is created only once. When the external source already has its own
					// value object for this attribute, that object is passed to the new one's
					// constructor; otherwise the new field is built from the name and owner alone.
					if ((externalTextProperties == null) || (externalTextProperties.backgroundColor == null))
					{
						backgroundColor = new StyleColor("BackgroundColor", this);
					}
					else
					{
						backgroundColor = new StyleColor("BackgroundColor", this, externalTextProperties.backgroundColor);
					}
					// Recording the name lets HasLocalValue, PropertyHasLocalValue,
					// ClearPropertyLocalValue and the external-change filters see the new field.
					// The key must equal the name given to the value object, because forwarded
					// events are matched by e.Source.Name.
					InstantiatedProperties["BackgroundColor"] = true;
				}
				// Only the local layer is written; the getter later reads the field's Current
				// value.
				backgroundColor.Local = value;
			}
		}

		/// <summary>
		/// Text color.
		/// </summary>
		[Editor(typeof(ExtendedColorEditor), typeof(UITypeEditor))]
		[Description("Text color.")]
		public Color Color
		{
			get
			{
				// The chain is the same as for BackgroundColor; only the final default comes from
				// StyleTextColor.
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.Color;
				}
				if (color != null)
				{
					return color.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.Color;
				}

				return StyleTextColor.DefaultValue;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (color == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.color == null))
					{
						color = new StyleTextColor("Color", this);
					}
					else
					{
						color = new StyleTextColor("Color", this, externalTextProperties.color);
					}
					InstantiatedProperties["Color"] = true;
				}
				color.Local = value;
			}
		}

		/// <summary>
		/// Created on first access, but not once the object is disposed; after Dispose this returns
		/// null.
		/// </summary>
		private Hashtable Dependants
		{
			get
			{
				if ((dependants == null) && (!Disposed))
				{
					dependants = new Hashtable();
				}

				return dependants;
			}
		}

		/// <summary>
		/// Flag that specifies whether to use anti-aliasing when rendering the text.
		/// </summary>
		[Description("Flag that specifies whether to use anti-aliasing when rendering the text.")]
		public bool EnableAntialiasing
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.EnableAntialiasing;
				}
				if (enableAntialiasing != null)
				{
					return enableAntialiasing.Current;
				}

				// The last two steps are folded into one expression: with no external source the
				// result is true, otherwise it is the external source's value. True is also the
				// value Serialize records with the default code for this attribute.
				return (externalTextProperties == null) || externalTextProperties.EnableAntialiasing;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (enableAntialiasing == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.enableAntialiasing == null))
					{
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this);
					}
					else
					{
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this, externalTextProperties.enableAntialiasing);
					}
					InstantiatedProperties["EnableAntialiasing"] = true;
				}
				enableAntialiasing.Local = value;
			}
		}

		/// <summary>
		/// Hidden from designers and from recording. While a shared style is attached, this reports
		/// the shared style's external source, which can differ from this object's private field.
		/// </summary>
		[Recordable(false), Hookable(false), Browsable(false)]
		public TextProperties ExternalSource
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.ExternalSource;
				}
				return externalTextProperties;
			}
		}

		/// <summary>
		/// Text font used in text rendering operations.
		/// </summary>
		[XmlIgnore]
		[Description("Text font used in text rendering operations.")]
		public Font Font
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.Font;
				}
				if (font != null)
				{
					return font.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.Font;
				}

				return StyleFont.DefaultValue;
			}
			set
			{
				// Font is the only setter that rejects null. The check comes before any side
				// effect, so a rejected value leaves the shared style attached and no field is
				// created.
				if (value == null)
				{
					throw new ArgumentNullException("value", "Valid font must be specified.");
				}

				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (font == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.font == null))
					{
						font = new StyleFont("Font", this);
					}
					else
					{
						font = new StyleFont("Font", this, externalTextProperties.font);
					}
					InstantiatedProperties["Font"] = true;
				}
				font.Local = value;
			}
		}

		[Browsable(false)]
		public bool HasLocalValue
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.HasLocalValue;
				}
				// A null or empty table means no field exists, so no attribute can be local.
				if ((instantiatedProperties == null) || (instantiatedProperties.Count == 0))
				{
					return false;
				}
				// A field that was created and later cleared counts as not local. The result is
				// true as soon as any one of the ten created fields reports IsLocal.
				if (((font == null) || (!font.IsLocal)) &&
					((color == null) || (!color.IsLocal)) &&
					((backgroundColor == null) || (!backgroundColor.IsLocal)) &&
					((horizontalAlignment == null) || (!horizontalAlignment.IsLocal)) &&
					((verticalAlignment == null) || (!verticalAlignment.IsLocal)) &&
					((trimming == null) || (!trimming.IsLocal)) &&
					((margins == null) || (!margins.IsLocal)) &&
					((wrap == null) || (!wrap.IsLocal)) &&
					((enableAntialiasing == null) || (!enableAntialiasing.IsLocal)) &&
					((shadowColor == null) || (!shadowColor.IsLocal)))
				{
					// All properties hold no local value
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Horizontal alignment of the text.
		/// </summary>
		[Description("Horizontal alignment of the text.")]
		public StringAlignment HorizontalAlignment
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.HorizontalAlignment;
				}
				if (horizontalAlignment != null)
				{
					return horizontalAlignment.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.HorizontalAlignment;
				}

				return StyleStringAlignment.DefaultValue;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (horizontalAlignment == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.horizontalAlignment == null))
					{
						horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", this);
					}
					else
					{
						horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", this, externalTextProperties.horizontalAlignment);
					}
					InstantiatedProperties["HorizontalAlignment"] = true;
				}
				horizontalAlignment.Local = value;
			}
		}

		/// <summary>
		/// Follows the same lazy rule as Dependants and returns null after disposal. Code that only
		/// tests membership reads the raw field instead, which never creates a table.
		/// </summary>
		private Hashtable InstantiatedProperties
		{
			get
			{
				if ((instantiatedProperties == null) && (!Disposed))
				{
					instantiatedProperties = new Hashtable();
				}

				return instantiatedProperties;
			}
		}

		/// <summary>
		/// Margins between the text and the rectangle that bounds it. Can be defined in absolute or relative values. When relative values are used then the margins absolute values are calculated by applying the relative values to the size of the rectangle within which the text is rendered.
		/// </summary>
		[Description("Margins between the text and the rectangle that bounds it. Can be defined in absolute or relative values. When relative values are used then the margins absolute values are calculated by applying the relative values to the size of the rectangle within which the text is rendered.")]
		public Margins2DExtended Margins
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.Margins;
				}
				if (margins != null)
				{
					return margins.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.Margins;
				}

				return StyleMargins2DExtended.DefaultValue;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (margins == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.margins == null))
					{
						margins = new StyleMargins2DExtended("Margins", this);
					}
					else
					{
						margins = new StyleMargins2DExtended("Margins", this, externalTextProperties.margins);
					}
					InstantiatedProperties["Margins"] = true;
				}
				margins.Local = value;
			}
		}

		/// <summary>
		/// Null whenever the root of this property's tree is not a Style. That turns off
		/// shared-style redirection and dependant registration.
		/// </summary>
		private Style OwnerStyle
		{
			get
			{
				return Root as Style;
			}
		}

		/// <summary>
		/// Color used when the shadow of text is rendered.
		/// Shadowing of elements is set by the Page.ShadowOffset property (affects all of the page's elements.
		/// 
		/// NOTE: only ElementParagraph and ElementArtisticText primitive elements will use shadowing for their text.
		/// </summary>
		[Description("Color used when the shadow of text is rendered. Shadowing of elements is set by the Page.ShadowOffset property (affects all of the page's elements.\n\nNOTE: only ElementParagraph and ElementArtisticText primitive elements will use shadowing for their text.")]
		[Editor(typeof(ExtendedColorEditor), typeof(UITypeEditor))]
		public Color ShadowColor
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.ShadowColor;
				}
				if (shadowColor != null)
				{
					return shadowColor.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.ShadowColor;
				}

				return StyleColor.DefaultValue;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (shadowColor == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.shadowColor == null))
					{
						shadowColor = new StyleColor("ShadowColor", this);
					}
					else
					{
						shadowColor = new StyleColor("ShadowColor", this, externalTextProperties.shadowColor);
					}
					InstantiatedProperties["ShadowColor"] = true;
				}
				shadowColor.Local = value;
			}
		}

		/// <summary>
		/// When this is non-null, every getter delegates to the shared style's TextProperties. The
		/// setters and most mutating methods detach it before writing, so the shared object is only
		/// read through this instance.
		/// </summary>
		private Style SharedStyle
		{
			get
			{
				Style ownerStyle = OwnerStyle;
				if (ownerStyle != null)
				{
					return ownerStyle.SharedStyle;
				}

				return null;
			}
		}

		/// <summary>
		/// Trimming option for the text that does not fit allocated rendering area.
		/// </summary>
		[Description("Trimming option for the text that does not fit allocated rendering area.")]
		public StringTrimming Trimming
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.Trimming;
				}
				if (trimming != null)
				{
					return trimming.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.Trimming;
				}

				return StyleStringTrimming.DefaultValue;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (trimming == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.trimming == null))
					{
						trimming = new StyleStringTrimming("Trimming", this);
					}
					else
					{
						trimming = new StyleStringTrimming("Trimming", this, externalTextProperties.trimming);
					}
					InstantiatedProperties["Trimming"] = true;
				}
				trimming.Local = value;
			}
		}

		/// <summary>
		/// Vertical alignment of the text.
		/// </summary>
		[Description("Vertical alignment of the text.")]
		public VerticalAlignment VerticalAlignment
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.VerticalAlignment;
				}
				if (verticalAlignment != null)
				{
					return verticalAlignment.Current;
				}
				if (externalTextProperties != null)
				{
					return externalTextProperties.VerticalAlignment;
				}

				return StyleVerticalAlignment.DefaultValue;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (verticalAlignment == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.verticalAlignment == null))
					{
						verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", this);
					}
					else
					{
						verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", this, externalTextProperties.verticalAlignment);
					}
					InstantiatedProperties["VerticalAlignment"] = true;
				}
				verticalAlignment.Local = value;
			}
		}

		/// <summary>
		/// Flag that specifies whether to do wrapping of text between lines when rendering.
		/// </summary>
		[Description("Flag that specifies whether to do wrapping of text between lines when rendering.")]
		public bool Wrap
		{
			get
			{
				Style style = SharedStyle;
				if (style != null)
				{
					return style.TextProperties.Wrap;
				}
				if (wrap != null)
				{
					return wrap.Current;
				}

				// Uses the same folded fallback as EnableAntialiasing: true when there is no
				// external source.
				return (externalTextProperties == null) || externalTextProperties.Wrap;
			}
			set
			{
				if (SharedStyle != null)
				{
					OwnerStyle.SharedStyle = null;
				}

				if (wrap == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.wrap == null))
					{
						wrap = new StyleBoolean("Wrap", this);
					}
					else
					{
						wrap = new StyleBoolean("Wrap", this, externalTextProperties.wrap);
					}
					InstantiatedProperties["Wrap"] = true;
				}
				wrap.Local = value;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Clears the local value of all properties.
		/// </summary>
		public override void ClearLocalValue()
		{
			// The owner is detached only when the shared style actually holds local text values.
			// Either way, the local layer of every created field on this object is cleared. The
			// fields stay allocated and stay listed in InstantiatedProperties.
			Style style = SharedStyle;
			if ((style != null) && (style.TextProperties.HasLocalValue))
			{
				OwnerStyle.SharedStyle = null;
			}

			// Clear the properties
			if (font != null)
			{
				font.ClearLocalValue();
			}
			if (color != null)
			{
				color.ClearLocalValue();
			}
			if (backgroundColor != null)
			{
				backgroundColor.ClearLocalValue();
			}
			if (horizontalAlignment != null)
			{
				horizontalAlignment.ClearLocalValue();
			}
			if (verticalAlignment != null)
			{
				verticalAlignment.ClearLocalValue();
			}
			if (trimming != null)
			{
				trimming.ClearLocalValue();
			}
			if (margins != null)
			{
				margins.ClearLocalValue();
			}
			if (wrap != null)
			{
				wrap.ClearLocalValue();
			}
			if (enableAntialiasing != null)
			{
				enableAntialiasing.ClearLocalValue();
			}
			if (shadowColor != null)
			{
				shadowColor.ClearLocalValue();
			}
		}

		/// <summary>
		/// Takes an attribute name as used in InstantiatedProperties, for example "Wrap". After the
		/// optional detach, a name that was never instantiated here is ignored; otherwise
		/// StylePropertyHelper clears that field's local value by name.
		/// </summary>
		public void ClearPropertyLocalValue(string propertyName)
		{
			Style style = SharedStyle;
			if ((style != null) && (style.TextProperties.PropertyHasLocalValue(propertyName)))
			{
				OwnerStyle.SharedStyle = null;
			}

			if ((instantiatedProperties != null) && (instantiatedProperties.Contains(propertyName)))
			{
				StylePropertyHelper.ClearCompositeTypePropertyLocalValue(this, propertyName);
			}
		}

		/// <summary>
		/// Clones this property object.
		/// </summary>
		/// <returns>Cloned property.</returns>
		public override object Clone()
		{
			// The clone gets the same name and parent through the public constructors. Its
			// external source is then swapped by assigning the field between unhook and hook, so
			// no change events are raised. CopyValue then copies every field.
			TextProperties clone = null;

			if (Parent == null)
			{
				clone = new TextProperties(Name);
			}
			else
			{
				clone = new TextProperties(Name, Parent);
			}

			clone.UnhookExternalSourceEvents();
			clone.externalTextProperties = externalTextProperties;
			clone.HookExternalSourceEvents();

			CopyValue(clone);
			return clone;
		}

		/// <summary>
		/// Compares this style's value to the given style's value.
		/// </summary>
		/// <param name="textProperties">The text properties to compare to.</param>
		/// <returns>true if both text properties have the same value, false otherwhise.</returns>
		public bool CompareValue(TextProperties textProperties)
		{
			if (textProperties == null)
			{
				throw new ArgumentNullException("textProperties");
			}

			// With a shared style attached, the comparison is answered by the shared style's
			// TextProperties, against the same argument.
			Style style = SharedStyle;
			if (style != null)
			{
				return style.TextProperties.CompareValue(textProperties);
			}

			// Check the local value of each property and compare it to the other style's property
			if ((externalTextProperties != textProperties.externalTextProperties) ||
				((instantiatedProperties != null) && (instantiatedProperties.Count != 0)) ||
				((textProperties.instantiatedProperties != null) && (textProperties.instantiatedProperties.Count != 0)))
			{
				// Fonts are compared with Equals, and only when both sides yield a non-null font.
				if ((Font != null) && (textProperties.Font != null) && !Font.Equals(textProperties.Font))
				{
					return false;
				}

				if (Color != textProperties.Color)
				{
					return false;
				}

				if (BackgroundColor != textProperties.BackgroundColor)
				{
					return false;
				}
		
				if (HorizontalAlignment != textProperties.HorizontalAlignment)
				{
					return false;
				}

				if (VerticalAlignment != textProperties.VerticalAlignment)
				{
					return false;
				}

				if (Trimming != textProperties.Trimming)
				{
					return false;
				}

				// Margins are compared with the != operator of Margins2DExtended.
				if (Margins != textProperties.Margins)
				{
					return false;
				}

				if (Wrap != textProperties.Wrap)
				{
					return false;
				}

				if (EnableAntialiasing != textProperties.EnableAntialiasing)
				{
					return false;
				}

				if (ShadowColor != textProperties.ShadowColor)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Copies only attributes whose local layer is set, through copyTo's public setters. As a
		/// result copyTo may be detached from its shared style, and any field it creates is chained
		/// to copyTo's own external source. Attributes that are not local here leave copyTo
		/// unchanged.
		/// </summary>
		public void CopyLocalValue(TextProperties copyTo)
		{
			// Copy the local values
			if ((font != null) && (font.IsLocal))
			{
				copyTo.Font = font.Local;
			}
			if ((color != null) && (color.IsLocal))
			{
				copyTo.Color = color.Local;
			}
			if ((backgroundColor != null) && (backgroundColor.IsLocal))
			{
				copyTo.BackgroundColor = backgroundColor.Local;
			}
			if ((horizontalAlignment != null) && (horizontalAlignment.IsLocal))
			{
				copyTo.HorizontalAlignment = horizontalAlignment.Local;
			}
			if ((verticalAlignment != null) && (verticalAlignment.IsLocal))
			{
				copyTo.VerticalAlignment = verticalAlignment.Local;
			}
			if ((trimming != null) && (trimming.IsLocal))
			{
				copyTo.Trimming = trimming.Local;
			}
			if ((margins != null) && (margins.IsLocal))
			{
				copyTo.Margins = margins.Local;
			}
			if ((wrap != null) && (wrap.IsLocal))
			{
				copyTo.Wrap = wrap.Local;
			}
			if ((enableAntialiasing != null) && (enableAntialiasing.IsLocal))
			{
				copyTo.EnableAntialiasing = enableAntialiasing.Local;
			}
			if ((shadowColor != null) && (shadowColor.IsLocal))
			{
				copyTo.ShadowColor = shadowColor.Local;
			}
		}

		public void CopyValue(TextProperties copyTo)
		{
			if (copyTo == null)
			{
				throw new ArgumentNullException("copyTo");
			}

			// Change events on copyTo are held back for the whole copy. The finally block releases
			// them even if a step throws.
			copyTo.DelayValueChangedEvent(true, true);

			try
			{
				// Set up the hooks
				copyTo.UnhookExternalSourceEvents();
				copyTo.externalTextProperties = externalTextProperties;
				copyTo.HookExternalSourceEvents();
	
				// Transfer the local values
				if ((font != null) && (copyTo.font == null))
				{
					copyTo.font = new StyleFont("Font", copyTo);
					copyTo.InstantiatedProperties["Font"] = true;
				}
				if (copyTo.font != null)
				{
					if (font == null)
					{
						copyTo.font.ClearLocalValue();
					}
					else
					{
						font.CopyValue(copyTo.font);
					}
				}

				if ((color != null) && (copyTo.color == null))
				{
					copyTo.color = new StyleTextColor("Color", copyTo);
					copyTo.InstantiatedProperties["Color"] = true;
				}
				if (copyTo.color != null)
				{
					if (color == null)
					{
						copyTo.color.ClearLocalValue();
					}
					else
					{
						color.CopyValue(copyTo.color);
					}
				}

				if ((backgroundColor != null) && (copyTo.backgroundColor == null))
				{
					copyTo.backgroundColor = new StyleColor("BackgroundColor", copyTo);
					copyTo.InstantiatedProperties["BackgroundColor"] = true;
				}
				if (copyTo.backgroundColor != null)
				{
					if (backgroundColor == null)
					{
						copyTo.backgroundColor.ClearLocalValue();
					}
					else
					{
						backgroundColor.CopyValue(copyTo.backgroundColor);
					}
				}

				if ((horizontalAlignment != null) && (copyTo.horizontalAlignment == null))
				{
					copyTo.horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", copyTo);
					copyTo.InstantiatedProperties["HorizontalAlignment"] = true;
				}
				if (copyTo.horizontalAlignment != null)
				{
					if (horizontalAlignment == null)
					{
						copyTo.horizontalAlignment.ClearLocalValue();
					}
					else
					{
						horizontalAlignment.CopyValue(copyTo.horizontalAlignment);
					}
				}

				if ((verticalAlignment != null) && (copyTo.verticalAlignment == null))
				{
					copyTo.verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", copyTo);
					copyTo.InstantiatedProperties["VerticalAlignment"] = true;
				}
				if (copyTo.verticalAlignment != null)
				{
					if (verticalAlignment == null)
					{
						copyTo.verticalAlignment.ClearLocalValue();
					}
					else
					{
						verticalAlignment.CopyValue(copyTo.verticalAlignment);
					}
				}

				if ((trimming != null) && (copyTo.trimming == null))
				{
					copyTo.trimming = new StyleStringTrimming("Trimming", copyTo);
					copyTo.InstantiatedProperties["Trimming"] = true;
				}
				if (copyTo.trimming != null)
				{
					if (trimming == null)
					{
						copyTo.trimming.ClearLocalValue();
					}
					else
					{
						trimming.CopyValue(copyTo.trimming);
					}
				}

				if ((margins != null) && (copyTo.margins == null))
				{
					copyTo.margins = new StyleMargins2DExtended("Margins", copyTo);
					copyTo.InstantiatedProperties["Margins"] = true;
				}
				if (copyTo.margins != null)
				{
					if (margins == null)
					{
						copyTo.margins.ClearLocalValue();
					}
					else
					{
						margins.CopyValue(copyTo.margins);
					}
				}

				if ((wrap != null) && (copyTo.wrap == null))
				{
					copyTo.wrap = new StyleBoolean("Wrap", copyTo);
					copyTo.InstantiatedProperties["Wrap"] = true;
				}
				if (copyTo.wrap != null)
				{
					if (wrap == null)
					{
						copyTo.wrap.ClearLocalValue();
					}
					else
					{
						wrap.CopyValue(copyTo.wrap);
					}
				}

				if ((enableAntialiasing != null) && (copyTo.enableAntialiasing == null))
				{
					copyTo.enableAntialiasing = new StyleBoolean("EnableAntialiasing", copyTo);
					copyTo.InstantiatedProperties["EnableAntialiasing"] = true;
				}
				if (copyTo.enableAntialiasing != null)
				{
					if (enableAntialiasing == null)
					{
						copyTo.enableAntialiasing.ClearLocalValue();
					}
					else
					{
						enableAntialiasing.CopyValue(copyTo.enableAntialiasing);
					}
				}

				if ((shadowColor != null) && (copyTo.shadowColor == null))
				{
					copyTo.shadowColor = new StyleColor("ShadowColor", copyTo);
					copyTo.InstantiatedProperties["ShadowColor"] = true;
				}
				if (copyTo.shadowColor != null)
				{
					if (shadowColor == null)
					{
						copyTo.shadowColor.ClearLocalValue();
					}
					else
					{
						shadowColor.CopyValue(copyTo.shadowColor);
					}
				}
			}
			finally
			{
				copyTo.DelayValueChangedEvent(false, true);
			}
		}

		/// <summary>
		/// The explicit interface members convert with as. A source that is not a TextProperties
		/// therefore arrives as null, and the public overload throws ArgumentNullException.
		/// </summary>
		void ICompositeTypeStyleProperty.LocalizeDifference(ICompositeTypeStyleProperty source)
		{
			LocalizeDifference(source as TextProperties);
		}

		void ICompositeTypeStyleProperty.LocalizeFrom(ICompositeTypeStyleProperty source, bool replaceCurrentLocalValue)
		{
			LocalizeFrom(source as TextProperties, replaceCurrentLocalValue);
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive used to deserialize the object data.</param>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			// The base class reads its part first. The layout after it must match Serialize:
			// version, optional name, a 32-bit mask, then one payload for each attribute marked as
			// serialized, in the same order as written.
			base.Deserialize(archive);

			// The returned integer is compared with DottedVersion.BuildVersion values below, so
			// each branch reads only what a stream of that version contains.
			int buildDeserializationVersion = archive.ReadVersion(1, 0, 0, 5);

			if (buildDeserializationVersion < DottedVersion.BuildVersion(1, 0, 0, 3))
			{
				externalTextProperties = archive.ReadObject() as TextProperties;
			}
			if (buildDeserializationVersion >= DottedVersion.BuildVersion(1, 0, 0, 5))
			{
				if (archive.ReadBoolean())
				{
					SetName(archive.ReadString());
				}
				else
				{
					SetName("TextProperties");
				}

			}
			else if ((Name == null) || (Name.Length == 0))
			{
				SetName("TextProperties");
			}

			// Each attribute has two bits at position 2 times its PropertyIndexes value. Code 1
			// means "local value equal to the default", code 3 means "local value follows in the
			// stream", and other codes restore nothing. Example: 0x34 is binary 110100. Font (bits
			// 0-1) is 0, Color (bits 2-3) is 1 and gets its default, and BackgroundColor (bits
			// 4-5) is 3, so a color is read.
			int mask = archive.ReadInt32();

			// A zero mask means nothing was local when the data was saved, so no setter runs and
			// no field is created.
			if (mask != 0)
			{
				if (PropertyDefault(mask, PropertyIndexes.Font))
				{
					// Values are applied through the public setters. Each restored attribute
					// therefore gets a field chained to the external source, and its name is added
					// to InstantiatedProperties.
					Font = StyleFont.DefaultValue;
				}
				else if (PropertySerialized(mask, PropertyIndexes.Font))
				{
					Font = archive.ReadFont();
				}
	
				if (PropertyDefault(mask, PropertyIndexes.Color))
				{
					Color = StyleTextColor.DefaultValue;
				}
				else if (PropertySerialized(mask, PropertyIndexes.Color))
				{
					Color = archive.ReadColor();
				}
	
				if (PropertyDefault(mask, PropertyIndexes.BackgroundColor))
				{
					BackgroundColor = StyleColor.DefaultValue;
				}
				else if (PropertySerialized(mask, PropertyIndexes.BackgroundColor))
				{
					BackgroundColor = archive.ReadColor();
				}
		
				if (PropertyDefault(mask, PropertyIndexes.HorizontalAlignment))
				{
					// Version 1.0.0.1 introduced the default concept. Previously, HorizontalAlignment did not had a default value an the recommended value to return when the this value was not set was Near.
					if (buildDeserializationVersion < DottedVersion.BuildVersion(1, 0, 0, 1))
					{
						HorizontalAlignment = StringAlignment.Near;
					}
					else
					{
						HorizontalAlignment = StyleStringAlignment.DefaultValue;
					}
				}
				else if (PropertySerialized(mask, PropertyIndexes.HorizontalAlignment))
				{
					HorizontalAlignment = (StringAlignment)archive.ReadInt32();
				}
	
				if (PropertyDefault(mask, PropertyIndexes.VerticalAlignment))
				{
					// Version 1.0.0.1 introduced the default concept. Previously, VerticalAlignment did not had a default value an the recommended value to return when the this value was not set was NotSet.
					if (buildDeserializationVersion < DottedVersion.BuildVersion(1, 0, 0, 1))
					{
						VerticalAlignment = VerticalAlignment.NotSet;
					}
					else
					{
						VerticalAlignment = StyleVerticalAlignment.DefaultValue;
					}
				}
				else if (PropertySerialized(mask, PropertyIndexes.VerticalAlignment))
				{
					VerticalAlignment = (VerticalAlignment)archive.ReadInt32();
				}

				if (buildDeserializationVersion >= DottedVersion.BuildVersion(1, 0, 0, 4))
				{
					if (PropertyDefault(mask, PropertyIndexes.Trimming))
					{
						Trimming = StyleStringTrimming.DefaultValue;
					}
					else if (PropertySerialized(mask, PropertyIndexes.Trimming))
					{
						Trimming = (StringTrimming)archive.ReadInt32();
					}
				}
	
				if (PropertyDefault(mask, PropertyIndexes.Margins))
				{
					Margins = StyleMargins2DExtended.DefaultValue;
				}
				else if (PropertySerialized(mask, PropertyIndexes.Margins))
				{
					Margins = DomSerializationHelper.ReadMargins2DExtended(archive);
				}

				if (buildDeserializationVersion >= DottedVersion.BuildVersion(1, 0, 0, 2))
				{
					if (PropertyDefault(mask, PropertyIndexes.Wrap))
					{
						Wrap = true;
					}
					else if (PropertySerialized(mask, PropertyIndexes.Wrap))
					{
						Wrap = archive.ReadBoolean();
					}
				}
	
				// EnableAntialiasing has no version gate, and its default code also restores true.
				if (PropertyDefault(mask, PropertyIndexes.EnableAntialiasing))
				{
					EnableAntialiasing = true;
				}
				else if (PropertySerialized(mask, PropertyIndexes.EnableAntialiasing))
				{
					EnableAntialiasing = archive.ReadBoolean();
				}
	
				if (PropertyDefault(mask, PropertyIndexes.ShadowColor))
				{
					ShadowColor = StyleColor.DefaultValue;
				}
				else if (PropertySerialized(mask, PropertyIndexes.ShadowColor))
				{
					ShadowColor = archive.ReadColor();
				}
			}

			// Flagged only after every value has been read. The archive constructor leaves this
			// unset, so the setters above run before the flag is raised.
			InitializationCompleted = true;
		}

		/// <summary>
		/// Performs necessary actions when the property is disposed.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				// The work is skipped when Disposed is already true. base.Dispose runs in the
				// finally block either way.
				if (!Disposed)
				{
					// Unhooking must come before externalTextProperties is cleared below, because
					// it finds the registration through that field and Root.
					UnhookExternalSourceEvents();
					if (font != null)
					{
						font.Dispose();
						font = null;
					}
					if (color != null)
					{
						color.Dispose();
						color = null;
					}
					if (backgroundColor != null)
					{
						backgroundColor.Dispose();
						backgroundColor = null;
					}
					if (horizontalAlignment != null)
					{
						horizontalAlignment.Dispose();
						horizontalAlignment = null;
					}
					if (verticalAlignment != null)
					{
						verticalAlignment.Dispose();
						verticalAlignment = null;
					}
					if (trimming != null)
					{
						trimming.Dispose();
						trimming = null;
					}
					if (margins != null)
					{
						margins.Dispose();
						margins = null;
					}
					if (wrap != null)
					{
						wrap.Dispose();
						wrap = null;
					}
					if (enableAntialiasing != null)
					{
						enableAntialiasing.Dispose();
						enableAntialiasing = null;
					}
					if (shadowColor != null)
					{
						shadowColor.Dispose();
						shadowColor = null;
					}
	
					externalTextProperties = null;
					// Only the table reference is dropped; the objects that registered here are
					// not notified.
					dependants = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}

		public StringFormat GetStringFormat()
		{
			// Each call returns a new clone of StringFormat.GenericDefault, which the caller owns.
			// Font, colors, margins, shadow and anti-aliasing are not part of the format.
			StringFormat format = StringFormat.GenericDefault.Clone() as StringFormat;

			if (!Wrap)
			{
				format.FormatFlags |= StringFormatFlags.NoWrap;
			}
			else if ((format.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
			{
				format.FormatFlags ^= StringFormatFlags.NoWrap;
			}

			format.Alignment = HorizontalAlignment;
			// VerticalAlignment maps to LineAlignment: Top gives Near, Middle gives Center, Bottom
			// gives Far. Any other value, such as NotSet, keeps the LineAlignment inherited from
			// GenericDefault.
			switch (VerticalAlignment)
			{
				case VerticalAlignment.Top:
					format.LineAlignment = StringAlignment.Near;
					break;
				case VerticalAlignment.Middle:
					format.LineAlignment = StringAlignment.Center;
					break;
				case VerticalAlignment.Bottom:
					format.LineAlignment = StringAlignment.Far;
					break;
			}
			format.Trimming = Trimming;

			return format;
		}

		private void HookExternalSourceEvents()
		{
			// Registering here makes the source forward its change notifications to this object.
			// It happens only when this object's root is a Style, so a TextProperties outside a
			// style tree gets no forwarded notifications.
			if ((externalTextProperties != null) && (Root is Style))
			{
				externalTextProperties.Dependants[this] = true;
			}
		}

		public override void Localize(bool replaceCurrentLocalValue)
		{
			// Afterwards all ten fields exist, each chained to the external source's field where
			// one exists and each listed in InstantiatedProperties. Localize is called on every
			// field with the same flag, in the same attribute order that Serialize uses.
			if (SharedStyle != null)
			{
				OwnerStyle.SharedStyle = null;
			}

			if (font == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.font == null))
				{
					font = new StyleFont("Font", this);
				}
				else
				{
					font = new StyleFont("Font", this, externalTextProperties.font);
				}
				InstantiatedProperties["Font"] = true;
			}
			font.Localize(replaceCurrentLocalValue);
			if (color == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.color == null))
				{
					color = new StyleTextColor("Color", this);
				}
				else
				{
					color = new StyleTextColor("Color", this, externalTextProperties.color);
				}
				InstantiatedProperties["Color"] = true;
			}
			color.Localize(replaceCurrentLocalValue);
			if (backgroundColor == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.backgroundColor == null))
				{
					backgroundColor = new StyleColor("BackgroundColor", this);
				}
				else
				{
					backgroundColor = new StyleColor("BackgroundColor", this, externalTextProperties.backgroundColor);
				}
				InstantiatedProperties["BackgroundColor"] = true;
			}
			backgroundColor.Localize(replaceCurrentLocalValue);
			if (horizontalAlignment == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.horizontalAlignment == null))
				{
					horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", this);
				}
				else
				{
					horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", this, externalTextProperties.horizontalAlignment);
				}
				InstantiatedProperties["HorizontalAlignment"] = true;
			}
			horizontalAlignment.Localize(replaceCurrentLocalValue);
			if (verticalAlignment == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.verticalAlignment == null))
				{
					verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", this);
				}
				else
				{
					verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", this, externalTextProperties.verticalAlignment);
				}
				InstantiatedProperties["VerticalAlignment"] = true;
			}
			verticalAlignment.Localize(replaceCurrentLocalValue);
			if (trimming == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.trimming == null))
				{
					trimming = new StyleStringTrimming("Trimming", this);
				}
				else
				{
					trimming = new StyleStringTrimming("Trimming", this, externalTextProperties.trimming);
				}
				InstantiatedProperties["Trimming"] = true;
			}
			trimming.Localize(replaceCurrentLocalValue);
			if (margins == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.margins == null))
				{
					margins = new StyleMargins2DExtended("Margins", this);
				}
				else
				{
					margins = new StyleMargins2DExtended("Margins", this, externalTextProperties.margins);
				}
				InstantiatedProperties["Margins"] = true;
			}
			margins.Localize(replaceCurrentLocalValue);
			if (wrap == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.wrap == null))
				{
					wrap = new StyleBoolean("Wrap", this);
				}
				else
				{
					wrap = new StyleBoolean("Wrap", this, externalTextProperties.wrap);
				}
				InstantiatedProperties["Wrap"] = true;
			}
			wrap.Localize(replaceCurrentLocalValue);
			if (enableAntialiasing == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.enableAntialiasing == null))
				{
					enableAntialiasing = new StyleBoolean("EnableAntialiasing", this);
				}
				else
				{
					enableAntialiasing = new StyleBoolean("EnableAntialiasing", this, externalTextProperties.enableAntialiasing);
				}
				InstantiatedProperties["EnableAntialiasing"] = true;
			}
			enableAntialiasing.Localize(replaceCurrentLocalValue);
			if (shadowColor == null)
			{
				if ((externalTextProperties == null) || (externalTextProperties.shadowColor == null))
				{
					shadowColor = new StyleColor("ShadowColor", this);
				}
				else
				{
					shadowColor = new StyleColor("ShadowColor", this, externalTextProperties.shadowColor);
				}
				InstantiatedProperties["ShadowColor"] = true;
			}
			shadowColor.Localize(replaceCurrentLocalValue);
		}

		/// <summary>
		/// Compares effective values with source and localizes only the attributes that differ,
		/// always passing false for replaceCurrentLocalValue. No value is taken from source.
		/// Example: if Wrap resolves to true here and to false in source, only the wrap field is
		/// created if needed and then localized.
		/// </summary>
		public void LocalizeDifference(TextProperties source)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (SharedStyle != null)
			{
				OwnerStyle.SharedStyle = null;
			}

			// Difference from current source to the new local values
			if (Font != source.Font)
			{
				if (font == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.font == null))
					{
						font = new StyleFont("Font", this);
					}
					else
					{
						font = new StyleFont("Font", this, externalTextProperties.font);
					}
					InstantiatedProperties["Font"] = true;
				}

				font.Localize(false);
			}
			if (Color != source.Color)
			{
				if (color == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.color == null))
					{
						color = new StyleTextColor("Color", this);
					}
					else
					{
						color = new StyleTextColor("Color", this, externalTextProperties.color);
					}
					InstantiatedProperties["Color"] = true;
				}

				color.Localize(false);
			}
			if (BackgroundColor != source.BackgroundColor)
			{
				if (backgroundColor == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.backgroundColor == null))
					{
						backgroundColor = new StyleColor("BackgroundColor", this);
					}
					else
					{
						backgroundColor = new StyleColor("BackgroundColor", this, externalTextProperties.backgroundColor);
					}
					InstantiatedProperties["BackgroundColor"] = true;
				}

				backgroundColor.Localize(false);
			}
			if (HorizontalAlignment != source.HorizontalAlignment)
			{
				if (horizontalAlignment == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.horizontalAlignment == null))
					{
						horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", this);
					}
					else
					{
						horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", this, externalTextProperties.horizontalAlignment);
					}
					InstantiatedProperties["HorizontalAlignment"] = true;
				}

				horizontalAlignment.Localize(false);
			}
			if (VerticalAlignment != source.VerticalAlignment)
			{
				if (verticalAlignment == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.verticalAlignment == null))
					{
						verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", this);
					}
					else
					{
						verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", this, externalTextProperties.verticalAlignment);
					}
					InstantiatedProperties["VerticalAlignment"] = true;
				}

				verticalAlignment.Localize(false);
			}
			if (Trimming != source.Trimming)
			{
				if (trimming == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.trimming == null))
					{
						trimming = new StyleStringTrimming("Trimming", this);
					}
					else
					{
						trimming = new StyleStringTrimming("Trimming", this, externalTextProperties.trimming);
					}
					InstantiatedProperties["Trimming"] = true;
				}

				trimming.Localize(false);
			}
			if (Margins != source.Margins)
			{
				if (margins == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.margins == null))
					{
						margins = new StyleMargins2DExtended("Margins", this);
					}
					else
					{
						margins = new StyleMargins2DExtended("Margins", this, externalTextProperties.margins);
					}
					InstantiatedProperties["Margins"] = true;
				}

				margins.Localize(false);
			}
			if (Wrap != source.Wrap)
			{
				if (wrap == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.wrap == null))
					{
						wrap = new StyleBoolean("Wrap", this);
					}
					else
					{
						wrap = new StyleBoolean("Wrap", this, externalTextProperties.wrap);
					}
					InstantiatedProperties["Wrap"] = true;
				}

				wrap.Localize(false);
			}
			if (EnableAntialiasing != source.EnableAntialiasing)
			{
				if (enableAntialiasing == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.enableAntialiasing == null))
					{
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this);
					}
					else
					{
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this, externalTextProperties.enableAntialiasing);
					}
					InstantiatedProperties["EnableAntialiasing"] = true;
				}

				enableAntialiasing.Localize(false);
			}
			if (ShadowColor != source.ShadowColor)
			{
				if (shadowColor == null)
				{
					if ((externalTextProperties == null) || (externalTextProperties.shadowColor == null))
					{
						shadowColor = new StyleColor("ShadowColor", this);
					}
					else
					{
						shadowColor = new StyleColor("ShadowColor", this, externalTextProperties.shadowColor);
					}
					InstantiatedProperties["ShadowColor"] = true;
				}

				shadowColor.Localize(false);
			}
		}

		/// <summary>
		/// Copies source's effective values into this object's local layers through the setters.
		/// With replaceCurrentLocalValue false, an attribute already local here keeps its value;
		/// with true, every attribute is overwritten. Either way, all ten fields exist once the
		/// call returns.
		/// </summary>
		public void LocalizeFrom(TextProperties source, bool replaceCurrentLocalValue)
		{
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}

			if (SharedStyle != null)
			{
				OwnerStyle.SharedStyle = null;
			}

			// Set the local values
			if (replaceCurrentLocalValue || (font == null) || (!font.IsLocal))
			{
				Font = source.Font;
			}
			if (replaceCurrentLocalValue || (color == null) || (!color.IsLocal))
			{
				Color = source.Color;
			}
			if (replaceCurrentLocalValue || (backgroundColor == null) || (!backgroundColor.IsLocal))
			{
				BackgroundColor = source.BackgroundColor;
			}
			if (replaceCurrentLocalValue || (horizontalAlignment == null) || (!horizontalAlignment.IsLocal))
			{
				HorizontalAlignment = source.HorizontalAlignment;
			}
			if (replaceCurrentLocalValue || (verticalAlignment == null) || (!verticalAlignment.IsLocal))
			{
				VerticalAlignment = source.VerticalAlignment;
			}
			if (replaceCurrentLocalValue || (trimming == null) || (!trimming.IsLocal))
			{
				Trimming = source.Trimming;
			}
			if (replaceCurrentLocalValue || (margins == null) || (!margins.IsLocal))
			{
				Margins = source.Margins;
			}
			if (replaceCurrentLocalValue || (wrap == null) || (!wrap.IsLocal))
			{
				Wrap = source.Wrap;
			}
			if (replaceCurrentLocalValue || (enableAntialiasing == null) || (!enableAntialiasing.IsLocal))
			{
				EnableAntialiasing = source.EnableAntialiasing;
			}
			if (replaceCurrentLocalValue || (shadowColor == null) || (!shadowColor.IsLocal))
			{
				ShadowColor = source.ShadowColor;
			}
		}

		/// <summary>
		/// Merges this style property with another style property. Merging occurs at the local value level honoring priority determined by merge order.
		/// </summary>
		/// <param name="mergeWith">The style property to merge the current property with.</param>
		/// <param name="parent">Parent for the style property that is the result of the merge operation.</param>
		/// <returns>The result of merging the two style properties.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			// Uses a direct cast, so a style property of another type throws InvalidCastException
			// rather than arriving as null.
			return Merge((TextProperties)mergeWith, parent);
		}

		/// <summary>
		/// Merges this style property with another text properties. Merging occurs at the local value level honoring priority determined by merge order.
		/// </summary>
		/// <param name="mergeWith">The text properties to merge the current properties with.</param>
		/// <param name="parent">Parent for the text properties that is the result of the merge operation.</param>
		/// <returns>The result of merging the two text properties.</returns>
		public TextProperties Merge(TextProperties mergeWith, BaseStyleProperty parent)
		{
			TextProperties mergedTextProperties = null;

			// Special case. If we are merging with the same text properties, just do cloning
			if (this == mergeWith)
			{
				mergedTextProperties = Clone() as TextProperties;
				// SetParent is needed because Clone keeps this object's own parent.
				mergedTextProperties.SetParent(parent);

				return mergedTextProperties;
			}

			// If the styles are the same or if the styles match propagate this operation to the styles
			Style baseStyle = SharedStyle;
			Style localMergeStyle = mergeWith.SharedStyle;
			if ((baseStyle != null) && (baseStyle == localMergeStyle))
			{
				// Special case. If we are merging with the styles, just do cloning
				mergedTextProperties = Clone() as TextProperties;
				mergedTextProperties.SetParent(parent);

				return mergedTextProperties;
			}
			// When exactly one side has a shared style, or both have different ones, the merge
			// restarts with each shared style's TextProperties in place of that side. A side
			// attached to a shared style therefore contributes the shared values, not its own
			// fields.
			if (baseStyle != null)
			{
				if (localMergeStyle != null)
				{
					return baseStyle.TextProperties.Merge(localMergeStyle.TextProperties, parent);
				}

				return baseStyle.TextProperties.Merge(mergeWith, parent);
			}
			if (localMergeStyle != null)
			{
				return Merge(localMergeStyle.TextProperties, parent);
			}

			// The result keeps this object's name unless that name is empty, in which case
			// mergeWith's name is used. Example: "" merged with "Caption" gives "Caption".
			string mergedName = ((Name.Length > 0) || (Name == mergeWith.Name)) ? Name : mergeWith.Name;
			// Only this object's external source carries over; mergeWith's source is ignored. The
			// constructor chosen below depends on whether parent and that source are present.
			TextProperties mergedExternalTextProperties = externalTextProperties;
			if (parent != null)
			{
				if (mergedExternalTextProperties != null)
				{
					mergedTextProperties = new TextProperties(mergedName, parent, mergedExternalTextProperties);
				}
				else
				{
					mergedTextProperties = new TextProperties(mergedName, parent);
				}
			}
			else
			{
				if (mergedExternalTextProperties != null)
				{
					mergedTextProperties = new TextProperties(mergedName, mergedExternalTextProperties);
				}
				else
				{
					mergedTextProperties = new TextProperties(mergedName);
				}
			}

			// Calculate the font property
			if ((font != null) && (mergeWith.font != null))
			{
				mergedTextProperties.font = font.Merge(mergeWith.font, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["Font"] = true;
			}
			else if (font != null)
			{
				if (mergedTextProperties.font == null)
				{
					mergedTextProperties.font = new StyleFont("Font", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Font"] = true;
				}
				font.CopyValue(mergedTextProperties.font);
			}
			else if (mergeWith.font != null)
			{
				if (mergedTextProperties.font == null)
				{
					mergedTextProperties.font = new StyleFont("Font", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Font"] = true;
				}
				mergeWith.font.CopyValue(mergedTextProperties.font);
			}

			// Calculate the color property
			if ((color != null) && (mergeWith.color != null))
			{
				mergedTextProperties.color = color.Merge(mergeWith.color, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["Color"] = true;
			}
			else if (color != null)
			{
				if (mergedTextProperties.color == null)
				{
					mergedTextProperties.color = new StyleTextColor("Color", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Color"] = true;
				}
				color.CopyValue(mergedTextProperties.color);
			}
			else if (mergeWith.color != null)
			{
				if (mergedTextProperties.color == null)
				{
					mergedTextProperties.color = new StyleTextColor("Color", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Color"] = true;
				}
				mergeWith.color.CopyValue(mergedTextProperties.color);
			}

			// Calculate the background color property
			if ((backgroundColor != null) && (mergeWith.backgroundColor != null))
			{
				mergedTextProperties.backgroundColor = backgroundColor.Merge(mergeWith.backgroundColor, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["BackgroundColor"] = true;
			}
			else if (backgroundColor != null)
			{
				if (mergedTextProperties.backgroundColor == null)
				{
					mergedTextProperties.backgroundColor = new StyleColor("BackgroundColor", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["BackgroundColor"] = true;
				}
				backgroundColor.CopyValue(mergedTextProperties.backgroundColor);
			}
			else if (mergeWith.backgroundColor != null)
			{
				if (mergedTextProperties.backgroundColor == null)
				{
					mergedTextProperties.backgroundColor = new StyleColor("BackgroundColor", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["BackgroundColor"] = true;
				}
				mergeWith.backgroundColor.CopyValue(mergedTextProperties.backgroundColor);
			}

			// Calculate the horizontal alignment property
			if ((horizontalAlignment != null) && (mergeWith.horizontalAlignment != null))
			{
				mergedTextProperties.horizontalAlignment = horizontalAlignment.Merge(mergeWith.horizontalAlignment, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["HorizontalAlignment"] = true;
			}
			else if (horizontalAlignment != null)
			{
				if (mergedTextProperties.horizontalAlignment == null)
				{
					mergedTextProperties.horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["HorizontalAlignment"] = true;
				}
				horizontalAlignment.CopyValue(mergedTextProperties.horizontalAlignment);
			}
			else if (mergeWith.horizontalAlignment != null)
			{
				if (mergedTextProperties.horizontalAlignment == null)
				{
					mergedTextProperties.horizontalAlignment = new StyleStringAlignment("HorizontalAlignment", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["HorizontalAlignment"] = true;
				}
				mergeWith.horizontalAlignment.CopyValue(mergedTextProperties.horizontalAlignment);
			}

			// Calculate the vertical alignment property
			if ((verticalAlignment != null) && (mergeWith.verticalAlignment != null))
			{
				mergedTextProperties.verticalAlignment = verticalAlignment.Merge(mergeWith.verticalAlignment, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["VerticalAlignment"] = true;
			}
			else if (verticalAlignment != null)
			{
				if (mergedTextProperties.verticalAlignment == null)
				{
					mergedTextProperties.verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["VerticalAlignment"] = true;
				}
				verticalAlignment.CopyValue(mergedTextProperties.verticalAlignment);
			}
			else if (mergeWith.verticalAlignment != null)
			{
				if (mergedTextProperties.verticalAlignment == null)
				{
					mergedTextProperties.verticalAlignment = new StyleVerticalAlignment("VerticalAlignment", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["VerticalAlignment"] = true;
				}
				mergeWith.verticalAlignment.CopyValue(mergedTextProperties.verticalAlignment);
			}

			// Calculate the trimming property
			if ((trimming != null) && (mergeWith.trimming != null))
			{
				mergedTextProperties.trimming = trimming.Merge(mergeWith.trimming, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["Trimming"] = true;
			}
			else if (trimming != null)
			{
				if (mergedTextProperties.trimming == null)
				{
					mergedTextProperties.trimming = new StyleStringTrimming("Trimming", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Trimming"] = true;
				}
				trimming.CopyValue(mergedTextProperties.trimming);
			}
			else if (mergeWith.trimming != null)
			{
				if (mergedTextProperties.trimming == null)
				{
					mergedTextProperties.trimming = new StyleStringTrimming("Trimming", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Trimming"] = true;
				}
				mergeWith.trimming.CopyValue(mergedTextProperties.trimming);
			}

			// Calculate the margins property
			if ((margins != null) && (mergeWith.margins != null))
			{
				mergedTextProperties.margins = margins.Merge(mergeWith.margins, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["Margins"] = true;
			}
			else if (margins != null)
			{
				if (mergedTextProperties.margins == null)
				{
					mergedTextProperties.margins = new StyleMargins2DExtended("Margins", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Margins"] = true;
				}
				margins.CopyValue(mergedTextProperties.margins);
			}
			else if (mergeWith.margins != null)
			{
				if (mergedTextProperties.margins == null)
				{
					mergedTextProperties.margins = new StyleMargins2DExtended("Margins", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Margins"] = true;
				}
				mergeWith.margins.CopyValue(mergedTextProperties.margins);
			}

			// Calculate the Wrap property
			if ((wrap != null) && (mergeWith.wrap != null))
			{
				mergedTextProperties.wrap = wrap.Merge(mergeWith.wrap, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["Wrap"] = true;
			}
			else if (wrap != null)
			{
				if (mergedTextProperties.wrap == null)
				{
					mergedTextProperties.wrap = new StyleBoolean("Wrap", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Wrap"] = true;
				}
				wrap.CopyValue(mergedTextProperties.wrap);
			}
			else if (mergeWith.wrap != null)
			{
				if (mergedTextProperties.wrap == null)
				{
					mergedTextProperties.wrap = new StyleBoolean("Wrap", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["Wrap"] = true;
				}
				mergeWith.wrap.CopyValue(mergedTextProperties.wrap);
			}

			// Calculate the anti-aliasing property
			if ((enableAntialiasing != null) && (mergeWith.enableAntialiasing != null))
			{
				mergedTextProperties.enableAntialiasing = enableAntialiasing.Merge(mergeWith.enableAntialiasing, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["EnableAntialiasing"] = true;
			}
			else if (enableAntialiasing != null)
			{
				if (mergedTextProperties.enableAntialiasing == null)
				{
					mergedTextProperties.enableAntialiasing = new StyleBoolean("EnableAntialiasing", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["EnableAntialiasing"] = true;
				}
				enableAntialiasing.CopyValue(mergedTextProperties.enableAntialiasing);
			}
			else if (mergeWith.enableAntialiasing != null)
			{
				if (mergedTextProperties.enableAntialiasing == null)
				{
					mergedTextProperties.enableAntialiasing = new StyleBoolean("EnableAntialiasing", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["EnableAntialiasing"] = true;
				}
				mergeWith.enableAntialiasing.CopyValue(mergedTextProperties.enableAntialiasing);
			}

			// Calculate the shadow color property
			if ((shadowColor != null) && (mergeWith.shadowColor != null))
			{
				mergedTextProperties.shadowColor = shadowColor.Merge(mergeWith.shadowColor, mergedTextProperties);
				mergedTextProperties.InstantiatedProperties["ShadowColor"] = true;
			}
			else if (shadowColor != null)
			{
				if (mergedTextProperties.shadowColor == null)
				{
					mergedTextProperties.shadowColor = new StyleColor("ShadowColor", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["ShadowColor"] = true;
				}
				shadowColor.CopyValue(mergedTextProperties.shadowColor);
			}
			else if (mergeWith.shadowColor != null)
			{
				if (mergedTextProperties.shadowColor == null)
				{
					mergedTextProperties.shadowColor = new StyleColor("ShadowColor", mergedTextProperties);
					mergedTextProperties.InstantiatedProperties["ShadowColor"] = true;
				}
				mergeWith.shadowColor.CopyValue(mergedTextProperties.shadowColor);
			}

			return mergedTextProperties;
		}

		private void OnExternalSourceValueChanged(object source, StylePropertyValueChangedEventArgs e)
		{
			// Events from an object that is no longer this instance's source are ignored. An event
			// is re-raised only when this object has not instantiated the attribute named by
			// e.Source.Name, because a created field takes precedence over the source in the
			// getters.
			if (source == externalTextProperties)
			{
				if ((instantiatedProperties == null) || (!instantiatedProperties.Contains(e.Source.Name)))
				{
					RaiseValueChangedEvent(e.Source);
				}
			}
		}

		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e)
		{
			// Uses the same source and name filter as OnExternalSourceValueChanged, applied to the
			// changing notification.
			if (sender == externalTextProperties)
			{
				if ((instantiatedProperties == null) || (!instantiatedProperties.Contains(e.Source.Name)))
				{
					RaiseValueChangingEvent(e.Source);
				}
			}
		}

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			// Base handling runs first, then each dependant is told. OnValueChanging uses the
			// reverse order, so dependants hear of a pending change before the base handling runs.
			// Forwarding is skipped while Deserializing and when nothing has ever registered.
			base.OnValueChanged(e);

			if ((!Deserializing) && (dependants != null))
			{
				// Each dependant applies its own filter and decides for itself whether to
				// re-raise.
				foreach(TextProperties text in dependants.Keys)
				{
					text.OnExternalSourceValueChanged(this, e);
				}
			}
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			if ((!Deserializing) && (dependants != null))
			{
				foreach(TextProperties text in dependants.Keys)
				{
					text.OnExternalSourceValueChanging(this, e);
				}
			}

			base.OnValueChanging(e);
		}

		/// <summary>
		/// Determines if the property was set to use the default.
		/// </summary>
		/// <param name="completePropertyMask">The bit mask where the entire property collection mask is encoded.</param>
		/// <param name="index">The index of the property within the collection.</param>
		[Description("Determines if the property was set to use the default.")]
		private bool PropertyDefault(int completePropertyMask, PropertyIndexes index)
		{
			// Extracts a two-bit slot by shifting right by 2 times the index and masking with 0x3;
			// code 1 marks a default. Example: Wrap is index 8, so bits 16-17 are tested. For mask
			// 0x10000, (0x10000 >> 16) & 3 = 1, which gives true.
			return (((completePropertyMask >> ((int)index * 2)) & 0x3) == 1);
		}

		public bool PropertyHasLocalValue(string propertyName)
		{
			Style style = SharedStyle;
			if (style != null)
			{
				return style.TextProperties.PropertyHasLocalValue(propertyName);
			}

			// Without a shared style, the result is true only when the name is instantiated here
			// and StylePropertyHelper reports a local value for it.
			return ((instantiatedProperties != null) && (instantiatedProperties.Contains(propertyName)) && StylePropertyHelper.CompositeTypePropertyHasLocalValue(this, propertyName));
		}

		/// <summary>
		/// Determines if the property was serialized.
		/// </summary>
		/// <param name="completePropertyMask">The bit mask where the entire property collection mask is encoded.</param>
		/// <param name="index">The index of the property within the collection.</param>
		[Description("Determines if the property was serialized.")]
		private bool PropertySerialized(int completePropertyMask, PropertyIndexes index)
		{
			// Extracts the same slot as PropertyDefault, but code 3 marks a value that follows in
			// the stream. Example: ShadowColor is index 7, so bits 14-15 are tested. For mask
			// 0xC000, (0xC000 >> 14) & 3 = 3, which gives true.
			return ((completePropertyMask >> ((int)index * 2)) & 0x3) == 3;
		}

		public void ResetBackgroundColor()
		{
			// The owner is detached whenever the shared style's TextProperties has created this
			// attribute's field, even if that field holds no local value. After that, only this
			// object's own local layer is cleared, and the field stays allocated.
			if ((SharedStyle != null) && (SharedStyle.TextProperties.backgroundColor != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (backgroundColor != null)
			{
				backgroundColor.ClearLocalValue();
			}
		}

		public void ResetColor()
		{
			// The remaining Reset methods repeat the ResetBackgroundColor pattern, each for its
			// own attribute field.
			if ((SharedStyle != null) && (SharedStyle.TextProperties.color != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (color != null)
			{
				color.ClearLocalValue();
			}
		}

		public void ResetEnableAntialiasing()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.enableAntialiasing != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (enableAntialiasing != null)
			{
				enableAntialiasing.ClearLocalValue();
			}
		}

		public void ResetFont()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.font != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (font != null)
			{
				font.ClearLocalValue();
			}
		}

		public void ResetHorizontalAlignment()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.horizontalAlignment != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (horizontalAlignment != null)
			{
				horizontalAlignment.ClearLocalValue();
			}
		}

		public void ResetMargins()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.margins != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (margins != null)
			{
				margins.ClearLocalValue();
			}
		}

		public void ResetShadowColor()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.shadowColor != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (shadowColor != null)
			{
				shadowColor.ClearLocalValue();
			}
		}

		public void ResetTrimming()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.trimming != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (trimming != null)
			{
				trimming.ClearLocalValue();
			}
		}

		public void ResetVerticalAlignment()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.verticalAlignment != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (verticalAlignment != null)
			{
				verticalAlignment.ClearLocalValue();
			}
		}

		public void ResetWrap()
		{
			if ((SharedStyle != null) && (SharedStyle.TextProperties.wrap != null))
			{
				OwnerStyle.SharedStyle = null;
			}

			if (wrap != null)
			{
				wrap.ClearLocalValue();
			}
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The archive used to serialize the object data.</param>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			base.Serialize(archive);

			archive.WriteVersion(1, 0, 0, 5);

			// A null name, like the default "TextProperties", writes only a false flag, and
			// Deserialize then restores the default name.
			bool emittingName = (Name != null) && (string.Compare(Name, "TextProperties") != 0);

			archive.Write(emittingName);
			if (emittingName)
			{
				archive.Write(Name);
			}

			// Attributes with no field or no local layer add no bits, so they read back as unset.
			int mask = 0;
			if ((instantiatedProperties != null) && (instantiatedProperties.Count > 0))
			{
				StyleSerializationMask serializationMask;

				// A local value equal to the type default is flagged LocalValueDefault and gets no
				// payload. Any other local value is flagged LocalValueSerialized and is written
				// after the mask.
				if ((font != null) && (font.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					// For Font, == compares references, so only the DefaultValue object itself is
					// recorded as a default.
					if (font.Local == StyleFont.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.Font);
				}
				if ((color != null) && (color.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (color.Local == StyleTextColor.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.Color);
				}
				if ((backgroundColor != null) && (backgroundColor.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (backgroundColor.Local == StyleColor.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.BackgroundColor);
				}
				if ((horizontalAlignment != null) && (horizontalAlignment.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (horizontalAlignment.Local == StyleStringAlignment.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.HorizontalAlignment);
				}
				if ((verticalAlignment != null) && (verticalAlignment.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (verticalAlignment.Local == StyleVerticalAlignment.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.VerticalAlignment);
				}
				if ((trimming != null) && (trimming.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (trimming.Local == StyleStringTrimming.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.Trimming);
				}
				if ((margins != null) && (margins.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (margins.Local == StyleMargins2DExtended.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.Margins);
				}
				if ((wrap != null) && (wrap.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					// For Wrap and EnableAntialiasing, a local true is recorded as the default
					// code, which Deserialize turns back into true; a local false is written out
					// as a payload.
					if (wrap.Local)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.Wrap);
				}
				if ((enableAntialiasing != null) && (enableAntialiasing.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (enableAntialiasing.Local)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.EnableAntialiasing);
				}
				if ((shadowColor != null) && (shadowColor.IsLocal))
				{
					serializationMask = StyleSerializationMask.NoLocalValue;
					if (shadowColor.Local == StyleColor.DefaultValue)
					{
						serializationMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, PropertyIndexes.ShadowColor);
				}

				// The mask is written before any payload. Payload writes are gated by
				// PropertySerialized, the same test Deserialize uses, so writer and reader agree
				// as long as LocalValueSerialized shifts to code 3 and LocalValueDefault to code
				// 1.
				archive.Write(mask);

				if (PropertySerialized(mask, PropertyIndexes.Font))
				{
					archive.Write(font.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.Color))
				{
					archive.Write(color.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.BackgroundColor))
				{
					archive.Write(backgroundColor.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.HorizontalAlignment))
				{
					archive.Write((int)horizontalAlignment.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.VerticalAlignment))
				{
					archive.Write((int)verticalAlignment.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.Trimming))
				{
					archive.Write((int)trimming.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.Margins))
				{
					DomSerializationHelper.WriteMargins2DExtended(archive, margins.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.Wrap))
				{
					archive.Write(wrap.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.EnableAntialiasing))
				{
					archive.Write(enableAntialiasing.Local);
				}
				if (PropertySerialized(mask, PropertyIndexes.ShadowColor))
				{
					archive.Write(shadowColor.Local);
				}
			}
			else
			{
				// With nothing instantiated, a bare zero mask is written, and Deserialize reads it
				// as "no local values".
				archive.Write(mask);
			}
		}

		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// Converts with as, so a source of another type arrives as null and detaches this
			// object from any external source.
			SetExternalSource(external as TextProperties, keepLocalValue);
		}

		public void SetExternalSource(TextProperties external, bool keepLocalValue)
		{
			if (SharedStyle != null)
			{
				OwnerStyle.SharedStyle = null;
			}

			// There are two modes. With nothing instantiated, every read below the shared style
			// falls through to the source or the default, so swapping the source is announced by
			// one changing/changed pair naming this object. With some fields created, the swap
			// raises no pair; instead each created field is re-pointed as described below.
			bool fireEvents = ((instantiatedProperties == null) || (instantiatedProperties.Count == 0));

			// Set up the hooks
			if (externalTextProperties != external)
			{
				if (fireEvents)
				{
					RaiseValueChangingEvent(this);
				}

				UnhookExternalSourceEvents();
				externalTextProperties = external;
				HookExternalSourceEvents();

				if (fireEvents)
				{
					RaiseValueChangedEvent(this);
				}
			}

			if (!fireEvents)
			{
				// Events are delayed across all re-pointing calls and released by the matching
				// call below. Each created field is re-pointed at the new source's matching field,
				// or at null when the source or that field is missing, and keepLocalValue is
				// passed on.
				DelayValueChangedEvent(true, true);

				if (font != null)
				{
					font.SetExternalSource((external == null) ? null : external.font, keepLocalValue);
				}
				if (color != null)
				{
					color.SetExternalSource((external == null) ? null : external.color, keepLocalValue);
				}
				if (backgroundColor != null)
				{
					backgroundColor.SetExternalSource((external == null) ? null : external.backgroundColor, keepLocalValue);
				}
				if (horizontalAlignment != null)
				{
					horizontalAlignment.SetExternalSource((external == null) ? null : external.horizontalAlignment, keepLocalValue);
				}
				if (verticalAlignment != null)
				{
					verticalAlignment.SetExternalSource((external == null) ? null : external.verticalAlignment, keepLocalValue);
				}
				if (trimming != null)
				{
					trimming.SetExternalSource((external == null) ? null : external.trimming, keepLocalValue);
				}
				if (margins != null)
				{
					margins.SetExternalSource((external == null) ? null : external.margins, keepLocalValue);
				}
				if (wrap != null)
				{
					wrap.SetExternalSource((external == null) ? null : external.wrap, keepLocalValue);
				}
				if (enableAntialiasing != null)
				{
					enableAntialiasing.SetExternalSource((external == null) ? null : external.enableAntialiasing, keepLocalValue);
				}
				if (shadowColor != null)
				{
					shadowColor.SetExternalSource((external == null) ? null : external.shadowColor, keepLocalValue);
				}

				DelayValueChangedEvent(false, true);
			}
		}

		/// <summary>
		/// Shifts the property mask over for the given index.
		/// </summary>
		/// <param name="propertyMask">The bit mask where the entire property collection mask is encoded.</param>
		/// <param name="index">The index of the property within the collection.</param>
		[Description("Shifts the property mask over for the given index.")]
		private int ShiftPropertyMask(StyleSerializationMask propertyMask, PropertyIndexes index)
		{
			// The inverse of the slot extraction: places a two-bit code at bit 2 times index.
			// Example: for Margins (index 5) the code is shifted left by 10, so code 3 becomes
			// 0xC00.
			return ((int)propertyMask << ((int)index * 2));
		}

		private void UnhookExternalSourceEvents()
		{
			// Mirrors HookExternalSourceEvents, including the Root is Style condition. It reads
			// the source's raw dependants field, so no table is created just to remove an entry.
			if ((externalTextProperties != null) && (externalTextProperties.dependants != null) && (Root is Style))
			{
				externalTextProperties.dependants.Remove(this);
			}
		}

		#endregion Methods

	}
}
