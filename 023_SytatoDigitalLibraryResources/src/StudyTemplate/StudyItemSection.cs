/*
 * Reads a section item's display flags and its Type attribute into a section kind. A plain
 * sentence-diagrams item type is also defined here.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
	public sealed class StudyItemSection : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemSection (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
			// Each flag is false unless its attribute parses as a boolean word such as "true" or
			// "True".
			Boolean.TryParse ((string) elemItem.Attribute ("IsExpandable"), out m_bIsExpandable);
			Boolean.TryParse ((string) elemItem.Attribute ("IsHeaderHidden"), out m_bIsHeaderHidden);

			// parse type=
			string strType = (string) elemItem.Attribute ("Type");
			if (strType != null)
			{
				// The match is case-sensitive. For example, "Outer" or any other unknown value
				// falls to the default and gives None, the same as a missing attribute.
				switch (strType)
				{
					case "outer":
					{
						m_kind = StudyItemSectionKind.Outer;
						break;
					}
					case "inner":
					{
						m_kind = StudyItemSectionKind.Inner;
						break;
					}
					default:
					{
						m_kind = StudyItemSectionKind.None;
						break;
					}
				}
			}
			else
			{
				m_kind = StudyItemSectionKind.None;
			}
		}
		#endregion

		#region Public properties
		public StudyItemSectionKind Kind
		{
			get { return m_kind; }
		}

		public Boolean IsExpandable
		{
			get { return m_bIsExpandable; }
		}

		public Boolean IsHeaderHidden
		{
			get { return m_bIsHeaderHidden; }
		}
		#endregion

		#region Private fields
		private readonly StudyItemSectionKind m_kind;
		private readonly Boolean m_bIsExpandable;
		private readonly Boolean m_bIsHeaderHidden;
		#endregion
	}

	/// <summary>
	/// Adds nothing to StudyItem beyond its distinct type.
	/// </summary>
	public class StudyItemSentenceDiagrams : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemSentenceDiagrams (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}
}
