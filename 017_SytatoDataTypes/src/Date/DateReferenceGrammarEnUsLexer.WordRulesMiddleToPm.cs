using System;
using Antlr.Runtime;


namespace  Sytato.DataTypes.Date
{
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
[System.CLSCompliant(false)]
internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase
{
    [GrammarRule("MIDDLE")]
    private void mMIDDLE() 
    {
        try
        {
            int _type = 109;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:27:8: ( ( 'middle' | 'Middle' | 'MIDDLE' ) )
            // Grammar/DateReferenceGrammarEnUs.g:27:9: ( 'middle' | 'Middle' | 'MIDDLE' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:27:9: ( 'middle' | 'Middle' | 'MIDDLE' )
            int alt28 = 3;
            try { DebugEnterDecision(83, false);
            int LA28_0 = input.LA(1);

            if ((LA28_0 == 'm'))
            {
                alt28 = 1;
            }
            else if ((LA28_0 == 'M'))
            {
                int LA28_2 = input.LA(2);

                if ((LA28_2 == 'i'))
                {
                    alt28 = 2;
                }
                else if ((LA28_2 == 'I'))
                {
                    alt28 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 83, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 83, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(83); }
            switch (alt28)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:27:10: 'middle'
                {
                Match("middle"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:27:19: 'Middle'
                {
                Match("Middle"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:27:28: 'MIDDLE'
                {
                Match("MIDDLE"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MIDWINTER"
    [GrammarRule("MIDWINTER")]
    private void mMIDWINTER() 
    {
        try
        {
            int _type = 110;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:28:10: ( ( 'midwinter' | 'Midwinter' | 'MIDWINTER' ) )
            // Grammar/DateReferenceGrammarEnUs.g:28:11: ( 'midwinter' | 'Midwinter' | 'MIDWINTER' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:28:11: ( 'midwinter' | 'Midwinter' | 'MIDWINTER' )
            int alt29 = 3;
            try { DebugEnterDecision(84, false);
            int LA29_0 = input.LA(1);

            if ((LA29_0 == 'm'))
            {
                alt29 = 1;
            }
            else if ((LA29_0 == 'M'))
            {
                int LA29_2 = input.LA(2);

                if ((LA29_2 == 'i'))
                {
                    alt29 = 2;
                }
                else if ((LA29_2 == 'I'))
                {
                    alt29 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 84, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 84, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(84); }
            switch (alt29)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:28:12: 'midwinter'
                {
                Match("midwinter"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:28:23: 'Midwinter'
                {
                Match("Midwinter"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:28:34: 'MIDWINTER'
                {
                Match("MIDWINTER"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MIL"
    [GrammarRule("MIL")]
    private void mMIL() 
    {
        try
        {
            int _type = 111;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:29:5: ( ( 'mil' | 'Mil' | 'MIL' ) )
            // Grammar/DateReferenceGrammarEnUs.g:29:6: ( 'mil' | 'Mil' | 'MIL' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:29:6: ( 'mil' | 'Mil' | 'MIL' )
            int alt30 = 3;
            try { DebugEnterDecision(85, false);
            int LA30_0 = input.LA(1);

            if ((LA30_0 == 'm'))
            {
                alt30 = 1;
            }
            else if ((LA30_0 == 'M'))
            {
                int LA30_2 = input.LA(2);

                if ((LA30_2 == 'i'))
                {
                    alt30 = 2;
                }
                else if ((LA30_2 == 'I'))
                {
                    alt30 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 85, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 85, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(85); }
            switch (alt30)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:29:7: 'mil'
                {
                Match("mil"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:29:15: 'Mil'
                {
                Match("Mil"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:29:23: 'MIL'
                {
                Match("MIL"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MILL"
    [GrammarRule("MILL")]
    private void mMILL() 
    {
        try
        {
            int _type = 112;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:30:6: ( ( 'mill' | 'Mill' | 'MILL' ) )
            // Grammar/DateReferenceGrammarEnUs.g:30:7: ( 'mill' | 'Mill' | 'MILL' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:30:7: ( 'mill' | 'Mill' | 'MILL' )
            int alt31 = 3;
            try { DebugEnterDecision(86, false);
            int LA31_0 = input.LA(1);

            if ((LA31_0 == 'm'))
            {
                alt31 = 1;
            }
            else if ((LA31_0 == 'M'))
            {
                int LA31_2 = input.LA(2);

                if ((LA31_2 == 'i'))
                {
                    alt31 = 2;
                }
                else if ((LA31_2 == 'I'))
                {
                    alt31 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 86, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 86, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(86); }
            switch (alt31)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:30:8: 'mill'
                {
                Match("mill"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:30:16: 'Mill'
                {
                Match("Mill"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:30:24: 'MILL'
                {
                Match("MILL"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MILLENIA"
    [GrammarRule("MILLENIA")]
    private void mMILLENIA() 
    {
        try
        {
            int _type = 113;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:31:9: ( ( 'millenia' | 'Millenia' | 'MILLENIA' ) )
            // Grammar/DateReferenceGrammarEnUs.g:31:10: ( 'millenia' | 'Millenia' | 'MILLENIA' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:31:10: ( 'millenia' | 'Millenia' | 'MILLENIA' )
            int alt32 = 3;
            try { DebugEnterDecision(87, false);
            int LA32_0 = input.LA(1);

            if ((LA32_0 == 'm'))
            {
                alt32 = 1;
            }
            else if ((LA32_0 == 'M'))
            {
                int LA32_2 = input.LA(2);

                if ((LA32_2 == 'i'))
                {
                    alt32 = 2;
                }
                else if ((LA32_2 == 'I'))
                {
                    alt32 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 87, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 87, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(87); }
            switch (alt32)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:31:11: 'millenia'
                {
                Match("millenia"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:31:24: 'Millenia'
                {
                Match("Millenia"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:31:37: 'MILLENIA'
                {
                Match("MILLENIA"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MILLENIUM"
    [GrammarRule("MILLENIUM")]
    private void mMILLENIUM() 
    {
        try
        {
            int _type = 114;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:32:10: ( ( 'millenium' | 'Millenium' | 'MILLENIUM' ) )
            // Grammar/DateReferenceGrammarEnUs.g:32:11: ( 'millenium' | 'Millenium' | 'MILLENIUM' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:32:11: ( 'millenium' | 'Millenium' | 'MILLENIUM' )
            int alt33 = 3;
            try { DebugEnterDecision(88, false);
            int LA33_0 = input.LA(1);

            if ((LA33_0 == 'm'))
            {
                alt33 = 1;
            }
            else if ((LA33_0 == 'M'))
            {
                int LA33_2 = input.LA(2);

                if ((LA33_2 == 'i'))
                {
                    alt33 = 2;
                }
                else if ((LA33_2 == 'I'))
                {
                    alt33 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 88, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 88, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(88); }
            switch (alt33)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:32:12: 'millenium'
                {
                Match("millenium"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:32:25: 'Millenium'
                {
                Match("Millenium"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:32:38: 'MILLENIUM'
                {
                Match("MILLENIUM"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MILLENNIA"
    [GrammarRule("MILLENNIA")]
    private void mMILLENNIA() 
    {
        try
        {
            int _type = 115;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:33:10: ( ( 'millennia' | 'Millennia' | 'MILLENNIA' ) )
            // Grammar/DateReferenceGrammarEnUs.g:33:11: ( 'millennia' | 'Millennia' | 'MILLENNIA' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:33:11: ( 'millennia' | 'Millennia' | 'MILLENNIA' )
            int alt34 = 3;
            try { DebugEnterDecision(89, false);
            int LA34_0 = input.LA(1);

            if ((LA34_0 == 'm'))
            {
                alt34 = 1;
            }
            else if ((LA34_0 == 'M'))
            {
                int LA34_2 = input.LA(2);

                if ((LA34_2 == 'i'))
                {
                    alt34 = 2;
                }
                else if ((LA34_2 == 'I'))
                {
                    alt34 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 89, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 89, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(89); }
            switch (alt34)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:33:12: 'millennia'
                {
                Match("millennia"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:33:25: 'Millennia'
                {
                Match("Millennia"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:33:38: 'MILLENNIA'
                {
                Match("MILLENNIA"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MILLENNIUM"
    [GrammarRule("MILLENNIUM")]
    private void mMILLENNIUM() 
    {
        try
        {
            int _type = 116;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:34:11: ( ( 'millennium' | 'Millennium' | 'MILLENNIUM' ) )
            // Grammar/DateReferenceGrammarEnUs.g:34:12: ( 'millennium' | 'Millennium' | 'MILLENNIUM' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:34:12: ( 'millennium' | 'Millennium' | 'MILLENNIUM' )
            int alt35 = 3;
            try { DebugEnterDecision(90, false);
            int LA35_0 = input.LA(1);

            if ((LA35_0 == 'm'))
            {
                alt35 = 1;
            }
            else if ((LA35_0 == 'M'))
            {
                int LA35_2 = input.LA(2);

                if ((LA35_2 == 'i'))
                {
                    alt35 = 2;
                }
                else if ((LA35_2 == 'I'))
                {
                    alt35 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 90, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 90, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(90); }
            switch (alt35)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:34:13: 'millennium'
                {
                Match("millennium"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:34:26: 'Millennium'
                {
                Match("Millennium"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:34:39: 'MILLENNIUM'
                {
                Match("MILLENNIUM"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "ML"
    [GrammarRule("ML")]
    private void mML() 
    {
        try
        {
            int _type = 117;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:35:4: ( ( 'ml' | 'Ml' | 'ML' ) )
            // Grammar/DateReferenceGrammarEnUs.g:35:5: ( 'ml' | 'Ml' | 'ML' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:35:5: ( 'ml' | 'Ml' | 'ML' )
            int alt36 = 3;
            try { DebugEnterDecision(91, false);
            int LA36_0 = input.LA(1);

            if ((LA36_0 == 'm'))
            {
                alt36 = 1;
            }
            else if ((LA36_0 == 'M'))
            {
                int LA36_2 = input.LA(2);

                if ((LA36_2 == 'l'))
                {
                    alt36 = 2;
                }
                else if ((LA36_2 == 'L'))
                {
                    alt36 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 91, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 91, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(91); }
            switch (alt36)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:35:6: 'ml'
                {
                Match("ml"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:35:13: 'Ml'
                {
                Match("Ml"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:35:20: 'ML'
                {
                Match("ML"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MON"
    [GrammarRule("MON")]
    private void mMON() 
    {
        try
        {
            int _type = 118;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:36:5: ( ( 'mon' | 'Mon' | 'MON' ) )
            // Grammar/DateReferenceGrammarEnUs.g:36:6: ( 'mon' | 'Mon' | 'MON' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:36:6: ( 'mon' | 'Mon' | 'MON' )
            int alt37 = 3;
            try { DebugEnterDecision(92, false);
            int LA37_0 = input.LA(1);

            if ((LA37_0 == 'm'))
            {
                alt37 = 1;
            }
            else if ((LA37_0 == 'M'))
            {
                int LA37_2 = input.LA(2);

                if ((LA37_2 == 'o'))
                {
                    alt37 = 2;
                }
                else if ((LA37_2 == 'O'))
                {
                    alt37 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 92, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 92, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(92); }
            switch (alt37)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:36:7: 'mon'
                {
                Match("mon"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:36:15: 'Mon'
                {
                Match("Mon"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:36:23: 'MON'
                {
                Match("MON"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "MONDAY"
    [GrammarRule("MONDAY")]
    private void mMONDAY() 
    {
        try
        {
            int _type = 119;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:37:6: ( ( 'monday' | 'Monday' | 'MONDAY' ) )
            // Grammar/DateReferenceGrammarEnUs.g:37:7: ( 'monday' | 'Monday' | 'MONDAY' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:37:7: ( 'monday' | 'Monday' | 'MONDAY' )
            int alt38 = 3;
            try { DebugEnterDecision(93, false);
            int LA38_0 = input.LA(1);

            if ((LA38_0 == 'm'))
            {
                alt38 = 1;
            }
            else if ((LA38_0 == 'M'))
            {
                int LA38_2 = input.LA(2);

                if ((LA38_2 == 'o'))
                {
                    alt38 = 2;
                }
                else if ((LA38_2 == 'O'))
                {
                    alt38 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 93, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 93, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(93); }
            switch (alt38)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:37:8: 'monday'
                {
                Match("monday"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:37:17: 'Monday'
                {
                Match("Monday"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:37:26: 'MONDAY'
                {
                Match("MONDAY"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "ND"
    [GrammarRule("ND")]
    private void mND() 
    {
        try
        {
            int _type = 120;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:38:4: ( ( 'nd' | 'Nd' | 'ND' ) )
            // Grammar/DateReferenceGrammarEnUs.g:38:5: ( 'nd' | 'Nd' | 'ND' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:38:5: ( 'nd' | 'Nd' | 'ND' )
            int alt39 = 3;
            try { DebugEnterDecision(94, false);
            int LA39_0 = input.LA(1);

            if ((LA39_0 == 'n'))
            {
                alt39 = 1;
            }
            else if ((LA39_0 == 'N'))
            {
                int LA39_2 = input.LA(2);

                if ((LA39_2 == 'd'))
                {
                    alt39 = 2;
                }
                else if ((LA39_2 == 'D'))
                {
                    alt39 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 94, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 94, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(94); }
            switch (alt39)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:38:6: 'nd'
                {
                Match("nd"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:38:13: 'Nd'
                {
                Match("Nd"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:38:20: 'ND'
                {
                Match("ND"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NEAR"
    [GrammarRule("NEAR")]
    private void mNEAR() 
    {
        try
        {
            int _type = 121;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:39:6: ( ( 'near' | 'Near' | 'NEAR' ) )
            // Grammar/DateReferenceGrammarEnUs.g:39:7: ( 'near' | 'Near' | 'NEAR' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:39:7: ( 'near' | 'Near' | 'NEAR' )
            int alt40 = 3;
            try { DebugEnterDecision(95, false);
            int LA40_0 = input.LA(1);

            if ((LA40_0 == 'n'))
            {
                alt40 = 1;
            }
            else if ((LA40_0 == 'N'))
            {
                int LA40_2 = input.LA(2);

                if ((LA40_2 == 'e'))
                {
                    alt40 = 2;
                }
                else if ((LA40_2 == 'E'))
                {
                    alt40 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 95, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 95, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(95); }
            switch (alt40)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:39:8: 'near'
                {
                Match("near"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:39:17: 'Near'
                {
                Match("Near"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:39:26: 'NEAR'
                {
                Match("NEAR"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINE"
    [GrammarRule("NINE")]
    private void mNINE() 
    {
        try
        {
            int _type = 122;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:40:6: ( ( 'nine' | 'Nine' | 'NINE' ) )
            // Grammar/DateReferenceGrammarEnUs.g:40:7: ( 'nine' | 'Nine' | 'NINE' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:40:7: ( 'nine' | 'Nine' | 'NINE' )
            int alt41 = 3;
            try { DebugEnterDecision(96, false);
            int LA41_0 = input.LA(1);

            if ((LA41_0 == 'n'))
            {
                alt41 = 1;
            }
            else if ((LA41_0 == 'N'))
            {
                int LA41_2 = input.LA(2);

                if ((LA41_2 == 'i'))
                {
                    alt41 = 2;
                }
                else if ((LA41_2 == 'I'))
                {
                    alt41 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 96, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 96, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(96); }
            switch (alt41)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:40:8: 'nine'
                {
                Match("nine"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:40:17: 'Nine'
                {
                Match("Nine"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:40:26: 'NINE'
                {
                Match("NINE"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINETEEN"
    [GrammarRule("NINETEEN")]
    private void mNINETEEN() 
    {
        try
        {
            int _type = 123;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:41:9: ( ( 'nineteen' | 'Nineteen' | 'NINETEEN' ) )
            // Grammar/DateReferenceGrammarEnUs.g:41:10: ( 'nineteen' | 'Nineteen' | 'NINETEEN' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:41:10: ( 'nineteen' | 'Nineteen' | 'NINETEEN' )
            int alt42 = 3;
            try { DebugEnterDecision(97, false);
            int LA42_0 = input.LA(1);

            if ((LA42_0 == 'n'))
            {
                alt42 = 1;
            }
            else if ((LA42_0 == 'N'))
            {
                int LA42_2 = input.LA(2);

                if ((LA42_2 == 'i'))
                {
                    alt42 = 2;
                }
                else if ((LA42_2 == 'I'))
                {
                    alt42 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 97, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 97, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(97); }
            switch (alt42)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:41:11: 'nineteen'
                {
                Match("nineteen"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:41:24: 'Nineteen'
                {
                Match("Nineteen"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:41:37: 'NINETEEN'
                {
                Match("NINETEEN"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINETEENTH"
    [GrammarRule("NINETEENTH")]
    private void mNINETEENTH() 
    {
        try
        {
            int _type = 124;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:42:11: ( ( 'nineteenth' | 'Nineteenth' | 'NINETEENTH' ) )
            // Grammar/DateReferenceGrammarEnUs.g:42:12: ( 'nineteenth' | 'Nineteenth' | 'NINETEENTH' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:42:12: ( 'nineteenth' | 'Nineteenth' | 'NINETEENTH' )
            int alt43 = 3;
            try { DebugEnterDecision(98, false);
            int LA43_0 = input.LA(1);

            if ((LA43_0 == 'n'))
            {
                alt43 = 1;
            }
            else if ((LA43_0 == 'N'))
            {
                int LA43_2 = input.LA(2);

                if ((LA43_2 == 'i'))
                {
                    alt43 = 2;
                }
                else if ((LA43_2 == 'I'))
                {
                    alt43 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 98, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 98, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(98); }
            switch (alt43)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:42:13: 'nineteenth'
                {
                Match("nineteenth"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:42:27: 'Nineteenth'
                {
                Match("Nineteenth"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:42:41: 'NINETEENTH'
                {
                Match("NINETEENTH"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINETIES"
    [GrammarRule("NINETIES")]
    private void mNINETIES() 
    {
        try
        {
            int _type = 125;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:43:9: ( ( 'nineties' | 'Nineties' | 'NINETIES' ) )
            // Grammar/DateReferenceGrammarEnUs.g:43:10: ( 'nineties' | 'Nineties' | 'NINETIES' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:43:10: ( 'nineties' | 'Nineties' | 'NINETIES' )
            int alt44 = 3;
            try { DebugEnterDecision(99, false);
            int LA44_0 = input.LA(1);

            if ((LA44_0 == 'n'))
            {
                alt44 = 1;
            }
            else if ((LA44_0 == 'N'))
            {
                int LA44_2 = input.LA(2);

                if ((LA44_2 == 'i'))
                {
                    alt44 = 2;
                }
                else if ((LA44_2 == 'I'))
                {
                    alt44 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 99, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 99, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(99); }
            switch (alt44)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:43:11: 'nineties'
                {
                Match("nineties"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:43:24: 'Nineties'
                {
                Match("Nineties"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:43:37: 'NINETIES'
                {
                Match("NINETIES"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINETIETH"
    [GrammarRule("NINETIETH")]
    private void mNINETIETH() 
    {
        try
        {
            int _type = 126;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:44:10: ( ( 'ninetieth' | 'Ninetieth' | 'NINETIETH' ) )
            // Grammar/DateReferenceGrammarEnUs.g:44:11: ( 'ninetieth' | 'Ninetieth' | 'NINETIETH' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:44:11: ( 'ninetieth' | 'Ninetieth' | 'NINETIETH' )
            int alt45 = 3;
            try { DebugEnterDecision(100, false);
            int LA45_0 = input.LA(1);

            if ((LA45_0 == 'n'))
            {
                alt45 = 1;
            }
            else if ((LA45_0 == 'N'))
            {
                int LA45_2 = input.LA(2);

                if ((LA45_2 == 'i'))
                {
                    alt45 = 2;
                }
                else if ((LA45_2 == 'I'))
                {
                    alt45 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 100, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 100, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(100); }
            switch (alt45)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:44:12: 'ninetieth'
                {
                Match("ninetieth"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:44:25: 'Ninetieth'
                {
                Match("Ninetieth"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:44:38: 'NINETIETH'
                {
                Match("NINETIETH"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINETY"
    [GrammarRule("NINETY")]
    private void mNINETY() 
    {
        try
        {
            int _type = 127;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:45:7: ( ( 'ninety' | 'Ninety' | 'NINETY' ) )
            // Grammar/DateReferenceGrammarEnUs.g:45:8: ( 'ninety' | 'Ninety' | 'NINETY' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:45:8: ( 'ninety' | 'Ninety' | 'NINETY' )
            int alt46 = 3;
            try { DebugEnterDecision(101, false);
            int LA46_0 = input.LA(1);

            if ((LA46_0 == 'n'))
            {
                alt46 = 1;
            }
            else if ((LA46_0 == 'N'))
            {
                int LA46_2 = input.LA(2);

                if ((LA46_2 == 'i'))
                {
                    alt46 = 2;
                }
                else if ((LA46_2 == 'I'))
                {
                    alt46 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 101, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 101, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(101); }
            switch (alt46)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:45:9: 'ninety'
                {
                Match("ninety"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:45:18: 'Ninety'
                {
                Match("Ninety"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:45:27: 'NINETY'
                {
                Match("NINETY"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINTEENTH"
    [GrammarRule("NINTEENTH")]
    private void mNINTEENTH() 
    {
        try
        {
            int _type = 128;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:46:10: ( ( 'ninteenth' | 'Ninteenth' | 'NINTEENTH' ) )
            // Grammar/DateReferenceGrammarEnUs.g:46:11: ( 'ninteenth' | 'Ninteenth' | 'NINTEENTH' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:46:11: ( 'ninteenth' | 'Ninteenth' | 'NINTEENTH' )
            int alt47 = 3;
            try { DebugEnterDecision(102, false);
            int LA47_0 = input.LA(1);

            if ((LA47_0 == 'n'))
            {
                alt47 = 1;
            }
            else if ((LA47_0 == 'N'))
            {
                int LA47_2 = input.LA(2);

                if ((LA47_2 == 'i'))
                {
                    alt47 = 2;
                }
                else if ((LA47_2 == 'I'))
                {
                    alt47 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 102, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 102, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(102); }
            switch (alt47)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:46:12: 'ninteenth'
                {
                Match("ninteenth"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:46:25: 'Ninteenth'
                {
                Match("Ninteenth"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:46:38: 'NINTEENTH'
                {
                Match("NINTEENTH"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NINTH"
    [GrammarRule("NINTH")]
    private void mNINTH() 
    {
        try
        {
            int _type = 129;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:47:7: ( ( 'ninth' | 'Ninth' | 'NINTH' ) )
            // Grammar/DateReferenceGrammarEnUs.g:47:8: ( 'ninth' | 'Ninth' | 'NINTH' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:47:8: ( 'ninth' | 'Ninth' | 'NINTH' )
            int alt48 = 3;
            try { DebugEnterDecision(103, false);
            int LA48_0 = input.LA(1);

            if ((LA48_0 == 'n'))
            {
                alt48 = 1;
            }
            else if ((LA48_0 == 'N'))
            {
                int LA48_2 = input.LA(2);

                if ((LA48_2 == 'i'))
                {
                    alt48 = 2;
                }
                else if ((LA48_2 == 'I'))
                {
                    alt48 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 103, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 103, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(103); }
            switch (alt48)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:47:9: 'ninth'
                {
                Match("ninth"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:47:18: 'Ninth'
                {
                Match("Ninth"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:47:27: 'NINTH'
                {
                Match("NINTH"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NOV"
    [GrammarRule("NOV")]
    private void mNOV() 
    {
        try
        {
            int _type = 132;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:48:5: ( ( 'nov' | 'Nov' | 'NOV' ) )
            // Grammar/DateReferenceGrammarEnUs.g:48:6: ( 'nov' | 'Nov' | 'NOV' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:48:6: ( 'nov' | 'Nov' | 'NOV' )
            int alt49 = 3;
            try { DebugEnterDecision(104, false);
            int LA49_0 = input.LA(1);

            if ((LA49_0 == 'n'))
            {
                alt49 = 1;
            }
            else if ((LA49_0 == 'N'))
            {
                int LA49_2 = input.LA(2);

                if ((LA49_2 == 'o'))
                {
                    alt49 = 2;
                }
                else if ((LA49_2 == 'O'))
                {
                    alt49 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 104, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 104, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(104); }
            switch (alt49)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:48:7: 'nov'
                {
                Match("nov"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:48:15: 'Nov'
                {
                Match("Nov"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:48:23: 'NOV'
                {
                Match("NOV"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "NOVEMBER"
    [GrammarRule("NOVEMBER")]
    private void mNOVEMBER() 
    {
        try
        {
            int _type = 133;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:49:8: ( ( 'november' | 'November' | 'NOVEMBER' ) )
            // Grammar/DateReferenceGrammarEnUs.g:49:9: ( 'november' | 'November' | 'NOVEMBER' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:49:9: ( 'november' | 'November' | 'NOVEMBER' )
            int alt50 = 3;
            try { DebugEnterDecision(105, false);
            int LA50_0 = input.LA(1);

            if ((LA50_0 == 'n'))
            {
                alt50 = 1;
            }
            else if ((LA50_0 == 'N'))
            {
                int LA50_2 = input.LA(2);

                if ((LA50_2 == 'o'))
                {
                    alt50 = 2;
                }
                else if ((LA50_2 == 'O'))
                {
                    alt50 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 105, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 105, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(105); }
            switch (alt50)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:49:10: 'november'
                {
                Match("november"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:49:23: 'November'
                {
                Match("November"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:49:36: 'NOVEMBER'
                {
                Match("NOVEMBER"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "OCT"
    [GrammarRule("OCT")]
    private void mOCT() 
    {
        try
        {
            int _type = 134;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:50:5: ( ( 'oct' | 'Oct' | 'OCT' ) )
            // Grammar/DateReferenceGrammarEnUs.g:50:6: ( 'oct' | 'Oct' | 'OCT' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:50:6: ( 'oct' | 'Oct' | 'OCT' )
            int alt51 = 3;
            try { DebugEnterDecision(106, false);
            int LA51_0 = input.LA(1);

            if ((LA51_0 == 'o'))
            {
                alt51 = 1;
            }
            else if ((LA51_0 == 'O'))
            {
                int LA51_2 = input.LA(2);

                if ((LA51_2 == 'c'))
                {
                    alt51 = 2;
                }
                else if ((LA51_2 == 'C'))
                {
                    alt51 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 106, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 106, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(106); }
            switch (alt51)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:50:7: 'oct'
                {
                Match("oct"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:50:15: 'Oct'
                {
                Match("Oct"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:50:23: 'OCT'
                {
                Match("OCT"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "OCTOBER"
    [GrammarRule("OCTOBER")]
    private void mOCTOBER() 
    {
        try
        {
            int _type = 135;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:51:8: ( ( 'october' | 'October' | 'OCTOBER' ) )
            // Grammar/DateReferenceGrammarEnUs.g:51:9: ( 'october' | 'October' | 'OCTOBER' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:51:9: ( 'october' | 'October' | 'OCTOBER' )
            int alt52 = 3;
            try { DebugEnterDecision(107, false);
            int LA52_0 = input.LA(1);

            if ((LA52_0 == 'o'))
            {
                alt52 = 1;
            }
            else if ((LA52_0 == 'O'))
            {
                int LA52_2 = input.LA(2);

                if ((LA52_2 == 'c'))
                {
                    alt52 = 2;
                }
                else if ((LA52_2 == 'C'))
                {
                    alt52 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 107, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 107, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(107); }
            switch (alt52)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:51:10: 'october'
                {
                Match("october"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:51:23: 'October'
                {
                Match("October"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:51:36: 'OCTOBER'
                {
                Match("OCTOBER"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "OF"
    [GrammarRule("OF")]
    private void mOF() 
    {
        try
        {
            int _type = 136;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:52:4: ( ( 'of' | 'Of' | 'OF' ) )
            // Grammar/DateReferenceGrammarEnUs.g:52:5: ( 'of' | 'Of' | 'OF' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:52:5: ( 'of' | 'Of' | 'OF' )
            int alt53 = 3;
            try { DebugEnterDecision(108, false);
            int LA53_0 = input.LA(1);

            if ((LA53_0 == 'o'))
            {
                alt53 = 1;
            }
            else if ((LA53_0 == 'O'))
            {
                int LA53_2 = input.LA(2);

                if ((LA53_2 == 'f'))
                {
                    alt53 = 2;
                }
                else if ((LA53_2 == 'F'))
                {
                    alt53 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 108, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 108, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(108); }
            switch (alt53)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:52:6: 'of'
                {
                Match("of"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:52:13: 'Of'
                {
                Match("Of"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:52:20: 'OF'
                {
                Match("OF"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "ON"
    [GrammarRule("ON")]
    private void mON() 
    {
        try
        {
            int _type = 137;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:53:4: ( ( 'on' | 'On' | 'ON' ) )
            // Grammar/DateReferenceGrammarEnUs.g:53:5: ( 'on' | 'On' | 'ON' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:53:5: ( 'on' | 'On' | 'ON' )
            int alt54 = 3;
            try { DebugEnterDecision(109, false);
            int LA54_0 = input.LA(1);

            if ((LA54_0 == 'o'))
            {
                alt54 = 1;
            }
            else if ((LA54_0 == 'O'))
            {
                int LA54_2 = input.LA(2);

                if ((LA54_2 == 'n'))
                {
                    alt54 = 2;
                }
                else if ((LA54_2 == 'N'))
                {
                    alt54 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 109, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 109, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(109); }
            switch (alt54)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:53:6: 'on'
                {
                Match("on"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:53:13: 'On'
                {
                Match("On"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:53:20: 'ON'
                {
                Match("ON"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "ONE"
    [GrammarRule("ONE")]
    private void mONE() 
    {
        try
        {
            int _type = 138;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:54:5: ( ( 'one' | 'One' | 'ONE' ) )
            // Grammar/DateReferenceGrammarEnUs.g:54:6: ( 'one' | 'One' | 'ONE' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:54:6: ( 'one' | 'One' | 'ONE' )
            int alt55 = 3;
            try { DebugEnterDecision(110, false);
            int LA55_0 = input.LA(1);

            if ((LA55_0 == 'o'))
            {
                alt55 = 1;
            }
            else if ((LA55_0 == 'O'))
            {
                int LA55_2 = input.LA(2);

                if ((LA55_2 == 'n'))
                {
                    alt55 = 2;
                }
                else if ((LA55_2 == 'N'))
                {
                    alt55 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 110, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 110, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(110); }
            switch (alt55)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:54:7: 'one'
                {
                Match("one"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:54:15: 'One'
                {
                Match("One"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:54:23: 'ONE'
                {
                Match("ONE"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "OR"
    [GrammarRule("OR")]
    private void mOR() 
    {
        try
        {
            int _type = 140;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:56:4: ( ( 'or' | 'Or' | 'OR' ) )
            // Grammar/DateReferenceGrammarEnUs.g:56:5: ( 'or' | 'Or' | 'OR' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:56:5: ( 'or' | 'Or' | 'OR' )
            int alt56 = 3;
            try { DebugEnterDecision(111, false);
            int LA56_0 = input.LA(1);

            if ((LA56_0 == 'o'))
            {
                alt56 = 1;
            }
            else if ((LA56_0 == 'O'))
            {
                int LA56_2 = input.LA(2);

                if ((LA56_2 == 'r'))
                {
                    alt56 = 2;
                }
                else if ((LA56_2 == 'R'))
                {
                    alt56 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 111, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 111, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(111); }
            switch (alt56)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:56:6: 'or'
                {
                Match("or"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:56:13: 'Or'
                {
                Match("Or"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:56:20: 'OR'
                {
                Match("OR"); 


                }
                break;

            }


            }

            state.type = _type;
            state.channel = _channel;
        }
        finally 
    	{
        }
    }

    // $ANTLR start "PM"
    [GrammarRule("PM")]
    private void mPM() 
    {
        try
        {
            int _type = 142;
            int _channel = DEFAULT_TOKEN_CHANNEL;

            // Grammar/DateReferenceGrammarEnUs.g:58:5: ( ( 'pm' | 'Pm' | 'PM' ) )
            // Grammar/DateReferenceGrammarEnUs.g:58:6: ( 'pm' | 'Pm' | 'PM' )
            {
            // Grammar/DateReferenceGrammarEnUs.g:58:6: ( 'pm' | 'Pm' | 'PM' )
            int alt57 = 3;
            try { DebugEnterDecision(112, false);
            int LA57_0 = input.LA(1);

            if ((LA57_0 == 'p'))
            {
                alt57 = 1;
            }
            else if ((LA57_0 == 'P'))
            {
                int LA57_2 = input.LA(2);

                if ((LA57_2 == 'm'))
                {
                    alt57 = 2;
                }
                else if ((LA57_2 == 'M'))
                {
                    alt57 = 3;
                }
                else 
                {
                    NoViableAltException nvae = new NoViableAltException("", 112, 2, input, 2);

                    DebugRecognitionException(nvae);
                    throw nvae;
                }
            }
            else 
            {
                NoViableAltException nvae = new NoViableAltException("", 112, 0, input, 1);

                DebugRecognitionException(nvae);
                throw nvae;
            }
            }
            finally { DebugExitDecision(112); }
            switch (alt57)
            {
            case 1:
                // Grammar/DateReferenceGrammarEnUs.g:58:7: 'pm'
                {
                Match("pm"); 


                }
                break;
            case 2:
                // Grammar/DateReferenceGrammarEnUs.g:58:15: 'Pm'
                {
                Match("Pm"); 


                }
                break;
            case 3:
                // Grammar/DateReferenceGrammarEnUs.g:58:23: 'PM'
                {
                Match("PM"); 


                }
                break;

            }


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
