using System;
using System.Collections;
using IxdaLio.ToolBox;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix {
   /// <summary>
   /// <see cref="Element"/> behaviors that serve to restict environmental actions taken on those elements.
   /// </summary>
   public sealed class ElementBehavior: PropertyBag, ICloneable {
      #region private hash code for property names
      /// <summary>
      /// Each field holds the key that RegisterProperty returned for one property name; the
      /// accessors below index the bag by these keys and never by name.
      /// </summary>
      private static readonly int CanGluePropertyHashCode;
      private static readonly int CanSnapPropertyHashCode;
      private static readonly int ConnectorRoutingPropertyHashCode;
      private static readonly int CursorPropertyHashCode;
      private static readonly int DynamicGuidesPropertyHashCode;
      private static readonly int ProtectionPropertyHashCode;
      private static readonly int ResizeChildrenPropertyHashCode;
      private static readonly int ResizeInGroupPropertyHashCode;
      private static readonly int ShowInNormalStatePropertyHashCode;
      private static readonly int ShowInSelectedStatePropertyHashCode;
      #endregion

      /// <summary>
      /// Constructor.
      /// </summary>
      static ElementBehavior() {
         Type type = typeof(ElementBehavior);
         // Every property is registered with the same trailing (false, true) arguments, so they
         // all get the same registration treatment in the base bag.
         CanGluePropertyHashCode             = ElementBehavior.RegisterProperty(type, "CanGlue",typeof(bool), false, true);
         CanSnapPropertyHashCode             = ElementBehavior.RegisterProperty(type, "CanSnap",typeof(bool), false, true);
         ConnectorRoutingPropertyHashCode    = ElementBehavior.RegisterProperty(type, "ConnectorRouting", typeof(ConnectorRouting), false, true);
         CursorPropertyHashCode              = ElementBehavior.RegisterProperty(type, "Cursor", typeof(CursorStyle), false, true);
         DynamicGuidesPropertyHashCode       = ElementBehavior.RegisterProperty(type, "DynamicGuides", typeof(bool), false, true);
         ProtectionPropertyHashCode          = ElementBehavior.RegisterProperty(type, "Protection", typeof(Protection), false, true);
         ResizeChildrenPropertyHashCode      = ElementBehavior.RegisterProperty(type, "ResizeChildren", typeof(ResizeChildren), false, true); 
         ResizeInGroupPropertyHashCode       = ElementBehavior.RegisterProperty(type, "ResizeInGroup", typeof(ResizeInGroup), false, true);
         ShowInNormalStatePropertyHashCode   = ElementBehavior.RegisterProperty(type, "ShowInNormalState", typeof(ShowElementAttributes), false, true); 
         ShowInSelectedStatePropertyHashCode = ElementBehavior.RegisterProperty(type, "ShowInSelectedState", typeof(ShowElementAttributes), false, true);

         // These names must match the names passed to RegisterProperty above, or an old saved key
         // maps to a key that no property reads.
         string[] propertyNames = 
           {
              "Protection",
              "ShowInNormalState",
              "ShowInSelectedState",
              "ConnectorRouting",
              "ResizeInGroup",
              "ResizeChildren",
              "CanSnap",
              "CanGlue",
              "DynamicGuides",
              "Cursor"
              };
         // The mapping table is shared and static, so writes here and reads in
         // MapFixedSizeHashCode take the same lock.
         lock(propertyHashMapping) {
            foreach (string name in propertyNames) {
               // Maps the key built from the old type name string to the key built from the
               // current type, so settings saved under the old name still reach the current
               // property. Adding a name twice makes Hashtable.Add throw, which fails the static
               // constructor.
               propertyHashMapping.Add(PropertyBag.GeneratePropertyHashCode("IxdaLio.ElementBehavior",name), PropertyBag.GeneratePropertyHashCode(typeof(ElementBehavior),name));
            }
         }
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      public ElementBehavior(): base(true) {
      }

      /// <summary>
      /// Constructor.
      /// </summary>
      private ElementBehavior(StructuredDeserializationArchive archive): base(archive) {
      }

      /// <summary>
      /// Checks whether specified protection is enabled.
      /// </summary>
      /// <param name="protection">Protection to check.</param>
      /// <param name="partialOK">True if partial match of the protection is acceptable.</param>
      /// <returns>
      /// True if specified protection is enabled.
      /// </returns>
      public bool CheckProtection(Protection protection, bool partialOK) {
         // With partialOK, any one shared flag is enough: Protection holding 0b011 and a request
         // of 0b110 shares 0b010, so the result is true.
         if (partialOK)
            return (Protection & protection) != 0;
         // Without partialOK, every requested flag must be set: 0b011 against 0b110 gives 0b010,
         // which is not 0b110, so the result is false.
         return (Protection & protection) == protection;
      }

      #region Container properties    
      #region  CanGlue
      /// <summary>
      /// Specifies if other elements can glue to this element
      /// </summary>
      [Recordable(true)]
      public bool CanGlue {
         get {
            // An absent entry reads as true, so true is the default and is never stored.
            if (!base.Contains(ElementBehavior.CanGluePropertyHashCode)) return true;
            return (bool) base[ElementBehavior.CanGluePropertyHashCode];
         }
         set {
            // Writing the default true into an empty bag is skipped to keep the bag small. Once an
            // entry exists, every value is written, including true, so a later reset is not lost.
            if (base.Contains(ElementBehavior.CanGluePropertyHashCode) || value!=true) {
               base[ElementBehavior.CanGluePropertyHashCode] = value;
            }
         }
      }
      #endregion   // CanGlue


      #region  CanSnap
      /// <summary>
      /// Specifies whether the element can snap to grid, ruler, guides or other elements when it is moved interactively.
      /// </summary>
      [Recordable(true)]
      public bool CanSnap {
         get { 
            // Same default-true, store-only-when-needed pattern as CanGlue.
            if (!base.Contains(ElementBehavior.CanSnapPropertyHashCode)) return true;
            return (bool) base[ElementBehavior.CanSnapPropertyHashCode];
         }
         set {
            if (base.Contains(ElementBehavior.CanSnapPropertyHashCode) || value!=true) {
               base[ElementBehavior.CanSnapPropertyHashCode] = value;
            }
         }
      }
      #endregion   // CanSnap

      #region  ConnectorRouting
      /// <summary>
      /// Routing style that a <see cref="Connector"/> will use when it encounters this <see cref="Element"/>.
      /// </summary>
      [Recordable(true)]
      public ConnectorRouting ConnectorRouting {
         get { 
            // The getter's default is RouteAround, but the setter skips only the value whose int
            // is 0. The two agree only if RouteAround is 0.
            if (!base.Contains(ElementBehavior.ConnectorRoutingPropertyHashCode)) return ConnectorRouting.RouteAround;
            return (ConnectorRouting) base[ElementBehavior.ConnectorRoutingPropertyHashCode];
         }
         set {
            // Any nonzero enum value, or any value once an entry exists, is stored.
            if (base.Contains(ElementBehavior.ConnectorRoutingPropertyHashCode) || ((int)value)!=0) {
               base[ElementBehavior.ConnectorRoutingPropertyHashCode] = value;
            }
         }
      }
      #endregion   // ConnectorRouting

      #region  Cursor
      /// <summary>
      /// Cursor style for the <see cref="Element"/>.
      /// </summary>
      [Recordable(true)]
      public CursorStyle Cursor {
         get { 
            // Default is CursorStyle.Default; the setter's zero test assumes that member is 0.
            if (!base.Contains(ElementBehavior.CursorPropertyHashCode)) return CursorStyle.Default;
            return (CursorStyle) base[ElementBehavior.CursorPropertyHashCode];
         }
         set {
            if (base.Contains(ElementBehavior.CursorPropertyHashCode) || ((int)value)!=0) {
               base[ElementBehavior.CursorPropertyHashCode] = value;
            }
         }
      }
      #endregion   // Cursor

      #region  DynamicGuides
      /// <summary>
      /// Specifies if dynamic guides will be built  for this element. Dynamic guides help to
      /// align the position of elements during interactive move operations.
      /// </summary>
      [Recordable(true)]
      public bool DynamicGuides {
         get { 
            // Unlike CanGlue and CanSnap, this flag defaults to false, so the setter stores only
            // true until an entry exists.
            if (!base.Contains(ElementBehavior.DynamicGuidesPropertyHashCode)) return false;
            return (bool) base[ElementBehavior.DynamicGuidesPropertyHashCode];
         }
         set {
            if (base.Contains(ElementBehavior.DynamicGuidesPropertyHashCode) || value==true) {
               base[ElementBehavior.DynamicGuidesPropertyHashCode] = value;
            }
         }
      }
      #endregion   // DynamicGuides

      #region  Protection
      /// <summary>
      /// Set of flags that specify what <see cref="Element"/> properties will be protected from being modified.
      /// </summary>
      [Recordable(true)]
      public Protection Protection {
         get { 
            // An absent entry means no protection. CheckProtection then returns false for any
            // nonzero request.
            if (!base.Contains(ElementBehavior.ProtectionPropertyHashCode)) return Protection.None;
            return (Protection) base[ElementBehavior.ProtectionPropertyHashCode];
         }
         set {
            // The zero test matches the default only if Protection.None is 0.
            if (base.Contains(ElementBehavior.ProtectionPropertyHashCode) || ((int)value)!=0) {
               base[ElementBehavior.ProtectionPropertyHashCode] = value;
            }
         }
      }
      #endregion   // Protection

      #region  ResizeChildren
      /// <summary>
      /// Determines how a group modifies owned element's location and size when the group is resized.
      /// This behavior is applied only to elements for which the <see cref="ElementBehavior.ResizeInGroup"/>
      /// property is set to UseParentSettings. Only applicable when the element represents a group.
      /// </summary>
      [Recordable(true)]
      public ResizeChildren ResizeChildren {
         get { 
            // Default is Scale, and the zero test assumes Scale is 0.
            if (!base.Contains(ElementBehavior.ResizeChildrenPropertyHashCode)) return ResizeChildren.Scale;
            return (ResizeChildren) base[ElementBehavior.ResizeChildrenPropertyHashCode];
         }
         set {
            if (base.Contains(ElementBehavior.ResizeChildrenPropertyHashCode) || ((int)value)!=0) {
               base[ElementBehavior.ResizeChildrenPropertyHashCode] = value;
            }
         }
      }
      #endregion   // ResizeChildren

      #region  ResizeInGroup
      /// <summary>
      /// Specifies the element's behavior when its parent group is resized. An element may choose
      /// to resize with the group or to only change its position when the group is resized.
      /// If UseParentSettings is true then the group's <see cref="ElementBehavior.ResizeChildren"/> 
      /// value is used to determine the element's ResizeInGroup behavior.
      /// </summary>
      [Recordable(true)]
      public ResizeInGroup ResizeInGroup {
         get { 
            // Here the default is compared by member, not by int, so the rule holds whatever
            // UseParentSettings is numerically.
            if (!base.Contains(ElementBehavior.ResizeInGroupPropertyHashCode)) return ResizeInGroup.UseParentSettings;
            return (ResizeInGroup) base[ElementBehavior.ResizeInGroupPropertyHashCode];
         }
         set {
            if (base.Contains(ElementBehavior.ResizeInGroupPropertyHashCode) || value!=ResizeInGroup.UseParentSettings) {
               base[ElementBehavior.ResizeInGroupPropertyHashCode] = value;
            }
         }
      }
      #endregion   // ResizeInGroup

      #region  ShowInNormalState
      /// <summary>
      /// Set of flags that specify what element attributes are displayed when the element is in its normal
      /// state.
      ///  </summary>
      [Recordable(true)]
      public ShowElementAttributes ShowInNormalState {
         get {
            // The default is ConnectionPoints alone. Storing any other set of flags, including
            // none, creates an entry.
            if (!base.Contains(ElementBehavior.ShowInNormalStatePropertyHashCode)) return ShowElementAttributes.ConnectionPoints;
            return (ShowElementAttributes) base[ElementBehavior.ShowInNormalStatePropertyHashCode];
         }
         set {
            if (base.Contains(ElementBehavior.ShowInNormalStatePropertyHashCode) || value!=ShowElementAttributes.ConnectionPoints) {
               base[ElementBehavior.ShowInNormalStatePropertyHashCode] = value;
            }
         }
      }
      #endregion   // ShowInNormalState

      #region  ShowInSelectedState
      /// <summary>
      /// Set of flags that specify what element attributes are displayed when the element is in its selected state.
      ///  </summary>
      [Recordable(true)]
      public ShowElementAttributes ShowInSelectedState {
         get { 
            // The selected state defaults to All flags. This differs from the normal-state
            // default.
            if (!base.Contains(ElementBehavior.ShowInSelectedStatePropertyHashCode)) return ShowElementAttributes.All;
            return (ShowElementAttributes) base[ElementBehavior.ShowInSelectedStatePropertyHashCode];
         }
         set {
            if (base.Contains(ElementBehavior.ShowInSelectedStatePropertyHashCode) || value!=ShowElementAttributes.All) {
               base[ElementBehavior.ShowInSelectedStatePropertyHashCode] = value;
            }
         }
      }
      #endregion   // ShowInSelectedState

      #endregion   // Container properties

      #region Mapping of old hashcodes to new
      /// <summary>
      /// Mapping of hash codes of property names from this size PropertyBag (used in older versions of the engine) to size FixedSizePropertyBag.
      /// </summary>
      static private Hashtable propertyHashMapping = new Hashtable();

      /// <summary>
      /// Attempts to map a hash code from an old value to a new value for fixed size property bags.
      /// </summary>
      protected override int MapFixedSizeHashCode(int hashCode) {
         // Checks the static old-name table first. Keys not found there fall through to the base
         // mapping.
         lock(propertyHashMapping) {
            if (propertyHashMapping.ContainsKey(hashCode)) {
               return (int) propertyHashMapping[hashCode];
            }
         }
         return base.MapFixedSizeHashCode (hashCode);
      }
      #endregion
   }
}
