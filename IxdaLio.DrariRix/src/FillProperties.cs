/*
 * Holds the fill settings of a style as nine sub-property objects that are created lazily, and
 * resolves each value through layers: a shared style of the owning Style, then the local
 * sub-property, then an external FillProperties used as fallback, and finally a built-in default.
 * Every setter detaches any shared style, creates its sub-property on first write (linked to the
 * external's matching sub-property when there is one) and records the property name in a table.
 * Serialization, comparison and event forwarding all consult that table. An external source keeps
 * a table of its dependants and forwards value-changing and value-changed events to each one; a
 * dependant re-raises them only for property names it has not instantiated. Serialize and
 * Deserialize exchange a versioned header and a packed two-bits-per-property mask, followed by the
 * values marked as serialized, in a fixed order. While the auto-update flag is on, writing
 * GradientType, HatchType or Image can also rewrite Type.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using IxdaLio.Utility;
using IxdaLio.Serialization;
using Geometry2D = IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Indicates whether a FillProperties object is solid, gradient, hatch, or has an image. 
	/// </summary>
	public enum FillType
	{
		/// <summary>
		/// The FillProperties object fills areas with a solid color.
		/// </summary>
		Solid,
		/// <summary>
		/// The FillProperties object fills areas with a gradient color pattern.
		/// </summary>
		Gradient,
		/// <summary>
		/// The FillProperties object fills areas with a hatch pattern.
		/// </summary>
		Hatch,
		/// <summary>
		/// The FillProperties object fills areas using an image.
		/// </summary>
		Image,
		/// <summary>
		/// The FillProperties object does not fill areas.
		/// </summary>
		None
	}
	
	/// <summary>
	/// This class describes the fill properties of a Style. FillProperties are used to fill (paint) graphical primitives. Within
	/// the object model these are created and owned by a Style object and are not used on its own.
	/// </summary>
	/// <remarks>
	/// <para>Fill properties are aggregated within a layered <see cref="Style"/> object. <b>To draw shapes using any of the fill
	/// types (Hatch, Image, Gradient, Solid) the shape's LineProperties.Width property must be greater than 0. For example, in the case of a
	///	<see cref="IxdaLio.CycadDOM.Graphs.Rectangle">Rectangle</see>, the RenderProperties.StrokeRectangle method draws the fill type after setting pen properties
	/// regardless of the state of LineProperties.Width.</b> The RenderProperties.StrokeRectangle method draws the fill properties
	/// followed by the stroke properties. To render a shape's fill without constraints it is necessary to override that shape's
	/// Render method and handle the shape's style by calling RenderProperties.FillRectangle or some other similar method that renders
	/// the style without restriction.</para>
	/// <para>The effective properties of a Style consist of, from the outer most layer to the inner most layer, 
	/// its local properties followed by the style it grafts followed by the cached style (refer to <see cref="Style"/>).
	/// FillProperties within a Style and/or StyleGraft object that do not contain a local value will take on those properties
	/// of the next inner layer. This can be confusing so it is recommended to view this <a href="../../sample/IxdaLio/Styles.htm">sample</a> that
	/// demonstrates layering with an ASP.NET page.</para>
	/// <para>This object inherits objects of type <see cref="BaseStyleProperty"/> which is a <see cref="StructuredSerializableObject"/>.
	/// This object must be constructed with an implementation of a <see cref="StructuredSerializationArchive"/> and not simply with <see cref="System.Runtime.Serialization.Formatters.Binary.BinaryFormatter"/> or <see cref="System.Runtime.Serialization.Formatters.Soap.SoapFormatter"/>.</para>
	/// </remarks>
	/// <example>
	/// Create a FillProperties object and set the fill type to gradient and the gradient color.
	/// <code>
	/// using System;
	/// using System.Drawing;
	/// using System.Drawing.Imaging;
	/// using System.Drawing.Text;
	/// using IxdaLio.CycadDOM;
	/// using IxdaLio.CycadDOM.Logs;
	/// using IxdaLio.CycadDOM.Graphs;
	/// using IxdaLio.CycadDOM.Text;
	/// using IxdaLio.CycadDOM.Tables;
	/// using IxdaLio.Serialization;
	/// using Image = IxdaLio.CycadDOM.Geometry2D.ImageDescriptor;
	/// 
	/// public class MyFillProperties
	/// {
	///		public static void SetFillProperties()
	///		{
	///			FillProperties fillProperties = new FillProperties();
	///			fillProperties.Type = type;
	/// 
	///			// argbStart and argbEnd must be of type System.Drawing.Color.
	///			fillProperties.Color = Color.FromArgb(argbStart);
	///			fillProperties.EndColor = Color.FromArgb(argbEnd);
	///		}
	/// }
	/// </code>
	/// </example>
	[TypeConverter(typeof(IxdaLio.DrariRix.Design.FillPropertiesConverter))]
	[DefaultProperty("Color")]
	public sealed class FillProperties : BaseStyleProperty, ICompositeTypeStyleProperty 
	{
		/// <summary>
		/// Slot numbers for the serialization mask. Each property owns the two bits starting at
		/// index × 2, so the nine slots span bits 0 through 17. Serialize, Deserialize,
		/// PropertyDefault, PropertySerialized and ShiftPropertyMask all use these numbers, so
		/// changing one moves where existing archives are read from.
		/// </summary>
		[Description("Property Indexes enumeration.")]
		private enum PropertyIndexes : int
		{
			[Description("The this.type field.")]
			Type = 0,
			[Description("The this.color field.")]
			Color = 1,
			[Description("The this.endColor field.")]
			EndColor = 2,
			[Description("The this.hatchType field.")]
			HatchType = 3,
			[Description("The this.gradientType field.")]
			GradientType = 4,
			[Description("The this.enableGammaCorrection field.")]
			EnableGammaCorrection = 5,
			[Description("The this.image field.")]
			Image = 6,
			[Description("The this.imageWrapMode field.")]
			ImageWrapMode = 7,
			/// <summary>
			/// Highest slot: 8 × 2 = 16, so ShadowColor's pair occupies bits 16 and 17 of the mask.
			/// </summary>
			[Description("The this.shadowColor field.")]
			ShadowColor = 8
		}

		/// <summary>
		/// When true, the GradientType, HatchType and Image setters and their Reset methods also
		/// adjust Type. Deserialize and LocalizeFrom switch it off while they assign values, so a
		/// Type they set is not overwritten by those side effects.
		/// </summary>
		private bool autoUpdateType;
		/// <summary>
		/// Each sub-property field stays null until it is first written, localized, copied or
		/// merged. While it is null, the getters read the value from the external source or fall
		/// back to the type's default.
		/// </summary>
		private StyleFillColor color;
		/// <summary>
		/// Set of FillProperties objects that use this instance as their external source, kept as
		/// Hashtable keys with the value true. Entries are added by the dependants'
		/// HookExternalSourceEvents and removed by their UnhookExternalSourceEvents.
		/// </summary>
		private Hashtable dependants;
		private StyleBoolean enableGammaCorrection;
		private StyleFillEndColor endColor;
		/// <summary>
		/// Fallback FillProperties consulted by every getter for any sub-property that is not
		/// instantiated here. Its own getters apply the same chain, so lookups can pass through
		/// several externals.
		/// </summary>
		private FillProperties externalFillProperties;
		private StyleGradientType gradientType;
		private StyleHatchType hatchType;
		/// <summary>
		/// Image sub-property; image values are compared by reference everywhere in this class.
		/// </summary>
		private StyleImage image;
		private StyleWrapMode imageWrapMode;
		/// <summary>
		/// Names of the instantiated sub-properties ("Color", "Type" and so on) as keys. They must
		/// match the names given to the sub-property constructors, because event forwarding
		/// compares them with e.Source.Name and the helper calls look properties up by them.
		/// </summary>
		private Hashtable instantiatedProperties;
		private StyleColor shadowColor;
		/// <summary>
		/// Type sub-property. Besides direct writes, it is assigned by the auto-update logic of
		/// GradientType, HatchType and Image.
		/// </summary>
		private StyleFillType type;

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with no external style or parent specified.
		/// </summary>
		public FillProperties()
			: base( "FillProperties" ) 
		{
			// Auto type updating starts enabled; only Deserialize and LocalizeFrom turn it off,
			// and only while they run.
			this.autoUpdateType = true;
			this.externalFillProperties = null;
			// Set last, after all fields are assigned, so the object is flagged as initialized
			// only once its state is complete.
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with no external fill properties specified and with a
		/// specified parent style property object.
		/// </summary>
		/// <param name="parent">Parent style (for properties) of this style property object.</param>
		public FillProperties( BaseStyleProperty parent )
			: base( "FillProperties", parent )
		{
			// Same setup as the parameterless constructor, except that a parent is passed to the
			// base class; no external is linked.
			this.autoUpdateType = true;
			this.externalFillProperties = null;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with a specified parent fill properties.
		/// </summary>
		/// <param name="external">Parent fill properties.</param>
		/// <exception cref="ArgumentNullException">The argument external is null.</exception>
		public FillProperties( FillProperties external )
			: base( "FillProperties" )
		{
			this.autoUpdateType = true;
			// The check runs before any linking, so a null external leaves no registration behind
			// in any dependant table.
			if( external == null )
			{
				throw new ArgumentNullException( "external" );
			}
			// On a fresh object no sub-property is instantiated. SetExternalSource therefore only
			// links the external, joins its dependant table when an owning Style is reachable, and
			// raises the changing and changed events; keepLocalValue has no effect here.
			SetExternalSource( external,
				false );
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance from a deserialization archive.
		/// </summary>
		/// <param name="archive">The deserialization archive that will be used to create the object.</param>
		[
		Description( "Constructor." )
		]
		private FillProperties( StructuredDeserializationArchive archive )
			: base( archive )
		{
			// Path taken during deserialization. InitializationCompleted is not set here;
			// Deserialize sets it after it has read the fields.
			this.autoUpdateType = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with a specified name and no external fill properties.
		/// </summary>
		/// <param name="name">Name of the style.</param>
		public FillProperties( string name )
			: base( name )
		{
			this.autoUpdateType = true;
			this.externalFillProperties = null;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with a specified parent style and a specified fill properties.
		/// </summary>
		/// <param name="parent">Parent style (for properties) of this style property object.</param>
		/// <param name="external">The parent fill properties.</param>
		/// <exception cref="ArgumentNullException">The argument external is null.</exception>
		public FillProperties( BaseStyleProperty parent, FillProperties external )
			: base( "FillProperties", parent )
		{
			this.autoUpdateType = true;
			if( external == null )
			{
				throw new ArgumentNullException( "external" );
			}
			// As in the other external constructors, nothing is instantiated yet, so only the link
			// and the change events result.
			SetExternalSource( external, false );
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with a specified name and parent
		/// style property object.
		/// </summary>
		/// <param name="name">Name of the style.</param>
		/// <param name="parent">Parent style (for properties) of this style property object.</param>
		public FillProperties( string name, BaseStyleProperty parent )
			: base( name, parent )
		{
			this.autoUpdateType = true;
			this.externalFillProperties = null;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with a specified name and fill properties.
		/// </summary>
		/// <param name="name">Name of the style.</param>
		/// <param name="external">The parent fill properties.</param>
		/// <exception cref="ArgumentNullException">The argument external is null.</exception>
		public FillProperties( string name, FillProperties external )
			: base( name )
		{
			this.autoUpdateType = true;
			if( external == null )
			{
				throw new ArgumentNullException( "external" );
			}
			SetExternalSource( external, false );
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor. Constructs a FillProperties object instance with a specified name and specified fill properties.
		/// </summary>
		/// <param name="name">Name of the style.</param>
		/// <param name="parent">Parent style (for properties) of this style property object.</param>
		/// <param name="external">The parent fill properties.</param>
		/// <exception cref="ArgumentNullException">The argument external is null.</exception>
		public FillProperties( string name, BaseStyleProperty parent, FillProperties external )
			: base( name, parent )
		{
			this.autoUpdateType = true;
			if( external == null )
			{
				throw new ArgumentNullException( "external" );
			}
			SetExternalSource( external, false );
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Resets all local values of the current properties of this object and its containing properties (Type, Color, and EndColor).
		/// </summary>
		public override void ClearLocalValue()
		{
			// A shared style is detached only when its fill properties carry a local value. After
			// that, the getters read this object's own sub-properties instead of the shared style.
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.HasLocalValue ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// Sub-property objects and their entries in the instantiated table remain; only their
			// local values are cleared. Fields that are still null are skipped.
			if( this.color != null )
			{
				this.color.ClearLocalValue();
			}
			if( this.endColor != null )
			{
				this.endColor.ClearLocalValue();
			}
			if( this.hatchType != null )
			{
				this.hatchType.ClearLocalValue();
			}
			if( this.gradientType != null )
			{
				this.gradientType.ClearLocalValue();
			}
			if( this.enableGammaCorrection != null )
			{
				this.enableGammaCorrection.ClearLocalValue();
			}
			if( this.image != null )
			{
				this.image.ClearLocalValue();
			}
			if( this.imageWrapMode != null )
			{
				this.imageWrapMode.ClearLocalValue();
			}
			if( this.shadowColor != null )
			{
				this.shadowColor.ClearLocalValue();
			}
			if( this.type != null )
			{
				this.type.ClearLocalValue();
			}
		}

		/// <summary>
		/// Clears the local value of a fill property using the name of the property as it appears within net.
		/// </summary>
		/// <param name="propertyName">The name of the fill property for which to clear the local value.</param>
		public void ClearPropertyLocalValue( string propertyName )
		{
			Style sharedStyle = this.SharedStyle;

			// A shared style is detached only if it holds a local value for this same property
			// name.
			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.PropertyHasLocalValue( propertyName ) ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// A property that was never instantiated here has no local value to clear, so an
			// unknown or unused name does nothing.
			if( ( this.instantiatedProperties != null )
			&& ( this.instantiatedProperties.Contains( propertyName ) ) )
			{
				// The helper resolves the sub-property from propertyName; the name is expected to
				// match the keys written by the setters, for example "ImageWrapMode".
				StylePropertyHelper.ClearCompositeTypePropertyLocalValue( this, propertyName );
			}
		}
	
		/// <summary>
		/// Clones the fill properties.
		/// </summary>
		/// <returns>New instance containing the cloned properties.</returns>
		public override object Clone()
		{
			FillProperties newObj = null;

			// The copy keeps this object's name and its parent, when there is one. The external
			// link and every sub-property value are transferred afterwards by CopyValue.
			if( this.Parent == null )
			{
				newObj = new FillProperties( this.Name );
			}
			else
			{
				newObj = new FillProperties( this.Name, this.Parent );
			}
			// Copied before CopyValue. CopyValue writes sub-properties directly rather than
			// through the setters, so the flag plays no part during the copy itself, but the clone
			// behaves like the original afterwards.
			newObj.autoUpdateType = this.autoUpdateType;
			this.CopyValue( newObj );
		
			return newObj;
		}

		/// <summary>
		/// Determines whether two FillProperties instances have the same value.
		/// </summary>
		/// <param name="fillProperties">The FillProperties instance to check for equivalence.</param>
		/// <returns>Returns true if the two FillProperties instances are the same; otherwise false.</returns>
		/// <exception cref="ArgumentNullException">The argument fillProperties is null.</exception>
		public bool CompareValue( FillProperties fillProperties )
		{
			if( fillProperties == null )
			{
				throw new ArgumentNullException( "fillProperties" );
			}

			Style sharedStyle = this.SharedStyle;

			// When the owning style uses a shared style, the comparison is carried out with the
			// shared style's fill properties instead of this object.
			if( sharedStyle != null )
			{
				return sharedStyle.FillProperties.CompareValue( fillProperties );
			}
			// Values are compared field by field only if the two external sources differ or either
			// side has an instantiated sub-property. Otherwise the method returns true without
			// reading any value.
			if( ( this.externalFillProperties != fillProperties.externalFillProperties )
			|| ( ( ( ( this.instantiatedProperties != null )
			&& ( this.instantiatedProperties.Count != 0 ) )
			|| ( ( fillProperties.instantiatedProperties != null )
			&& ( fillProperties.instantiatedProperties.Count != 0 ) ) ) ) )
			{
				// Each comparison uses effective values, so an inherited value on one side can
				// equal a local value on the other.
				if( this.Type != fillProperties.Type )
				{
					return false;
				}
				if( this.Color != fillProperties.Color )
				{
					return false;
				}
				if( this.EndColor != fillProperties.EndColor )
				{
					return false;
				}
				if( this.GradientType != fillProperties.GradientType )
				{
					return false;
				}
				if( this.HatchType != fillProperties.HatchType )
				{
					return false;
				}
				// Images are compared by reference, so two distinct ImageDescriptor objects
				// describing the same picture count as different.
				if( ( object )this.Image != ( object )fillProperties.Image )
				{
					return false;
				}
				if( this.ImageWrapMode != fillProperties.ImageWrapMode )
				{
					return false;
				}
				if( this.EnableGammaCorrection != fillProperties.EnableGammaCorrection )
				{
					return false;
				}
				if( this.ShadowColor != fillProperties.ShadowColor )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Copies local values only to a given object.
		/// </summary>
		/// <param name="copyTo">The object to copy the local fill properties to.</param>
		public void CopyLocalValue( FillProperties copyTo )
		{
			// Only sub-properties that hold a local value are copied, and each one goes through
			// copyTo's public setter. That means copyTo detaches its shared style and instantiates
			// the property, and GradientType, HatchType and Image may also update copyTo.Type when
			// copyTo's auto-update flag is on. Type is copied first, so one of those later writes
			// can change it again. Properties without a local value here leave copyTo untouched.
			if( ( this.type != null )
			&& ( this.type.IsLocal ) )
			{
				copyTo.Type = this.type.Local;
			}
			if( ( this.color != null )
			&& ( this.color.IsLocal ) )
			{
				copyTo.Color = this.color.Local;
			}
			if( ( this.endColor != null )
			&& ( this.endColor.IsLocal ) )
			{
				copyTo.EndColor = this.endColor.Local;
			}
			if( ( this.hatchType != null )
			&& ( this.hatchType.IsLocal ) )
			{
				copyTo.HatchType = this.hatchType.Local;
			}
			if( ( this.gradientType != null )
			&& ( this.gradientType.IsLocal ) )
			{
				copyTo.GradientType = this.gradientType.Local;
			}
			if( ( this.enableGammaCorrection != null )
			&& ( this.enableGammaCorrection.IsLocal ) )
			{
				copyTo.EnableGammaCorrection = this.enableGammaCorrection.Local;
			}
			if( ( this.image != null )
			&& ( this.image.IsLocal ) )
			{
				copyTo.Image = this.image.Local;
			}
			if( ( this.imageWrapMode != null )
			&& ( this.imageWrapMode.IsLocal ) )
			{
				copyTo.ImageWrapMode = this.imageWrapMode.Local;
			}
			if( ( this.shadowColor != null )
			&& ( this.shadowColor.IsLocal ) )
			{
				copyTo.ShadowColor = this.shadowColor.Local;
			}
		}

		/// <summary>
		/// Copies the fill properties to another instance of fill properties.
		/// </summary>
		/// <param name="copyTo">FillProperties instance to receive the copied properties.</param>
		/// <exception cref="ArgumentNullException">The argument copyTo is null.</exception>
		public void CopyValue( FillProperties copyTo )
		{
			if( copyTo == null )
			{
				throw new ArgumentNullException( "copyTo" );
			}
			// DelayValueChangedEvent(true, true) is paired with the (false, true) call in the
			// finally block, so the pair stays balanced even if a copy step throws.
			copyTo.DelayValueChangedEvent( true, true );
			try
			{
				// Re-points the target's external link. The target leaves the old external's
				// dependant table before the field changes and joins the new one afterwards, so
				// the old external no longer forwards events to it.
				copyTo.UnhookExternalSourceEvents();
				copyTo.externalFillProperties = this.externalFillProperties;
				copyTo.HookExternalSourceEvents();
				// The same steps repeat for each property. If the source has the sub-property and
				// the target does not, the target gets a new one registered under the same name. A
				// target sub-property is then either overwritten from the source or, when the
				// source has none, cleared of its local value. The target never loses a
				// sub-property object in this method.
				if( ( this.type != null )
				&& ( copyTo.type == null ) )
				{
					copyTo.type = new StyleFillType( "Type", copyTo );
					copyTo.InstantiatedProperties[ "Type" ] = true;
				}
				if( copyTo.type != null )
				{
					if( this.type == null )
					{
						copyTo.type.ClearLocalValue();
					}
					else
					{
						this.type.CopyValue( copyTo.type );
					}
				}
				if( ( this.color != null )
				&& ( copyTo.color == null ) )
				{
					copyTo.color = new StyleFillColor( "Color", copyTo );
					copyTo.InstantiatedProperties[ "Color" ] = true;
				}
				if( copyTo.color != null )
				{
					if( this.color == null )
					{
						copyTo.color.ClearLocalValue();
					}
					else
					{
						this.color.CopyValue( copyTo.color );
					}
				}
				if( ( this.endColor != null )
				&& ( copyTo.endColor == null ) )
				{
					copyTo.endColor = new StyleFillEndColor( "EndColor", copyTo );
					copyTo.InstantiatedProperties[ "EndColor" ] = true;
				}
				if( copyTo.endColor != null )
				{
					if( this.endColor == null )
					{
						copyTo.endColor.ClearLocalValue();
					}
					else
					{
						this.endColor.CopyValue( copyTo.endColor );
					}
				}
				if( ( this.hatchType != null )
				&& ( copyTo.hatchType == null ) )
				{
					copyTo.hatchType = new StyleHatchType( "HatchType", copyTo );
					copyTo.InstantiatedProperties[ "HatchType" ] = true;
				}
				if( copyTo.hatchType != null )
				{
					if( this.hatchType == null )
					{
						copyTo.hatchType.ClearLocalValue();
					}
					else
					{
						this.hatchType.CopyValue( copyTo.hatchType );
					}
				}
				if( ( this.gradientType != null )
				&& ( copyTo.gradientType == null ) )
				{
					copyTo.gradientType = new StyleGradientType( "GradientType", copyTo );
					copyTo.InstantiatedProperties[ "GradientType" ] = true;
				}
				if( copyTo.gradientType != null )
				{
					if( this.gradientType == null )
					{
						copyTo.gradientType.ClearLocalValue();
					}
					else
					{
						this.gradientType.CopyValue( copyTo.gradientType );
					}
				}
				if( ( this.enableGammaCorrection != null )
				&& ( copyTo.enableGammaCorrection == null ) )
				{
					copyTo.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection", copyTo );
					copyTo.InstantiatedProperties[ "EnableGammaCorrection" ] = true;
				}
				if( copyTo.enableGammaCorrection != null )
				{
					if( this.enableGammaCorrection == null )
					{
						copyTo.enableGammaCorrection.ClearLocalValue();
					}
					else
					{
						this.enableGammaCorrection.CopyValue( copyTo.enableGammaCorrection );
					}
				}
				if( ( this.image != null )
				&& ( copyTo.image == null ) )
				{
					copyTo.image = new StyleImage( "Image", copyTo );
					copyTo.InstantiatedProperties[ "Image" ] = true;
				}
				if( copyTo.image != null )
				{
					if( this.image == null )
					{
						copyTo.image.ClearLocalValue();
					}
					else
					{
						this.image.CopyValue( copyTo.image );
					}
				}
				if( ( this.imageWrapMode != null )
				&& ( copyTo.imageWrapMode == null ) )
				{
					copyTo.imageWrapMode = new StyleWrapMode( "ImageWrapMode", copyTo );
					copyTo.InstantiatedProperties[ "ImageWrapMode" ] = true;
				}
				if( copyTo.imageWrapMode != null )
				{
					if( this.imageWrapMode == null )
					{
						copyTo.imageWrapMode.ClearLocalValue();
					}
					else
					{
						this.imageWrapMode.CopyValue( copyTo.imageWrapMode );
					}
				}
				if( ( this.shadowColor != null )
				&& ( copyTo.shadowColor == null ) )
				{
					copyTo.shadowColor = new StyleColor( "ShadowColor", copyTo );
					copyTo.InstantiatedProperties[ "ShadowColor" ] = true;
				}
				if( copyTo.shadowColor != null )
				{
					if( this.shadowColor == null )
					{
						copyTo.shadowColor.ClearLocalValue();
					}
					else
					{
						this.shadowColor.CopyValue( copyTo.shadowColor );
					}
				}
			}
			finally
			{
				copyTo.DelayValueChangedEvent( false, true );
			}
		}
	
		/// <summary>
		/// Explicit interface form. A source that is not a FillProperties becomes null through the
		/// as cast, and LocalizeDifference then throws ArgumentNullException.
		/// </summary>
		void ICompositeTypeStyleProperty.LocalizeDifference( ICompositeTypeStyleProperty source )
		{
			this.LocalizeDifference( source as FillProperties );
		}

		/// <summary>
		/// Same conversion as LocalizeDifference. A source that is not a FillProperties becomes
		/// null and is rejected with ArgumentNullException.
		/// </summary>
		void ICompositeTypeStyleProperty.LocalizeFrom( ICompositeTypeStyleProperty source,
			bool replaceCurrentLocalValue )
		{
			this.LocalizeFrom( source as FillProperties, replaceCurrentLocalValue );
		}

		[
		Description( "Deserializes the object using the given archive." )
		]
		public override void Deserialize( StructuredDeserializationArchive archive )
		{
			// Base data is read first. Every read that follows must mirror the order of writes in
			// Serialize.
			base.Deserialize( archive );

			int version = archive.ReadVersion( 1, 0, 0, 4 );

			if( version < DottedVersion.BuildVersion( 1, 0, 0, 3 ) )
			{
				this.externalFillProperties = archive.ReadObject() as FillProperties;
			}
			if( version >= DottedVersion.BuildVersion( 1, 0, 0, 4 ) )
			{
				if( archive.ReadBoolean() == true )
				{
					this.SetName( archive.ReadString() );
				}
				else
				{
					this.SetName( "FillProperties" );
				}
			}
			else
			{
				// Older archives have no name entry, so a missing or empty name falls back to
				// "FillProperties".
				if( ( this.Name == null )
				|| ( this.Name.Length == 0 ) )
				{
					this.SetName( "FillProperties" );
				}
			}
			// A zero mask means nothing local was stored; Serialize writes zero when a shared
			// style is attached or no sub-property exists. In that case the object is left with no
			// instantiated properties.
			int fillPropertiesMask = archive.ReadInt32();
			if( fillPropertiesMask != 0 )
			{
				// Auto type updating is off while values are assigned. Setting GradientType,
				// HatchType or Image therefore does not overwrite the Type just read. The flag is
				// re-enabled after the last property.
				this.autoUpdateType = false;
				// Every slot is read with the same rule. A pair value of 1 restores the type's
				// default through the setter, a pair value of 3 reads the stored value, and any
				// other pair leaves the property uninstantiated. Example: a mask of 0x0C holds
				// pair 3 in slot 1 only, so only a Color is read from the archive.
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.Type ) )
				{
					// Setters are used, not the fields, so each restored property is instantiated
					// and recorded in the table, just as a user assignment would be.
					this.Type = StyleFillType.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.Type ) )
				{
					this.Type = (FillType)archive.ReadInt32();
				}
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.Color ) )
				{
					this.Color = StyleFillColor.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.Color ) )
				{
					this.Color = archive.ReadColor();
				}
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.EndColor ) )
				{
					this.EndColor = StyleFillEndColor.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.EndColor ) )
				{
					this.EndColor = archive.ReadColor();
				}
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.HatchType ) )
				{
					this.HatchType = StyleHatchType.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.HatchType ) )
				{
					this.HatchType = (HatchType)archive.ReadInt32();
				}
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.GradientType ) )
				{
					this.GradientType = StyleGradientType.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.GradientType ) )
				{
					if( version < DottedVersion.BuildVersion( 1, 0, 0, 1 ) )
					{
						int gradientT = archive.ReadInt32();
						if( gradientT == 7 )
						{
							this.GradientType = GradientType.None;
						}
						else
						{
							this.GradientType = (GradientType)gradientT;
						}
					}
					else
					{
						this.GradientType = (GradientType)archive.ReadInt32();
					}
				}
				// EnableGammaCorrection's default is true, so a default pair restores true rather
				// than a named constant; this matches how Serialize marks a local true.
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.EnableGammaCorrection ) )
				{
					this.EnableGammaCorrection = true;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.EnableGammaCorrection ) )
				{
					this.EnableGammaCorrection = archive.ReadBoolean();
				}
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.Image ) )
				{
					this.Image = StyleImage.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.Image ) )
				{
					if( version < DottedVersion.BuildVersion( 1, 0, 0, 2 ) )
					{
						this.Image = new Geometry2D.ImageDescriptor( archive.ReadImage() );
					}
					else
					{
						this.Image = archive.ReadObject() as Geometry2D.ImageDescriptor;
					}
				}
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.ImageWrapMode ) )
				{
					this.ImageWrapMode = StyleWrapMode.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.ImageWrapMode ) )
				{
					this.ImageWrapMode = (ImageWrapMode)archive.ReadInt32();
				}
				if( this.PropertyDefault( fillPropertiesMask,
					FillProperties.PropertyIndexes.ShadowColor ) )
				{
					this.ShadowColor = StyleColor.DefaultValue;
				}
				else if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.ShadowColor ) )
				{
					this.ShadowColor = archive.ReadColor();
				}
				// Restored only inside the non-zero branch, since only that branch turned it off.
				this.autoUpdateType = true;
			}
			// Set for both zero and non-zero masks, completing the initialization that the archive
			// constructor leaves open.
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// IDisposable interface.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				// The teardown runs once; a second call skips straight to base.Dispose in the
				// finally block.
				if( this.Disposed == false )
				{
					// Leaves the external's dependant table first, so the external stops
					// forwarding events to this object before its sub-properties are disposed.
					this.UnhookExternalSourceEvents();
					if( this.type != null )
					{
						this.type.Dispose();
						this.type = null;
					}
					if( this.color != null )
					{
						this.color.Dispose();
						this.color = null;
					}
					if( this.endColor != null )
					{
						this.endColor.Dispose();
						this.endColor = null;
					}
					if( this.hatchType != null )
					{
						this.hatchType.Dispose();
						this.hatchType = null;
					}
					if( this.gradientType != null )
					{
						this.gradientType.Dispose();
						this.gradientType = null;
					}
					if( this.enableGammaCorrection != null )
					{
						this.enableGammaCorrection.Dispose();
						this.enableGammaCorrection = null;
					}
					if( this.image != null )
					{
						this.image.Dispose();
						this.image = null;
					}
					if( this.imageWrapMode != null )
					{
						this.imageWrapMode.Dispose();
						this.imageWrapMode = null;
					}
					if( this.shadowColor != null )
					{
						this.shadowColor.Dispose();
						this.shadowColor = null;
					}
					// The external and the dependants are only dereferenced here, not disposed;
					// this object owns only its sub-properties.
					this.externalFillProperties = null;
					this.dependants = null;
				}
			}
			finally
			{
				// base.Dispose runs even if the Dispose call of a sub-property throws.
				base.Dispose();
			}
		}

		private void HookExternalSourceEvents()
		{
			// Registers this object in the external's dependant table, so the external forwards
			// its change events here. It is skipped when no external is set or when the root is
			// not a Style. Registering twice leaves a single entry, because the key is this
			// instance.
			if( ( this.externalFillProperties != null )
			&& ( this.OwnerStyle != null ) )
			{
				this.externalFillProperties.Dependants[ this ] = true;
			}
		}

		/// <summary>
		/// Instantiates (makes local) and copies all external properties.
		/// </summary>
		/// <param name="replaceCurrentLocalValue">Boolean flag that specifies whether existing local values
		/// should be replaced with external values.</param>
		public override void Localize( bool replaceCurrentLocalValue )
		{
			// Any shared style is detached first, so the localized values belong to this object.
			if( this.SharedStyle != null )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// The same steps repeat for each property: create the sub-property if it is missing,
			// linked to the external's matching sub-property when there is one; record its name;
			// then call Localize on it with the caller's flag. Afterwards all nine sub-properties
			// exist.
			if( this.color == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.color == null ) )
				{
					this.color = new StyleFillColor( "Color", this );
				}
				else
				{
					this.color = new StyleFillColor( "Color", this, this.externalFillProperties.color );
				}
				this.InstantiatedProperties[ "Color" ] = true;
			}
			this.color.Localize( replaceCurrentLocalValue );
			if( this.endColor == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.endColor == null ) )
				{
					this.endColor = new StyleFillEndColor( "EndColor", this );
				}
				else
				{
					this.endColor = new StyleFillEndColor( "EndColor", this,
						this.externalFillProperties.endColor );
				}
				this.InstantiatedProperties[ "EndColor" ] = true;
			}
			this.endColor.Localize( replaceCurrentLocalValue );
			if( this.hatchType == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.hatchType == null ) )
				{
					this.hatchType = new StyleHatchType( "HatchType", this );
				}
				else
				{
					this.hatchType = new StyleHatchType( "HatchType", this,
						this.externalFillProperties.hatchType );
				}
				this.InstantiatedProperties[ "HatchType" ] = true;
			}
			this.hatchType.Localize( replaceCurrentLocalValue );
			if( this.gradientType == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.gradientType == null ) )
				{
					this.gradientType = new StyleGradientType( "GradientType", this );
				}
				else
				{
					this.gradientType = new StyleGradientType( "GradientType", this,
						this.externalFillProperties.gradientType );
				}
				this.InstantiatedProperties[ "GradientType" ] = true;
			}
			this.gradientType.Localize( replaceCurrentLocalValue );
			if( this.enableGammaCorrection == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.enableGammaCorrection == null ) )
				{
					this.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection", this );
				}
				else
				{
					this.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection", this,
						this.externalFillProperties.enableGammaCorrection );
				}
				this.InstantiatedProperties[ "EnableGammaCorrection" ] = true;
			}
			this.enableGammaCorrection.Localize( replaceCurrentLocalValue );
			if( this.image == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.image == null ) )
				{
					this.image = new StyleImage( "Image", this );
				}
				else
				{
					this.image = new StyleImage( "Image", this, this.externalFillProperties.image );
				}
				this.InstantiatedProperties[ "Image" ] = true;
			}
			this.image.Localize( replaceCurrentLocalValue );
			if( this.imageWrapMode == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.imageWrapMode == null ) )
				{
					this.imageWrapMode = new StyleWrapMode( "ImageWrapMode", this );
				}
				else
				{
					this.imageWrapMode = new StyleWrapMode( "ImageWrapMode", this,
						this.externalFillProperties.imageWrapMode );
				}
				this.InstantiatedProperties[ "ImageWrapMode" ] = true;
			}
			this.imageWrapMode.Localize( replaceCurrentLocalValue );
			if( this.shadowColor == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.shadowColor == null ) )
				{
					this.shadowColor = new StyleColor( "ShadowColor", this );
				}
				else
				{
					this.shadowColor = new StyleColor( "ShadowColor", this,
						this.externalFillProperties.shadowColor );
				}
				this.InstantiatedProperties[ "ShadowColor" ] = true;
			}
			this.shadowColor.Localize( replaceCurrentLocalValue );
			// Type is handled last of the nine.
			if( this.type == null )
			{
				if( ( this.externalFillProperties == null )
				|| ( this.externalFillProperties.type == null ) )
				{
					this.type = new StyleFillType( "Type", this );
				}
				else
				{
					this.type = new StyleFillType( "Type", this,
						this.externalFillProperties.type );
				}
				this.InstantiatedProperties[ "Type" ] = true;
			}
			this.type.Localize( replaceCurrentLocalValue );
		}

		/// <summary>
		/// Instantiates (makes local) and copies external properties that differ from given object.
		/// </summary>
		/// <param name="source">FillProperties object from which to localize properties.</param>
		/// <exception cref="ArgumentNullException">The argument source is null.</exception>
		public void LocalizeDifference( FillProperties source )
		{
			if( source == null )
			{
				throw new ArgumentNullException( "source" );
			}
			// As in Localize, a shared style is detached before anything is instantiated.
			if( this.SharedStyle != null )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// Compares effective values (shared style, local, external, then default) of both
			// objects and localizes only the properties that differ. It always passes
			// replaceCurrentLocalValue false, so existing local values are kept. Example: if only
			// ShadowColor differs, only the shadowColor sub-property is created or localized.
			if( this.Color != source.Color )
			{
				if( this.color == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.color == null ) )
					{
						this.color = new StyleFillColor( "Color", this );
					}
					else
					{
						this.color = new StyleFillColor( "Color", this, this.externalFillProperties.color );
					}
					this.InstantiatedProperties[ "Color" ] = true;
				}
				this.color.Localize( false );
			}
			if( this.EndColor != source.EndColor )
			{
				if( this.endColor == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.endColor == null ) )
					{
						this.endColor = new StyleFillEndColor( "EndColor", this );
					}
					else
					{
						this.endColor = new StyleFillEndColor( "EndColor", this,
							this.externalFillProperties.endColor );
					}
					this.InstantiatedProperties[ "EndColor" ] = true;
				}
				this.endColor.Localize( false );
			}
			if( this.HatchType != source.HatchType )
			{
				if( this.hatchType == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.hatchType == null ) )
					{
						this.hatchType = new StyleHatchType( "HatchType", this );
					}
					else
					{
						this.hatchType = new StyleHatchType( "HatchType", this,
							this.externalFillProperties.hatchType );
					}
					this.InstantiatedProperties[ "HatchType" ] = true;
				}
				this.hatchType.Localize( false );
			}
			if( this.GradientType != source.GradientType )
			{
				if( this.gradientType == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.gradientType == null ) )
					{
						this.gradientType = new StyleGradientType( "GradientType", this );
					}
					else
					{
						this.gradientType = new StyleGradientType( "GradientType", this,
							this.externalFillProperties.gradientType );
					}
					this.InstantiatedProperties[ "GradientType" ] = true;
				}
				this.gradientType.Localize( false );
			}
			if( this.EnableGammaCorrection != source.EnableGammaCorrection )
			{
				if( this.enableGammaCorrection == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.enableGammaCorrection == null ) )
					{
						this.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection", this );
					}
					else
					{
						this.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection", this,
							this.externalFillProperties.enableGammaCorrection );
					}
					this.InstantiatedProperties[ "EnableGammaCorrection" ] = true;
				}
				this.enableGammaCorrection.Localize( false );
			}
			// Image counts as different only when the two references differ.
			if( ( object )this.Image != ( object )source.Image )
			{
				if( this.image == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.image == null ) )
					{
						this.image = new StyleImage( "Image", this );
					}
					else
					{
						this.image = new StyleImage( "Image", this, this.externalFillProperties.image );
					}
					this.InstantiatedProperties[ "Image" ] = true;
				}
				this.image.Localize( false );
			}
			if( this.ImageWrapMode != source.ImageWrapMode )
			{
				if( this.imageWrapMode == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.imageWrapMode == null ) )
					{
						this.imageWrapMode = new StyleWrapMode( "ImageWrapMode", this );
					}
					else
					{
						this.imageWrapMode = new StyleWrapMode( "ImageWrapMode", this,
							this.externalFillProperties.imageWrapMode );
					}
					this.InstantiatedProperties[ "ImageWrapMode" ] = true;
				}
				this.imageWrapMode.Localize( false );
			}
			if( this.ShadowColor != source.ShadowColor )
			{
				if( this.shadowColor == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.shadowColor == null ) )
					{
						this.shadowColor = new StyleColor( "ShadowColor", this );
					}
					else
					{
						this.shadowColor = new StyleColor( "ShadowColor", this,
							this.externalFillProperties.shadowColor );
					}
					this.InstantiatedProperties[ "ShadowColor" ] = true;
				}
				this.shadowColor.Localize( false );
			}
			// Type is compared and localized last, after every other property.
			if( this.Type != source.Type )
			{
				if( this.type == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.type == null ) )
					{
						this.type = new StyleFillType( "Type", this );
					}
					else
					{
						this.type = new StyleFillType( "Type", this,
							this.externalFillProperties.type );
					}
					this.InstantiatedProperties[ "Type" ] = true;
				}
				this.type.Localize( false );
			}
		}

		/// <summary>
		/// Instantiates (makes local) and assigns properties from a given external FillProperties object.
		/// </summary>
		/// <param name="source">FillProperties object from which to localize properties.</param>
		/// <param name="replaceCurrentLocalValue">Flag that indicates whether to replace local values with the source values.</param>
		/// <exception cref="ArgumentNullException">The argument source is null.</exception>
		public void LocalizeFrom( FillProperties source,
			bool replaceCurrentLocalValue )
		{
			if( source == null )
			{
				throw new ArgumentNullException( "source" );
			}
			if( this.SharedStyle != null )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// Turned off so that assigning GradientType, HatchType or Image does not recompute
			// Type. Type is taken from the source last, and the flag is then restored.
			this.autoUpdateType = false;
			// A property is taken from the source when replacing is requested, when it is not
			// instantiated, or when it has no local value. The write goes through the setter, so
			// the value becomes local. Example: with replaceCurrentLocalValue false and a local
			// Color already set, Color is kept while an inherited EndColor is replaced by
			// source.EndColor.
			if( ( replaceCurrentLocalValue )
			|| ( this.color == null )
			|| ( this.color.IsLocal == false ) )
			{
				this.Color = source.Color;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.endColor == null )
			|| ( this.endColor.IsLocal == false ) )
			{
				this.EndColor = source.EndColor;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.hatchType == null )
			|| ( this.hatchType.IsLocal == false ) )
			{
				this.HatchType = source.HatchType;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.gradientType == null )
			|| ( this.gradientType.IsLocal == false ) )
			{
				this.GradientType = source.GradientType;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.enableGammaCorrection == null )
			|| ( this.enableGammaCorrection.IsLocal == false ) )
			{
				this.EnableGammaCorrection = source.EnableGammaCorrection;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.image == null )
			|| ( this.image.IsLocal == false ) )
			{
				this.Image = source.Image;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.imageWrapMode == null )
			|| ( this.imageWrapMode.IsLocal == false ) )
			{
				this.ImageWrapMode = source.ImageWrapMode;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.shadowColor == null )
			|| ( this.shadowColor.IsLocal == false ) )
			{
				this.ShadowColor = source.ShadowColor;
			}
			if( ( replaceCurrentLocalValue )
			|| ( this.type == null )
			|| ( this.type.IsLocal == false ) )
			{
				this.Type = source.Type;
			}
			this.autoUpdateType = true;
		}
	
		/// <summary>
		/// Merges all local values of two FillProperties objects into a new FillProperties object.
		/// </summary>
		/// <param name="mergeWith">The object to merge with the current values.</param>
		/// <param name="parent">The new object's parent.</param>
		/// <returns>A new FillProperties object containing the merged property values.</returns>
		public FillProperties Merge( FillProperties mergeWith, BaseStyleProperty parent )
		{
			FillProperties mergedProperties = null;

			// Merging an object with itself yields a clone attached to the given parent.
			if( ( object )this == ( object )mergeWith )
			{
				mergedProperties = this.Clone() as FillProperties;
				mergedProperties.SetParent( parent );

				return mergedProperties;
			}

			Style sharedStyle = this.SharedStyle;
			Style mergeWithSharedStyle = mergeWith.SharedStyle;

			// When both sides follow the same shared style, the result is a clone of this object
			// attached to the given parent.
			if( ( sharedStyle != null )
			&& ( ( object )sharedStyle == ( object )mergeWithSharedStyle ) )
			{
				mergedProperties = this.Clone() as FillProperties;
				mergedProperties.SetParent( parent );

				return mergedProperties;
			}
			// Otherwise, a shared style on either side is replaced by that style's fill properties
			// and the merge is repeated on them.
			if( sharedStyle != null )
			{
				if( mergeWithSharedStyle != null )
				{
					return sharedStyle.FillProperties.Merge( mergeWithSharedStyle.FillProperties,
						parent );
				}
				return sharedStyle.FillProperties.Merge( mergeWith,
					parent );
			}
			if( mergeWithSharedStyle != null )
			{
				return this.Merge( mergeWithSharedStyle.FillProperties, parent );
			}

			// Keeps this object's name when it is non-empty, otherwise takes mergeWith's name.
			// Example: "" merged with "Border" gives "Border".
			string newObjectName =
				( ( this.Name.Length > 0 )
				|| ( this.Name == mergeWith.Name ) )
				? this.Name
				: mergeWith.Name;
			// The result inherits only this object's external source; mergeWith's external is not
			// carried over.
			FillProperties newObjectExternal = this.externalFillProperties;

			// Picks the constructor that matches which of parent and external are present. The
			// external constructors link the source and raise change events on the new object.
			if( parent != null )
			{
				if( newObjectExternal != null )
				{
					mergedProperties = new FillProperties( newObjectName,
						parent,
						newObjectExternal );
				}
				else
				{
					mergedProperties = new FillProperties( newObjectName, parent );
				}
			}
			else
			{
				if( newObjectExternal != null )
				{
					mergedProperties = new FillProperties( newObjectName, newObjectExternal );
				}
				else
				{
					mergedProperties = new FillProperties( newObjectName );
				}
			}
			// The same steps repeat for each property. When both sides have the sub-property, that
			// sub-property's own Merge builds one owned by the result. When only one side has it,
			// a fresh sub-property on the result receives a copy. When neither has it, the result
			// leaves it uninstantiated and reads it from its external or the default.
			if( ( this.type != null )
			&& ( mergeWith.type != null ) )
			{
				mergedProperties.type = this.type.Merge( mergeWith.type,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "Type" ] = true;
			}
			else if( this.type != null )
			{
				if( mergedProperties.type == null )
				{
					mergedProperties.type = new StyleFillType( "Type",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "Type" ] = true;
				}
				this.type.CopyValue( mergedProperties.type );
			}
			else if( mergeWith.type != null )
			{
				if( mergedProperties.type == null )
				{
					mergedProperties.type = new StyleFillType( "Type",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "Type" ] = true;
				}
				mergeWith.type.CopyValue( mergedProperties.type );
			}
			if( ( this.color != null )
			&& ( mergeWith.color != null ) )
			{
				mergedProperties.color = this.color.Merge( mergeWith.color,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "Color" ] = true;
			}
			else if( this.color != null )
			{
				if( mergedProperties.color == null )
				{
					mergedProperties.color = new StyleFillColor( "Color",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "Color" ] = true;
				}
				this.color.CopyValue( mergedProperties.color );
			}
			else if( mergeWith.color != null )
			{
				if( mergedProperties.color == null )
				{
					mergedProperties.color = new StyleFillColor( "Color",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "Color" ] = true;
				}
				mergeWith.color.CopyValue( mergedProperties.color );
			}
			if( ( this.endColor != null )
			&& ( mergeWith.endColor != null ) )
			{
				mergedProperties.endColor = this.endColor.Merge( mergeWith.endColor,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "EndColor" ] = true;
			}
			else if( this.endColor != null )
			{
				if( mergedProperties.endColor == null )
				{
					mergedProperties.endColor = new StyleFillEndColor( "EndColor",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "EndColor" ] = true;
				}
				this.endColor.CopyValue( mergedProperties.endColor );
			}
			else if( mergeWith.endColor != null )
			{
				if( mergedProperties.endColor == null )
				{
					mergedProperties.endColor = new StyleFillEndColor( "EndColor",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "EndColor" ] = true;
				}
				mergeWith.endColor.CopyValue( mergedProperties.endColor );
			}
			if( ( this.hatchType != null )
			&& ( mergeWith.hatchType != null ) )
			{
				mergedProperties.hatchType = this.hatchType.Merge( mergeWith.hatchType,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "HatchType" ] = true;
			}
			else if( this.hatchType != null )
			{
				if( mergedProperties.hatchType == null )
				{
					mergedProperties.hatchType = new StyleHatchType( "HatchType",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "HatchType" ] = true;
				}
				this.hatchType.CopyValue( mergedProperties.hatchType );
			}
			else if( mergeWith.hatchType != null )
			{
				if( mergedProperties.hatchType == null )
				{
					mergedProperties.hatchType = new StyleHatchType( "HatchType",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "HatchType" ] = true;
				}
				mergeWith.hatchType.CopyValue( mergedProperties.hatchType );
			}
			if( ( this.gradientType != null )
			&& ( mergeWith.gradientType != null ) )
			{
				mergedProperties.gradientType = this.gradientType.Merge( mergeWith.gradientType,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "GradientType" ] = true;
			}
			else if( this.gradientType != null )
			{
				if( mergedProperties.gradientType == null )
				{
					mergedProperties.gradientType = new StyleGradientType( "GradientType",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "GradientType" ] = true;
				}
				this.gradientType.CopyValue( mergedProperties.gradientType );
			}
			else if( mergeWith.gradientType != null )
			{
				if( mergedProperties.gradientType == null )
				{
					mergedProperties.gradientType = new StyleGradientType( "GradientType",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "GradientType" ] = true;
				}
				mergeWith.gradientType.CopyValue( mergedProperties.gradientType );
			}
			if( ( this.enableGammaCorrection != null )
			&& ( mergeWith.enableGammaCorrection != null ) )
			{
				mergedProperties.enableGammaCorrection = this.enableGammaCorrection.Merge( mergeWith.enableGammaCorrection,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "EnableGammaCorrection" ] = true;
			}
			else if( this.enableGammaCorrection != null )
			{
				if( mergedProperties.enableGammaCorrection == null )
				{
					mergedProperties.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "EnableGammaCorrection" ] = true;
				}
				this.enableGammaCorrection.CopyValue( mergedProperties.enableGammaCorrection );
			}
			else if( mergeWith.enableGammaCorrection != null )
			{
				if( mergedProperties.enableGammaCorrection == null )
				{
					mergedProperties.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "EnableGammaCorrection" ] = true;
				}
				mergeWith.enableGammaCorrection.CopyValue( mergedProperties.enableGammaCorrection );
			}
			if( ( this.image != null )
			&& ( mergeWith.image != null ) )
			{
				mergedProperties.image = this.image.Merge( mergeWith.image,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "Image" ] = true;
			}
			else if( this.image != null )
			{
				if( mergedProperties.image == null )
				{
					mergedProperties.image = new StyleImage( "Image",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "Image" ] = true;
				}
				this.image.CopyValue( mergedProperties.image );
			}
			else if( mergeWith.image != null )
			{
				if( mergedProperties.image == null )
				{
					mergedProperties.image = new StyleImage( "Image",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "Image" ] = true;
				}
				mergeWith.image.CopyValue( mergedProperties.image );
			}
			if( ( this.imageWrapMode != null )
			&& ( mergeWith.imageWrapMode != null ) )
			{
				mergedProperties.imageWrapMode = this.imageWrapMode.Merge( mergeWith.imageWrapMode,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "ImageWrapMode" ] = true;
			}
			else if( this.imageWrapMode != null )
			{
				if( mergedProperties.imageWrapMode == null )
				{
					mergedProperties.imageWrapMode = new StyleWrapMode( "ImageWrapMode",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "ImageWrapMode" ] = true;
				}
				this.imageWrapMode.CopyValue( mergedProperties.imageWrapMode );
			}
			else if( mergeWith.imageWrapMode != null )
			{
				if( mergedProperties.imageWrapMode == null )
				{
					mergedProperties.imageWrapMode = new StyleWrapMode( "ImageWrapMode",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "ImageWrapMode" ] = true;
				}
				mergeWith.imageWrapMode.CopyValue( mergedProperties.imageWrapMode );
			}
			if( ( this.shadowColor != null )
			&& ( mergeWith.shadowColor != null ) )
			{
				mergedProperties.shadowColor = this.shadowColor.Merge( mergeWith.shadowColor,
					mergedProperties );
				mergedProperties.InstantiatedProperties[ "ShadowColor" ] = true;
			}
			else if( this.shadowColor != null )
			{
				if( mergedProperties.shadowColor == null )
				{
					mergedProperties.shadowColor = new StyleColor( "ShadowColor",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "ShadowColor" ] = true;
				}
				this.shadowColor.CopyValue( mergedProperties.shadowColor );
			}
			else if( mergeWith.shadowColor != null )
			{
				if( mergedProperties.shadowColor == null )
				{
					mergedProperties.shadowColor = new StyleColor( "ShadowColor",
						mergedProperties );
					mergedProperties.InstantiatedProperties[ "ShadowColor" ] = true;
				}
				mergeWith.shadowColor.CopyValue( mergedProperties.shadowColor );
			}

			return mergedProperties;
		}

		[
		Description( "Merges all local value of two IStyleProperty objects into a new IStyleProperty object." )
		]
		public override IStyleProperty Merge( IStyleProperty mergeWith, BaseStyleProperty parent )
		{
			// Direct cast: an argument of another IStyleProperty type throws InvalidCastException.
			return this.Merge( ( FillProperties )mergeWith, parent );
		}

		private void OnExternalSourceValueChanged( object source,
			StylePropertyValueChangedEventArgs e )
		{
			// Ignores calls whose source is not the current external.
			if( source == this.externalFillProperties )
			{
				// Only changes to property names absent from the instantiated table are re-raised,
				// with the external's sub-property as the event source. Example: with "Color" in
				// the table, an external Color change is not re-raised here, while an external
				// EndColor change is.
				if( ( this.instantiatedProperties == null )
				|| ( this.instantiatedProperties.Contains( e.Source.Name ) == false ) )
				{
					this.RaiseValueChangedEvent( e.Source );
				}
			}
		}

		private void OnExternalSourceValueChanging( object sender,
			StylePropertyValueChangedEventArgs e )
		{
			if( sender == this.externalFillProperties )
			{
				if( ( this.instantiatedProperties == null )
				|| ( this.instantiatedProperties.Contains( e.Source.Name ) == false ) )
				{
					this.RaiseValueChangingEvent( e.Source );
				}
			}
		}

		/// <summary>
		/// Raises the ValueChanged event and forwards the event to dependent fill properties.
		/// </summary>
		/// <param name="e">Arguments of the event being raised.</param>
		protected override void OnValueChanged( StylePropertyValueChangedEventArgs e )
		{
			// For the changed event, this object's own handling runs first and the dependants are
			// told afterwards.
			base.OnValueChanged( e );
			// Forward event to dependants...
			if( ( !this.Deserializing )
			&& ( this.dependants != null ) )
			{
				foreach( FillProperties dependant in this.dependants.Keys )
				{
					dependant.OnExternalSourceValueChanged( this,
						e );
				}
			}
		}

		/// <summary>
		/// Raises the ValueChanging event and forwards the event to dependent fill properties.
		/// </summary>
		/// <param name="e">Arguments of the event being raised.</param>
		protected override void OnValueChanging( StylePropertyValueChangedEventArgs e )
		{
			// Forward event to dependants...
			if( ( !this.Deserializing )
			&& ( this.dependants != null ) )
			{
				// For the changing event, the dependants are told first and this object's own
				// handling runs afterwards, which reverses the order used for the changed event.
				foreach( FillProperties dependant in this.dependants.Keys )
				{
					dependant.OnExternalSourceValueChanging( this,
						e );
				}
			}
			base.OnValueChanging( e );
		}

		[
		Description( "Determines if the property was set to use the default." )
		]
		private bool PropertyDefault( int completePropertyMask, FillProperties.PropertyIndexes index )
		{
			// Extracts the two-bit pair for index and tests whether it equals 1. Example: for
			// ShadowColor (index 8) the mask is shifted right by 16; a mask of 0x10000 gives pair
			// 1, so ShadowColor is restored to its default.
			return ( ( ( completePropertyMask >> ( ( int )index * 2 ) ) & 3 ) == 1 );
		}

		/// <summary>
		/// Determines whether a given property has a local value using the name of the property as it appears within net.
		/// </summary>
		/// <param name="propertyName">Name of the property for which to check.</param>
		/// <returns>Returns true if the property has a local value; otherwise false.</returns>
		public bool PropertyHasLocalValue( string propertyName )
		{
			Style sharedStyle = this.SharedStyle;

			// With a shared style attached, the answer comes from the shared style's fill
			// properties.
			if( sharedStyle != null )
			{
				return sharedStyle.FillProperties.PropertyHasLocalValue( propertyName );
			}
			// True only if the name is in the instantiated table and the helper reports a local
			// value for it. A name that was never instantiated gives false without calling the
			// helper.
			return ( ( this.instantiatedProperties != null )
			&& ( this.instantiatedProperties.Contains( propertyName ) )
			&& ( StylePropertyHelper.CompositeTypePropertyHasLocalValue( this, propertyName ) ) );
		}

		[
		Description( "Determines if the property was serialized." )
		]
		private bool PropertySerialized( int completePropertyMask, FillProperties.PropertyIndexes index )
		{
			// Same extraction, testing for 3. For EndColor (index 2), a mask of 0x30 shifted right
			// by 4 gives 3, so the stored color is read.
			return ( ( ( completePropertyMask >> ( ( int )index * 2 ) ) & 3 ) == 3 );
		}

		/// <summary>
		/// Clears the local value of the Color property.
		/// </summary>
		public void ResetColor()
		{
			Style sharedStyle = this.SharedStyle;

			// The shared style is detached only when its fill properties have their own Color
			// sub-property. Every Reset method below applies the same test to its own property.
			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.color != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// The sub-property object and its table entry remain; only the local value is removed.
			if( this.color != null )
			{
				this.color.ClearLocalValue();			
			}
		}
	
		/// <summary>
		/// Clears the local value of the EnableGammaCorrection property.
		/// </summary>
		public void ResetEnableGammaCorrection()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.enableGammaCorrection != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			if( this.enableGammaCorrection != null )
			{
				this.enableGammaCorrection.ClearLocalValue();			
			}
		}
	
		/// <summary>
		/// Clears the local value of the EndColor property.
		/// </summary>
		public void ResetEndColor()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.endColor != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			if( this.endColor != null )
			{
				this.endColor.ClearLocalValue();			
			}
		}
	
		/// <summary>
		/// Clears the local value of the GradientType property. If autoUpdateType is true then the Type property is checked
		/// and may be reverted to default value.
		/// </summary>
		public void ResetGradientType()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.gradientType != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			if( this.gradientType != null )
			{
				this.gradientType.ClearLocalValue();			
				// After clearing, Type is recomputed from the gradient that is now effective,
				// which may come from the external or be the default. Example: if the external's
				// GradientType is not None, Type becomes Gradient; if it is None and Type was
				// Gradient, Type becomes Solid; a Hatch or Image Type is left alone. Either
				// assignment makes Type a local value.
				if( this.autoUpdateType )
				{
					if( this.GradientType != GradientType.None )
					{
						this.Type = FillType.Gradient;
					}
					else if( this.Type == FillType.Gradient )
					{
						this.Type = FillType.Solid;
					}
				}
			}
		}
	
		/// <summary>
		/// Clears the local value of the HatchType property. If autoUpdateType is true then the Type property is checked
		/// and may be reverted to default value.
		/// </summary>
		public void ResetHatchType()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.hatchType != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			if( this.hatchType != null )
			{
				this.hatchType.ClearLocalValue();			
				// Same recomputation as for the gradient, using HatchType.None and FillType.Hatch.
				if( this.autoUpdateType )
				{
					if( this.HatchType != HatchType.None )
					{
						this.Type = FillType.Hatch;
					}
					else if( this.Type == FillType.Hatch )
					{
						this.Type = FillType.Solid;
					}
				}
			}
		}
	
		/// <summary>
		/// Clears the local value of the Image property. If autoUpdateType is true then the Type property is checked
		/// and may be reverted to default value.
		/// </summary>
		public void ResetImage()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.image != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			if( this.image != null )
			{
				this.image.ClearLocalValue();			
				// If the image that is effective after clearing is non-null, for example one
				// inherited from the external, Type becomes Image. Otherwise an Image Type falls
				// back to Solid.
				if( this.autoUpdateType )
				{
					if( this.Image != null )
					{
						this.Type = FillType.Image;
					}
					else if( this.Type == FillType.Image )
					{
						this.Type = FillType.Solid;
					}
				}
			}
		}

		/// <summary>
		/// Clears the local value of the ImageWrapMode property.
		/// </summary>
		public void ResetImageWrapMode()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.imageWrapMode != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			if( this.imageWrapMode != null )
			{
				this.imageWrapMode.ClearLocalValue();			
			}
		}
		
		/// <summary>
		/// Clears the local value of the ShadowColor property.
		/// </summary>
		public void ResetShadowColor()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.shadowColor != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			if( this.shadowColor != null )
			{
				this.shadowColor.ClearLocalValue();			
			}
		}

		/// <summary>
		/// Clears the local value of the Type property.
		/// </summary>
		public void ResetType()
		{
			Style sharedStyle = this.SharedStyle;

			if( ( sharedStyle != null )
			&& ( sharedStyle.FillProperties.type != null ) )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// Clearing Type does not look at GradientType, HatchType or Image; the effective Type
			// simply reverts to the external or the default.
			if( this.type != null )
			{
				this.type.ClearLocalValue();			
			}
		}

		[
		Description( "Serializes the object using the given archive." )
		]
		public override void Serialize( StructuredSerializationArchive archive )
		{
			base.Serialize( archive );
			archive.WriteVersion( 1, 0, 0, 4 );
			// The default name "FillProperties" is not written; Deserialize restores it when the
			// flag is false.
			bool writeName =
				( ( this.Name != null )
				&& ( String.Compare( this.Name, "FillProperties" ) != 0 ) );
			archive.Write( writeName );
			if( writeName )
			{
				archive.Write( this.Name );
			}
			int fillPropertiesMask = 0;
			// Nothing per-property is written while a shared style is attached or no sub-property
			// exists. A single zero mask then tells Deserialize to leave the object empty.
			if( ( this.SharedStyle == null )
			&& ( this.instantiatedProperties != null )
			&& ( this.instantiatedProperties.Count > 0 ) )
			{
				StyleSerializationMask propertyMask;

				// Each local sub-property gets code LocalValueDefault when its value equals its
				// type's default, and then no value follows for it; otherwise it gets
				// LocalValueSerialized. Non-local or missing sub-properties add no bits. Example:
				// a local Type equal to the default plus a local non-default Color give
				// ShiftPropertyMask(LocalValueDefault, Type) |
				// ShiftPropertyMask(LocalValueSerialized, Color).
				if( ( this.type != null )
				&& ( this.type.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					if( this.type.Local == StyleFillType.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.Type );
				}
				if( ( this.color != null )
				&& ( this.color.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					if( this.color.Local == StyleFillColor.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.Color );
				}
				if( ( this.endColor != null )
				&& ( this.endColor.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					if( this.endColor.Local == StyleFillEndColor.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.EndColor );
				}
				if( ( this.hatchType != null )
				&& ( this.hatchType.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					if( this.hatchType.Local == StyleHatchType.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.HatchType );
				}
				if( ( this.gradientType != null )
				&& ( this.gradientType.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					if( this.gradientType.Local == StyleGradientType.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.GradientType );
				}
				if( ( this.enableGammaCorrection != null )
				&& ( this.enableGammaCorrection.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					// For gamma correction the default is true, so a local true is marked as
					// default and only a local false is written out. Deserialize restores true for
					// the default code.
					if( this.enableGammaCorrection.Local )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.EnableGammaCorrection );
				}
				if( ( this.image != null )
				&& ( this.image.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					// The image counts as default only when it is the very same object as
					// StyleImage.DefaultValue.
					if( ( object )this.image.Local == ( object )StyleImage.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.Image );
				}
				if( ( this.imageWrapMode != null )
				&& ( this.imageWrapMode.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					if( this.imageWrapMode.Local == StyleWrapMode.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.ImageWrapMode );
				}
				if( ( this.shadowColor != null )
				&& ( this.shadowColor.IsLocal ) )
				{
					propertyMask = StyleSerializationMask.NoLocalValue;
					if( this.shadowColor.Local == StyleColor.DefaultValue )
					{
						propertyMask = StyleSerializationMask.LocalValueDefault;
					}
					else
					{
						propertyMask = StyleSerializationMask.LocalValueSerialized;
					}
					fillPropertiesMask |= this.ShiftPropertyMask( propertyMask,
						FillProperties.PropertyIndexes.ShadowColor );
				}
				// The mask comes before the values. A value is written only for slots that read
				// back as serialized, in the order Deserialize expects them.
				archive.Write( fillPropertiesMask );
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.Type ) )
				{
					archive.Write( ( int )this.type.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.Color ) )
				{
					archive.Write( this.color.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.EndColor ) )
				{
					archive.Write( this.endColor.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.HatchType ) )
				{
					archive.Write( ( int )this.hatchType.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.GradientType ) )
				{
					archive.Write( ( int )this.gradientType.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.EnableGammaCorrection ) )
				{
					archive.Write( this.enableGammaCorrection.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.Image ) )
				{
					archive.WriteObject( this.image.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.ImageWrapMode ) )
				{
					archive.Write( ( int )this.imageWrapMode.Local );
				}
				if( this.PropertySerialized( fillPropertiesMask,
					FillProperties.PropertyIndexes.ShadowColor ) )
				{
					archive.Write( this.shadowColor.Local );
				}
			}
			else
			{
				// Zero mask: no values follow.
				archive.Write( fillPropertiesMask );
			}
		}

		/// <summary>
		/// Specifies all external fill properties.
		/// </summary>
		/// <param name="external">Source for fill property values.</param>
		/// <param name="keepLocalValue">Boolean flag specifing whether local values should be kept when an
		/// external source is present.</param>
		public void SetExternalSource( FillProperties external,
			bool keepLocalValue )
		{
			// Any shared style is detached first, so the new link applies to this object's own
			// state.
			if( this.SharedStyle != null )
			{
				this.OwnerStyle.SharedStyle = null;
			}
			// With no instantiated sub-property, every value is read through the external, so
			// switching externals changes all effective values at once. The changing and changed
			// events are raised around the switch only in that case.
			bool newInstantiation =
				( this.instantiatedProperties == null )
				|| ( this.instantiatedProperties.Count == 0 );

			// Passing the current external again skips the relinking and the events.
			if( this.externalFillProperties != external )
			{
				if( newInstantiation )
				{
					this.RaiseValueChangingEvent( this );
				}
				// Leaves the old external's dependant table before the field changes and joins the
				// new one afterwards, so the old external stops forwarding events and the new one
				// starts.
				this.UnhookExternalSourceEvents();
				this.externalFillProperties = external;
				this.HookExternalSourceEvents();
				if( newInstantiation )
				{
					this.RaiseValueChangedEvent( this );
				}
			}
			// When sub-properties exist, each one is re-pointed at the new external's matching
			// sub-property, or at null when external is null, and keepLocalValue is passed
			// through. Uninstantiated properties need no update, because the getters read the
			// external directly.
			if( newInstantiation == false )
			{
				// DelayValueChangedEvent(true, true) is paired with the (false, true) call after
				// the last property.
				this.DelayValueChangedEvent( true, true );
				if( this.type != null )
				{
					this.type.SetExternalSource( ( external == null )
						? null
						: external.type,
						keepLocalValue );
				}
				if( this.color != null )
				{
					this.color.SetExternalSource( ( external == null )
						? null
						: external.color,
						keepLocalValue );
				}
				if( this.endColor != null )
				{
					this.endColor.SetExternalSource( ( external == null )
						? null
						: external.endColor,
						keepLocalValue );
				}
				if( this.hatchType != null )
				{
					this.hatchType.SetExternalSource( ( external == null )
						? null
						: external.hatchType,
						keepLocalValue );
				}
				if( this.gradientType != null )
				{
					this.gradientType.SetExternalSource( ( external == null )
						? null
						: external.gradientType,
						keepLocalValue );
				}
				if( this.enableGammaCorrection != null )
				{
					this.enableGammaCorrection.SetExternalSource( ( external == null )
						? null
						: external.enableGammaCorrection,
						keepLocalValue );
				}
				if( this.image != null )
				{
					this.image.SetExternalSource( ( external == null )
						? null
						: external.image,
						keepLocalValue );
				}
				if( this.imageWrapMode != null )
				{
					this.imageWrapMode.SetExternalSource( ( external == null )
						? null
						: external.imageWrapMode,
						keepLocalValue );
				}
				if( this.shadowColor != null )
				{
					this.shadowColor.SetExternalSource( ( external == null )
						? null
						: external.shadowColor,
						keepLocalValue );
				}
				this.DelayValueChangedEvent( false,
					true );
			}
		}

		/// <summary>
		/// Specifies the fill properties to use as a source for undefined fill property values.
		/// </summary>
		/// <param name="external">Object that implements the IStyleProperty interface to use when
		/// no external source is present.</param>
		/// <param name="keepLocalValue">Boolean flag specifing whether local values should be kept when an
		/// external source is present.</param>
		public override void SetExternalSource( IStyleProperty external,
			bool keepLocalValue )
		{
			// An argument that is not a FillProperties becomes null through the as cast, which
			// detaches the current external.
			this.SetExternalSource( external as FillProperties, keepLocalValue );
		}

		[
		Description( "Shifts the property mask over for the given index." )
		]
		private int ShiftPropertyMask( StyleSerializationMask propertyMask, FillProperties.PropertyIndexes index )
		{
			// Places the two-bit code at index × 2. Example: a code of 3 for Color (index 1) gives
			// 3 << 2 = 12.
			return ( ( int )propertyMask << ( ( int )index * 2 ) );
		}

		private void UnhookExternalSourceEvents()
		{
			// Removes this object from the external's dependant table. The table is read through
			// the field rather than the Dependants property, so no empty table is created just to
			// remove from it. Like hooking, it does nothing when the root is not a Style.
			if( ( this.externalFillProperties != null )
			&& ( this.externalFillProperties.dependants != null )
			&& ( this.OwnerStyle != null ) )
			{
				this.externalFillProperties.dependants.Remove( this );
			}
		}

		/// <summary>
		/// Gets and sets the fill color used for a Solid fill type or a hatch background type. Use the EndColor property to change
		/// the ending color used in Gradient fill type.
		/// </summary>
		[
		Description( "The primary color. For Solid fill this color is used as the background color; for Gradient fill this color is used as the gradient's primary color; for Hatch fill it is used as the hatching's background color; and for Image fill it is used to fill those areas not used by the image." )
		]
		[
		Editor( typeof( IxdaLio.ToolBox.Design.ExtendedColorEditor ), typeof( System.Drawing.Design.UITypeEditor ) )
		]
		public Color Color
		{
			get
			{
				// Every value getter uses the same order: the shared style's fill properties, then
				// this object's sub-property (its Current value), then the external's getter,
				// which repeats the chain, and finally the type's default.
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.Color;
				}
				if( this.color != null )
				{
					return this.color.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.Color;
				}
				return StyleFillColor.DefaultValue;
			}
			set
			{
				// Every setter follows one pattern: detach the shared style, create the
				// sub-property on first write (linked to the external's matching sub-property when
				// the external has one), record the name, then store the local value.
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.color == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.color == null ) )
					{
						this.color = new StyleFillColor( "Color", this );
					}
					else
					{
						this.color = new StyleFillColor( "Color", this,
							this.externalFillProperties.color );
					}
					this.InstantiatedProperties[ "Color" ] = true;
				}
				this.color.Local = value;
			}
		}

		private Hashtable Dependants
		{
			get
			{
				// Created on first use, unless the object is disposed; after Dispose it stays
				// null.
				if( ( this.dependants == null )
				&& ( !this.Disposed ) )
				{
					this.dependants = new Hashtable();
				}
				return this.dependants;
			}
		}
	
		/// <summary>
		/// Gets and sets a flag that determines whether gamma correction is enabled for a gradient fill.
		/// </summary>
		[
		Description( "Flag that determines whether gamma correction is enabled for a gradient fill. Gamma correction controls the overall brightness of an image." )
		]
		public bool EnableGammaCorrection
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.EnableGammaCorrection;
				}
				if( this.enableGammaCorrection != null )
				{
					return this.enableGammaCorrection.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.EnableGammaCorrection;
				}
				// When no layer supplies a value, the result is true, matching the default
				// Deserialize restores.
				return true;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.enableGammaCorrection == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.enableGammaCorrection == null ) )
					{
						this.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection", this );
					}
					else
					{
						this.enableGammaCorrection = new StyleBoolean( "EnableGammaCorrection", this,
							this.externalFillProperties.enableGammaCorrection );
					}
					this.InstantiatedProperties[ "EnableGammaCorrection" ] = true;
				}
				this.enableGammaCorrection.Local = value;
			}
		}
	
		/// <summary>
		/// Gets and sets the secondary color used in a Gradient or Hatch fill.
		/// </summary>
		[
		Description( "The secondary color. For Solid fill this color is not used; for Gradient fill this color is used as the gradient's secondary color; for Hatch fill it is used as the hatching's foreground color; and for Image fill it is used as the image's transparent color." )
		]
		[
		Editor( typeof( IxdaLio.ToolBox.Design.ExtendedColorEditor ), typeof( System.Drawing.Design.UITypeEditor ) )
		]
		public Color EndColor
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.EndColor;
				}
				if( this.endColor != null )
				{
					return this.endColor.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.EndColor;
				}
				return StyleFillEndColor.DefaultValue;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.endColor == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.endColor == null ) )
					{
						this.endColor = new StyleFillEndColor( "EndColor", this );
					}
					else
					{
						this.endColor = new StyleFillEndColor( "EndColor", this,
							this.externalFillProperties.endColor );
					}
					this.InstantiatedProperties[ "EndColor" ] = true;
				}
				this.endColor.Local = value;
			}
		}
	
		/// <summary>
		/// Gets the external properties used for undefined fill property values.
		/// </summary>
		[
		Browsable( false )
		]
		[
		Recordable( false )
		]
		[
		Hookable( false )
		]
		public FillProperties ExternalSource
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				// With a shared style attached, this reports the shared style's external instead
				// of this object's own link.
				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.ExternalSource;
				}
				return this.externalFillProperties;
			}
		}
		
		/// <summary>
		/// Gets and sets the pattern for a gradient fill.
		/// </summary>
		[
		Editor( typeof( IxdaLio.DrariRix.Design.StyleGradientTypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )
		]
		[
		Description( "Pattern for a gradient fill. Setting this property to any gradient type other than None will change FillProperties.Type to Gradient. Setting this property to None will change FillProperties.Type to Solid." )
		]
		public GradientType GradientType
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.GradientType;
				}
				if( this.gradientType != null )
				{
					return this.gradientType.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.GradientType;
				}
				return StyleGradientType.DefaultValue;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.gradientType == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.gradientType == null ) )
					{
						this.gradientType = new StyleGradientType( "GradientType", this );
					}
					else
					{
						this.gradientType = new StyleGradientType( "GradientType", this,
							this.externalFillProperties.gradientType );
					}
					this.InstantiatedProperties[ "GradientType" ] = true;
				}
				this.gradientType.Local = value;
				// Reads the effective value back after storing it and syncs Type. A value other
				// than None forces Type to Gradient; None turns a Gradient Type into Solid and
				// leaves a Hatch, Image or None Type alone. Assigning Type this way makes it a
				// local value.
				if( this.autoUpdateType )
				{
					if( this.GradientType != GradientType.None )
					{
						this.Type = FillType.Gradient;
					}
					else if( this.Type == FillType.Gradient )
					{
						this.Type = FillType.Solid;
					}
				}
			}
		}
	
		/// <summary>
		/// Indicates whether the current FillProperties object contains a local value.
		/// </summary>
		[
		Browsable( false )
		]
		public bool HasLocalValue
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.HasLocalValue;
				}
				// An empty table means no sub-property exists, so there can be no local value.
				// Otherwise any one local sub-property makes the result true.
				if( ( this.instantiatedProperties == null )
				|| ( this.instantiatedProperties.Count == 0 ) )
				{
					return false;
				}
				return ( ( ( this.type != null )
					&& ( this.type.IsLocal ) )
					|| ( ( this.color != null )
					&& ( this.color.IsLocal ) )
					|| ( ( this.endColor != null )
					&& ( this.endColor.IsLocal ) )
					|| ( ( this.hatchType != null )
					&& ( this.hatchType.IsLocal ) )
					|| ( ( this.gradientType != null )
					&& ( this.gradientType.IsLocal ) )
					|| ( ( this.enableGammaCorrection != null )
					&& ( this.enableGammaCorrection.IsLocal ) )
					|| ( ( this.image != null )
					&& ( this.image.IsLocal ) )
					|| ( ( this.imageWrapMode != null )
					&& ( this.imageWrapMode.IsLocal ) )
					|| ( ( this.shadowColor != null )
					&& ( this.shadowColor.IsLocal ) ) );
			}
		}
	
		/// <summary>
		/// Gets and sets the pattern for a hatch fill type.
		/// </summary>
		[
		Editor( typeof( IxdaLio.DrariRix.Design.StyleHatchTypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )
		]
		[
		Description( "Pattern for a hatch fill. Setting this property to any hatch type other than None will change FillProperties.Type to Hatch. Setting this property to None will change FillProperties.Type to Solid." )
		]
		public HatchType HatchType
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.HatchType;
				}
				if( this.hatchType != null )
				{
					return this.hatchType.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.HatchType;
				}
				return StyleHatchType.DefaultValue;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.hatchType == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.hatchType == null ) )
					{
						this.hatchType = new StyleHatchType( "HatchType", this );
					}
					else
					{
						this.hatchType = new StyleHatchType( "HatchType", this,
							this.externalFillProperties.hatchType );
					}
					this.InstantiatedProperties[ "HatchType" ] = true;
				}
				this.hatchType.Local = value;
				// Same Type sync as GradientType, using HatchType.None and FillType.Hatch.
				if( this.autoUpdateType )
				{
					if( this.HatchType != HatchType.None )
					{
						this.Type = FillType.Hatch;
					}
					else if( this.Type == FillType.Hatch )
					{
						this.Type = FillType.Solid;
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets the image to be rendered within the background.
		/// </summary>
		[
		Recordable( true )
		]
		[
		Hookable( true )
		]
		[
		Description( "Image to be drawn on the background. Setting this property to a non-null value will change FillProperties.Type to Image. Resetting this property will change FillProperties.Type to Solid." )
		]
		public Geometry2D.ImageDescriptor Image
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.Image;
				}
				if( this.image != null )
				{
					return this.image.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.Image;
				}
				return StyleImage.DefaultValue;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.image == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.image == null ) )
					{
						this.image = new StyleImage( "Image", this );
					}
					else
					{
						this.image = new StyleImage( "Image", this, this.externalFillProperties.image );
					}
					this.InstantiatedProperties[ "Image" ] = true;
				}
				this.image.Local = value;
				// A non-null image forces Type to Image even when the fill was Gradient or Hatch.
				// A null image turns an Image Type back to Solid.
				if( this.autoUpdateType )
				{
					if( this.Image != null )
					{
						this.Type = FillType.Image;
					}
					else if( this.Type == FillType.Image )
					{
						this.Type = FillType.Solid;
					}
				}
			}
		}

		/// <summary>
		/// Gets and sets object controlling the render dispostion of the background image.
		/// </summary>
		[
		Description( "Determines how an image is used to fill an area. For this property to have an effect the FillProperties.Type property value must be Image." )
		]
		public ImageWrapMode ImageWrapMode
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.ImageWrapMode;
				}
				if( this.imageWrapMode != null )
				{
					return this.imageWrapMode.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.ImageWrapMode;
				}
				return StyleWrapMode.DefaultValue;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.imageWrapMode == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.imageWrapMode == null ) )
					{
						this.imageWrapMode = new StyleWrapMode( "ImageWrapMode", this );
					}
					else
					{
						this.imageWrapMode = new StyleWrapMode( "ImageWrapMode", this,
							this.externalFillProperties.imageWrapMode );
					}
					this.InstantiatedProperties[ "ImageWrapMode" ] = true;
				}
				// No Type sync here; the wrap mode matters only while Type is Image.
				this.imageWrapMode.Local = value;
			}
		}

		private Hashtable InstantiatedProperties
		{
			get
			{
				// Created on first use, unless the object is disposed. Code that must treat "no
				// table" as "nothing instantiated" reads the field directly instead.
				if( ( this.instantiatedProperties == null )
				&& ( !this.Disposed ) )
				{
					this.instantiatedProperties = new Hashtable();
				}
				return this.instantiatedProperties;
			}
		}
	
		private Style OwnerStyle
		{
			get
			{
				// The root of the property tree when it is a Style, otherwise null. A null owner
				// turns off shared-style lookups and dependant registration.
				return this.Root as Style;
			}
		}
	
		/// <summary>
		/// Gets and sets the color used for shadow fill when closed shapes are rendered.
		/// </summary>
		[
		Description( "Fill color used for a shadow when the shadow of a closed shape is rendered. Shadowing of elements is set by the Page.ShadowOffset property (affects all of the page's elements.)" )
		]
		[
		Editor( typeof( IxdaLio.ToolBox.Design.ExtendedColorEditor ), typeof( System.Drawing.Design.UITypeEditor ) )
		]
		public Color ShadowColor
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.ShadowColor;
				}
				if( this.shadowColor != null )
				{
					return this.shadowColor.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.ShadowColor;
				}
				return StyleColor.DefaultValue;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				if( this.shadowColor == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.shadowColor == null ) )
					{
						this.shadowColor = new StyleColor( "ShadowColor", this );
					}
					else
					{
						this.shadowColor = new StyleColor( "ShadowColor", this, this.externalFillProperties.shadowColor );
					}
					this.InstantiatedProperties[ "ShadowColor" ] = true;
				}
				this.shadowColor.Local = value;
			}
		}
	
		private Style SharedStyle
		{
			get
			{
				// Null whenever there is no owning Style; otherwise the owner's SharedStyle. When
				// one is set, every read goes to it, and any write on this object clears it first.
				Style ownerStyle = this.OwnerStyle;

				if( ownerStyle != null )
				{
					return ownerStyle.SharedStyle;
				}
				return null;
			}
		}
	
		/// <summary>
		/// Gets and sets the type of fill.
		/// </summary>
		[
		Editor( typeof( IxdaLio.DrariRix.Design.StyleFillTypeEditor ), typeof( System.Drawing.Design.UITypeEditor ) )
		]
		[
		Description( "Defines the type of background fill." )
		]
		public FillType Type
		{
			get
			{
				Style sharedStyle = this.SharedStyle;

				if( sharedStyle != null )
				{
					return sharedStyle.FillProperties.Type;
				}
				if( this.type != null )
				{
					return this.type.Current;
				}
				if( this.externalFillProperties != null )
				{
					return this.externalFillProperties.Type;
				}
				return StyleFillType.DefaultValue;
			}
			set
			{
				if( this.SharedStyle != null )
				{
					this.OwnerStyle.SharedStyle = null;
				}
				// Writing Type never triggers the auto-update logic; only the GradientType,
				// HatchType and Image paths change Type as a side effect.
				if( this.type == null )
				{
					if( ( this.externalFillProperties == null )
					|| ( this.externalFillProperties.type == null ) )
					{
						this.type = new StyleFillType( "Type", this );
					}
					else
					{
						this.type = new StyleFillType( "Type", this, this.externalFillProperties.type );
					}
					this.InstantiatedProperties[ "Type" ] = true;
				}
				this.type.Local = value;
			}
		}
	}
}
