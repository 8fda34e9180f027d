using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	/// <summary>
	/// A run of words of a wrapping column laid out one after another from the chain's offset in the column;
	/// the column records where the chain's last line ends.
	/// </summary>
	public sealed class WrappingColumnChain
	{
		public WrappingColumnChain(Point ptColumnOffset, IEnumerable<TextShape> seqWords)
		{
			ColumnOffset = ptColumnOffset;
			m_listWords = seqWords.ToList();
			foreach (TextShape word in m_listWords)
				word.Chain = this;
		}

		/// <summary>
		/// Where the chain's first word sits in the column.
		/// </summary>
		public Point ColumnOffset { get; set; }

		public ReadOnlyCollection<TextShape> Words { get { return m_listWords.AsReadOnly(); } }

		/// <summary>
		/// The width of the widest word (the least width the chain needs).
		/// </summary>
		public double MinWidth
		{
			get { return m_listWords.Count == 0 ? 0 : m_listWords.Max(x => x.GetBounds().Width); }
		}

		/// <summary>
		/// Where the chain's last line ends (X in the chain's coordinates).
		/// </summary>
		public double LastLineEnd { get; private set; }

		/// <summary>
		/// The bottom of the chain's last line.
		/// </summary>
		public double Bottom { get; private set; }

		public double LastLineHeight { get; private set; }

		public bool IsHeadWord(TextShape word)
		{
			return m_listWords.Count != 0 && m_listWords[0] == word;
		}

		/// <summary>
		/// Records the end of the laid-out chain: its last line's end, top and height. Returns true when they
		/// changed (the chains after it may have to move).
		/// </summary>
		public bool SetEndData(double fLastLineEnd, double fLastLineTop, double fLastLineHeight)
		{
			double fBottom = fLastLineTop + fLastLineHeight;
			bool bChanged = LastLineEnd != fLastLineEnd || Bottom != fBottom || LastLineHeight != fLastLineHeight;
			LastLineEnd = fLastLineEnd;
			Bottom = fBottom;
			LastLineHeight = fLastLineHeight;
			return bChanged;
		}

		/// <summary>
		/// Moves the word and the words after it into a new chain (at this chain's offset) and returns it.
		/// </summary>
		public WrappingColumnChain Split(TextShape word)
		{
			int nIndex = m_listWords.IndexOf(word);
			if (nIndex < 0)
				throw new ArgumentException("The word is not in the chain.", nameof(word));

			List<TextShape> listRest = m_listWords.GetRange(nIndex, m_listWords.Count - nIndex);
			m_listWords.RemoveRange(nIndex, m_listWords.Count - nIndex);
			return new WrappingColumnChain(ColumnOffset, listRest);
		}

		/// <summary>
		/// Appends the words of the other chain to this one.
		/// </summary>
		public void Join(WrappingColumnChain chain)
		{
			foreach (TextShape word in chain.m_listWords)
			{
				word.Chain = this;
				m_listWords.Add(word);
			}
			chain.m_listWords.Clear();
		}

		public WrappingColumnChainSnapshot CreateSnapshot()
		{
			return new WrappingColumnChainSnapshot { Offset = ColumnOffset, WordIds = m_listWords.Select(x => x.Id).ToList().AsReadOnly() };
		}

		readonly List<TextShape> m_listWords;
	}
}
