/*
 * Contract for asking whether a feature is available; every source is also disposable.
 */
using System;

namespace Sytato.DigitalLibrary.FeatureAvailability
{
	public interface IFeatureAvailabilitySource : IDisposable
	{
        bool IsAvailable();
	}
}
