using System.Collections.Generic;

namespace Sytato.DataTypes.Grammar
{
	/// <summary>
	/// Represents an element of a grammar production.
	/// </summary>
	public interface IProductionElement <TToken, TResult>
	{
		/// <summary>
		/// Yields the possible matches at the start of the token sequence, each with its token
		/// count.
		/// </summary>
		IEnumerable <ParsingResult <TResult>> TryAccept (IEnumerable <TToken> tokens);

		ParsingResult<TResult> TryAcceptFirst (TToken token);

		string Name { get; }
	}
}
