/*
 * Summary records used to list thematic outlines: an id, a display title and a separate sort key
 * for ordering by title. ThematicOutlineMatchInfo extends this with the matched title and its sort
 * key, and it is the element type returned by keyword searches.
 */
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ThematicOutlines
{
	/// <summary>
	/// Left unsealed so that ThematicOutlineMatchInfo can derive from it.
	/// </summary>
	public class ThematicOutlineInfo
	{
        public BibleKnowledgebaseReference Id
		{
			get { return m_id; }
		}
		public string Title
		{
			get { return m_title; }
		}
		public string TitleSortKey
		{
			get { return m_titleSortKey; }
		}

		internal ThematicOutlineInfo(BibleKnowledgebaseReference id, string title, string titleSortKey)
		{
			m_id = id;
			m_title = title;
			m_titleSortKey = titleSortKey;
		}

		readonly BibleKnowledgebaseReference m_id;
		readonly string m_title;
		readonly string m_titleSortKey;
	}

	public sealed class ThematicOutlineMatchInfo : ThematicOutlineInfo
	{
		public string MatchedTitle
		{
			get { return m_matchedTitle; }
		}
		public string MatchedTitleSortKey
		{
			get { return m_matchedTitleSortKey; }
		}

		/// <summary>
		/// The base constructor stores id, title and sort key, and the matched values are stored
		/// here.
		/// </summary>
		internal ThematicOutlineMatchInfo(BibleKnowledgebaseReference id, string title, string titleSortKey, string matchedTitle, string matchedTitleSortKey)
			: base(id, title, titleSortKey)
		{
			m_matchedTitle = matchedTitle;
			m_matchedTitleSortKey = matchedTitleSortKey;
		}

		readonly string m_matchedTitle;
		readonly string m_matchedTitleSortKey;
	}
}
