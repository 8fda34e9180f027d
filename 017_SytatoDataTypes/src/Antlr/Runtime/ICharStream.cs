/*
 * Extends the integer stream with substring reads and the current line and column.
 */
namespace Antlr.Runtime
{
    interface ICharStream : IIntStream
    {
        string Substring(int start, int length);

        int Line
        {
            get;
        }

        int CharPositionInLine
        {
            get;
        }
    }
}
