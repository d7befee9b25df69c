using System;
using System.Windows.Forms;
using System.Resources;
using IxdaLio.DrariRix;
using System.ComponentModel;
using System.Drawing.Design;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// The template instance type attribute class.
	/// </summary>
	[Description("Marks derived element classes as being template instance types.")]
	[AttributeUsage(AttributeTargets.Class)]
	public class TemplateInstanceTypeAttribute : Attribute
	{
		/// <summary>
		/// The 'is element type' flag.
		/// </summary>
		[Description("The 'is element type' flag.")]
		private bool isInstanceType;

		/// <summary>
		/// The 'link to template' flag.
		/// </summary>
		[Description("The 'is element type' flag.")]
		private bool linkToTemplate;

		/// <summary>
		/// The friendly name of the instance type.
		/// </summary>
		[Description("The friendly name for the instance type.")]
		private string friendlyName;

		/// <summary>
		/// The author of the instance type.
		/// </summary>
		[Description("The author for the instance type.")]
		private string author;

		/// <summary>
		/// The company of the instance type.
		/// </summary>
		[Description("The company for the instance type.")]
		private string company;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute()
		{
			//init
			this.friendlyName = "";
			// All strings start empty, not null, so constructors that leave out author or company
			// still return empty strings from the getters.
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(bool isInstanceType)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = isInstanceType;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(string friendlyName)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = true;
			// A null argument passed here replaces the empty default.
			this.friendlyName = friendlyName;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(bool isInstanceType, string friendlyName)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = isInstanceType;
			this.friendlyName = friendlyName;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(string friendlyName, string author)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = true;
			this.friendlyName = friendlyName;
			this.author = author;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(bool isInstanceType, string friendlyName, string author)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = isInstanceType;
			this.friendlyName = friendlyName;
			this.author = author;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(string friendlyName, string author, string company)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = true;
			this.friendlyName = friendlyName;
			this.author = author;
			this.company = company;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(bool isInstanceType, string friendlyName, string author, string company)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = isInstanceType;
			this.friendlyName = friendlyName;
			this.author = author;
			this.company = company;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(string friendlyName, string author, string company, bool linkToTemplate)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = true;
			this.friendlyName = friendlyName;
			this.author = author;
			this.company = company;
			// This is the only way to set linkToTemplate; every other constructor leaves it false.
			this.linkToTemplate = linkToTemplate;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public TemplateInstanceTypeAttribute(bool isInstanceType, string friendlyName, string author, string company, bool linkToTemplate)
		{
			//init
			this.friendlyName = "";
			this.author = "";
			this.company = "";

			//set
			this.isInstanceType = isInstanceType;
			this.friendlyName = friendlyName;
			this.author = author;
			this.company = company;
			this.linkToTemplate = linkToTemplate;
		}

		/// <summary>
		/// The author for the instance type.
		/// </summary>
		[Description("The author for the instance type.")]
		public string Author
		{
			get
			{
				return this.author;
			}
		}

		/// <summary>
		/// The company for the instance type.
		/// </summary>
		[Description("The company for the instance type.")]
		public string Company
		{
			get
			{
				return this.company;
			}
		}

		/// <summary>
		/// The friendly name for the instance type.
		/// </summary>
		[Description("The friendly name for the instance type.")]
		public string FriendlyName
		{
			get
			{
				return this.friendlyName;
			}
		}

		/// <summary>
		/// The 'is element type' flag for this attribute.
		/// </summary>
		[Description("The 'is element type' flag for this attribute.")]
		public bool IsInstanceType
		{
			get
			{
				return this.isInstanceType;
			}
		}

		/// <summary>
		/// The 'link to template' flag for this attribute.
		/// </summary>
		[Description("The 'link to template' flag for this attribute.")]
		public bool LinkToTemplate
		{
			get
			{
				return this.linkToTemplate;
			}
		}
	}
}
