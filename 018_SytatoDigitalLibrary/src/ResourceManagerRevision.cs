namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// One change of a resource manager's resources: the resource at its new version, or removed
	/// (a null version).
	/// </summary>
	public sealed class ResourceManagerRevision
	{
		public ResourceManagerRevision(long nRevision, string strResourceId, string strResourceVersion)
		{
			Revision = nRevision;
			ResourceId = strResourceId;
			ResourceVersion = strResourceVersion;
		}

		public long Revision { get; }

		public string ResourceId { get; }

		public string ResourceVersion { get; }
	}

	/// <summary>
	/// A resource the user has hidden.
	/// </summary>
	public sealed class HiddenResourceInfo
	{
		public HiddenResourceInfo(string strResourceId, string strTitle)
		{
			ResourceId = strResourceId;
			Title = strTitle;
		}

		public string ResourceId { get; }

		public string Title { get; }
	}
}
