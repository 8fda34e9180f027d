namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Content for preferences.
	/// </summary>
	public sealed class PreferenceContent : SyncItemContentBase<PreferenceContent>
	{
		/// <summary>
		/// Gets or sets the XML-serialized preference data.
		/// </summary>
		public string Data { get; set; }
	}
}
