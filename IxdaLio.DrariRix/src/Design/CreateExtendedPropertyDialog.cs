using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	///<summary>
	/// Dialog that lets the user create a new extended property with a name, a type and a default value.
	///</summary>
	internal sealed class CreateExtendedPropertyDialog : System.Windows.Forms.Form
	{

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.Label labelType;
		private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.Label labelValue;


		/// <summary>
		/// Shared by every dialog instance and filled once by the static constructor.
		/// </summary>
		private static Hashtable StandardPropertyTypes;


		private Hashtable customPropertyTypes;
		private PropertyBag propertyBag;
		private PropertyBagEntryDescriptor instantiatedExtendedProperty;



		static CreateExtendedPropertyDialog()
		{
			// Keys compare ignoring case under the current culture, so "datetime" finds the
			// "DateTime" entry; every ContainsKey on this table follows that rule.
			StandardPropertyTypes = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
			StandardPropertyTypes["string"] = typeof(String);
			StandardPropertyTypes["int"] = typeof(int);
			StandardPropertyTypes["float"] = typeof(float);
			StandardPropertyTypes["double"] = typeof(double);
			StandardPropertyTypes["boolean"] = typeof(bool);
			StandardPropertyTypes["DateTime"] = typeof(DateTime);
			StandardPropertyTypes["MeasurementUnit"] = typeof(MeasurementUnit);
			StandardPropertyTypes["MeasurementUnitExtended"] = typeof(MeasurementUnitExtended);
			StandardPropertyTypes["Angle"] = typeof(Angle);
			StandardPropertyTypes["Point2D"] = typeof(Point2D);
			StandardPropertyTypes["Point2DExtended"] = typeof(Point2DExtended);
			StandardPropertyTypes["Size2D"] = typeof(Size2D);
			StandardPropertyTypes["Margins2D"] = typeof(Margins2D);
			StandardPropertyTypes["Margins2DExtended"] = typeof(Margins2DExtended);
			StandardPropertyTypes["Rectangle2D"] = typeof(Rectangle2D);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer components only when called from Dispose, not from the
			// finalizer.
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
				// The base form is disposed even if disposing the components throws.
				base.Dispose(disposing);
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.labelType = new System.Windows.Forms.Label();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.labelValue = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(17, 26);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(39, 16);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name";
			// 
			// tbName
			// 
			this.tbName.Location = new System.Drawing.Point(72, 24);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(232, 20);
			this.tbName.TabIndex = 1;
			this.tbName.Text = "";
			// 
			// labelType
			// 
			this.labelType.Location = new System.Drawing.Point(16, 67);
			this.labelType.Name = "labelType";
			this.labelType.Size = new System.Drawing.Size(32, 16);
			this.labelType.TabIndex = 2;
			this.labelType.Text = "Type";
			// 
			// cbType
			// 
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.Location = new System.Drawing.Point(72, 64);
			this.cbType.MaxDropDownItems = 20;
			this.cbType.Name = "cbType";
			this.cbType.Size = new System.Drawing.Size(232, 21);
			this.cbType.Sorted = true;
			this.cbType.TabIndex = 3;
			// 
			// buttonOk
			// 
			this.buttonOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOk.Location = new System.Drawing.Point(56, 176);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(80, 24);
			this.buttonOk.TabIndex = 7;
			this.buttonOk.Text = "Ok";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(192, 176);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 24);
			this.buttonCancel.TabIndex = 8;
			this.buttonCancel.Text = "Cancel";
			// 
			// groupBox1
			// 
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 144);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(304, 8);
			this.groupBox1.TabIndex = 6;
			this.groupBox1.TabStop = false;
			// 
			// tbValue
			// 
			this.tbValue.Location = new System.Drawing.Point(72, 104);
			this.tbValue.Name = "tbValue";
			this.tbValue.Size = new System.Drawing.Size(232, 20);
			this.tbValue.TabIndex = 5;
			this.tbValue.Text = "";
			// 
			// labelValue
			// 
			this.labelValue.Location = new System.Drawing.Point(16, 104);
			this.labelValue.Name = "labelValue";
			this.labelValue.Size = new System.Drawing.Size(39, 16);
			this.labelValue.TabIndex = 4;
			this.labelValue.Text = "Value";
			// 
			// CreateExtendedPropertyDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(328, 221);
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.labelValue);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.cbType);
			this.Controls.Add(this.labelType);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.labelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CreateExtendedPropertyDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create new property";
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// Parameterless constructor required by the windows form designer.
		/// </summary>
		private CreateExtendedPropertyDialog()
		{
			// required for windows form designer
		}

		/// <summary>
		/// Constructs the create new property dialog offering the standard property types only.
		/// </summary>
		/// <param name="propertyBag">Property bag containing the property names collection this property will
		/// be added to.</param>
		public CreateExtendedPropertyDialog(PropertyBag propertyBag)
		{
			if (propertyBag == null)
			{
				throw new ArgumentNullException("propertyBag");
			}

			this.propertyBag = propertyBag;
			// With no custom table, only the standard types are offered and looked up.
			customPropertyTypes = null;			// no action will be taken for this parameter
			// InitializeComponent must run first because it creates cbType, which
			// PopulateTypeComboBox fills.
			InitializeComponent();
			PopulateTypeComboBox();
		}

		/// <summary>
		/// Constructs the create new property dialog.
		/// </summary>
		/// <param name="propertyBag">Property bag containing the property names collection this property will
		/// be added to.</param>
		/// <param name="customPropertyTypes">A collection of names or user friendly names mapped to custom system.type
		/// objects to use in the scope of this dialog. All types in this collection must be late bindable (on availible
		/// on run time) along with custom parsers for them, that are required to properly instantiate the name
		/// because custom parser will convert type names entered by user in the name type combo box.
		/// </param>
		public CreateExtendedPropertyDialog(PropertyBag propertyBag, Hashtable customPropertyTypes)
		{
			if (propertyBag == null)
			{
				throw new ArgumentNullException("propertyBag");
			}

			this.propertyBag = propertyBag;
			// May be null. Its keys must be strings because PopulateTypeComboBox casts each key to
			// string.
			this.customPropertyTypes = customPropertyTypes;
			InitializeComponent();
			PopulateTypeComboBox();
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			string name = tbName.Text;
			// Only an empty name is rejected here; a whitespace-only name passes.
			if (name.Length == 0)
			{
				// Outside an interactive session no message is shown, and the dialog stays open
				// with no result.
				if (Environment.UserInteractive)
				{
					MessageBox.Show(
						"Cannot create new property.\nNon-empty property name must be specified!",
						this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error
					);
				}
			}
			else if (propertyBag.HasPropertyValue(name) && !propertyBag.IsEditableProperty(name))
			{
				// Reached when the name exists and is not editable; an existing editable name
				// falls through and is created again.
				if (Environment.UserInteractive)
				{
					MessageBox.Show(
						"Cannot create new property.\nA hidden property under '" + name + "' name already exists!",
						this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation
					);
				}
			}
			else
			{
				// Retrieve type in accordancw with selected step
				string typeLabel = cbType.Text;
				// cbType is a DropDownList filled only from the two tables, so the selected label
				// is expected to be found in one of them.
				Type runTimeType = null;
				// Standard types win over custom ones with the same label, which matches
				// PopulateTypeComboBox hiding such custom entries.
				if (StandardPropertyTypes.ContainsKey(typeLabel))
				{
					runTimeType = (Type)StandardPropertyTypes[typeLabel];
				}
				else if (customPropertyTypes != null
					&& customPropertyTypes.ContainsKey(typeLabel))
				{
					runTimeType = (Type)customPropertyTypes[typeLabel];
				}

				// Retrieve and instantiate default object
				string valueStr = tbValue.Text;
				TypeConverter converter = TypeDescriptor.GetConverter(runTimeType);
				if (converter == null)
				{
					if (Environment.UserInteractive)
					{
						MessageBox.Show(
							string.Format("{0} does not have TypeConverter that is capable of converting the specified value from the string!", typeLabel),
							this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error
						);
					}
				}
				else
				{
					object value = null;
					try
					{
						value = converter.ConvertFromString(valueStr);
					}
					catch (Exception ex)
					{
						if (Environment.UserInteractive)
						{
							MessageBox.Show(
								string.Format("Conversion failed: {0}", ex.Message),
								this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error
							);
						}
						// On a failed conversion the dialog stays open so the user can correct the
						// value.
						return;
					}

					// Create new instance of this class, since it represents user choice. Normally we just return DialogResult == OK to let
					// user subscribe to this event and get required keylabel, but in this case we break convention and instantiate the prop.
					// This is due to convinience: we would need to have typeConverter object along with default object and combo box index
					// field before we can create this object.
					// We don't want to keep the other information in class member variables, thus instantiating the class here we only need
					// to store instantiation state - Instantiated property - and then use it.

					// Remember that byte arrays cannot be represented as a string, so they will have null value descriptor
					if (value != null || runTimeType.IsClass)
					{
						// A null value is accepted only for reference types. For a value type such
						// as int, a null result is refused by the else branch.
						instantiatedExtendedProperty = new PropertyBagEntryDescriptor(
							propertyBag.GetType(), name, runTimeType, true, true, value);
						// DialogResult is set before Close so the caller of ShowDialog sees OK.
						// This is the only path that sets InstantiatedExtendedProperty.
						DialogResult = DialogResult.OK;
						Close();
					}
					else
					{
						if (Environment.UserInteractive)
						{
							MessageBox.Show(
								string.Format("Specified value string does not represent valid {0} value!", typeLabel),
								this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error
							);
						}
					}
				}
			}
		}


		/// <summary>
		/// cbType.Sorted is true, so index 0 is the alphabetically first label, not the first one
		/// added.
		/// </summary>
		private void PopulateTypeComboBox()
		{
			// Clear items collection from default values
			cbType.Items.Clear();

			// Add all types from Standard types controllers
			foreach(DictionaryEntry stdKvp in StandardPropertyTypes)
			{
				// Each key is cast to string; a non-string key throws InvalidCastException.
				cbType.Items.Add((string)stdKvp.Key);
			}

			// Add custom types whose names are not already taken by standard types.
			if (customPropertyTypes != null)
			{
				foreach(DictionaryEntry otherKvp in customPropertyTypes)
				{
					// A custom key that matches a standard name, ignoring case, is not listed
					// because lookup would resolve it to the standard type anyway.
					if (!StandardPropertyTypes.ContainsKey((string)otherKvp.Key))
					{
						cbType.Items.Add((string)otherKvp.Key);
					}
				}
			}

			// Set the first item in types as default
			cbType.SelectedIndex = 0;
		}
		

		/// <summary>
		/// Gets the instantiated extended property after the dialog sucessfuly completes..
		/// </summary>
		public PropertyBagEntryDescriptor InstantiatedExtendedProperty
		{
			// Null until OK succeeds with valid input.
			get
			{
				return instantiatedExtendedProperty;
			}
		}

	}
}
