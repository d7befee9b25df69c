using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

namespace IxdaLio.DrariRix
{
	using IxdaLio.DrariRix.Design;

	/// <summary>
	/// A style defines all appropriate rendering properties to use when rendering a presentation element.
	/// 
	/// Style supports two kinds of style inheritance. The first is single inheritance: a style instance can set 
	/// as its external source another style instance. This style instance will provide any property values not set locally.	
	/// The source style instance will also be automatically updated if this style's external source is changed.
	/// This way a tree hierarchy of styles can be built - typical when a group of controls has a similar look, 
	/// but only some properties are unique for some controls.
	/// A style instance can have only one external source, but the external source itself can use another style as its own source, 
	/// etc. The depth of the inheritance chain is practically unlimited.
	/// 
	/// The second kind of inheritance is composition:
	/// When a style is "shared" by another style, all local property values of that style are copied to 
	/// the new "shared" style. Then this new style will be automatically updated using one of two methods:
	/// if a property on the destination style of a share is changed, the source style will be updated to match the destination.
	/// if a property on a type that is present in both the source and destination styles is changed on the source style, 
	/// the destination style will also receive this change. Also, if the local value of a property on the source style is cleared, 
	/// the corresponding property value on the destination style will be removed from the location value store and the "global" value
	/// will be taken from the external source.
	/// A destination style that is "shared" by the source style can itself be a shared source of another style, 
	/// and the other style will also receive all updates.
	/// 
	/// </summary>
	[System.ComponentModel.TypeConverterAttribute(typeof(IxdaLio.DrariRix.Design.StyleConverter))]
	public class Style
		: BaseStyleProperty
		, ICompositeTypeStyleProperty
		, IxdaLio.Serialization.IReferenceSerialization
	{
		private Style baseStyle;
		private FillProperties fillProperties;
		/// <summary> The unique object ID for the object. </summary>
		[Description("The unique object ID for the object.")]
		private System.Guid objectId;
		private OutlineProperties outlineProperties;
		private Style sharedStyle;
		private System.Collections.Hashtable shareholders;
		private TextProperties textProperties;
		/// <summary>
		/// The PropertyChanged event, raised after any object property value has been changed.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// The PropertyChanging event, raised when any object property value is about to be changed.
		/// </summary>
		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanging;
		#region Construction

		/// <summary>
		/// Constructor.
		/// </summary>
		public Style()
			: base("Style")
		{
			objectId = System.Guid.Empty;
			
			objectId = System.Guid.NewGuid();
			
			this.baseStyle = null;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">Archive holding serialized data for the object.</param>
		[Description("Constructor.")]
		protected Style(IxdaLio.Serialization.StructuredDeserializationArchive archive)
			: base(archive)
		{
			// The id is read from the archive in Deserialize.
			objectId = System.Guid.Empty;
		}

		/// <summary>
		/// Constructor for a new instance of the Style class.
		/// </summary>
		/// <param name="name">Name of this style instance.</param>
		public Style(string name)
			: base(name)
		{
			objectId = System.Guid.Empty;
			
			objectId = System.Guid.NewGuid();
			
			this.baseStyle = null;
			this.InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor for a new instance of the Style class.
		/// </summary>
		/// <param name="name">Name of this style instance.</param>
		/// <param name="baseStyle">Base style for this style, to set as external source.</param>
		public Style(string name, Style baseStyle)
			: base(name)
		{
			objectId = System.Guid.Empty;
			
			objectId = System.Guid.NewGuid();
			
			if (baseStyle == null)
			{
				throw new System.ArgumentNullException("baseStyle");
			}
			this.baseStyle = baseStyle;
			this.InitializationCompleted = true;
		}
		#endregion

		#region Javadoc
		/// <summary>
		/// Cancels the share if one is present.
		/// </summary>
		/// <param name="copySharedStyleValues"> Whether to copy the values of the shared style to this style.</param>
		#endregion
		protected void CancelShare(bool copySharedStyleValues)
		{
			if (sharedStyle != null)
			{
				
				Style shared = sharedStyle;

				// Note that this must be removed here, before CopyValue below, since otherwise 
				// the same shareholder will be notified once by a call from the shared style 
				// to RaiseValueChangedEvent, and then again when this style copies its own 
				// value.
				sharedStyle.shareholders.Remove(this);

				// This must be null before CopyValue below. CopyValue sets this style's
				// SharedStyle to null, which is then a no-op instead of re-entering CancelShare.
				sharedStyle = null;

				if (copySharedStyleValues)
				{
					// If the shared style was shared itself, update the external source 
					// before copying values.
					if (shared.BaseStyle != null)
					{
						SetExternalSource(shared.BaseStyle, true);
					}

					// Gives this style local copies of the values it used to read through the
					// share.
					shared.CopyValue(this);
				}
			}
			
		}

		#region Javadoc
		/// <summary>
		/// Clears the local value on this style and on all child style properties, replacing the current override 
		/// of any externally provided inherited values.
		/// </summary>
		#endregion
		public override void ClearLocalValue()
		{
			// Breaking the share copies the source's base style and values into this style. The
			// values are cleared below, but the base style stays.
			SharedStyle = null;

			if (textProperties != null)
			{
				textProperties.ClearLocalValue();
			}
			if (outlineProperties != null)
			{
				outlineProperties.ClearLocalValue();
			}
			if (fillProperties != null)
			{
				fillProperties.ClearLocalValue();
			}
		}

		#region Javadoc
		/// <summary>
		/// Clear the local value of one style property. This also effectively clears all child properties on that style property - 
		/// it should not be applied to types derived from <see cref="IxdaLio.CycadDOM.BaseStyleProperty" /> only, also 
		/// the composite type styles <see cref="IxdaLio.CycadDOM.TextProperties" />,
		/// <see cref="IxdaLio.CycadDOM.OutlineProperties" /> and/or <see cref="IxdaLio.CycadDOM.FillProperties" />. 
		/// It is also possible to use a dot notation "property.subproperty" where the built-in style properties are 
		/// used directly.
		/// </summary>
		/// <param name="propertyName"> The name of the property to clear, the dot notation can be used to clear that 
		/// (nested) property on the fiven type when supported.</param>
		#endregion
		public void ClearPropertyLocalValue(string propertyName)
		{

			// The share is broken for the whole style, copying its values, before the one property
			// is cleared.
			SharedStyle = null;
			StylePropertyHelper.ClearCompositeTypePropertyLocalValue(this, propertyName);
		}

		/// <summary>
		/// Creates and returns a copy of this object.
		/// </summary>
		/// <returns>New copy of the object.</returns>
		public override object Clone()
		{
			Style style = null;
			// The two-argument constructor rejects a null base style, hence the branch.
			if (this.baseStyle == null)
			{
				style = new Style(this.Name);
			}
			else
			{
				style = new Style(this.Name, this.baseStyle);
			}
			// If this style is a share, the clone becomes a share of the same source.
			CopyValue(style);
			return style;
		}

		#region Javadoc
		/// <summary>
		/// Compares the local values of fill properties, text properties and outline properties properties.
		/// If a property is not set on this style instance, it is not included in the comparison.
		/// </summary>
		/// <param name="style"> Style to compare value with.</param>
		#endregion

		public bool CompareValue(Style style)
		{
			if (style == null)
			{
				throw new System.ArgumentNullException("style");
			}
			if ((object)style == (object)this)
			{
				return true;
			}
			// A share is compared through its source.
			if (sharedStyle != null)
			{
				return sharedStyle.CompareValue(style);
			}
			if (style.sharedStyle != null)
			{
				return this.CompareValue(style.sharedStyle);
			}
			// The public getters create any missing property set on both styles, so comparing can
			// allocate them.
			return this.FillProperties.CompareValue(style.FillProperties) && this.OutlineProperties.CompareValue(style.OutlineProperties) && this.TextProperties.CompareValue(style.TextProperties);

			
		}

		#region Javadoc
		/// <summary>
		/// Copies all local values of all style properties in this instance to the given other style instance. 
		/// </summary>
		/// <param name="copyTo">Style instance to copy property values to.</param>
		#endregion
		public void CopyValue(Style copyTo)
		{
			if (copyTo == null)
			{
				throw new System.ArgumentNullException("copyTo");
			}
			// Value-changed events on the target are held back for the whole copy. They are
			// released in finally even if a copy step throws.
			copyTo.DelayValueChangedEvent(true, true);

			try
			{
				if (this.sharedStyle != null)
				{
					// If this style is a share, the target becomes a share of the same source
					// instead of receiving copies.
					copyTo.SharedStyle = this.sharedStyle;
				}
				else
				{
					copyTo.SharedStyle = null;

					// A set missing on both styles is skipped. A set that exists only on the
					// target is cleared, so the target ends up with no local values there.
					if (textProperties != null || copyTo.textProperties != null)
					{
						if (textProperties == null)
						{
							copyTo.textProperties.ClearLocalValue();
						}
						else
						{
							// The public getter creates the target's set if it is missing.
							textProperties.CopyValue(copyTo.TextProperties);
						}
					}
					if (outlineProperties != null || copyTo.outlineProperties!=null)
					{
						if (outlineProperties == null)
						{
							copyTo.outlineProperties.ClearLocalValue();
						}
						else
						{
							outlineProperties.CopyValue(copyTo.OutlineProperties);
						}
					}
					if (fillProperties != null || copyTo.fillProperties!=null)
					{
						if (this.fillProperties == null)
						{
							copyTo.fillProperties.ClearLocalValue();
						}
						else
						{
							this.fillProperties.CopyValue(copyTo.FillProperties);
						}
					}
				}
			}
			finally
			{
				copyTo.DelayValueChangedEvent(false, true);
			}
		}
		
		void IxdaLio.DrariRix.ICompositeTypeStyleProperty.LocalizeDifference(IxdaLio.DrariRix.ICompositeTypeStyleProperty source)
		{
			// A source that is not a Style becomes null here, which LocalizeDifference rejects
			// with ArgumentNullException.
			LocalizeDifference(source as Style);
		}
		void IxdaLio.DrariRix.ICompositeTypeStyleProperty.LocalizeFrom(IxdaLio.DrariRix.ICompositeTypeStyleProperty source, bool replaceCurrentLocalValue)
		{
			LocalizeFrom(source as Style, replaceCurrentLocalValue);
		}

		#region Javadoc
		/// <summary>
		/// Creates a new style instance and set this instance as the shared style source of the created instance.
		/// The name of the new style is set to the same as the current style instance.
		/// </summary>
		/// <returns>New style instance that is a "share" of this style.</returns>
		#endregion
		public Style CreateShare()
		{
			return CreateShare(this.Name);
		}

		#region Javadoc
		/// <summary>
		/// Creates a new style instance and set this instance as the shared style source of the created instance.
		/// </summary>
		/// <param name="name"> The name to use for the new style instance.</param>
		/// <returns>New style instance that is a "share" of this instance.</returns>
		#endregion
		public Style CreateShare(string name)
		{
			// Asking a share for a share forwards to its source. Shares made here therefore never
			// point at another share.
			if (sharedStyle != null)
			{
				return sharedStyle.CreateShare(name);
			}

			Style share = new Style(name);
			// The field is set directly rather than through the setter. The new style has no base
			// style or values that would need cancelling first.
			share.sharedStyle = this;


			if (shareholders == null)
			{
				shareholders = new System.Collections.Hashtable();
			}
			// The Hashtable is used as a set of shareholder styles; only the keys are read.
			shareholders[share] = true;

			return share;
		}

		#region Javadoc
		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive">Archive from which to deserialize values.</param>
		#endregion
		
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(IxdaLio.Serialization.StructuredDeserializationArchive archive)
		{
			base.Deserialize(archive);

			
			int version = archive.ReadVersion(1, 0, 0, 3);
			if (version >= IxdaLio.Serialization.DottedVersion.BuildVersion(1, 0, 0, 2))
			{
				if (version >= IxdaLio.Serialization.DottedVersion.BuildVersion(1, 0, 0, 3))
				{
					this.SetName(archive.ReadHashedString());
				}
				else
				{
					this.SetName(archive.ReadString());
				}
			}
			this.objectId = archive.ReadGuid();
			if (version >= IxdaLio.Serialization.DottedVersion.BuildVersion(1, 0, 0, 1))
			{
				sharedStyle = archive.ReadObject() as Style;
				if (sharedStyle != null)
				{
					if (sharedStyle.shareholders == null)
					{
						sharedStyle.shareholders = new System.Collections.Hashtable();
					}
					// Re-registers this style with its source, so the source keeps notifying it
					// after loading.
					sharedStyle.shareholders[this] = true;
				}
			}
			// A share's archive holds no base style or property sets, matching Serialize.
			if (sharedStyle == null)
			{
				baseStyle = archive.ReadObject() as Style;
				textProperties = archive.ReadObject() as TextProperties;
				outlineProperties = archive.ReadObject() as OutlineProperties;
				fillProperties = archive.ReadObject() as FillProperties;

				// The property sets are read without their external source, so they are relinked
				// to the base style's sets here.
				if (baseStyle != null)
				{
					if (textProperties != null)
					{
						textProperties.SetExternalSource(baseStyle.TextProperties, true);
					}
					if (outlineProperties != null)
					{
						outlineProperties.SetExternalSource(baseStyle.OutlineProperties, true);
					}
					if (fillProperties != null)
					{
						fillProperties.SetExternalSource(baseStyle.FillProperties, true);
					}
				}
			}
			// Set only after every field has been read. The archive constructor leaves it unset.
			this.InitializationCompleted = true;
		}

		#region Javadoc
		/// <summary>
		/// Disposes the object and all owned objects.
		/// </summary>
		#endregion
		public override void Dispose()
		{
			try
			{
				if (!Disposed)
				{
					// Leaves its own share without copying values.
					this.CancelShare(false);

					if (shareholders != null)
					{
						// Make a copy of shareholders, to prevent CancelShare from modifying it 
						// while enumerating.
						Style[] shs = new Style[shareholders.Count];
						shareholders.Keys.CopyTo(shs, 0);

						foreach (Style shareholder in shs)
						{
							// Shareholders lose their source without receiving copies of its
							// values.
							shareholder.CancelShare(false);
						}
						shareholders = null;
					}

					if (fillProperties != null)
					{
						fillProperties.Dispose();
						fillProperties = null;
					}
					if (outlineProperties != null)
					{
						outlineProperties.Dispose();
						outlineProperties = null;
					}
					if (textProperties != null)
					{
						textProperties.Dispose();
						textProperties = null;
					}

					this.baseStyle = null;
				}
			}
			finally
			{
				base.Dispose();
			}
		}

		#region Javadoc
		/// <summary>
		/// Localizes the style, calling Localize on all composite type style properties - see 
		/// <see cref="IxdaLio.CycadDOM.TextProperties.Localize" />, 
		/// <see cref="IxdaLio.CycadDOM.OutlineProperties.Localize" /> and 
		/// <see cref="IxdaLio.CycadDOM.FillProperties.Localize" />.
		/// </summary>
		/// <param name="replaceCurrentLocalValue"> Wheterh to also replace values held as local values on this
		/// style instance.
		/// Set to true to completely localize all values, unintntional recursive inheritance can occur by localizing using 
		/// a style that is a source of this style (thus causing a call to SetExternalSource with a cyclic reference of styles).
		/// To avoid this completely use the overload that localizes from a specified source instead.</param>
		#endregion
		public override void Localize(bool replaceCurrentLocalValue)
		{
			// The share is broken first, so the values are local before localizing.
			SharedStyle = null;

			this.TextProperties.Localize(replaceCurrentLocalValue);
			this.OutlineProperties.Localize(replaceCurrentLocalValue);
			this.FillProperties.Localize(replaceCurrentLocalValue);
		}

		#region Javadoc
		/// <summary>
		/// Localizes the style, setting the external source to none, and then transferring, however not overriting,
		/// local values from the given style source.
		/// Local values on this style instance itself will not be affected.
		/// </summary>
		/// <param name="source">Style instance to use as currently set external source.</param>
		#endregion
		public void LocalizeDifference(Style source)
		{
			if (source == null)
			{
				throw new System.ArgumentNullException("source");
			}
			// The share is broken first, so its values become local before the difference is
			// applied.
			SharedStyle = null;

			this.TextProperties.LocalizeDifference(source.TextProperties);
			this.OutlineProperties.LocalizeDifference(source.OutlineProperties);
			this.FillProperties.LocalizeDifference(source.FillProperties);
		}

		#region Javadoc
		/// <summary>
		/// Sets the external source to none, and then copies all values from the specified source that differs
		/// from this instance values, setting remaining style property values to the same as the source - any previous 
		/// changes made to values in this instance are discarded.
		/// </summary>
		/// <param name="source">Style instance to use as currently set external source.</param>
		/// <param name="replaceCurrentLocalValue">Set to true, if values that are equals to the values in this instance
		/// should be replaced by the values in the provided source style.</param>
		#endregion
		public void LocalizeFrom(Style source, bool replaceCurrentLocalValue)
		{
			if (source == null)
			{
				throw new System.ArgumentNullException("source");
			}
			SharedStyle = null;

			this.TextProperties.LocalizeFrom(source.TextProperties, replaceCurrentLocalValue);
			this.OutlineProperties.LocalizeFrom(source.OutlineProperties, replaceCurrentLocalValue);
			this.FillProperties.LocalizeFrom(source.FillProperties, replaceCurrentLocalValue);
		}

		#region Javadoc
		/// <summary>
		/// Merges any local style property of the specified instance with the style property value 
		/// of this instance and returns a new object that represents this merge.
		/// </summary>
		/// <remarks> The current external source of this object is copied to the merged result.</remarks>
		/// <param name="mergeWith">Style instance with which this instance should be merged.</param>
		/// <returns>Merged style instance.</returns>
		#endregion
		public Style Merge(Style mergeWith)
		{
			if (mergeWith == null)
			{
				throw new System.ArgumentNullException("mergeWith");
			}
			// Merging with itself, or with another share of the same source, gives a plain clone.
			if ((object)this == (object)mergeWith)
			{
				return this.Clone() as Style;
			}
			if (sharedStyle != null && (object)sharedStyle == (object)mergeWith.sharedStyle)
			{
				return this.Clone() as Style;
			}
			// A share merges through its source, so the result's name and base style come from the
			// source rather than from this style.
			if (sharedStyle != null)
			{
				if (mergeWith.sharedStyle != null)
				{
					return sharedStyle.Merge(mergeWith.sharedStyle);
				}
				else
				{
					return sharedStyle.Merge(mergeWith);
				}
			}

			if (mergeWith.sharedStyle != null)
			{
				return this.Merge(mergeWith.sharedStyle);
			}

			Style mergedStyle = null;

			// This style's name wins unless it is empty. Example: "" and "Title" give "Title";
			// "Body" and "Title" give "Body".
			string name = this.Name.Length > 0 || this.Name == mergeWith.Name ? this.Name : mergeWith.Name;
			// This base style wins if set, otherwise the other style's base style is used.
			Style baseStyle = this.baseStyle != null || (object)this.baseStyle == (object)mergeWith.baseStyle ? this.baseStyle : mergeWith.baseStyle;
			
			if (baseStyle != null)
			{
				mergedStyle = new Style(name, baseStyle);
			}
			else
			{
				mergedStyle = new Style(name);
			}


			if (fillProperties != null || mergeWith.fillProperties != null)
			{
				if (fillProperties == null)
				{
					mergeWith.fillProperties.CopyValue(mergedStyle.FillProperties);
				}
				else if (mergeWith.fillProperties == null)
				{
					this.fillProperties.CopyValue(mergedStyle.FillProperties);
				}
				else
				{
					// Any set already created on the new style is disposed before it is replaced
					// by the merged set.
					if (mergedStyle.fillProperties != null)
					{
						mergedStyle.fillProperties.Dispose();
					}
					mergedStyle.fillProperties = fillProperties.Merge(mergeWith.fillProperties, mergedStyle);
				}
			}
			if (outlineProperties != null || mergeWith.outlineProperties!=null)
			{
				if (outlineProperties == null)
				{
					mergeWith.outlineProperties.CopyValue(mergedStyle.OutlineProperties);
				}
				else if (mergeWith.outlineProperties == null)
				{
					this.outlineProperties.CopyValue(mergedStyle.OutlineProperties);
				}
				else
				{
					if (mergedStyle.outlineProperties != null)
					{
						mergedStyle.outlineProperties.Dispose();
					}
					mergedStyle.outlineProperties = outlineProperties.Merge(mergeWith.outlineProperties, mergedStyle);
				}
			}
			if (textProperties != null || mergeWith.textProperties!=null)
			{
				if (this.textProperties == null)
				{
					mergeWith.textProperties.CopyValue(mergedStyle.TextProperties);
					// Text is the last set, so returning here gives the same result as falling
					// through.
					return mergedStyle;
				}
				else if (mergeWith.textProperties == null)
				{
					this.textProperties.CopyValue(mergedStyle.TextProperties);
					return mergedStyle;
				}
				else
				{
					if (mergedStyle.textProperties != null)
					{
						mergedStyle.textProperties.Dispose();
					}
					mergedStyle.textProperties = textProperties.Merge(mergeWith.textProperties, mergedStyle);
				}
			}
			return mergedStyle;
		}

		/// <summary>
		/// The parent argument is ignored. A value that is not a Style becomes null and is rejected
		/// with ArgumentNullException.
		/// </summary>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent)
		{
			return Merge(mergeWith as Style);
		}

		#region Javadoc
		/// <summary>
		/// Raises the <see cref="IxdaLio.CycadDOM.BaseStyleProperty.ValueChanged" /> event, which passes trough
		/// all parents, notifying each parent object in the collection tree as values change down the tree.
		/// If a value change occurs on a style property that is a direct or indirect member of a shared style object, 
		/// one event for each shared style property set is also raised, indirectly potentially resulting in several calls 
		/// to the same method for one change.			
		/// </summary>
		/// <param name="e"> Event object that holds information about what value change that occurred.</param>
		#endregion

		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e)
		{
			base.OnValueChanged(e);

			// Shareholders read their values through this style, so each receives the change
			// raised from its original source.
			if (!this.Deserializing && shareholders != null && shareholders.Count > 0)
			{
				foreach (Style sharedChild in shareholders.Keys)
				{
					sharedChild.RaiseValueChangedEvent(e.Source);
				}
			}
		}

		#region Javadoc
		/// <summary>
		/// Raises the <see cref="IxdaLio.CycadDOM.BaseStyleProperty.ValueChanging" /> event, which passes trough
		/// all parents, notifying each parent object in the collection tree as the value change down the tree.
		/// If a value change occurs on a style property that is a direct or indirect member of a shared style object, 
		/// one event for each shared style property set is also raised, indirectly potentially resulting in several calls 
		/// to the same method for one change.			
		/// </summary>
		/// <param name="e"> Event object that holds information about what value change that is about to occur
		/// and holds the old value.</param>
		#endregion

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e)
		{
			
			// During deserialization, no share bookkeeping or forwarding takes place.
			if (!Deserializing)
			{
				if (shareholders != null && shareholders.Count > 0)
				{
					// If the changed property is held internally by this style (or a child of same),
					// clone a new style and move all shared chidren to the cloned style instance 
					// before the property value change is applied.
					if (IsDescendantStyleProperty(this, e.Source))
					{
						// The change comes from inside this style, so the shareholders are
						// detached before it applies and keep the old values. With one
						// shareholder, clearing its SharedStyle copies this style's current values
						// into it.
						if (shareholders.Count == 1)
						{
							// There is only one shareholder, exchange all might be better:
							Style[] shs = new Style[1];
							shareholders.Keys.CopyTo(shs, 0);
							shs[0].SharedStyle = null;
						}
						else
						{
							// With several shareholders, a clone taken before the change becomes
							// their new common source. They keep the old values and still share
							// them with each other.
							Style clone = this.Clone() as Style;
							// Each shareholder adds itself to this table when its SharedStyle is
							// set below.
							clone.shareholders = new System.Collections.Hashtable();

							// Make a copy of shareholders, to prevent CancelShare from modifying it 
							// while enumerating.
							Style[] shs = new Style[shareholders.Count];
							// Setting SharedStyle removes each shareholder from this table, so the
							// keys are copied to an array first.
							shareholders.Keys.CopyTo(shs, 0);

							foreach (Style shareholder in shs)
							{
								shareholder.SharedStyle = clone;
							}
						}
					}
					else
					{
						// The change comes from outside this style's own property tree, for
						// example from its external source. Shareholders only receive the changing
						// notice.
						foreach (Style sharedChild in shareholders.Keys)
						{
							sharedChild.RaiseValueChangingEvent(e.Source);
						}
					}
				}
				// A share changed through its own properties stops being a share. Clearing
				// SharedStyle first copies the source's values into it, so the change applies on
				// top of them. This runs before the base raises the event.
				if (this.sharedStyle != null && IsDescendantStyleProperty(this, e.Source))
				{
					// If a share is modified, the source is broken - clear the source.
					SharedStyle = null;
				}
			}

			base.OnValueChanging(e);
		}

		#region Javadoc
		/// <summary>
		/// Checks if a style property has a local value, or if a style property on the specified style 
		/// property has a local value.
		/// </summary>
		/// <param name="propertyName">Name of the property to check - if it is a nested property name, the dot 
		/// notation can be used, such as fill.finalcolor.</param>
		/// <returns>True if the specified style property, or any child property of the specified property 
		/// has a local value, otherwsie false.</returns>
		#endregion
		public bool PropertyHasLocalValue(string propertyName)
		{
			if (this.sharedStyle != null)
			{
				return this.sharedStyle.PropertyHasLocalValue(propertyName);
			}
			return StylePropertyHelper.CompositeTypePropertyHasLocalValue(this, propertyName);
		}

		private void RaisePropertyChangedEvent(string propertyName)
		{
			// No property events are raised while deserializing.
			if (!Deserializing && this.PropertyChanged!=null)
			{
				System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
				(new System.ComponentModel.PropertyChangedEventHandler(PropertyChanged))(this, e);
			}
		}

		private void RaisePropertyChangingEvent(string propertyName)
		{
			if (!Deserializing && this.PropertyChanging != null)
			{
				System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
				(new System.ComponentModel.PropertyChangedEventHandler(PropertyChanging))(this, e);
			}
		}

		#region Javadoc
		/// <summary>
		/// Reset all fill proeprties to their defaults.
		/// </summary>
		#endregion
		public void ResetFillProperties()
		{
			// The share is broken only if the source has local fill values. Otherwise the share
			// stays and there is nothing local to clear.
			if (this.sharedStyle != null && sharedStyle.fillProperties!=null && sharedStyle.fillProperties.HasLocalValue)
			{
				this.SharedStyle = null;
			}

			if (fillProperties != null)
			{
				fillProperties.ClearLocalValue();
			}
		}

		#region Javadoc
		/// <summary>
		/// Reset all outline proeprties to their defaults.
		/// </summary>
		#endregion
		public void ResetOutlineProperties()
		{
			if (this.sharedStyle != null && sharedStyle.outlineProperties!=null && sharedStyle.outlineProperties.HasLocalValue)
			{
				this.SharedStyle = null;
			}

			if (outlineProperties != null)
			{
				outlineProperties.ClearLocalValue();
			}
		}

		#region Javadoc
		/// <summary>
		/// Reset all text proeprties to their defaults.
		/// </summary>
		#endregion
		public void ResetTextProperties()
		{
			if (this.sharedStyle != null && sharedStyle.textProperties!=null && sharedStyle.textProperties.HasLocalValue)
			{
				this.SharedStyle = null;
			}

			if (textProperties != null)
			{
				textProperties.ClearLocalValue();
			}
		}

		#region Javadoc
		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">Archive to which to serialize values.</param>
		#endregion
		
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(IxdaLio.Serialization.StructuredSerializationArchive archive)
		{
			base.Serialize(archive);
			// The write order must match Deserialize: version, name, id and shared style, then,
			// only for a non-share, base style and the text, outline and fill sets.
			archive.WriteVersion(1, 0, 0, 3);
			archive.WriteHashedString(this.Name);
			archive.Write(this.objectId);
			archive.WriteObject(this.sharedStyle);
			if (this.sharedStyle == null)
			{
				archive.WriteObject(this.baseStyle);
				// Fields are written rather than the getters, so a set that was never created is
				// stored as null and not created here.
				archive.WriteObject(this.textProperties);
				archive.WriteObject(this.outlineProperties);
				archive.WriteObject(this.fillProperties);
			}
		}

		#region Javadoc
		/// <summary>
		/// Sets the external source for this style.
		/// The external source provides all values that are not explicitly set on this style 
		/// AND on any of the child style properties, until this style is "localized" by using 
		/// the methods <see cref="IxdaLio.CycadDOM.Style.Localize" />, 
		/// <see cref="IxdaLio.CycadDOM.Style.LocalizeDifference" /> or 
		/// <see cref="IxdaLio.CycadDOM.Style.LocalizeFrom" />.
		/// </summary>
		/// <param name="external"> Style instance to set as external source.</param>
		/// <param name="keepLocalValue">Set to true if local values set on this style instance should be kept.</param>
		#endregion
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue)
		{
			// An external source that is not a Style becomes null, which removes the base style.
			SetExternalSource(external as Style, keepLocalValue);
		}

