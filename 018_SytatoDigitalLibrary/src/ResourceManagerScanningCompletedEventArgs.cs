using System;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Contains data about the results of scanning for resources which were completed.
	/// </summary>
	public sealed class ResourceManagerScanningCompletedEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the outcome of a completed resource scan to event handlers.
		/// </summary>
		public ResourceManagerScanningCompletedEventArgs(ResourceManagerScanResult result)
		{
			Result = result;
		}

		/// <summary>
		/// Describes the result of the scan.
		/// </summary>
		public ResourceManagerScanResult Result { get; private set; }
	}
}
