/*
 * Marks a property or method with a true-or-false flag that is given once, when the attribute is
 * applied, and can only be read afterwards.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
   /// <summary>
   /// Hookable attribute class.
   /// </summary>
   [Description("Hookable Attribute class.")]
   [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
   public sealed class HookableAttribute : Attribute
   {
      /// <summary>
      /// The hookable flag.
      /// </summary>
      [Description("The hookable flag.")]
      private bool hookable;

      /// -----------------------------------------------------------------

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="hookable">The hookable flag.</param>
      [Description("Constructor.")]
      public HookableAttribute(bool hookable)
      {
         // This is the only place the private field is set, so the flag keeps this value for the
         // life of the attribute.
         this.hookable = hookable;
      }

      /// -----------------------------------------------------------------

      /// <summary>
      /// The hookable flag.
      /// </summary>
      [Description("The hookable flag for this attribute.")]
      public bool Hookable
      {
         // With no setter, the flag cannot be passed by name in attribute syntax. It must be the
         // constructor argument, as in [Hookable(true)].
         get
         {
            return hookable;
         }
      }

      /// -----------------------------------------------------------------
   }

   /// *********************************************************************
}
