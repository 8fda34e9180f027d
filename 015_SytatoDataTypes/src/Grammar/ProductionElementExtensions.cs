/*
 * Builds derived grammar elements by wrapping an element in a new non-terminal, or, for a terminal
 * under Transform, in a new terminal with a composed converter. Validate turns a failed check into
 * a null value, and NonTerminal does not report a complete parse whose value is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.Grammar
{
	public static class ProductionElementExtensions
	{
		public static IProductionElement<TToken, TResult> Validate<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult, bool> fnValidate)
			where TResult : class
		{
			return elem.Transform(result => !fnValidate(result) ? null : result);
		}

		public static IProductionElement<TToken, TResult> Transform<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult, TResult> fnTransform)
			where TResult : class
		{
			// The new terminal runs the original converter first and then fnTransform.
			if (elem is Terminal<TToken, TResult> terminal)
				return new Terminal<TToken, TResult>(Compose(fnTransform, terminal.Convert), terminal.Accept);
			return new NonTerminal<TToken, TResult>("Transformed" + elem.GetName()).With(result => result.AddProduction((IList<TResult> listResults) => fnTransform(listResults[0]), elem));
		}

		public static IProductionElement<TToken, TResult> FollowedBy<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult, TResult, TResult> fnCombine, IProductionElement<TToken, TResult> other)
			where TResult : class
		{
			return new NonTerminal<TToken, TResult>(elem.GetName() + "FollowedBy" + other.GetName()).With(nonTerminal =>
			{
				// Each production holds only elem and passes its value through, so with nElements
				// = 1 the result is fnCombine(value of elem, value of other).
				GetProductions(elem).Select(production =>
				{
					var nElements = production.ElementCount;
					return new Production<TToken, TResult>(listResults => fnCombine(production.Convert(listResults.Take(nElements).ToList()), listResults[nElements]), production.Elements.Append(other));
				}).ForEach(production => nonTerminal.AddProduction(production));
			});
		}

		public static IProductionElement<TToken, TResult> AsOptional<TToken, TResult>(this IProductionElement<TToken, TResult> elem, Func<TResult> fnEmptyResult)
			where TResult : class
		{
			return new NonTerminal<TToken, TResult>("Optional" + elem.GetName()).With(nonTerminal =>
			{
				GetProductions(elem).ForEach(production => nonTerminal.AddProduction(production));
				// This production has no elements, so it finishes without consuming a token and
				// gives fnEmptyResult's value.
				nonTerminal.AddProduction(listResults => fnEmptyResult());
			});
		}

		private static IEnumerable<T> Append<T>(this IEnumerable<T> list, T item)
		{
			return list.Concat(item.Enumerate());
		}

		private static IEnumerable<Production<TToken, TResult>> GetProductions<TToken, TResult>(this IProductionElement<TToken, TResult> elem)
		{
			return new Production<TToken, TResult>(listResults => listResults[0], elem).Enumerate();
		}

		private static string GetName<TToken,TResult>(this IProductionElement<TToken, TResult> elem) where TResult : class
		{
			return (elem as NonTerminal<TToken, TResult>)?.Name ?? "Terminal";
		}

		/// <summary>
		/// Compose(f, g)(x) is f(g(x)).
		/// </summary>
		public static Func<T1, TResult> Compose<T1, T2, TResult>(this Func<T2, TResult> fnOuter, Func<T1, T2> fnInner)
		{
			return t1 => fnOuter(fnInner(t1));
		}
	}
}
