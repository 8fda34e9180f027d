/*
 * Immutable grammar rule: an ordered list of elements and a Convert function that turns one value
 * per element, in element order, into the rule's value. The elements are copied into a read-only
 * list, so later changes to the caller's sequence do not affect the rule; null arguments throw.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Sytato.DataTypes.Grammar
{
	public sealed class Production<TToken, TResult>
	{
		private readonly ReadOnlyCollection<IProductionElement<TToken, TResult>> m_listElements;
		private readonly int m_nElementCount;
		private readonly Func<IList<TResult>, TResult> m_fnConvert;

		public Production(Func<IList<TResult>, TResult> fnConvert, IEnumerable<IProductionElement<TToken, TResult>> elements)
		{
			if (elements == null)
				throw new ArgumentNullException(nameof(elements));
			if (fnConvert == null)
				throw new ArgumentNullException(nameof(fnConvert));

			m_listElements = elements.ToList().AsReadOnly();
			m_fnConvert = fnConvert;
			m_nElementCount = m_listElements.Count;
		}

		/// <summary>
		/// The cast selects the IEnumerable overload instead of this one.
		/// </summary>
		public Production(Func<IList<TResult>, TResult> fnConvert, params IProductionElement<TToken, TResult>[] elements)
			: this(fnConvert, (IEnumerable<IProductionElement< TToken, TResult>>)elements)
		{
		}

		public ReadOnlyCollection<IProductionElement<TToken, TResult>> Elements => m_listElements;

		public int ElementCount => m_nElementCount;

		public Func<IList<TResult>, TResult> Convert => m_fnConvert;
	}
}
