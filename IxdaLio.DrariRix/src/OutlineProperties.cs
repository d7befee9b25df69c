/*
 * Holds ten outline-drawing settings of a style. They are stroke color, dash, compound and join
 * style, start and end cap, weight, corner rounding, antialiasing and shadow color, and each one
 * lives in a slot object created on first use. Every getter resolves through the owning Style's
 * shared style, then its own slot, then an external OutlineProperties, then a fixed default. Every
 * setter detaches the shared style and writes a local value. Objects using another as external
 * source register in its dependants table to receive its change events. The instantiatedProperties
 * table records created slots and drives copying, merging, event forwarding and the versioned,
 * bit-masked serialization.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.ToolBox.Design;
using IxdaLio.Serialization;
using IxdaLio.Registrar;

namespace IxdaLio.DrariRix {
	/// <summary>
	/// Stores the Outline properties for a Cycad Style.
	/// </summary>
	/// <remarks>
	/// <para>At run time use the OutlineProperties object to get and set outline rendering properties for a specific DOM element (component).</para>
	/// <para>Each property returns the value of the shared style when one is assigned, otherwise its local value, 
	/// otherwise the value of the external source, otherwise its default.</para>
	/// </remarks>
	[DefaultProperty("Color")]
	[TypeConverter(typeof(OutlinePropertiesConverter))] 
	public sealed class OutlineProperties: BaseStyleProperty, ICompositeTypeStyleProperty, ICloneable, IInlineSerialization {
		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		public OutlineProperties() :
			base("OutlineProperties") 
		{
			// No constructor allocates a slot. Until a setter, Localize, CopyValue or Merge
			// creates one, each property resolves to the external source or to its default.
			externalOutlineProperties = null;
			InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor that sets the parent value.
		/// </summary>
		public OutlineProperties(BaseStyleProperty parent) : base("OutlineProperties", parent) {
			externalOutlineProperties = null;
			InitializationCompleted = true;
		}
		
		/// <summary>
		/// Constructor that sets the external data source.
		/// </summary>
		public OutlineProperties(OutlineProperties external) : base("OutlineProperties") {
			// A null external source is rejected here. Callers that want no source use a
			// constructor without that argument.
			if (external == null) {
				throw new ArgumentNullException("external");
			}
			// No slot exists yet, so SetExternalSource takes its no-slot path. It raises this
			// object's changing and changed events around recording the source, and it registers
			// as a dependant when Root is a Style. It skips the per-slot re-pointing, so
			// keepLocalValue has no effect here.
			SetExternalSource(external, false);
			InitializationCompleted = true;
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		OutlineProperties(StructuredDeserializationArchive archive) : base(archive) {}
		
		/// <summary>
		/// Constructor that sets the name value.
		/// </summary>
		public OutlineProperties(string name) : base(name) {
			// Same starting state as the default constructor, but with a caller-chosen name.
			// Serialize writes this name to the stream only when it differs from
			// "OutlineProperties".
			externalOutlineProperties = null;
			InitializationCompleted = true;
		}
		
		/// <summary>
		/// Constructor that sets the Parent and External Source properties.
		/// </summary>
		/// <exception cref="System.ArgumentNullException"></exception>
		public OutlineProperties(BaseStyleProperty parent, OutlineProperties external) : base("OutlineProperties", parent) {
			// Same null check and external hookup as the single-argument external constructor,
			// with the parent handed to the base first.
			if (external == null) {
				throw new ArgumentNullException("external");
			}
			SetExternalSource(external, false);
			InitializationCompleted = true;
		}

		/// <summary>
		/// Constructor that sets the Name and Parent values.
		/// </summary>
		public OutlineProperties(string name, BaseStyleProperty parent) : base(name, parent) {
			// Name and parent go to the base; the object starts without an external source or any
			// slot.
			externalOutlineProperties = null;
			InitializationCompleted = true;
		}

		/// <exception cref="System.ArgumentNullException"></exception>
		public OutlineProperties(string name, OutlineProperties external) : base(name) {
			if (external == null) {
				throw new ArgumentNullException("external");
			}
			// With no slots yet, SetExternalSource only records the source and raises this
			// object's change events, whatever keepLocalValue is.
			SetExternalSource(external, false);
			InitializationCompleted = true;
		}
		
		/// <exception cref="System.ArgumentNullException"></exception>
		public OutlineProperties(string name, BaseStyleProperty parent, OutlineProperties external) : base(name, parent) {
			if (external == null) {
				throw new ArgumentNullException("external");
			}
			SetExternalSource(external, false);
			InitializationCompleted = true;
		}
		#endregion				

		#region Public Methods
		
		/// <summary>
		/// Clears the local value for all properties.
		/// </summary>
		public override void ClearLocalValue() {
			// When the attached shared style holds any local outline value, the owner is detached
			// from it first. Otherwise the getters would keep delegating to the shared style, and
			// clearing this object's slots would not show.
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.HasLocalValue) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			// Each existing slot drops its local value. Slots stay allocated and stay listed in
			// instantiatedProperties, so HasLocalValue still checks them through IsLocal.
			if (color != null) {
				color.ClearLocalValue();
			}
			if (dashStyle != null) {
				dashStyle.ClearLocalValue();
			}
			if (compoundStyle != null) {
				compoundStyle.ClearLocalValue();
			}
			if (joinStyle != null) {
				joinStyle.ClearLocalValue();
			}
			if (startCap != null) {
				startCap.ClearLocalValue();
			}
			if (endCap != null) {
				endCap.ClearLocalValue();
			}
			if (weight != null) {
				weight.ClearLocalValue();
			}
			if (rounding != null) {
				rounding.ClearLocalValue();
			}
			if (enableAntialiasing != null) {
				enableAntialiasing.ClearLocalValue();
			}
			if (shadowColor != null) {
				shadowColor.ClearLocalValue();
			}
		}

		/// <summary>
		/// Clears the local value for specified property
		/// </summary>
		public void ClearPropertyLocalValue(string propertyName) {
			// The shared style is detached only when it has a local value for this one name; other
			// shared properties leave the link intact.
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.PropertyHasLocalValue(propertyName)) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			// Only names recorded in instantiatedProperties have a slot. Keys are only ever the
			// ten property names, so an unknown or never-set name is ignored without calling the
			// helper.
			if(instantiatedProperties != null && instantiatedProperties.Contains(propertyName)) {
				StylePropertyHelper.ClearCompositeTypePropertyLocalValue(this, propertyName);
			}
		}
		#endregion

		#region Implementation of IStyleProperty

		/// <summary>
		/// Clones this OutlineProperties. 
		/// </summary>
		public override object Clone() {
			// The clone gets this object's name, and its parent when there is one. With a null
			// Parent the parentless constructor is used, so SetParent is not needed here.
			OutlineProperties clone = null;
			if (this.Parent == null) {
				clone = new OutlineProperties(this.Name);
			 } else {
				clone = new OutlineProperties(this.Name, this.Parent);
			}
			// The fresh clone has no source, so the unhook does nothing. The hook registers the
			// clone as a dependant of this object's external source, but only when the clone's
			// Root is a Style.
			clone.UnhookExternalSourceEvents();
			clone.externalOutlineProperties = externalOutlineProperties;
			clone.HookExternalSourceEvents();

			// CopyValue assigns the external source again and then copies every slot, creating on
			// the clone each slot that exists here.
			this.CopyValue(clone);
			return clone;
		}
		
		/// <remarks>Compares the value of this object with the value of another OutlineProperties object.</remarks>
		/// <exception cref="System.ArgumentNullException"></exception>
		/// <returns>True, if the properties values are equal - otherwise, false</returns>
		public bool CompareValue(OutlineProperties outlineProperties) {
			// A null argument throws rather than comparing as unequal.
			if(outlineProperties == null) {
				throw new ArgumentNullException("outlineProperties");
			}
						
			// With a shared style attached, the shared style's outline properties are compared
			// instead, matching what this object's getters report.
			Style sharedStyle = SharedStyle;
			if(sharedStyle != null) {
				return sharedStyle.OutlineProperties.CompareValue(outlineProperties);
			}
		
			// The shortcut applies only when both sides use the same external source (or both
			// none) and neither has any slot; the values are then taken as equal without being
			// read. Otherwise the ten actual values are read through both objects' getters and
			// compared, stopping at the first difference.
			if(!ReferenceEquals(externalOutlineProperties, outlineProperties.externalOutlineProperties) ||
			   (instantiatedProperties != null && instantiatedProperties.Count != 0) || 
			   (outlineProperties.instantiatedProperties != null && outlineProperties.instantiatedProperties.Count != 0)) {
				if (this.Color != outlineProperties.Color) {
					return false;
				}					
				if (this.DashStyle != outlineProperties.DashStyle) {
					return false;
				}					
				if (this.CompoundStyle != outlineProperties.CompoundStyle) {
					return false;
				}					
				if (this.JoinStyle != outlineProperties.JoinStyle) {
					return false;
				}					
				if (this.Weight != outlineProperties.Weight) {
					return false;
				}					
				if (this.StartCap != outlineProperties.StartCap) {
					return false;
				}					
				if (this.EndCap != outlineProperties.EndCap) {
					return false;
				}					
				if (this.Rounding != outlineProperties.Rounding) {
					return false;
				}					
				if (this.EnableAntialiasing != outlineProperties.EnableAntialiasing) {
					return false;
				}					
				if (this.ShadowColor != outlineProperties.ShadowColor) {
					return false;
				}					
			}
			return true;
		}
		
		/// <summary>
		/// Copies the local value of this object to another object.
		/// </summary>
		public void CopyLocalValue(OutlineProperties copyTo) {
			// Only slots holding a local value are copied, each through the target's public
			// setter. The setter detaches the target's shared style and creates the slot it needs.
			// Properties that are only inherited here stay untouched on the target.
			if(color != null && color.IsLocal) {
				copyTo.Color = color.Local;
			}					
			if(dashStyle != null && dashStyle.IsLocal) {
				copyTo.DashStyle = dashStyle.Local;
			}					
			// CompoundStyle is assigned before Weight. When Weight is also local here, its later
			// assignment replaces any Thick weight the CompoundStyle setter may have forced on the
			// target.
			if(compoundStyle != null && compoundStyle.IsLocal) {
				copyTo.CompoundStyle = compoundStyle.Local;
			}					
			if(joinStyle != null && joinStyle.IsLocal) {
				copyTo.JoinStyle = joinStyle.Local;
			}					
			if(startCap != null && startCap.IsLocal) {
				copyTo.StartCap = startCap.Local;
			}					
			if(endCap != null && endCap.IsLocal) {
				copyTo.EndCap = endCap.Local;
			}					
			if(weight != null && weight.IsLocal) {
				copyTo.Weight = weight.Local;
			}					
			if(rounding != null && rounding.IsLocal) {
				copyTo.Rounding = rounding.Local;
			}					
			if(enableAntialiasing != null && enableAntialiasing.IsLocal) {
				copyTo.EnableAntialiasing = enableAntialiasing.Local;
			}					
			if(shadowColor != null && shadowColor.IsLocal) {
				copyTo.ShadowColor = shadowColor.Local;
			}					
		}
		
		/// <summary>
		/// Copies the value of this object to another.
		/// </summary>
		/// <exception cref="System.ArgumentNullException"></exception>
		public void CopyValue(OutlineProperties copyTo) {
			// Unlike CopyLocalValue, this also copies the external source link and mirrors which
			// slots exist, not just the local values.
			if(copyTo == null) {
				throw new ArgumentNullException("copyTo");
			}

			// The target's value-changed events are delayed for the whole copy. The delay is
			// lifted in the finally block even if a slot copy throws.
			copyTo.DelayValueChangedEvent(true, true);
			try {
				copyTo.UnhookExternalSourceEvents();
				// The target adopts this object's external source. Unhooking first removes it from
				// its previous source's dependants before it is registered with the new one.
				copyTo.externalOutlineProperties = externalOutlineProperties;
				copyTo.HookExternalSourceEvents();

				// Each slot follows the same three-way rule. A slot here but not on the target is
				// created there, recorded and then copied into. A slot on both is copied. A slot
				// only on the target has its local value cleared. For example, copying an object
				// with only a Color slot onto one with only a DashStyle slot gives the target that
				// Color and a cleared DashStyle.
				if (color != null  && copyTo.color == null) {
					copyTo.color = new StyleOutlineColor("Color", copyTo);
					copyTo.InstantiatedProperties["Color"] = true;							
				}
				if (copyTo.color != null) {
					if(color == null) {
						copyTo.color.ClearLocalValue();
					} else {
						color.CopyValue(copyTo.color);
					}
				}
				if (this.dashStyle != null && copyTo.dashStyle == null) {
					// Slot names passed to slot constructors equal the keys stored in
					// instantiatedProperties. OnExternalSourceValueChanged looks up e.Source.Name
					// among those keys, so a name and its key must match.
					copyTo.dashStyle = new StyleLineDashStyle("DashStyle", copyTo);
					copyTo.InstantiatedProperties["DashStyle"] = true;							
				}
				if (copyTo.dashStyle != null) {
					if(this.dashStyle == null) {
						copyTo.dashStyle.ClearLocalValue();
					} else {
						this.dashStyle.CopyValue(copyTo.dashStyle);
					}
				}
				if (this.compoundStyle != null && copyTo.compoundStyle == null) {
					copyTo.compoundStyle = new StyleLineCompoundStyle("CompoundStyle", copyTo);
					copyTo.InstantiatedProperties["CompoundStyle"] = true;							
				}
				if (copyTo.compoundStyle != null) {
					if(this.compoundStyle == null) {
						copyTo.compoundStyle.ClearLocalValue();
					} else {
						this.compoundStyle.CopyValue(copyTo.compoundStyle);
					}
				}
				if (this.joinStyle != null && copyTo.joinStyle == null) {
					copyTo.joinStyle = new StyleLineJoinStyle("JoinStyle", copyTo);
					copyTo.InstantiatedProperties["JoinStyle"] = true;							
				}
				if (copyTo.joinStyle != null) {
					if(this.joinStyle == null) {
						copyTo.joinStyle.ClearLocalValue();
					} else {
						this.joinStyle.CopyValue(copyTo.joinStyle);
					}
				}
				if (this.startCap != null && copyTo.startCap == null) {
					copyTo.startCap = new StyleLineCap("StartCap", copyTo);
					copyTo.InstantiatedProperties["StartCap"] = true;							
				}
				if (copyTo.startCap != null) {
					if(this.startCap == null) {
						copyTo.startCap.ClearLocalValue();
					} else {
						this.startCap.CopyValue(copyTo.startCap);
					}
				}
				if (this.endCap != null && copyTo.endCap == null) {
					copyTo.endCap = new StyleLineCap("EndCap", copyTo);
					copyTo.InstantiatedProperties["EndCap"] = true;							
				}
				if (copyTo.endCap != null) {
					if(this.endCap == null) {
						copyTo.endCap.ClearLocalValue();
					} else {
						this.endCap.CopyValue(copyTo.endCap);
					}
				}
				if (this.weight != null && copyTo.weight == null) {
					// Copying the weight slot directly bypasses the CompoundStyle setter's weight
					// adjustment, so the target ends with exactly this object's weight.
					copyTo.weight = new StyleLineWeight("Weight", copyTo);
					copyTo.InstantiatedProperties["Weight"] = true;							
				}
				if (copyTo.weight != null) {
					if(this.weight == null) {
						copyTo.weight.ClearLocalValue();
					} else {
						this.weight.CopyValue(copyTo.weight);
					}
				}
				if (this.rounding != null && copyTo.rounding == null) {
					copyTo.rounding = new StyleMeasurementUnitExtended("Rounding", copyTo);
					copyTo.InstantiatedProperties["Rounding"] = true;							
				}
				if (copyTo.rounding != null) {
					if(this.rounding == null) {
						copyTo.rounding.ClearLocalValue();
					} else {
						this.rounding.CopyValue(copyTo.rounding);
					}
				}
				if (this.enableAntialiasing != null && copyTo.enableAntialiasing == null) {
					copyTo.enableAntialiasing = new StyleBoolean("EnableAntialiasing", copyTo);
					copyTo.InstantiatedProperties["EnableAntialiasing"] = true;							
				}
				if (copyTo.enableAntialiasing != null) {
					if(this.enableAntialiasing == null) {
						copyTo.enableAntialiasing.ClearLocalValue();
					} else {
						this.enableAntialiasing.CopyValue(copyTo.enableAntialiasing);
					}
				}
				if (this.shadowColor != null && copyTo.shadowColor == null) {
					copyTo.shadowColor = new StyleColor("ShadowColor", copyTo);
					copyTo.InstantiatedProperties["ShadowColor"] = true;							
				}
				if (copyTo.shadowColor != null) {
					if(this.shadowColor == null) {
						copyTo.shadowColor.ClearLocalValue();
					} else {
						this.shadowColor.CopyValue(copyTo.shadowColor);
					}
				}
			} finally {
				// The second argument matches the one passed when the delay began at the top of
				// the method.
				copyTo.DelayValueChangedEvent(false, true);				
			}
		}

		#region explicit interface implementation of ICompositeTypeStyleProperty
		/// <summary>
		/// A source of another type becomes null through the as-cast, so LocalizeDifference throws
		/// ArgumentNullException for it.
		/// </summary>
		void ICompositeTypeStyleProperty.LocalizeDifference(ICompositeTypeStyleProperty source){
			this.LocalizeDifference(source as OutlineProperties);
		}

		void ICompositeTypeStyleProperty.LocalizeFrom(ICompositeTypeStyleProperty source, bool replaceCurrentLocalValue){
			// Same as-cast as above: a source that is not OutlineProperties reaches LocalizeFrom
			// as null and throws ArgumentNullException.
			this.LocalizeFrom(source as OutlineProperties, replaceCurrentLocalValue);
		}
		#endregion

		#region Deserialization
		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive){
			// always call if not overridden to preserve possible base class implementations
			base.Deserialize(archive);

			// The version passed here equals the one Serialize writes with WriteVersion. The
			// returned value is compared with DottedVersion.BuildVersion numbers to pick each
			// older layout's branch.
			int version = archive.ReadVersion(1, 0, 0, 4);
			if(version < DottedVersion.BuildVersion(1, 0, 0, 3)) {
				this.externalOutlineProperties = archive.ReadObject() as OutlineProperties;
			} 
			if(version >= DottedVersion.BuildVersion(1, 0, 0, 4)) {
				bool overrideDefaultName = archive.ReadBoolean();
				if(overrideDefaultName) {
					this.SetName(archive.ReadString());
				} else {
					this.SetName("OutlineProperties");
				}
			} else {
				// Older streams keep the current Name and fall back to the default only when it is
				// null or empty.
				if(this.Name == null || this.Name.Length == 0) {
					this.SetName("OutlineProperties");
				}
			}

			// The mask holds two bits per property at bit index*2, with the index taken from
			// PropertyIndexes. Zero means no local values were written and nothing more is read.
			// Per property, a field of 1 sets the default, a field of 3 reads a value from the
			// stream, and any other pattern leaves the property alone.
			int mask = archive.ReadInt32();
			if(mask != 0) {
				// Assigning through setters creates each slot and records it in
				// instantiatedProperties, just as a caller's assignment would. Payloads are read
				// in the order Serialize writes them, which is not PropertyIndexes order:
				// JoinStyle has index 9 but is read fourth.
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.Color)) {
					this.Color = StyleOutlineColor.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.Color)) {
					this.Color = archive.ReadColor();
				}					
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.DashStyle)) {
					this.DashStyle = StyleLineDashStyle.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.DashStyle)) {
					this.DashStyle = (LineDashStyle)archive.ReadInt32();
				}					
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.CompoundStyle)) {
					this.CompoundStyle = StyleLineCompoundStyle.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.CompoundStyle)) {
					this.CompoundStyle = (LineCompoundStyle)archive.ReadInt32();
				}					
				// JoinStyle is part of the stream only from 1.0.0.2. For older data its mask bits
				// are not examined and no JoinStyle payload is read.
				if(version >= DottedVersion.BuildVersion(1, 0, 0, 2)) {
					if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.JoinStyle)) {
						this.JoinStyle = StyleLineJoinStyle.DefaultValue;
					} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.JoinStyle)) {
						this.JoinStyle = (LineJoinStyle)archive.ReadInt32();
					}					
				}
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.StartCap)) {
					this.StartCap = StyleLineCap.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.StartCap)) {
					if(version < DottedVersion.BuildVersion(1, 0, 0, 1)) {
						this.StartCap = DomSerializationHelper.ReadLineCap_Old(archive);
					} else {
						this.StartCap = DomSerializationHelper.ReadLineCap(archive);
					}
				}					
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.EndCap)) {
					this.EndCap = StyleLineCap.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.EndCap)) {
					if(version < DottedVersion.BuildVersion(1, 0, 0, 1)) {
						this.EndCap = DomSerializationHelper.ReadLineCap_Old(archive);
					} else {
						this.EndCap = DomSerializationHelper.ReadLineCap(archive);
					}
				}					
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.Weight)) {
					this.Weight = StyleLineWeight.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.Weight)) {
					// Weight and Rounding are read through DomSerializationHelper, matching the
					// helper writers Serialize uses for them.
					this.Weight = DomSerializationHelper.ReadLineWeight(archive);
				}					
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.Rounding)) {
					this.Rounding = StyleMeasurementUnitExtended.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.Rounding)) {
					this.Rounding = DomSerializationHelper.ReadMeasurementUnitExtended(archive);
				}					
				// The antialiasing default is the literal true here, in the EnableAntialiasing
				// getter and in Serialize, and the three must agree.
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.EnableAntialiasing)) {
					this.EnableAntialiasing = true;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.EnableAntialiasing)) {
					this.EnableAntialiasing = archive.ReadBoolean();
				}					
				if(PropertyDefault(mask, OutlineProperties.PropertyIndexes.ShadowColor)) {
					this.ShadowColor = StyleColor.DefaultValue;
				} else if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.ShadowColor)) {
					this.ShadowColor = archive.ReadColor();
				}					
			}
			// Initialization is marked complete only after every field has been read.
			this.InitializationCompleted = true;
		}
		#endregion
		
		/// <summary>
		/// Override the Dispose method
		/// </summary>
		public override void Dispose() {
			// The Disposed check makes a second call a no-op for this class's own cleanup.
			// base.Dispose runs in the finally block even if a slot's Dispose throws.
			try {
				if(!Disposed) {
					// Unhooking must come before externalOutlineProperties is cleared below,
					// because it needs that reference to remove this object from the source's
					// dependants.
					UnhookExternalSourceEvents();

					// Each slot is disposed and its field nulled, so the null checks elsewhere in
					// the class treat the property as having no slot.
					if (color != null) {
						color.Dispose();
						color = null;
					}
					if (dashStyle != null) {
						dashStyle.Dispose();
						dashStyle = null;
					}
					if (compoundStyle != null) {
						compoundStyle.Dispose();
						compoundStyle = null;
					}
					if (joinStyle != null) {
						joinStyle.Dispose();
						joinStyle = null;
					}
					if (startCap != null) {
						startCap.Dispose();
						startCap = null;
					}
					if (endCap != null) {
						endCap.Dispose();
						endCap = null;
					}
					if (weight != null) {
						weight.Dispose();
						weight = null;
					}
					if (rounding != null) {
						rounding.Dispose();
						rounding = null;
					}
					if (enableAntialiasing != null) {
						enableAntialiasing.Dispose();
						enableAntialiasing = null;
					}
					if (shadowColor != null) {
						shadowColor.Dispose();
						shadowColor = null;
					}
					// Dropping dependants discards the table of objects that use this one as a
					// source. They are not unhooked or notified here.
					externalOutlineProperties = null;
					dependants = null;
				}
			} finally {				
				base.Dispose();
			}
		}
		
		/// <summary>
		/// Adds this object as a key in the external source's Dependants table so that the source's
		/// OnValueChanged and OnValueChanging reach it. Registration happens only when Root is a
		/// Style. Re-assigning an existing key does not add a duplicate.
		/// </summary>
		private void HookExternalSourceEvents() {
			if (externalOutlineProperties != null) {
				if(Root is Style) {
					externalOutlineProperties.Dependants[this] = true;
				}
			}
		}

		/// <remarks>Forces all non-actual properties of this property-set to have local values.</remarks>
		/// <param name="replaceCurrentLocalValue">Whether to replace the current local value (changing the properties to their current actual value) or to keep the current local values intact.</param>
		public override void Localize(bool replaceCurrentLocalValue) {
			// Detaching the shared style first makes the values localized below come from this
			// object's own slots and external source.
			if(SharedStyle != null) {
				OwnerStyle.SharedStyle = null;
			}

			// Each missing slot is created and chained to the external source's matching slot when
			// one exists, then recorded and localized. With replaceCurrentLocalValue false, slots
			// that are already local keep their values. Afterwards all ten slots exist.
			if (color == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.color == null) {
					color = new StyleOutlineColor("Color", this);
				} else {
					color = new StyleOutlineColor("Color", this, externalOutlineProperties.color);
				}
				InstantiatedProperties["Color"] = true;							
			}
			color.Localize(replaceCurrentLocalValue);
			if (dashStyle == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.dashStyle == null) {
					dashStyle = new StyleLineDashStyle("DashStyle", this);
				} else {
					dashStyle = new StyleLineDashStyle("DashStyle", this, externalOutlineProperties.dashStyle);
				}
				InstantiatedProperties["DashStyle"] = true;							
			}
			dashStyle.Localize(replaceCurrentLocalValue);
			if (compoundStyle == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.compoundStyle == null) {
					compoundStyle = new StyleLineCompoundStyle("CompoundStyle", this);
				} else {
					compoundStyle = new StyleLineCompoundStyle("CompoundStyle", this, externalOutlineProperties.compoundStyle);
				}
				InstantiatedProperties["CompoundStyle"] = true;							
			}
			compoundStyle.Localize(replaceCurrentLocalValue);
			if (joinStyle == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.joinStyle == null) {
					joinStyle = new StyleLineJoinStyle("JoinStyle", this);
				} else {
					joinStyle = new StyleLineJoinStyle("JoinStyle", this, externalOutlineProperties.joinStyle);
				}
				InstantiatedProperties["JoinStyle"] = true;							
			}
			joinStyle.Localize(replaceCurrentLocalValue);
			if (startCap == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.startCap == null) {
					startCap = new StyleLineCap("StartCap", this);
				} else {
					startCap = new StyleLineCap("StartCap", this, externalOutlineProperties.startCap);
				}
				InstantiatedProperties["StartCap"] = true;							
			}
			startCap.Localize(replaceCurrentLocalValue);
			if (endCap == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.endCap == null) {
					endCap = new StyleLineCap("EndCap", this);
				} else {
					endCap = new StyleLineCap("EndCap", this, externalOutlineProperties.endCap);
				}
				InstantiatedProperties["EndCap"] = true;							
			}
			endCap.Localize(replaceCurrentLocalValue);
			if (weight == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.weight == null) {
					weight = new StyleLineWeight("Weight", this);
				} else {
					weight = new StyleLineWeight("Weight", this, externalOutlineProperties.weight);
				}
				InstantiatedProperties["Weight"] = true;							
			}
			weight.Localize(replaceCurrentLocalValue);
			if (rounding == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.rounding == null) {
					rounding = new StyleMeasurementUnitExtended("Rounding", this);
				} else {
					rounding = new StyleMeasurementUnitExtended("Rounding", this, externalOutlineProperties.rounding);
				}
				InstantiatedProperties["Rounding"] = true;							
			}
			rounding.Localize(replaceCurrentLocalValue);
			if (enableAntialiasing == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.enableAntialiasing == null) {
					enableAntialiasing = new StyleBoolean("EnableAntialiasing", this);
				} else {
					enableAntialiasing = new StyleBoolean("EnableAntialiasing", this, externalOutlineProperties.enableAntialiasing);
				}
				InstantiatedProperties["EnableAntialiasing"] = true;							
			}
			enableAntialiasing.Localize(replaceCurrentLocalValue);
			if (shadowColor == null) {
				if(externalOutlineProperties == null || externalOutlineProperties.shadowColor == null) {
					shadowColor = new StyleColor("ShadowColor", this);
				} else {
					shadowColor = new StyleColor("ShadowColor", this, externalOutlineProperties.shadowColor);
				}
				InstantiatedProperties["ShadowColor"] = true;							
			}			
			shadowColor.Localize(replaceCurrentLocalValue);
		}
		/// <remarks>Localizes the difference between the source properties values and this properties values.</remarks>
		/// <exception cref="System.ArgumentNullException"></exception>
		public void LocalizeDifference(OutlineProperties source) {
			// A null source throws before anything changes, including the shared-style link.
			if(source == null) {
				throw new ArgumentNullException("source");
			}

			if(SharedStyle != null) {
				OwnerStyle.SharedStyle = null;
			}

			// Differences are judged on actual values from both getters, read after this object
			// has left its shared style. Only differing properties get a slot and a
			// Localize(false) call, which keeps any local value already present. For example, if
			// only Weight differs (1pt here, 2pt in source), only the weight slot is created and
			// localized.
			if (this.Color != source.Color) {
				if (color == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.color == null) {
						color = new StyleOutlineColor("Color", this);
					} else {
						color = new StyleOutlineColor("Color", this, externalOutlineProperties.color);
					}
					InstantiatedProperties["Color"] = true;							
				}
				color.Localize(false);
			}
			if (this.DashStyle != source.DashStyle) {
				if (dashStyle == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.dashStyle == null) {
						dashStyle = new StyleLineDashStyle("DashStyle", this);
					} else {
						dashStyle = new StyleLineDashStyle("DashStyle", this, externalOutlineProperties.dashStyle);
					}
					InstantiatedProperties["DashStyle"] = true;							
				}
				dashStyle.Localize(false);
			}
			if (this.CompoundStyle != source.CompoundStyle) {
				if (compoundStyle == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.compoundStyle == null) {
						compoundStyle = new StyleLineCompoundStyle("CompoundStyle", this);
					} else {
						compoundStyle = new StyleLineCompoundStyle("CompoundStyle", this, externalOutlineProperties.compoundStyle);
					}
					InstantiatedProperties["CompoundStyle"] = true;							
				}
				compoundStyle.Localize(false);
			}
			if (this.JoinStyle != source.JoinStyle) {
				if (joinStyle == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.joinStyle == null) {
						joinStyle = new StyleLineJoinStyle("JoinStyle", this);
					} else {
						joinStyle = new StyleLineJoinStyle("JoinStyle", this, externalOutlineProperties.joinStyle);
					}
					InstantiatedProperties["JoinStyle"] = true;							
				}
				joinStyle.Localize(false);
			}
			if (this.StartCap != source.StartCap) {
				if (startCap == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.startCap == null) {
						startCap = new StyleLineCap("StartCap", this);
					} else {
						startCap = new StyleLineCap("StartCap", this, externalOutlineProperties.startCap);
					}
					InstantiatedProperties["StartCap"] = true;							
				}
				startCap.Localize(false);
			}
			if (this.EndCap != source.EndCap) {
				if (endCap == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.endCap == null) {
						endCap = new StyleLineCap("EndCap", this);
					} else {
						endCap = new StyleLineCap("EndCap", this, externalOutlineProperties.endCap);
					}
					InstantiatedProperties["EndCap"] = true;							
				}
				endCap.Localize(false);
			}
			if (this.Weight != source.Weight) {
				if (weight == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.weight == null) {
						weight = new StyleLineWeight("Weight", this);
					} else {
						weight = new StyleLineWeight("Weight", this, externalOutlineProperties.weight);
					}
					InstantiatedProperties["Weight"] = true;							
				}
				weight.Localize(false);
			}
			if (this.Rounding != source.Rounding) {
				if (rounding == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.rounding == null) {
						rounding = new StyleMeasurementUnitExtended("Rounding", this);
					} else {
						rounding = new StyleMeasurementUnitExtended("Rounding", this, externalOutlineProperties.rounding);
					}
					InstantiatedProperties["Rounding"] = true;							
				}
				rounding.Localize(false);
			}
			if (this.EnableAntialiasing != source.EnableAntialiasing) {
				if (enableAntialiasing == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.enableAntialiasing == null) {
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this);
					} else {
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this, externalOutlineProperties.enableAntialiasing);
					}
					InstantiatedProperties["EnableAntialiasing"] = true;							
				}
				enableAntialiasing.Localize(false);
			}
			if (this.ShadowColor != source.ShadowColor) {
				if (shadowColor == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.shadowColor == null) {
						shadowColor = new StyleColor("ShadowColor", this);
					} else {
						shadowColor = new StyleColor("ShadowColor", this, externalOutlineProperties.shadowColor);
					}
					InstantiatedProperties["ShadowColor"] = true;							
				}
				shadowColor.Localize(false);
			}
		}
		/// <remarks>Localizes all properties from the source instance of OutlineProperties.</remarks>
		/// <param name="replaceCurrentLocalValue">Whether to replace the current local value (changing the properties to their current actual value) or to keep the current local values intact.</param>
		/// <exception cref="System.ArgumentNullException"></exception>
		public void LocalizeFrom(OutlineProperties source, bool replaceCurrentLocalValue) {
			if(source == null) {
				throw new ArgumentNullException("source");
			}

			if(SharedStyle != null) {
				OwnerStyle.SharedStyle = null;
			}

			// Each property takes the source's actual value through the setter, unless this object
			// already holds a local value for it and replaceCurrentLocalValue is false. For
			// example, with the flag false, a local Color stays while an inherited DashStyle
			// becomes the source's.
			if (replaceCurrentLocalValue || this.color == null || !this.color.IsLocal) {
				this.Color = source.Color;
			}
			if (replaceCurrentLocalValue || this.dashStyle == null || !this.dashStyle.IsLocal) {
				this.DashStyle = source.DashStyle;
			}
			// CompoundStyle is assigned before Weight, so any Thick weight forced by the
			// CompoundStyle setter is replaced whenever Weight is assigned afterwards.
			if (replaceCurrentLocalValue || this.compoundStyle == null || !this.compoundStyle.IsLocal) {
				this.CompoundStyle = source.CompoundStyle;
			}
			if (replaceCurrentLocalValue || this.joinStyle == null || !this.joinStyle.IsLocal) {
				this.JoinStyle = source.JoinStyle;
			}
			if (replaceCurrentLocalValue || this.startCap == null || !this.startCap.IsLocal) {
				this.StartCap = source.StartCap;
			}
			if (replaceCurrentLocalValue || this.endCap == null || !this.endCap.IsLocal) {
				this.EndCap = source.EndCap;
			}
			if (replaceCurrentLocalValue || this.weight == null || !this.weight.IsLocal) {
				this.Weight = source.Weight;
			}
			if (replaceCurrentLocalValue || this.rounding == null || !this.rounding.IsLocal) {
				this.Rounding = source.Rounding;
			}
			if (replaceCurrentLocalValue || this.enableAntialiasing == null || !this.enableAntialiasing.IsLocal) {
				this.EnableAntialiasing = source.EnableAntialiasing;
			}
			if (replaceCurrentLocalValue || this.shadowColor == null || !this.shadowColor.IsLocal) {
				this.ShadowColor = source.ShadowColor;
			}
		}

		/// <remarks>Merges the values of the two property-sets and returns the new, merged property-set. Property values that are null are not merged.</remarks>
		/// <param name="mergeWith">The property-set to merge with.</param>
		/// <param name="parent">The parent of the new merged property-set</param>
		/// <returns>The merged property-set.</returns>
		public override IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent) {
			// A mergeWith of another type throws InvalidCastException from this cast. A null
			// passes the cast and reaches the typed overload.
			return this.Merge((OutlineProperties)mergeWith, parent);
		}
		/// <remarks>Merges the values of the two property-sets and returns the new, merged property-set. Property values that are null are not merged.</remarks>
		/// <param name="mergeWith">The outline-properties to merge with.</param>
		/// <param name="parent">The parent of the new merged property-set</param>
		/// <returns>The merged property-set.</returns>
		public OutlineProperties Merge(OutlineProperties mergeWith, BaseStyleProperty parent) {
			OutlineProperties merged = null;
			// Merging with itself, or with an object attached to the same shared style, gives a
			// clone moved under the given parent, since both sides resolve to the same values.
			if(ReferenceEquals(this, mergeWith)) {
				merged = this.Clone() as OutlineProperties;
				merged.SetParent(parent);
				return merged;
			}

			Style sharedStyle = this.SharedStyle;
			Style sharedStyle_mergeWith = mergeWith.SharedStyle;
			if(sharedStyle != null && object.ReferenceEquals(sharedStyle, sharedStyle_mergeWith)) {
				merged = this.Clone() as OutlineProperties;
				merged.SetParent(parent);
				return merged;
			}

			// When either side has a shared style, the merge is redone with that shared style's
			// outline properties in place of the side using it. Shared values then take part as
			// the getters would report them, and the recursion ends once neither side has a shared
			// style.
			if(sharedStyle != null) {
				if(sharedStyle_mergeWith != null) {
					return sharedStyle.OutlineProperties.Merge(sharedStyle_mergeWith.OutlineProperties, parent);
				} else {
					return sharedStyle.OutlineProperties.Merge(mergeWith, parent);
				}
			}
			if(sharedStyle_mergeWith != null) {
				return this.Merge(sharedStyle_mergeWith.OutlineProperties, parent);
			}

			// The result keeps this object's name unless that name is empty and differs from
			// mergeWith's. For example, "" merged with "Border" gives "Border", while "Main"
			// merged with "Border" gives "Main".
			string mergedName = ((this.Name.Length <= 0) && (this.Name != mergeWith.Name)) ? mergeWith.Name : this.Name;
			// Only this object's external source carries over to the merged object; mergeWith's
			// source is not kept.
			OutlineProperties ep = this.externalOutlineProperties;
			if(parent != null) {
				if(ep != null) {
					merged = new OutlineProperties(mergedName, parent, ep);
				} else {
					merged = new OutlineProperties(mergedName, parent);
				}
			} else {
				if(ep != null) {
					merged = new OutlineProperties(mergedName, ep);
				} else {
					merged = new OutlineProperties(mergedName);
				}
			}
				// For each property: when both sides have a slot, the slot's own Merge builds the
				// new slot. When only one side has one, a fresh slot on merged receives a copy of
				// it. When neither does, merged gets no slot and resolves through the external
				// source or the default.
				if (color != null && mergeWith.color != null) {
					merged.color = this.color.Merge(mergeWith.color, merged);
					merged.InstantiatedProperties["Color"] = true;							
				} else if (color != null) {
					if(merged.color == null) {
						merged.color = new StyleOutlineColor("Color", merged);
						merged.InstantiatedProperties["Color"] = true;							
					}
					color.CopyValue(merged.color);
				} else if (mergeWith.color != null) {
					if(merged.color == null) {
						merged.color = new StyleOutlineColor("Color", merged);
						merged.InstantiatedProperties["Color"] = true;							
					}
					mergeWith.color.CopyValue(merged.color);
				}
				if (dashStyle != null && mergeWith.dashStyle != null) {
					merged.dashStyle = this.dashStyle.Merge(mergeWith.dashStyle, merged);
					merged.InstantiatedProperties["DashStyle"] = true;							
				} else if (dashStyle != null) {
					if(merged.dashStyle == null) {
						merged.dashStyle = new StyleLineDashStyle("DashStyle", merged);
						merged.InstantiatedProperties["DashStyle"] = true;							
					}
					dashStyle.CopyValue(merged.dashStyle);
				} else if (mergeWith.dashStyle != null) {
					if(merged.dashStyle == null) {
						merged.dashStyle = new StyleLineDashStyle("DashStyle", merged);
						merged.InstantiatedProperties["DashStyle"] = true;							
					}
					mergeWith.dashStyle.CopyValue(merged.dashStyle);
				}
				if (compoundStyle != null && mergeWith.compoundStyle != null) {
					merged.compoundStyle = this.compoundStyle.Merge(mergeWith.compoundStyle, merged);
					merged.InstantiatedProperties["CompoundStyle"] = true;							
				} else if (compoundStyle != null) {
					if(merged.compoundStyle == null) {
						merged.compoundStyle = new StyleLineCompoundStyle("CompoundStyle", merged);
						merged.InstantiatedProperties["CompoundStyle"] = true;							
					}
					compoundStyle.CopyValue(merged.compoundStyle);
				} else if (mergeWith.compoundStyle != null) {
					if(merged.compoundStyle == null) {
						merged.compoundStyle = new StyleLineCompoundStyle("CompoundStyle", merged);
						merged.InstantiatedProperties["CompoundStyle"] = true;							
					}
					mergeWith.compoundStyle.CopyValue(merged.compoundStyle);
				}
				if (joinStyle != null && mergeWith.joinStyle != null) {
					merged.joinStyle = this.joinStyle.Merge(mergeWith.joinStyle, merged);
					merged.InstantiatedProperties["JoinStyle"] = true;							
				} else if (joinStyle != null) {
					if(merged.joinStyle == null) {
						merged.joinStyle = new StyleLineJoinStyle("JoinStyle", merged);
						merged.InstantiatedProperties["JoinStyle"] = true;							
					}
					joinStyle.CopyValue(merged.joinStyle);
				} else if (mergeWith.joinStyle != null) {
					if(merged.joinStyle == null) {
						merged.joinStyle = new StyleLineJoinStyle("JoinStyle", merged);
						merged.InstantiatedProperties["JoinStyle"] = true;							
					}
					mergeWith.joinStyle.CopyValue(merged.joinStyle);
				}
				if (startCap != null && mergeWith.startCap != null) {
					merged.startCap = this.startCap.Merge(mergeWith.startCap, merged);
					merged.InstantiatedProperties["StartCap"] = true;							
				} else if (startCap != null) {
					if(merged.startCap == null) {
						merged.startCap = new StyleLineCap("StartCap", merged);
						merged.InstantiatedProperties["StartCap"] = true;							
					}
					startCap.CopyValue(merged.startCap);
				} else if (mergeWith.startCap != null) {
					if(merged.startCap == null) {
						merged.startCap = new StyleLineCap("StartCap", merged);
						merged.InstantiatedProperties["StartCap"] = true;							
					}
					mergeWith.startCap.CopyValue(merged.startCap);
				}
				if (endCap != null && mergeWith.endCap != null) {
					merged.endCap = this.endCap.Merge(mergeWith.endCap, merged);
					merged.InstantiatedProperties["EndCap"] = true;							
				} else if (endCap != null) {
					if(merged.endCap == null) {
						merged.endCap = new StyleLineCap("EndCap", merged);
						merged.InstantiatedProperties["EndCap"] = true;							
					}
					endCap.CopyValue(merged.endCap);
				} else if (mergeWith.endCap != null) {
					if(merged.endCap == null) {
						merged.endCap = new StyleLineCap("EndCap", merged);
						merged.InstantiatedProperties["EndCap"] = true;							
					}
					mergeWith.endCap.CopyValue(merged.endCap);
				}
				if (weight != null && mergeWith.weight != null) {
					merged.weight = this.weight.Merge(mergeWith.weight, merged);
					merged.InstantiatedProperties["Weight"] = true;							
				} else if (weight != null) {
					if(merged.weight == null) {
						merged.weight = new StyleLineWeight("Weight", merged);
						merged.InstantiatedProperties["Weight"] = true;							
					}
					weight.CopyValue(merged.weight);
				} else if (mergeWith.weight != null) {
					if(merged.weight == null) {
						merged.weight = new StyleLineWeight("Weight", merged);
						merged.InstantiatedProperties["Weight"] = true;							
					}
					mergeWith.weight.CopyValue(merged.weight);
				}
				if (rounding != null && mergeWith.rounding != null) {
					merged.rounding = this.rounding.Merge(mergeWith.rounding, merged);
					merged.InstantiatedProperties["Rounding"] = true;							
				} else if (rounding != null) {
					if(merged.rounding == null) {
						merged.rounding = new StyleMeasurementUnitExtended("Rounding", merged);
						merged.InstantiatedProperties["Rounding"] = true;							
					}
					rounding.CopyValue(merged.rounding);
				} else if (mergeWith.rounding != null) {
					if(merged.rounding == null) {
						merged.rounding = new StyleMeasurementUnitExtended("Rounding", merged);
						merged.InstantiatedProperties["Rounding"] = true;							
					}
					mergeWith.rounding.CopyValue(merged.rounding);
				}
				if (enableAntialiasing != null && mergeWith.enableAntialiasing != null) {
					merged.enableAntialiasing = this.enableAntialiasing.Merge(mergeWith.enableAntialiasing, merged);
					merged.InstantiatedProperties["EnableAntialiasing"] = true;							
				} else if (enableAntialiasing != null) {
					if(merged.enableAntialiasing == null) {
						merged.enableAntialiasing = new StyleBoolean("EnableAntialiasing", merged);
						merged.InstantiatedProperties["EnableAntialiasing"] = true;							
					}
					enableAntialiasing.CopyValue(merged.enableAntialiasing);
				} else if (mergeWith.enableAntialiasing != null) {
					if(merged.enableAntialiasing == null) {
						merged.enableAntialiasing = new StyleBoolean("EnableAntialiasing", merged);
						merged.InstantiatedProperties["EnableAntialiasing"] = true;							
					}
					mergeWith.enableAntialiasing.CopyValue(merged.enableAntialiasing);
				}
				if (shadowColor != null && mergeWith.shadowColor != null) {
					merged.shadowColor = this.shadowColor.Merge(mergeWith.shadowColor, merged);
					merged.InstantiatedProperties["ShadowColor"] = true;							
				} else if (shadowColor != null) {
					if(merged.shadowColor == null) {
						merged.shadowColor = new StyleColor("ShadowColor", merged);
						merged.InstantiatedProperties["ShadowColor"] = true;							
					}
					shadowColor.CopyValue(merged.shadowColor);
				} else if (mergeWith.shadowColor != null) {
					if(merged.shadowColor == null) {
						merged.shadowColor = new StyleColor("ShadowColor", merged);
						merged.InstantiatedProperties["ShadowColor"] = true;							
					}
					mergeWith.shadowColor.CopyValue(merged.shadowColor);
				}
			// The merged object is always new; neither input is modified.
			return merged;
		}
		
		private void OnExternalSourceValueChanged(object source, StylePropertyValueChangedEventArgs e) {
			// Only events from the current external source count; a stale notification from a
			// former source is dropped.
			if (ReferenceEquals(source, externalOutlineProperties)) {
				// A change is re-raised as this object's own event only for properties without a
				// slot here. Those are the properties whose value comes straight from the external
				// source's getter. Properties with a slot are not forwarded by this handler.
				if(instantiatedProperties == null || !instantiatedProperties.Contains(e.Source.Name)) {
				    RaiseValueChangedEvent(e.Source);
				}
			}		
		}
		
		private void OnExternalSourceValueChanging(object sender, StylePropertyValueChangedEventArgs e) {
			if(ReferenceEquals(sender, externalOutlineProperties)) {
				// Same filter as the changed handler, so changing and changed notifications are
				// forwarded for the same set of properties.
				if(instantiatedProperties == null || !instantiatedProperties.Contains(e.Source.Name)) {
					RaiseValueChangingEvent(e.Source);
				}
			}
		}
		
		protected override void OnValueChanged(StylePropertyValueChangedEventArgs e) {
			// The base handler runs before the dependants are told of the change. OnValueChanging
			// below tells the dependants first, so each dependant's changing/changed pair brackets
			// this object's own pair.
			base.OnValueChanged(e);
			// Nothing is forwarded while this object is deserializing, and nothing is forwarded
			// after disposal, when dependants is null.
			if(!this.Deserializing && dependants != null) {
				// Dependants must not be added or removed inside these handlers, because
				// enumerating a Hashtable throws once the table changes.
				foreach(OutlineProperties dependant in dependants.Keys) {
					dependant.OnExternalSourceValueChanged(this, e);
				}				
			}
		}

		protected override void OnValueChanging(StylePropertyValueChangedEventArgs e) {
			if(!this.Deserializing && dependants != null) {
				foreach(OutlineProperties dependant in dependants.Keys) {
					dependant.OnExternalSourceValueChanging(this, e);
				}				
			}
			base.OnValueChanging(e);
		}
		
		/// <summary>
		/// Determines if the property was set to use the default.
		/// </summary>
		[Description("Determines if the property was set to use the default.")]
		bool PropertyDefault(int completePropertyMask, OutlineProperties.PropertyIndexes index) {
			// Isolates the two bits at position index*2 and tests for 1. For example, Weight has
			// index 5, so the mask is 3<<10 = 3072, and a complete mask of 1024 gives (1024 &
			// 3072)>>10 = 1: the stored local Weight equals its default.
			int mask = 3 << ((int)index * 2);
			return ((completePropertyMask & mask) >> ((int)index * 2)) == 1;
		}
		
		/// <remarks>Checks if there is a current local value for the given property name.</remarks>
		public bool PropertyHasLocalValue(string propertyName) {
			// With a shared style attached, the answer comes from the shared style, in line with
			// the getters.
			Style sharedStyle = SharedStyle;
			if(sharedStyle != null) {
				return sharedStyle.OutlineProperties.PropertyHasLocalValue(propertyName);
			}
			// A name is local only when its slot was created and the helper reports a local value.
			// Slots created just to chain to an external source do not count.
			return instantiatedProperties != null && instantiatedProperties.Contains(propertyName) && 
				StylePropertyHelper.CompositeTypePropertyHasLocalValue(this, propertyName);
		}
		/// <summary>
		/// Determines if the property was serialized.
		/// </summary>
		[Description("Determines if the property was serialized.")]
		bool PropertySerialized(int completePropertyMask, OutlineProperties.PropertyIndexes index) {
			// Same two-bit extraction as PropertyDefault, testing for 3. A complete mask of 3072
			// gives 3 for Weight, so a Weight value follows in the stream. A field of 0 or 2
			// matches neither test.
			int mask = 3 << ((int)index * 2);
			return ((completePropertyMask & mask) >> ((int)index * 2)) == 3;
		}
		
		/// <summary>
		/// Resets the Color value to default. 
		/// </summary>
		public void ResetColor() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				// The shared style is detached when it has a Color slot at all, local or not. This
				// object's slot then drops its local value and stays allocated.
				if (sharedStyle.OutlineProperties.color != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (color != null) {
				color.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the CompoundStyle value to default. 
		/// </summary>
		/// <remarks>
		/// Use this property to get or set a combination of predefined values that combine brush and Outline types to form compound outlines. A compound outline
		/// consists of parallel lines and spaces. 
		/// <para>Select a value for <b>CompoundStyle</b> using <see cref="LineCompoundStyle"/> enums.</para></remarks>
		public void ResetCompoundStyle() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				// Clearing CompoundStyle does not undo a Thick weight that its setter forced;
				// Weight keeps that local value.
				if (sharedStyle.OutlineProperties.compoundStyle != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (compoundStyle != null) {
				compoundStyle.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the DashStyle value to default. 
		/// </summary>
		/// <remarks>
		/// <para>Select a value for <b>DashStyle</b> using <see cref="LineDashStyle"/> enums.</para></remarks>
		public void ResetDashStyle() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.dashStyle != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (dashStyle != null) {
				dashStyle.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the EnableAntialiasing value to default. 
		/// </summary>
		/// <remarks>
		/// Use <b>EnableAntialiasing</b> to set whether or not to use anti-aliasing for the element at hand, by default set to true.
		/// <para>Anti-aliasing smooths the edges of an outlined element by blending colors.</para></remarks>
		/// <example>
		/// <para>The following example demonstrates how to set the anti-aliasing of an Element:</para>
		/// <code>
		/// MyRectangleShape.Style.OutlineProperties.EnableAntialiasing = false;
		/// </code>
		/// </example>
		public void ResetEnableAntialiasing() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				// Same pattern as ResetColor: detach only if the shared style owns an antialiasing
				// slot, then clear the local value and keep the slot.
				if (sharedStyle.OutlineProperties.enableAntialiasing != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (enableAntialiasing != null) {
				enableAntialiasing.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the EndCap value to default. 
		/// </summary>
		/// <remarks>
		/// <para>Select a value for <b>EndCap</b> using <see cref="LineCap"/> enums.</para></remarks>
		public void ResetEndCap() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.endCap != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (endCap != null) {
				endCap.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the JoinStyle value to default. 
		/// </summary>
		/// <remarks>
		/// The join style, which can be set to one of the <see cref="LineJoinStyle"/> enumerations, specifies how segments of the line join when the line actually contains 
		/// segments and angles.</remarks>
		/// <example>
		/// <para>The following code example demonstrates how to change the <b>JoinStyle</b> of an outlined shape:</para> 
		/// <code>
		/// this.rectangle1.Style.OutlineProperties.JoinStyle = LineJoinStyle.Bevel;
		/// </code>
		/// </example>
		public void ResetJoinStyle() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.joinStyle != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (joinStyle != null) {
				joinStyle.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the Rounding value to default. 
		/// </summary>
		/// <remarks>
		/// <see cref="Rounding"/> applies to the round value of corners on an outlined multi-vertex element, such as a convex polygon.
		/// <para>Technically, <b>Rounding</b> is a
		/// distance measure from the polygon vertex to where the curve drawn by the outline will start, so the resulting corner is like a rounded
		/// edge. 
		/// </para></remarks>
		public void ResetRounding() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				// Clearing Rounding does not validate anything; the non-negative check in the
				// Rounding setter applies only to assignments.
				if (sharedStyle.OutlineProperties.rounding != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (rounding != null) {
				rounding.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the ShadowColor value to default. 
		/// </summary>
		/// <remarks>
		/// <b>ShadowColor</b> sets the Color value to use when the shadow of a connecting line or outlined element is rendered.
		/// </remarks>
		public void ResetShadowColor() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.shadowColor != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (shadowColor != null) {
				shadowColor.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the StartCap value to default. 
		/// </summary>
		/// <remarks>
		/// <para>Select a value for <b>StartCap</b> using <see cref="LineCap"/> enums.</para></remarks>
		public void ResetStartCap() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.startCap != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			if (startCap != null) {
				startCap.ClearLocalValue();
			}
		}
		/// <summary>
		/// Resets the Weight value to default. 
		/// </summary>
		/// <remarks>
		/// <b>Weight</b> is the width value of the components outline, given as a <see cref="LineWeight"/>.</remarks>
		public void ResetWeight() {
			Style sharedStyle = SharedStyle;
			if (sharedStyle != null) {
				if (sharedStyle.OutlineProperties.weight != null) {
					OwnerStyle.SharedStyle = null;
				} 
			}
			// The weight slot stays in instantiatedProperties after the clear, so Serialize still
			// enters its slot branch, but a non-local slot adds no bits to the mask.
			if (weight != null) {
				weight.ClearLocalValue();
			}
		}
		#region Serialization
		
		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive){
			// always call if not overridden to preserve possible base class implementations
			base.Serialize(archive);
			
			// Must stay in step with Deserialize: this version makes the reader take its newest
			// branches.
			archive.WriteVersion(1, 0, 0, 4);
			// The name is written only when it is non-null and differs from the default.
			// Deserialize restores the default when the flag is false.
			bool overrideDefaultName = this.Name != null && string.Compare(this.Name, "OutlineProperties") != 0;
			archive.Write(overrideDefaultName);
			if(overrideDefaultName) {
				archive.Write(this.Name);
			}
			// Two bits per property, placed by ShiftPropertyMask at index*2. Properties without a
			// local value leave their bits at zero.
			int mask = 0;


			// With no slot at all, a zero mask is written and nothing else, which Deserialize
			// reads as having no local values.
			if (instantiatedProperties != null && instantiatedProperties.Count > 0) {
				StyleSerializationMask serializationMask;
				// A local value equal to the slot type's default is marked as default and gets no
				// payload; any other local value is marked serialized and written after the mask.
				// The initial NoLocalValue assignment is always replaced by one of the two
				// branches.
				if (color != null && color.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(color.Local == StyleOutlineColor.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.Color);
				}
				if (dashStyle != null && dashStyle.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(dashStyle.Local == StyleLineDashStyle.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.DashStyle);
				}
				if (compoundStyle != null && compoundStyle.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(compoundStyle.Local == StyleLineCompoundStyle.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.CompoundStyle);
				}
				if (joinStyle != null && joinStyle.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(joinStyle.Local == StyleLineJoinStyle.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.JoinStyle);
				}
				if (startCap != null && startCap.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(startCap.Local == StyleLineCap.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.StartCap);
				}
				if (endCap != null && endCap.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(endCap.Local == StyleLineCap.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.EndCap);
				}
				if (weight != null && weight.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(weight.Local == StyleLineWeight.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.Weight);
				}
				if (rounding != null && rounding.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(rounding.Local == StyleMeasurementUnitExtended.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.Rounding);
				}
				if (enableAntialiasing != null && enableAntialiasing.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					// For antialiasing the default is the literal true, the same value the getter
					// falls back to and Deserialize restores.
					if(enableAntialiasing.Local == true) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.EnableAntialiasing);
				}
				if (shadowColor != null && shadowColor.IsLocal) {
					serializationMask = StyleSerializationMask.NoLocalValue;
					if(shadowColor.Local == StyleColor.DefaultValue) {
						serializationMask = StyleSerializationMask.LocalValueDefault;
					} else {
						serializationMask = StyleSerializationMask.LocalValueSerialized;
					}
					mask |= ShiftPropertyMask(serializationMask, OutlineProperties.PropertyIndexes.ShadowColor);
				}

				// The mask comes before all payloads, and the payloads follow in the fixed order
				// Deserialize reads them, not in PropertyIndexes order. For example, a mask of
				// 1027 has Color's field at 3 and Weight's at 1, so only a Color payload follows.
				archive.Write(mask);
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.Color)) {
					archive.Write(this.color.Local);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.DashStyle)) {
					archive.Write((int)this.dashStyle.Local);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.CompoundStyle)) {
					archive.Write((int)this.compoundStyle.Local);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.JoinStyle)) {
					archive.Write((int)this.joinStyle.Local);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.StartCap)) {
					// Caps and weight are converted from their slots with explicit casts and
					// written by DomSerializationHelper. Deserialize reads them back with the
					// matching helper readers.
					DomSerializationHelper.WriteLineCap(archive, (LineCap)this.startCap);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.EndCap)) {
					DomSerializationHelper.WriteLineCap(archive, (LineCap)this.endCap);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.Weight)) {
					DomSerializationHelper.WriteLineWeight(archive, (LineWeight)this.weight);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.Rounding)) {
					DomSerializationHelper.WriteMeasurementUnitExtended(archive, this.rounding.Local);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.EnableAntialiasing)) {
					archive.Write(this.enableAntialiasing.Local);
				}
				if(PropertySerialized(mask, OutlineProperties.PropertyIndexes.ShadowColor)) {
					archive.Write(this.shadowColor.Local);
				}
			} else {
				// The zero mask keeps the stream layout fixed, so the reader always finds a mask
				// after the name data.
				archive.Write(mask);
			}
		}
		
		public override void SetExternalSource(IStyleProperty external, bool keepLocalValue) {
			// An argument that is not OutlineProperties becomes null through the as-cast, which
			// detaches the current external source.
			this.SetExternalSource(external as OutlineProperties, keepLocalValue);
		}

		public void SetExternalSource(OutlineProperties external, bool keepLocalValue) {
			// Detaching the shared style first makes the new source visible through the getters.
			if(SharedStyle != null) {
				OwnerStyle.SharedStyle = null;
			}
			
			// Without slots, every property resolves through the external source, so swapping it
			// changes all values at once, and the changing and changed events are raised around
			// the swap for that reason. With slots, each slot is re-pointed instead, further down.
			bool nonLocalPropertySets = (instantiatedProperties == null || instantiatedProperties.Count == 0);
			// Passing the current source again skips the unhook, the hook and the events.
			if(!ReferenceEquals(externalOutlineProperties, external)) {
				if(nonLocalPropertySets) {
					RaiseValueChangingEvent(this);
				}
				UnhookExternalSourceEvents();
				externalOutlineProperties = external;
				HookExternalSourceEvents();
				if(nonLocalPropertySets) {
					RaiseValueChangedEvent(this);
				}
			}
			
			// Each existing slot gets the matching slot of the new source as its own external, or
			// null when the new source is null or lacks that slot, and keepLocalValue is passed
			// on. Value-changed events are delayed during the loop and released after it.
			if(!nonLocalPropertySets) {
				DelayValueChangedEvent(true, true);
				if (color != null) {
					color.SetExternalSource((external == null ? null : external.color), keepLocalValue);
				}
				if (dashStyle != null) {
					dashStyle.SetExternalSource((external == null ? null : external.dashStyle), keepLocalValue);
				}
				if (compoundStyle != null) {
					compoundStyle.SetExternalSource((external == null ? null : external.compoundStyle), keepLocalValue);
				}
				if (joinStyle != null) {
					joinStyle.SetExternalSource((external == null ? null : external.joinStyle), keepLocalValue);
				}
				if (startCap != null) {
					startCap.SetExternalSource((external == null ? null : external.startCap), keepLocalValue);
				}
				if (endCap != null) {
					endCap.SetExternalSource((external == null ? null : external.endCap), keepLocalValue);
				}
				if (weight != null) {
					weight.SetExternalSource((external == null ? null : external.weight), keepLocalValue);
				}
				if (rounding != null) {
					rounding.SetExternalSource((external == null ? null : external.rounding), keepLocalValue);
				}
				if (enableAntialiasing != null) {
					enableAntialiasing.SetExternalSource((external == null ? null : external.enableAntialiasing), keepLocalValue);
				}
				if (shadowColor != null) {
					shadowColor.SetExternalSource((external == null ? null : external.shadowColor), keepLocalValue);
				}
				DelayValueChangedEvent(false, true);
			}
		}
		
		/// <summary>
		/// Shifts the property mask over for the given index.
		/// </summary>
		[Description("Shifts the property mask over for the given index.")]
		int ShiftPropertyMask(StyleSerializationMask propertyMask, OutlineProperties.PropertyIndexes index) {
			// Shifts a two-bit field value into place. For example, ShadowColor has index 8, so
			// its field moves left 16 bits. JoinStyle, the highest index 9, takes bits 18 and 19,
			// so all ten fields fit in the low 20 bits of the int.
			return (((int)propertyMask) << ((int)index * 2));
		}
		/// <summary>
		/// Removal uses the same Root-is-Style condition as HookExternalSourceEvents.
		/// Hashtable.Remove does nothing when this object is not a key.
		/// </summary>
		private void UnhookExternalSourceEvents() {
			if (externalOutlineProperties != null) {
				if (externalOutlineProperties.dependants != null) {
					if(Root is Style) {
						externalOutlineProperties.dependants.Remove(this);
					}
				}
			}
		}

		#endregion Serialization
		#endregion 
		#region Properties
		/// <summary>
		/// Stroke color.
		/// </summary>
		[Description("Stroke color.")]
		[Editor(typeof(ExtendedColorEditor), typeof(UITypeEditor))]
		public Color Color {
			// The external step calls the source's public getter, so a chain of external sources
			// is followed to its end. For example, A with no slot, whose source B has no slot,
			// whose source C has a Color slot, returns C's slot value.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.Color;
				}

				if(color != null) {
					return color.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.Color;
				}
				return StyleOutlineColor.DefaultValue;
			}
			// Every setter follows the same pattern. It detaches the shared style, then creates
			// the slot if absent, chained to the external source's slot when there is one and
			// standalone otherwise. It records the slot in instantiatedProperties and stores the
			// value as local.
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (color == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.color == null) {
						color = new StyleOutlineColor("Color", this);
					} else {
						color = new StyleOutlineColor("Color", this, externalOutlineProperties.color);
					}
					InstantiatedProperties["Color"] = true;							
				}
				color.Local = value;
			}
		}
		
		/// <summary>
		/// Line's compound style, which can be set using a predefined value. 
		/// </summary>
		[Description("Line's compound style, which can be set using a predefined value.")]
		public LineCompoundStyle CompoundStyle {
			// Same resolution order as Color; the value is one of the LineCompoundStyle enum
			// members.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.CompoundStyle;
				}

				if(compoundStyle != null) {
					return compoundStyle.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.CompoundStyle;
				}
				return StyleLineCompoundStyle.DefaultValue;
			}
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (compoundStyle == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.compoundStyle == null) {
						compoundStyle = new StyleLineCompoundStyle("CompoundStyle", this);
					} else {
						compoundStyle = new StyleLineCompoundStyle("CompoundStyle", this, externalOutlineProperties.compoundStyle);
					}
					InstantiatedProperties["CompoundStyle"] = true;							
				}
				compoundStyle.Local = value;
				
				// If compoundStyle is other, then the line weight cannot be thinner than three points.  Since this.Weight is a computed
				// propertly, we gotta take it out and readjust it, rather than just setting the local value.
				if(compoundStyle.Local != LineCompoundStyle.OneLine) { 
					// Weight is read through its getter, so an inherited or external weight counts
					// too. For example, a non-OneLine style with a 1-point weight assigns
					// LineWeight.Thick, which becomes a local Weight value, while a weight of 3
					// points or more is left alone.
					if(this.Weight.Weight < UnitPixel.FromPixel(3, MeasurementUnitType.Point)) {
						this.Weight = LineWeight.Thick;
					}
				}
			}
		}
		
		/// <summary>
		/// Line dash style. Can be chosen from the set of predefined styles. 
		/// </summary>
		[Description("Line dash style. Can be chosen from the set of predefined styles.")]
		public LineDashStyle DashStyle {
			// Same resolution order as Color, ending at StyleLineDashStyle.DefaultValue.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.DashStyle;
				}

				if(dashStyle != null) {
					return dashStyle.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.DashStyle;
				}
				return StyleLineDashStyle.DefaultValue;
			}
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (dashStyle == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.dashStyle == null) {
						dashStyle = new StyleLineDashStyle("DashStyle", this);
					} else {
						dashStyle = new StyleLineDashStyle("DashStyle", this, externalOutlineProperties.dashStyle);
					}
					InstantiatedProperties["DashStyle"] = true;							
				}
				dashStyle.Local = value;
			}
		}
		
		/// <summary>
		/// Used as a set: keys are the OutlineProperties that use this object as their external
		/// source, and values are always true. It is created on first use, and once Disposed
		/// reports true the getter returns null instead of allocating.
		/// </summary>
		private Hashtable Dependants {
			get {
				if(dependants == null && !Disposed) {
					dependants = new Hashtable();
				}
				return dependants;
			}
		}
		
		/// <summary>
		/// Determines if anti-aliasing is used when the outline is rendered.
		/// </summary>
		/// <remarks>
		/// Anti-aliasing smooths the edges of an outlined element by blending colors.
		/// </remarks>
		/// <example>
		/// <para>The following example demonstrates how to set the anti-aliasing of an Element:</para>
		/// <code>
		/// MyRectangleShape.Style.OutlineProperties.EnableAntialiasing = false;
		/// </code>
		/// </example>
		[Description("Determines if anti-aliasing is used when the outline is rendered.")]
		public bool EnableAntialiasing {
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.EnableAntialiasing;
				}

				if(enableAntialiasing != null) {
					return enableAntialiasing.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.EnableAntialiasing;
				}
				// The antialiasing default is hard-coded as true rather than taken from a slot
				// type, matching Serialize and Deserialize.
				return true;
			}
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (enableAntialiasing == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.enableAntialiasing == null) {
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this);
					} else {
						enableAntialiasing = new StyleBoolean("EnableAntialiasing", this, externalOutlineProperties.enableAntialiasing);
					}
					InstantiatedProperties["EnableAntialiasing"] = true;							
				}
				enableAntialiasing.Local = value;
			}
		}
		
		/// <summary>
		/// Line cap for the line's end point.
		/// </summary>
		[Description("Line cap for the line's end point.")]
		public LineCap EndCap {
			// Same resolution order as StartCap; both caps share the slot type and default value.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.EndCap;
				}

				if(endCap != null) {
					return endCap.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.EndCap;
				}
				return StyleLineCap.DefaultValue;
			}
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (endCap == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.endCap == null) {
						endCap = new StyleLineCap("EndCap", this);
					} else {
						endCap = new StyleLineCap("EndCap", this, externalOutlineProperties.endCap);
					}
					InstantiatedProperties["EndCap"] = true;							
				}
				endCap.Local = value;
			}
		}
		
		/// <summary>
		/// Returns the assigned External Source object.
		/// </summary>
		[Browsable(false), 
		Recordable(false),
		Hookable(false)]
		public OutlineProperties ExternalSource {
			// Reports the shared style's external source while one is attached, in line with how
			// the other getters delegate.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.ExternalSource;
				}
				return externalOutlineProperties;
			}
		}
		
		/// <summary>
		///	Whether any of the properties has a local value.
		/// </summary>
		[Browsable(false)]
		public bool HasLocalValue {
			// With a shared style attached, the shared style's answer is returned, so a caller may
			// see true even when this object holds no local value.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.HasLocalValue;
				}

				// Returns false at once when no slot was ever created; otherwise any one local
				// slot makes the result true.
				return instantiatedProperties != null && instantiatedProperties.Count > 0 &&
					((color != null && color.IsLocal) ||
					(dashStyle != null && dashStyle.IsLocal) ||
					(compoundStyle != null && compoundStyle.IsLocal) ||
					(joinStyle != null && joinStyle.IsLocal) ||
					(startCap != null && startCap.IsLocal) ||
					(endCap != null && endCap.IsLocal) ||
					(weight != null && weight.IsLocal) ||
					(rounding != null && rounding.IsLocal) ||
					(enableAntialiasing != null && enableAntialiasing.IsLocal) ||
					(shadowColor != null && shadowColor.IsLocal));
			}
		}
		
		/// <summary>
		/// Keys are slot names. A key is added when its slot is created and is not removed by
		/// clearing a local value. Like Dependants, the getter returns null once Disposed reports
		/// true.
		/// </summary>
		private Hashtable InstantiatedProperties {
			get {
				if(instantiatedProperties == null && !Disposed) {
					instantiatedProperties = new Hashtable();
				}
				return instantiatedProperties;
			}
		}
		
		/// <summary>
		/// Line join style. Can be chosen from the set of predefined styles. 
		/// </summary>
		[Description("Line join style. Can be chosen from the set of predefined styles.")]
		public LineJoinStyle JoinStyle {
			// Same resolution order as Color; JoinStyle has its own default in StyleLineJoinStyle.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.JoinStyle;
				}

				if(joinStyle != null) {
					return joinStyle.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.JoinStyle;
				}
				return StyleLineJoinStyle.DefaultValue;
			}
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (joinStyle == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.joinStyle == null) {
						joinStyle = new StyleLineJoinStyle("JoinStyle", this);
					} else {
						joinStyle = new StyleLineJoinStyle("JoinStyle", this, externalOutlineProperties.joinStyle);
					}
					InstantiatedProperties["JoinStyle"] = true;							
				}
				joinStyle.Local = value;
			}
		}
		/// <summary>
		/// Null when Root is not a Style. Code that writes OwnerStyle.SharedStyle does so only
		/// after SharedStyle returned non-null, which requires a non-null OwnerStyle.
		/// </summary>
		private Style OwnerStyle {
			get {
				return Root as Style;
			}
		}
		
		/// <summary>
		///	Controls the length to start drawing the curve from the corner of the polygon.
		/// </summary>
		[Description("Defines how round the corner of an outline join will be: the higher the number, the rounder the corners will be.")]
		public MeasurementUnitExtended Rounding {
			// Same resolution order as Color. The returned value can be relative or absolute, as
			// the setter's checks show.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.Rounding;
				}
				
				if(rounding != null) {
					return rounding.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.Rounding;
				}
				return StyleMeasurementUnitExtended.DefaultValue;
			}
			set {
				// Validation runs before the shared style is detached, so a rejected value leaves
				// the object unchanged. A relative value below 0.0, or an absolute value below
				// MeasurementUnit.Empty, throws ArgumentException.
				if(!value.IsAbsoluteValue && value.RelativeValue.Value < 0.0 ||
					value.IsAbsoluteValue && value.AbsoluteValue < IxdaLio.DrariRix.Measurement.MeasurementUnit.Empty) {
					throw new ArgumentException("Rounding value must not be negative", "value");
				}
					
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (rounding == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.rounding == null) {
						rounding = new StyleMeasurementUnitExtended("Rounding", this);
					} else {
						rounding = new StyleMeasurementUnitExtended("Rounding", this, externalOutlineProperties.rounding);
					}
					InstantiatedProperties["Rounding"] = true;							
				}
				rounding.Local = value;
			}
		}
		
		/// <summary>
		/// Color used when the shadow of a shape outline is rendered.
		/// </summary>
		[Description("Color used when the shadow of a shape outline is rendered. Shadowing of elements is set by the Page.ShadowOffset property (affects all of the page's elements.")]
		[Editor(typeof(ExtendedColorEditor), typeof(UITypeEditor))]
		public Color ShadowColor {
			// Same resolution order as Color, but the fallback is StyleColor.DefaultValue rather
			// than the outline color default.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.ShadowColor;
				}

				if(shadowColor != null) {
					return shadowColor.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.ShadowColor;
				}
				return StyleColor.DefaultValue;
			}
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (shadowColor == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.shadowColor == null) {
						shadowColor = new StyleColor("ShadowColor", this);
					} else {
						shadowColor = new StyleColor("ShadowColor", this, externalOutlineProperties.shadowColor);
					}
					InstantiatedProperties["ShadowColor"] = true;							
				}
				shadowColor.Local = value;
			}
		}
		private Style SharedStyle {
			get {
				// Null whenever there is no owning Style or that Style has no shared style. Every
				// getter and setter checks this first.
				Style ownerStyle = OwnerStyle;
				if(ownerStyle != null) {
					return ownerStyle.SharedStyle;
				}
				return null;
			}
		}
		
		/// <summary>
		/// Line cap for the line's start point.
		/// </summary>
		[Description("Line cap for the line's start point.")]
		public LineCap StartCap {
			// Same resolution order as Color, ending at StyleLineCap.DefaultValue.
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.StartCap;
				}

				if(startCap != null) {
					return startCap.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.StartCap;
				}
				return StyleLineCap.DefaultValue;
			}
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (startCap == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.startCap == null) {
						startCap = new StyleLineCap("StartCap", this);
					} else {
						startCap = new StyleLineCap("StartCap", this, externalOutlineProperties.startCap);
					}
					InstantiatedProperties["StartCap"] = true;							
				}
				startCap.Local = value;
			}
		}
		
		/// <summary>
		/// Stroke weight. Can be a predefined value, or any valid line weight measurement (e.g. 5.0pt.)
		/// </summary>
		[Description("Stroke weight. Can be a predefined value, or any valid line weight measurement (e.g. 5.0pt.)")]
		public LineWeight Weight {
			get {
				Style sharedStyle = SharedStyle;
				if(sharedStyle != null) {
					return sharedStyle.OutlineProperties.Weight;
				}

				if(weight != null) {
					return weight.Current;
				}
				if(externalOutlineProperties != null) {
					return externalOutlineProperties.Weight;
				}
				return StyleLineWeight.DefaultValue;
			}
			// Setting Weight does not consult CompoundStyle, so a weight below 3 points can be set
			// after a non-OneLine compound style has been chosen.
			set {
				if(SharedStyle != null) {
					OwnerStyle.SharedStyle = null;
				}

				if (weight == null) {
					if(externalOutlineProperties == null || externalOutlineProperties.weight == null) {
						weight = new StyleLineWeight("Weight", this);
					} else {
						weight = new StyleLineWeight("Weight", this, externalOutlineProperties.weight);
					}
					InstantiatedProperties["Weight"] = true;							
				}
				weight.Local = value;
			}
		}
		#endregion

		/// <summary>
		/// Per-property slots, each null until its property is first written, localized, copied or
		/// merged. A slot holds the local value and, when created, is chained to the external
		/// source's matching slot if that existed.
		/// </summary>
		private StyleOutlineColor color;
		private StyleLineDashStyle dashStyle; 
		private StyleLineCompoundStyle compoundStyle;
		private StyleLineJoinStyle joinStyle;
		private StyleLineCap startCap;
		private StyleLineCap endCap;
		private StyleLineWeight weight;
		private StyleMeasurementUnitExtended rounding;
		private StyleBoolean enableAntialiasing;
		private StyleColor shadowColor;
		
		/// <summary>
		/// Fallback source for properties without a slot. While registered, this object sits in
		/// that source's dependants table.
		/// </summary>
		private OutlineProperties externalOutlineProperties;
		/// <summary>
		/// Objects that use this one as their external source; accessed through the lazily creating
		/// Dependants property.
		/// </summary>
		private Hashtable dependants;
		/// <summary>
		/// Names of the slots created so far; accessed through the lazily creating
		/// InstantiatedProperties property.
		/// </summary>
		private Hashtable instantiatedProperties;
		
		/// <summary>
		/// Property Indexes enumeration.
		/// </summary>
		[Description("Property Indexes enumeration.")]
		enum PropertyIndexes {
			/// <summary>
			/// Each index selects a two-bit field at bit index*2 of the serialization mask. These
			/// numbers are part of the stored format, and changing one would misread existing
			/// streams.
			/// </summary>
			[Description("The this.color field.")]
			Color = 	0,
			[Description("The this.dashStyle field.")]
			DashStyle = 1,
			[Description("The this.compoundStyle field.")]
			CompoundStyle = 2,
			[Description("The this.startCap field.")]
			StartCap = 3,
			[Description("The this.endCap field.")]
			EndCap = 4,
			[Description("The this.weight field.")]
			Weight = 5, 
			[Description("The this.rounding field.")]
			Rounding = 6,
			[Description("The this.enableAntialiasing field.")]
			EnableAntialiasing = 7,
			[Description("The this.shadowColor field.")]
			ShadowColor = 8,
			/// <summary>
			/// JoinStyle has the highest index even though Serialize writes its payload fourth.
			/// </summary>
			[Description("The this.joinStyle field.")]
			JoinStyle = 9
		}
	}
}
