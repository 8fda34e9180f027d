/*
 * Lists four refresh kinds; RestartApplication is 0, so it is the default value.
 */
namespace Sytato.DigitalLibrary.FeatureAvailability
{
	public enum UnavailableFeatureRefreshKind
	{
		RestartApplication,
		ReopenFeature,
		RunOnline,
		Custom
	}
}
