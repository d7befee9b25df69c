#region Namespaces

using System;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Profiler class.
	/// </summary>
	public class Profiler
	{
		#region Methods

		#region Start()

		/// <summary>
		/// Start profiling
		/// </summary>
		public virtual DateTime Start()
		{
			// store the start time in now
			startTime = DateTime.Now;
			
			// return the time
			return startTime;
		}

		/// <summary>
		/// The message is accepted but ignored. Overrides can use it.
		/// </summary>
		public virtual DateTime Start(string traceMessage)
		{
			return Start();
		}

		#endregion

		#region Stop()

		/// <summary>
		/// This returns milliseconds since the last Start. Without a Start, it measures from
		/// construction.
		/// </summary>
		public virtual double Stop()
		{
			// store the stop time in now
			stopTime = DateTime.Now;
			
			// determine the difference in milliseconds
			return stopTime.Subtract(startTime).TotalMilliseconds;
		}

		/// <summary>
		/// The format is accepted but ignored. Overrides can use it.
		/// </summary>
		public virtual double Stop(string traceMessageFormat)
		{
			return Stop();
		}

		#endregion

		#endregion
		
		#region Fields
		
		#region startTime
		
		/// <summary>
		/// Store the start time
		/// </summary>
		private DateTime startTime = DateTime.Now;

		#endregion
		
		#region stopTime
		
		/// <summary>
		/// Store the stop time
		/// </summary>
		private DateTime stopTime = DateTime.Now;

		#endregion
		
		#endregion
	}
}
