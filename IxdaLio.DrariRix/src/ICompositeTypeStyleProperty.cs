namespace IxdaLio.DrariRix {

	/// <summary>
	/// A style property made of sub-properties (fill, outline, text properties, style).
	/// </summary>
	public interface ICompositeTypeStyleProperty : IStyleProperty {

		void LocalizeDifference(ICompositeTypeStyleProperty source);

		void LocalizeFrom(ICompositeTypeStyleProperty source, bool replaceCurrentLocalValue);

		bool HasLocalValue { get; }
	}
}