		#region Javadoc
		/// <summary>
		/// Sets the external source for this style.
		/// The external source provides all values that are not explicitly set on this style 
		/// AND on any of the child style properties, until this style is "localized" by using 
		/// the methods <see cref="IxdaLio.CycadDOM.Style.Localize" />, 
		/// <see cref="IxdaLio.CycadDOM.Style.LocalizeDifference" /> or 
		/// <see cref="IxdaLio.CycadDOM.Style.LocalizeFrom" />.
		/// </summary>
		/// <param name="external"> Style instance to set as external source.</param>
		/// <param name="keepLocalValue">Set to true if local values set on this style instance should be kept.</param>
		#endregion
		public void SetExternalSource(Style external, bool keepLocalValue)
		{
			if (this.baseStyle != external)
			{
				// A share cannot have its own base style. The share is cancelled first, copying
				// the source's values.
				SharedStyle = null;
				// Check for cyclicity!
				for (Style source = external; source!=null; source = source.baseStyle)
				{
					if ((object)source == (object)this)
					{
						throw new System.ArgumentException("External source cannot be set - cyclic reference!", "external");
					}
				}

				// Changing is raised before the field changes. Changed is raised after the
				// property sets have been relinked.
				RaisePropertyChangingEvent("BaseStyle");
				baseStyle = external;
				UpdateExternalSourceForStyleProperties(keepLocalValue);
				RaisePropertyChangedEvent("BaseStyle");
			
			}
			else
			{
				// Same source: the relink only runs when local values are to be dropped.
				if (!keepLocalValue)
				{
					SharedStyle  = null;
					UpdateExternalSourceForStyleProperties(keepLocalValue);
				}
			}

		
		}
		private void UpdateExternalSourceForStyleProperties(bool keepLocalValue)
		{
			if (textProperties != null)
			{
				// Only sets that already exist are relinked. A missing set picks up the base style
				// when its getter creates it.
				if (this.baseStyle != null)
				{
					textProperties.SetExternalSource(this.baseStyle.TextProperties, keepLocalValue);
				}
				else
				{
					// The cast selects the typed overload for a null source.
					textProperties.SetExternalSource((TextProperties)null, keepLocalValue);
				}
			}
			if (outlineProperties != null)
			{
				if (this.baseStyle != null)
				{
					outlineProperties.SetExternalSource(this.baseStyle.OutlineProperties, keepLocalValue);
				}
				else
				{
					outlineProperties.SetExternalSource((OutlineProperties)null, keepLocalValue);
				}
			}
			if (fillProperties != null)
			{
				if (this.baseStyle != null)
				{
					fillProperties.SetExternalSource(this.baseStyle.FillProperties, keepLocalValue);
				}
				else
				{
					fillProperties.SetExternalSource((FillProperties)null, keepLocalValue);
				}
			}
		}
		#region Properties

			
		#region Javadoc
		/// <summary>
		/// Provides values for style properties that have not been explicitly set for this style. 
		/// Base style can also be used to implement a style hierarchy, where other styles use 
		/// a common base style.
		/// <para>
		/// Only styles added to the Document.Styles collection can be used for this base style.
		/// </para>
		/// </summary>
		#endregion
		[Description("Provides values for style properties that have not been explicitly set for this style. Base style can also be used to implement a style hierarchy, where other styles use a common base style.\n\nOnly styles added to the Document.Styles collection can be used for this base style.")]
		[Hookable(false)]
		[Recordable(true)]
		[System.ComponentModel.Browsable(false)]

