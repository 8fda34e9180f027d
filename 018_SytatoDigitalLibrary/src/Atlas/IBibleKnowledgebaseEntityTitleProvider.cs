using Sytato.DataTypes.Specific;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// Gives the title of a Bible knowledgebase entity (a person, place or thing) in a culture, or null when it has none.
	/// </summary>
	public interface IBibleKnowledgebaseEntityTitleProvider
	{
		string GetEntityTitle(BibleKnowledgebaseReference reference, Culture culture);
	}
}
