namespace Sytato.DataTypes.Date
{
	using System.Collections.Generic;
	using System;
	using Dictionary = System.Collections.IDictionary;
	using Antlr.Runtime;
using Tokens = Antlr.Runtime.IToken;
	using Antlr.Runtime.Tree;
	using System.CodeDom.Compiler;
	using ICharStream = Antlr.Runtime.ICharStream;

[GeneratedCode("ANTLR", "3.5.0.1"), CLSCompliant(false)]
internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase
{
    // $ANTLR start TREINTAVA
    [GrammarRule("TREINTAVA")]
    private void mTREINTAVA()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.TREINTAVA;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt188 = 3;
            try
            {
                int LA188_1 = input.LA(1);

                if ((LA188_1 == 't'))
                {
                    alt188 = 1;
                }
                else if ((LA188_1 == 'T'))
                {
                    int LA188_2 = input.LA(2);

                    if ((LA188_2 == 'r'))
                    {
                        alt188 = 2;
                    }
                    else if ((LA188_2 == 'R'))
                    {
                        alt188 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 188, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 188, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt188)
            {
                case 1:
                    {
                        Match("treintava"); 

                    }
                    break;
                case 2:
                    {
                        Match("Treintava"); 

                    }
                    break;
                case 3:
                    {
                        Match("TREINTAVA"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end TREINTAVA

    // $ANTLR start TREINTAVO
    [GrammarRule("TREINTAVO")]
    private void mTREINTAVO()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.TREINTAVO;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt189 = 3;
            try
            {
                int LA189_1 = input.LA(1);

                if ((LA189_1 == 't'))
                {
                    alt189 = 1;
                }
                else if ((LA189_1 == 'T'))
                {
                    int LA189_2 = input.LA(2);

                    if ((LA189_2 == 'r'))
                    {
                        alt189 = 2;
                    }
                    else if ((LA189_2 == 'R'))
                    {
                        alt189 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 189, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 189, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt189)
            {
                case 1:
                    {
                        Match("treintavo"); 

                    }
                    break;
                case 2:
                    {
                        Match("Treintavo"); 

                    }
                    break;
                case 3:
                    {
                        Match("TREINTAVO"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end TREINTAVO

    // $ANTLR start TRES
    [GrammarRule("TRES")]
    private void mTRES()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.TRES;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt190 = 3;
            try
            {
                int LA190_1 = input.LA(1);

                if ((LA190_1 == 't'))
                {
                    alt190 = 1;
                }
                else if ((LA190_1 == 'T'))
                {
                    int LA190_2 = input.LA(2);

                    if ((LA190_2 == 'r'))
                    {
                        alt190 = 2;
                    }
                    else if ((LA190_2 == 'R'))
                    {
                        alt190 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 190, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 190, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt190)
            {
                case 1:
                    {
                        Match("tres"); 

                    }
                    break;
                case 2:
                    {
                        Match("Tres"); 

                    }
                    break;
                case 3:
                    {
                        Match("TRES"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end TRES

    // $ANTLR start TRIMESTRE
    [GrammarRule("TRIMESTRE")]
    private void mTRIMESTRE()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.TRIMESTRE;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt191 = 3;
            try
            {
                int LA191_1 = input.LA(1);

                if ((LA191_1 == 't'))
                {
                    alt191 = 1;
                }
                else if ((LA191_1 == 'T'))
                {
                    int LA191_2 = input.LA(2);

                    if ((LA191_2 == 'r'))
                    {
                        alt191 = 2;
                    }
                    else if ((LA191_2 == 'R'))
                    {
                        alt191 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 191, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 191, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt191)
            {
                case 1:
                    {
                        Match("trimestre"); 

                    }
                    break;
                case 2:
                    {
                        Match("Trimestre"); 

                    }
                    break;
                case 3:
                    {
                        Match("TRIMESTRE"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end TRIMESTRE

    // $ANTLR start ULTIMA
    [GrammarRule("ULTIMA")]
    private void mULTIMA()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.ULTIMA;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt192 = 6;
            try
            {
                switch (input.LA(1))
                {
                    case 'u':
                        {
                            alt192 = 1;
                        }
                        break;
                    case 'U':
                        {
                            int LA192_2 = input.LA(2);

                            if ((LA192_2 == 'l'))
                            {
                                alt192 = 2;
                            }
                            else if ((LA192_2 == 'L'))
                            {
                                alt192 = 3;
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 192, 2, input, 2);

                                throw nvae;
                            }
                        }
                        break;
                    case 'ú':
                        {
                            alt192 = 4;
                        }
                        break;
                    case 'Ú':
                        {
                            int LA192_4 = input.LA(2);

                            if ((LA192_4 == 'l'))
                            {
                                alt192 = 5;
                            }
                            else if ((LA192_4 == 'L'))
                            {
                                alt192 = 6;
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 192, 4, input, 2);

                                throw nvae;
                            }
                        }
                        break;
                    default:
                        {
                            NoViableAltException nvae = new NoViableAltException("", 192, 0, input, 1);

                            throw nvae;
                        }
                }
            }
            finally
            {
            }
            switch (alt192)
            {
                case 1:
                    {
                        Match("ultima"); 

                    }
                    break;
                case 2:
                    {
                        Match("Ultima"); 

                    }
                    break;
                case 3:
                    {
                        Match("ULTIMA"); 

                    }
                    break;
                case 4:
                    {
                        Match("última"); 

                    }
                    break;
                case 5:
                    {
                        Match("Última"); 

                    }
                    break;
                case 6:
                    {
                        Match("ÚLTIMA"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end ULTIMA

    // $ANTLR start ULTIMO
    [GrammarRule("ULTIMO")]
    private void mULTIMO()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.ULTIMO;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt193 = 6;
            try
            {
                switch (input.LA(1))
                {
                    case 'u':
                        {
                            alt193 = 1;
                        }
                        break;
                    case 'U':
                        {
                            int LA193_2 = input.LA(2);

                            if ((LA193_2 == 'l'))
                            {
                                alt193 = 2;
                            }
                            else if ((LA193_2 == 'L'))
                            {
                                alt193 = 3;
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 193, 2, input, 2);

                                throw nvae;
                            }
                        }
                        break;
                    case 'ú':
                        {
                            alt193 = 4;
                        }
                        break;
                    case 'Ú':
                        {
                            int LA193_4 = input.LA(2);

                            if ((LA193_4 == 'l'))
                            {
                                alt193 = 5;
                            }
                            else if ((LA193_4 == 'L'))
                            {
                                alt193 = 6;
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 193, 4, input, 2);

                                throw nvae;
                            }
                        }
                        break;
                    default:
                        {
                            NoViableAltException nvae = new NoViableAltException("", 193, 0, input, 1);

                            throw nvae;
                        }
                }
            }
            finally
            {
            }
            switch (alt193)
            {
                case 1:
                    {
                        Match("ultimo"); 

                    }
                    break;
                case 2:
                    {
                        Match("Ultimo"); 

                    }
                    break;
                case 3:
                    {
                        Match("ULTIMO"); 

                    }
                    break;
                case 4:
                    {
                        Match("último"); 

                    }
                    break;
                case 5:
                    {
                        Match("Último"); 

                    }
                    break;
                case 6:
                    {
                        Match("ÚLTIMO"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end ULTIMO

    // $ANTLR start UNA
    [GrammarRule("UNA")]
    private void mUNA()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.UNA;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt194 = 3;
            try
            {
                int LA194_1 = input.LA(1);

                if ((LA194_1 == 'u'))
                {
                    alt194 = 1;
                }
                else if ((LA194_1 == 'U'))
                {
                    int LA194_2 = input.LA(2);

                    if ((LA194_2 == 'n'))
                    {
                        alt194 = 2;
                    }
                    else if ((LA194_2 == 'N'))
                    {
                        alt194 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 194, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 194, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt194)
            {
                case 1:
                    {
                        Match("una"); 

                    }
                    break;
                case 2:
                    {
                        Match("Una"); 

                    }
                    break;
                case 3:
                    {
                        Match("UNA"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end UNA

    // $ANTLR start UNO
    [GrammarRule("UNO")]
    private void mUNO()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.UNO;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt195 = 3;
            try
            {
                int LA195_1 = input.LA(1);

                if ((LA195_1 == 'u'))
                {
                    alt195 = 1;
                }
                else if ((LA195_1 == 'U'))
                {
                    int LA195_2 = input.LA(2);

                    if ((LA195_2 == 'n'))
                    {
                        alt195 = 2;
                    }
                    else if ((LA195_2 == 'N'))
                    {
                        alt195 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 195, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 195, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt195)
            {
                case 1:
                    {
                        Match("uno"); 

                    }
                    break;
                case 2:
                    {
                        Match("Uno"); 

                    }
                    break;
                case 3:
                    {
                        Match("UNO"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end UNO

    // $ANTLR start VA
    [GrammarRule("VA")]
    private void mVA()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VA;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt196 = 3;
            try
            {
                int LA196_1 = input.LA(1);

                if ((LA196_1 == 'v'))
                {
                    alt196 = 1;
                }
                else if ((LA196_1 == 'V'))
                {
                    int LA196_2 = input.LA(2);

                    if ((LA196_2 == 'a'))
                    {
                        alt196 = 2;
                    }
                    else if ((LA196_2 == 'A'))
                    {
                        alt196 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 196, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 196, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt196)
            {
                case 1:
                    {
                        Match("va"); 

                    }
                    break;
                case 2:
                    {
                        Match("Va"); 

                    }
                    break;
                case 3:
                    {
                        Match("VA"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VA

    // $ANTLR start VEINTE
    [GrammarRule("VEINTE")]
    private void mVEINTE()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTE;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt197 = 3;
            try
            {
                int LA197_1 = input.LA(1);

                if ((LA197_1 == 'v'))
                {
                    alt197 = 1;
                }
                else if ((LA197_1 == 'V'))
                {
                    int LA197_2 = input.LA(2);

                    if ((LA197_2 == 'e'))
                    {
                        alt197 = 2;
                    }
                    else if ((LA197_2 == 'E'))
                    {
                        alt197 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 197, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 197, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt197)
            {
                case 1:
                    {
                        Match("veinte"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veinte"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTE"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTE

    // $ANTLR start VEINTEAVA
    [GrammarRule("VEINTEAVA")]
    private void mVEINTEAVA()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTEAVA;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt198 = 3;
            try
            {
                int LA198_1 = input.LA(1);

                if ((LA198_1 == 'v'))
                {
                    alt198 = 1;
                }
                else if ((LA198_1 == 'V'))
                {
                    int LA198_2 = input.LA(2);

                    if ((LA198_2 == 'e'))
                    {
                        alt198 = 2;
                    }
                    else if ((LA198_2 == 'E'))
                    {
                        alt198 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 198, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 198, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt198)
            {
                case 1:
                    {
                        Match("veinteava"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veinteava"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTEAVA"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTEAVA

    // $ANTLR start VEINTEAVO
    [GrammarRule("VEINTEAVO")]
    private void mVEINTEAVO()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTEAVO;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt199 = 3;
            try
            {
                int LA199_1 = input.LA(1);

                if ((LA199_1 == 'v'))
                {
                    alt199 = 1;
                }
                else if ((LA199_1 == 'V'))
                {
                    int LA199_2 = input.LA(2);

                    if ((LA199_2 == 'e'))
                    {
                        alt199 = 2;
                    }
                    else if ((LA199_2 == 'E'))
                    {
                        alt199 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 199, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 199, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt199)
            {
                case 1:
                    {
                        Match("veinteavo"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veinteavo"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTEAVO"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTEAVO

    // $ANTLR start VEINTICINCO
    [GrammarRule("VEINTICINCO")]
    private void mVEINTICINCO()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTICINCO;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt200 = 3;
            try
            {
                int LA200_1 = input.LA(1);

                if ((LA200_1 == 'v'))
                {
                    alt200 = 1;
                }
                else if ((LA200_1 == 'V'))
                {
                    int LA200_2 = input.LA(2);

                    if ((LA200_2 == 'e'))
                    {
                        alt200 = 2;
                    }
                    else if ((LA200_2 == 'E'))
                    {
                        alt200 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 200, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 200, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt200)
            {
                case 1:
                    {
                        Match("veinticinco"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veinticinco"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTICINCO"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTICINCO

    // $ANTLR start VEINTICUATRO
    [GrammarRule("VEINTICUATRO")]
    private void mVEINTICUATRO()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTICUATRO;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt201 = 3;
            try
            {
                int LA201_1 = input.LA(1);

                if ((LA201_1 == 'v'))
                {
                    alt201 = 1;
                }
                else if ((LA201_1 == 'V'))
                {
                    int LA201_2 = input.LA(2);

                    if ((LA201_2 == 'e'))
                    {
                        alt201 = 2;
                    }
                    else if ((LA201_2 == 'E'))
                    {
                        alt201 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 201, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 201, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt201)
            {
                case 1:
                    {
                        Match("veinticuatro"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veinticuatro"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTICUATRO"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTICUATRO

    // $ANTLR start VEINTIDOS
    [GrammarRule("VEINTIDOS")]
    private void mVEINTIDOS()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTIDOS;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt202 = 3;
            try
            {
                int LA202_1 = input.LA(1);

                if ((LA202_1 == 'v'))
                {
                    alt202 = 1;
                }
                else if ((LA202_1 == 'V'))
                {
                    int LA202_2 = input.LA(2);

                    if ((LA202_2 == 'e'))
                    {
                        alt202 = 2;
                    }
                    else if ((LA202_2 == 'E'))
                    {
                        alt202 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 202, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 202, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt202)
            {
                case 1:
                    {
                        Match("veintidos"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veintidos"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTIDOS"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTIDOS

    // $ANTLR start VEINTINUEVE
    [GrammarRule("VEINTINUEVE")]
    private void mVEINTINUEVE()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTINUEVE;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt203 = 3;
            try
            {
                int LA203_1 = input.LA(1);

                if ((LA203_1 == 'v'))
                {
                    alt203 = 1;
                }
                else if ((LA203_1 == 'V'))
                {
                    int LA203_2 = input.LA(2);

                    if ((LA203_2 == 'e'))
                    {
                        alt203 = 2;
                    }
                    else if ((LA203_2 == 'E'))
                    {
                        alt203 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 203, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 203, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt203)
            {
                case 1:
                    {
                        Match("veintinueve"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veintinueve"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTINUEVE"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTINUEVE

    // $ANTLR start VEINTIOCHO
    [GrammarRule("VEINTIOCHO")]
    private void mVEINTIOCHO()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTIOCHO;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt204 = 3;
            try
            {
                int LA204_1 = input.LA(1);

                if ((LA204_1 == 'v'))
                {
                    alt204 = 1;
                }
                else if ((LA204_1 == 'V'))
                {
                    int LA204_2 = input.LA(2);

                    if ((LA204_2 == 'e'))
                    {
                        alt204 = 2;
                    }
                    else if ((LA204_2 == 'E'))
                    {
                        alt204 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 204, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 204, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt204)
            {
                case 1:
                    {
                        Match("veintiocho"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veintiocho"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTIOCHO"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTIOCHO

    // $ANTLR start VEINTISEIS
    [GrammarRule("VEINTISEIS")]
    private void mVEINTISEIS()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTISEIS;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt205 = 6;
            try
            {
                int LA205_1 = input.LA(1);

                if ((LA205_1 == 'v'))
                {
                    int LA205_2 = input.LA(2);

                    if ((LA205_2 == 'e'))
                    {
                        int LA205_3 = input.LA(3);

                        if ((LA205_3 == 'i'))
                        {
                            int LA205_4 = input.LA(4);

                            if ((LA205_4 == 'n'))
                            {
                                int LA205_5 = input.LA(5);

                                if ((LA205_5 == 't'))
                                {
                                    int LA205_6 = input.LA(6);

                                    if ((LA205_6 == 'i'))
                                    {
                                        int LA205_7 = input.LA(7);

                                        if ((LA205_7 == 's'))
                                        {
                                            int LA205_8 = input.LA(8);

                                            if ((LA205_8 == 'e'))
                                            {
                                                alt205 = 1;
                                            }
                                            else if ((LA205_8 == 'é'))
                                            {
                                                alt205 = 4;
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = new NoViableAltException("", 205, 18, input, 8);

                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = new NoViableAltException("", 205, 15, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = new NoViableAltException("", 205, 12, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = new NoViableAltException("", 205, 9, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 205, 6, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = new NoViableAltException("", 205, 3, input, 3);

                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 205, 1, input, 2);

                        throw nvae;
                    }
                }
                else if ((LA205_1 == 'V'))
                {
                    int LA205_2 = input.LA(2);

                    if ((LA205_2 == 'e'))
                    {
                        int LA205_3 = input.LA(3);

                        if ((LA205_3 == 'i'))
                        {
                            int LA205_4 = input.LA(4);

                            if ((LA205_4 == 'n'))
                            {
                                int LA205_5 = input.LA(5);

                                if ((LA205_5 == 't'))
                                {
                                    int LA205_6 = input.LA(6);

                                    if ((LA205_6 == 'i'))
                                    {
                                        int LA205_7 = input.LA(7);

                                        if ((LA205_7 == 's'))
                                        {
                                            int LA205_8 = input.LA(8);

                                            if ((LA205_8 == 'e'))
                                            {
                                                alt205 = 2;
                                            }
                                            else if ((LA205_8 == 'é'))
                                            {
                                                alt205 = 5;
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = new NoViableAltException("", 205, 19, input, 8);

                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = new NoViableAltException("", 205, 16, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = new NoViableAltException("", 205, 13, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = new NoViableAltException("", 205, 10, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 205, 7, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = new NoViableAltException("", 205, 4, input, 3);

                            throw nvae;
                        }
                    }
                    else if ((LA205_2 == 'E'))
                    {
                        int LA205_3 = input.LA(3);

                        if ((LA205_3 == 'I'))
                        {
                            int LA205_4 = input.LA(4);

                            if ((LA205_4 == 'N'))
                            {
                                int LA205_5 = input.LA(5);

                                if ((LA205_5 == 'T'))
                                {
                                    int LA205_6 = input.LA(6);

                                    if ((LA205_6 == 'I'))
                                    {
                                        int LA205_7 = input.LA(7);

                                        if ((LA205_7 == 'S'))
                                        {
                                            int LA205_8 = input.LA(8);

                                            if ((LA205_8 == 'E'))
                                            {
                                                alt205 = 3;
                                            }
                                            else if ((LA205_8 == 'É'))
                                            {
                                                alt205 = 6;
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = new NoViableAltException("", 205, 20, input, 8);

                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = new NoViableAltException("", 205, 17, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = new NoViableAltException("", 205, 14, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = new NoViableAltException("", 205, 11, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 205, 8, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = new NoViableAltException("", 205, 5, input, 3);

                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 205, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 205, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt205)
            {
                case 1:
                    {
                        Match("veintiseis"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veintiseis"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTISEIS"); 

                    }
                    break;
                case 4:
                    {
                        Match("veintiséis"); 

                    }
                    break;
                case 5:
                    {
                        Match("Veintiséis"); 

                    }
                    break;
                case 6:
                    {
                        Match("VEINTISÉIS"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTISEIS

    // $ANTLR start VEINTISIETE
    [GrammarRule("VEINTISIETE")]
    private void mVEINTISIETE()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTISIETE;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt206 = 3;
            try
            {
                int LA206_1 = input.LA(1);

                if ((LA206_1 == 'v'))
                {
                    alt206 = 1;
                }
                else if ((LA206_1 == 'V'))
                {
                    int LA206_2 = input.LA(2);

                    if ((LA206_2 == 'e'))
                    {
                        alt206 = 2;
                    }
                    else if ((LA206_2 == 'E'))
                    {
                        alt206 = 3;
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 206, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 206, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt206)
            {
                case 1:
                    {
                        Match("veintisiete"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veintisiete"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTISIETE"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTISIETE

    // $ANTLR start VEINTITRES
    [GrammarRule("VEINTITRES")]
    private void mVEINTITRES()
    {
        try
        {
            int _type = DateReferenceGrammarEsLexer.VEINTITRES;
            int _channel = DateReferenceGrammarEsLexer.DefaultTokenChannel;
            int alt207 = 6;
            try
            {
                int LA207_1 = input.LA(1);

                if ((LA207_1 == 'v'))
                {
                    int LA207_2 = input.LA(2);

                    if ((LA207_2 == 'e'))
                    {
                        int LA207_3 = input.LA(3);

                        if ((LA207_3 == 'i'))
                        {
                            int LA207_4 = input.LA(4);

                            if ((LA207_4 == 'n'))
                            {
                                int LA207_5 = input.LA(5);

                                if ((LA207_5 == 't'))
                                {
                                    int LA207_6 = input.LA(6);

                                    if ((LA207_6 == 'i'))
                                    {
                                        int LA207_7 = input.LA(7);

                                        if ((LA207_7 == 't'))
                                        {
                                            int LA207_8 = input.LA(8);

                                            if ((LA207_8 == 'r'))
                                            {
                                                int LA207_9 = input.LA(9);

                                                if ((LA207_9 == 'e'))
                                                {
                                                    alt207 = 1;
                                                }
                                                else if ((LA207_9 == 'é'))
                                                {
                                                    alt207 = 4;
                                                }
                                                else
                                                {
                                                    NoViableAltException nvae = new NoViableAltException("", 207, 21, input, 9);

                                                    throw nvae;
                                                }
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = new NoViableAltException("", 207, 18, input, 8);

                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = new NoViableAltException("", 207, 15, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = new NoViableAltException("", 207, 12, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = new NoViableAltException("", 207, 9, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 207, 6, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = new NoViableAltException("", 207, 3, input, 3);

                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 207, 1, input, 2);

                        throw nvae;
                    }
                }
                else if ((LA207_1 == 'V'))
                {
                    int LA207_2 = input.LA(2);

                    if ((LA207_2 == 'e'))
                    {
                        int LA207_3 = input.LA(3);

                        if ((LA207_3 == 'i'))
                        {
                            int LA207_4 = input.LA(4);

                            if ((LA207_4 == 'n'))
                            {
                                int LA207_5 = input.LA(5);

                                if ((LA207_5 == 't'))
                                {
                                    int LA207_6 = input.LA(6);

                                    if ((LA207_6 == 'i'))
                                    {
                                        int LA207_7 = input.LA(7);

                                        if ((LA207_7 == 't'))
                                        {
                                            int LA207_8 = input.LA(8);

                                            if ((LA207_8 == 'r'))
                                            {
                                                int LA207_9 = input.LA(9);

                                                if ((LA207_9 == 'e'))
                                                {
                                                    alt207 = 2;
                                                }
                                                else if ((LA207_9 == 'é'))
                                                {
                                                    alt207 = 5;
                                                }
                                                else
                                                {
                                                    NoViableAltException nvae = new NoViableAltException("", 207, 22, input, 9);

                                                    throw nvae;
                                                }
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = new NoViableAltException("", 207, 19, input, 8);

                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = new NoViableAltException("", 207, 16, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = new NoViableAltException("", 207, 13, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = new NoViableAltException("", 207, 10, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 207, 7, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = new NoViableAltException("", 207, 4, input, 3);

                            throw nvae;
                        }
                    }
                    else if ((LA207_2 == 'E'))
                    {
                        int LA207_3 = input.LA(3);

                        if ((LA207_3 == 'I'))
                        {
                            int LA207_4 = input.LA(4);

                            if ((LA207_4 == 'N'))
                            {
                                int LA207_5 = input.LA(5);

                                if ((LA207_5 == 'T'))
                                {
                                    int LA207_6 = input.LA(6);

                                    if ((LA207_6 == 'I'))
                                    {
                                        int LA207_7 = input.LA(7);

                                        if ((LA207_7 == 'T'))
                                        {
                                            int LA207_8 = input.LA(8);

                                            if ((LA207_8 == 'R'))
                                            {
                                                int LA207_9 = input.LA(9);

                                                if ((LA207_9 == 'E'))
                                                {
                                                    alt207 = 3;
                                                }
                                                else if ((LA207_9 == 'É'))
                                                {
                                                    alt207 = 6;
                                                }
                                                else
                                                {
                                                    NoViableAltException nvae = new NoViableAltException("", 207, 23, input, 9);

                                                    throw nvae;
                                                }
                                            }
                                            else
                                            {
                                                NoViableAltException nvae = new NoViableAltException("", 207, 20, input, 8);

                                                throw nvae;
                                            }
                                        }
                                        else
                                        {
                                            NoViableAltException nvae = new NoViableAltException("", 207, 17, input, 7);

                                            throw nvae;
                                        }
                                    }
                                    else
                                    {
                                        NoViableAltException nvae = new NoViableAltException("", 207, 14, input, 6);

                                        throw nvae;
                                    }
                                }
                                else
                                {
                                    NoViableAltException nvae = new NoViableAltException("", 207, 11, input, 5);

                                    throw nvae;
                                }
                            }
                            else
                            {
                                NoViableAltException nvae = new NoViableAltException("", 207, 8, input, 4);

                                throw nvae;
                            }
                        }
                        else
                        {
                            NoViableAltException nvae = new NoViableAltException("", 207, 5, input, 3);

                            throw nvae;
                        }
                    }
                    else
                    {
                        NoViableAltException nvae = new NoViableAltException("", 207, 2, input, 2);

                        throw nvae;
                    }
                }
                else
                {
                    NoViableAltException nvae = new NoViableAltException("", 207, 0, input, 1);

                    throw nvae;
                }
            }
            finally
            {
            }
            switch (alt207)
            {
                case 1:
                    {
                        Match("veintitres"); 

                    }
                    break;
                case 2:
                    {
                        Match("Veintitres"); 

                    }
                    break;
                case 3:
                    {
                        Match("VEINTITRES"); 

                    }
                    break;
                case 4:
                    {
                        Match("veintitrés"); 

                    }
                    break;
                case 5:
                    {
                        Match("Veintitrés"); 

                    }
                    break;
                case 6:
                    {
                        Match("VEINTITRÉS"); 

                    }
                    break;
            }
            state.type = _type;
            state.channel = _channel;
        }
        finally
        {
        }
    }
    // $ANTLR end VEINTITRES
}

}
