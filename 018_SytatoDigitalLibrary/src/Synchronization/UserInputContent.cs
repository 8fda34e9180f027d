namespace Sytato.DigitalLibrary.Synchronization
{
	/// <summary>
	/// Container object representing user input content items.
	/// </summary>
	public sealed class UserInputContent : SyncItemContentBase<UserInputContent>
	{
		#region Public properties
		/// <summary>
		/// Gets or sets the user input data.
		/// </summary>
		/// <value>The user input data.</value>
		public string Data { get; set; }
		#endregion
	}
}