		[System.ComponentModel.TypeConverterAttribute(typeof(IxdaLio.DrariRix.Design.ExternalStyleConverter))]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Style BaseStyle
		{
			get
			{
				// A share reports its source's base style.
				if (sharedStyle != null)
				{
					return this.sharedStyle.BaseStyle;
				}
				return this.baseStyle;
			}
			set
			{
				SetExternalSource(value, true);
			}
		}

		#region Javadoc
		/// <summary>
		/// Set of visual presentation properties that define how to fill shapes when rendering.
		/// </summary>
		#endregion
		[Description("Set of visual presentation properties that define how to fill shapes when rendering.")]
		[Recordable(false)]
		[Hookable(false)]
		public FillProperties FillProperties
		{
			get
			{
				// Each set is created on first access. After Dispose the getter returns null.
				if (this.fillProperties == null && !this.Disposed)
				{
					// A share gets a set with no external source; only a non-share links it to the
					// base style's set.
					if (this.sharedStyle == null && this.baseStyle!=null && 
						this.baseStyle.FillProperties!=null)
					{
						fillProperties = new FillProperties(this, baseStyle.FillProperties);
					}
					else
					{
						fillProperties = new FillProperties(this);
					}
				}
				return this.fillProperties;
			}
			set
			{
				// Assigning breaks the share first. Null clears the local values; any other value
				// replaces all local values with its values.
				SharedStyle = null;
				if (value == null)
				{
					if (fillProperties != null)
					{
						fillProperties.ClearLocalValue();
					}
				}
				else
				{
					this.FillProperties.LocalizeFrom(value, true);
				}
			}
		}
		#region Javadoc
		/// <summary>
		/// Gets a value that indicates whether this style has any local values set on any of the child 
		/// style properties.
		/// </summary>
		#endregion
		[System.ComponentModel.Browsable(false)]
		public bool HasLocalValue
		{
			get
			{
				if (sharedStyle != null)
				{
					return this.sharedStyle.HasLocalValue;
				}
				// Reads the fields directly, so sets that were never created are not created by
				// this check.
				return (textProperties != null && textProperties.HasLocalValue || 
						outlineProperties != null && outlineProperties.HasLocalValue ||
						fillProperties != null && fillProperties.HasLocalValue);
			}
		}

