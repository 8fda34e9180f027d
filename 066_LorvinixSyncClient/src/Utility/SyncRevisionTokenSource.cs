using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvinix.Sync.Client.Utility
{
	/// <summary>
	/// The revision of a sync item that a loaded document is based on; a save writes it back as the
	/// revision the changes are based on.
	/// </summary>
	public sealed class SyncRevisionToken
	{
		internal SyncRevisionToken(string itemId, long? revisionNumber)
		{
			ItemId = itemId;
			RevisionNumber = revisionNumber;
		}

		public string ItemId { get; }

		/// <summary>
		/// The server's revision the document is based on; null if the server has never had the item.
		/// </summary>
		public long? RevisionNumber { get; internal set; }
	}

	/// <summary>
	/// Hands out the revision tokens of loaded documents and keeps them current: when the server accepts
	/// a submitted item, its tokens move to the new revision (the document still holds what the server
	/// has); when a sync replaces an item with the server's version, its tokens are let go, so a save of
	/// the outdated document stays based on the old revision and meets the server's as a conflict.
	/// </summary>
	public sealed class SyncRevisionTokenSource
	{
		public SyncRevisionTokenSource()
		{
			m_tokens = new Dictionary<string, List<WeakReference<SyncRevisionToken>>>();
		}

		/// <summary>
		/// <see cref="GetToken"/> as a delegate, for the stores that make the tokens.
		/// </summary>
		public Func<string, long?, SyncRevisionToken> TokenGenerator => GetToken;

		public SyncRevisionToken GetToken(string itemId, long? revisionNumber)
		{
			var token = new SyncRevisionToken(itemId, revisionNumber);
			lock (m_tokens)
			{
				if (!m_tokens.TryGetValue(itemId, out List<WeakReference<SyncRevisionToken>> tokens))
					m_tokens[itemId] = tokens = new List<WeakReference<SyncRevisionToken>>();
				tokens.RemoveAll(x => !x.TryGetTarget(out _));
				tokens.Add(new WeakReference<SyncRevisionToken>(token));
			}
			return token;
		}

		/// <summary>
		/// Moves the tokens of submitted items to the revisions the server gave them.
		/// </summary>
		public void UpdateTokens(IEnumerable<SyncItemIdAndRevisionNumber> newRevisionNumbers)
		{
			lock (m_tokens)
			{
				foreach (SyncItemIdAndRevisionNumber item in newRevisionNumbers)
				{
					if (!m_tokens.TryGetValue(item.ItemId, out List<WeakReference<SyncRevisionToken>> tokens))
						continue;
					foreach (WeakReference<SyncRevisionToken> reference in tokens)
					{
						if (reference.TryGetTarget(out SyncRevisionToken token))
							token.RevisionNumber = item.RevisionNumber;
					}
				}
			}
		}

		/// <summary>
		/// Lets go the tokens of items a sync replaced with the server's version.
		/// </summary>
		public void ResetTokens(IEnumerable<string> itemIds)
		{
			lock (m_tokens)
			{
				foreach (string itemId in itemIds.ToList())
					m_tokens.Remove(itemId);
			}
		}

		readonly Dictionary<string, List<WeakReference<SyncRevisionToken>>> m_tokens;
	}
}
