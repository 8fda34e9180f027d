using Lorvinix.Documents;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.RichText
{
	/// <summary>
	/// Utility methods for rich text elements that come from a resource.
	/// </summary>
	public static class RichTextElementFromResourceUtility
	{
		/// <summary>
		/// Gets the source resource ID if the element comes from a resource, else returns null.
		/// </summary>
		public static string GetSourceResourceId(this RichTextElement element) =>
			(element as IRichTextElementFromResource)?.SourceResourceId;
	}
}
