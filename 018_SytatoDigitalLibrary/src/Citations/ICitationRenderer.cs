using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>
	/// Renders the citation fields of a resource as rich text in one citation style.
	/// </summary>
	public interface ICitationRenderer
	{
		ReadOnlyCollection<RichTextElement> RenderCitation(CitationStyle style, IDictionary<string, string> citationFields, Culture culture, string linkUri);
	}
}
