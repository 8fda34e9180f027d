/*
 * Token contract with text, type, channel and stop index, plus a settable line and column;
 * TokenIndex can only be set, and each token links back to its character stream.
 */
using System;

namespace Antlr.Runtime
{
    interface IToken
    {
        string Text
        {
            get;
            set;
        }

        int Type
        {
            get;
        }

        int Line
        {
            get;
            set;
        }

        int CharPositionInLine
        {
            get;
            set;
        }

        int Channel
        {
            get;
        }
		
        int StopIndex
        {
            get;
        }

        int TokenIndex
        {
            set;
        }

        ICharStream InputStream
        {
            get;
        }
    }
}
