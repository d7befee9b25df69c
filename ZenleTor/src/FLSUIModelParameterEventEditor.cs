/*
 * A property-grid type editor that opens a parameter dialog chosen by the runtime type of the
 * object being edited. GetEditStyle offers a modal button only when an instance exists, and
 * EditValue checks that instance against a chain of types and shows the matching form, usually
 * passing the instance itself. The value is returned unchanged, so any edits reach the object
 * through the form, not through the return value. PaintValue draws one cached bitmap as the
 * property's thumbnail.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using DorvoTec;
using System.Drawing.Design;

namespace ZenleTor
{
    public class FLSUIModelParameterEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Without a context instance there is nothing to hand to the forms, so no edit button
            // is offered.
            if (context != null && context.Instance != null) return UITypeEditorEditStyle.Modal;
            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after the dialog, so changes
        /// a form wrote to the instance show up.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // context is used without a null check; GetEditStyle offers editing only when both
            // context and its instance are set.
            object instance = context.Instance;

            // The first matching type wins, so a derived type must be tested before any base type
            // it shares with a later branch.
            if (instance is JALTELINBananaScreenSingleImage1)
            {
                // The second argument matches the deck count in the title: 1 here, 2 and 3 in the
                // next two branches.
                JALTELINBananaScreenModelParametersForm p = new JALTELINBananaScreenModelParametersForm(instance,1);
                p .Text = "DalbeNix Banana Screen - 1 Deck";
                // ShowDialog blocks until the user dismisses the form, and its result never
                // changes the returned value.
                p.ShowDialog();if(p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINBananaScreenDoubleImage1)
            {
                JALTELINBananaScreenModelParametersForm p = new JALTELINBananaScreenModelParametersForm(instance,2);
                p.Text = "DalbeNix Banana Screen - 2 Decks";
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINBananaScreenTripleImage1)
            {
                JALTELINBananaScreenModelParametersForm p = new JALTELINBananaScreenModelParametersForm(instance,3);
                p.Text = "DalbeNix Banana Screen - 3 Decks";
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINCrusherConeImage1)
            {
                JALTELINConeCrusherParametersForm p = new JALTELINConeCrusherParametersForm(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINCrusherJawImage1)
            {
                JALTELINJawCrusherParameterForms p = new JALTELINJawCrusherParameterForms(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINCrusherGyratoryImage1)
            {
                JALTELINGyratoryCrusherParametersForm p = new JALTELINGyratoryCrusherParametersForm(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINCrusherHPGR)
            {
                FLSHPGRParametersForm p = new FLSHPGRParametersForm(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINAbonSizer)
            {
                JALTELINAbonParametersForm p = new JALTELINAbonParametersForm(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINGrizzly)
            {
                // Grizzly reuses the one-deck screen form; only the title differs.
                JALTELINBananaScreenModelParametersForm p = new JALTELINBananaScreenModelParametersForm(instance,1);
                p.Text = "DalbeNix Grizzly (1 Deck)";
            
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINVibratingScreenSingleImage1)
            {
                // Vibrating screens share the banana screen form, with the same deck counts of 1,
                // 2 and 3.
                JALTELINBananaScreenModelParametersForm p = new JALTELINBananaScreenModelParametersForm(instance,1);
                p.Text = "DalbeNix Vibrating Screen - 1 Deck";
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINVibratingScreenDoubleImage1)
            {
                JALTELINBananaScreenModelParametersForm p = new JALTELINBananaScreenModelParametersForm(instance,2);
                p.Text = "DalbeNix Vibrating Screen - 2 Decks";
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINVibratingScreenTripleImage1)
            {
                JALTELINBananaScreenModelParametersForm p = new JALTELINBananaScreenModelParametersForm(instance,3);
                p.Text = "DalbeNix Vibrating Screen - 3 Decks";
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINFeederStockpile)
            {
            }
            else if (instance is FLSSAGMill)
            {
                // Stockpile feeders match the branch above but open no dialog.
                FLSSAGMillParametersForm p = new FLSSAGMillParametersForm(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINBallMill)
            {
                // Ball mills reuse the SAG mill form.
                FLSSAGMillParametersForm p = new FLSSAGMillParametersForm(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else if (instance is JALTELINMillPump)
            {
                JALTELINMillMaxPumpParameters p = new JALTELINMillMaxPumpParameters(instance);
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }
            else 
            {
                // The fallback form is built without the instance, unlike every other branch.
                JALTELINModelParameterForm p = new JALTELINModelParameterForm();
                p.ShowDialog();if (p.DialogResult == DialogResult.OK) { p.Close(); }
            }

            // Returning the incoming value means the grid sees no new property value.
            return value;
        }

        /// <summary>
        /// Always true, so the grid reserves a thumbnail box for every property using this editor.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context) { return true; }

        /// <summary>
        /// Static, so one image is shared by all editor instances; null until the first PaintValue.
        /// </summary>
        private static Image photo;

        public override void PaintValue(PaintValueEventArgs e)
        {
            // Loads the bitmap embedded next to this type's namespace once, on the first paint.
            if (photo == null) photo = new Bitmap(typeof(FLSUIModelParameterEventEditor), "Resources.Images.Parameters.bmp");
            // The bitmap is scaled to fill the bounds the grid supplies.
            e.Graphics.DrawImage(photo, e.Bounds);
        }


    }
}
