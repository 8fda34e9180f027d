/*
 * Builds a tree of study-template items from XML elements. The caller constructs the child items
 * first and passes them in, so the tree is assembled bottom-up. The abstract base reads the Name
 * attribute and an optional RichText child element shared by every item. Subclasses add their own
 * attributes, parsed once in the constructor into read-only fields. Many subclasses add nothing
 * and act only as distinct types for the same data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
	/// <summary>
	/// Holds the state common to every item kind. All fields are set only in the constructor and
	/// exposed read-only.
	/// </summary>
	public abstract class StudyItem
	{
		#region Public properties
		/// <summary>
		/// Null when the item's XML had no RichText element.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> RichText
		{
			get { return m_collRichText; }
		}

		public ReadOnlyCollection<StudyItem> ChildItems
		{
			get { return m_collChildren; }
		}

		public string Name
		{
			get { return m_strName; }
		}
		#endregion

		#region Protected constructors/destructors
		/// <summary>
		/// ToList copies seqChildren immediately, so later changes to the source sequence do not
		/// reach this item; a null seqChildren makes ToList throw.
		/// </summary>
		protected StudyItem (XElement elemItem, IEnumerable<StudyItem> seqChildren)
		{
			// The explicit string cast on XAttribute yields null when the Name attribute is
			// absent.
			m_strName = (string) elemItem.Attribute ("Name");
			m_collChildren = seqChildren.ToList().AsReadOnly();

			XElement elemRichText = elemItem.Element ("RichText");
			if (elemRichText != null)
			{
				XmlReader readerRichText = elemRichText.CreateReader();
				// Positions the reader on the RichText element itself so its child nodes are what
				// the serializer reads.
				readerRichText.MoveToContent();

				m_collRichText = StudyTemplateRichText.Serializer.ReadRichTextFromXmlChildNodes (readerRichText);
			}
		}
		#endregion

		#region Private fields
		private readonly string m_strName;
		private readonly ReadOnlyCollection<StudyItem> m_collChildren;
		private readonly ReadOnlyCollection<RichTextElement> m_collRichText;
		#endregion
	}

	public sealed class StudyItemBiblicalPeople : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemBiblicalPeople (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	public sealed class StudyItemCharacterKeyLinks : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemCharacterKeyLinks (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	public sealed class StudyItemCharacterSearch : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemCharacterSearch (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	public sealed class StudyItemImperatives : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemImperatives (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	public sealed class StudyItemImportantWords : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemImportantWords (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	public sealed class StudyItemInterestingWords : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemInterestingWords (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	public sealed class StudyItemLiteraryTyping : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemLiteraryTyping (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	public sealed class StudyItemParallelPassages : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemParallelPassages (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
		}
		#endregion
	}

	/// <summary>
	/// Item with an optional bullet-point flag; StudyItemInlineResource builds on it.
	/// </summary>
	public class StudyItemBasic : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemBasic (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
			// TryParse accepts "true" or "false" in any letter case. A missing attribute, or a
			// value such as "yes" or "1", leaves the flag false.
			Boolean.TryParse ((string) elemItem.Attribute ("IsBulletPoint"), out m_bIsBulletPoint);
		}
		#endregion

		#region Public properties
		public Boolean IsBulletPoint
		{
			get { return m_bIsBulletPoint; }
		}
		#endregion

		#region Private fields
		private readonly Boolean m_bIsBulletPoint;
		#endregion
	}

	/// <summary>
	/// Adds the resource id, language and two flags on top of the bullet-point flag.
	/// </summary>
	public class StudyItemInlineResource : StudyItemBasic
	{
		#region Public constructors/destructors
		public StudyItemInlineResource (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
			m_strResourceId         = (string) elemItem.Attribute ("ResourceId");
			// Language comes from GetXmlLang rather than a plain attribute read.
			m_strLanguage           = elemItem.GetXmlLang();
			// Both flags are false when their attribute is missing or not a boolean word.
			Boolean.TryParse ((string) elemItem.Attribute ("IsInterlinear"),   out m_bIsInterlinear);
			Boolean.TryParse ((string) elemItem.Attribute ("IsSeptuagint"),    out m_bIsSeptuagint);
		}
		#endregion

		#region Public properties
		public string ResourceId
		{
			get { return m_strResourceId; }
		}

		public string Language
		{
			get { return m_strLanguage; }
		}

		public Boolean IsInterlinear
		{
			get { return m_bIsInterlinear; }
		}

		public Boolean IsSeptuagint
		{
			get { return m_bIsSeptuagint; }
		}
		#endregion

		#region Private fields
		private readonly string     m_strResourceId;
		private readonly string     m_strLanguage;
		private readonly Boolean    m_bIsInterlinear;
		private readonly Boolean    m_bIsSeptuagint;
		#endregion
	}

	public class StudyItemResourceList : StudyItem
	{
		#region Public constructors/destructors
		public StudyItemResourceList (XElement elemItem, IEnumerable<StudyItem> seqChildren) : base (elemItem, seqChildren)
		{
			string strResourceIds = (string) elemItem.Attribute ("ResourceIds");
			// A missing attribute gives null rather than an empty list. Split keeps empty pieces,
			// so "a;;b;" gives four entries: "a", "", "b" and "". An empty attribute gives one
			// empty entry.
			m_collResourceIds = strResourceIds != null ? strResourceIds.Split (';').ToList().AsReadOnly() : null;

			m_strResourceType       = (string) elemItem.Attribute ("Type");
			m_strSubject           = (string) elemItem.Attribute ("Subject");
		}
		#endregion

		#region Public properties
		public ReadOnlyCollection<string> ResourceIds
		{
			get { return m_collResourceIds; }
		}

		public string ResourceType
		{
			get { return m_strResourceType; }
		}

		public string Subject
		{
			get { return m_strSubject; }
		}
		#endregion

		#region Private fields
		private readonly ReadOnlyCollection<string>    m_collResourceIds;
		private readonly string                        m_strResourceType;
		private readonly string                        m_strSubject;
		#endregion
	}
}
