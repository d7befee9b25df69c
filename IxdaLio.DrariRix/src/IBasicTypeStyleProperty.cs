namespace IxdaLio.DrariRix {

	/// <summary>
	/// A style property holding one value of a basic type: a local value, an external (inherited)
	/// one, and the current value that results from them.
	/// </summary>
	public interface IBasicTypeStyleProperty : IStyleProperty {

		object CloneCurrentValue();

		object Current { get; }

		object DefaultLocalValue { get; }

		object External { get; }

		bool IsLocal { get; }

		object Local { get; set; }
	}
}
