namespace Sytato.DigitalLibrary.Uris
{
	/// <summary>
	/// Names of the parameters of a sytatodls: URI.
	/// </summary>
	public static class SytatoDlsUriParameterName
	{
		/// <summary>
		/// The kind of link: keylink, jump, macro, dialog or report.
		/// </summary>
		public const string Kind = "kind";
	}
}
