/*
 * Integer stream of tree nodes with object lookahead through LT and access to its tree adaptor.
 */
using System.Reflection;

namespace Antlr.Runtime.Tree
{
    [DefaultMember( "Item" )]
    interface ITreeNodeStream : IIntStream
    {
        object LT( int k );

        ITreeAdaptor TreeAdaptor
        {
            get;
        }
    }
}
