namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// Where the atlas manager stands in bringing its cache up to date with the atlas service.
	/// </summary>
	public enum AtlasManagerSynchronizationStatus
	{
		Offline,
		Synchronizing,
		SynchronizationComplete,
		FailedSynchronization,
	}
}
