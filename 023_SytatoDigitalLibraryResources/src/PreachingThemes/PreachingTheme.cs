using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.PreachingThemes
{
	/// <summary>
	/// A preaching theme: its knowledgebase reference, its title and description in the resource's language, and the
	/// other terms it is known by.
	/// </summary>
	public sealed class PreachingTheme
	{
		internal PreachingTheme(long nId, BibleKnowledgebaseReference reference, string strTitle, string strDescription, ReadOnlyCollection<string> alternateTerms)
		{
			Id = nId;
			Reference = reference;
			Title = strTitle;
			Description = strDescription;
			AlternateTerms = alternateTerms;
		}

		internal long Id { get; private set; }

		public BibleKnowledgebaseReference Reference { get; private set; }

		public string Title { get; private set; }

		public string Description { get; private set; }

		public ReadOnlyCollection<string> AlternateTerms { get; private set; }
	}
}
