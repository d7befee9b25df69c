#region Using directives

using System.Collections.Specialized;

#endregion

namespace IxdaLio.DrariRix
{
   /// <summary>
   /// Encapsulation of all rendering device types supported by CycadDOM.
   /// </summary>
   public class RenderingDevices
   {
      #region Constructors

      /// <summary>
      /// Static field initializers run before this body, so devices already exists here. The list
      /// is shared process-wide, and RenderVisibility adds any new device name it meets.
      /// </summary>
      static RenderingDevices()
      {
         devices.Add("Screen");
         devices.Add("Printer");
         devices.Add("Thumbnail");
         devices.Add("Image");
         devices.Add("Overview");
		}

		private RenderingDevices()
		{
		}

      #endregion // Constructors

      #region Public properties

      /// <summary>
      /// The currently supported rendering device types.
      /// </summary>
      public static StringCollection Devices
      {
         get
         {
            return devices;
         }
      }

      #endregion // Public properties
      #region Private data members
      
      private static StringCollection devices = new StringCollection();

      #endregion // Private data members
   }
}
