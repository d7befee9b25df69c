/*
 * Provides a property-grid editor that offers a modal button for model parameters. On click it
 * picks a dialog by the kind of unit being edited (mill, screen, flotation cell, spiral
 * concentrator or magnetic separator) and by that unit's selected model. Each dialog is given the
 * unit instance itself, and the editor always hands back the original property value. A fixed
 * parameters bitmap is painted as the value's thumbnail.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using DorvoTec;
using System.Collections.Generic;

namespace ValleDex
{
    /// <summary>
    /// The UIPartitionCurveParameterPropertyEventEditor class summary.
    /// </summary>
    public class UIPartitionCurveParameterPropertyEventEditor : UITypeEditor
    {
        /// <summary>
        /// The modal button is offered only when there is an instance to edit; otherwise the
        /// property shows no editor button.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object currentObject;

            // EditValue relies on the context and its Instance being set, which is the same
            // condition under which GetEditStyle offers the button. The type checks run in order,
            // so an instance that matches more than one interface is handled by the first branch
            // it matches.
            currentObject = context.Instance;
            // For IMill interface
            if (currentObject is IMill)
            {
                // For constant partition Curves and User Defined Partition Curves
                if (((IMill)currentObject).MillingModel != eMillingModel.Model_1)
                {
                    // Mills whose model is Model_1 open no dialog at all.
                    MillingParametersForm millingParametersForm = new MillingParametersForm(currentObject);

                    if (millingParametersForm.ShowDialog() == DialogResult.OK)
                    {
                        List<BreakageAndSelectionFunction> bf = ((IMill)currentObject).BreakageList.BreakageFunctions;

                        // After OK, breakage functions whose Component is empty are removed. The
                        // i-- makes the loop recheck the slot that the next item slides into. For
                        // example, with [A, "", B], removal at i=1 sets i to 0, and the increment
                        // then checks B at index 1.
                        for (int i = 0; i < ((IMill)currentObject).BreakageList.BreakageFunctions.Count; i++)
                        {
                            BreakageAndSelectionFunction b = bf[i];

                            if (b.Component == "")
                            {
                                ((IMill)currentObject).BreakageList.BreakageFunctions.Remove(b);
                                i--;
                            }
                        }
                    }
                }
            }
            // For IScreen interface
            else if (currentObject is IScreen)
            {
                // For Sharp and Perfect models
                if (((IScreen)currentObject).Model == eScreenModel.Sharp || ((IScreen)currentObject).Model == eScreenModel.Perfect)
                {
                    // Cancelling returns the unchanged value, just as OK does. The dialog result
                    // only decides whether the rest of the branch runs. OperatingCurve and
                    // CutPoint screens open a separations form, and its result is ignored.
                    if (new PartitionCurveForm(currentObject).ShowDialog() != DialogResult.OK)
                        return value;
                }
                else if (((IScreen)currentObject).Model == eScreenModel.OperatingCurve || ((IScreen)currentObject).Model == eScreenModel.CutPoint)
                    new SeparationsForm(currentObject).ShowDialog();
            }
            // For IFlotationCell interface
            else if (currentObject is IFlotationCell)
            {
                // For brokemshire model.
                if (((IFlotationCell)currentObject).Model == eFlotationModel.Brokemshire)
                {
                    // A Brokemshire cell opens a separations form, and a Saleh cell opens a
                    // concentrate grade form.
                    if (new SeparationsForm(currentObject).ShowDialog() != DialogResult.OK)
                        return value;
                }
                else if (((IFlotationCell)currentObject).Model == eFlotationModel.Saleh)
                {
                    if (new ConcentrateGradeForm(currentObject).ShowDialog() != DialogResult.OK)
                        return value;
                }
                else if (((IFlotationCell)currentObject).Model == eFlotationModel.Klimpel
                    || ((IFlotationCell)currentObject).Model == eFlotationModel.FirstOrderKinetics
                    || ((IFlotationCell)currentObject).Model == eFlotationModel.Amelunxen)
                {
                    // The Klimpel, first-order kinetics and Amelunxen models share one rates form.
                    // It is set up for the specific model before it is shown.
                    FlotationRatesForm flotationRatesForm = new FlotationRatesForm(currentObject);

                    if (((IFlotationCell)currentObject).Model == eFlotationModel.Klimpel)
                        flotationRatesForm.KlimpelModel();
                    else if (((IFlotationCell)currentObject).Model == eFlotationModel.FirstOrderKinetics)
                        flotationRatesForm.FirstOrderModel();
                    else if (((IFlotationCell)currentObject).Model == eFlotationModel.Amelunxen)
                        flotationRatesForm.AmelunxenModel();

                    if (flotationRatesForm.ShowDialog() != DialogResult.OK)
                        return value;
                }
            }
            // For ISpiralConcentrator interface
            else if (currentObject is ISpiralConcentrator)
            {
                // A LeachCipPackage spiral opens a separations form, and a Tavares spiral opens a
                // concentrate grade form. Other models open nothing.
                if (((ISpiralConcentrator)currentObject).Model == eSpiralConcentratorModel.LeachCipPackage)
                {
                    if (new SeparationsForm(currentObject).ShowDialog() != DialogResult.OK)
                        return value;
                }
                else if (((ISpiralConcentrator)currentObject).Model == eSpiralConcentratorModel.Tavares)
                {
                    Form concentrateGradeForm = new ConcentrateGradeForm(currentObject);

                    if (concentrateGradeForm.ShowDialog() != DialogResult.OK)
                        return value;
                }
            }
            // For IMagneticSeparator interface
            else if (currentObject is IMagneticSeparator)
            {
                // Model_1 and Chin separators share the separations form.
                if (((IMagneticSeparator)currentObject).Model == eMagneticSeparationModel.Model_1
                    || ((IMagneticSeparator)currentObject).Model == eMagneticSeparationModel.Chin)
                {
                    if (new SeparationsForm(currentObject).ShowDialog() != DialogResult.OK)
                        return value;
                }
                else if (((IMagneticSeparator)currentObject).Model == eMagneticSeparationModel.Jensen)
                {
                    // The Jensen dialog's result is not checked.
                    new ConcentrateGradeForm(currentObject).ShowDialog();
                }
            }

            // The property value itself is never replaced. Any change comes through the instance
            // given to the dialogs, and RefreshProperties.All makes the grid reread every property
            // afterwards.
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Image image;
            Rectangle rectangle;

            // The bitmap is loaded as an embedded resource named relative to this type's namespace
            // and is stretched to fill e.Bounds.
            image = new Bitmap(typeof(UIPartitionCurveParameterPropertyEventEditor), "Resources.Images.Parameters.bmp");

            rectangle = new Rectangle();

            rectangle.Height = e.Bounds.Height;
            rectangle.Width = e.Bounds.Height;
            e.Graphics.DrawImage(image, e.Bounds);
        }
    }
}
