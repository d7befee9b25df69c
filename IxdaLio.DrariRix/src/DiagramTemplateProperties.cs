/*
 * Shows a modal dialog that edits a document's template properties: title, description, author,
 * company, keywords and thumbnail. The constructor copies the document's values into the controls
 * and clones the keyword collection. While the dialog is open, edits touch only the controls, the
 * cloned collection and the picture box. The public properties hand back those current values, and
 * nothing in this class writes them to the document. For keyword editing the form is its own
 * service provider and editor service, so the standard collection editor can open its dialog
 * through it.
 */
namespace IxdaLio.DrariRix
{
	using System;
	using System.Drawing;
	using System.Text;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// Dialog for editing the properties of a diagram template.
	/// </summary>
	[Description("Diagram Template Properties class.")]
	public class DiagramTemplateProperties : System.Windows.Forms.Form, IWindowsFormsEditorService, IServiceProvider
	{
		#region Fields

		/// <summary>
		/// The controls in these fields are created and laid out in InitializeComponent and are
		/// null until the constructor has called it.
		/// </summary>
		private System.Windows.Forms.Label authorLabel;
		private System.Windows.Forms.TextBox authorTextBox;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Label companyLabel;
		private System.Windows.Forms.TextBox companyTextBox;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.TextBox descriptionTextBox;
		private System.Windows.Forms.GroupBox groupBox;
		/// <summary>
		/// The working copy of the document's keywords that the collection editor changes; the
		/// read-only keywords text box only shows a joined view of it.
		/// </summary>
		private KeywordCollection keywords;
		private System.Windows.Forms.Button keywordsEditButton;
		private System.Windows.Forms.Label keywordsLabel;
		private System.Windows.Forms.TextBox keywordsTextBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label thumbnailLabel;
		private System.Windows.Forms.PictureBox thumbnailPictureBox;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.TextBox titleTextBox;

		#endregion


		//----------------------------------------------------------------------

