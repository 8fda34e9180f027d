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

		public string ResourceId { get; }
	}
}
