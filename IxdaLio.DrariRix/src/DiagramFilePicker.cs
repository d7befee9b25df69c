namespace IxdaLio.DrariRix
{
	using System;
	using System.IO;
	using IxdaLio.ToolboxCore;
	using IxdaLio.Utility;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	///<summary>
	///Summary description for DiagramFilePicker.
	///</summary>
	public class DiagramFilePicker : System.Windows.Forms.Form
	{

		[Description("Constructor.")]
		public DiagramFilePicker(DiagramFilePickerMode mode, string folder)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Create and initialize the controls that are hard to create using the Windows Form Designer
			//

			// Initialize the file list view
			fileListView = new ThumbnailListView();
			fileListView.Dock = DockStyle.Fill;
			fileListView.BorderStyle = BorderStyle.None;
			fileListView.TabIndex = 0;
			fileListView.ViewType = ThumbnailViewType.Thumbnail;
			filePanel.Controls.Add(fileListView);

			// Hook the item selection changing for the file list
			fileListView.ItemSelected += new EventHandler(fileListView_ItemSelected);
			// A double click goes through the OK button, so it gets the same checks as clicking
			// OK.
			fileListView.ItemDoubleClick += new EventHandler(fileListView_ItemDoubleClick);

			// Set up the favorites list
			favoritesPanel.AutoScroll = true;
			favoritesListView = new FavoritesListView();
			favoritesListView.Location = new Point(13, 4);
			favoritesListView.Size = new Size(76, 40);
			favoritesListView.BorderStyle = BorderStyle.None;
			favoritesListView.TabIndex = 0;
			favoritesListView.ViewType = ThumbnailViewType.Icon;
			favoritesListView.TabStop = false;
			// Favorites cannot be selected or tabbed to. They are used only through ItemSelected.
			favoritesListView.Selectable = false;
			favoritesPanel.Controls.Add(favoritesListView);

			//Hook the item selection changing for the favorites list view
			favoritesListView.ItemSelected += new EventHandler(favoritesListView_ItemSelected);

			//
			// Load up the view type images
			//
			viewImages[0] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.ViewList.png");
			(viewImages[0] as Bitmap).MakeTransparent(Color.Magenta);
			viewImages[1] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.ViewIcon.png");
			(viewImages[1] as Bitmap).MakeTransparent(Color.Magenta);
			viewImages[2] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.ViewTile.png");
			(viewImages[2] as Bitmap).MakeTransparent(Color.Magenta);
			viewImages[3] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.ViewThumbnail.png");
			(viewImages[3] as Bitmap).MakeTransparent(Color.Magenta);
			// Thumbnail matches the initial ViewType set above. The button image and the view must
			// stay in step, because the ViewType setter only updates both when the value changes.
			viewButton.Image = viewImages[3];

			//
			// Load up the sort images
			//
			sortImages[0] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.SortNameAscending.png");
			(sortImages[0] as Bitmap).MakeTransparent(Color.Magenta);
			sortImages[1] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.SortDateAscending.png");
			(sortImages[1] as Bitmap).MakeTransparent(Color.Magenta);
			sortImages[2] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.SortSizeAscending.png");
			(sortImages[2] as Bitmap).MakeTransparent(Color.Magenta);
			sortImages[3] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.SortNameDescending.png");
			(sortImages[3] as Bitmap).MakeTransparent(Color.Magenta);
			sortImages[4] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.SortDateDescending.png");
			(sortImages[4] as Bitmap).MakeTransparent(Color.Magenta);
			sortImages[5] = new Bitmap(typeof(DiagramFilePicker), "Templates.Images.SortSizeDescending.png");
			(sortImages[5] as Bitmap).MakeTransparent(Color.Magenta);
			// The sort button starts with the name ascending image.
			sortButton.Image = sortImages[0];

			//
			// Set up the ok button state
			//
			UpdateOkButton();

			// Setup the initial values
			folderTextBox.Text = folder;
			fileNameTextBox.AutoCompleteSource = AutoCompleteSource.FileSystem;
			fileNameTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			this.mode = mode;
			// The mode field is set directly instead of through Mode. The setter would reload the
			// favorites and folder list before the form has loaded; OnLoad does that once instead.
			switch(Mode)
			{
				case DiagramFilePickerMode.Diagram:
					Text = "Choose Diagram...";
					break;
				case DiagramFilePickerMode.DiagramTemplate:
					Text = "Choose Diagram Template...";
					break;
			}
		}

		///<summary>
		///Clean up any resources being used.
		///</summary>
		[Description("Cleans up any resources being used.")]
		protected override void Dispose( bool disposing )
		{
			try 
			{
				if (disposing)
				{
					// Clean up the view type images
					if (viewImages != null)
					{
						foreach (Image image in viewImages)
						{
							image.Dispose();
						}
						// The arrays are set to null after their images are disposed, so a second
						// Dispose skips them.
						viewImages = null;
					}

					// Clean up the sort images
					if (sortImages != null)
					{
						foreach (Image image in sortImages)
						{
							image.Dispose();
						}
						sortImages = null;
					}

					if(components != null)
					{
						components.Dispose();
						components = null;
					}
				}
			}
			finally
			{
				// The base class is disposed in the finally block, so the form is disposed even if
				// disposing an image throws.
				base.Dispose( disposing );	// PC[3773]  Call to base dispose needs to be here to actually dispose the form
			}
		}
		#region Windows Form Designer generated code

		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		[Description("Required method for Designer support.")]
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager (typeof(DiagramFilePicker));
			this.folderLabel = new System.Windows.Forms.Label();
			this.folderTextBox = new System.Windows.Forms.TextBox();
			this.folderBrowseButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.filePanel = new System.Windows.Forms.Panel();
			this.sortButton = new SimpleImageButton();
			this.favoritesPanel = new System.Windows.Forms.Panel();
			this.viewButton = new SimpleImageButton();
			this.fileNameLabel = new System.Windows.Forms.Label();
			this.fileNameTextBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// folderLabel
			// 
			this.folderLabel.Location = new System.Drawing.Point(56, 14);
			this.folderLabel.Name = "folderLabel";
			this.folderLabel.Size = new System.Drawing.Size(56, 16);
			this.folderLabel.TabIndex = 0;
			this.folderLabel.Text = "&Look In:";
			this.folderLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// folderTextBox
			// 
			this.folderTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.folderTextBox.Location = new System.Drawing.Point(122, 13);
			this.folderTextBox.Name = "folderTextBox";
			this.folderTextBox.ReadOnly = true;
			this.folderTextBox.Size = new System.Drawing.Size(450, 20);
			this.folderTextBox.TabIndex = 1;
			this.folderTextBox.Text = "";
			// 
			// folderBrowseButton
			// 
			this.folderBrowseButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.folderBrowseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.folderBrowseButton.Location = new System.Drawing.Point(574, 12);
			this.folderBrowseButton.Name = "folderBrowseButton";
			this.folderBrowseButton.Size = new System.Drawing.Size(24, 23);
			this.folderBrowseButton.TabIndex = 2;
			this.folderBrowseButton.Text = "&...";
			this.folderBrowseButton.Click += new System.EventHandler(this.folderBrowseButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(684, 12);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 25);
			this.okButton.TabIndex = 9;
			this.okButton.Text = "&OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(684, 43);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 25);
			this.cancelButton.TabIndex = 10;
			this.cancelButton.Text = "&Cancel";
			// 
			// filePanel
			// 
			this.filePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.filePanel.BackColor = System.Drawing.SystemColors.Window;
			this.filePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.filePanel.Location = new System.Drawing.Point(122, 40);
			this.filePanel.Name = "filePanel";
			this.filePanel.Size = new System.Drawing.Size(555, 360);
			this.filePanel.TabIndex = 6;
			// 
			// sortButton
			// 
			this.sortButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.sortButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.sortButton.Location = new System.Drawing.Point(642, 12);
			this.sortButton.Name = "sortButton";
			this.sortButton.Size = new System.Drawing.Size(34, 24);
			this.sortButton.TabIndex = 4;
			this.sortButton.Click += new System.EventHandler(this.sortButton_Click);
			// 
			// favoritesPanel
			// 
			this.favoritesPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.favoritesPanel.BackColor = System.Drawing.SystemColors.Window;
			this.favoritesPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.favoritesPanel.Location = new System.Drawing.Point(12, 40);
			this.favoritesPanel.Name = "favoritesPanel";
			this.favoritesPanel.Size = new System.Drawing.Size(104, 392);
			this.favoritesPanel.TabIndex = 5;
			// 
			// viewButton
			// 
			this.viewButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.viewButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.viewButton.Location = new System.Drawing.Point(604, 12);
			this.viewButton.Name = "viewButton";
			this.viewButton.Size = new System.Drawing.Size(34, 24);
			this.viewButton.TabIndex = 3;
			this.viewButton.Click += new System.EventHandler(this.viewButton_Click);
			// 
			// fileNameLabel
			// 
			this.fileNameLabel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.fileNameLabel.Location = new System.Drawing.Point(122, 409);
			this.fileNameLabel.Name = "fileNameLabel";
			this.fileNameLabel.Size = new System.Drawing.Size(60, 16);
			this.fileNameLabel.TabIndex = 7;
			this.fileNameLabel.Text = "File &name:";
			this.fileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// fileNameTextBox
			// 
			this.fileNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.fileNameTextBox.Location = new System.Drawing.Point(184, 408);
			this.fileNameTextBox.Name = "fileNameTextBox";
			this.fileNameTextBox.Size = new System.Drawing.Size(492, 20);
			this.fileNameTextBox.TabIndex = 8;
			this.fileNameTextBox.Text = "";
			this.fileNameTextBox.TextChanged += new System.EventHandler(this.fileNameTextBox_TextChanged);
			// 
			// DiagramFilePicker
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(776, 444);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.fileNameTextBox,
																		  this.folderTextBox,
																		  this.fileNameLabel,
																		  this.favoritesPanel,
																		  this.sortButton,
																		  this.filePanel,
																		  this.okButton,
																		  this.folderBrowseButton,
																		  this.folderLabel,
																		  this.cancelButton,
																		  this.viewButton});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(580, 420);
			this.Name = "DiagramFilePicker";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Choose Diagram...";
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		[Description("Required designer variable.")]
		private System.ComponentModel.Container components;

		private Button cancelButton;
		private Label fileNameLabel;
		private TextBox fileNameTextBox;
		private Panel filePanel;
		private Label folderLabel;
		private TextBox folderTextBox;

		[Description("The images for the view button.")]
		private Image[] viewImages = new Image[4];

		[Description("The images for the sort button.")]
		private Image[] sortImages = new Image[6];

		[Description("Handle the Load event for this form.")]
		protected override void OnLoad(EventArgs e)
		{
			// Call the base first
			base.OnLoad (e);

			// Initialize the favorites list
			InitializeFavoritesList ();

			// Initialize the explorer
			PopulateExplorer ();

			// Set the focus to the file name text box
			fileNameTextBox.Focus();
		}

		[Description("Handles the Resize event for this form.")]
		protected override void OnResize(EventArgs e)
		{
			// Call the base first
			base.OnResize (e);

			// Shift the favorites list depending on whether it fits in its panel
			if (favoritesListView != null)
			{
				// The doubled 3D border size covers the top and bottom edges of the favorites
				// panel. For example, with a 2 pixel border, a 392 pixel panel leaves 388 pixels
				// for the list.
				int borderSize = SystemInformation.Border3DSize.Height * 2;
				if (favoritesPanel.Height - borderSize < favoritesListView.Bottom)
				{
					// When the list is taller than the panel, it moves left from 13 to 5. The
					// panel's AutoScroll then shows a scrollbar beside it. The Left checks avoid
					// setting Location again when it is already right.
					if (favoritesListView.Left != 5)
					{
						favoritesListView.Location = new Point (5, 4);
					}
				}
				else
				{
					if (favoritesListView.Left != 13)
					{
						favoritesListView.Location = new Point (13, 4);
					}
				}
			}
		}

		private SimpleImageButton viewButton;
		[Description("Handles the Click event for the view mode button.")]
		private void viewButton_Click(object sender, System.EventArgs e)
		{
			// Create the menu
			CoolMenuOrganizer organizer = new CoolMenuOrganizer();
			ContextMenu menu = new ContextMenu();

			// Create the list
			MenuItem item = menu.MenuItems.Add("List");
			item.Click += new System.EventHandler(viewContextMenu_Click);
			item.RadioCheck = true;
			if (fileListView.ViewType == ThumbnailViewType.List)
			{
				item.Checked = true;
			}

			// Create the icon
			item = menu.MenuItems.Add("Icons");
			item.Click += new System.EventHandler(viewContextMenu_Click);
			item.RadioCheck = true;
			if (fileListView.ViewType == ThumbnailViewType.Icon)
			{
				item.Checked = true;
			}

			// Create the tile
			item = menu.MenuItems.Add("Tiles");
			item.Click += new System.EventHandler(viewContextMenu_Click);
			item.RadioCheck = true;
			if (fileListView.ViewType == ThumbnailViewType.Tile)
			{
				item.Checked = true;
			}

			// Create the thumbnail
			item = menu.MenuItems.Add("Thumbnails");
			item.Click += new System.EventHandler(viewContextMenu_Click);
			item.RadioCheck = true;
			if (fileListView.ViewType == ThumbnailViewType.Thumbnail)
			{
				item.Checked = true;
			}

			// Display the menu
			MenuHelper.CleanMenu(menu);
			organizer.AttachMenu(menu);
			ContextMenuHandler.ShowMenu(this, menu, new Point(viewButton.Left, viewButton.Bottom), true);

			// Indicate the menu is no longer being used
			organizer.Dispose();
		}

		[Description("Handles the Click event for the view context menu items.")]
		private void viewContextMenu_Click(object sender, EventArgs e)
		{
			// This index must match the order the items are added in viewButton_Click: 0 List, 1
			// Icons, 2 Tiles, 3 Thumbnails. Reordering or inserting items there without updating
			// this switch selects the wrong view.
			switch((sender as MenuItem).Parent.MenuItems.IndexOf(sender as MenuItem))
			{
				case 0:
					ViewType = ThumbnailViewType.List;
					break;
				case 1:
					ViewType = ThumbnailViewType.Icon;
					break;
				case 2:
					ViewType = ThumbnailViewType.Tile;
					break;
				case 3:
					ViewType = ThumbnailViewType.Thumbnail;
					break;
			}
		}

		private SimpleImageButton sortButton;
		[Description("Handles the Click event for the sort button.")]
		private void sortButton_Click(object sender, System.EventArgs e)
		{
			// Create the menu
			CoolMenuOrganizer organizer = new CoolMenuOrganizer();
			ContextMenu menu = new ContextMenu();

			// Create the name
			MenuItem item = menu.MenuItems.Add("Name");
			item.Click += new System.EventHandler(sortContextMenu_Click);
			item.RadioCheck = true;
			if (fileComparer.SortType == FileSortType.Name)
			{
				item.Checked = true;
			}

			// Create the date
			item = menu.MenuItems.Add("Date");
			item.Click += new System.EventHandler(sortContextMenu_Click);
			item.RadioCheck = true;
			if (fileComparer.SortType == FileSortType.Date)
			{
				item.Checked = true;
			}

			// Create the size
			item = menu.MenuItems.Add("Size");
			item.Click += new System.EventHandler(sortContextMenu_Click);
			item.RadioCheck = true;
			if (fileComparer.SortType == FileSortType.Size)
			{
				item.Checked = true;
			}

			// Display the menu
			MenuHelper.CleanMenu(menu);
			organizer.AttachMenu(menu);
			ContextMenuHandler.ShowMenu(this, menu, new Point(sortButton.Left, sortButton.Bottom), true);

			// Indicate the menu is no longer being used
			organizer.Dispose();
		}

		[Description("Handles the Click event for the sort context menu items.")]
		private void sortContextMenu_Click(object sender, EventArgs e)
		{
			// This index must match the order in sortButton_Click: 0 Name, 1 Date, 2 Size. The
			// sortImages indexes follow the same order, with the descending image at the ascending
			// index plus 3.
			switch((sender as MenuItem).Parent.MenuItems.IndexOf(sender as MenuItem))
			{
				case 0:
					// Picking the sort type already in use flips its order. Picking a different
					// type always starts ascending, so a new column never opens descending.
					if (fileComparer.SortType == FileSortType.Name)
					{
						if (fileComparer.SortOrder == SortOrder.Ascending)
						{
							sortButton.Image = sortImages[3];
							fileComparer.SortOrder = SortOrder.Descending;
						}
						else
						{
							sortButton.Image = sortImages[0];
							fileComparer.SortOrder = SortOrder.Ascending;
						}
					}
					else
					{
						sortButton.Image = sortImages[0];
						fileComparer.SortType = FileSortType.Name;
						fileComparer.SortOrder = SortOrder.Ascending;
					}
					// The list is re-sorted after the comparer changes because the comparer is
					// only read during SortItems.
					fileListView.SortItems(fileComparer);
					break;
				case 1:
					if (fileComparer.SortType == FileSortType.Date)
					{
						if (fileComparer.SortOrder == SortOrder.Ascending)
						{
							sortButton.Image = sortImages[4];
							fileComparer.SortOrder = SortOrder.Descending;
						}
						else
						{
							sortButton.Image = sortImages[1];
							fileComparer.SortOrder = SortOrder.Ascending;
						}
					}
					else
					{
						sortButton.Image = sortImages[1];
						fileComparer.SortType = FileSortType.Date;
						fileComparer.SortOrder = SortOrder.Ascending;
					}
					fileListView.SortItems(fileComparer);
					break;
				case 2:
					if (fileComparer.SortType == FileSortType.Size)
					{
						if (fileComparer.SortOrder == SortOrder.Ascending)
						{
							sortButton.Image = sortImages[5];
							fileComparer.SortOrder = SortOrder.Descending;
						}
						else
						{
							sortButton.Image = sortImages[2];
							fileComparer.SortOrder = SortOrder.Ascending;
						}
					}
					else
					{
						sortButton.Image = sortImages[2];
						fileComparer.SortType = FileSortType.Size;
						fileComparer.SortOrder = SortOrder.Ascending;
					}
					fileListView.SortItems(fileComparer);
					break;
			}
		}

		private ThumbnailListView favoritesListView;
		private Panel favoritesPanel;
		private Button folderBrowseButton;
		[Description("Handles the ItemSelected event for the favorites list view.")]
		private void favoritesListView_ItemSelected(object sender, EventArgs e)
		{
			if (favoritesListView.SelectedItem != null)
			{
				// Push the selected item value down to the folder text box, but get the item out
				// of the currently selected state so that it doesn't look selected - Also set the
				// focus to the file list view
				FavoritesFolderItem selected = favoritesListView.SelectedItem as FavoritesFolderItem;
				// The selection is cleared right away, so favorites act as buttons rather than
				// staying highlighted. The null check above makes a call with no selection do
				// nothing.
				favoritesListView.SelectedItem = null;
				fileListView.Focus ();

				// Push the path down to the folder text box if a valid path is here
				string location = FavoritesLocationUsageAttribute.GetAttribute (selected.Folder).GetLocation (this);
				// A favorite whose location resolves to null or to a missing folder changes
				// nothing. The cleared selection and moved focus still apply.
				if (location != null && Directory.Exists (location))
				{
					folderTextBox.Text = location;

					// Re-populate the file explorer
					PopulateExplorer();
				}
			}
		}

		[Description("Updates the OK button based on the UI.")]
		private void UpdateOkButton()
		{
			// Set the state of the ok button
			if ((fileListView.SelectedItem == null) && (fileNameTextBox.Text.Length == 0))
			{
				okButton.Enabled = false;
			}
			else
			{
				// A selection or a typed file name enables the button
				okButton.Enabled = true;
			}
		}

		[Description("The last folder location for the file picker.")]
		private static string lastFolderLocation;

		[Description("Handles the ItemSelected event for the file list view.")]
		private void fileListView_ItemSelected(object sender, EventArgs e)
		{
			// Pull down the filename if a valid selection is present
			if (fileListView.SelectedItem != null)
			{
				// Only the name part is shown. The OK handler adds the Look In folder back.
				fileNameTextBox.Text = Path.GetFileName((fileListView.SelectedItem as DiagramFileItemBase).Filename);
			}

			// Update the ok button
			UpdateOkButton();
		}
		
		[Description("Handles the ItemDoubleClick event for the file list view.")]
		private void fileListView_ItemDoubleClick(object sender, EventArgs e)
		{
			// Ok, perform the ok click
			okButton.PerformClick ();
		}

		[Description("The file comparer for sorting the file list view.")]
		private DiagramFileItemComparer fileComparer = new DiagramFileItemComparer();
		private Button okButton;

		[Description("Handles the Click event for the OK button.")]
		private void okButton_Click(object sender, System.EventArgs e)
		{
			// Start out in the folder edit box
			string file = fileNameTextBox.Text;

			// Resolve to a rooted path if necessary
			if (!Path.IsPathRooted (file))
			{
				// A relative or bare name is taken relative to the folder shown in the Look In
				// box. For example, "a.cycad" in "C:\D" becomes "C:\D\a.cycad".
				file = Path.Combine (folderTextBox.Text, file);
			}

			// First check if this is a directory (special UI behavior)
			if (Directory.Exists(file))
			{
				// Push the folder down into the folder text box
				folderTextBox.Text = file;

				// Re-populate the file explorer
				PopulateExplorer ();

				// Clear the file name text
				fileNameTextBox.Text = "";

				// The form isn't finished
				DialogResult = DialogResult.None;

				// Set the text focus back
				fileNameTextBox.Focus();
			}
			else
			{
				// Check if the directory portion is a directory and exists
				string directory = Path.GetDirectoryName(file);
				// GetDirectoryName is the part before the last separator. A typed name with a bad
				// folder path fails here and shows a message, not an exception.
				if (!Directory.Exists(directory))
				{
					// Just show a message box if we're interactive
					if (Environment.UserInteractive)
					{
						// The message box appears only when the process runs interactively.
						// Otherwise the dialog just stays open.
						MessageBox.Show("The folder " + directory + " isn't accessible, please check your entry", TitleStripper.GetStrippedTitle(TopLevelControl), MessageBoxButtons.OK, MessageBoxIcon.Error);
					}

					// The form isn't finished
					DialogResult = DialogResult.None;

					// Set the text focus back
					fileNameTextBox.Focus();
				}
				else
				{
					// Update the folder edit box if necessary
					if (folderTextBox.Text != directory)
					{
						// The folder is switched and the list refreshed so the list matches the
						// folder of the file being returned.
						folderTextBox.Text = directory;
						PopulateExplorer();
					}

					// Update the file name text box to match what we're going to return (since we may have added the directory portion)
					fileNameTextBox.Text = Path.GetFileName(file);

					// Check the existence of the file
					if (!File.Exists(file))
					{
						// The form isn't finished
						DialogResult = DialogResult.None;

						// Set the text focus back
						fileNameTextBox.Focus();
					}
					else
					{
						// Indicate the selected file
						selectedFile = file;

						// Record the last location we picked from
						lastFolderLocation = Path.GetDirectoryName (file);
					}
				}
			}

			// Update the ok button
			UpdateOkButton();
		}

		[Description("Handles the TextChanged event for the file name text box.")]
		void fileNameTextBox_TextChanged(object sender, EventArgs e)
		{
			// Update all related UI elements based on the current state of the file list view
			UpdateOkButton ();
		}

		private ThumbnailListView fileListView;

		[Description("Handles the Click event for the folder browse button.")]
		private void folderBrowseButton_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog picker = new FolderBrowserDialog();
			picker.SelectedPath = folderTextBox.Text;
			if (picker.ShowDialog() == DialogResult.OK)
			{
				folderTextBox.Text = picker.SelectedPath;
			}
			// The list is refreshed even when the browse dialog is cancelled, in which case the
			// folder is unchanged.
			PopulateExplorer();
		}

		#region Utility Methods

		/// <summary>
		///  Method : InitializeFavoritesList()
		/// 
		///  Description : This method initializes the favorites in the favorites list based on the
		///						current mode and conditions
		/// </summary>
		[Description("Initializes the favorites list for the current file mode.")]
		private void InitializeFavoritesList()
		{
			// Clear out all of the items
			favoritesListView.Items.Clear();

			// Walk the list of file types determining which items should be added into the list
			foreach (FavoritesLocation location in Enum.GetValues(typeof(FavoritesLocation)))
			{
				FavoritesLocationUsageAttribute attribute = FavoritesLocationUsageAttribute.GetAttribute (location);
				if (attribute.ValidForMode (Mode) && attribute.MeetsConditions (this))
				{
					favoritesListView.Items.Add (new FavoritesFolderItem (location));
				}
			}

			// Size the list height exactly to the number of items - For better drawing we'll be a little larger
			favoritesListView.Size = new Size(76, favoritesListView.Items.Count * 75);

			// If the control isn't bigger then the panel we'll need to shift the control a bit, otherwise put it on the default left spot (set for design time)
			int borderSize = SystemInformation.Border3DSize.Height * 2;
			// This repeats the fit test in OnResize so the position is right as soon as the item
			// count changes, not only after a resize.
			if (favoritesPanel.Height - borderSize < favoritesListView.Bottom)
			{
				if (favoritesListView.Left != 5)
				{
					favoritesListView.Location = new Point (5, 4);
				}
			}
			else
			{
				if (favoritesListView.Left != 13)
				{
					favoritesListView.Location = new Point (13, 4);
				}
			}
		}

		/// <summary>
		///  Method : PopulateExplorer()
		/// 
		///  Description : This method populates the file explorer with all of the appropraite files out of the
		///					folder path based on the file mode
		///		
		///  Algorithm Description:
		///	 1.	Clean out the current items
		///	 2.	Repaint the list since we have a potentially large list
		///	 3.	Load up all of the files out of the folder, examine the extension, create the appropriate
		///		 file system files out of the thing, and add them all into the list
		///	 4.	Put everything in a sorted order
		/// </summary>
		[Description("Populates the explorer given the folder location and the file picker mode.")]
		private void PopulateExplorer()
		{
			// Clear out the file list
			fileListView.Items.Clear();

			// Repaint the list since we can have a lot of items in it potentially
			fileListView.Update();

			// Get the wait cursor up
			Cursor cursor = Cursor;
			// The previous cursor is saved and restored in the finally block, so an exception
			// while listing files cannot leave the wait cursor showing.
			Cursor = Cursors.WaitCursor;

			// Ensure the cursor is cleanly put back
			try
			{
				// Ensure the folder is a valid folder
				if (Directory.Exists(folderTextBox.Text))
				{
					// Load up all of the files in this folder as file mode files
					switch (Mode)
					{
						case DiagramFilePickerMode.Diagram:
							// Each diagram is loaded in its own try block, so a file that cannot
							// be read is left out instead of stopping the whole listing.
							foreach(string file in Directory.GetFiles (folderTextBox.Text, "*.cycad"))
							{
								// Catch for bad formats
								try
								{
									DiagramFileItem item = new DiagramFileItem(file);
									fileListView.Items.Add(item);
								}
								catch (Exception)
								{
								}
							}
							break;
						case DiagramFilePickerMode.DiagramTemplate:
							foreach(string file in Directory.GetFiles (folderTextBox.Text, "*.diagramtemplate"))
							{
								// Template items are loaded in their own try block too, so a file
								// that cannot be read is left out of the listing.
								try
								{
									fileListView.Items.Add(new DiagramTemplateFileItem(file));
								}
								catch (Exception)
								{
								}
							}
							break;
					}
				}

				// Sort the items
				fileListView.SortItems(fileComparer);

				// Update the ok button
				UpdateOkButton();
			}
			finally
			{
				// Restore the standard cursor
				Cursor = cursor;
			}
		}

		#endregion

		#region Properties

		[Description("The view type for the file list view.")]
		public ThumbnailViewType ViewType
		{
			get
			{
				return fileListView.ViewType;
			}
			set
			{
				// Setting the current value does nothing. A value outside the four known views
				// throws even though the view is unchanged.
				if (value != ViewType)
				{
					switch (value)
					{
						case ThumbnailViewType.List:
							viewButton.Image = viewImages[0];
							fileListView.ViewType = value;
							break;
						case ThumbnailViewType.Icon:
							viewButton.Image = viewImages[1];
							fileListView.ViewType = value;
							break;
						case ThumbnailViewType.Tile:
							viewButton.Image = viewImages[2];
							fileListView.ViewType = value;
							break;
						case ThumbnailViewType.Thumbnail:
							viewButton.Image = viewImages[3];
							fileListView.ViewType = value;
							break;
						default:
							throw new Exception("Invalid view type specified");
					}
				}
			}
		}

		[Description("The file picker mode for the file picker (what type of file to pick).")]
		private DiagramFilePickerMode mode;

		[Description("The file picker mode for the file picker (what type of file to pick).")]
		public DiagramFilePickerMode Mode
		{
			get
			{
				return mode;
			}
			set
			{
				// A real change of mode renames the dialog, rebuilds the favorites for that mode
				// and relists the folder with the matching extension.
				if (value != Mode)
				{
					mode = value;
					switch(Mode)
					{
						case DiagramFilePickerMode.Diagram:
							Text = "Choose Diagram...";
							break;
						case DiagramFilePickerMode.DiagramTemplate:
							Text = "Choose Diagram Template...";
							break;
					}
					InitializeFavoritesList();
					PopulateExplorer();
				}
			}
		}

		[Description("The currently selected file in the list.")]
		private string selectedFile;

		[Description("The selected file name if any.")]
		public string FileName
		{
			get
			{
				return selectedFile;
			}
		}

		[Description("The last location that was used by the picker.")]
		internal string LastLocation
		{
			get
			{
				// This stays null until some picker closes successfully through OK.
				return lastFolderLocation;
			}
		}

		#endregion
	}
}
