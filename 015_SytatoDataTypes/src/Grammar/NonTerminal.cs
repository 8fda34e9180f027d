/*
 * Parses a token sequence against grammar productions by tracking every partly matched production
 * at once. TryAccept turns each token into a Transform step, and ApplyTransforms runs these steps
 * depth-first over PartialProduction states. Each step calls Accept to consume the token, then
 * AcceptEmpty to find states that can finish without more input. A finished state builds its value
 * bottom-up through each production's Convert, and only the results that consumed the most tokens
 * are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DataTypes.Grammar
{
	public sealed class NonTerminal<TToken, TResult> : IProductionElement<TToken, TResult>
		where TResult : class
	{
		/// <summary>
		/// Pairs a parsing state with the index of the next transform that ApplyTransforms should
		/// apply to it.
		/// </summary>
		private struct PositionedPartialProduction
		{
			private readonly int m_position;
			private readonly PartialProduction m_production;

			public PositionedPartialProduction(int position, PartialProduction production)
			{
				m_position = position;
				m_production = production;
			}

			public int Position => m_position;
			public PartialProduction Production => m_production;
		}

		/// <summary>
		/// One parsing state: a production, the values matched for its leading elements, the parent
		/// state waiting for it to finish, and the count of terminal tokens consumed. Apart from
		/// the cached FinalResult, an instance is not changed after it is built, so branches can
		/// share it.
		/// </summary>
		private sealed class PartialProduction
		{
			private enum ResultType
			{
				Production,
				Result
			}

			/// <summary>
			/// Holds either a terminal's value or a nested child state, as chosen by Type; the
			/// other field keeps its default.
			/// </summary>
			private struct IntermediateResult
			{
				private readonly PartialProduction m_production;
				private readonly TResult m_result;
				private readonly ResultType m_type;

				public IntermediateResult(PartialProduction production)
				{
					m_type = ResultType.Production;
					m_production = production;
					m_result = default(TResult);
				}

				public IntermediateResult(TResult result)
				{
					m_type = ResultType.Result;
					m_production = null;
					m_result = result;
				}

				public ResultType Type => m_type;

				public PartialProduction Production => m_production;

				public TResult Result => m_result;
			}

			/// <summary>
			/// Persistent cons list: Append links a new node to the old list, so lists that share a
			/// tail stay valid. m_head is the newest item, and the Empty sentinel is the only node
			/// with a null tail.
			/// </summary>
			private sealed class IntermediateResultList : IEnumerable<IntermediateResult>
			{
				private static readonly IntermediateResultList s_empty = new IntermediateResultList(new IntermediateResult(), null);
				private static readonly IntermediateResult[] s_emptyArray = new IntermediateResult[0];

				private IntermediateResult[] m_reversed;
				private readonly IntermediateResult m_head;
				private readonly IntermediateResultList m_tail;
				private readonly int m_nCount;

				public static IntermediateResultList Empty => s_empty;

				public IntermediateResultList Append(IntermediateResult item)
				{
					return new IntermediateResultList(item, this);
				}

				public IEnumerator<IntermediateResult> GetEnumerator()
				{
					return GetReversed().AsEnumerable().GetEnumerator();
				}

				System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
				{
					return GetEnumerator();
				}

				public IntermediateResult this[int nIndex] => GetReversed()[nIndex];
				public int Count => m_nCount;

				/// <summary>
				/// Builds an oldest-first array once and caches it. For Empty.Append(a).Append(b),
				/// Count is 2, b is stored at index 1 and a at index 0, so the indexer sees items
				/// in append order.
				/// </summary>
				private IntermediateResult[] GetReversed()
				{
					if (m_reversed == null)
					{
						var nPos = m_nCount;
						var result = new IntermediateResult[nPos];
						for (var temp = this; temp.m_tail != null; temp = temp.m_tail)
							result[--nPos] = temp.m_head;
						m_reversed = result;
					}
					return m_reversed;
				}

				private IntermediateResultList(IntermediateResult head, IntermediateResultList tail)
				{
					m_head = head;
					m_tail = tail;

					if (tail != null)
						m_nCount = tail.Count + 1;
					else
						m_reversed = s_emptyArray;
				}

				/// <summary>
				/// Returns the newest item; on Empty this is a default IntermediateResult.
				/// </summary>
				public IntermediateResult Last()
				{
					return m_head;
				}
			}

			private static readonly PartialProduction[] s_aEmptyProductions = new PartialProduction[0];
			private static readonly Logger Log = LogManager.GetLogger("GrammarPathLogger");
			private TResult m_result;
			private readonly bool m_bIsFinalState;

			private readonly Production<TToken, TResult> m_production;
			private readonly IntermediateResultList m_intermediateResults;
			private readonly PartialProduction m_parent;
			private readonly int m_nAccepted;

			public PartialProduction(Production<TToken, TResult> production)
			{
				m_production = production;
				m_intermediateResults = IntermediateResultList.Empty;

				m_parent = null;
				m_nAccepted = 0;
				// A production with no elements is finished before it takes any token.
				m_bIsFinalState = m_production.ElementCount == 0;
			}

			public int Accepted => m_nAccepted;

			public bool IsFinalState => m_bIsFinalState;

			/// <summary>
			/// A null result from Convert is not cached, so it is computed again on each read.
			/// </summary>
			public TResult FinalResult
			{
				get
				{
					var result = m_result;
					if (result == null)
					{
						result = CalculateResult();
						m_result = result;
					}
					return result;
				}
			}

			/// <summary>
			/// Returns every state that consumes this token, using a stack to explore alternatives
			/// depth-first. A terminal either takes the token or ends its branch. A non-terminal is
			/// expanded into one child state per candidate production.
			/// </summary>
			public PartialProduction[] Accept(TToken token)
			{
				if (IsFinalState)
					return s_aEmptyProductions;
				var listProductions = new List<PartialProduction>();
				var stackProductions = new Stack<PartialProduction>();
				stackProductions.Push(this);
				while (stackProductions.Count != 0)
				{
					var production = stackProductions.Pop();
					// The next element to match sits at the index equal to the number of values
					// collected so far.
					var element = production.m_production.Elements[production.m_intermediateResults.Count];
					var nonTerminal = element as NonTerminal<TToken, TResult>;
					if (nonTerminal == null)
					{
						var result = element.TryAcceptFirst(token);
						if (Log.IsDebugEnabled)
						{
							// Debug trace: each level, from this state up through its parents,
							// lists its elements with the expected one in parentheses; O marks an
							// accepted token and X a rejected one.
							var state = production;
							var strElement = element.Name;
							while (state != null)
							{
								strElement = "=> " + strElement;
								var strElements = "";
								for (var nElement = 0; nElement < state.m_production.ElementCount; ++nElement)
								{
									if (nElement == state.m_intermediateResults.Count)
										strElements = $"{strElements}({state.m_production.Elements[nElement].Name}) ";
									else
										strElements = $"{strElements}{state.m_production.Elements[nElement].Name} ";
								}
								strElement = strElements + strElement;

								state = state.m_parent;
							}
							Log.Debug("{0,-14}   {1}", $"{(result.Accepted == 1 ? "O" : "X")}\"{token.ToString()}\"", strElement);
						}
						if (result.Accepted == 1)
						{
							listProductions.Add(production.AppendResult(new IntermediateResult(result.Result), true));
						}
					}
					else
					{
						// Candidates are the productions keyed by the token's text
						// (case-insensitive), followed by the general list.
						var listApplicable = nonTerminal.m_dictProductions.GetValueOrDefault(token.ToString()) ?? new List<Production<TToken, TResult>>();
						if (nonTerminal.m_listProductions != null)
						{
							if (listApplicable.Count == 0)
								listApplicable = nonTerminal.m_listProductions;
							else
								listApplicable = listApplicable.Concat(nonTerminal.m_listProductions).ToList();
						}
						else if (listApplicable.Count == 0)
						{
							listApplicable = nonTerminal.m_dictProductions.First().Value;
						}
						foreach (var production2 in listApplicable)
						{
							// The child's parent is the state before the append, so when the child
							// finishes, AppendResult adds it to that parent. A state that is
							// already finished is a completed root, which cannot take the token,
							// so it is not pushed.
							var resultNew = production.AppendResult(new IntermediateResult(new PartialProduction(production2, IntermediateResultList.Empty, production, m_nAccepted)), false);
							if (resultNew.IsFinalState == false)
								stackProductions.Push(resultNew);
						}
					}
				}
				return listProductions.ToArray();
			}

			/// <summary>
			/// Yields the finished states that can be reached without a token, by expanding
			/// non-terminals only through their general lists. A branch whose next element is a
			/// terminal yields nothing.
			/// </summary>
			public IEnumerable<PartialProduction> AcceptEmpty()
			{
				var stackProductions = new Stack<PartialProduction>();
				stackProductions.Push(this);
				while (stackProductions.Count != 0)
				{
					var partialProduction = stackProductions.Pop();
					if (partialProduction.IsFinalState)
						yield return partialProduction;
					else if (partialProduction.m_production.Elements[partialProduction.m_intermediateResults.Count] is NonTerminal<TToken, TResult> nonTerminal)
					{
						foreach (var production2 in nonTerminal.m_listProductions)
							stackProductions.Push(partialProduction.AppendResult(new IntermediateResult(new PartialProduction(production2, IntermediateResultList.Empty, partialProduction, m_nAccepted)), false));
					}
				}
			}

			/// <summary>
			/// The state is finished when every element has a value and the last value is a
			/// terminal result or a finished child.
			/// </summary>
			private PartialProduction(Production<TToken, TResult> production, IntermediateResultList intermediateResults, PartialProduction parent, int nAccepted)
			{
				m_production = production;
				m_intermediateResults = intermediateResults;
				m_parent = parent;
				m_nAccepted = nAccepted;

				if (m_intermediateResults.Count < m_production.ElementCount)
				{
					m_bIsFinalState = false;
				}
				else if (m_intermediateResults.Count == 0)
				{
					m_bIsFinalState = true;
				}
				else
				{
					var lastItem = m_intermediateResults.Last();
					switch (lastItem.Type)
					{
					case ResultType.Production:
						m_bIsFinalState = lastItem.Production.IsFinalState;
						break;
					default:
						m_bIsFinalState = true;
						break;
					}
				}
			}

			/// <summary>
			/// Returns the state that takes the next token. On completion it climbs through the
			/// parents, adding each finished child to its parent, so a finished state returned from
			/// here has no parent. Otherwise it descends to the innermost open child. The new token
			/// count is copied to every rebuilt level.
			/// </summary>
			private PartialProduction AppendResult(IntermediateResult result, bool bHasNewTerminal)
			{
				var nAccepted = m_nAccepted + (bHasNewTerminal ? 1 : 0);
				var production = new PartialProduction(m_production, m_intermediateResults.Append(result), m_parent, nAccepted);
				if (production.IsFinalState && production.m_parent != null)
				{
					do
					{
						production = new PartialProduction(production.m_parent.m_production, production.m_parent.m_intermediateResults.Append(new IntermediateResult(production)), production.m_parent.m_parent, nAccepted);
					} while (production.IsFinalState && production.m_parent != null);
					return production;
				}
				while (production.m_intermediateResults.Count != 0)
				{
					var lastResult = production.m_intermediateResults.Last();
					if (lastResult.Type == ResultType.Result || lastResult.Production.IsFinalState)
						break;
					production = lastResult.Production;
				}
				return production;
			}

			/// <summary>
			/// Evaluates the result tree with an explicit stack instead of recursion. For S -&gt; a
			/// B with B -&gt; c: S collects a, enters B, and B gives Convert_B([c]); then S returns
			/// Convert_S([a, that value]).
			/// </summary>
			private TResult CalculateResult()
			{
				var listStates = new Stack<Wintellect.PowerCollections.Pair<PartialProduction, List<TResult>>>();
				var state = new Wintellect.PowerCollections.Pair<PartialProduction, List<TResult>>(this, new List<TResult>());
				while (true)
				{
					while (state.First.m_intermediateResults.Count != state.Second.Count)
					{
						var intermediate = state.First.m_intermediateResults[state.Second.Count];
						if (intermediate.Type != ResultType.Result)
							break;
						state.Second.Add(intermediate.Result);
					}

					while (state.First.m_intermediateResults.Count == state.Second.Count)
					{
						var result = state.First.m_production.Convert.Invoke(state.Second);
						if (listStates.Count == 0)
							return result;
						state = listStates.Pop();
						state.Second.Add(result);
					}

					if (state.First.m_intermediateResults[state.Second.Count].Type == ResultType.Production)
					{
						listStates.Push(state);
						state = new Wintellect.PowerCollections.Pair<PartialProduction, List<TResult>>(state.First.m_intermediateResults[state.Second.Count].Production, new List<TResult>());
					}
				}
			}
		}

		private readonly string m_strName;
		/// <summary>
		/// General productions: tried for every token, and the only ones that AcceptEmpty expands.
		/// </summary>
		private readonly List<Production<TToken, TResult>> m_listProductions;
		private readonly Dictionary<string, List<Production<TToken, TResult>>> m_dictProductions;

		public NonTerminal(string strName)
		{
			m_listProductions = new List<Production<TToken, TResult>>();
			m_dictProductions = new Dictionary<string, List<Production<TToken, TResult>>>(Culture.Invariant.StringComparerIgnoreCase);
			m_strName = StandardDataTypeCache.CacheString(strName);
		}

		public string Name => m_strName;

		public void AddProduction(Production<TToken, TResult> production)
		{
			if (production == null)
				throw new ArgumentNullException(nameof(production));

			m_listProductions.Add(production);
		}

		/// <summary>
		/// Transforms run only while Position is below the last index, so the final entry is never
		/// invoked here and results come as side effects of the earlier ones. With tokens [x, y]
		/// there are three entries; states at position 2 are dropped. Outputs are pushed in
		/// reverse, so they are processed in production order.
		/// </summary>
		private static void ApplyTransforms(IList<Production<TToken, TResult>> listProductions, IList<Func<PartialProduction, IEnumerable<PartialProduction>>> listTransforms)
		{
			var listReverse = new Stack<PositionedPartialProduction>(listProductions.Count);
			for (var i = listProductions.Count - 1; i >= 0; --i)
				listReverse.Push(new PositionedPartialProduction(0, new PartialProduction(listProductions[i])));

			while (listReverse.Count != 0)
			{
				var production = listReverse.Pop();
				if (production.Position < listTransforms.Count - 1)
				{
					foreach (var item in listTransforms[production.Position].Invoke(production.Production).Reverse())
						listReverse.Push(new PositionedPartialProduction(production.Position + 1, item));
				}
			}
		}

		/// <summary>
		/// TryAccept always yields at least one result when it does not throw, so First succeeds.
		/// </summary>
		public ParsingResult<TResult> TryAcceptFirst(TToken token)
		{
			return TryAccept(new TToken[] { token }).First();
		}

		/// <summary>
		/// Because this is an iterator, even the empty-grammar check waits until enumeration
		/// starts. The token steps share nAcceptedTokens and results through the closure. When no
		/// parse is recorded, one failure result carrying nAcceptedTokens is returned instead.
		/// </summary>
		public IEnumerable<ParsingResult<TResult>> TryAccept(IEnumerable<TToken> tokens)
		{
			if (m_listProductions.Count == 0 && m_dictProductions.Count == 0)
				throw new InvalidOperationException("Non-Terminal does not have any productions.");
			var nAcceptedTokens = 0;
			var results = new List<ParsingResult<TResult>>();
			var listTransforms = tokens.Select<TToken, Func<PartialProduction, IEnumerable<PartialProduction>>>(token => partialProduction => Transform(partialProduction, token, ref nAcceptedTokens, ref results)).ToList();
			listTransforms.Add(partialProduction => partialProduction.AcceptEmpty());
			ApplyTransforms(m_listProductions, listTransforms);
			if (results.FirstOrDefault() != null)
			{
				foreach (var result in results)
					yield return result;
			}
			else
			{
				yield return new ParsingResult<TResult>(nAcceptedTokens);
			}
		}

		/// <summary>
		/// Returns the states that accepted the token, for use by the next step. It records the
		/// non-null final values of completions that need no more input, keeping only those with
		/// the most tokens. With a best of 2, a result with 3 resets the list, a result with 2 is
		/// added, and a result with 1 is ignored.
		/// </summary>
		private static IEnumerable<PartialProduction> Transform(PartialProduction partialProduction, TToken token, ref int nAcceptedTokens, ref List<ParsingResult<TResult>> results)
		{
			var list = new List<PartialProduction>();
			foreach (var partialProduction2 in partialProduction.Accept(token))
			{
				foreach (var partialProduction3 in partialProduction2.AcceptEmpty())
				{
					if (partialProduction3.FinalResult != null)
					{
						var result = new ParsingResult<TResult>(partialProduction3.FinalResult, partialProduction2.Accepted);
						var nDelta = partialProduction3.Accepted - nAcceptedTokens;
						if (nDelta > 0)
						{
							nAcceptedTokens = partialProduction3.Accepted;
							results = new List<ParsingResult<TResult>>();
						}

						if (nDelta >= 0)
							results.Add(result);
					}
				}
				list.Add(partialProduction2);
			}
			return list;
		}

		public void AddProduction(Func<IList<TResult>, TResult> fnConvert, params IProductionElement<TToken, TResult>[] aElements)
		{
			AddProduction(new Production<TToken,TResult>(fnConvert, aElements));
		}
	}
}
