/*
 * A modal dialog that loads an assembly from each code-base path it is given and shows each one as
 * a checked row. It returns the names of the rows that are still checked. OK and Cancel close it
 * with the matching DialogResult, so the caller reads SelectedAssemblyNames after an OK result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Dialog for choosing which type assemblies to export.
	/// </summary>
	[Description("Library Export Assembly Selector class.")]
	public class LibraryExportAssemblySelector : System.Windows.Forms.Form
	{
		[Description("The assembly list view.")]
		private System.Windows.Forms.ListView assemblyList;

		[Description("The assembly list label.")]
		private System.Windows.Forms.Label assemblyListLabel;

		[Description("The array of assembly names.")]
		private System.Collections.ArrayList assemblyNames;

		[Description("The cancel button.")]
		private System.Windows.Forms.Button cancelButton;

		[Description("Required designer variable.")]
		private System.ComponentModel.Container components;

		[Description("The item column header for the assembly list.")]
		private System.Windows.Forms.ColumnHeader itemColumnHeader;

		[Description("The ok button.")]
		private System.Windows.Forms.Button okButton;

		[Description("Clean up any resources being used.")]
		protected override void Dispose( bool disposing )
		{
			// base.Dispose sits in finally, so the form's own cleanup runs even if disposing the
			// container throws.
			try
			{
				if( disposing )
				{
					if (components != null)
					{
						components.Dispose();
						components=null;
					}
				}
			}
			finally
			{
				base.Dispose( disposing );
			}
		}

		[Description("Required method for Designer support")]
		private void InitializeComponent()
		{
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.assemblyListLabel = new System.Windows.Forms.Label();
			this.assemblyList = new System.Windows.Forms.ListView();
			this.itemColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(392, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(96, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(392, 40);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(96, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "&Cancel";
			// 
			// assemblyListLabel
			// 
			this.assemblyListLabel.Location = new System.Drawing.Point(8, 8);
			this.assemblyListLabel.Name = "assemblyListLabel";
			this.assemblyListLabel.Size = new System.Drawing.Size(360, 16);
			this.assemblyListLabel.TabIndex = 0;
			this.assemblyListLabel.Text = "Choose the type &assemblies to export...";
			// 
			// assemblyList
			// 
			this.assemblyList.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.assemblyList.CheckBoxes = true;
			this.assemblyList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.itemColumnHeader});
			this.assemblyList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.assemblyList.Location = new System.Drawing.Point(8, 24);
			this.assemblyList.Name = "assemblyList";
			this.assemblyList.Size = new System.Drawing.Size(376, 256);
			this.assemblyList.TabIndex = 1;
			this.assemblyList.View = System.Windows.Forms.View.Details;
			// 
			// itemColumnHeader
			// 
			this.itemColumnHeader.Text = "Items";
			this.itemColumnHeader.Width = 356;
			// 
			// LibraryExportAssemblySelector
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(496, 292);
			this.ControlBox = false;
			this.Controls.Add(this.assemblyList);
			this.Controls.Add(this.assemblyListLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(504, 300);
			this.Name = "LibraryExportAssemblySelector";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Assembly Selection";
			this.ResumeLayout(false);

		}

		[Description("Constructor.")]
		public LibraryExportAssemblySelector(ArrayList assemblyNames) : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The list is only stored here; the assemblies are loaded later, in OnLoad, when the
			// form loads.
			this.assemblyNames = assemblyNames;
		}

		[Description("Handle the ItemCheck event for the assembly list.")]
		private void assemblyList_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			this.okButton.Enabled = (this.assemblyList.CheckedItems.Count > 0);
		}

		[Description("Handle the Load event for the form.")]
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad (e);

			// Each string is treated as a code base. The assembly is loaded from it, and its
			// AssemblyName backs a list item. Items start checked, so if the user changes nothing,
			// every assembly is selected.
			foreach (string str in this.assemblyNames)
			{
				AssemblyName assemblyName = new AssemblyName();
				assemblyName.CodeBase = str;
				ExportAssemblyItem item = new ExportAssemblyItem(AssemblyLoader.Load(assemblyName).GetName());
				item.Checked = true;
				this.assemblyList.Items.Add(item);
			}

			// An empty input list leaves nothing checked, so OK starts disabled and Cancel is the
			// only way to close the dialog.
			this.okButton.Enabled = (this.assemblyList.CheckedItems.Count > 0);
		}

		[Description("The ArrayList of selected assembly name objects.")]
		public ArrayList SelectedAssemblyNames
		{
			get
			{
				// A new list is built on each read, in list-view order. It holds AssemblyName
				// objects, not the path strings passed to the constructor.
				ArrayList names = new ArrayList();
				foreach (ExportAssemblyItem item in this.assemblyList.CheckedItems)
				{
					names.Add(item.AssemblyName);
				}
				return names;
			}
		}
	}
}
