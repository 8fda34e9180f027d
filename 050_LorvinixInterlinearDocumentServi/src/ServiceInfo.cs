namespace Lorvinix.InterlinearDocumentServices
{
	/// <summary>
	/// Information about the Interlinear Document web service.
	/// </summary>
	public static class ServiceInfo
	{
		/// <summary>
		/// The name of the web service.
		/// </summary>
		public static readonly string ServiceName = "InterlinearDocs";
	}
}
