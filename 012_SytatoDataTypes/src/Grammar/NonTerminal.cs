/*
 * Parses a token sequence with a grammar nonterminal by trying every way its productions can
 * match, and keeps the results that consume the most tokens. TryAccept builds one transform per
 * token, and ApplyTransforms runs them depth-first over immutable PartialProduction states. Each
 * state records the values gathered so far, a link to the enclosing state whose slot it fills, and
 * a count of accepted tokens. Accept advances a state by one token, AcceptEmpty closes states
 * without consuming input, and CalculateResult folds a finished state tree into a TResult through
 * each production's Convert. Productions are kept in a plain list or, through AddDictProduction,
 * in a dictionary keyed by the text of their first terminal, which Accept looks up by the token's
 * string form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes.Grammar
{
	public sealed class NonTerminal<TToken, TResult> : IProductionElement<TToken, TResult>
		where TResult : class
	{
		/// <summary>
		/// Starts with no productions; TryAccept throws until at least one production is added to
		/// either store.
		/// </summary>
		public NonTerminal(string strName)
		{
			m_listProductions = new List<Production<TToken, TResult>>();
			m_dictProductions = new Dictionary<string, List<Production<TToken, TResult>>>(StringComparer.InvariantCultureIgnoreCase);
			m_strName = strName;
		}

		#region IProductionElement<TToken,TResult> Members

		public string Name
		{
			get { return m_strName; }
		}

		/// <summary>
		/// Exposes only the list productions, as a read-only view of the live list, so later
		/// additions show through; dictionary productions are not included.
		/// </summary>
		public IEnumerable<Production<TToken, TResult>> Productions
		{
			get { return m_listProductions.AsReadOnly(); }
		}

		/// <summary>
		/// Duplicates are allowed and kept in insertion order, which sets the order in which
		/// alternatives are pushed during expansion.
		/// </summary>
		public void AddProduction(Production<TToken, TResult> production)
		{
			if (production == null)
				throw new ArgumentNullException("production");

			m_listProductions.Add(production);
		}

		/// <summary>
		/// Files a production under the text of its first element when that element is a Terminal,
		/// so Accept can select it by the current token's string form, compared case-insensitively;
		/// empty productions and those starting with a nonterminal go to the plain list instead.
		/// </summary>
		public void AddDictProduction(Production<TToken, TResult> production)
		{
			if (production == null)
				throw new ArgumentNullException("production");

			var firstElement = production.Elements.FirstOrDefault() as Terminal<TToken, TResult>;
			if (firstElement == null)
			{
				AddProduction(production);
				return;
			}
			// The key drops the first and last character of the terminal name, e.g. "<abc>" gives
			// "abc"; a name shorter than two characters makes Substring throw.
			var elementKey = firstElement.Name.Substring(1, firstElement.Name.Length - 2);
			if (!m_dictProductions.ContainsKey(elementKey))
			{
				m_dictProductions.Add(elementKey, new List<Production<TToken, TResult>>());
			}

			m_dictProductions[elementKey].Add(production);
		}

		/// <summary>
		/// Each stack entry pairs a state with the index of the next transform, and each output of
		/// transform i is pushed with index i+1, so a state produced after token i is fed token
		/// i+1. Seeding in reverse and pushing results reversed makes states pop in their original
		/// order. Entries that reach index Count-1, where TryAccept places its AcceptEmpty
		/// transform, are dropped without invoking it; outputs are discarded, so the work happens
		/// through Transform's side effects.
		/// </summary>
		private static void ApplyTransforms(IList<Production<TToken, TResult>> listProductions, IList<Func<PartialProduction, IEnumerable<PartialProduction>>> listTransforms)
		{
			var st = new Stack<PositionedPartialProduction>(listProductions.Count);

			for (var nIndex = listProductions.Count - 1; nIndex >= 0; nIndex--)
				st.Push(new PositionedPartialProduction(0, new PartialProduction(listProductions[nIndex])));

			while (st.Count != 0)
			{
				var positionedProduction = st.Pop();
				if (positionedProduction.Position >= listTransforms.Count - 1)
					continue;

				var results = listTransforms[positionedProduction.Position].Invoke(positionedProduction.Production);
				foreach (var result in results.Reverse())
					st.Push(new PositionedPartialProduction(positionedProduction.Position + 1, result));
			}
		}

		#region Nested type: PartialProduction

		private struct PositionedPartialProduction
		{
			public PositionedPartialProduction(int position, PartialProduction production)
			{
				m_position = position;
				m_production = production;
			}

			public int Position
			{
				get { return m_position; }
			}

			public PartialProduction Production
			{
				get { return m_production; }
			}

			private readonly int m_position;
			private readonly PartialProduction m_production;
		}

		/// <summary>
		/// Snapshot of one production partly matched; accepting input builds new instances rather
		/// than changing this one, so a single state can feed several alternative continuations.
		/// </summary>
		private class PartialProduction
		{
			private enum ResultType
			{
				Production,
				Result
			}

			private static readonly PartialProduction[] s_aEmptyProductions = new PartialProduction[0];
			private readonly bool m_bIsFinalState;
			/// <summary>
			/// Tokens accepted by terminals on the path to this state; AppendResult carries this
			/// count into ancestors when it rebuilds them.
			/// </summary>
			private readonly int m_nAccepted;
			/// <summary>
			/// The state whose current element this production expands, captured before that slot
			/// was filled; when this state completes, AppendResult appends it to that state. Null
			/// at the top level.
			/// </summary>
			private readonly PartialProduction m_parent;
			private readonly Production<TToken, TResult> m_production;
			private readonly IntermediateResultList m_intermediateResults;
			/// <summary>
			/// Cache for FinalResult; a null result is recomputed on each read.
			/// </summary>
			private TResult m_result;
			private static readonly Logger Log = LogManager.GetLogger("GrammarPathLogger");

			/// <summary>
			/// One filled slot: either a terminal's converted value or the nested state that
			/// matched a nonterminal, told apart by Type.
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

				public ResultType Type
				{
					get { return m_type; }
				}

				public PartialProduction Production
				{
					get { return m_production; }
				}

				public TResult Result
				{
					get { return m_result; }
				}
			}

			/// <summary>
			/// Top-level start state; it is final at once only for a production with no elements.
			/// </summary>
			public PartialProduction(Production<TToken, TResult> production)
			{
				m_production = production;
				m_intermediateResults = IntermediateResultList.Empty;
				m_parent = null;
				m_nAccepted = 0;
				m_bIsFinalState = m_production.ElementCount == 0;
			}

			private PartialProduction(Production<TToken, TResult> production, IntermediateResultList intermediateResults, PartialProduction parent, int nAccepted)
			{
				m_production = production;
				m_intermediateResults = intermediateResults;
				m_parent = parent;
				m_nAccepted = nAccepted;

				// Final when every element has an entry and the last entry is a terminal value or
				// a nested state that is itself final; e.g. for A -> x B with entries [x,
				// B-state], A is final only once the B-state is.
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
					var result = m_intermediateResults.Last();
					m_bIsFinalState = (result.Type == ResultType.Result) ? true : result.Production.IsFinalState;
				}
			}

			public int Accepted
			{
				get { return m_nAccepted; }
			}

			public bool IsFinalState
			{
				get { return m_bIsFinalState; }
			}

			public TResult FinalResult
			{
				get
				{
					if (m_result == null)
						m_result = CalculateResult();

					return m_result;
				}
			}

			/// <summary>
			/// Expands the nonterminal at the current position through its list productions only,
			/// never the dictionary ones, and yields each state that becomes final. Branches stuck
			/// at a terminal are dropped, so an empty enumeration means no completion without more
			/// input.
			/// </summary>
			public IEnumerable<PartialProduction> AcceptEmpty()
			{
				var stack = new Stack<PartialProduction>();
				stack.Push(this);
				while (stack.Count != 0)
				{
					var partialProduction = stack.Pop();
					if (partialProduction.IsFinalState)
					{
						yield return partialProduction;
						continue;
					}

					var element = partialProduction.m_production.Elements[partialProduction.m_intermediateResults.Count];
					var nonTerminal = element as NonTerminal<TToken, TResult>;

					if (nonTerminal == null)
					{
						continue;
					}

					foreach (var aa in nonTerminal.m_listProductions)
					{
						var newProduction = partialProduction.AppendResult(new IntermediateResult(new PartialProduction(aa, IntermediateResultList.Empty, partialProduction, m_nAccepted)), false);
						stack.Push(newProduction);
					}
				}
			}

			/// <summary>
			/// Returns every state reachable by matching the token at the next terminal, descending
			/// through nested nonterminals; a final state accepts nothing and gets the shared empty
			/// array.
			/// </summary>
			public PartialProduction[] Accept(TToken token)
			{
				if (IsFinalState)
				{
					return s_aEmptyProductions;
				}

				var aryResults = new List<PartialProduction>();

				var stack = new Stack<PartialProduction>();
				stack.Push(this);

				while (stack.Count != 0)
				{
					var partialProduction = stack.Pop();
					var element = partialProduction.m_production.Elements[partialProduction.m_intermediateResults.Count];
					var nonTerminal = element as NonTerminal<TToken, TResult>;

					if (nonTerminal == null)
					{
						// Only an Accepted count of exactly one counts as a match here.
						var parsingResult = element.TryAcceptFirst(token);
						if (Log.IsDebugEnabled)
						{
							var pp = partialProduction;
							var hierarchy = element.Name;
							while (pp != null)
							{
								hierarchy = "=> " + hierarchy;
								var token1 = "";
								for (var i = 0; i < pp.m_production.ElementCount; i++)
								{
									if (i == pp.m_intermediateResults.Count)
										token1 = string.Format("{0}({1}) ", token1, pp.m_production.Elements[i].Name);
									else
										token1 = string.Format("{0}{1} ", token1, pp.m_production.Elements[i].Name);
								}
								hierarchy = token1 + hierarchy;
								pp = pp.m_parent;
							}
							Log.Debug("{0,-14}   {1}", string.Format("{0}\"{1}\"", (parsingResult.Accepted == 1) ? "O" : "X", token.ToString()), hierarchy);
						}

						if (parsingResult.Accepted == 1)
						{
							// Passing true adds one to the accepted count; AppendResult also
							// closes any ancestors this terminal completes.
							aryResults.Add(partialProduction.AppendResult(new IntermediateResult(parsingResult.Result), true));
						}
						continue;
					}

					// Candidates are the dictionary productions keyed by the token's text plus
					// every list production.
					var myProductions = DictionaryUtility.GetValueOrDefault(nonTerminal.m_dictProductions, token.ToString()) ?? new List<Production<TToken, TResult>>();

					if (nonTerminal.m_listProductions != null)
					{
						if (myProductions.Count == 0)
						{
							myProductions = nonTerminal.m_listProductions;
						}
						else
						{
							myProductions = myProductions.Concat(nonTerminal.m_listProductions).ToList();
						}
					}
					else if (myProductions.Count == 0)
					{
						myProductions = nonTerminal.m_dictProductions.First().Value;
					}

					foreach (var production in myProductions)
					{
						// The child starts empty and points back to the current state;
						// AppendResult returns either the child, to be expanded next, or the
						// ancestor that an empty production completes. Final states have no
						// element left to match this token, so they are not pushed.
						var newProduction = partialProduction.AppendResult(new IntermediateResult(new PartialProduction(production, IntermediateResultList.Empty, partialProduction, m_nAccepted)), false);
						if (!newProduction.IsFinalState)
						{
							stack.Push(newProduction);
						}
					}
				}

				return aryResults.ToArray();
			}

			/// <summary>
			/// If filling the slot completes the production, this climbs m_parent, appending each
			/// finished state to its parent's entries, until it reaches an unfinished ancestor or
			/// the top. Otherwise it descends into a just-appended unfinished child, so the caller
			/// gets the state whose next element must be matched. Example: appending an empty B
			/// state to A -&gt; x B returns that B state, whose parent is A with only x filled.
			/// </summary>
			private PartialProduction AppendResult(IntermediateResult result, bool bHasNewTerminal)
			{
				int nAccepted = m_nAccepted + (bHasNewTerminal ? 1 : 0);
				var partialProduction = new PartialProduction(m_production, m_intermediateResults.Append(result), m_parent, nAccepted);
				if (partialProduction.IsFinalState && partialProduction.m_parent != null)
				{
					do
					{
						partialProduction = new PartialProduction(partialProduction.m_parent.m_production, partialProduction.m_parent.m_intermediateResults.Append(new IntermediateResult(partialProduction)), partialProduction.m_parent.m_parent, nAccepted);
					}
					while (partialProduction.IsFinalState && partialProduction.m_parent != null);
					return partialProduction;
				}

				while (true)
				{
					if (partialProduction.m_intermediateResults.Count == 0)
						break;

					var children = partialProduction.m_intermediateResults.Last();

					if (children.Type == ResultType.Result)
						break;

					if (children.Production.IsFinalState)
						break;

					partialProduction = children.Production;
				}
				return partialProduction;
			}

			/// <summary>
			/// Folds the entry tree bottom-up without recursion; each frame pairs a state with the
			/// values gathered for its entries. Terminal values are copied in order, and at a
			/// nested state the frame is pushed while the child is processed. Once a frame has all
			/// its values, Convert's output goes to the parent frame. Example: A -&gt; t B, B -&gt;
			/// u gives Convert_B([u]), then Convert_A([t, that value]).
			/// </summary>
			private TResult CalculateResult()
			{
				var stack = new Stack<Pair<PartialProduction, List<TResult>>>();
				var p = new Pair<PartialProduction, List<TResult>>(this, new List<TResult>());

				while (true)
				{
					while (p.First.m_intermediateResults.Count != p.Second.Count)
					{
						var intermediateResult = p.First.m_intermediateResults[p.Second.Count];
						if (intermediateResult.Type != ResultType.Result)
							break;

						p.Second.Add(intermediateResult.Result);
					}

					while (p.First.m_intermediateResults.Count == p.Second.Count)
					{
						var result = p.First.m_production.Convert(p.Second);
						if (stack.Count == 0)
							return result;

						p = stack.Pop();
						p.Second.Add(result);
					}

					var intermediateResult2 = p.First.m_intermediateResults[p.Second.Count];
					if (intermediateResult2.Type == ResultType.Production)
					{
						stack.Push(p);
						p = new Pair<PartialProduction, List<TResult>>(intermediateResult2.Production, new List<TResult>());
					}
				}
			}

			#region Nested type: IntermediateResultList

			/// <summary>
			/// Grows at the front: Append makes a new node pointing at the old one, so lists that
			/// share a prefix share nodes; the node whose tail is null is the shared empty
			/// sentinel.
			/// </summary>
			private class IntermediateResultList : IEnumerable<IntermediateResult>
			{
				public static IntermediateResultList Empty
				{
					get { return s_empty; }
				}

				private static readonly IntermediateResultList s_empty = new IntermediateResultList(default(IntermediateResult), null);
				private static readonly IntermediateResult[] s_emptyArray = new IntermediateResult[0];
				private readonly IntermediateResult m_head;
				private readonly IntermediateResultList m_tail;
				private readonly int m_nCount;
				/// <summary>
				/// Entries in insertion order, built on first indexed or enumerated access and
				/// cached per node.
				/// </summary>
				private IntermediateResult[] m_reversed;

				private IntermediateResultList(IntermediateResult head, IntermediateResultList tail)
				{
					m_head = head;
					m_tail = tail;
					if (tail != null)
					{
						m_nCount = tail.Count + 1;
					}
					else
					{
						m_reversed = s_emptyArray;
					}
				}

				#region IEnumerable<IntermediateResult> Members

				public IntermediateResultList Append(IntermediateResult item)
				{
					return new IntermediateResultList(item, this);
				}

				public IEnumerator<IntermediateResult> GetEnumerator()
				{
					return ((IEnumerable<IntermediateResult>) GetReversed()).GetEnumerator();
				}

				System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
				{
					return GetEnumerator();
				}

				#endregion

				public IntermediateResult this[int nIndex]
				{
					get { return GetReversed()[nIndex]; }
				}

				public int Count
				{
					get { return m_nCount; }
				}

				/// <summary>
				/// Newest entry in O(1); on the empty list this is the default value, so callers
				/// check Count first.
				/// </summary>
				public IntermediateResult Last()
				{
					return m_head;
				}

				/// <summary>
				/// Fills the array from the end while walking towards the sentinel; e.g.
				/// Empty.Append(a).Append(b) has count 2, so b lands at index 1 and a at index 0.
				/// </summary>
				private IntermediateResult[] GetReversed()
				{
					if (m_reversed == null)
					{
						var n = m_nCount;
						var reversed = new IntermediateResult[n];

						for (var current = this; current.m_tail != null; current = current.m_tail)
						{
							reversed[--n] = current.m_head;
						}

						m_reversed = reversed;
					}

					return m_reversed;
				}
			}

			#endregion
		}

		#endregion


		/// <summary>
		/// TryAccept always yields at least one result, so First does not throw here.
		/// </summary>
		public ParsingResult<TResult> TryAcceptFirst(TToken token)
		{
			return TryAccept(new[] { token }).First();
		}

		/// <summary>
		/// Being an iterator, this runs the no-productions check and the parse only when
		/// enumeration starts. Transforms share nAcceptedTokens and results with Transform by
		/// reference, so Transform can swap in a new list. Parsing starts from the list productions
		/// only. If nothing was recorded, nAcceptedTokens is still zero and is yielded as a single
		/// result.
		/// </summary>
		public IEnumerable<ParsingResult<TResult>> TryAccept(IEnumerable<TToken> tokens)
		{
			if ((m_listProductions.Count == 0) && (m_dictProductions.Count == 0))
				throw new InvalidOperationException("Non-Terminal does not have any productions.");

			int nAcceptedTokens = 0;
			var results = new List<ParsingResult<TResult>>();

			var transforms = tokens.Select(
				(token) => new Func<PartialProduction, IEnumerable<PartialProduction>>((partialProduction) => Transform(partialProduction, token, ref nAcceptedTokens, ref results)))
				.ToList();

			transforms.Add((partialProduction) => partialProduction.AcceptEmpty());

			ApplyTransforms(m_listProductions, transforms);

			if (results.FirstOrDefault() != null)
			{
				foreach (var result in results)
					yield return result;
			}
			else
				yield return new ParsingResult<TResult>(nAcceptedTokens);
		}

		#endregion

		/// <summary>
		/// Closes each advanced state with AcceptEmpty and records every completion with a non-null
		/// FinalResult: a higher accepted count replaces the list, an equal one is appended, and a
		/// lower one is ignored. For tokens [a, b] where both a and a b complete, the one-token
		/// result is recorded, then discarded when the two-token one arrives. All advanced states
		/// are returned for the next token.
		/// </summary>
		private static IEnumerable<PartialProduction> Transform(PartialProduction partialProduction, TToken token, ref int nAcceptedTokens, ref List<ParsingResult<TResult>> results)
		{
			var list = new List<PartialProduction>();

			foreach (var production in partialProduction.Accept(token))
			{
				foreach (var trPart in production.AcceptEmpty())
				{
					if (trPart.FinalResult != null)
					{
						var result = new ParsingResult<TResult>(trPart.FinalResult, production.Accepted);
						int nDifference = trPart.Accepted - nAcceptedTokens;
						if (nDifference > 0)
						{
							nAcceptedTokens = trPart.Accepted;

							// We found a better match; discard the previous segments we found.
							results = new List<ParsingResult<TResult>>();
						}
						if (nDifference >= 0)
						{
							results.Add(result);
						}
					}
				}
				list.Add(production);
			}
			return list;
		}

		/// <summary>
		/// These factory helpers return new elements not attached to this nonterminal and use no
		/// instance state.
		/// </summary>
		public Terminal<TToken, TResult> CreateTerminal(Func<TToken, TResult> fnConvert, Func<TToken, bool> fnAccept)
		{
			return new Terminal<TToken, TResult>(fnConvert, fnAccept);
		}

		public NonTerminal<TToken, TResult> CreateNonTerminal(string strName)
		{
			return new NonTerminal<TToken, TResult>(strName);
		}

		public NonTerminal<TToken, TResult> CreateNonTerminal(string strName, Func<IList<TResult>, TResult> fnConvert, params IProductionElement<TToken, TResult>[] aElements)
		{
			var result = new NonTerminal<TToken, TResult>(strName);
			result.AddProduction(fnConvert, aElements);
			return result;
		}

		public NonTerminal<TToken, TResult> CreateNonTerminal(string strName, params Production<TToken, TResult>[] aProductions)
		{
			var result = new NonTerminal<TToken, TResult>(strName);
			foreach (var production in aProductions)
				result.AddProduction(production);
			return result;
		}

		public void AddProduction(Func<IList<TResult>, TResult> fnConvert, params IProductionElement<TToken, TResult>[] aElements)
		{
			AddProduction(new Production<TToken, TResult>(fnConvert, aElements));
		}

		#region Data

		private readonly string m_strName;
		private readonly List<Production<TToken, TResult>> m_listProductions;
		/// <summary>
		/// Case-insensitive map from first-terminal text to productions, filled by
		/// AddDictProduction.
		/// </summary>
		private readonly Dictionary<string, List<Production<TToken, TResult>>> m_dictProductions;

		#endregion
	}
}
