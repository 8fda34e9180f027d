/*
 * Builds navigator results for the user's input across groups of data types. The group holding a
 * Bible data type is handled first and parses the input as a Bible reference. Each remaining group
 * then parses it with flexible settings. A parsed reference yields a reference item and nearby
 * pericope items. If a group adds nothing and pericopes are enabled, a pericope title search on
 * the raw input is tried instead. Every item goes through `parameters.Parameters.AddResult`, and a
 * false return ends further adding. Cancellation is checked between steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Threading;
using Sytato.DigitalLibrary.Resources.PericopeSets;
using Sytato.DigitalLibrary.Resources;

namespace Sytato.DigitalLibrary.Utility.DataTypeNavigator
{
	public static class DataTypeNavigatorItemUtility
	{
		/// <summary>
		/// Caps pericope items per group. The query also asks for this many per pericope set before
		/// filtering, e.g. 3 sets give MaxResults 30, later trimmed to 10.
		/// </summary>
		private const int c_nMaxPericopeResults = 10;

		static private readonly Regex s_reSpaces = new Regex(@"\s+", RegexOptions.CultureInvariant | RegexOptions.ExplicitCapture);

		public static void GetBibleNavigatorItems(BibleNavigatorParameters parameters, IWorkState state)
		{
			if (null == parameters)
				throw new ArgumentNullException(nameof(parameters));

			DataTypeNavigatorItemUtility.GetNavigatorItems(parameters, state);
		}

		public static void GetNavigatorItems(DataTypeNavigatorParameters parameters, IWorkState state)
		{
			var seqDataTypeGroups = parameters.DataTypeGroups.ToList();

			// Only the first group containing any BibleDataType gets Bible parsing; any later
			// group with one goes through the generic parse below.
			var seqBible = seqDataTypeGroups.FirstOrDefault(seq => seq.OfType<BibleDataType>().Any());
			if (seqBible != null)
			{
				seqDataTypeGroups.Remove(seqBible);
				// Empty trimmed input skips parsing, so `parsed` is null and only the pericope
				// title fallback can add items.
				var parsed = parameters.Parameters.TrimmedInput.IsNullOrEmpty() ? null : parameters.Services.DataTypeLists.ParseBibleReference(parameters.Parameters.TrimmedInput, parameters.PreferredDataTypes);
				if (state.Canceled)
					return;
				AddNavigatorItemsForGroup(parameters, parsed, seqBible, state);
			}

			foreach (var seqDataTypeGroup in seqDataTypeGroups.UntilCanceled(state))
			{
				// Checked before each group, so the loop ends once the cap is reached or adding
				// was stopped after results exist.
				if (!parameters.Parameters.ContinueAddingResults)
					return;

				DataTypeReference parsed;
				if (!parameters.Parameters.TrimmedInput.IsNullOrEmpty())
				{
					// The group's order decides the winner: the first data type whose format info
					// parses the input supplies the reference.
					parsed = seqDataTypeGroup.Select(dt =>
						dt.CurrentCultureFormatInfo.ParseReference(parameters.Parameters.TrimmedInput, ParseReferenceSettings.Flexible))
							.WhereNotNull().UntilCanceled(state).FirstOrDefault();
				}
				else
				{
					parsed = null;
				}
				if (state.Canceled)
					return;
				AddNavigatorItemsForGroup(parameters, parsed, seqDataTypeGroup, state);
			}
		}

		private static void AddNavigatorItemsForGroup(DataTypeNavigatorParameters parameters, DataTypeReference parsed, IReadOnlyCollection<DataType> seqDataTypeGroup, IWorkState state)
		{
			// Snapshot used to tell whether this group added anything, since the result list is
			// shared by all groups.
			var nOriginalResultsCount = parameters.Parameters.ResultCount;

			if (parsed != null)
				AddDataTypeNavigatorItems(parameters, parsed, seqDataTypeGroup, state);
			if (state.Canceled || !parameters.Parameters.ContinueAddingResults)
				return;

			// Uses the untrimmed Input, so input made only of punctuation still triggers the title
			// search.
			if (parameters.Parameters.ResultCount - nOriginalResultsCount == 0 && !parameters.Parameters.Input.IsNullOrEmpty() && parameters.UsePericopes)
				AddPericopeNavigatorItems(parameters, seqDataTypeGroup, state);
		}

		private static void AddDataTypeNavigatorItems(DataTypeNavigatorParameters parameters, DataTypeReference parsed, IEnumerable<DataType> dataTypeGroup, IWorkState state)
		{
			var bibleReference = parsed as BibleReference;
			if (bibleReference != null)
			{
				// Only `parsed` is truncated; `bibleReference` keeps the untruncated reference,
				// and the single-verse and full-book checks below test that one.
				if (parameters.VerseLimit != null)
					parsed = BibleReferenceUtility.Truncate(bibleReference, parameters.VerseLimit.Value, state);
			}

			if (state.Canceled)
				return;

			PericopeSetsResource resPericopeSets = null;
			if (parameters.UsePericopes)
				resPericopeSets = parameters.Services.ResourceLists.OpenPericopeSets();
			if (resPericopeSets != null)
			{
				var seqPericopeSets = resPericopeSets.GetThematicPericopeSets(dataTypeGroup);

				// Searches pericopes by reference only (null title text).
				var seqPericopes = FindPericopes(seqPericopeSets, parsed, null).UntilCanceled(state).ToList().AsReadOnly();
				if (state.Canceled)
					return;

				if (!parameters.PericopesOnly)
				{
					// A pericope whose reference equals the parsed one lends its title to the
					// reference item instead of being listed separately.
					var pericopeExact = seqPericopes.FirstOrDefault(x => DataTypeUtility.EqualWithConversion(x.Reference, parsed));

					// A single verse (a reference equal to its own first verse) passes only if
					// allowed. When full-book results are not allowed, the reference must differ
					// from its first book and stay within one book.
					if (bibleReference == null || ((parameters.Parameters.AllowSingleVerseResults || bibleReference.FirstVerse != bibleReference) && (parameters.Parameters.AllowFullBookResults || (bibleReference.FirstBook != bibleReference && bibleReference.FirstBook == bibleReference.LastBook))))
					{
						if (!parameters.Parameters.AddResult(new DataTypeNavigatorItem(
							parameters.Services,
							parameters.Navigate,
							DataTypeNavigatorResultKind.Reference,
							parsed,
							pericopeExact.IfNotNull(p => p.Title),
							parameters.PreferredDataTypes)))
						{
							return;
						}
					}
				}

				// The exact match is skipped here because its title already appears on the
				// reference item.
				foreach (var pericope in seqPericopes.Where(x => !DataTypeUtility.EqualWithConversion(x.Reference, parsed)).Take(c_nMaxPericopeResults))
				{
					if (!parameters.Parameters.AddResult(new DataTypeNavigatorItem(
						parameters.Services,
						parameters.Navigate,
						DataTypeNavigatorResultKind.Pericope,
						pericope.Reference,
						pericope.Title,
						parameters.PreferredDataTypes)))
					{
						return;
					}
				}
			}
			else if (!parameters.PericopesOnly && (bibleReference == null || ((parameters.Parameters.AllowSingleVerseResults || bibleReference.FirstVerse != bibleReference) && (parameters.Parameters.AllowFullBookResults || (bibleReference.FirstBook != bibleReference && bibleReference.FirstBook == bibleReference.LastBook)))))
			{
				// Without a pericope resource, the same filter applies and the item has no title.
				// The return value is ignored since nothing follows.
				parameters.Parameters.AddResult(new DataTypeNavigatorItem(
					parameters.Services,
					parameters.Navigate,
					DataTypeNavigatorResultKind.Reference,
					parsed,
					null,
					parameters.PreferredDataTypes));
			}
		}

		private static void AddPericopeNavigatorItems(DataTypeNavigatorParameters parameters, IEnumerable<DataType> dataTypeGroup, IWorkState state)
		{
			var resPericopeSets = parameters.Services.ResourceLists.OpenPericopeSets();
			if (resPericopeSets == null)
				return;

			// The normalized text is only used for the length test; the search itself gets the raw
			// Input. For example, " a " normalizes to "a", length 1, so no search runs.
			var text = NormalizeAndTrimWhitespace(parameters.Parameters.Input);

			if (text.Length > 1)
			{
				var seqPericopeSets = resPericopeSets.GetThematicPericopeSets(dataTypeGroup);
				foreach (var pericope in FindPericopes(seqPericopeSets, null, parameters.Parameters.Input).UntilCanceled(state))
				{
					if (!parameters.Parameters.AddResult(new DataTypeNavigatorItem(
						parameters.Services,
						parameters.Navigate,
						DataTypeNavigatorResultKind.Pericope,
						pericope.Reference,
						pericope.Title,
						parameters.PreferredDataTypes)))
					{
						return;
					}
				}
			}
		}

		private static IEnumerable<Pericope> FindPericopes(IList<PericopeSet> pericopeSets, DataTypeReference reference, string text)
		{
			// MaxResults scales with the set count so each set can contribute up to the cap before
			// deduplication.
			var pericopes = PericopeSetsResourceUtility.FindPericopes(pericopeSets, new PericopeQuery
			{
				Reference = reference,
				Title = text,
				Language = Culture.Current.LanguageName,
				MaxResults = pericopeSets.Count * c_nMaxPericopeResults,
			});

			// Untitled pericopes are dropped. Duplicates by reference, compared with conversion,
			// keep the first occurrence. At most 10 remain.
			return pericopes
				.Where(p => !p.Title.IsNullOrEmpty())
				.DistinctBy(p => p.Reference, s_comparer)
				.Take(c_nMaxPericopeResults);
		}

		static private string NormalizeAndTrimWhitespace(string str)
		{
			return s_reSpaces.Replace(str, " ").Trim(' ');
		}

		private static readonly ReferenceConversionEqualityComparer s_comparer = new ReferenceConversionEqualityComparer();
	}
}
