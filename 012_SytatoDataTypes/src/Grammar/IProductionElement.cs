/*
 * Grammar element contract: TryAccept yields zero or more parse results over a token sequence,
 * while TryAcceptFirst tests a single token.
 */
using System.Collections.Generic;

namespace Sytato.DataTypes.Grammar
{
    public interface IProductionElement<TToken, TResult>
    {
        #region Properties
        string Name { get; }
        #endregion
        #region Logic
        IEnumerable<ParsingResult<TResult>> TryAccept(IEnumerable<TToken> tokens);
        ParsingResult<TResult> TryAcceptFirst(TToken token);
        #endregion
    }

}
