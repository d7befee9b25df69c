#region Namespaces

using System;
using System.ComponentModel;

#endregion

namespace IxdaLio.DesktopHost.Functionality
{
    #region Features

    /// <summary>
    /// Feature class.
    /// </summary>
	[Description("Feature class.")]
    public class Feature : ICloneable
    {
		#region Constructor

        /// <summary>
		/// Constructor.
        /// </summary>
		[Description("Constructor.")]
        public Feature(string name)
        {
            // The name is stored as given, with no check; enabled starts true.
            this.name = name;
        }

		#endregion

		#region Methods

		/// <summary>
		/// Clones this object.
		/// </summary>
		[Description("Clones this object.")]
		public object Clone()
        {
            // The name string is shared, and strings are immutable, so later assignments to either
            // Name do not affect the other. Any field added to this class must be copied here too.
            Feature feature = new Feature(this.Name);
            feature.enabled = this.Enabled;
            return feature;
		}

		#endregion

		#region Properties

        /// <summary>
		/// The feature-enabled flag for the feature.
        /// </summary>
		[Description("The feature-enabled flag for the feature.")]
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
		/// The name for the feature.
        /// </summary>
		[Description("The name for the feature.")]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

		#endregion

		#region Fields

        /// <summary>
		/// The feature-enabled flag for the feature.
        /// </summary>
		[Description("The feature-enabled flag for the feature.")]
        private bool enabled = true;

        /// <summary>
		/// The name for the feature.
        /// </summary>
		[Description("The name for the feature.")]
        private string name = "";

		#endregion
    }
    #endregion
}
