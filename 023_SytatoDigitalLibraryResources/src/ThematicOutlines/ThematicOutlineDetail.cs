/*
 * Full details of one thematic outline: its knowledgebase id, title, description and points. The
 * values are stored as given by the internal constructor and exposed read-only.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes.Specific;

namespace Sytato.DigitalLibrary.Resources.ThematicOutlines
{
    public sealed class ThematicOutlineDetail
    {
        public BibleKnowledgebaseReference Id
        {
            get { return m_id; }
        }
        public string Title
        {
            get { return m_title; }
        }
		public string Description
		{
			get { return m_description; }
		}
		/// <summary>
		/// The points form a flat sequence, and each point carries its own Depth.
		/// </summary>
		public ReadOnlyCollection<ThematicOutlinePoint> Points
		{
			get { return m_points; }
		}

		internal ThematicOutlineDetail(BibleKnowledgebaseReference id, string title, string description, ReadOnlyCollection<ThematicOutlinePoint> points)
		{
			m_id = id;
			m_title = title;
			m_description = description;
			m_points = points;
		}

        readonly BibleKnowledgebaseReference m_id;
        readonly string m_title;
		readonly string m_description;
		readonly ReadOnlyCollection<ThematicOutlinePoint> m_points;
    }
}
