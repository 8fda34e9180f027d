#pragma warning disable 1591

using System;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// Generated lexer for Spanish date reference grammar.
    /// </summary>
#if false // Sytato.DataTypes builds this file beside 012's copy of the lexer, whose DateReferenceGrammarEsLexer.cs carries these attributes.
    [System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
    [CLSCompliant(false)]
#endif
    internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
    {
#if false // DIECINUEVE to DIECIOCHOAVO are built from 012's DateReferenceGrammarEsLexer.WordRulesDeToDieciochoavo.cs.
        [GrammarRule("DIECINUEVE")]
        private void mDIECINUEVE()
        {
            try
            {
                int _type = DIECINUEVE;
                int _channel = DefaultTokenChannel;

                int alt57 = 3;
                int LA57_0 = input.LA(1);

                if (LA57_0 == 'd')
                {
                    alt57 = 1;
                }
                else if (LA57_0 == 'D')
                {
                    int LA57_2 = input.LA(2);

                    if (LA57_2 == 'i')
                    {
                        alt57 = 2;
                    }
                    else if (LA57_2 == 'I')
                    {
                        alt57 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 49, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 49, 0, input, 1);

                    throw nvae;
                }
                switch (alt57)
                {
                    case 1:
                        Match("diecinueve");
                        break;
                    case 2:
                        Match("Diecinueve");
                        break;
                    case 3:
                        Match("DIECINUEVE");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECINUEVEAVA")]
        private void mDIECINUEVEAVA()
        {
            try
            {
                int _type = DIECINUEVEAVA;
                int _channel = DefaultTokenChannel;

                int alt58 = 3;
                int LA58_0 = input.LA(1);

                if (LA58_0 == 'd')
                {
                    alt58 = 1;
                }
                else if (LA58_0 == 'D')
                {
                    int LA58_2 = input.LA(2);

                    if (LA58_2 == 'i')
                    {
                        alt58 = 2;
                    }
                    else if (LA58_2 == 'I')
                    {
                        alt58 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 50, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 50, 0, input, 1);

                    throw nvae;
                }
                switch (alt58)
                {
                    case 1:
                        Match("diecinueveava");
                        break;
                    case 2:
                        Match("Diecinueveava");
                        break;
                    case 3:
                        Match("DIECINUEVEAVA");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECINUEVEAVO")]
        private void mDIECINUEVEAVO()
        {
            try
            {
                int _type = DIECINUEVEAVO;
                int _channel = DefaultTokenChannel;

                int alt59 = 3;
                int LA59_0 = input.LA(1);

                if (LA59_0 == 'd')
                {
                    alt59 = 1;
                }
                else if (LA59_0 == 'D')
                {
                    int LA59_2 = input.LA(2);

                    if (LA59_2 == 'i')
                    {
                        alt59 = 2;
                    }
                    else if (LA59_2 == 'I')
                    {
                        alt59 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 51, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 51, 0, input, 1);

                    throw nvae;
                }
                switch (alt59)
                {
                    case 1:
                        Match("diecinueveavo");
                        break;
                    case 2:
                        Match("Diecinueveavo");
                        break;
                    case 3:
                        Match("DIECINUEVEAVO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECIOCHO")]
        private void mDIECIOCHO()
        {
            try
            {
                int _type = DIECIOCHO;
                int _channel = DefaultTokenChannel;

                int alt60 = 3;
                int LA60_0 = input.LA(1);

                if (LA60_0 == 'd')
                {
                    alt60 = 1;
                }
                else if (LA60_0 == 'D')
                {
                    int LA60_2 = input.LA(2);

                    if (LA60_2 == 'i')
                    {
                        alt60 = 2;
                    }
                    else if (LA60_2 == 'I')
                    {
                        alt60 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 52, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 52, 0, input, 1);

                    throw nvae;
                }
                switch (alt60)
                {
                    case 1:
                        Match("dieciocho");
                        break;
                    case 2:
                        Match("Dieciocho");
                        break;
                    case 3:
                        Match("DIECIOCHO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECIOCHOAVA")]
        private void mDIECIOCHOAVA()
        {
            try
            {
                int _type = DIECIOCHOAVA;
                int _channel = DefaultTokenChannel;

                int alt61 = 3;
                int LA61_0 = input.LA(1);

                if (LA61_0 == 'd')
                {
                    alt61 = 1;
                }
                else if (LA61_0 == 'D')
                {
                    int LA61_2 = input.LA(2);

                    if (LA61_2 == 'i')
                    {
                        alt61 = 2;
                    }
                    else if (LA61_2 == 'I')
                    {
                        alt61 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 53, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 53, 0, input, 1);

                    throw nvae;
                }
                switch (alt61)
                {
                    case 1:
                        Match("dieciochoava");
                        break;
                    case 2:
                        Match("Dieciochoava");
                        break;
                    case 3:
                        Match("DIECIOCHOAVA");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECIOCHOAVO")]
        private void mDIECIOCHOAVO()
        {
            try
            {
                int _type = DIECIOCHOAVO;
                int _channel = DefaultTokenChannel;

                int alt62 = 3;
                int LA62_0 = input.LA(1);

                if (LA62_0 == 'd')
                {
                    alt62 = 1;
                }
                else if (LA62_0 == 'D')
                {
                    int LA62_2 = input.LA(2);

                    if (LA62_2 == 'i')
                    {
                        alt62 = 2;
                    }
                    else if (LA62_2 == 'I')
                    {
                        alt62 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 54, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 54, 0, input, 1);

                    throw nvae;
                }
                switch (alt62)
                {
                    case 1:
                        Match("dieciochoavo");
                        break;
                    case 2:
                        Match("Dieciochoavo");
                        break;
                    case 3:
                        Match("DIECIOCHOAVO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }
#endif

        [GrammarRule("DIECISEIS")]
        private void mDIECISEIS()
        {
            try
            {
                int _type = DIECISEIS;
                int _channel = DefaultTokenChannel;

                int alt63 = 6;
                int LA63_0 = input.LA(1);

                if (LA63_0 == 'd')
                {
                    int LA63_1 = input.LA(2);

                    if (LA63_1 == 'i')
                    {
                        int LA63_3 = input.LA(3);

                        if (LA63_3 == 'e')
                        {
                            int LA63_6 = input.LA(4);

                            if (LA63_6 == 'c')
                            {
                                int LA63_9 = input.LA(5);

                                if (LA63_9 == 'i')
                                {
                                    int LA63_12 = input.LA(6);

                                    if (LA63_12 == 's')
                                    {
                                        int LA63_15 = input.LA(7);

                                        if (LA63_15 == 'e')
                                        {
                                            alt63 = 1;
                                        }
                                        else if (LA63_15 == 'é')
                                        {
                                            alt63 = 4;
                                        }
                                        else
                                        {
                                            NoViableAltException nvae =
                                                new NoViableAltException("", 55, 15, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae =
                                            new NoViableAltException("", 55, 12, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae =
                                        new NoViableAltException("", 55, 9, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae =
                                    new NoViableAltException("", 55, 6, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae =
                                new NoViableAltException("", 55, 3, input, 3);

                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 55, 1, input, 2);

                        throw nvae;
                    }
                }
                else if (LA63_0 == 'D')
                {
                    int LA63_2 = input.LA(2);

                    if (LA63_2 == 'i')
                    {
                        int LA63_4 = input.LA(3);

                        if (LA63_4 == 'e')
                        {
                            int LA63_7 = input.LA(4);

                            if (LA63_7 == 'c')
                            {
                                int LA63_10 = input.LA(5);

                                if (LA63_10 == 'i')
                                {
                                    int LA63_13 = input.LA(6);

                                    if (LA63_13 == 's')
                                    {
                                        int LA63_16 = input.LA(7);

                                        if (LA63_16 == 'e')
                                        {
                                            alt63 = 2;
                                        }
                                        else if (LA63_16 == 'é')
                                        {
                                            alt63 = 5;
                                        }
                                        else
                                        {
                                            NoViableAltException nvae =
                                                new NoViableAltException("", 55, 16, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae =
                                            new NoViableAltException("", 55, 13, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae =
                                        new NoViableAltException("", 55, 10, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae =
                                    new NoViableAltException("", 55, 7, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae =
                                new NoViableAltException("", 55, 4, input, 3);

                            throw nvae;
                        }
                    }
                    else if (LA63_2 == 'I')
                    {
                        int LA63_5 = input.LA(3);

                        if (LA63_5 == 'E')
                        {
                            int LA63_8 = input.LA(4);

                            if (LA63_8 == 'C')
                            {
                                int LA63_11 = input.LA(5);

                                if (LA63_11 == 'I')
                                {
                                    int LA63_14 = input.LA(6);

                                    if (LA63_14 == 'S')
                                    {
                                        int LA63_17 = input.LA(7);

                                        if (LA63_17 == 'E')
                                        {
                                            alt63 = 3;
                                        }
                                        else if (LA63_17 == 'É')
                                        {
                                            alt63 = 6;
                                        }
                                        else
                                        {
                                            NoViableAltException nvae =
                                                new NoViableAltException("", 55, 17, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae =
                                            new NoViableAltException("", 55, 14, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae =
                                        new NoViableAltException("", 55, 11, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae =
                                    new NoViableAltException("", 55, 8, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae =
                                new NoViableAltException("", 55, 5, input, 3);

                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 55, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 55, 0, input, 1);

                    throw nvae;
                }
                switch (alt63)
                {
                    case 1:
                        Match("dieciseis");
                        break;
                    case 2:
                        Match("Dieciseis");
                        break;
                    case 3:
                        Match("DIECISEIS");
                        break;
                    case 4:
                        Match("dieciséis");
                        break;
                    case 5:
                        Match("Dieciséis");
                        break;
                    case 6:
                        Match("DIECISÉIS");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECISEISAVA")]
        private void mDIECISEISAVA()
        {
            try
            {
                int _type = DIECISEISAVA;
                int _channel = DefaultTokenChannel;

                int alt64 = 3;
                int LA64_0 = input.LA(1);

                if (LA64_0 == 'd')
                {
                    alt64 = 1;
                }
                else if (LA64_0 == 'D')
                {
                    int LA64_2 = input.LA(2);

                    if (LA64_2 == 'i')
                    {
                        alt64 = 2;
                    }
                    else if (LA64_2 == 'I')
                    {
                        alt64 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 56, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 56, 0, input, 1);

                    throw nvae;
                }
                switch (alt64)
                {
                    case 1:
                        Match("dieciseisava");
                        break;
                    case 2:
                        Match("Dieciseisava");
                        break;
                    case 3:
                        Match("DIECISEISAVA");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECISEISAVO")]
        private void mDIECISEISAVO()
        {
            try
            {
                int _type = DIECISEISAVO;
                int _channel = DefaultTokenChannel;

                int alt65 = 3;
                int LA65_0 = input.LA(1);

                if (LA65_0 == 'd')
                {
                    alt65 = 1;
                }
                else if (LA65_0 == 'D')
                {
                    int LA65_2 = input.LA(2);

                    if (LA65_2 == 'i')
                    {
                        alt65 = 2;
                    }
                    else if (LA65_2 == 'I')
                    {
                        alt65 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 57, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 57, 0, input, 1);

                    throw nvae;
                }
                switch (alt65)
                {
                    case 1:
                        Match("dieciseisavo");
                        break;
                    case 2:
                        Match("Dieciseisavo");
                        break;
                    case 3:
                        Match("DIECISEISAVO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECISIETE")]
        private void mDIECISIETE()
        {
            try
            {
                int _type = DIECISIETE;
                int _channel = DefaultTokenChannel;

                int alt66 = 3;
                int LA66_0 = input.LA(1);

                if (LA66_0 == 'd')
                {
                    alt66 = 1;
                }
                else if (LA66_0 == 'D')
                {
                    int LA66_2 = input.LA(2);

                    if (LA66_2 == 'i')
                    {
                        alt66 = 2;
                    }
                    else if (LA66_2 == 'I')
                    {
                        alt66 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 58, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 58, 0, input, 1);

                    throw nvae;
                }
                switch (alt66)
                {
                    case 1:
                        Match("diecisiete");
                        break;
                    case 2:
                        Match("Diecisiete");
                        break;
                    case 3:
                        Match("DIECISIETE");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECISIETEAVA")]
        private void mDIECISIETEAVA()
        {
            try
            {
                int _type = DIECISIETEAVA;
                int _channel = DefaultTokenChannel;

                int alt67 = 3;
                int LA67_0 = input.LA(1);

                if (LA67_0 == 'd')
                {
                    alt67 = 1;
                }
                else if (LA67_0 == 'D')
                {
                    int LA67_2 = input.LA(2);

                    if (LA67_2 == 'i')
                    {
                        alt67 = 2;
                    }
                    else if (LA67_2 == 'I')
                    {
                        alt67 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 59, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 59, 0, input, 1);

                    throw nvae;
                }
                switch (alt67)
                {
                    case 1:
                        Match("diecisieteava");
                        break;
                    case 2:
                        Match("Diecisieteava");
                        break;
                    case 3:
                        Match("DIECISIETEAVA");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIECISIETEAVO")]
        private void mDIECISIETEAVO()
        {
            try
            {
                int _type = DIECISIETEAVO;
                int _channel = DefaultTokenChannel;

                int alt68 = 3;
                int LA68_0 = input.LA(1);

                if (LA68_0 == 'd')
                {
                    alt68 = 1;
                }
                else if (LA68_0 == 'D')
                {
                    int LA68_2 = input.LA(2);

                    if (LA68_2 == 'i')
                    {
                        alt68 = 2;
                    }
                    else if (LA68_2 == 'I')
                    {
                        alt68 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 60, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 60, 0, input, 1);

                    throw nvae;
                }
                switch (alt68)
                {
                    case 1:
                        Match("diecisieteavo");
                        break;
                    case 2:
                        Match("Diecisieteavo");
                        break;
                    case 3:
                        Match("DIECISIETEAVO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DIEZ")]
        private void mDIEZ()
        {
            try
            {
                int _type = DIEZ;
                int _channel = DefaultTokenChannel;

                int alt69 = 3;
                int LA69_0 = input.LA(1);

                if (LA69_0 == 'd')
                {
                    alt69 = 1;
                }
                else if (LA69_0 == 'D')
                {
                    int LA69_2 = input.LA(2);

                    if (LA69_2 == 'i')
                    {
                        alt69 = 2;
                    }
                    else if (LA69_2 == 'I')
                    {
                        alt69 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 61, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 61, 0, input, 1);

                    throw nvae;
                }
                switch (alt69)
                {
                    case 1:
                        Match("diez");
                        break;
                    case 2:
                        Match("Diez");
                        break;
                    case 3:
                        Match("DIEZ");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DO")]
        private void mDO()
        {
            try
            {
                int _type = DO;
                int _channel = DefaultTokenChannel;

                int alt70 = 3;
                int LA70_0 = input.LA(1);

                if (LA70_0 == 'd')
                {
                    alt70 = 1;
                }
                else if (LA70_0 == 'D')
                {
                    int LA70_2 = input.LA(2);

                    if (LA70_2 == 'o')
                    {
                        alt70 = 2;
                    }
                    else if (LA70_2 == 'O')
                    {
                        alt70 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 62, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 62, 0, input, 1);

                    throw nvae;
                }
                switch (alt70)
                {
                    case 1:
                        Match("do");
                        break;
                    case 2:
                        Match("Do");
                        break;
                    case 3:
                        Match("DO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DOCE")]
        private void mDOCE()
        {
            try
            {
                int _type = DOCE;
                int _channel = DefaultTokenChannel;

                int alt71 = 3;
                int LA71_0 = input.LA(1);

                if (LA71_0 == 'd')
                {
                    alt71 = 1;
                }
                else if (LA71_0 == 'D')
                {
                    int LA71_2 = input.LA(2);

                    if (LA71_2 == 'o')
                    {
                        alt71 = 2;
                    }
                    else if (LA71_2 == 'O')
                    {
                        alt71 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 63, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 63, 0, input, 1);

                    throw nvae;
                }
                switch (alt71)
                {
                    case 1:
                        Match("doce");
                        break;
                    case 2:
                        Match("Doce");
                        break;
                    case 3:
                        Match("DOCE");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DOCEAVA")]
        private void mDOCEAVA()
        {
            try
            {
                int _type = DOCEAVA;
                int _channel = DefaultTokenChannel;

                int alt72 = 3;
                int LA72_0 = input.LA(1);

                if (LA72_0 == 'd')
                {
                    alt72 = 1;
                }
                else if (LA72_0 == 'D')
                {
                    int LA72_2 = input.LA(2);

                    if (LA72_2 == 'o')
                    {
                        alt72 = 2;
                    }
                    else if (LA72_2 == 'O')
                    {
                        alt72 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 64, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 64, 0, input, 1);

                    throw nvae;
                }
                switch (alt72)
                {
                    case 1:
                        Match("doceava");
                        break;
                    case 2:
                        Match("Doceava");
                        break;
                    case 3:
                        Match("DOCEAVA");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DOCEAVO")]
        private void mDOCEAVO()
        {
            try
            {
                int _type = DOCEAVO;
                int _channel = DefaultTokenChannel;

                int alt73 = 3;
                int LA73_0 = input.LA(1);

                if (LA73_0 == 'd')
                {
                    alt73 = 1;
                }
                else if (LA73_0 == 'D')
                {
                    int LA73_2 = input.LA(2);

                    if (LA73_2 == 'o')
                    {
                        alt73 = 2;
                    }
                    else if (LA73_2 == 'O')
                    {
                        alt73 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 65, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 65, 0, input, 1);

                    throw nvae;
                }
                switch (alt73)
                {
                    case 1:
                        Match("doceavo");
                        break;
                    case 2:
                        Match("Doceavo");
                        break;
                    case 3:
                        Match("DOCEAVO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DOM")]
        private void mDOM()
        {
            try
            {
                int _type = DOM;
                int _channel = DefaultTokenChannel;

                int alt74 = 3;
                int LA74_0 = input.LA(1);

                if (LA74_0 == 'd')
                {
                    alt74 = 1;
                }
                else if (LA74_0 == 'D')
                {
                    int LA74_2 = input.LA(2);

                    if (LA74_2 == 'o')
                    {
                        alt74 = 2;
                    }
                    else if (LA74_2 == 'O')
                    {
                        alt74 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 66, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 66, 0, input, 1);

                    throw nvae;
                }
                switch (alt74)
                {
                    case 1:
                        Match("dom");
                        break;
                    case 2:
                        Match("Dom");
                        break;
                    case 3:
                        Match("DOM");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DOMINGO")]
        private void mDOMINGO()
        {
            try
            {
                int _type = DOMINGO;
                int _channel = DefaultTokenChannel;

                int alt75 = 3;
                int LA75_0 = input.LA(1);

                if (LA75_0 == 'd')
                {
                    alt75 = 1;
                }
                else if (LA75_0 == 'D')
                {
                    int LA75_2 = input.LA(2);

                    if (LA75_2 == 'o')
                    {
                        alt75 = 2;
                    }
                    else if (LA75_2 == 'O')
                    {
                        alt75 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 67, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 67, 0, input, 1);

                    throw nvae;
                }
                switch (alt75)
                {
                    case 1:
                        Match("domingo");
                        break;
                    case 2:
                        Match("Domingo");
                        break;
                    case 3:
                        Match("DOMINGO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("DOS")]
        private void mDOS()
        {
            try
            {
                int _type = DOS;
                int _channel = DefaultTokenChannel;

                int alt76 = 3;
                int LA76_0 = input.LA(1);

                if (LA76_0 == 'd')
                {
                    alt76 = 1;
                }
                else if (LA76_0 == 'D')
                {
                    int LA76_2 = input.LA(2);

                    if (LA76_2 == 'o')
                    {
                        alt76 = 2;
                    }
                    else if (LA76_2 == 'O')
                    {
                        alt76 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 68, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 68, 0, input, 1);

                    throw nvae;
                }
                switch (alt76)
                {
                    case 1:
                        Match("dos");
                        break;
                    case 2:
                        Match("Dos");
                        break;
                    case 3:
                        Match("DOS");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("EL")]
        private void mEL()
        {
            try
            {
                int _type = EL;
                int _channel = DefaultTokenChannel;

                int alt77 = 3;
                int LA77_0 = input.LA(1);

                if (LA77_0 == 'e')
                {
                    alt77 = 1;
                }
                else if (LA77_0 == 'E')
                {
                    int LA77_2 = input.LA(2);

                    if (LA77_2 == 'l')
                    {
                        alt77 = 2;
                    }
                    else if (LA77_2 == 'L')
                    {
                        alt77 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 69, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 69, 0, input, 1);

                    throw nvae;
                }
                switch (alt77)
                {
                    case 1:
                        Match("el");
                        break;
                    case 2:
                        Match("El");
                        break;
                    case 3:
                        Match("EL");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("EN")]
        private void mEN()
        {
            try
            {
                int _type = EN;
                int _channel = DefaultTokenChannel;

                int alt78 = 3;
                int LA78_0 = input.LA(1);

                if (LA78_0 == 'e')
                {
                    alt78 = 1;
                }
                else if (LA78_0 == 'E')
                {
                    int LA78_2 = input.LA(2);

                    if (LA78_2 == 'n')
                    {
                        alt78 = 2;
                    }
                    else if (LA78_2 == 'N')
                    {
                        alt78 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 70, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 70, 0, input, 1);

                    throw nvae;
                }
                switch (alt78)
                {
                    case 1:
                        Match("en");
                        break;
                    case 2:
                        Match("En");
                        break;
                    case 3:
                        Match("EN");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("ENE")]
        private void mENE()
        {
            try
            {
                int _type = ENE;
                int _channel = DefaultTokenChannel;

                int alt79 = 3;
                int LA79_0 = input.LA(1);

                if (LA79_0 == 'e')
                {
                    alt79 = 1;
                }
                else if (LA79_0 == 'E')
                {
                    int LA79_2 = input.LA(2);

                    if (LA79_2 == 'n')
                    {
                        alt79 = 2;
                    }
                    else if (LA79_2 == 'N')
                    {
                        alt79 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 71, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 71, 0, input, 1);

                    throw nvae;
                }
                switch (alt79)
                {
                    case 1:
                        Match("ene");
                        break;
                    case 2:
                        Match("Ene");
                        break;
                    case 3:
                        Match("ENE");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("ENERO")]
        private void mENERO()
        {
            try
            {
                int _type = ENERO;
                int _channel = DefaultTokenChannel;

                int alt80 = 3;
                int LA80_0 = input.LA(1);

                if (LA80_0 == 'e')
                {
                    alt80 = 1;
                }
                else if (LA80_0 == 'E')
                {
                    int LA80_2 = input.LA(2);

                    if (LA80_2 == 'n')
                    {
                        alt80 = 2;
                    }
                    else if (LA80_2 == 'N')
                    {
                        alt80 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 72, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 72, 0, input, 1);

                    throw nvae;
                }
                switch (alt80)
                {
                    case 1:
                        Match("enero");
                        break;
                    case 2:
                        Match("Enero");
                        break;
                    case 3:
                        Match("ENERO");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("ENTRE")]
        private void mENTRE()
        {
            try
            {
                int _type = ENTRE;
                int _channel = DefaultTokenChannel;

                int alt81 = 3;
                int LA81_0 = input.LA(1);

                if (LA81_0 == 'e')
                {
                    alt81 = 1;
                }
                else if (LA81_0 == 'E')
                {
                    int LA81_2 = input.LA(2);

                    if (LA81_2 == 'n')
                    {
                        alt81 = 2;
                    }
                    else if (LA81_2 == 'N')
                    {
                        alt81 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 73, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 73, 0, input, 1);

                    throw nvae;
                }
                switch (alt81)
                {
                    case 1:
                        Match("entre");
                        break;
                    case 2:
                        Match("Entre");
                        break;
                    case 3:
                        Match("ENTRE");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }

        [GrammarRule("ER")]
        private void mER()
        {
            try
            {
                int _type = ER;
                int _channel = DefaultTokenChannel;

                int alt82 = 3;
                int LA82_0 = input.LA(1);

                if (LA82_0 == 'e')
                {
                    alt82 = 1;
                }
                else if (LA82_0 == 'E')
                {
                    int LA82_2 = input.LA(2);

                    if (LA82_2 == 'r')
                    {
                        alt82 = 2;
                    }
                    else if (LA82_2 == 'R')
                    {
                        alt82 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae =
                            new NoViableAltException("", 74, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae =
                        new NoViableAltException("", 74, 0, input, 1);

                    throw nvae;
                }
                switch (alt82)
                {
                    case 1:
                        Match("er");
                        break;
                    case 2:
                        Match("Er");
                        break;
                    case 3:
                        Match("ER");
                        break;
                }
                state.type = _type;
                state.channel = _channel;
            }
            finally
            {
            }
        }
    }
}
