namespace IxdaLio.DrariRix.Library
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// This class is used to mark derived element classes as custom element types.
    /// </summary>
    [Description("This class is used to mark derived element classes as custom element types.")]
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomElementTypeAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute()
        {
            // Every field starts from a default, so a constructor that is not given a name, author
            // or company returns an empty string from that getter instead of null. A null argument
            // is still stored as null.
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = true;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute(bool isElementType)
        {
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = isElementType;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute(string friendlyName)
        {
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = true;

            // The passed name overwrites the empty default set just above. The same pattern
            // repeats in every overload below.
            this.friendlyName = friendlyName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute(bool isElementType, string friendlyName)
        {
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = isElementType;

            this.friendlyName = friendlyName;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute(string friendlyName, string author)
        {
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = true;

            this.friendlyName = friendlyName;
            this.author = author;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute(bool isElementType, string friendlyName, string author)
        {
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = isElementType;

            this.friendlyName = friendlyName;
            this.author = author;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute(string friendlyName, string author, string company)
        {
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = true;

            this.friendlyName = friendlyName;
            this.author = author;
            this.company = company;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public CustomElementTypeAttribute(bool isElementType, 
                                          string friendlyName, 
                                          string author, 
                                          string company)
        {
            // The most complete overload follows the same order: set the defaults, then overwrite
            // them with every argument.
            this.friendlyName = "";
            this.author = "";
            this.company = "";
            this.isElementType = isElementType;

            this.friendlyName = friendlyName;
            this.author = author;
            this.company = company;
        }

        #endregion


        #region Object Model

        /// <summary>
        /// The author for the instance type.
        /// </summary>
        [Description("The author for the instance type.")]
        public string Author
        {
            get { return author; }
        }

        /// <summary>
        /// The company for the instance type.
        /// </summary>
        [Description("The company for the instance type.")]
        public string Company
        {
            get { return this.company; }
        }

        /// <summary>
        /// The friendly name for the instance type.
        /// </summary>
        [Description("The friendly name for the instance type.")]
        public string FriendlyName
        {
            get { return this.friendlyName; }
        }

        /// <summary>
        /// The 'is element type' flag for this attribute.
        /// </summary>
        [Description("The 'is element type' flag for this attribute.")]
        public bool IsElementType
        {
            get { return this.isElementType; }
        }
        #endregion


        #region Object Data

        /// <summary>
        /// The author for the instance type.
        /// </summary>
        [Description("The author for the instance type.")]
        private string author;

        /// <summary>
        /// The company for the instance type.
        /// </summary>
        [Description("The company for the instance type.")]
        private string company;

        /// <summary>
        /// The friendly name for the instance type.
        /// </summary>
        [Description("The friendly name for the instance type.")]
        private string friendlyName;

        /// <summary>
        /// The 'is element type' flag.
        /// </summary>
        [Description("The 'is element type' flag.")]
        private bool isElementType;

        #endregion
    }
}