		#region Javadoc
		/// <summary>
		/// The unique object ID for the object.
		/// </summary>
		#endregion

		[Description("The unique object ID for the object.")]
		[System.ComponentModel.Browsable(false)]
		public System.Guid ObjectId
		{
			get
			{
				return objectId;
			}
		}

		#region Javadoc
		/// <summary>
		/// Set of visual presentation properties that define how to outline shapes when rendering.
		/// </summary>
		#endregion
		[Recordable(false)]
		[Hookable(false)]
		[Description("Set of visual presentation properties that define how to outline shapes when rendering.")]
		public OutlineProperties OutlineProperties
		{
			get
			{
				if (this.outlineProperties == null  && !this.Disposed)
				{
					if (this.sharedStyle == null && this.baseStyle!=null && 
						this.baseStyle.OutlineProperties!=null)
					{
						outlineProperties = new OutlineProperties(this, baseStyle.OutlineProperties);
					}
					else
					{
						outlineProperties = new OutlineProperties(this);
					}
				}
				return this.outlineProperties;
			}
			set
			{
				SharedStyle = null;
				if (value == null)
				{
					if (outlineProperties != null)
					{
						outlineProperties.ClearLocalValue();
					}
				}
				else
				{
					this.OutlineProperties.LocalizeFrom(value, true);
				}
			}
		}

