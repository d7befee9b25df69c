/*
 * A modal dialog that lists a library's templates as check boxes and returns the ones left
 * checked. On load, each key in library.Templates is looked up in libraryDatabase.TemplateObjects,
 * wrapped in an ExportTemplateItem and added already checked. The Select All and Select None
 * buttons and the ItemChecked handler keep the OK, Select All and Select None buttons enabled to
 * match the number of checked items. After the dialog closes, the caller reads SelectedTemplates,
 * which is built from the checked items at that moment. Both the database and the library come
 * from the constructor and must be usable by the time the form loads.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Library {
  [Description( "Library Export Template Selector class." )]
  public class LibraryExportTemplateSelector : System.Windows.Forms.Form {
    private System.Windows.Forms.Button bSelectAll;
    private System.Windows.Forms.Button bSelectNone;
    [Description( "The cancel button." )]
    private System.Windows.Forms.Button cancelButton;
    [Description( "Required designer variable." )]
    private System.ComponentModel.Container components;
    [Description( "The item column header for the list view." )]
    private System.Windows.Forms.ColumnHeader itemColumnHeader;
    [Description( "The library for the library export." )]
    private Library library;
    [Description( "The system library database." )]
    private LibraryDatabase libraryDatabase;
    [Description( "The ok button." )]
    private System.Windows.Forms.Button okButton;
    [Description( "The list view for the templates." )]
    private System.Windows.Forms.ListView templateList;
    [Description( "The template list label." )]
    private System.Windows.Forms.Label templateListLabel;
    //---------------------------------------------------------------------------
    // Methods
    //---------------------------------------------------------------------------
    [Description( "Constructor." )]
    public LibraryExportTemplateSelector( LibraryDatabase libraryDatabase, Library library ) {
      // Required for Windows Form Designer support
      InitializeComponent();
      // Set the primary values
      this.libraryDatabase = libraryDatabase;
      this.library         = library;
    }
    private void bSelectAll_Click( object sender, EventArgs e ) {
      // Changing Checked on each item raises ItemChecked each time; the button states set after
      // the loop are the final ones.
      foreach( ExportTemplateItem item in templateList.Items ) {
        item.Checked = true;
      }
      bSelectAll.Enabled  = false;
      bSelectNone.Enabled = true;
      okButton.Enabled    = true;
    }
    private void bSelectNone_Click( object sender, EventArgs e ) {
      foreach( ExportTemplateItem item in templateList.Items ) {
        item.Checked = false;
      }
      bSelectAll.Enabled  = true;
      bSelectNone.Enabled = false;
      okButton.Enabled    = false;
    }
    [Description( "Handle the Load event for the form." )]
    protected override void OnLoad( EventArgs e ) {
      base.OnLoad( e );
      // Add the list view items for each template
      foreach( Guid key in library.Templates ) {
        // Every template starts checked, so with at least one template OK and Select None open
        // enabled and Select All opens disabled.
        LibraryObjectDescriptor template = libraryDatabase.TemplateObjects[key];
        ExportTemplateItem      item     = new ExportTemplateItem( template );
        item.Checked = true;
        templateList.Items.Add( item );
      }
      // Enable the appropriate controls
      okButton.Enabled    = templateList.CheckedItems.Count > 0;
      bSelectNone.Enabled = templateList.CheckedItems.Count > 0;
      // One item is added per key, so library.Templates.Count equals the item count; with 3
      // templates and 2 checked, 2 < 3 enables Select All.
      bSelectAll.Enabled  = templateList.CheckedItems.Count < library.Templates.Count;
    }
    [Description( "Handle the ItemCheck event for the template list." )]
    private void templateList_ItemChecked( object sender, ItemCheckedEventArgs e ) {
      // ItemChecked is raised after the check state changes, so CheckedItems already includes the
      // item just toggled.
      okButton.Enabled    = templateList.CheckedItems.Count > 0;
      bSelectNone.Enabled = templateList.CheckedItems.Count > 0;
      bSelectAll.Enabled  = templateList.CheckedItems.Count < library.Templates.Count;
    }
    //---------------------------------------------------------------------------
    // Properties
    //---------------------------------------------------------------------------
    [Description( "The StringCollection of selected template names." )]
    public LibraryObjectCollection SelectedTemplates {
      get {
        // A new collection is built on each read, in list order, and is empty when nothing is
        // checked.
        LibraryObjectCollection names = new LibraryObjectCollection();
        foreach( ExportTemplateItem item in templateList.CheckedItems ) {
          names.Add( item.Descriptor );
        }
        return( names );
      }
    }
    //---------------------------------------------------------------------------
    // Windows Form Designer generated code
    //---------------------------------------------------------------------------
    [Description( "Clean up any resources being used." )]
    protected override void Dispose( bool disposing ) {
      // The finally block makes sure the base form is disposed even if disposing the components
      // throws.
      try {
        if ( disposing ) {
          if ( components != null ) {
            components.Dispose();
            components = null;
          }
        }
      }
      finally {
        base.Dispose( disposing );
      }
    }
    /// <summary>
    /// OK and Cancel close the dialog through their DialogResult values, and Enter and Escape map
    /// to them; with no control box these buttons are the way to close it.
    /// </summary>
    [Description( "Required method for Designer support" )]
    private void InitializeComponent() {
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.templateListLabel = new System.Windows.Forms.Label();
      this.templateList = new System.Windows.Forms.ListView();
      this.itemColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.bSelectAll = new System.Windows.Forms.Button();
      this.bSelectNone = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      // okButton
      //
      this.okButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.okButton.Location = new System.Drawing.Point( 392, 8 );
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size( 96, 24 );
      this.okButton.TabIndex = 2;
      this.okButton.Text = "&OK";
      //
      // cancelButton
      //
      this.cancelButton.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.cancelButton.Location = new System.Drawing.Point( 392, 40 );
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size( 96, 24 );
      this.cancelButton.TabIndex = 3;
      this.cancelButton.Text = "&Cancel";
      //
      // templateListLabel
      //
      this.templateListLabel.Location = new System.Drawing.Point( 8, 8 );
      this.templateListLabel.Name = "templateListLabel";
      this.templateListLabel.Size = new System.Drawing.Size( 360, 16 );
      this.templateListLabel.TabIndex = 0;
      this.templateListLabel.Text = "Choose the &templates to export...";
      //
      // templateList
      //
      this.templateList.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
                  | System.Windows.Forms.AnchorStyles.Left )
                  | System.Windows.Forms.AnchorStyles.Right ) ) );
      this.templateList.CheckBoxes = true;
      this.templateList.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
                    this.itemColumnHeader} );
      this.templateList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.templateList.Location = new System.Drawing.Point( 8, 24 );
      this.templateList.Name = "templateList";
      this.templateList.Size = new System.Drawing.Size( 376, 256 );
      this.templateList.TabIndex = 1;
      this.templateList.View = System.Windows.Forms.View.Details;
      this.templateList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler( this.templateList_ItemChecked );
      //
      // itemColumnHeader
      //
      this.itemColumnHeader.Text = "Items";
      this.itemColumnHeader.Width = 356;
      //
      // bSelectAll
      //
      this.bSelectAll.Location = new System.Drawing.Point( 392, 176 );
      this.bSelectAll.Name = "bSelectAll";
      this.bSelectAll.Size = new System.Drawing.Size( 96, 24 );
      this.bSelectAll.TabIndex = 4;
      this.bSelectAll.Text = "Select All";
      this.bSelectAll.Click += new System.EventHandler( this.bSelectAll_Click );
      //
      // bSelectNone
      //
      this.bSelectNone.Location = new System.Drawing.Point( 392, 208 );
      this.bSelectNone.Name = "bSelectNone";
      this.bSelectNone.Size = new System.Drawing.Size( 96, 24 );
      this.bSelectNone.TabIndex = 5;
      this.bSelectNone.Text = "Select None";
      this.bSelectNone.Click += new System.EventHandler( this.bSelectNone_Click );
      //
      // LibraryExportTemplateSelector
      //
      this.AcceptButton = this.okButton;
      this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size( 496, 292 );
      this.ControlBox = false;
      this.Controls.Add( this.bSelectNone );
      this.Controls.Add( this.bSelectAll );
      this.Controls.Add( this.templateList );
      this.Controls.Add( this.templateListLabel );
      this.Controls.Add( this.okButton );
      this.Controls.Add( this.cancelButton );
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size( 504, 300 );
      this.Name = "LibraryExportTemplateSelector";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Export Template Selection";
      this.ResumeLayout( false );
    }
  }
}