		#region Methods

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"><see langword="true"/> if managed resources should be disposed; otherwise <see langword="false"/>.</param>
		[Description("Cleans up any resources being used.")]
		protected override void Dispose(bool disposing) 
		{
			// The finally block makes sure base.Dispose runs even if disposing the component
			// container throws.
			try
			{
				if(disposing)
				{
					if (components != null)
					{
						components.Dispose();
						// Clearing the field lets a second Dispose call skip the container.
						components = null;
					} // if (components != null)

				}

			} // try
			finally
			{
				//Dispose the base class. This can be done if disposing is true
				//	or false and will ensure that managment resources are disposed.
				base.Dispose (disposing);
			}
		}		
		
   
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[Description("Required method for Designer support.")]
		private void InitializeComponent() 
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DiagramTemplateProperties));
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.titleLabel = new System.Windows.Forms.Label();
			this.titleTextBox = new System.Windows.Forms.TextBox();
			this.descriptionTextBox = new System.Windows.Forms.TextBox();
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.keywordsEditButton = new System.Windows.Forms.Button();
			this.browseButton = new System.Windows.Forms.Button();
			this.thumbnailPictureBox = new System.Windows.Forms.PictureBox();
			this.authorTextBox = new System.Windows.Forms.TextBox();
			this.authorLabel = new System.Windows.Forms.Label();
			this.companyLabel = new System.Windows.Forms.Label();
			this.companyTextBox = new System.Windows.Forms.TextBox();
			this.keywordsLabel = new System.Windows.Forms.Label();
			this.keywordsTextBox = new System.Windows.Forms.TextBox();
			this.thumbnailLabel = new System.Windows.Forms.Label();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(496, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(496, 40);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "&Cancel";
			// 
			// titleLabel
			// 
			this.titleLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.titleLabel.Location = new System.Drawing.Point(32, 28);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(84, 16);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "&Title:";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// titleTextBox
			// 
			this.titleTextBox.Location = new System.Drawing.Point(120, 24);
			this.titleTextBox.Name = "titleTextBox";
			this.titleTextBox.Size = new System.Drawing.Size(240, 20);
			this.titleTextBox.TabIndex = 1;
			this.titleTextBox.Text = "";
			// 
			// descriptionTextBox
			// 
			this.descriptionTextBox.Location = new System.Drawing.Point(120, 56);
			this.descriptionTextBox.Name = "descriptionTextBox";
			this.descriptionTextBox.Size = new System.Drawing.Size(344, 20);
			this.descriptionTextBox.TabIndex = 3;
			this.descriptionTextBox.Text = "";
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.descriptionLabel.Location = new System.Drawing.Point(32, 60);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(84, 16);
			this.descriptionLabel.TabIndex = 2;
			this.descriptionLabel.Text = "&Description:";
			this.descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupBox
			// 
			this.groupBox.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.keywordsEditButton,
																				   this.browseButton,
																				   this.thumbnailPictureBox,
																				   this.titleTextBox,
																				   this.titleLabel,
																				   this.descriptionTextBox,
																				   this.descriptionLabel,
																				   this.authorTextBox,
																				   this.authorLabel,
																				   this.companyLabel,
																				   this.companyTextBox,
																				   this.keywordsLabel,
																				   this.keywordsTextBox,
																				   this.thumbnailLabel});
			this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox.Location = new System.Drawing.Point(8, 8);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(480, 328);
			this.groupBox.TabIndex = 1;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Diagram Template Properties";
			// 
			// keywordsEditButton
			// 
			this.keywordsEditButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.keywordsEditButton.Location = new System.Drawing.Point(440, 152);
			this.keywordsEditButton.Name = "keywordsEditButton";
			this.keywordsEditButton.Size = new System.Drawing.Size(24, 20);
			this.keywordsEditButton.TabIndex = 12;
			this.keywordsEditButton.Text = "&...";
			this.keywordsEditButton.Click += new System.EventHandler(this.keywordsEditButton_Click);
			// 
			// browseButton
			// 
			this.browseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.browseButton.Location = new System.Drawing.Point(256, 184);
			this.browseButton.Name = "browseButton";
			this.browseButton.Size = new System.Drawing.Size(64, 24);
			this.browseButton.TabIndex = 11;
			this.browseButton.Text = "&Browse...";
			this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
			// 
			// thumbnailPictureBox
			// 
			this.thumbnailPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.thumbnailPictureBox.Location = new System.Drawing.Point(120, 184);
			this.thumbnailPictureBox.Name = "thumbnailPictureBox";
			this.thumbnailPictureBox.Size = new System.Drawing.Size(128, 128);
			this.thumbnailPictureBox.TabIndex = 3;
			this.thumbnailPictureBox.TabStop = false;
			// 
			// authorTextBox
			// 
			this.authorTextBox.Location = new System.Drawing.Point(120, 88);
			this.authorTextBox.Name = "authorTextBox";
			this.authorTextBox.Size = new System.Drawing.Size(240, 20);
			this.authorTextBox.TabIndex = 5;
			this.authorTextBox.Text = "";
			// 
			// authorLabel
			// 
			this.authorLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.authorLabel.Location = new System.Drawing.Point(32, 92);
			this.authorLabel.Name = "authorLabel";
			this.authorLabel.Size = new System.Drawing.Size(84, 16);
			this.authorLabel.TabIndex = 4;
			this.authorLabel.Text = "&Author:";
			this.authorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// companyLabel
			// 
			this.companyLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.companyLabel.Location = new System.Drawing.Point(32, 124);
			this.companyLabel.Name = "companyLabel";
			this.companyLabel.Size = new System.Drawing.Size(84, 16);
			this.companyLabel.TabIndex = 6;
			this.companyLabel.Text = "&Company:";
			this.companyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// companyTextBox
			// 
			this.companyTextBox.Location = new System.Drawing.Point(120, 120);
			this.companyTextBox.Name = "companyTextBox";
			this.companyTextBox.Size = new System.Drawing.Size(240, 20);
			this.companyTextBox.TabIndex = 7;
			this.companyTextBox.Text = "";
			// 
			// keywordsLabel
			// 
			this.keywordsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.keywordsLabel.Location = new System.Drawing.Point(32, 156);
			this.keywordsLabel.Name = "keywordsLabel";
			this.keywordsLabel.Size = new System.Drawing.Size(84, 16);
			this.keywordsLabel.TabIndex = 8;
			this.keywordsLabel.Text = "&Keywords:";
			this.keywordsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// keywordsTextBox
			// 
			this.keywordsTextBox.Location = new System.Drawing.Point(120, 152);
			this.keywordsTextBox.Name = "keywordsTextBox";
			this.keywordsTextBox.ReadOnly = true;
			this.keywordsTextBox.Size = new System.Drawing.Size(320, 20);
			this.keywordsTextBox.TabIndex = 9;
			this.keywordsTextBox.Text = "";
			// 
			// thumbnailLabel
			// 
			this.thumbnailLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.thumbnailLabel.Location = new System.Drawing.Point(32, 184);
			this.thumbnailLabel.Name = "thumbnailLabel";
			this.thumbnailLabel.Size = new System.Drawing.Size(84, 16);
			this.thumbnailLabel.TabIndex = 10;
			this.thumbnailLabel.Text = "&Thumbnail:";
			this.thumbnailLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// DiagramTemplateProperties
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(586, 352);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox,
																		  this.okButton,
																		  this.cancelButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiagramTemplateProperties";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Diagram Template";
			this.groupBox.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Initializes a new instance of the DiagramTemplateProperties
		/// class.
		/// </summary>
		[Description("Constructor.")]
		public DiagramTemplateProperties(Document document)
		{
			// Must come first, because every later line writes to a control that
			// InitializeComponent creates.
			InitializeComponent();

			this.titleTextBox.Text = document.DocumentInfo.Title;

			// An empty title is shown as "untitled", so the Title property returns that text
			// unless the user changes it.
			if (this.titleTextBox.Text.Length == 0)
				this.titleTextBox.Text = "untitled";

			this.descriptionTextBox.Text = document.DocumentInfo.Description;
			this.authorTextBox.Text = document.DocumentInfo.Author;
			this.companyTextBox.Text = document.DocumentInfo.Company;

			// The collection is cloned so that adding or removing keywords in the editor leaves
			// the document's own collection as it was.
			this.keywords = document.DocumentInfo.Keywords.Clone() as KeywordCollection;
			this.keywordsTextBox.Text = this.MakeKeywordsString();

			// If the document has no thumbnail, an image embedded in this assembly under the given
			// resource name is used, so Thumbnail has an image from the start.
			this.thumbnailPictureBox.Image = document.DocumentInfo.ThumbnailImage.Image;
			if (this.thumbnailPictureBox.Image == null)
				this.thumbnailPictureBox.Image = new Bitmap(typeof(DiagramTemplateProperties), "Templates.Images.DiagramTemplate.png");
		}

		/// <summary>
		/// Handles the Click event for the Browse button.
		/// </summary>
		/// <param name="sender">The calling object.</param>
		/// <param name="e">Event parameters.</param>
		[Description("Handles the Click event for the Browse button.")]
		private void browseButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.Filter = "All image files (*.bmp;*.jpg;*.jpeg;*.gif;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.png|Bitmap files (*.bmp)|*.bmp|JPEG files (*.jpg;*.jpeg)|*.jpg;*.jpeg|CompuServe GIF files (*.gif)|*.gif|Portable Network Graphics files (*.png)|*.png|Exchangeable Image files (*.exif)|*.exif|Tag Image File Format files (*.tif;*.tiff)|*.tif;*.tiff|Windows Icon files (*.ico)|*.ico|Windows Metafile files (*.wmf;*.emf)|*.wmf;*.emf|All files (*.*)|*.*";
			openFileDialog.Title = "Choose a image file...";

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					// Any failure while loading or resizing, such as an unreadable or non-image
					// file, is caught below and the previous thumbnail stays in place.
					Image image = Image.FromFile(openFileDialog.FileName);

					// The image is stretched to exactly 128 by 128, the picture box size, without
					// keeping its aspect ratio; for example, a 640 by 480 image becomes 128 by
					// 128.
					this.thumbnailPictureBox.Image = new Bitmap(image, new Size(128, 128));
				} // try
				catch (Exception exception)
				{
					// The error is shown only in an interactive session; otherwise the failure is
					// dropped silently.
					if (System.Environment.UserInteractive == true)
						MessageBox.Show("Unable to use that image file: " + exception.Message);
				}
			} // if (openFileDialog.ShowDialog() == DialogResult.OK)
		}

		/// <summary>
		/// Handles the Click event for the keywords edit button.
		/// </summary>
		/// <param name="sender">The calling object.</param>
		/// <param name="e">Event parameters.</param>
		[Description("Handles the Click event for the keywords edit button.")]
		private void keywordsEditButton_Click(object sender, EventArgs e)
		{
			//We need a type converter context.
			CollectionEditor collectionEditor = new CollectionEditor(typeof(KeywordCollection));
			// The lookup is by the name "Keywords", so it depends on the public Keywords property
			// below keeping that name; GetValue then returns this.keywords.
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(this)["Keywords"];
			// Passing this form as the provider lets the editor ask GetService for
			// IWindowsFormsEditorService and get this form back, which then shows the editor's
			// dialog.
			collectionEditor.EditValue(new DocumentPropertyTypeDescriptorContext(this, propertyDescriptor), this, propertyDescriptor.GetValue(this));

			//Build the keywords string.
			this.keywordsTextBox.Text = this.MakeKeywordsString();
		}

		/// <summary>
		/// Builds a string out of the keywords collection.
		/// </summary>
		/// <returns>A string.</returns>
		[Description("Builds a string out of the keywords collection.")]
		private string MakeKeywordsString()
		{
			StringBuilder keywordsBuilder = new StringBuilder();
			// Joins keyword texts with ", " between items and none at the end; for keywords "flow"
			// and "chart" the result is "flow, chart", and an empty collection gives "".
			foreach(Keyword keyword in this.keywords)
			{
				if (keywordsBuilder.Length > 0)
					keywordsBuilder.Append(", ");

				keywordsBuilder.Append(keyword.Text);
			}
			return keywordsBuilder.ToString();
		}

		#region IServiceProvider

		/// <summary>
		/// Gets the given type of service.
		/// </summary>
		/// <param name="serviceType">The service type to get.</param>
		/// <returns>This instance for the editor service, otherwise null.</returns>
		[Description("Gets the given type of service.")]
		object IServiceProvider.GetService(Type serviceType)
		{
			// This is the only service offered; any other type gets null.
			if (serviceType == typeof(IWindowsFormsEditorService))
				return this;

			return null;
		}

		#endregion

		#region IWindowsFormsEditorService

		/// <summary>
		/// "Closes" the current drop-down control.
		/// </summary>
		[Description("Closes the current drop-down control.")]
		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		/// <summary>
		/// "Drops down" the given control.
		/// </summary>
		/// <param name="control">The control to drop down.</param>
		[Description("Drops down the given control.")]
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		/// <summary>
		/// Shows the given dialog for editing.
		/// </summary>
		/// <param name="dialog">The dialog to show.</param>
		/// <returns>A DialogResult.</returns>
		[Description("The given dialog for editing.")]
		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// CloseDropDown and DropDownControl do nothing, so only editors that work through a
			// modal dialog are usable with this form.
			return dialog.ShowDialog();
		}

		#endregion

		#endregion


		//----------------------------------------------------------------------

		#region Properties

		/// <summary>
		/// Gets the author for the diagram template.
		/// </summary>
		[Description("The author for the diagram template.")]
		public string Author
		{
			// Each of these getters reads the control's current text at call time, so it reflects
			// the user's edits.
			get {return this.authorTextBox.Text;}
		}

		/// <summary>
		/// Gets the company for the diagram template.
		/// </summary>
		[Description("The company for the diagram template.")]
		public string Company
		{
			get {return this.companyTextBox.Text;}
		}

		/// <summary>
		/// Gets the description for the diagram template.
		/// </summary>
		[Description("The description for the diagram template.")]
		public string Description
		{
			get {return this.descriptionTextBox.Text;}
		}

		/// <summary>
		/// Gets the keywords collection for the diagram template.
		/// </summary>
		[Description("The keywords collection for the diagram template.")]
		public KeywordCollection Keywords
		{
			get {return this.keywords;}
			// Setting the collection does not rebuild the keywords text box; that happens only in
			// the constructor and after the edit button is used.
			set {this.keywords = value;}
		}

		/// <summary>
		/// Gets the thumbnail image for the diagram template.
		/// </summary>
		[Description("The thumbnail image for the diagram template.")]		
		public Image Thumbnail
		{
			// Returns either the document's thumbnail, the embedded default image or a 128 by 128
			// bitmap picked by the user.
			get {return this.thumbnailPictureBox.Image;}
		}

		/// <summary>
		/// Gets the title for the diagram template.
		/// </summary>
		[Description("The title for the diagram template.")]		
		public string Title
		{
			get {return this.titleTextBox.Text;}
		}

		#endregion
	}
}
