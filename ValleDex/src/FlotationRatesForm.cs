/*
 * Lists a flotation unit's separation entries for editing and relabels the two rate columns for
 * the chosen model; each model method calls SetModel with a title and two column headers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the flotation rate constants of a flotation cell, one row per component; the model
    /// methods name the rate columns of the model.
    /// </summary>
    public class FlotationRatesForm : ListEditForm
    {
        /// <summary>
        /// The property is looked up by name; when it is missing, null or of another type, the
        /// is-test fails and an empty ArrayList is edited instead.
        /// </summary>
        public FlotationRatesForm(object unit)
            : base(UnitProperty.Get(unit, "FlotationRatesList") is FlotationRatesList ? (IList)((FlotationRatesList)UnitProperty.Get(unit, "FlotationRatesList")).SeparationList : new ArrayList(), "Flotation Rates")
        {
        }

        public void KlimpelModel()
        {
            SetModel("Klimpel", "Maximum Recovery", "Rate Constant");
        }

        public void FirstOrderModel()
        {
            SetModel("First Order Kinetics", "Rate Constant", "Maximum Recovery");
        }

        public void AmelunxenModel()
        {
            SetModel("Amelunxen", "Rate Constant", "Froth Recovery");
        }

        /// <summary>
        /// Example: KlimpelModel gives the title "Flotation Rates - Klimpel" and puts "Maximum
        /// Recovery" over Expression and "Rate Constant" over Expression2, while FirstOrderModel
        /// swaps those two headers. A column the grid does not contain is left alone.
        /// </summary>
        private void SetModel(string model, string expression, string expression2)
        {
            this.Text = "Flotation Rates - " + model;
            grid.AutoGenerateColumns = true;
            if (grid.Columns.Contains("Expression"))
                grid.Columns["Expression"].HeaderText = expression;
            if (grid.Columns.Contains("Expression2"))
                grid.Columns["Expression2"].HeaderText = expression2;
        }
    }
}
