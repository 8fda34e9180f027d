/*
 * Pairs a rich text run with its word data and decides once, at construction, whether the run's
 * text contains a word character for the given culture. A null culture makes ContainsWordData
 * false.
 */
using System.Collections.ObjectModel;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.RichText
{
	/// <summary>
	/// Represents the TextContent view output for a referenced rich text run.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class RichTextContentUnitOld
	{
		private readonly RichTextRun m_richTextRun;
		private readonly ReadOnlyCollection<RichTextContentWordData> m_listContentData;
		private readonly bool m_bContainsWordData;

		/// <summary>
		/// Creates a new rich text content unit.
		/// </summary>
		public RichTextContentUnitOld(RichTextRun richTextRun, ReadOnlyCollection<RichTextContentWordData> collContentData, Culture culture)
		{
			// Rejects a null run or word-data collection with ArgumentException.
			if(richTextRun == null)
				throw new System.ArgumentException("richTextRun");
			if(collContentData == null)
				throw new System.ArgumentException("listWordData");

			m_richTextRun = richTextRun;
			m_listContentData = collContentData;
			// A null run text is checked as an empty string.
			m_bContainsWordData = (culture != null && WordBreaker.ContainsWordCharacter(richTextRun.Text ?? string.Empty, culture));
		}

		public RichTextRun RichTextRun { get { return m_richTextRun; } }
		public ReadOnlyCollection<RichTextContentWordData> ContentData { get { return m_listContentData; } }
		public string Tag { get { return m_richTextRun.Tag; } }
		public bool ContainsWordData { get { return m_bContainsWordData; } }
	}
}
