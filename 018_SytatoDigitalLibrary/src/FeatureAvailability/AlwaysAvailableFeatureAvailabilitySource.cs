/*
 * Availability source whose answer never changes: every query reports the feature as available.
 */
using System;

namespace Sytato.DigitalLibrary.FeatureAvailability
{
	public sealed class AlwaysAvailableFeatureAvailabilitySource : IFeatureAvailabilitySource
	{
		#region IFeatureAvailabilitySource implementation

		public bool IsAvailable() => true;

		#endregion

		#region IDisposable implementation

		/// <summary>
		/// Nothing is held, so disposing does nothing.
		/// </summary>
		public void Dispose()
		{
		}

		#endregion
	}
}