		#region Javadoc
		/// <summary>
		/// Reference to the style shared by this object with other objects.
		/// </summary>
		#endregion
		[Description("Reference to the style shared by this object with other objects.")]
		[Recordable(true)]
		[System.ComponentModel.Browsable(false)]
		[Hookable(false)]
		public Style SharedStyle
		{
			get
			{
				return this.sharedStyle;
			}
			set
			{
				if ((object)this.sharedStyle != (object)value)
				{
					RaisePropertyChangingEvent("SharedStyle");
					if (value == null)
					{
						// Clearing the share copies the source's values and base style into this
						// style.
						CancelShare(true);
					}
					else
					{
						// Switching to another source copies nothing. The local base style is
						// removed, so the base style comes through the new source.
						CancelShare(false);
						SetExternalSource(null as Style, true);

						sharedStyle = value;
					
						if (value.shareholders == null)
						{
							value.shareholders = new System.Collections.Hashtable();
						}
						value.shareholders[this] = true;

					}
					RaisePropertyChangedEvent("SharedStyle");
				}
			}
		}
		#region Javadoc
		/// <summary>
		/// Set of visual presentation properties that define how to render text.
		/// </summary>
		#endregion
		[Description("Set of visual presentation properties that define how to render text.")]
		[Recordable(false)]
		[Hookable(false)]
		public TextProperties TextProperties
		{
			get
			{
				if (this.textProperties == null && !this.Disposed)
				{
					if (this.sharedStyle == null && this.baseStyle!=null && 
						this.baseStyle.TextProperties!=null)
					{
						textProperties = new TextProperties(this, baseStyle.TextProperties);
					}
					else
					{
						textProperties = new TextProperties(this);
					}
				}
				return this.textProperties;
			}
			set
			{
				SharedStyle = null;
				if (value == null)
				{
					if (textProperties != null)
					{
						textProperties.ClearLocalValue();
					}
				}
				else
				{
					this.TextProperties.LocalizeFrom(value, true);
				}
			}
		}
		#endregion
	}
}
