/*
 * Declares one sink that takes a log entry as an output kind, a prefix string and a message.
 */
namespace IxdaLio.DrariRix.Logging
{
	using System.ComponentModel;

	/// <summary>
	/// Log System interface.
	/// </summary>
	[DescriptionAttribute("Log System interface.")]
	public interface ILogSystem
	{
		[DescriptionAttribute("Outputs a log entry for the system.")]
		void Output(LogOutputType type, string prefix, string message);
	}
}
