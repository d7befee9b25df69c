using System.Resources;
using System.Globalization;
using System.Threading;
using System.ComponentModel;
using System.IO;

namespace IxdaLio.ToolBox
{
    /// <summary>
    /// Resource Helper static class.
    /// </summary>
    [Description("Resource Helper static class.")]
    internal static class ResourceHelper
    {
        /// <summary>
        /// The resource manager object to retrieve localized resources.
        /// </summary>
        [Description("The resource manager object to retrieve localized resources.")]
        private static ResourceManager resourceManager = new ResourceManager(typeof(ResourceHelper).Namespace + ".Properties.Resources", typeof(ResourceHelper).Assembly);

        /// <summary>
        /// Changes the culture for the current thread and resets the internal resource manager.
        /// </summary>
        /// <param name="cultureString">The culture string to define the current thread to.</param>
        [Description("Changes the culture for the current thread and resets the internal resource manager.")]
        public static void ChangeCulture(string cultureString)
        {
            // Release any resources
            resourceManager.ReleaseAllResources();
            // The field is null between here and the assignment below, so a GetString call on
            // another thread in that window fails.
            resourceManager = null;

            // Change the current thread's culture
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureString);

            // Get the proper resource manager
            resourceManager = new ResourceManager(typeof(ResourceHelper).Namespace + ".Properties.Resources", typeof(ResourceHelper).Assembly);

        }

        /// <summary>
        /// The current culture info for the current thread.
        /// </summary>
        [Description("The current culture info for the current thread.")]
        public static CultureInfo CurrentCulture
        {
            // This returns the formatting culture, while ChangeCulture sets only the UI culture,
            // so the two can differ after a call.
            get { return Thread.CurrentThread.CurrentCulture; }
        }

        /// <summary>
        /// Gets a localized object from the resource manager.
        /// </summary>
        /// <param name="resourceName">The name of the resource.</param>
        /// <returns>The localized object.</returns>
        [Description("Gets a localized object from the resource manager.")]
        public static object GetObject(string resourceName)
        {
            // Returns null when the resource name is not found, and resources are looked up for
            // the current thread's UI culture.
            return resourceManager.GetObject(resourceName);
        }

        /// <summary>
        /// Gets a stream to a localized resource from the resource manager.
        /// </summary>
        /// <param name="resourceName">The name of the resource.</param>
        /// <returns>The localized object.</returns>
        [Description("Gets a stream to a localized resource from the resource manager.")]
        public static UnmanagedMemoryStream GetStream(string resourceName)
        {
            // The caller owns the returned stream and must dispose it; it is null when no resource
            // has that name.
            UnmanagedMemoryStream newStream = resourceManager.GetStream(resourceName);
            return newStream;
        }

        /// <summary>
        /// Gets a localized string from the resource manager.
        /// </summary>
        /// <param name="resourceName">The name of the resource.</param>
        /// <returns>The localized string.</returns>
        [Description("Gets a localized string from the resource manager.")]
        public static string GetString(string resourceName)
        {
            // Returns null for an unknown name, which makes a later string.Format call throw.
            return resourceManager.GetString(resourceName);
        }
    }
}
