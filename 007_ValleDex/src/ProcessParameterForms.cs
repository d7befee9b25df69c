using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Finds a named property of a unit through its type descriptor (the units of the different
	/// families hold their curves and lists under the same names without a shared base).
	/// </summary>
	internal static class UnitProperty
	{
		public static object Get(object unit, string name)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(unit)[name];
			return property == null ? null : property.GetValue(unit);
		}
	}

	/// <summary>
	/// Edits the separations (split of each component to the first outlet) of a separating unit.
	/// </summary>
	public class SeparationsForm : ListEditForm
	{
		public SeparationsForm(object unit)
			: base(unit is ISeparator && ((ISeparator)unit).SeparationsList != null ? ((ISeparator)unit).SeparationsList : new ArrayList(), typeof(Separation), "Separations")
		{
		}

		public ArrayList SeparationsList
		{
			get { return (ArrayList)List; }
		}
	}

	/// <summary>
	/// Edits the phase separations of a separating unit; the header names the outlet the splits
	/// go to.
	/// </summary>
	public class PhaseSeparationForm : ListEditForm
	{
		public PhaseSeparationForm(object unit)
			: this(unit, "")
		{
		}

		public PhaseSeparationForm(object unit, string header)
			: base(unit is IPhaseSeparator && ((IPhaseSeparator)unit).PhaseSeparationsList != null ? ((IPhaseSeparator)unit).PhaseSeparationsList : new ArrayList(), typeof(PhaseSeparation),
				header == "" ? "Phase Separations" : "Phase Separations to " + header)
		{
		}

		public ArrayList PhaseSeparationsList
		{
			get { return (ArrayList)List; }
		}
	}

	/// <summary>
	/// Edits the overall partition curve of a screen or classifier (the whole unit where it has
	/// none).
	/// </summary>
	public class PartitionCurveForm : ObjectEditForm
	{
		public PartitionCurveForm(object unit)
			: base(UnitProperty.Get(unit, "PartitionOverall") != null ? UnitProperty.Get(unit, "PartitionOverall") : unit, "Partition Curve")
		{
		}
	}

	/// <summary>
	/// Edits the partition curve given by target product size and passing.
	/// </summary>
	public class PartitionCurveProductSizeForm : PartitionCurveForm
	{
		public PartitionCurveProductSizeForm(object unit)
			: base(unit)
		{
			this.Text = "Partition Curve (Product Size)";
		}
	}

	/// <summary>
	/// Edits the partition curves of a multi-deck screen (the screen's decks).
	/// </summary>
	public class PartitionCurveMultiDeckForm : ObjectEditForm
	{
		public PartitionCurveMultiDeckForm(object unit)
			: base(unit, "Partition Curves")
		{
		}
	}

	/// <summary>
	/// Edits the overall partition curves of a multi-deck screen.
	/// </summary>
	public class PartitionCurveOverallMultiDeckForm : PartitionCurveMultiDeckForm
	{
		public PartitionCurveOverallMultiDeckForm(object unit)
			: base(unit)
		{
			this.Text = "Overall Partition Curves";
		}
	}

	/// <summary>
	/// Edits the Karra partition curves of a multi-deck screen.
	/// </summary>
	public class PartitionCurveKarraMultiDeckForm : PartitionCurveMultiDeckForm
	{
		public PartitionCurveKarraMultiDeckForm(object unit)
			: base(unit)
		{
			this.Text = "Karra Partition Curves";
		}
	}

	/// <summary>
	/// Edits the breakage and selection functions of a mill, one row per component.
	/// </summary>
	public class MillingParametersForm : ListEditForm
	{
		public MillingParametersForm(object unit)
			: base(unit is IMill ? (IList)((IMill)unit).BreakageList.BreakageFunctions : new ArrayList(), "Milling Parameters")
		{
		}
	}

	/// <summary>
	/// Edits the concentrate grade of a flotation cell or concentrator.
	/// </summary>
	public class ConcentrateGradeForm : ObjectEditForm
	{
		public ConcentrateGradeForm(object unit)
			: base(UnitProperty.Get(unit, "FlotationRatesList") != null ? UnitProperty.Get(unit, "FlotationRatesList") : unit, "Concentrate Grade")
		{
		}
	}

	/// <summary>
	/// Edits the flotation rate constants of a flotation cell, one row per component; the model
	/// methods name the rate columns of the model.
	/// </summary>
	public class FlotationRatesForm : ListEditForm
	{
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

	/// <summary>
	/// Shows the performance results of a dynamic heap leach.
	/// </summary>
	public class HeapPFDPerformanceForm : ObjectEditForm
	{
		public HeapPFDPerformanceForm(IHeapLeachDynamic heap)
			: base(heap, "Heap Performance")
		{
		}
	}
}
