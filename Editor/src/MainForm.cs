/*
 * Main editor window whose constructor builds and wires the whole editor: a desktop host showing
 * the document between a library panel and a property grid, menus and ribbon tabs backed by
 * commands, an undo manager and a library database. Each menu item and ribbon button fires an
 * EditorCommand through CommandManager. The manager's firing and fired events bracket the work
 * with host.CommandFiring and host.CommandFired, then refresh the property grid. Bubbled document
 * changes, property grid edits and library drag and drop feed back into the grid, the undo manager
 * or the library list. The form also serves as its own editor component container and active
 * document, and exposes its parts for tests.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using IxdaLio.DesktopHost.Functionality;
using IxdaLio.DesktopHost.Modifiers;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Clipboard;
using Point2D = IxdaLio.DrariRix.Geometry2D.Point2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.EditorBase.DocumentManager;
using IxdaLio.EditorBase.EditorComponentManager;
using IxdaLio.EditorBase.UserInterfaceProvider;
using IxdaLio.Registrar;
using IxdaLio.Rendering.GdiPlus;
using IxdaLio.ToolBox.LibraryList;
using Syncfusion.Windows.Forms.Tools;
using DorvoTec;
using ZenleTor;
using Host = IxdaLio.DesktopHost.DesktopHost;

namespace IxdaLio.Editor
{
	/// <summary>
	///		The editor's main window: a desktop host on a document, the library panel, the
	///		property grid, and the menus and toolbar of the editor's commands.
	/// </summary>
	[Description("The editor's main window.")]
	public class MainForm : Form, IEditorComponentContainer, IDocument
	{
		/// <summary>The drawing tools offered by name (the host's tools a user picks).</summary>
		public static readonly string[] DrawingTools = new string[] {
			"Selection", "Zoom", "Pan", "Connector", "ProcessStream", "CloudConnector", "Line", "LineToLine", "CircularArc",
			"Curve", "Bezier", "BezierToBezier", "FreehandLine", "CardinalCurve", "Rectangle", "Ellipse",
			"ArtisticText", "ParagraphText", "Image" };

		/// <summary>
		/// Passed to the host and returned as InstanceId, so the host and the container report the
		/// same id.
		/// </summary>
		private Guid instanceId = Guid.NewGuid();
		/// <summary>
		/// One object is given to the host and also answers FeatureEnabled, so the host and the
		/// container agree on which features are on.
		/// </summary>
		private ApplicationFunctionality applicationFunctionality = new ApplicationFunctionality();
		private EditorComponentDictionary editorComponents;
		private EditorStatusDictionary editorStatus;
		private UserInterfaceProvider userInterfaceProvider;
		private CommandManager commandManager = new CommandManager();
		/// <summary>
		/// The only command container; made active in the constructor, and every command from
		/// AddCommand goes into it.
		/// </summary>
		private EditorCommandContainer commands = new EditorCommandContainer();
		private UndoManager undoManager;
		private Host host;
		private PropertyGrid propertyGrid = new PropertyGrid();
		private LibraryListControl libraryList = new LibraryListControl();
		private LibraryDatabase libraryDatabase;
		private TypeAssemblyManager typeAssemblyManager;
		private MainMenu mainMenu = new MainMenu();
		private string fileName;
		/// <summary>
		/// Set while a ShowSelection is queued by document_Bubbled and cleared when it runs, so a
		/// burst of PropertyChanged events queues a single refresh.
		/// </summary>
		private bool selectionShowing;
		/// <summary>
		/// The grid row last picked or edited, and the values its property had on each selected
		/// object at that moment; propertyGrid_PropertyValueChanged hands these to the undo manager
		/// as the old values.
		/// </summary>
		private GridItem gridItem;
		private object[] gridItemValues;

		public event EventHandler VisualStyleChanged;

		/// <summary>The library list item of an element type or of a library template.</summary>
		public class LibraryItem : LibraryListItem
		{
			/// <summary>
			/// FillLibraryList sets exactly one of the two: ElementType for a registered element
			/// type, Template for a library database template.
			/// </summary>
			public CustomElementType ElementType;
			public LibraryObjectDescriptor Template;

			public LibraryItem(string text, CustomElementType elementType, LibraryObjectDescriptor template) : base(text)
			{
				this.ElementType = elementType;
				this.Template = template;
			}
		}

		/// <summary>Opens on a new document, with the library database beside the program.</summary>
		public MainForm() : this(Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Library.library"))
		{
		}

		/// <summary>
		/// Order matters here: the panels exist before the provider, the commands are built after
		/// the manager is registered and the library list is filled, and NewDocument runs last
		/// because SetDocument clears the undo manager.
		/// </summary>
		public MainForm(string libraryFilename)
		{
			this.Text = "IxdaLio Editor";
			this.Size = new Size(1100, 760);
			// Both dictionaries are given the form itself as the container they belong to.
			this.editorComponents = new EditorComponentDictionary(this);
			this.editorStatus = new EditorStatusDictionary(this);

			// The content first, so the ribbon and status bar the provider adds dock around it.
			this.host = new Host(true);
			this.host.SetInstanceId(this.instanceId);
			this.host.SetApplicationFunctionality(this.applicationFunctionality);
			this.host.ShowPageNavigator = true;
			this.host.Dock = DockStyle.Fill;
			this.propertyGrid.Dock = DockStyle.Right;
			this.propertyGrid.Width = 260;
			this.libraryList.Dock = DockStyle.Left;
			this.libraryList.Width = 200;
			// WinForms docks a container's children from the last added to the first. The library
			// list takes the left edge first, then its splitter; the grid and its splitter take
			// the right; and the host, added first, fills what is left.
			Panel content = new Panel();
			content.Dock = DockStyle.Fill;
			content.Controls.Add(this.host);
			content.Controls.Add(new Splitter() { Dock = DockStyle.Right });
			content.Controls.Add(this.propertyGrid);
			content.Controls.Add(new Splitter() { Dock = DockStyle.Left });
			content.Controls.Add(this.libraryList);
			this.Controls.Add(content);
			this.userInterfaceProvider = new UserInterfaceProvider(this);
			// Brought to the front so it is docked last and fills only the space left by the
			// ribbon and status bar that the provider added.
			content.BringToFront();

			// Registered under these names, so EditorComponentPresent (editorComponents.Contains)
			// and EnsureComponentVisible can find them.
			this.editorComponents.Add("CommandManager", this.commandManager);
			this.editorComponents.Add("PropertyBrowser", new EditorComponent("Properties", this.propertyGrid));
			// The host calls back into the form through these delegates: to ask whether a
			// component exists, to show and focus one, and to put given objects into the property
			// grid.
			this.host.EditorComponentPresent = new Host.EditorComponentPresentDelegate(this.editorComponents.Contains);
			this.host.EnsureEditorComponentVisible = new Host.EnsureEditorComponentVisibleDelegate(this.EnsureComponentVisible);
			this.host.ForceEditorSelections = new Host.ForceEditorSelectionsDelegate(this.ShowSelections);
			this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid_PropertyValueChanged);
			this.propertyGrid.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(propertyGrid_SelectedGridItemChanged);

			// Without this, GetCommand and FireCommand would find none of the commands that
			// BuildCommands adds.
			this.commandManager.MakeContainerActive(this.commands, true);
			this.commandManager.CommandFiring += new EventHandler(commandManager_CommandFiring);
			this.commandManager.CommandFired += new EventHandler(commandManager_CommandFired);
			// Built after the host and the provider it takes; SetDocument, run later by
			// NewDocument, clears it.
			this.undoManager = new UndoManager(this.host, this.userInterfaceProvider);

			// The library panel: registered element types and the library database's templates.
			this.typeAssemblyManager = RegistrationManager.RegistryComponents["TypeAssemblyManager"] as TypeAssemblyManager;
			this.libraryDatabase = new LibraryDatabase(libraryFilename);
			this.host.SetLibraryDatabase(this.libraryDatabase);
			// Any change to the templates rebuilds the whole list.
			this.libraryDatabase.TemplateCollectionChanged += new CollectionChangeEventHandler(libraryDatabase_TemplateCollectionChanged);
			this.libraryList.ItemDrag += new ItemDragEventHandler(libraryList_ItemDrag);
			this.libraryList.AllowDrop = true;
			this.libraryList.DragOver += new DragEventHandler(libraryList_DragOver);
			this.libraryList.DragDrop += new DragEventHandler(libraryList_DragDrop);
			this.host.AllowDrop = true;
			// DragEnter and DragOver share one handler, so the copy effect is set from the moment
			// a package enters the host.
			this.host.DragEnter += new DragEventHandler(host_DragOver);
			this.host.DragOver += new DragEventHandler(host_DragOver);
			this.host.DragDrop += new DragEventHandler(host_DragDrop);
			// When the registry entry is not a TypeAssemblyManager, the "as" cast leaves the field
			// null and the list shows the database's templates only.
			FillLibraryList();

			BuildCommands();
			this.Menu = this.mainMenu;
			NewDocument();
		}

		#region Commands, menus and toolbar

		private void BuildCommands()
		{
			// The ribbon's backstage view is removed; the File entries are offered in its menu
			// button drop-down instead, filled below.
			RibbonControlAdv ribbon = this.userInterfaceProvider.RibbonControlAdv;
			ribbon.BackStageView = null;
			ToolStripEx strip;

			IMenuItem menu = AddMenu("&File", "Home", out strip);
			AddCommand(menu, strip, "File.New", "&New", "Starts a new document", new EventHandler(fileNew_Click));
			AddCommand(menu, strip, "File.Open", "&Open...", "Opens a document", new EventHandler(fileOpen_Click));
			AddCommand(menu, strip, "File.Save", "&Save", "Saves the document", new EventHandler(fileSave_Click));
			AddCommand(menu, strip, "File.SaveAs", "Save &As...", "Saves the document under a new name", new EventHandler(fileSaveAs_Click));
			menu.Add(this.userInterfaceProvider.CreateSeparatorMenuItem());
			AddCommand(menu, strip, "File.ExportImage", "&Export Image...", "Exports the page as an image", new EventHandler(fileExportImage_Click));
			AddCommand(menu, strip, "File.PrintPreview", "Print Pre&view...", "Shows the print preview of the page", new EventHandler(filePrintPreview_Click));
			menu.Add(this.userInterfaceProvider.CreateSeparatorMenuItem());
			// A null strip puts Exit in the menu only, with no ribbon button.
			AddCommand(menu, null, "File.Exit", "E&xit", "Closes the editor", new EventHandler(fileExit_Click));
			// Each File menu item except separators (text "-") is copied into the ribbon's menu
			// button drop-down with its ampersands removed. The item is kept in Tag, and
			// fileMenuButton_Click clicks it, so both paths fire the same command.
			foreach (MenuItem item in (menu as BrinorioMenuItem).MenuItem.MenuItems)
			{
				if (item.Text != "-")
					ribbon.MenuButtonDropDown.Items.Add(item.Text.Replace("&", ""), null, new EventHandler(fileMenuButton_Click)).Tag = item;
			}

			menu = AddMenu("&Edit", "Edit", out strip);
			AddCommand(menu, strip, "Edit.Undo", "&Undo", "Undoes the last edit", new EventHandler(editUndo_Click));
			AddCommand(menu, strip, "Edit.Redo", "&Redo", "Redoes the last undone edit", new EventHandler(editRedo_Click));
			menu.Add(this.userInterfaceProvider.CreateSeparatorMenuItem());
			// These anonymous methods ignore the sender and arguments; each passes its own
			// clipboard operation to EditClipboard.
			AddCommand(menu, strip, "Edit.Cut", "Cu&t", "Cuts the selected elements, or the page", delegate { EditClipboard(ClipboardOperation.Cut); });
			AddCommand(menu, strip, "Edit.Copy", "&Copy", "Copies the selected elements, or the page", delegate { EditClipboard(ClipboardOperation.Copy); });
			AddCommand(menu, strip, "Edit.Paste", "&Paste", "Pastes onto the page, or pastes a page", delegate { EditClipboard(ClipboardOperation.Paste); });
			AddCommand(menu, strip, "Edit.Delete", "&Delete", "Deletes the selected elements, or the page", delegate { EditClipboard(ClipboardOperation.Delete); });
			menu.Add(this.userInterfaceProvider.CreateSeparatorMenuItem());
			AddCommand(menu, strip, "Edit.AddPage", "Add Pa&ge...", "Adds a page", new EventHandler(editAddPage_Click));
			AddCommand(menu, strip, "Edit.AddLayer", "Add &Layer", "Adds a layer to the page", new EventHandler(editAddLayer_Click));
			AddCommand(menu, strip, "Edit.PageSetup", "Page &Setup...", "Sets up the page", new EventHandler(editPageSetup_Click));

			// ProcessStream is added to the host's tools before the Draw commands are built, since
			// one of those commands selects it by name.
			this.host.AddDesktopTool("ProcessStream", typeof(ProcessStreamTool));
			menu = AddMenu("&Draw", "Draw", out strip);
			// Each name gives a command Tool.<name> that makes that tool current; for example,
			// Tool.Bezier sets CurrentTool to "Bezier".
			foreach (string tool in DrawingTools)
				AddCommand(menu, strip, "Tool." + tool, tool, "Draws with the " + tool + " tool", delegate { this.host.CurrentTool = tool; });
			AddCommand(menu, strip, "Streams.Configure", "Configure JALTELIN Streams", "Defines the feed of the selected process streams", new EventHandler(configureStreams_Click));

			menu = AddMenu("&Library", "Library", out strip);
			AddCommand(menu, strip, "Library.Export", "&Export Library...", "Exports a library to a .libexport file", new EventHandler(libraryExport_Click));
			AddCommand(menu, strip, "Library.Import", "&Import Library...", "Imports a .libexport file", new EventHandler(libraryImport_Click));

			// Built last, as a Style tab of its own.
			BuildModifierToolbar();
		}

		private IMenuItem AddMenu(string text, string tabName, out ToolStripEx strip)
		{
			// Each menu is both a classic main menu entry and a ribbon tab with one strip; the tab
			// and the strip take tabName as their name and text.
			IMenuItem menu = this.userInterfaceProvider.CreateMainMenuItem(text);
			this.mainMenu.MenuItems.Add((menu as BrinorioMenuItem).MenuItem);
			ToolStripTabItem tab = this.userInterfaceProvider.CreateToolStripTabItem(tabName, "");
			strip = this.userInterfaceProvider.CreateToolStripEx(tabName, tabName, 0);
			tab.Panel.Controls.Add(strip);
			this.userInterfaceProvider.AddRibbonTabItem(tab, "");
			return menu;
		}

		private void AddCommand(IMenuItem menu, ToolStripEx strip, string name, string text, string description, EventHandler handler)
		{
			// The command goes into the editor's container through the manager, so its events
			// reach commandManager_CommandFiring and commandManager_CommandFired. The menu item
			// and the button both call its Fire, so disabling the command silences both.
			EditorCommand command = this.commandManager.AddCommand(this.commands, name, text, description, handler);
			menu.Add(this.userInterfaceProvider.CreateCommandMenuItem(text, null, description, new EventHandler(command.Fire)));
			if (strip != null)
			{
				// The button text drops ampersands and dots: "Save &As..." shows as "Save As".
				IToolbarButton button = this.userInterfaceProvider.CreateCommandToolStripButton(TextImageRelation.ImageAboveText,
					ToolStripItemDisplayStyle.Text, text.Replace("&", "").Replace("...", ""), null, description, new EventHandler(command.Fire), "");
				strip.Items.Add((button as BrinorioToolStripButton).TSButton as ToolStripItem);
			}
		}

		/// <summary>
		///		One toolbar item per style modifier of the host, by the kind of modifier.
		/// </summary>
		private void BuildModifierToolbar()
		{
			ToolStripTabItem tab = this.userInterfaceProvider.CreateToolStripTabItem("Style", "");
			ToolStripEx strip = this.userInterfaceProvider.CreateToolStripEx("Style", "Style", 0);
			tab.Panel.Controls.Add(strip);
			this.userInterfaceProvider.AddRibbonTabItem(tab, "");
			// Each modifier becomes one ribbon item with the modifier kept in Tag, which the click
			// and selection handlers read back.
			foreach (DictionaryEntry entry in this.host.Modifiers)
			{
				IDesktopModifier modifier = entry.Value as IDesktopModifier;
				ToolStripItem item;
				// Latched and drop modifiers get a drop-down button. Every other kind gets a combo
				// box 110 wide, which can be edited only for edit-list modifiers.
				if (modifier is IDesktopLatchedModifier || modifier is IDesktopDropModifier)
				{
					IToolbarButton button = this.userInterfaceProvider.CreateCommandToolStripDropDownButton(TextImageRelation.ImageBeforeText,
						ToolStripItemDisplayStyle.Text, modifier.StyleName, null, modifier.StyleName, new EventHandler(modifierButton_Click),
						new EventHandler(modifierButton_DropDownOpening), "");
					item = (button as CycadToolStripSplitButton).TSButton as ToolStripItem;
				}
				else
				{
					bool allowEdit = modifier is IDesktopEditListModifier;
					IToolStripComboBox list = this.userInterfaceProvider.CreateCommandToolbarList(110, modifier.StyleName, allowEdit, false,
						new EventHandler(modifierList_SelectedIndexChanged), null, null);
					item = (list as CycadToolStripComboBox).InnerList;
					// List and edit-list modifiers supply their values directly. For latched-list
					// modifiers, the names of their ModifierValues are added in order, so a combo
					// index matches the Values index used in modifierList_SelectedIndexChanged.
					if (modifier is IDesktopListModifier)
						list.SetValues((modifier as IDesktopListModifier).Values);
					else if (modifier is IDesktopEditListModifier)
						list.SetValues((modifier as IDesktopEditListModifier).Values);
					else if (modifier is IDesktopLatchedListModifier)
					{
						foreach (ModifierValue value in (modifier as IDesktopLatchedListModifier).Values)
							(item as ToolStripComboBox).Items.Add(value.Name);
					}
				}
				item.Tag = modifier;
				strip.Items.Add(item);
			}
		}

		/// <summary>Fires the named command (as its menu item or button does).</summary>
		public void FireCommand(string name)
		{
			(this.commandManager.GetCommand(name) as EditorCommand).Fire(this, EventArgs.Empty);
		}

		private void commandManager_CommandFiring(object sender, EventArgs e)
		{
			// Lets the host prepare before the command's handler runs.
			this.host.CommandFiring();
		}

		private void commandManager_CommandFired(object sender, EventArgs e)
		{
			// File > Exit has closed the window, which disposed the host.
			if (this.host.IsDisposed)
				return;
			// After the host finishes the command, the grid shows the resulting selection.
			this.host.CommandFired();
			ShowSelection();
		}

		/// <summary>
		/// Tag holds the File menu item that BuildCommands copied into the drop-down.
		/// </summary>
		private void fileMenuButton_Click(object sender, EventArgs e)
		{
			((sender as ToolStripItem).Tag as MenuItem).PerformClick();
		}

		/// <summary>
		/// A click toggles a latched modifier; any other button is cast to a drop modifier and
		/// clicked.
		/// </summary>
		private void modifierButton_Click(object sender, EventArgs e)
		{
			IDesktopModifier modifier = (sender as ToolStripItem).Tag as IDesktopModifier;
			if (modifier is IDesktopLatchedModifier)
				(modifier as IDesktopLatchedModifier).SetLatched(!(modifier as IDesktopLatchedModifier).Value.Latched);
			else
				(modifier as IDesktopDropModifier).OnClick();
		}

		private void modifierButton_DropDownOpening(object sender, EventArgs e)
		{
			IDesktopDropModifier modifier = (sender as ToolStripItem).Tag as IDesktopDropModifier;
			if (modifier != null)
			{
				// The drop-down opens at the location the provider reports for the sender.
				Point location = this.userInterfaceProvider.GetDropLocationOfSender(sender);
				modifier.OnDropDown(location.X, location.Y);
			}
		}

		private void modifierList_SelectedIndexChanged(object sender, EventArgs e)
		{
			ToolStripComboBox list = sender as ToolStripComboBox;
			IDesktopModifier modifier = list.Tag as IDesktopModifier;
			// An index of -1 means nothing is selected, so nothing is latched.
			if (list.SelectedIndex < 0)
				return;
			// A list modifier latches by index, an edit-list modifier by the shown text, and a
			// latched-list modifier by the ModifierValue at that index.
			if (modifier is IDesktopListModifier)
				(modifier as IDesktopListModifier).LatchValue(list.SelectedIndex);
			else if (modifier is IDesktopEditListModifier)
				(modifier as IDesktopEditListModifier).LatchValue(list.Text);
			else if (modifier is IDesktopLatchedListModifier)
				(modifier as IDesktopLatchedListModifier).LatchValue((modifier as IDesktopLatchedListModifier).Values[list.SelectedIndex]);
		}

		/// <summary>Opens the feed definition form on the selected process streams (its Apply writes the first one's feed).</summary>
		private void configureStreams_Click(object sender, EventArgs e)
		{
			// Only ProcessStream elements from the selection are passed, so the list may be empty.
			ArrayList streams = new ArrayList();
			foreach (Element element in this.host.Document.ActivePage.SelectedElements)
			{
				if (element is ProcessStream)
					streams.Add(element);
			}
			new JALTELINFeedDefinitionForm(streams) { called_from_button = true }.ShowDialog(this);
			// The host and its child controls are redrawn once the dialog closes.
			this.host.Invalidate(true);
		}

		#endregion

		#region File

		/// <summary>Shows a new document with one page.</summary>
		public void NewDocument()
		{
			// A new document gets a single page named Page1, made active before SetDocument so the
			// grid has a page to show.
			Document document = new Document();
			Page page = new Page();
			page.Name = "Page1";
			document.Pages.Add(page);
			document.ActivePage = page;
			SetDocument(document, null);
		}

		public void OpenDocument(string fileName)
		{
			// LoadDocument runs first, so if it throws, the current document and file name stay as
			// they were.
			SetDocument(Document.LoadDocument(fileName), fileName);
		}

		public void SaveDocument(string fileName)
		{
			// The name and title change only after SaveDocument returns, so a save that throws
			// keeps the old ones.
			this.host.Document.SaveDocument(fileName);
			this.fileName = fileName;
			this.Text = "IxdaLio Editor - " + DocumentName;
		}

		private void SetDocument(Document document, string fileName)
		{
			// Each document shown gets document_Bubbled subscribed to its Bubbled event.
			this.host.Document = document;
			document.Bubbled += new BubbledEventHandler(document_Bubbled);
			this.fileName = fileName;
			// The undo history is cleared whenever another document is shown.
			this.undoManager.Clear();
			this.Text = "IxdaLio Editor - " + DocumentName;
			ShowSelection();
		}

		private void fileNew_Click(object sender, EventArgs e)
		{
			NewDocument();
		}

		private void fileOpen_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "Diagram Files (*.diagram)|*.diagram|All Files (*.*)|*.*";
			if (dialog.ShowDialog(this) == DialogResult.OK)
				OpenDocument(dialog.FileName);
		}

		private void fileSave_Click(object sender, EventArgs e)
		{
			// An untitled document (null fileName, as after NewDocument) is saved through Save As.
			if (this.fileName == null)
				fileSaveAs_Click(sender, e);
			else
				SaveDocument(this.fileName);
		}

		private void fileSaveAs_Click(object sender, EventArgs e)
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "Diagram Files (*.diagram)|*.diagram|All Files (*.*)|*.*";
			dialog.DefaultExt = "diagram";
			// Cancelling the dialog saves nothing.
			if (dialog.ShowDialog(this) == DialogResult.OK)
				SaveDocument(dialog.FileName);
		}

		private void fileExportImage_Click(object sender, EventArgs e)
		{
			IxdaLio.DesktopHost.ImageExportHandler.ExportImage(this.host.Document.ActivePage);
		}

		/// <summary>A print document whose page is the active page drawn by the printer engine.</summary>
		public PrintDocument CreatePrintDocument()
		{
			// The handlers read the active page when printing starts, not when the print document
			// is created.
			PrintDocument printDocument = new PrintDocument();
			printDocument.DocumentName = DocumentName;
			printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
			printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
			return printDocument;
		}

		/// <summary>
		///		The sheet takes the page's orientation as the page's size does: its paper's width and
		///		height swapped (Mono's preview sizes the sheet by the paper alone, not by Landscape).
		/// </summary>
		private void printDocument_BeginPrint(object sender, PrintEventArgs e)
		{
			PageSettings settings = (sender as PrintDocument).DefaultPageSettings;
			PaperSize paper = settings.PaperSize;
			// For example, portrait paper of 827 by 1169 on a landscape page: not wider (false)
			// differs from landscape (true), so the paper becomes 1169 by 827. When the two agree,
			// the paper is left as it is.
			if ((paper.Width > paper.Height) != (this.host.Document.ActivePage.PageSize.Orientation == PageOrientation.Landscape))
				settings.PaperSize = new PaperSize(paper.PaperName, paper.Height, paper.Width);
		}

		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			Page page = this.host.Document.ActivePage;
			// Pixel units for both the render area and the shadow offset, matching the unit the
			// engine is built with.
			MeasurementUnitType unitType = MeasurementUnitType.Pixel;
			RenderToPrinterEngine engine = new RenderToPrinterEngine(e.Graphics, unitType);
			// The render area is set before drawing; then the background is drawn, the shadow
			// offset is set, and the contents are drawn.
			engine.Graphics.RenderArea = page.DisplayRectangle.ToRectangleF(unitType);
			page.DrawBackground(engine);
			engine.Graphics.ShadowOffset = page.ShadowOffset.ToSizeF(unitType);
			page.DrawContents(engine);
			engine.Dispose();
		}

		private void filePrintPreview_Click(object sender, EventArgs e)
		{
			// Each time the preview opens, it prints through a fresh print document.
			PrintPreviewDialog dialog = new PrintPreviewDialog();
			dialog.Document = CreatePrintDocument();
			dialog.ShowDialog(this);
		}

		private void fileExit_Click(object sender, EventArgs e)
		{
			Close();
		}

		protected override void OnClosed(EventArgs e)
		{
			// Released after the window has closed: the undo manager first, then the library
			// database.
			this.undoManager.Dispose();
			this.libraryDatabase.Close();
			base.OnClosed(e);
		}

		#endregion

		#region Edit

		private void editUndo_Click(object sender, EventArgs e)
		{
			this.undoManager.Undo();
		}

		private void editRedo_Click(object sender, EventArgs e)
		{
			this.undoManager.Redo();
		}

		/// <summary>
		///		Cut, copy and delete act on the selected elements, or on the page when none is
		///		selected; paste pastes a page clipping into the document, anything else onto the page.
		/// </summary>
		public void EditClipboard(ClipboardOperation operation)
		{
			Page page = this.host.Document.ActivePage;
			Type resultType;
			// If the document can take what is on the clipboard, such as a page clipping, it is
			// pasted into the document; otherwise it is pasted onto the active page.
			if (operation == ClipboardOperation.Paste)
			{
				if (ClipboardDocumentFunctionality.CanExecutePaste(this.host.Document, out resultType))
					ClipboardDocumentFunctionality.Execute(this, this.host.Document, operation);
				else
					ClipboardPageFunctionality.Execute(this, page, operation);
				return;
			}
			// With no element selected, cut, copy and delete act on the page itself.
			if (page.SelectedElements.Count == 0)
			{
				ClipboardPageFunctionality.Execute(this, page, operation);
				return;
			}
			// The selection is copied into a separate collection first, so cutting or deleting
			// does not run over the live selection.
			SimpleElementCollection elements = new SimpleElementCollection();
			foreach (Element element in page.SelectedElements)
				elements.Add(element);
			// Paste returned above, so the last branch here is Delete.
			if (operation == ClipboardOperation.Cut)
				PageFunctionality.CutElements(elements);
			else if (operation == ClipboardOperation.Copy)
				PageFunctionality.CopyElements(elements);
			else
				PageFunctionality.DeleteElements(elements);
		}

		private void editAddPage_Click(object sender, EventArgs e)
		{
			DocumentFunctionality.AddPage(this.host.Document);
		}

		private void editAddLayer_Click(object sender, EventArgs e)
		{
			PageFunctionality.AddLayer(this.host.Document.ActivePage, false);
		}

		private void editPageSetup_Click(object sender, EventArgs e)
		{
			PageFunctionality.ShowPageSetup(this.host.Document.ActivePage);
		}

		#endregion

		#region Property grid

		/// <summary>Shows the selected elements (or the page) in the property grid.</summary>
		public void ShowSelection()
		{
			// Cleared first, so the next bubbled PropertyChanged can queue another refresh.
			this.selectionShowing = false;
			// With no document, or no active page, the grid is emptied.
			Page page = this.host.Document != null ? this.host.Document.ActivePage : null;
			if (page == null)
				ShowSelections(new object[0]);
			else if (page.SelectedElements.Count == 0)
				ShowSelections(new object[] { page });
			else
			{
				ArrayList elements = new ArrayList();
				foreach (Element element in page.SelectedElements)
					elements.Add(element);
				ShowSelections(elements.ToArray());
			}
		}

		private void ShowSelections(object[] selections)
		{
			this.propertyGrid.SelectedObjects = selections;
		}

		/// <summary>
		///		Shows the selection again once a change of the document (of the selection, of an
		///		element, by a tool or a context-menu command) is done; the grid shows its own edits.
		/// </summary>
		private void document_Bubbled(object sender, BubbledEventArgs e)
		{
			// BeginInvoke needs a window handle, and it runs the refresh after the current event
			// finishes, so a run of changes is shown once.
			if (e.EventName == "PropertyChanged" && !this.selectionShowing && IsHandleCreated && !this.propertyGrid.ContainsFocus)
			{
				this.selectionShowing = true;
				BeginInvoke(new MethodInvoker(ShowSelection));
			}
		}

		/// <summary>
		///		Keeps the value of the row a user picks to edit, one per selected object: Mono's grid
		///		reports an edit with the new value as the old one, and with one value for them all.
		/// </summary>
		private void propertyGrid_SelectedGridItemChanged(object s, SelectedGridItemChangedEventArgs e)
		{
			// Captures each object's value when the row is picked, before any edit is made to it.
			this.gridItem = e.NewSelection;
			this.gridItemValues = GridItemValues(e.NewSelection, null);
		}

		/// <summary>
		///		The row's property of each selected object that has it, else the given value.
		/// </summary>
		private object[] GridItemValues(GridItem item, object value)
		{
			object[] sources = this.propertyGrid.SelectedObjects;
			object[] values = new object[sources.Length];
			for (int i = 0; i < sources.Length; i++)
			{
				// A null item, or a property the object's type lacks, gives the fallback value for
				// that object; for example, GridItemValues(null, 5) over three selected objects
				// returns [5, 5, 5].
				PropertyDescriptor property = item != null ? item.PropertyDescriptor : null;
				values[i] = property != null && property.ComponentType.IsInstanceOfType(sources[i]) ? property.GetValue(sources[i]) : value;
			}
			return values;
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// If the edited row is the one captured on selection, its per-object values are
			// recorded as the old values; otherwise every object gets e.OldValue.
			this.undoManager.RecordPropertyEdit(this.propertyGrid.SelectedObjects, e.ChangedItem.PropertyDescriptor,
				e.ChangedItem == this.gridItem ? this.gridItemValues : GridItemValues(null, e.OldValue));
			// Captured again after the edit, so a second edit of the same row records the first
			// edit's results as its old values.
			this.gridItem = e.ChangedItem;
			this.gridItemValues = GridItemValues(e.ChangedItem, null);
			// Redraws the host and its children, so elements edited in the grid show their new
			// values.
			this.host.Invalidate(true);
		}

		#endregion

		#region Library

		/// <summary>Lists the registered element types and the library database's templates.</summary>
		public void FillLibraryList()
		{
			// BeginUpdate and EndUpdate group the clear and the refill into one redraw.
			this.libraryList.BeginUpdate();
			this.libraryList.Items.Clear();
			if (this.typeAssemblyManager != null)
			{
				// An element type whose FriendlyName is empty is listed by its TypeName.
				foreach (CustomElementType elementType in this.typeAssemblyManager.GetCustomElementTypes())
					this.libraryList.Items.Add(new LibraryItem(elementType.FriendlyName.Length > 0 ? elementType.FriendlyName : elementType.TypeName, elementType, null));
			}
			foreach (LibraryObjectDescriptor template in this.libraryDatabase.TemplateObjects)
				this.libraryList.Items.Add(new LibraryItem(template.Name, null, template));
			this.libraryList.EndUpdate();
		}

		/// <summary>
		///		The drag package of a library item: the element type's template, named after the type
		///		(so that dropped on the library panel it is listed and picked up by that name), or
		///		the library template with its library.
		/// </summary>
		public IDataObject BuildTemplatePackage(LibraryItem item)
		{
			// An element type is wrapped in a newly built custom-element template with no library;
			// a library template goes with the library that holds it.
			if (item.ElementType != null)
			{
				Template template = Template.BuildCustomElementTemplate(item.ElementType);
				template.Name = item.ElementType.TypeName;
				return TemplatePackageDataObject.BuildDragDropTemplatePackage(template, null, this.libraryDatabase);
			}
			Library library = null;
			// Every library is scanned; when several hold the template the last one found is used,
			// and when none does the package carries a null library.
			foreach (LibraryObjectDescriptor descriptor in this.libraryDatabase.LibraryObjects)
			{
				if (this.libraryDatabase.GetLibrary(descriptor).Templates.Contains(item.Template.ObjectId))
					library = this.libraryDatabase.GetLibrary(descriptor);
			}
			return TemplatePackageDataObject.BuildDragDropTemplatePackage(this.libraryDatabase.GetTemplate(item.Template), library, this.libraryDatabase);
		}

		/// <summary>Pastes a dropped template package onto the page at the given screen point.</summary>
		private void DropTemplatePackage(IDataObject data, Point screenPoint)
		{
			// The screen point is turned into viewer client coordinates, then into a world point
			// in the page's units at the viewer's DPI, where the template is pasted.
			Template template = TemplatePackageDataObject.GetTemplatePackageObject(data);
			IxdaLio.DesktopHost.PageViewer viewer = this.host.PageViewer;
			Point client = viewer.PointToClient(screenPoint);
			Point2D location = viewer.ControlToWorld(new Point2D(client, viewer.DpiX, viewer.DpiY, viewer.Page.PageUnitType));
			ClipboardFunctionality.PasteTemplate(viewer.Page, template, location);
			// Refreshes the grid after the paste.
			ShowSelection();
		}

		/// <summary>The library the panel drops templates into (made when there is none).</summary>
		public Library TargetLibrary()
		{
			// Creates a library named "Library" when the database has none, so there is a first
			// library to return.
			if (this.libraryDatabase.LibraryObjects.Count == 0)
				this.libraryDatabase.CreateLibrary("Library", "Library");
			return this.libraryDatabase.GetLibrary(this.libraryDatabase.LibraryObjects[0]);
		}

		private void libraryList_ItemDrag(object sender, ItemDragEventArgs e)
		{
			this.libraryList.DoDragDrop(BuildTemplatePackage(e.Item as LibraryItem), DragDropEffects.Copy | DragDropEffects.Move);
		}

		/// <summary>The effect of a drop; with no library yet, that of a drop into a new one (made only by the drop).</summary>
		private void libraryList_DragOver(object sender, DragEventArgs e)
		{
			// The new Library() built here is not added to the database, so hovering creates
			// nothing.
			Library library = this.libraryDatabase.LibraryObjects.Count > 0 ? TargetLibrary() : new Library();
			// Anything that is not a template package is refused; otherwise the database picks the
			// effect from the key state and the allowed effects.
			e.Effect = TemplatePackageDataObject.IsTemplatePackage(e.Data)
				? this.libraryDatabase.GetTemplatePackageDragEffect(library, e.Data, (DragKeyStates)e.KeyState, e.AllowedEffect)
				: DragDropEffects.None;
		}

		private void libraryList_DragDrop(object sender, DragEventArgs e)
		{
			// The effect chosen during DragOver decides how the database handles the drop.
			this.libraryDatabase.HandleTemplatePackageDrop(TargetLibrary(), e.Data, e.Effect);
		}

		private void libraryDatabase_TemplateCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			FillLibraryList();
		}

		private void host_DragOver(object sender, DragEventArgs e)
		{
			// Only template packages get Copy; anything else keeps the effect the event came with.
			if (TemplatePackageDataObject.IsTemplatePackage(e.Data))
				e.Effect = DragDropEffects.Copy;
		}

		private void host_DragDrop(object sender, DragEventArgs e)
		{
			// e.X and e.Y are screen coordinates, converted in DropTemplatePackage.
			if (TemplatePackageDataObject.IsTemplatePackage(e.Data))
				DropTemplatePackage(e.Data, new Point(e.X, e.Y));
		}

		private void libraryExport_Click(object sender, EventArgs e)
		{
			this.libraryDatabase.ExportLibrary();
		}

		private void libraryImport_Click(object sender, EventArgs e)
		{
			this.libraryDatabase.ImportLibrary();
		}

		#endregion

		#region IEditorComponentContainer, IDocument

		public void EnsureComponentVisible(string componentName)
		{
			// Components without a control, such as CommandManager, are skipped.
			if (this.editorComponents.Contains(componentName) && this.editorComponents[componentName].ComponentUserInterface != null)
			{
				this.editorComponents[componentName].ComponentUserInterface.Visible = true;
				this.editorComponents[componentName].ComponentUserInterface.Focus();
			}
		}

		public bool FeatureEnabled(string unitName, string subUnitName, string featureName)
		{
			return this.applicationFunctionality.FeatureEnabled(unitName, subUnitName, featureName);
		}

		public void RaiseVisualStyleChanged()
		{
			if (VisualStyleChanged != null)
				VisualStyleChanged(this, EventArgs.Empty);
		}

		public IApplicationFunctionality ApplicationFunctionality
		{
			get { return this.applicationFunctionality; }
		}

		public IDocument EditorActiveDocument
		{
			// The form is its own active document, so DocumentName is read from it.
			get { return this; }
		}

		public EditorComponentDictionary EditorComponents
		{
			get { return this.editorComponents; }
		}

		public EditorStatusDictionary EditorStatus
		{
			get { return this.editorStatus; }
		}

		public Guid InstanceId
		{
			get { return this.instanceId; }
		}

		public Control TopLevelForm
		{
			get { return this; }
		}

		public IUserInterfaceProvider UserInterfaceProvider
		{
			get { return this.userInterfaceProvider; }
		}

		public string DocumentName
		{
			// "Untitled" until the document is saved or opened; after that, the file name without
			// its folder, so docs\plan.diagram gives plan.diagram.
			get { return this.fileName != null ? Path.GetFileName(this.fileName) : "Untitled"; }
		}

		#endregion

		#region Parts (for the tests)

		public Host Host
		{
			get { return this.host; }
		}

		public PropertyGrid PropertyGrid
		{
			get { return this.propertyGrid; }
		}

		public LibraryListControl LibraryList
		{
			get { return this.libraryList; }
		}

		public LibraryDatabase LibraryDatabase
		{
			get { return this.libraryDatabase; }
		}

		public UndoManager UndoManager
		{
			get { return this.undoManager; }
		}

		#endregion
	}
}
