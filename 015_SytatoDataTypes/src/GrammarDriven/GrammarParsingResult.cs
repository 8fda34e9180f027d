/*
 * Holds text matched by a grammar. Named sub-results are kept in Fields, further results are
 * chained through Next, and each node may carry a score cap and a reference span. Combine joins
 * two adjacent results by concatenating their text, merging their fields and shifting their spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
	public sealed class GrammarParsingResult
	{
		public GrammarParsingResult(string strOriginal)
		{
			Original = strOriginal;
			Fields = new Dictionary<string, GrammarParsingResult>();
		}

		/// <summary>
		/// Returns null if either input is null, so one failed piece fails the whole combination.
		/// Nodes on result1's Next chain are changed in place, not copied.
		/// </summary>
		public static GrammarParsingResult Combine(GrammarParsingResult result1, GrammarParsingResult result2)
		{
			if (result1 == null || result2 == null)
			{
				return null;
			}

			GrammarParsingResult result = new GrammarParsingResult(result1.Original);
			foreach (var field in result1.Fields)
				result.Fields.Add(field.Key, field.Value);

			// if there is no result1.Next, the last field needs a new Next
			GrammarParsingResult result1Last = result1.Next ?? result;

			while (result1Last.Next != null)
				result1Last = result1Last.Next; // move to last result

			foreach (var field in result2.Fields)
			{
				// Where both inputs define the same field name, result1's value is kept.
				if (!result1Last.Fields.ContainsKey(field.Key))
					result1Last.Fields.Add(field.Key, field.Value);
			}

			result.Next = result1.Next ?? result2.Next;
			// If both scores are set, the smaller one is used; if only one is set, that one is
			// used; if neither is set, the result is null.
			result.MaxScore = result1.MaxScore == null || result2.MaxScore == null ? result1.MaxScore ?? result2.MaxScore : Math.Min(result1.MaxScore.Value, result2.MaxScore.Value);
			// A span found only in result2 is shifted past result1's text: if result1 is "ab" and
			// result2 starts at 1, the start becomes 3.
			result.ReferenceStart = result2.ReferenceStart != null
										? (result1.ReferenceStart != null
											? result1.ReferenceStart
											: result1.Original.Length + result2.ReferenceStart)
										: result1.ReferenceStart;
			// When both starts are set, the length runs from result1's start to the end of
			// result2's span: for "abc" starting at 1, plus result2 starting at 0 with length 2,
			// the length is 3-1+0+2 = 4.
			result.ReferenceLength = result2.ReferenceLength != null
										 ? (result1.ReferenceStart != null
												? result1.Original.Length - result1.ReferenceStart + result2.ReferenceStart +
												  result2.ReferenceLength
												: result2.ReferenceLength)
										 : result1.ReferenceLength;
			if (result1.Next != null && result2.Next != null)
			{
				// result1.Next is a candidate for being part of result1's path down the Combine tree,
				// and its Next links should not contain it.
				result1Last.Next = result2.Next;
			}

			// When there is a chain and result2 adds no fields, its text is appended to the
			// chain's last node instead of the head.
			if (result.Next != null && result2.Fields.Count == 0)
			{
				result1Last.Original += result2.Original;
			}
			else
			{
				result.Original += result2.Original;
			}

			return result;
		}

		public static GrammarParsingResult Combine(IEnumerable<GrammarParsingResult> results)
		{
			// Folds left to right. An empty sequence makes Aggregate throw, and any null input
			// yields null.
			return results.Aggregate(Combine);
		}

		public static Func<GrammarParsingResult, GrammarParsingResult> AsField(string strName)
		{
			return r => new GrammarParsingResult(r.Original).With(
				result =>
				{
					result.Fields[strName] = r;
					// The wrapper's span covers its whole text, starting at 0.
					result.ReferenceStart = 0;
					result.ReferenceLength = result.Original.Length;

					// Keep the MaxScore of the subexpression as the aggregate score so that
					// a grammar may decide that an expression like <num>,<name>, <name>,<num>
					// should be rejected since it's too disjointed.
					result.MaxScore = r.MaxScore;
				}
				);
		}

		public string Original { get; private set; }
		public Dictionary<string, GrammarParsingResult> Fields { get; private set; }
		public GrammarParsingResult Next { get; set; }

		public NumberStyle NumberStyle { get; set; }
		public int NumericValue { get; set; }

		public int? ReferenceLength { get; set; }
		public int? ReferenceStart { get; set; }

		public int? MaxScore { get; set; }

		public static GrammarParsingResult Empty()
		{
			return new GrammarParsingResult(string.Empty);
		}

		public IEnumerable<GrammarParsingResult> AsSequence()
		{
			// Yields this node, then each Next in turn, and stops at the first null link.
			for (GrammarParsingResult current = this; current != null; current = current.Next)
			{
				yield return current;
			}
		}

		public static GrammarParsingResult AsNext(GrammarParsingResult result)
		{
			return Empty().With(r => r.Next = result);
		}
	}
}
