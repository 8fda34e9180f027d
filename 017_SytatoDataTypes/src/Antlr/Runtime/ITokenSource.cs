namespace Antlr.Runtime
{
    interface ITokenSource
    {
        /// <summary>
        /// Return a Token object from your input stream (usually a CharStream).
        /// Do not fail/return upon lexing error; keep chewing on the characters
        /// until you get a good one; errors are not passed through to the parser.
        /// </summary>
        IToken NextToken();

        string SourceName
        {
            get;
        }
    }
}
