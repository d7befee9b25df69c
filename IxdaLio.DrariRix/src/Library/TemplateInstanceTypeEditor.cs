using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using IxdaLio.Registrar;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// The TemplateInstanceTypeEditor is used to provide a UI to assign an instance type to a template.
	/// </summary>
	[Description("This class is used to provide a UI to assign an instance type to a template.")]
	public class TemplateInstanceTypeEditor : Form
	{
		[Description("The Cancel button for the dialog.")]
		private Button cancelButton;
		[Description("Required system component.")]
		private IContainer components;
		[Description("The library database for the custom element.")]
		private LibraryDatabase database;
		private bool excludeNoInstanceOption;
		[Description("The image list for the instance type list.")]
		private ImageList imageList;
		[Description("The instance type tree view.")]
		private TreeView instanceTreeView;
		[Description("The instance type label for the dialog.")]
		private Label instanceTypeLabel;
		[Description("The OK button for the dialog.")]
		private Button okButton;
		[Description("The template to have a template instance type assigned to.")]
		private Template template;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="database">The library database for the custom element.</param>
		/// <param name="template">The template to have a template instance type assigned to.</param>
		[Description("Constructor.")]
		public TemplateInstanceTypeEditor(LibraryDatabase database, Template template)
		{
			InitializeComponent();

			this.database	= database;
			this.template	= template;

			// The image list is zero-indexed; the company image comes first.
			imageList.Images.Add(new System.Drawing.Bitmap(typeof(TemplateInstanceTypeEditor), "Images.Company.png"));
			// The order fixes the indexes: the company folder is 0, which is what company root
			// nodes and the tree view default use.
			imageList.Images.Add(new System.Drawing.Bitmap(typeof(TemplateInstanceTypeEditor), "Images.None.png"));
			imageList.Images.Add(new System.Drawing.Bitmap(typeof(TemplateInstanceTypeEditor), "Images.CustomElementType.png"));
			imageList.Images.Add(new System.Drawing.Bitmap(typeof(TemplateInstanceTypeEditor), "Images.TemplateInstanceType.png"));
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="database">The library database for the custom element.</param>
		/// <param name="template">The template to have a template instance type assigned to.</param>
		/// <param name="excludeNoInstanceOption">Do not allow the user to select no instance type.</param>
		[Description("Constructor.")]
		public TemplateInstanceTypeEditor(LibraryDatabase database, Template template, bool excludeNoInstanceOption)
		{
			// This overload adds no images to the image list, so the tree shows no icons when it
			// is used.
			InitializeComponent();

			this.database				= database;
			this.template				= template;
			this.excludeNoInstanceOption= excludeNoInstanceOption;
		}


		/// <summary>
		/// Handles the AfterSelect event for the instance type tree view.
		/// </summary>
		/// <param name="sender">The TreeView control.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handles the AfterSelect event for the instance type tree view.")]
		private void instanceTreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// OK is enabled only on an instance type node; company root nodes leave it disabled.
			okButton.Enabled = (instanceTreeView.SelectedNode is InstanceTypeNode);
		}


		/// <summary>
		/// Handles the Click event for the OK button.
		/// </summary>
		/// <param name="sender">The OK button.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handles the Click event for the OK button.")]
		private void okButton_Click(object sender, EventArgs e)
		{
			// Check we have somthing selected.
			if (SelectedInstanceType != null)
			{
				try
				{
					// The type is built and a parameterless instance created on each OK click, so
					// a type without a public parameterless constructor reaches the catch below.
					Type type = new TemplateInstanceTypeDescriptor(SelectedInstanceType.Owner.AssemblyName, SelectedInstanceType.InstanceType, SelectedInstanceType.TypeName).BuildType();

					// Create the template instance.
					Element element = type.GetConstructor(Type.EmptyTypes).Invoke(new object[0]) as Element;

					// Make sure the type is an element type.
					if (element == null)
					{
						// Message boxes appear only in an interactive session, but the dialog
						// still stays open either way.
						if (Environment.UserInteractive)
						{
							MessageBox.Show("Unable to invoke the constructor to build an element object", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						// DialogResult.None cancels the OK button's preset result and keeps the
						// dialog open.
						DialogResult = DialogResult.None;
					}
					else
					{
						// Check it is allowed on a template.
						string message;
						if (!element.CheckCanAssignToTemplate(template, out message))
						{
							if (Environment.UserInteractive)
							{
								MessageBox.Show("Unable to assign this type to the template:\n\n" + message + ".", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
							DialogResult = DialogResult.None;
						}
						else if (type.IsSubclassOf(typeof(Shape)))
						{
							// Ask the user if they want to continue.
							if (Environment.UserInteractive)
							{
								// Anything but an explicit Yes keeps the dialog open, so the Shape
								// warning has to be confirmed.
								if (MessageBox.Show("This template instance type is derived from Shape.\n\nWhen assigned to a template, any business logic in the templates elements will be lost when the template is created in a document.\n\nAre you sure you wish to use this type with this template?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
								{
									DialogResult = DialogResult.None;
								}
							}
							else
							{
								// With no user to confirm the Shape warning, the assignment is
								// refused.
								DialogResult = DialogResult.None;
							}
						}
					}
				}
				catch (Exception exception)
				{
					if (Environment.UserInteractive)
					{
						MessageBox.Show("Failed to load the template instance type:\n\n" + exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					DialogResult = DialogResult.None;
				}
			}
		}


		/// <summary>
		/// Handle the Form's Load event to initialize the dialog.
		/// </summary>
		/// <param name="sender">The Form.</param>
		/// <param name="e">The event arguments.</param>
		[Description("Handle the Form's Load event to initialize the dialog.")]
		private void TemplateInstanceTypeEditor_Load(object sender, EventArgs e)
		{
			InstanceTypeNode node = null;

			// Add a node to denote that no instance type is selected.
			if (!excludeNoInstanceOption)
			{
				// A node with a null instance type stands for "no instance type";
				// SelectedInstanceType returns null for it, so OK closes without running the
				// checks.
				node = new InstanceTypeNode(null);
				instanceTreeView.Nodes.Add(node);

				// Check there is one currently assigned bo the template.
				if (template.InstanceType == null)
				{
					instanceTreeView.SelectedNode = node;
				}
			}
			// The type assembly manager is looked up by the library file's folder, and one is
			// created and registered there when none exists yet.
			TypeAssemblyManager typeAxManager = RegistrationManager.GetRegistryComponents(Path.GetDirectoryName(this.database.LibraryFilename))["TypeAssemblyManager"] as TypeAssemblyManager;

			if (typeAxManager == null)
			{
				typeAxManager = new TypeAssemblyManager();

				RegistrationManager.AddRegistryComponent(Path.GetDirectoryName(this.database.LibraryFilename), typeAxManager);
			}
			TemplateInstanceTypeCollection tits = typeAxManager.GetTemplateInstanceTypes();
			Hashtable companies = new Hashtable();

			// Add all the template instance types to the tree view.
			foreach (TemplateInstanceType tit in tits)
			{
				TemplateInstanceTypeDescriptor tid = new TemplateInstanceTypeDescriptor(tit.Owner.AssemblyName, tit.InstanceType, tit.TypeName);
				try
				{
					// Retrieve the template instance type attribute.
					object[] attbs = tid.BuildType().GetCustomAttributes(typeof(TemplateInstanceTypeAttribute), true);

					// Exactly one TemplateInstanceTypeAttribute is required; none or several go to
					// the error message, and that type is left out of the tree.
					if (attbs == null || attbs.Length != 1)
					{
						throw new Exception("Missing template instance type attribute");
					}
					string company = (attbs[0] as TemplateInstanceTypeAttribute).Company;
					TreeNode rootNode = null;

					// Types are grouped under one root node per company name, so two types from
					// the same company share a node.
					if (companies.ContainsKey(company))
					{
						rootNode = companies[company] as TreeNode;
					}
					else
					{
						rootNode = new TreeNode(company);
						rootNode.ImageIndex = 0;
						rootNode.SelectedImageIndex = 0;
						instanceTreeView.Nodes.Add(rootNode);
						companies.Add(company, rootNode);
					}
					node = new InstanceTypeNode(tit);
					rootNode.Nodes.Add(node);

					if (template.InstanceType != null)
					{
						// The current type is matched by assembly name and type name; on a match
						// that node is selected and its company expanded.
						if ((template.InstanceType.AssemblyName == tit.Owner.AssemblyName) && (template.InstanceType.TypeName == tit.InstanceType))
						{
							instanceTreeView.SelectedNode = node;
							rootNode.Expand();
						}
					}
				}
				catch (FileNotFoundException fnfExption)
				{
					// Load failures are shown for each type, and the loop goes on with the rest.
					MessageBox.Show("Could not build the template instance type " + tit.FriendlyName + "\n\n" + fnfExption.Message + "\n\nThe " + fnfExption.FileName + " assembly must be in the application's folder", "Error loading template instance type", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch (Exception exception)
				{
					MessageBox.Show("Could not build the template instance type " + tit.FriendlyName + "\n\n" + exception.Message, "Error loading template instance type", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			// Check that one is selected.
			if ((instanceTreeView.Nodes.Count > 0) && (instanceTreeView.SelectedNode == null))
			{
				// With no current match, the first node is selected, which is the "no instance
				// type" node unless it is excluded, in which case it is a company node and OK
				// stays disabled.
				instanceTreeView.SelectedNode = instanceTreeView.Nodes[0];
			}
			okButton.Enabled = (instanceTreeView.SelectedNode is InstanceTypeNode);
		}


		/// <summary>
		/// The TemplateInstanceType for the selected instance type item.
		/// </summary>
		[Description("The TemplateInstanceType for the selected instance type item.")]
		public TemplateInstanceType SelectedInstanceType
		{
			get
			{
				// Company root nodes are plain TreeNodes, so selecting one yields null here.
				if (!(instanceTreeView.SelectedNode is InstanceTypeNode))
				{
					return null;
				}
				InstanceTypeNode typeNode = instanceTreeView.SelectedNode as InstanceTypeNode;

				return typeNode.InstanceType;
			}
		}


		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">A value indicating whether the resources should be disposed.</param>
		[Description("Cleans up any resources being used.")]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// The components container owns the image list, so disposing it releases the
					// image list as well.
					if (components != null)
					{
						components.Dispose();
						components = null;
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}


		/// <summary>
		/// Required method for Designer support - initializes the control contents.
		/// </summary>
		private void InitializeComponent()
		{
			this.components			= new System.ComponentModel.Container();
			this.okButton			= new System.Windows.Forms.Button();
			this.cancelButton		= new System.Windows.Forms.Button();
			this.instanceTypeLabel	= new System.Windows.Forms.Label();
			this.imageList			= new System.Windows.Forms.ImageList(this.components);
			this.instanceTreeView	= new System.Windows.Forms.TreeView();

			SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor		= (AnchorStyles.Top | AnchorStyles.Right);
			this.okButton.DialogResult	= DialogResult.OK;
			this.okButton.FlatStyle		= (FlatStyle.System);
			this.okButton.Location		= (new Point(290, 8));
			this.okButton.Name			= ("okButton");
			this.okButton.Size			= (new Size(80, 26));
			this.okButton.TabIndex		= (2);
			this.okButton.Text			= ("&OK");
			this.okButton.Click			+= new EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor		= (AnchorStyles.Top | AnchorStyles.Right);
			this.cancelButton.DialogResult	= DialogResult.Cancel;
			this.cancelButton.FlatStyle		= (FlatStyle.System);
			this.cancelButton.Location		= (new Point(290, 40));
			this.cancelButton.Name			= ("cancelButton");
			this.cancelButton.Size			= (new Size(80, 26));
			this.cancelButton.TabIndex		= (3);
			this.cancelButton.Text			= ("&Cancel");
			// 
			// instanceTypeLabel
			// 
			this.instanceTypeLabel.Anchor	= (((AnchorStyles.Top | AnchorStyles.Left) 
				| AnchorStyles.Right));
			this.instanceTypeLabel.Location	= (new Point(8, 8));
			this.instanceTypeLabel.Name		= ("instanceTypeLabel");
			this.instanceTypeLabel.Size		= (new Size(272, 16));
			this.instanceTypeLabel.TabIndex	= (0);
			this.instanceTypeLabel.Text		= ("&Select an instance type for this template:");
			// 
			// imageList
			// 
			this.imageList.ColorDepth		= (ColorDepth.Depth32Bit);
			this.imageList.ImageSize		= (new Size(16, 16));
			this.imageList.TransparentColor	= (Color.Transparent);
			// 
			// instanceTreeView
			// 
			this.instanceTreeView.ImageIndex		= (0);
			this.instanceTreeView.ImageList			= (this.imageList);
			this.instanceTreeView.Location			= (new Point(12, 27));
			this.instanceTreeView.Name				= ("instanceTreeView");
			this.instanceTreeView.SelectedImageIndex= (0);
			this.instanceTreeView.Size				= (new Size(272, 217));
			this.instanceTreeView.TabIndex			= (4);
			this.instanceTreeView.AfterSelect		+= new TreeViewEventHandler(this.instanceTreeView_AfterSelect);
			// 
			// TemplateInstanceTypeEditor
			// 
			this.AcceptButton			= (this.okButton);
			this.AutoScaleBaseSize		= (new Size(5, 13));
			this.CancelButton			= (this.cancelButton);
			this.ClientSize				= (new Size(378, 256));
			this.ControlBox				= (false);
			this.Controls.Add((Control)(this.instanceTreeView));
			this.Controls.Add((Control)(this.instanceTypeLabel));
			this.Controls.Add((Control)(this.okButton));
			this.Controls.Add((Control)(this.cancelButton));
			this.FormBorderStyle		= (FormBorderStyle.FixedDialog);
			this.MaximizeBox			= (false);
			this.MinimizeBox			= (false);
			this.Name					= ("TemplateInstanceTypeEditor");
			this.StartPosition			= (FormStartPosition.CenterParent);
			this.Text					= ("Template Instance Type");
			this.Load					+= new EventHandler(this.TemplateInstanceTypeEditor_Load);
			ResumeLayout(false);

		}
	}
}
