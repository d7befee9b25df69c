using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Visual Style Container interface.
   /// </summary>
   [Description("Visual Style Container interface.")]
   public interface IVisualStyleContainer
   {
      #region Methods
      /// <summary>
      /// Sets the visual style for the given visual style ID.
      /// </summary>
      [Description("Sets the visual style for the given visual style ID.")]
      void SetVisualStyle(Guid styleId);
      #endregion // Methods

      #region Properties
      /// <summary>
      /// The dictionary of visual styles in this visual style container.
      /// </summary>
      [Description("The dictionary of visual styles in this visual style container.")]
      Dictionary<Guid, string> VisualStyles { get; }
      #endregion // Properties
   }
}
