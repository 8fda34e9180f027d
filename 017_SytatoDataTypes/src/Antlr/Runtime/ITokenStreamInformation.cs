/*
 * Reports two tokens from a stream: the last one and the last real one.
 */
namespace Antlr.Runtime
{
    interface ITokenStreamInformation
    {
        IToken LastToken
        {
            get;
        }

        IToken LastRealToken
        {
            get;
        }
    }
}
