namespace IxdaLio.DrariRix {

	/// <summary>
	/// An object whose rendering on each output device is switched by its render visibility.
	/// </summary>
	public interface IVisible {

		RenderVisibility RenderVisibility { get; }
	}
}
