/*
 * Pairs a Bible reference with the rich text shown for it, both fixed at construction and exposed
 * read-only; the collection is stored as passed, without copying.
 */
using System.Collections.ObjectModel;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public class ReferenceHit : NotifyPropertyChangedImmutableBase
	{
		private readonly BibleReference m_reference;
		private readonly ReadOnlyCollection<RichTextElement> m_listRichText;

		/// <summary>
		/// Neither argument is checked for null.
		/// </summary>
		public ReferenceHit(BibleReference reference, ReadOnlyCollection<RichTextElement> seqRichText)
		{
			m_reference = reference;
			m_listRichText = seqRichText;
		}

		public BibleReference Reference
		{
			get
			{
				return m_reference;
			}
		}

		public ReadOnlyCollection<RichTextElement> RichText
		{
			get
			{
				return m_listRichText;
			}
		}
	}
}
