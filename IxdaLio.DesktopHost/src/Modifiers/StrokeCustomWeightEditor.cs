/*
 * A modal dialog for entering a stroke weight as a number plus a measurement unit. The constructor
 * lists every MeasurementUnitType value in the combo box, and the text box and combo handlers copy
 * user input into currentWeightValue and currentWeightType. The CurrentWeight setter pushes a
 * value into both controls, and the getter builds a MeasurementUnit from the two fields. Text that
 * does not parse is stored as NaN and disables OK.
 */
namespace IxdaLio.DesktopHost.Modifiers
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using IxdaLio.DrariRix.Measurement;

	/// <summary>
	/// Stroke Custom Weight Editor class.
	/// </summary>
	public class StrokeCustomWeightEditor : System.Windows.Forms.Form
	{

		/// <summary>
		/// Cancel button.
		/// </summary>
		private System.Windows.Forms.Button cancelButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// The current weight value.
		/// </summary>
		private double currentWeightValue;

		/// <summary>
		/// The current weight measurement unit type.
		/// </summary>
		private MeasurementUnitType currentWeightType = MeasurementUnitType.Millimeter;
		
		/// <summary>
		/// OK button.
		/// </summary>
		private System.Windows.Forms.Button okButton;

		/// <summary>
		/// Unit type combo box control.
		/// </summary>
		private System.Windows.Forms.ComboBox unitComboBox;

		/// <summary>
		/// Weight label control.
		/// </summary>
		private System.Windows.Forms.Label weightLabel;

		/// <summary>
		/// Weight text box control.
		/// </summary>
		private System.Windows.Forms.TextBox weightTextBox;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public StrokeCustomWeightEditor()
		{
			InitializeComponent();

			foreach(MeasurementUnitType unitType in Enum.GetValues(typeof(MeasurementUnitType)))
			{
				this.unitComboBox.Items.Add(unitType);
			}
		}

		/// <summary>
		/// Handle the ComboBox SelectedIndexChanged event.
		/// </summary>
		private void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			MeasurementUnitType newValue = (MeasurementUnitType)unitComboBox.SelectedItem;

			if(newValue != this.currentWeightType)
			{
				this.currentWeightType = (MeasurementUnitType)unitComboBox.SelectedItem;
			}
		}

		/// <summary>
		/// Handle the TextBox TextChanged event.
		/// </summary>
		private void weightTextBox_TextChanged(object sender, EventArgs e)
		{
			double newValue = double.NaN;

			try
			{
				newValue = double.Parse(weightTextBox.Text);
				okButton.Enabled = true;
			}
			catch
			{
				// NaN marks unparsable text, so the CurrentWeight getter returns
				// MeasurementUnit.Empty.
				newValue = double.NaN;
				okButton.Enabled = false;
			}
			
			// NaN compares unequal to every value, including NaN, so a failed parse is always
			// stored.
			if(newValue != this.currentWeightValue)
			{
				this.currentWeightValue = newValue;
			}
		}

		/// <summary>
		/// The current weight as a MeasurementUnit.
		/// </summary>
		public MeasurementUnit CurrentWeight
		{
			get
			{
				if(double.IsNaN(this.currentWeightValue))
				{
					return MeasurementUnit.Empty;
				}
				return new MeasurementUnit(this.currentWeightValue, this.currentWeightType);
			}
			set
			{
				// The null check makes the combo show a unit on the first set, even when the
				// incoming unit matches the Millimeter default.
				if(value.UnitType != this.currentWeightType || this.unitComboBox.SelectedItem == null)
				{
					this.currentWeightType = value.UnitType;
					this.unitComboBox.SelectedItem = this.currentWeightType;
				}

				if(value.Value != this.currentWeightValue)
				{
					this.currentWeightValue = value.Value;
					// Setting Text fires weightTextBox_TextChanged, which reparses the formatted
					// text and re-enables OK. The stored value therefore ends up rounded to two
					// decimals; for example, 1.234 is shown as 1.23 and stored as 1.23.
					this.weightTextBox.Text = this.currentWeightValue.ToString("N2");
				}
			}
		}

		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if(disposing)
				{
					if(components != null)
					{
						components.Dispose();
						components = null;
					}
				}
			}
			finally
			{
				// The finally block runs base disposal even if disposing the components throws.
				base.Dispose( disposing );
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.weightLabel = new System.Windows.Forms.Label();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.weightTextBox = new System.Windows.Forms.TextBox();
			this.unitComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// weightLabel
			// 
			this.weightLabel.Location = new System.Drawing.Point(16, 16);
			this.weightLabel.Name = "weightLabel";
			this.weightLabel.Size = new System.Drawing.Size(56, 32);
			this.weightLabel.TabIndex = 0;
			this.weightLabel.Text = "&Weight:";
			this.weightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(232, 8);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 4;
			this.okButton.Text = "&OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(232, 38);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "&Cancel";
			// 
			// weightTextBox
			// 
			this.weightTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.weightTextBox.Location = new System.Drawing.Point(80, 21);
			this.weightTextBox.Name = "weightTextBox";
			this.weightTextBox.Size = new System.Drawing.Size(32, 20);
			this.weightTextBox.TabIndex = 2;
			this.weightTextBox.Text = "";
			this.weightTextBox.TextChanged += new System.EventHandler(this.weightTextBox_TextChanged);
			// 
			// unitComboBox
			// 
			this.unitComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.unitComboBox.Location = new System.Drawing.Point(112, 20);
			this.unitComboBox.Name = "unitComboBox";
			this.unitComboBox.Size = new System.Drawing.Size(112, 21);
			this.unitComboBox.TabIndex = 3;
			this.unitComboBox.SelectedIndexChanged += new System.EventHandler(this.unitComboBox_SelectedIndexChanged);
			// 
			// StrokeCustomWeightEditor
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(314, 78);
			this.Controls.Add(this.unitComboBox);
			this.Controls.Add(this.weightTextBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.weightLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "StrokeCustomWeightEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Custom Weight...";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
