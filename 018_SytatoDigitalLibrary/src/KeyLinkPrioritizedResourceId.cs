namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// A resource that <see cref="KeyLinkManager.GetPreferredResourcesForDataType"/> returns, in order of preference.
	/// </summary>
	public sealed class KeyLinkPrioritizedResourceId
	{
		public KeyLinkPrioritizedResourceId(string strResourceId)
		{
			ResourceId = strResourceId;
		}

		public KeyLinkPrioritizedResourceId(string strResourceId, bool bIsUserPrioritized)
		{
			ResourceId = strResourceId;
			IsUserPrioritized = bIsUserPrioritized;
		}

		public string ResourceId { get; }

		/// <summary>
		/// Whether a key-link rule of the user names the resource (it comes before the others).
		/// </summary>
		public bool IsUserPrioritized { get; }
	}
}
