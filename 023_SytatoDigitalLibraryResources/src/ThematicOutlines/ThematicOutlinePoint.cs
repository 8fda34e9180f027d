/*
 * Describes one point of a thematic outline: its depth, title, description and two lists of Bible
 * references. The main references and the see-also references share the element type
 * ThematicOutlinePointBibleReference, which pairs one Bible reference with a label and a list of
 * parallel references. All values come from internal constructors and are exposed read-only.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes.Bible;

namespace Sytato.DigitalLibrary.Resources.ThematicOutlines
{
	public sealed class ThematicOutlinePoint
	{
		/// <summary>
		/// Stored exactly as passed, with no range check.
		/// </summary>
		public int Depth
		{
			get { return m_depth; }
		}
        public string Title
		{
			get { return m_title; }
		}
		public string Description
		{
			get { return m_description; }
		}
		public ReadOnlyCollection<ThematicOutlinePointBibleReference> References
		{
			get { return m_references; }
		}
		public ReadOnlyCollection<ThematicOutlinePointBibleReference> SeeAlso
		{
			get { return m_seeAlso; }
		}

		/// <summary>
		/// The collection arguments are assigned directly and are not checked for null.
		/// </summary>
		internal ThematicOutlinePoint(int depth, string title, string description, ReadOnlyCollection<ThematicOutlinePointBibleReference> references, ReadOnlyCollection<ThematicOutlinePointBibleReference> seeAlso)
		{
			m_depth = depth;
			m_title = title;
			m_description = description;
			m_references = references;
			m_seeAlso = seeAlso;
		}

		readonly int m_depth;
		readonly string m_title;
		readonly string m_description;
		readonly ReadOnlyCollection<ThematicOutlinePointBibleReference> m_references;
		readonly ReadOnlyCollection<ThematicOutlinePointBibleReference> m_seeAlso;
	}

	/// <summary>
	/// One Bible reference cited by a point, with a label and parallel passages.
	/// </summary>
	public sealed class ThematicOutlinePointBibleReference
	{


		public BibleReference Reference
		{
			get { return m_reference; }
		}
		public string Label
		{
			get { return m_label; }
		}
		public ReadOnlyCollection<BibleReference> Parallels
		{
			get { return m_parallels; }
		}

		/// <summary>
		/// The parallels collection is assigned as passed.
		/// </summary>
		internal ThematicOutlinePointBibleReference(BibleReference reference, string label, ReadOnlyCollection<BibleReference> parallels)
		{
			m_reference = reference;
			m_label = label;
			m_parallels = parallels;
		}

        readonly BibleReference m_reference;
		readonly string m_label;
		readonly ReadOnlyCollection<BibleReference> m_parallels;
	}
}
