using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.Utility.With;
using Sytato.Utility.IfNotNull;
using Sytato.Utility;

namespace Sytato.DataTypes.Grammar
{
    /// <summary>Represents a parsing result that accepts a value, either accepting a prefix of the source 
	/// text or failing at a given position.</summary>
	public sealed class ParsingResult<T>
	{
		/// <summary>
		/// Success: Accepted holds the number of tokens consumed, and FailurePosition stays null.
		/// </summary>
		public ParsingResult(T result, int? nAccepted)
		{
			m_result = result;
			m_nAccepted = nAccepted;
		}
		/// <summary>
		/// Failure: Accepted stays null, which is how callers detect failure, and Result keeps its
		/// default.
		/// </summary>
		public ParsingResult(int? nFailurePosition)
		{
			m_nFailurePosition = nFailurePosition;
		}
		public T Result { get { return m_result; } }
		public int? Accepted { get { return m_nAccepted; } }
		public int? FailurePosition { get { return m_nFailurePosition; } }

		private readonly T    m_result;
		private readonly int? m_nAccepted;
		private readonly int? m_nFailurePosition;
	}

	#region public sealed class Production : Represents an element of a grammar -->

	/// <summary>Represents an element of a grammar that an be accepted or not accepted by an input of tokens.
	/// If accepted, the grammar should be able to convert the accepted input into a result.</summary>
	public sealed class Production<TToken, TResult>
	{
		#region public Production : Initialization -->

		public Production(Func<IList<TResult>, TResult> fnConvert, IEnumerable<IProductionElement<TToken, TResult>> elements)
		{
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }

            if (fnConvert == null)
            {
                throw new ArgumentNullException("fnConvert");
            }

            // The elements are copied, so later changes to the passed sequence do not alter the
            // production.
            m_listElements = elements.ToList().AsReadOnly();

			m_fnConvert = fnConvert;
			m_nElementCount = m_listElements.Count;
		}

		public Production(Func<IList<TResult>, TResult> fnConvert, params IProductionElement<TToken, TResult>[] elements) : this(fnConvert, (IEnumerable<IProductionElement<TToken, TResult>>)elements)
		{
		}

		#endregion
		#region public Elements : IProductionElement[] getter -->

		/// <summary>Returns the elements that make up the production.</summary>
		public ReadOnlyCollection<IProductionElement<TToken, TResult>> Elements { get { return m_listElements; } }

		#endregion
		#region public ElementCount : int getter -->

		/// <summary>Returns the number of elements that make up the production.</summary>
		public int ElementCount { get { return m_nElementCount; } }

		#endregion
		#region public Convert : Func<IList<TResult>, TResult> getter -->

		/// <summary>Returns the convert function used to convert the matched tokens into a result.</summary>
		public Func<IList<TResult>, TResult> Convert { get { return m_fnConvert; } }

		#endregion
		#region public bool TryAccept(token) -->

		public ParsingResult<TResult> TryAccept(IEnumerable<TToken> tokens)
		{
			int nTokenIndex = 0;

			var listResults = new List<TResult>();
			foreach (var element in m_listElements)
			{
				// Each element sees only the tokens after those already consumed. Only its first
				// result is used, so an element that yields none makes First throw.
				var result = element.TryAccept(tokens.Skip(nTokenIndex)).First();
				if (result.Accepted == null)
				{
					return new ParsingResult<TResult>(nTokenIndex + result.FailurePosition);
				}

				// Accepted counts add up, so the success result reports the total number of tokens
				// consumed by all elements.
				nTokenIndex += result.Accepted.Value;
				listResults.Add(result.Result);
			}

			return new ParsingResult<TResult>(m_fnConvert(listResults), nTokenIndex);
		}

		#endregion

        #region --  Private Members

        private readonly ReadOnlyCollection<IProductionElement<TToken, TResult>> m_listElements;
		/// <summary>
		/// Equals the element list's count; FollowedBy uses it to split the results list.
		/// </summary>
		private readonly int m_nElementCount;
		private readonly Func<IList<TResult>, TResult> m_fnConvert;

