/*
 * Converts between stored integer discriminators and SyncItemKind values in both directions. Both
 * lookups come from a single table built once in the static constructor. Any value missing from
 * that table makes Map throw ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Torbevex.NotesApi.v1;
using Sytato.Utility;

namespace Torbevex.NotesApi.ClientData
{
	/// <summary>
	/// Provides mappings between sync item kinds.
	/// </summary>
	internal static class SyncItemKindMapper
	{
		/// <summary>
		/// Maps the kind discriminator.
		/// </summary>
		/// <param name="kind">The kind discriminator.</param>
		public static SyncItemKind Map(int kind)
		{
			// Integers outside 0 to 16 have no entry and are rejected.
			if (!s_mappings.TryGetValue(kind, out var result))
				throw new ArgumentException("kind is not a valid value", nameof(kind));
			return result;
		}

		/// <summary>
		/// Maps the sync item kind.
		/// </summary>
		/// <param name="kind">The kind.</param>
		public static int Map(SyncItemKind kind)
		{
			if (!s_reverseMappings.TryGetValue(kind, out var result))
				throw new ArgumentException("kind is not a valid value", nameof(kind));
			return result;
		}

		static SyncItemKindMapper()
		{
			s_mappings = new Dictionary<int, SyncItemKind>
			{
				{ 0, SyncItemKind.Note },
				{ 1, SyncItemKind.AfterNote },
				{ 2, SyncItemKind.AfterNoteEvaluationContextModifier },
				{ 3, SyncItemKind.AfterNoteMemberReference },
				{ 4, SyncItemKind.AfterNoteEvaluationContextImage },
				{ 5, SyncItemKind.ReferenceTrail },
				{ 6, SyncItemKind.Notebook },
				{ 7, SyncItemKind.ReferenceTrailEntry },
				{ 8, SyncItemKind.SharedNote },
				{ 9, SyncItemKind.Content },
				{ 10, SyncItemKind.Style },
				{ 11, SyncItemKind.Anchors },
				{ 12, SyncItemKind.Tags },
				{ 13, SyncItemKind.Placement },
				{ 14, SyncItemKind.Labels },
				{ 15, SyncItemKind.Clipping },
				{ 16, SyncItemKind.Block },
			}.AsReadOnly();

			// The reverse table is derived from the forward one, so the two directions cannot
			// disagree. Each SyncItemKind must appear only once in the forward table, or
			// ToDictionary throws and the type fails to initialize.
			s_reverseMappings = s_mappings.ToDictionary(x => x.Value, x => x.Key).AsReadOnly();
		}

		private static readonly ReadOnlyDictionary<int, SyncItemKind> s_mappings;
		private static readonly ReadOnlyDictionary<SyncItemKind, int> s_reverseMappings;
	}
}
