namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Provides information about a mobile registration.
	/// </summary>
	/// <threadsafety static="true" instance="an instance of this class is threadsafe, as it is immutable" />
	public sealed class DeviceRegistrationInfo
	{
	}
}
