using Sytato.Utility.Threading;

namespace Sytato.RichText.Conversions
{
	/// <summary>
	/// Inline object that can render itself as plain text.
	/// </summary>
	public interface IRichTextConvertibleInlineObject
	{
		string ToPlainText(IWorkState state);
	}
}
