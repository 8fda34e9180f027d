namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Provides information about a device.
	/// </summary>
	/// <threadsafety static="true" instance="an instance of this class is threadsafe, as it is immutable" />
	public sealed class DeviceInfo
	{
		/// <summary>
		/// The label given to the device by the user in the key manager or mobile preferences screens.
		/// </summary>
		public string DeviceLabel
		{
			// Always returns null for now, so callers must handle a missing label.
			get { return null; }
		}
	}
}