		#endregion
	}

	#endregion
	#region public static class ProductionExtensions -->

	public static class ProductionElementExtensions
	{
		#region public Validate -->

		public static IProductionElement<TToken, TResult> Validate<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult, bool> fnValidate) where TResult : class
		{
			// A result the validator rejects becomes null; accepted results pass through
			// unchanged.
			return elem.Transform(result => (!fnValidate(result)) ? null : result);
		}

		#endregion
		#region public Transform : Returns a new production with a transformation applied to the result -->

		public static IProductionElement<TToken, TResult> Transform<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult, TResult> fnTransform) where TResult : class
		{
			// A terminal is rebuilt with the transform composed onto its convert and the same
			// accept test, so it stays a terminal. Any other element is wrapped in a one-element
			// production.
			return ( elem is Terminal<TToken, TResult> terminalElem ) ? new Terminal<TToken, TResult>( fnTransform.Compose( terminalElem.Convert ), terminalElem.Accept ) : new NonTerminal<TToken, TResult>("Transformed" + GetName(elem)).With(result => result.AddProduction(listResults => fnTransform(listResults[0]), elem));
		}

		#endregion
		#region public Annotate : Returns a new production that annotates given terminal -->
        
		/// <summary>
		/// Returns a new production with a annotation function applied to the result.
		/// function that does not effect the result.</summary>
		public static IProductionElement<TToken, TResult> Annotate<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Action<TResult> fnAnnotate) where TResult : class
		{
			return elem.Transform(result => result.With(fnAnnotate));
		}

		#endregion
		#region public Or : Returns a production made by combining the two given productions -->

		/// <summary>Returns a production element that represents the given production or-ed with the given production.</summary>
		public static IProductionElement<TToken, TResult> Or<TToken, TResult>(this IProductionElement<TToken, TResult> elem, IProductionElement<TToken, TResult> other) where TResult : class
		{
			// Each side is wrapped whole as one single-element production, so the new non-terminal
			// gets exactly two alternatives: elem, then other.
			return new NonTerminal<TToken, TResult>(GetName(elem) + "Or" + GetName(other)).With(nonTerminal =>
			{
				GetProductions(elem).ForEach(production => nonTerminal.AddProduction(production));
				GetProductions(other).ForEach(production => nonTerminal.AddProduction(production));
			});
		}

		#endregion
		#region public FollowedBy : Returns a production made by combining the productions with the given extension -->

		/// <summary>Returns a production element that represents the given production followed by the given follow-up.
		/// The given combining function is given the result of the first production and the previous result to determine a new result.</summary>
		public static IProductionElement<TToken, TResult> FollowedBy<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult, TResult, TResult> fnCombine, IProductionElement<TToken, TResult> other) where TResult : class
		{
			// The combined production's elements are elem then other. So listResults[ElementCount]
			// is other's result, and the first ElementCount results go to the original convert.
			// With one element, fnCombine gets listResults[0] and listResults[1].
			return new NonTerminal<TToken, TResult>(GetName(elem) + "FollowedBy" + GetName(other)).With(nonTerminal =>
			  GetProductions(elem).Select(production => new Production<TToken, TResult>(listResults =>
			  fnCombine(production.Convert(listResults.Take(production.ElementCount).ToList()), listResults[production.ElementCount]), production.Elements.Append(other))).ForEach(production => nonTerminal.AddProduction(production)));
		}

		#endregion
		#region public AsOptional : Returns a production element that can be empty -->

		/// <summary>Returns a production element equivalent to the given element, except with the added possibility of a empty match,
		/// which will correspond result returned by the given function that generates the empty value.</summary>
		public static IProductionElement<TToken, TResult> AsOptional<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult> fnEmptyResult) where TResult : class
		{
			return new NonTerminal<TToken, TResult>("Optional" + GetName(elem)).With(nonTerminal =>
			{
				GetProductions(elem).ForEach(production => nonTerminal.AddProduction(production));
				// The empty alternative has no elements, so its results list is empty and ignored.
				nonTerminal.AddProduction(listResults => fnEmptyResult());
			});
		}

		#endregion
		#region public Repeat : Returns a production element that repeats the given element -->

		/// <summary>
		/// <para>Returns a production element that matches repeated instances of the given element, with
		/// each element separated by a delimiter.</para>
		/// 
		/// <para>The given element matches alone, or followed by the delimiters and another repetition.</para>
		/// <para>For example, Repeat(a, fn, b, c) matches a | abca | abcabca | abcabcabca ...</para><remarks>Trailing delimiters are *not* supported.</remarks>
		/// </summary>
		public static IProductionElement<TToken, TResult> Repeat<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<IList<TResult>, TResult> fnCombine, params IProductionElement<TToken, TResult>[] aelemDelimiters) where TResult : class
		{
			return new NonTerminal<TToken, TResult>("Repeated" + GetName(elem)).With(nonTerminal =>
			{
				// The single-element alternative returns the element's own result without calling
				// fnCombine.
				nonTerminal.AddProduction(new Production<TToken, TResult>(listResults => listResults[0], elem.Enumerate()));

				// Right recursion: the non-terminal is its own last element. For Repeat(a, fn, b,
				// c) matching "abca", fnCombine receives four results: a, b, c, then the result of
				// the repeated rest.
				nonTerminal.AddProduction(fnCombine, elem.Enumerate().Concat(aelemDelimiters).Append(nonTerminal).ToArray());
			});
		}

		#endregion

        #region --  Private Members

        /// <summary>Utility method that appends the given element to a production.</summary>
        private static IEnumerable<T> Append<T>(this IEnumerable<T> list, T item)
        {
            return list.Concat(item.Enumerate());
        }

        /// <summary>Utility method that converts the given element into a collection of productions.</summary>
        private static IEnumerable<Production<TToken, TResult>> GetProductions<TToken, TResult>(this IProductionElement<TToken, TResult> elem)
        {
            // Always a sequence of exactly one production, whose convert passes its single result
            // through.
            return new Production<TToken, TResult>(listResults => listResults[0], elem.Enumerate()).Enumerate();
        }

        /// <summary>Returns the name of the non-terminal element, or "Terminal" for any other element.</summary>
        private static string GetName<TToken, TResult>(this IProductionElement<TToken, TResult> elem) where TResult : class
        {
            // These names build the generated names above; for example, Optional applied to a
            // terminal gives "OptionalTerminal".
            return (elem as NonTerminal<TToken, TResult>).IfNotNull(nt => nt.Name, "Terminal");
        }
        
        public static Func<T1, TResult> Compose<T1, T2, TResult>(this Func<T2, TResult> fnOuter, Func<T1, T2> fnInner)
        {
            // fnInner runs first: Compose(f, g)(x) is f(g(x)).
            return t1 => fnOuter(fnInner(t1));
        }

        #endregion

        /// <summary>Creates a terminal element with the given convert and accept functions.</summary>
        public static Terminal<TToken, TResult> CreateTerminal<TToken, TResult>(Func<TToken, TResult> fnConvert, Func<TToken, bool> fnAccept)
        {
            return new Terminal<TToken, TResult>(fnConvert, fnAccept);
        }
  }

	#endregion
	#region public sealed class Terminal -->

	/// <summary>Reprsents a terminal element of a grammar.</summary>
	public sealed class Terminal<TToken, TResult> : IProductionElement<TToken, TResult>
	{
		#region public Terminal : Initializatin -->

        /// <summary>Initializes the terminal element with the given accept and convert functions.</summary>
        /// <param name="fnConvert">The function that converts a token into a value.</param>
        /// <param name="fnAccept">The function that determines wheteher a token is matched by this element.</param>
		public Terminal( Func<TToken, TResult> fnConvert, Func<TToken, bool> fnAccept)
		{
			if (fnAccept == null)
			{
				throw new ArgumentNullException("fnAccept");
			}
			if (fnConvert == null)
			{
				throw new ArgumentNullException("fnConvert");
			}

            m_fnAccept = fnAccept;
			m_fnConvert = fnConvert;

			// Default name when none is given; the three-argument constructor overwrites it.
			m_strName = "un-named-terminal";
		}

		public Terminal(Func<TToken, TResult> fnConvert, Func<TToken, bool> fnAccept, string strName) : this(fnConvert, fnAccept)
		{
			m_strName = strName;
		}

		#endregion
		#region public Name : string getter -->

		/// <summary>Returns the name of the terminal.</summary>
		public string Name { get { return m_strName; } }

		#endregion
		#region public Convert : Func<TToken, TResult> getter -->

		/// <summary> Returns the convert function used when transforming a
		/// successfully parsed token into a value.</summary>
		public Func<TToken, TResult> Convert { get { return m_fnConvert; } }

		#endregion
		#region public Accept : Func<TToken, bool> getter -->

		/// <summary>Returns the accept function used to determine if a token matches.</summary>
		public Func<TToken, bool> Accept { get { return m_fnAccept; } }

		#endregion
		#region public TryAccept : First token accepts/rejects, returns corresponding result

		/// <summary>Attempts to match the given token, returning the converted value if it is accepted,
		/// or a failure at position 0 otherwise.</summary>
		public ParsingResult<TResult> TryAcceptFirst(TToken token)
		{
			if (!m_fnAccept(token))
			{
				// Rejection always reports position 0 because a terminal looks at only one token.
				return new ParsingResult<TResult>(0);
			}

			return new ParsingResult<TResult>(m_fnConvert(token), 1);
		}

		#endregion
		#region public TryAccept : First token accepts/rejects -->

		public IEnumerable<ParsingResult<TResult>> TryAccept(IEnumerable<TToken> tokens)
		{
			TToken token;

			// Yields exactly one result. An empty sequence or a rejected first token fails at 0;
			// an accepted token consumes 1.
			yield return (tokens.TryFirst(out token) && m_fnAccept(token)) ? new ParsingResult<TResult>(m_fnConvert(token), 1) : new ParsingResult<TResult>(0);
		}

		#endregion

        #region --  Private Members

        private readonly string               m_strName;
		private readonly Func<TToken, bool>   m_fnAccept;
		private readonly Func<TToken, TResult> m_fnConvert;

		#endregion
	}

    #endregion
}
