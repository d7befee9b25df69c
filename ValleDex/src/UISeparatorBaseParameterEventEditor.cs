/*
 * Property-grid editor that opens a modal separations dialog for the selected unit and writes the
 * edited list back onto it. EditValue tests the instance's type in order, and the first branch
 * that matches handles it. Separator and GasAbsorptionColumn open the dialog only for specific
 * Model values, and a hydrocyclone only in Phase mode, which uses the phase-separation form
 * instead. The edited property value itself is returned unchanged. PaintValue draws a bitmap
 * resource as the grid swatch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using DorvoTec;

namespace ValleDex
{
	public class UISeparatorBaseParameterEventEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an instance there is nothing to edit, so no editor button is shown.
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}
			return UITypeEditorEditStyle.None;
		}

		/// <summary>
		/// Refreshing all properties lets the grid pick up list changes made on the instance, since
		/// the returned value does not change.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object instance = context.Instance;
			if (instance is ISeparator)
			{
				SeparationsForm separationsForm = new SeparationsForm(instance);
				((ISeparator)instance).SeparationsList = separationsForm.SeparationsList;
				separationsForm.ShowDialog();
			}
			else if (instance is Separator)
			{
				Separator separator = (Separator)instance;
				if (separator.Model == eSeparationModel.Basic || separator.Model == eSeparationModel.Multiple)
				{
					SeparationsForm separationsForm2 = new SeparationsForm(instance);
					separationsForm2.ShowDialog();
					((ISeparator)instance).SeparationsList = separationsForm2.SeparationsList;
				}
			}
			else if (instance is GasAbsorptionColumn)
			{
				GasAbsorptionColumn gasAbsorptionColumn = (GasAbsorptionColumn)instance;
				if (gasAbsorptionColumn.Model == eGasAbsorptionModelPFD.Recovery3to1 || gasAbsorptionColumn.Model == eGasAbsorptionModelPFD.Recovery5to1)
				{
					SeparationsForm separationsForm3 = new SeparationsForm(instance);
					separationsForm3.ShowDialog();
					((ISeparator)instance).SeparationsList = separationsForm3.SeparationsList;
				}
			}
			else if (instance is HydrocycloneBase && ((HydrocycloneBase)instance).CycloneModel == eHydrocycloneModel.Phase)
			{
				PhaseSeparationForm phaseSeparationForm = new PhaseSeparationForm(instance);
				phaseSeparationForm.ShowDialog();
				((IPhaseSeparator)instance).PhaseSeparationsList = phaseSeparationForm.PhaseSeparationsList;
			}
			// Returns the incoming value; the edits land on the instance's lists, not on this
			// property's value.
			return value;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// Loaded from an embedded resource located by UIParameterEventEditor's assembly and
			// namespace, then drawn stretched to the full cell bounds.
			Image image = new Bitmap(typeof(UIParameterEventEditor), "Resources.Images.Parameters.bmp");
			Rectangle destRect = default(Rectangle);
			destRect.Height = e.Bounds.Height;
			destRect.Width = e.Bounds.Height;
			e.Graphics.DrawImage(image, e.Bounds);
		}
	}
}
