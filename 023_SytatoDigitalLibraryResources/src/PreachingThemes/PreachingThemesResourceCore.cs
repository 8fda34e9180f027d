using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.PreachingThemes
{
	/// <summary>
	/// The core of a preaching-themes volume, over its database "preachingthemes.db": Themes (ThemeId, Reference: the
	/// knowledgebase id), ThemeTitles (ThemeId, Language, Title, Description), AlternateTerms (ThemeId, Language, Term),
	/// ThemeConcepts (ThemeId, Concept: a knowledgebase id), KeyVerses and Pericopes (ThemeId, StartSortKey,
	/// PastEndSortKey, Reference: the saved Bible reference, DataType: its data type's name) and RelatedResources
	/// (ThemeId, ResourceId, ArticleId, Relevance).
	/// </summary>
	internal sealed class PreachingThemesResourceCore : EncryptedVolumeResourceCore
	{
		internal PreachingThemesResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("preachingthemes.db");
		}

		protected override Resource CreateShim()
		{
			return new PreachingThemesResource(this);
		}

		internal ReadOnlyCollection<LanguageName> GetLanguages()
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
				return connector.ExecuteReader("select distinct Language from ThemeTitles order by Language")
					.DisposeAfter(reader => reader.ReadToEnd(r => new LanguageName(r.GetValue<string>(0))));
		}

		internal PreachingTheme GetThemeByReference(BibleKnowledgebaseReference reference, LanguageName language)
		{
			return GetThemes("where t.Reference = @Reference", language, "Reference", reference.Value).FirstOrDefault();
		}

		/// <summary>
		/// The themes with a passage in the table (KeyVerses or Pericopes) whose sort-key range intersects the reference's.
		/// </summary>
		internal ReadOnlyCollection<PreachingTheme> GetThemesByPassage(string strTable, BibleReference reference, LanguageName language)
		{
			return GetThemes(StringUtility.FormatInvariant("where t.ThemeId in (select ThemeId from {0} where StartSortKey < @PastEndSortKey and PastEndSortKey > @StartSortKey)", strTable),
				language, "StartSortKey", ((DataTypeReference) reference).GetStartSortKey(), "PastEndSortKey", ((DataTypeReference) reference).GetPastEndSortKey());
		}

		/// <summary>
		/// The themes that list the concept (a knowledgebase id) among their concepts.
		/// </summary>
		internal ReadOnlyCollection<PreachingTheme> GetThemesWithConcept(BibleKnowledgebaseReference concept, LanguageName language)
		{
			return GetThemes("where t.ThemeId in (select ThemeId from ThemeConcepts where Concept = @Concept)", language, "Concept", concept.Value);
		}

		internal ReadOnlyCollection<BibleReference> GetPassagesForTheme(string strTable, PreachingTheme theme)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
				return connector.ExecuteReader(StringUtility.FormatInvariant("select Reference, DataType from {0} where ThemeId = @ThemeId order by StartSortKey", strTable), "ThemeId", theme.Id)
					.DisposeAfter(reader => reader.ReadToEnd(r => (BibleReference) DataTypeManager.Instance.DataTypes[r.GetValue<string>(1)].LoadReference(r.GetValue<byte[]>(0))));
		}

		internal ReadOnlyCollection<BibleKnowledgebaseReference> GetConceptsForTheme(PreachingTheme theme)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
				return connector.ExecuteReader("select Concept from ThemeConcepts where ThemeId = @ThemeId", "ThemeId", theme.Id)
					.DisposeAfter(reader => reader.ReadToEnd(r => CommonDataTypes.BibleKnowledgebase.CreateReference(r.GetValue<string>(0))));
		}

		internal ReadOnlyCollection<RelatedResource> GetResourcesForTheme(PreachingTheme theme)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
				return connector.ExecuteReader("select ResourceId, ArticleId, Relevance from RelatedResources where ThemeId = @ThemeId order by Relevance, ResourceId", "ThemeId", theme.Id)
					.DisposeAfter(reader => reader.ReadToEnd(r => new RelatedResource(r.GetValue<string>(0), r.GetValue<string>(1), (ResourceRelevance) r.GetValue<int>(2))));
		}

		/// <summary>
		/// The themes the where clause selects, titled in the language, ordered by title.
		/// </summary>
		private ReadOnlyCollection<PreachingTheme> GetThemes(string strWhere, LanguageName language, params object[] namesAndValues)
		{
			using (IConnector connector = CreateConnector())
			using (connector.OpenConnection())
			{
				var rows = connector.ExecuteReader("select t.ThemeId, t.Reference, tt.Title, tt.Description from Themes t join ThemeTitles tt on tt.ThemeId = t.ThemeId and tt.Language = @Language " + strWhere + " order by tt.Title",
						new object[] { "Language", language.Language }.Concat(namesAndValues).ToArray())
					.DisposeAfter(reader => reader.ReadToEnd(r => new { Id = r.GetValue<long>(0), Reference = r.GetValue<string>(1), Title = r.GetValue<string>(2), Description = r.GetValue<string>(3) }));

				var themes = new List<PreachingTheme>();
				foreach (var row in rows)
				{
					ReadOnlyCollection<string> terms = connector.ExecuteReader("select Term from AlternateTerms where ThemeId = @ThemeId and Language = @Language", "ThemeId", row.Id, "Language", language.Language)
						.DisposeAfter(reader => reader.ReadToEnd(r => r.GetValue<string>(0)));
					themes.Add(new PreachingTheme(row.Id, CommonDataTypes.BibleKnowledgebase.CreateReference(row.Reference), row.Title, row.Description, terms));
				}
				return themes.AsReadOnly();
			}
		}
	}
}
