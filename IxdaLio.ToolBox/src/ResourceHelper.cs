/*
 * Resolves localized strings, objects and streams from this assembly's Properties.Resources
 * through one shared static ResourceManager. Lookups use the calling thread's UI culture, which
 * ChangeCulture sets, while CurrentCulture reports the thread's formatting culture, which is a
 * separate setting. ChangeCulture swaps in a fresh manager, and every getter reads whichever
 * manager is current.
 */
namespace IxdaLio.ToolBox
{
    #region Using Directives

    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Resources;
    using System.Threading;

    #endregion

    [Description("Resource Helper static class.")]
    static class ResourceHelper
    {
        #region Static Fields

        /// <summary>
        /// The base name is this class's namespace plus ".Properties.Resources", and the manager
        /// searches this assembly and its satellite assemblies.
        /// </summary>
        [Description("The resource manager object to retrieve localized resources.")]
        static ResourceManager resourceManager =
            new ResourceManager(typeof(ResourceHelper).Namespace + ".Properties.Resources",
            typeof(ResourceHelper).Assembly);

        #endregion

        #region Static Properties

        /// <summary>
        /// This is the formatting culture, not the UI culture that ChangeCulture sets and resource
        /// lookups use.
        /// </summary>
        [Description("The current culture info for the current thread.")]
        public static CultureInfo CurrentCulture
        {
            get { return Thread.CurrentThread.CurrentCulture; }
        }

        #endregion

        #region Static Methods

        [Description("Changes the culture for the current thread and resets the internal resource manager.")]
        public static void ChangeCulture(string cultureString)
        {
            // Cached resource sets are released before the UI culture changes, so later lookups
            // load them again for the new culture.
            resourceManager.ReleaseAllResources();
            resourceManager = null;
            // Affects only the calling thread; the new manager is shared by all threads.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureString);
            resourceManager = new ResourceManager(typeof(ResourceHelper).Namespace + ".Properties.Resources",
                typeof(ResourceHelper).Assembly);
        }

        [Description("Gets a localized object from the resource manager.")]
        public static object GetObject(string resourceName)
        {
            // Like GetString and GetStream, this returns null when no resource has the given name.
            return resourceManager.GetObject(resourceName);
        }

        [Description("Gets a stream to a localized resource from the resource manager.")]
        public static UnmanagedMemoryStream GetStream(string resourceName)
        {
            // ResourceManager.GetStream throws InvalidOperationException if the named resource
            // exists but is not a stream.
            return resourceManager.GetStream(resourceName);
        }

        [Description("Gets a localized string from the resource manager.")]
        public static string GetString(string resourceName)
        {
            return resourceManager.GetString(resourceName);
        }

        #endregion
    }
}
