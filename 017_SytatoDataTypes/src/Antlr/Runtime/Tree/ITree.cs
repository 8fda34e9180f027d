/*
 * Tree node contract exposing only a line and column position.
 */
namespace Antlr.Runtime.Tree
{
    interface ITree
    {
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
