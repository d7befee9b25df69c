namespace IxdaLio.DrariRix {
	/// <summary>
	/// The features of the application that can be switched on and off, named by unit, sub-unit
	/// and feature (for example "Diagram", "Element", "Delete").
	/// </summary>
	public interface IApplicationFunctionality {

		bool FeatureEnabled(string unitName, string subUnitName, string featureName);
	}
}
