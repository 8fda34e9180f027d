using System.Xml;
using Sytato.Utility.Threading;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Inline object that can render itself as plain text.
	/// </summary>
	public interface IRichTextConvertibleInlineObject
	{
		string ToPlainText(IWorkState state);

		/// <summary>
		/// Returns the object as RTF, or null if it has nothing to write.
		/// </summary>
		string ToRtf(IWorkState state);

		/// <summary>
		/// Returns the object as HTML, or null if it has nothing to write; files that the HTML
		/// refers to go into the store, if there is one.
		/// </summary>
		string ToHtml(IWorkState state, ExternalFileStore externalFileStore);

		/// <summary>
		/// Writes the object as XAML; the baggage path locates the files it refers to.
		/// </summary>
		void ToXaml(IWorkState state, XmlWriter xmlWriter, string strBaggagePath);
	}
}
