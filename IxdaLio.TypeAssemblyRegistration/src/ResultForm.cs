namespace IxdaLio.TypeAssemblyRegistration
{
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Resources;
   using System.Windows.Forms;
   using IxdaLio.ToolboxCore;
   using IxdaLio.ToolBox;

   /// <summary>
   /// Result Form class.
   /// </summary>
   public class ResultForm : System.Windows.Forms.Form, IxdaLio.ToolBox.Utility.IResultOutput
   {
      #region Private Types

      /// <summary>
      /// Enumeration of the main image list icons.
      /// </summary>
      private enum MainImageList : int
      {
         /// <summary>
         /// Each value doubles as an index into commandImageList, so the order must match the order
         /// of images in that list.
         /// </summary>
         Register,
         Unregister,
         ContextHelp,
         Help,
         Info
      }
      #endregion

      /// <summary>
      /// The about menu item.
      /// </summary>
      private MenuItem aboutMenuItem;
       
      /// <summary>
      /// The close button.
      /// </summary>
      private Button closeButton;

      /// <summary>
      /// The command image list.
      /// </summary>
      private ImageList commandImageList;
       
      /// <summary>
      /// Required designer form variable.
      /// </summary>
      private IContainer components = null;

      /// <summary>
      /// The current indent node.
      /// </summary>
      private TreeNode currentNode = null;

      /// <summary>
      /// The exit menu item.
      /// </summary>
      private MenuItem exitMenuItem;
       
      /// <summary>
      /// The file menu.
      /// </summary>
      private MenuItem fileSubMenu;
      
      /// <summary>
      /// The help index menu item.
      /// </summary>
      private MenuItem helpIndexMenuItem;
      
      /// <summary>
      /// The help menu.
      /// </summary>
      private MenuItem helpSubMenu;

      /// <summary>
      /// The main menu for the application.
      /// </summary>
      private MainMenu mainMenu = null;

      /// <summary>
      /// Menu organizer which is used to handle the main menu of this form.
      /// </summary>
      private CoolMenuOrganizer mainMenuOrganizer = null;

      /// <summary>
      /// The register menu item.
      /// </summary>
      private MenuItem registerMenuItem;
      
      /// <summary>
      /// The results tree.
      /// </summary>
      private TreeView resultsTree;
      
      /// <summary>
      /// The results tree image list.
      /// </summary>
      private ImageList treeImageList;

      /// <summary>
      /// The unregister menu item.
      /// </summary>
      private MenuItem unregisterMenuItem;

      /// <summary>
      /// Constructor.
      /// </summary>
      public ResultForm(string title)
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();

         //
         // Initialize the command image manager
         //
         CommandImageManager.MergeImageList(this, commandImageList);
         // Registers every icon under the key "Main_" plus its enum name, with the enum value as
         // its index. The menu items below look up their images by these keys, e.g.
         // "Main_Register".
         foreach (int imageValue in Enum.GetValues(typeof(MainImageList)))
         {
            CommandImageManager.RegisterCommandImage("Main_" + Enum.GetName(typeof(MainImageList), imageValue), imageValue);
         }

         Text = title;

         //
         // Create the menu structure
         //
         mainMenu = new MainMenu();
         mainMenuOrganizer = new CoolMenuOrganizer();
         // The organizer reads the merged command image list, so the MergeImageList call above has
         // to run first.
         mainMenuOrganizer.ImageList = new SimpleImageList(CommandImageManager.CommandImageList);

         //
         // Create the File submenu
         //
         fileSubMenu = new CoolMenuItem("&File");

         //
         // Create the Register menu item
         //
         registerMenuItem = new CoolMenuItem(
            "&Register Type Assembly...",
            CommandImageManager.GetCommandImageID("Main_Register"),
            Shortcut.CtrlR,
            new EventHandler(registerMenuItem_Click));
         // The menu commands stay disabled until Complete() is called. This keeps the user from
         // starting new work while the initial command-line run is still writing into the tree.
         registerMenuItem.Enabled = false;
         fileSubMenu.MenuItems.Add(registerMenuItem);

         //
         // Create the Unregister menu item
         //
         unregisterMenuItem = new CoolMenuItem(
            "&Unregister Type Assembly...",
            CommandImageManager.GetCommandImageID("Main_Unregister"),
            Shortcut.CtrlU,
            new EventHandler(unregisterMenuItem_Click));
         unregisterMenuItem.Enabled = false;
         fileSubMenu.MenuItems.Add(unregisterMenuItem);

         // Adding "-" inserts a separator line.
         fileSubMenu.MenuItems.Add("-");

         //
         // Create the Exit menu item
         //
         exitMenuItem = new CoolMenuItem(
            "E&xit",
            Shortcut.AltF4,
            new EventHandler(exitMenuItem_Click));
         exitMenuItem.Enabled = false;
         fileSubMenu.MenuItems.Add(exitMenuItem);

         //
         // Add the File submenu to the main menu
         //
         mainMenu.MenuItems.Add(fileSubMenu);

         //
         // Create the Help submenu
         //
         helpSubMenu = new CoolMenuItem("&Help");

         // The Help submenu starts with a separator, so the About item sits below it.
         helpSubMenu.MenuItems.Add("-");

         //
         // Create the About menu item
         //
         aboutMenuItem = new CoolMenuItem(
            "&About DorneNor Type Assembly Registration...",
            CommandImageManager.GetCommandImageID("Main_Info"),
            new EventHandler(aboutMenuItem_Click));
         aboutMenuItem.Enabled = false;
         helpSubMenu.MenuItems.Add(aboutMenuItem);

         //
         // Add the Help submenu to the main menu
         //
         mainMenu.MenuItems.Add(helpSubMenu);

         //
         // Attach (and thus make visible) the main menu
         //
         mainMenuOrganizer.AttachMenu(mainMenu);
         // The menu is attached to the organizer before it is assigned to the form.
         Menu = mainMenu;
      }

      /// <summary>
      /// Handles the Click event for the about menu item.
      /// </summary>
      private void aboutMenuItem_Click(object sender, EventArgs e)
      {
         IxdaLio.ToolBox.AboutBox.AboutBox aboutBox = new IxdaLio.ToolBox.AboutBox.AboutBox();
         aboutBox.ApplicationName = "DorneNor Type Assembly Registration";
         aboutBox.ShowDialog();
      }

      /// <summary>
      /// Handles the Click event for the close button.
      /// </summary>
      private void closeButton_Click(object sender, EventArgs e)
      {
         Close();
      }
      
      /// <summary>
      /// Marks the result form as complete.
      /// </summary>
      public void Complete()
      {
         // Restores the cursor from the WaitCursor set in InitializeComponent and enables every
         // command that was held back during the initial run.
         Cursor = Cursors.Default;
         closeButton.Enabled = true;
         registerMenuItem.Enabled = true;
         unregisterMenuItem.Enabled = true;
         exitMenuItem.Enabled = true;
         aboutMenuItem.Enabled = true;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         try
         {
            if (disposing)
            {
               // Undoes the MergeImageList done in the constructor for this form.
               CommandImageManager.Clear(this);
               if (mainMenuOrganizer != null)
               {
                  mainMenuOrganizer.Dispose();
                  mainMenuOrganizer = null;
               }
               if( components != null )
               {
                  components.Dispose();
                  components = null;
               }
            }
         }
         finally
         {
            // The base class is disposed even if the cleanup above throws.
            base.Dispose( disposing );
         }
      }

      /// <summary>
      /// Handles the Click event for the exit menu item.
      /// </summary>
      private void exitMenuItem_Click(object sender, EventArgs e)
      {
         Close();
      }
      
      /// <summary>
      /// The folder where the application is running.
      /// </summary>
      private string Folder
      {
         get
         {
            return IxdaLio.Utility.AssemblyLocationHelper.GetAssemblyPath();
         }
      }

      /// <summary>
      /// Indents the output.
      /// </summary>
      public void Indent()
      {
         // A null currentNode means output goes to the top level. Indenting moves into the last
         // node written at the current level, so later results become its children. This throws
         // when that level has no nodes yet.
         if (currentNode == null)
         {
            if (resultsTree.Nodes.Count == 0)
            {
               throw new Exception("Cannot indent when there are no nodes at the current level");
            }
            currentNode = resultsTree.Nodes[resultsTree.Nodes.Count - 1];
         }
         else
         {
            if (currentNode.Nodes.Count == 0)
            {
               throw new Exception("Cannot indent when there are no nodes at the current level");
            }
            currentNode = currentNode.Nodes[currentNode.Nodes.Count - 1];
         }
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ResultForm));
         this.resultsTree = new System.Windows.Forms.TreeView();
         this.treeImageList = new System.Windows.Forms.ImageList(this.components);
         this.closeButton = new System.Windows.Forms.Button();
         this.commandImageList = new System.Windows.Forms.ImageList(this.components);
         this.SuspendLayout();
         // 
         // resultsTree
         // 
         this.resultsTree.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                     | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right);
         this.resultsTree.BackColor = System.Drawing.SystemColors.ControlLight;
         this.resultsTree.ImageList = this.treeImageList;
         this.resultsTree.Location = new System.Drawing.Point(8, 8);
         this.resultsTree.Name = "resultsTree";
         this.resultsTree.ShowLines = false;
         this.resultsTree.ShowPlusMinus = false;
         this.resultsTree.ShowRootLines = false;
         this.resultsTree.Size = new System.Drawing.Size(528, 227);
         this.resultsTree.TabIndex = 4;
         // 
         // treeImageList
         // 
         this.treeImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
         this.treeImageList.ImageSize = new System.Drawing.Size(16, 16);
         this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
         this.treeImageList.TransparentColor = System.Drawing.Color.Magenta;
         // 
         // closeButton
         // 
         this.closeButton.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
         this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.closeButton.Enabled = false;
         this.closeButton.Location = new System.Drawing.Point(544, 8);
         this.closeButton.Name = "closeButton";
         this.closeButton.Size = new System.Drawing.Size(80, 24);
         this.closeButton.TabIndex = 3;
         this.closeButton.Text = "&Close";
         this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
         // 
         // commandImageList
         // 
         this.commandImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
         this.commandImageList.ImageSize = new System.Drawing.Size(16, 16);
         this.commandImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("commandImageList.ImageStream")));
         this.commandImageList.TransparentColor = System.Drawing.Color.Magenta;
         // 
         // ResultForm
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.ClientSize = new System.Drawing.Size(632, 246);
         this.Controls.Add(this.resultsTree);
         this.Controls.Add(this.closeButton);
         this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.MinimumSize = new System.Drawing.Size(640, 280);
         this.Name = "ResultForm";
         this.Text = "ResultForm";
         this.ResumeLayout(false);

      }
      #endregion

      /// <summary>
      /// Adds a result to the output.
      /// </summary>
      public void OutputResult(IxdaLio.ToolBox.Utility.ResultOutputType resultType, string message)
      {
         // The result type is cast to int and used as the image index in treeImageList, for both
         // the normal and the selected image. The enum values must therefore line up with the
         // images in that list.
         TreeNode newNode = new TreeNode(message, (int)resultType, (int)resultType);
         if (currentNode == null)
         {
            resultsTree.Nodes.Add(newNode);
         }
         else
         {
            currentNode.Nodes.Add(newNode);
         }
         // Selecting the node scrolls it into view. Refresh repaints at once, so each result shows
         // up while later work is still running on this thread.
         resultsTree.SelectedNode = newNode;
         Refresh();
      }

      /// <summary>
      /// Handles the Click event for the register menu item.
      /// </summary>
      private void registerMenuItem_Click(object sender, EventArgs e)
      {
         OpenFileDialog openFile = new OpenFileDialog();
         openFile.Filter = "Assembly Files (*.dll)|*.dll|All Files (*.*)|*.*";
         openFile.Multiselect = true;
         openFile.Title = "Choose type assemblies to register";
         if (openFile.ShowDialog() == DialogResult.OK)
         {
            // This run always uses verbose output. Its results are appended to the same tree,
            // after any earlier results.
            RegistrationWorker worker = new RegistrationWorker(Folder, this, true);
            worker.BeginWork();
            foreach (string fileName in openFile.FileNames)
            {
               worker.Register(fileName);
            }
            worker.EndWork();
         }
      }

      /// <summary>
      /// Unindents the output.
      /// </summary>
      public void Unindent()
      {
         // Top-level nodes have a null Parent, so unindenting from the first level returns output
         // to the top level.
         if (currentNode == null)
         {
            throw new Exception("Cannot unindent when there are no indents");
         }
         currentNode = currentNode.Parent;
      }

      /// <summary>
      /// Handles the Click event for the unregister menu item.
      /// </summary>
      private void unregisterMenuItem_Click(object sender, EventArgs e)
      {
         OpenFileDialog openFile = new OpenFileDialog();
         openFile.Filter = "Assembly Files (*.dll)|*.dll|All Files (*.*)|*.*";
         openFile.Multiselect = true;
         openFile.Title = "Choose type assemblies to unregister";
         if (openFile.ShowDialog() == DialogResult.OK)
         {
            RegistrationWorker worker = new RegistrationWorker(Folder, this, true);
            worker.BeginWork();
            foreach (string fileName in openFile.FileNames)
            {
               worker.Unregister(fileName);
            }
            worker.EndWork();
         }
      }

   }
}
