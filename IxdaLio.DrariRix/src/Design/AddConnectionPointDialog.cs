/*
 * Shows a small modal form that builds one ConnectionPoint from a type and a position picked in
 * two drop-down lists. The constructor requires a destination collection, creates the controls and
 * then fills both lists, each with a default selection. Clicking Ok builds the point from the
 * current selections, sets the dialog result to OK and closes the form. Callers read
 * InstantiatedConnectionPoint afterwards; it stays null if the dialog is cancelled.
 */
#region using directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IxdaLio.Utility;

#endregion

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Dialog that creates a new connection point from a chosen type and position.
	/// </summary>
	internal sealed class AddConnectionPointDialog : System.Windows.Forms.Form
	{
		#region Private fields

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.ComboBox cbPosition;
		private System.Windows.Forms.ComboBox cbType;
        private System.ComponentModel.Container components = null;
		private ConnectionPointCollection destination;
		private System.Windows.Forms.GroupBox groupBox1;
        private ConnectionPoint instantiatedConnectionPoint;
		private System.Windows.Forms.Label labelPosition;
		private System.Windows.Forms.Label labelType;

		#endregion

		/// <summary>
		/// Because this constructor is private, the constructor that takes a destination is the
		/// only public way to create the dialog.
		/// </summary>
		private AddConnectionPointDialog() {}

		public AddConnectionPointDialog(ConnectionPointCollection destination)
		{
			if (destination == null)
				throw new ArgumentNullException("destination");

			this.destination = destination;

			// InitializeComponent must run before the populate methods, because they use cbType
			// and cbPosition, which are only created here.
			InitializeComponent();
			PopulateTypeComboBox();
			PopulatePositionComboBox();
		}

        #region Private methods

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// Both lists use the DropDownList style, so the user can only pick listed enum values
			// and these casts match what was added.
			instantiatedConnectionPoint = new ConnectionPoint((ConnectionPointType)cbType.SelectedItem, 
				(ElementPointPositionType)cbPosition.SelectedItem);

			DialogResult = DialogResult.OK;
			Close();
		}

		private void PopulateTypeComboBox()
		{
			cbType.Items.Clear();

			Array connectionPointTypes = Enum.GetValues(typeof(ConnectionPointType));
			ConnectionPointType defaultType = 
				(ConnectionPointType)DefaultValueHandler.GetValue(typeof(ConnectionPointType));
			bool defaultTypeSelected = false;

			// cbType is sorted, so Add returns the item's sorted position rather than i; that
			// returned index is what gets selected.
			for (int i=0; i < connectionPointTypes.Length; i++)
			{
				int index = cbType.Items.Add((ConnectionPointType)connectionPointTypes.GetValue(i));

				if ((ConnectionPointType)connectionPointTypes.GetValue(i) == defaultType)
				{
					cbType.SelectedIndex = index;
					defaultTypeSelected = true;
				}
			}
			// If the default type was not found among the enum values, the first sorted item is
			// selected instead.
			if (!defaultTypeSelected)
				cbType.SelectedIndex = 0;
		}

		private void PopulatePositionComboBox()
		{	
			cbPosition.Items.Clear();

			Array connectionPointPositions = Enum.GetValues(typeof(ElementPointPositionType));
			ElementPointPositionType defaultPosition = 
				(ElementPointPositionType)DefaultValueHandler.GetValue(typeof(ElementPointPositionType));
			bool defaultPositionSelected = false;

			for (int i=0; i < connectionPointPositions.Length ; i++)
			{
				// Custom is left out of the choices. If the default position is Custom, nothing
				// matches, and the fallback below selects index 0.
				if ((ElementPointPositionType)connectionPointPositions.GetValue(i) != ElementPointPositionType.Custom)
				{
					int index = cbPosition.Items.Add((ElementPointPositionType)connectionPointPositions.GetValue(i));
					
					if ((ElementPointPositionType)connectionPointPositions.GetValue(i) == defaultPosition)
					{
						cbPosition.SelectedIndex = index;
						defaultPositionSelected = true;
					}
				}
			}

			if (!defaultPositionSelected)
				cbPosition.SelectedIndex = 0;
		}

        #endregion

		#region Properties

		/// <summary>
		/// This stays null until Ok is clicked.
		/// </summary>
		public ConnectionPoint InstantiatedConnectionPoint
		{
			get { return instantiatedConnectionPoint; }
		}

		#endregion

		#region Clean up

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The finally block ensures the base form is disposed even if disposing the components
			// throws.
			try
			{
				if (disposing)
				{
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

		#endregion
     
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelType = new System.Windows.Forms.Label();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbPosition = new System.Windows.Forms.ComboBox();
			this.labelPosition = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelType
			// 
			this.labelType.Location = new System.Drawing.Point(16, 18);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(32, 16);
			this.labelType.TabIndex = 0;
			this.labelType.Text = "Type";
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.Location = new System.Drawing.Point(72, 16);
			this.cbType.MaxDropDownItems = 20;
			this.cbType.Name = "cbType";
			this.cbType.Size = new System.Drawing.Size(232, 21);
			this.cbType.Sorted = true;
			this.cbType.TabIndex = 1;
			// 
			// buttonOk
			// 
			this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOk.Location = new System.Drawing.Point(56, 128);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(80, 24);
			this.buttonOk.TabIndex = 5;
			this.buttonOk.Text = "Ok";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(192, 128);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 24);
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 96);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(304, 8);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			// 
			// cbPosition
			// 
			this.cbPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPosition.Location = new System.Drawing.Point(72, 56);
			this.cbPosition.MaxDropDownItems = 20;
			this.cbPosition.Name = "cbPosition";
			this.cbPosition.Size = new System.Drawing.Size(232, 21);
			this.cbPosition.TabIndex = 3;
			// 
			// labelPosition
			// 
			this.labelPosition.Location = new System.Drawing.Point(16, 58);
			this.labelPosition.Name = "labelPosition";
			this.labelPosition.Size = new System.Drawing.Size(48, 16);
			this.labelPosition.TabIndex = 2;
			this.labelPosition.Text = "Position";
			// 
			// AddConnectionPointDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 168);
			this.Controls.Add(this.cbPosition);
			this.Controls.Add(this.labelPosition);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.cbType);
			this.Controls.Add(this.labelType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddConnectionPointDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create new connection point";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
