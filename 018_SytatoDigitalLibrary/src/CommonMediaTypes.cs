/*
 * Shared MIME type strings; it holds only the PNG type.
 */
namespace Sytato.DigitalLibrary
{
	public static class CommonMediaTypes
	{
		#region Constants (1) 

		public const string Png = "image/png";
		#endregion
	}
}
