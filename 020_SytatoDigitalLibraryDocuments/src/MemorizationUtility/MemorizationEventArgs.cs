/*
 * Carries one StatusMemorized notification: the item, the result just reported and the result
 * implied by the item's status beforehand. All three values are fixed at construction.
 */
using System;

namespace Sytato.DigitalLibrary.Documents.MemorizationUtility
{
	public class MemorizationEventArgs<TMemorizationItem> : EventArgs where TMemorizationItem : IMemorizationItem
	{
		private readonly TMemorizationItem m_item;

		private readonly MemorizationResult m_memorization;

		/// <summary>
		/// The Leitner algorithm sets this only to Correct or Incorrect, depending on whether the
		/// status was above zero.
		/// </summary>
		private readonly MemorizationResult m_oldMemorization;

		public TMemorizationItem Item
		{
			get
			{
				return m_item;
			}
		}

		public MemorizationResult Memorization
		{
			get
			{
				return m_memorization;
			}
		}

		public MemorizationResult OldMemorization
		{
			get
			{
				return m_oldMemorization;
			}
		}

		public MemorizationEventArgs(TMemorizationItem item, MemorizationResult memorization, MemorizationResult oldMemorization)
		{
			m_item = item;
			m_memorization = memorization;
			m_oldMemorization = oldMemorization;
		}
	}
}
