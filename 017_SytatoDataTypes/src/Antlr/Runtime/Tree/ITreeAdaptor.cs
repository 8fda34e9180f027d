/*
 * Reads type, text and token from tree nodes passed as plain objects.
 */
namespace Antlr.Runtime.Tree
{
    interface ITreeAdaptor
    {
        int GetType( object t );

        string GetText( object t );

        IToken GetToken( object t );
    }
}
