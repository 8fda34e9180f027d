using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// One usage hit: where it is in the reverse interlinear, and its rich text before, at and after the hit.
	/// </summary>
	public sealed class UsageSummaryHitModel
	{
		public UsageSummaryHitModel(ReverseInterlinearReference reference, IEnumerable<RichTextElement> text, IEnumerable<RichTextElement> preText, IEnumerable<RichTextElement> postText)
		{
			m_reference = reference;
			m_text = text == null ? null : text.ToList().AsReadOnly();
			m_preText = preText == null ? null : preText.ToList().AsReadOnly();
			m_postText = postText == null ? null : postText.ToList().AsReadOnly();
		}

		/// <summary>
		/// The place of the hit.
		/// </summary>
		public ReverseInterlinearReference Reference { get { return m_reference; } }

		/// <summary>
		/// The text of the hit.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> Text { get { return m_text; } }

		/// <summary>
		/// The text before the hit.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> PreText { get { return m_preText; } }

		/// <summary>
		/// The text after the hit.
		/// </summary>
		public ReadOnlyCollection<RichTextElement> PostText { get { return m_postText; } }

		/// <summary>
		/// How many further hits of its context this hit stands for (their centre words share its stem).
		/// </summary>
		public int SimilarMarkCount { get; set; }

		readonly ReverseInterlinearReference m_reference;
		readonly ReadOnlyCollection<RichTextElement> m_text;
		readonly ReadOnlyCollection<RichTextElement> m_preText;
		readonly ReadOnlyCollection<RichTextElement> m_postText;
	}
}
