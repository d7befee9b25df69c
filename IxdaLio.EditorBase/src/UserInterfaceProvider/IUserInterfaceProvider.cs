using System.ComponentModel;
using System.Windows.Forms;
#region

using System;
using System.Drawing;
using IxdaLio.EditorBase.CommandManager;
using Syncfusion.Windows.Forms.Tools;

#endregion

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// User Interface Provider interface.
   /// </summary>
   [Description("User Interface Provider interface.")]
   public interface IUserInterfaceProvider
   {
      /// <summary>
      /// The ribbon control where the content should appear.
      /// </summary>
      [Description("The ribbon control where the content should appear.")]
      RibbonControlAdv RibbonControlAdv { get; }

      /// <summary>
      /// Backstage for 2010 file menu items
      /// </summary>
      [Description("Backstage for 2010 file menu items")]
      BackStage BackStageObj { get; }

      /// <summary>
      /// The panel control where the content should appear.
      /// </summary>
      [Description("The panel control where the content should appear.")]
      Control ContentPanel { get; }

      #region Methods
      /// <summary>
      /// Adds a main menu item to the main menu.
      /// </summary>
      [Description("Adds a main menu item to the main menu.")]
      int AddMainMenuItem(IMenuItemBase menuItem, int index);

      /// <summary>
      /// Hack to sort colours.
      /// </summary>
      [Description("Hack to sort colours.")]
      void ResetRibbonBarColours();

      /// <summary>
      /// Adds a main menu item to the main menu.
      /// </summary>
      [Description("Adds a main menu item to the main menu.")]
      int AddMainMenuItemAfter(IMenuItemBase menuItem, IMenuItemBase existingItem);
      
      /// <summary>
      /// Clears the main menu of all the menu items.
      /// </summary>
      [Description("Clears the main menu of all the menu items.")]
      void ClearMainMenu();

      /// <summary>
      /// Completes the initialization for the user interface provider.
      /// </summary>
      [Description("Completes the initialization for the user interface provider.")]
      void CompleteInitialization();

      /// <summary>
      /// Creates a command menu item.
      /// </summary>
      [Description("Creates a command menu item.")]
      IMenuItem CreateCommandMenuItem(string text, Image imageIncoming, string description, EventHandler onClick);

      IMenuList CreateCommandMenuListItem(string text, Image imageIncoming, string description, EventHandler onSelectedIndexChanged);

      /// <summary>
      /// Creates a command tool strip button.
      /// </summary>
      [Description("Creates a command tool strip button.")]
      IToolbarButton CreateCommandToolStripButton(TextImageRelation textImageRelation, ToolStripItemDisplayStyle dispStyle, string text, string imageFilename, string description, EventHandler onClick, string accel);

      /// <summary>
      /// Creates a command tool strip button.
      /// </summary>
      [Description("Creates a command tool strip button.")]
      IToolbarButton CreateCommandOfficeSplitButton(TextImageRelation textImageRelation, ToolStripItemDisplayStyle dispStyle, string text, string imageFilename, string description, EventHandler onClick, EventHandler onClickDD, string accelerator);

      /// <summary>
      /// Creates a command tool strip button.
      /// </summary>
      [Description("Creates a command tool strip button.")]
      IToolbarButton CreateCommandToolStripDropDownButton(TextImageRelation textImageRelation, ToolStripItemDisplayStyle dispStyle, string text, string imageFilename, string description, EventHandler onClick, EventHandler onClickDD, string accel);

      /// <summary>
      /// Creates a command toolbar list.
      /// </summary>
      [Description("Creates a command toolbar list.")]
      IToolStripComboBox CreateCommandToolbarList(int width, string description, bool allowEdit, bool numbersOnly, EventHandler onSelectedIndexChanged, EventHandler onTextChanged, EventHandler onCancelText);

      /// <summary>
      /// Creates a file open menu item.
      /// </summary>
      [Description("Creates a file open menu item.")]
      IFileMenuItem CreateFileOpenMenuItem(string path, int index, EventHandler onClick);

      /// <summary>
      /// Creates a main menu item.
      /// </summary>
      [Description("Creates a main menu item.")]
      IMenuItem CreateMainMenuItem(string text);

      /// <summary>
      /// Creates a regular menu item.
      /// </summary>
      [Description("Creates a regular menu item.")]
      IMenuItem CreateMenuItem(string text, Image imageIncoming, string description, EventHandler onClick);

      /// <summary>
      /// Creates a menu list menu item.
      /// </summary>
      [Description("Creates a menu list menu item.")]
      IMenuList CreateMenuListItem(string text, Image imageIncoming, string description, EventHandler onSelectedIndexChanged);

      /// <summary>
      /// Creates a separator item.
      /// </summary>
      [Description("Creates a separator item.")]
      IMenuSeparator CreateSeparatorMenuItem();

      /// <summary>
      /// Creates a sub menu item.
      /// </summary>
      [Description("Creates a sub menu item.")]
      IMenuItem CreateSubMenuItem(string text);

      /// <summary>
      /// Gets the location of the given sender UI component.
      /// </summary>
      [Description("Gets the location of the given sender UI component.")]
      Point GetDropLocationOfSender(object sender);

      /// <summary>
      /// Initializes the user interface provider.
      /// </summary>
      [Description("Initializes the user interface provider.")]
      void Initialize();

      /// <summary>
      /// Inserts a status bar panel to the status bar.
      /// </summary>
      [Description("Inserts a status bar panel to the status bar.")]
      void InsertDynamicStatusBarPanel(string name, int index, int width, string text);

      /// <summary>
      /// Removes all the status bar panels from the status bar.
      /// </summary>
      [Description("Removes all the status bar panels from the status bar.")]
      void RemoveAllDynamicStatusBarPanels();

      /// <summary>
      /// Removes a status bar panel from the status bar.
      /// </summary>
      [Description("Removes a status bar panel from the status bar.")]
      void RemoveDynamicStatusBarPanel(string name);

      /// <summary>
      /// Sets the text of the main status bar panel.
      /// </summary>
      [Description("Sets the text of the main status bar panel.")]
      void SetMainStatusBarPanelText(string text);

      /// <summary>
      /// Sets the given menu item as the (MDI) window list parent menu item.
      /// </summary>
      [Description("Sets the given menu item as the (MDI) window list parent menu item.")]
      void SetWindowListMenuItem(IMenuItem menuItem);

      /// <summary>
      /// Updates a status bar panel in the status bar.
      /// </summary>
      [Description("Updates a status bar panel in the status bar.")]
      void UpdateDynamicStatusBarPanel(string name, int width, string text);

      /// <summary>
      /// Creates a tool strip tab item
      /// </summary>
      [Description("Creates a tool strip tab item")]
      Syncfusion.Windows.Forms.Tools.ToolStripTabItem CreateToolStripTabItem(string tabName, string accelerator);

      /// <summary>
      /// Adds a Tab item to the ribbon bar.
      /// </summary>
      [Description("Adds a Tab item to the ribbon bar.")]
      int AddRibbonTabItem(Syncfusion.Windows.Forms.Tools.ToolStripTabItem toolStripTabItem, string accelerator);

      /// <summary>
      /// Ctreates a ToolStripEx thingy.
      /// </summary>
      [Description("Ctreates a ToolStripEx thingy.")]
      Syncfusion.Windows.Forms.Tools.ToolStripEx CreateToolStripEx(string name, string text, int width);

      /// <summary>
      /// Ctreates a ToolStripPanelItem, these are used to group buttons etc.
      /// </summary>
      [Description("Ctreates a ToolStripPanelItem, these are used to group buttons etc.")]
      Syncfusion.Windows.Forms.Tools.ToolStripPanelItem CreateToolStripPanelItem(string name, bool groupedButtons, bool standardLayout);
      #endregion
   }
}
