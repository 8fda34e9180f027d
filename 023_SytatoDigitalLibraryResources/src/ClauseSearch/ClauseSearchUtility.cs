/*
 * Shared helpers for building clause-search SQL text. One maps argument-based search fields to the
 * ClauseArgumentKind stored in the Arguments table; another escapes values before they are placed
 * inside quoted literals.
 */
using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.ClauseSearch
{
	class ClauseSearchUtility
	{
		/// <summary>
		/// Surface and lemma forms map to the same kind as their base field. Entity, Polarity and
		/// every verb field throw ArgumentException, so callers must pass only argument fields.
		/// </summary>
		public static ClauseArgumentKind GetArgumentKindForFieldKind(ClauseSearchFieldKind fieldKind)
		{
			switch (fieldKind)
			{
				case ClauseSearchFieldKind.Adverbial:
				case ClauseSearchFieldKind.AdverbialSurface:
				case ClauseSearchFieldKind.AdverbialLemma:
					return ClauseArgumentKind.Adverbial;

				case ClauseSearchFieldKind.IndirectObject:
				case ClauseSearchFieldKind.IndirectObjectSurface:
				case ClauseSearchFieldKind.IndirectObjectLemma:
					return ClauseArgumentKind.IndirectObject;

				case ClauseSearchFieldKind.Object:
				case ClauseSearchFieldKind.ObjectSurface:
				case ClauseSearchFieldKind.ObjectLemma:
					return ClauseArgumentKind.Object;

				case ClauseSearchFieldKind.Subject:
				case ClauseSearchFieldKind.SubjectSurface:
				case ClauseSearchFieldKind.SubjectLemma:
					return ClauseArgumentKind.Subject;

				case ClauseSearchFieldKind.Location:
				case ClauseSearchFieldKind.LocationLemma:
					return ClauseArgumentKind.Location;

				case ClauseSearchFieldKind.Participant:
				case ClauseSearchFieldKind.ParticipantLemma:
					return ClauseArgumentKind.Participant;

				case ClauseSearchFieldKind.Related:
				case ClauseSearchFieldKind.RelatedLemma:
					return ClauseArgumentKind.Related;

				default:
					throw new ArgumentException("Field kind is not an argument type");
			}
		}

		/// <summary>
		/// Wraps glob metacharacters in brackets, since SQLite's GLOB has no escape character. For
		/// example, "a*" becomes "a[*]".
		/// </summary>
		public static string GlobEscape(string strEscape)
		{
			return strEscape.Replace("[", "[[]").Replace("*", "[*]").Replace("?", "[?]");
		}

		/// <summary>
		/// Doubles each single quote, which is how SQL writes a quote inside a '...' literal; for
		/// example, it's becomes it''s. No other character is changed.
		/// </summary>
		public static string EscapeSql(string value)
		{
			return value.Replace("'", "''");
		}
	}
}
