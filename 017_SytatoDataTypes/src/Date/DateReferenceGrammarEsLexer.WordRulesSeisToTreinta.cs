using System.CodeDom.Compiler;
using System.Collections.Generic;
using System;
using Antlr.Runtime;
using Antlr.Runtime.Tree;
using IList = System.Collections.IList;
using ArrayList = System.Collections.ArrayList;
using IDictionary = System.Collections.IDictionary;
using Hashtable = System.Collections.Hashtable;
namespace Sytato.DataTypes.Date {
/// <summary>
/// A lexical analyzer for Spanish dates.
/// </summary>
[System.CodeDom.Compiler.GeneratedCode("ANTLR", "3.5.0.1")]
[System.CLSCompliant(false)]
internal partial class DateReferenceGrammarEsLexer : DateReferenceGrammarLexerBase {
    #region Rules
[GrammarRule("SEIS")]
    private void mSEIS() {
    	try {
    	int _type = SEIS;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:257:5: ( 'seis' | 'Seis' | 'SEIS' )
    		int alt3 = 3;
    		int LA3_0 = input.LA(1);
    		if ((LA3_0 == 's')) {
    			alt3 = 1;
    		} else if ((LA3_0 == 'S')) {
    			int LA3_2 = input.LA(2);
    			if ((LA3_2 == 'e')) {
    				alt3 = 2;
    			} else if ((LA3_2 == 'E')) {
    				alt3 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 159, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 159, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt3) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:257:7: 'seis'
    			{
    			Match("seis");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:258:7: 'Seis'
    			{
    			Match("Seis");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:259:7: 'SEIS'
    			{
    			Match("SEIS");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SEP"
    [GrammarRule("SEP")]
    private void mSEP() {
    	try {
    	int _type = SEP;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:262:5: ( 'sep' | 'Sep' | 'SEP' )
    		int alt4 = 3;
    		int LA4_0 = input.LA(1);
    		if ((LA4_0 == 's')) {
    			alt4 = 1;
    		} else if ((LA4_0 == 'S')) {
    			int LA4_2 = input.LA(2);
    			if ((LA4_2 == 'e')) {
    				alt4 = 2;
    			} else if ((LA4_2 == 'E')) {
    				alt4 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 160, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 160, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt4) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:262:7: 'sep'
    			{
    			Match("sep");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:263:7: 'Sep'
    			{
    			Match("Sep");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:264:7: 'SEP'
    			{
    			Match("SEP");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SEPTIEMBRE"
    [GrammarRule("SEPTIEMBRE")]
    private void mSEPTIEMBRE() {
    	try {
    	int _type = SEPTIEMBRE;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:267:5: ( 'septiembre' | 'Septiembre' | 'SEPTIEMBRE' )
    		int alt5 = 3;
    		int LA5_0 = input.LA(1);
    		if ((LA5_0 == 's')) {
    			alt5 = 1;
    		} else if ((LA5_0 == 'S')) {
    			int LA5_2 = input.LA(2);
    			if ((LA5_2 == 'e')) {
    				alt5 = 2;
    			} else if ((LA5_2 == 'E')) {
    				alt5 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 161, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 161, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt5) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:267:7: 'septiembre'
    			{
    			Match("septiembre");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:268:7: 'Septiembre'
    			{
    			Match("Septiembre");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:269:7: 'SEPTIEMBRE'
    			{
    			Match("SEPTIEMBRE");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SEPTIMA"
    [GrammarRule("SEPTIMA")]
    private void mSEPTIMA() {
    	try {
    	int _type = SEPTIMA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:272:5: ( 'septima' | 'Septima' | 'SEPTIMA' | 'séptima' | 'Séptima' | 'SÉPTIMA' )
    		int alt6 = 6;
    		int LA6_0 = input.LA(1);
    		if ((LA6_0 == 's')) {
    			int LA6_1 = input.LA(2);
    			if ((LA6_1 == 'e')) {
    				alt6 = 1;
    			} else if ((LA6_1 == 233)) {
    				alt6 = 4;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 162, 1, input, 2);
    				throw nvae;
    			}
    		} else if ((LA6_0 == 'S')) {
    			switch (input.LA(2)) {
    			case 'e':
    				alt6 = 2;
    				break;
    			case 'E':
    				alt6 = 3;
    				break;
    			case 233:
    				alt6 = 5;
    				break;
    			case 201:
    				alt6 = 6;
    				break;
    			default:
    				NoViableAltException nvae = new NoViableAltException("", 162, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 162, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt6) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:272:7: 'septima'
    			{
    			Match("septima");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:273:7: 'Septima'
    			{
    			Match("Septima");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:274:7: 'SEPTIMA'
    			{
    			Match("SEPTIMA");
    
    
    			}
    			break;
    		case 4:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:275:7: 'séptima'
    			{
    			Match("séptima");
    
    
    			}
    			break;
    		case 5:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:276:7: 'Séptima'
    			{
    			Match("Séptima");
    
    
    			}
    			break;
    		case 6:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:277:7: 'SÉPTIMA'
    			{
    			Match("SÉPTIMA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SEPTIMO"
    [GrammarRule("SEPTIMO")]
    private void mSEPTIMO() {
    	try {
    	int _type = SEPTIMO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:280:5: ( 'septimo' | 'Septimo' | 'SEPTIMO' | 'séptimo' | 'Séptimo' | 'SÉPTIMO' )
    		int alt7 = 6;
    		int LA7_0 = input.LA(1);
    		if ((LA7_0 == 's')) {
    			int LA7_1 = input.LA(2);
    			if ((LA7_1 == 'e')) {
    				alt7 = 1;
    			} else if ((LA7_1 == 233)) {
    				alt7 = 4;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 163, 1, input, 2);
    				throw nvae;
    			}
    		} else if ((LA7_0 == 'S')) {
    			switch (input.LA(2)) {
    			case 'e':
    				alt7 = 2;
    				break;
    			case 'E':
    				alt7 = 3;
    				break;
    			case 233:
    				alt7 = 5;
    				break;
    			case 201:
    				alt7 = 6;
    				break;
    			default:
    				NoViableAltException nvae = new NoViableAltException("", 163, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 163, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt7) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:280:7: 'septimo'
    			{
    			Match("septimo");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:281:7: 'Septimo'
    			{
    			Match("Septimo");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:282:7: 'SEPTIMO'
    			{
    			Match("SEPTIMO");
    
    
    			}
    			break;
    		case 4:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:283:7: 'séptimo'
    			{
    			Match("séptimo");
    
    
    			}
    			break;
    		case 5:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:284:7: 'Séptimo'
    			{
    			Match("Séptimo");
    
    
    			}
    			break;
    		case 6:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:285:7: 'SÉPTIMO'
    			{
    			Match("SÉPTIMO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SESENTA"
    [GrammarRule("SESENTA")]
    private void mSESENTA() {
    	try {
    	int _type = SESENTA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:288:5: ( 'sesenta' | 'Sesenta' | 'SESENTA' )
    		int alt8 = 3;
    		int LA8_0 = input.LA(1);
    		if ((LA8_0 == 's')) {
    			alt8 = 1;
    		} else if ((LA8_0 == 'S')) {
    			int LA8_2 = input.LA(2);
    			if ((LA8_2 == 'e')) {
    				alt8 = 2;
    			} else if ((LA8_2 == 'E')) {
    				alt8 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 164, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 164, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt8) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:288:7: 'sesenta'
    			{
    			Match("sesenta");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:289:7: 'Sesenta'
    			{
    			Match("Sesenta");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:290:7: 'SESENTA'
    			{
    			Match("SESENTA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SESENTAVA"
    [GrammarRule("SESENTAVA")]
    private void mSESENTAVA() {
    	try {
    	int _type = SESENTAVA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:293:5: ( 'sesentava' | 'Sesentava' | 'SESENTAVA' )
    		int alt9 = 3;
    		int LA9_0 = input.LA(1);
    		if ((LA9_0 == 's')) {
    			alt9 = 1;
    		} else if ((LA9_0 == 'S')) {
    			int LA9_2 = input.LA(2);
    			if ((LA9_2 == 'e')) {
    				alt9 = 2;
    			} else if ((LA9_2 == 'E')) {
    				alt9 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 165, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 165, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt9) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:293:7: 'sesentava'
    			{
    			Match("sesentava");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:294:7: 'Sesentava'
    			{
    			Match("Sesentava");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:295:7: 'SESENTAVA'
    			{
    			Match("SESENTAVA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SESENTAVO"
    [GrammarRule("SESENTAVO")]
    private void mSESENTAVO() {
    	try {
    	int _type = SESENTAVO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:298:5: ( 'sesentavo' | 'Sesentavo' | 'SESENTAVO' )
    		int alt10 = 3;
    		int LA10_0 = input.LA(1);
    		if ((LA10_0 == 's')) {
    			alt10 = 1;
    		} else if ((LA10_0 == 'S')) {
    			int LA10_2 = input.LA(2);
    			if ((LA10_2 == 'e')) {
    				alt10 = 2;
    			} else if ((LA10_2 == 'E')) {
    				alt10 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 166, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 166, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt10) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:298:7: 'sesentavo'
    			{
    			Match("sesentavo");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:299:7: 'Sesentavo'
    			{
    			Match("Sesentavo");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:300:7: 'SESENTAVO'
    			{
    			Match("SESENTAVO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SETENTA"
    [GrammarRule("SETENTA")]
    private void mSETENTA() {
    	try {
    	int _type = SETENTA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:303:5: ( 'setenta' | 'Setenta' | 'SETENTA' )
    		int alt11 = 3;
    		int LA11_0 = input.LA(1);
    		if ((LA11_0 == 's')) {
    			alt11 = 1;
    		} else if ((LA11_0 == 'S')) {
    			int LA11_2 = input.LA(2);
    			if ((LA11_2 == 'e')) {
    				alt11 = 2;
    			} else if ((LA11_2 == 'E')) {
    				alt11 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 167, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 167, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt11) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:303:7: 'setenta'
    			{
    			Match("setenta");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:304:7: 'Setenta'
    			{
    			Match("Setenta");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:305:7: 'SETENTA'
    			{
    			Match("SETENTA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SETENTAVA"
    [GrammarRule("SETENTAVA")]
    private void mSETENTAVA() {
    	try {
    	int _type = SETENTAVA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:308:5: ( 'setentava' | 'Setentava' | 'SETENTAVA' )
    		int alt12 = 3;
    		int LA12_0 = input.LA(1);
    		if ((LA12_0 == 's')) {
    			alt12 = 1;
    		} else if ((LA12_0 == 'S')) {
    			int LA12_2 = input.LA(2);
    			if ((LA12_2 == 'e')) {
    				alt12 = 2;
    			} else if ((LA12_2 == 'E')) {
    				alt12 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 168, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 168, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt12) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:308:7: 'setentava'
    			{
    			Match("setentava");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:309:7: 'Setentava'
    			{
    			Match("Setentava");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:310:7: 'SETENTAVA'
    			{
    			Match("SETENTAVA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SETENTAVO"
    [GrammarRule("SETENTAVO")]
    private void mSETENTAVO() {
    	try {
    	int _type = SETENTAVO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:313:5: ( 'setentavo' | 'Setentavo' | 'SETENTAVO' )
    		int alt13 = 3;
    		int LA13_0 = input.LA(1);
    		if ((LA13_0 == 's')) {
    			alt13 = 1;
    		} else if ((LA13_0 == 'S')) {
    			int LA13_2 = input.LA(2);
    			if ((LA13_2 == 'e')) {
    				alt13 = 2;
    			} else if ((LA13_2 == 'E')) {
    				alt13 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 169, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 169, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt13) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:313:7: 'setentavo'
    			{
    			Match("setentavo");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:314:7: 'Setentavo'
    			{
    			Match("Setentavo");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:315:7: 'SETENTAVO'
    			{
    			Match("SETENTAVO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SETIEMBRE"
    [GrammarRule("SETIEMBRE")]
    private void mSETIEMBRE() {
    	try {
    	int _type = SETIEMBRE;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:318:5: ( 'setiembre' | 'Setiembre' | 'SETIEMBRE' )
    		int alt14 = 3;
    		int LA14_0 = input.LA(1);
    		if ((LA14_0 == 's')) {
    			alt14 = 1;
    		} else if ((LA14_0 == 'S')) {
    			int LA14_2 = input.LA(2);
    			if ((LA14_2 == 'e')) {
    				alt14 = 2;
    			} else if ((LA14_2 == 'E')) {
    				alt14 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 170, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 170, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt14) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:318:7: 'setiembre'
    			{
    			Match("setiembre");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:319:7: 'Setiembre'
    			{
    			Match("Setiembre");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:320:7: 'SETIEMBRE'
    			{
    			Match("SETIEMBRE");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SEXTA"
    [GrammarRule("SEXTA")]
    private void mSEXTA() {
    	try {
    	int _type = SEXTA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:323:5: ( 'sexta' | 'Sexta' | 'SEXTA' )
    		int alt15 = 3;
    		int LA15_0 = input.LA(1);
    		if ((LA15_0 == 's')) {
    			alt15 = 1;
    		} else if ((LA15_0 == 'S')) {
    			int LA15_2 = input.LA(2);
    			if ((LA15_2 == 'e')) {
    				alt15 = 2;
    			} else if ((LA15_2 == 'E')) {
    				alt15 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 171, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 171, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt15) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:323:7: 'sexta'
    			{
    			Match("sexta");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:324:7: 'Sexta'
    			{
    			Match("Sexta");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:325:7: 'SEXTA'
    			{
    			Match("SEXTA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SEXTO"
    [GrammarRule("SEXTO")]
    private void mSEXTO() {
    	try {
    	int _type = SEXTO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:328:5: ( 'sexto' | 'Sexto' | 'SEXTO' )
    		int alt16 = 3;
    		int LA16_0 = input.LA(1);
    		if ((LA16_0 == 's')) {
    			alt16 = 1;
    		} else if ((LA16_0 == 'S')) {
    			int LA16_2 = input.LA(2);
    			if ((LA16_2 == 'e')) {
    				alt16 = 2;
    			} else if ((LA16_2 == 'E')) {
    				alt16 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 172, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 172, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt16) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:328:7: 'sexto'
    			{
    			Match("sexto");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:329:7: 'Sexto'
    			{
    			Match("Sexto");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:330:7: 'SEXTO'
    			{
    			Match("SEXTO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SIETE"
    [GrammarRule("SIETE")]
    private void mSIETE() {
    	try {
    	int _type = SIETE;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:333:5: ( 'siete' | 'Siete' | 'SIETE' )
    		int alt17 = 3;
    		int LA17_0 = input.LA(1);
    		if ((LA17_0 == 's')) {
    			alt17 = 1;
    		} else if ((LA17_0 == 'S')) {
    			int LA17_2 = input.LA(2);
    			if ((LA17_2 == 'i')) {
    				alt17 = 2;
    			} else if ((LA17_2 == 'I')) {
    				alt17 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 173, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 173, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt17) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:333:7: 'siete'
    			{
    			Match("siete");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:334:7: 'Siete'
    			{
    			Match("Siete");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:335:7: 'SIETE'
    			{
    			Match("SIETE");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SIGLO"
    [GrammarRule("SIGLO")]
    private void mSIGLO() {
    	try {
    	int _type = SIGLO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:338:5: ( 'siglo' | 'Siglo' | 'SIGLO' )
    		int alt18 = 3;
    		int LA18_0 = input.LA(1);
    		if ((LA18_0 == 's')) {
    			alt18 = 1;
    		} else if ((LA18_0 == 'S')) {
    			int LA18_2 = input.LA(2);
    			if ((LA18_2 == 'i')) {
    				alt18 = 2;
    			} else if ((LA18_2 == 'I')) {
    				alt18 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 174, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 174, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt18) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:338:7: 'siglo'
    			{
    			Match("siglo");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:339:7: 'Siglo'
    			{
    			Match("Siglo");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:340:7: 'SIGLO'
    			{
    			Match("SIGLO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SIGLOS"
    [GrammarRule("SIGLOS")]
    private void mSIGLOS() {
    	try {
    	int _type = SIGLOS;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:343:5: ( 'siglos' | 'Siglos' | 'SIGLOS' )
    		int alt19 = 3;
    		int LA19_0 = input.LA(1);
    		if ((LA19_0 == 's')) {
    			alt19 = 1;
    		} else if ((LA19_0 == 'S')) {
    			int LA19_2 = input.LA(2);
    			if ((LA19_2 == 'i')) {
    				alt19 = 2;
    			} else if ((LA19_2 == 'I')) {
    				alt19 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 175, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 175, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt19) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:343:7: 'siglos'
    			{
    			Match("siglos");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:344:7: 'Siglos'
    			{
    			Match("Siglos");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:345:7: 'SIGLOS'
    			{
    			Match("SIGLOS");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SS"
    [GrammarRule("SS")]
    private void mSS() {
    	try {
    	int _type = SS;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:348:5: ( 'ss' | 'Ss' | 'SS' )
    		int alt20 = 3;
    		int LA20_0 = input.LA(1);
    		if ((LA20_0 == 's')) {
    			alt20 = 1;
    		} else if ((LA20_0 == 'S')) {
    			int LA20_2 = input.LA(2);
    			if ((LA20_2 == 's')) {
    				alt20 = 2;
    			} else if ((LA20_2 == 'S')) {
    				alt20 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 176, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 176, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt20) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:348:7: 'ss'
    			{
    			Match("ss");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:349:7: 'Ss'
    			{
    			Match("Ss");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:350:7: 'SS'
    			{
    			Match("SS");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "SUR"
    [GrammarRule("SUR")]
    private void mSUR() {
    	try {
    	int _type = SUR;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:353:5: ( 'sur' | 'Sur' | 'SUR' )
    		int alt21 = 3;
    		int LA21_0 = input.LA(1);
    		if ((LA21_0 == 's')) {
    			alt21 = 1;
    		} else if ((LA21_0 == 'S')) {
    			int LA21_2 = input.LA(2);
    			if ((LA21_2 == 'u')) {
    				alt21 = 2;
    			} else if ((LA21_2 == 'U')) {
    				alt21 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 177, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 177, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt21) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:353:7: 'sur'
    			{
    			Match("sur");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:354:7: 'Sur'
    			{
    			Match("Sur");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:355:7: 'SUR'
    			{
    			Match("SUR");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TA"
    [GrammarRule("TA")]
    private void mTA() {
    	try {
    	int _type = TA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:358:5: ( 'ta' | 'Ta' | 'TA' )
    		int alt22 = 3;
    		int LA22_0 = input.LA(1);
    		if ((LA22_0 == 't')) {
    			alt22 = 1;
    		} else if ((LA22_0 == 'T')) {
    			int LA22_2 = input.LA(2);
    			if ((LA22_2 == 'a')) {
    				alt22 = 2;
    			} else if ((LA22_2 == 'A')) {
    				alt22 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 178, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 178, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt22) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:358:7: 'ta'
    			{
    			Match("ta");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:359:7: 'Ta'
    			{
    			Match("Ta");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:360:7: 'TA'
    			{
    			Match("TA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TARDE"
    [GrammarRule("TARDE")]
    private void mTARDE() {
    	try {
    	int _type = TARDE;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:363:5: ( 'tarde' | 'Tarde' | 'TARDE' )
    		int alt23 = 3;
    		int LA23_0 = input.LA(1);
    		if ((LA23_0 == 't')) {
    			alt23 = 1;
    		} else if ((LA23_0 == 'T')) {
    			int LA23_2 = input.LA(2);
    			if ((LA23_2 == 'a')) {
    				alt23 = 2;
    			} else if ((LA23_2 == 'A')) {
    				alt23 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 179, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 179, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt23) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:363:7: 'tarde'
    			{
    			Match("tarde");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:364:7: 'Tarde'
    			{
    			Match("Tarde");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:365:7: 'TARDE'
    			{
    			Match("TARDE");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TEMPRANO"
    [GrammarRule("TEMPRANO")]
    private void mTEMPRANO() {
    	try {
    	int _type = TEMPRANO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:368:5: ( 'temprano' | 'Temprano' | 'TEMPRANO' )
    		int alt24 = 3;
    		int LA24_0 = input.LA(1);
    		if ((LA24_0 == 't')) {
    			alt24 = 1;
    		} else if ((LA24_0 == 'T')) {
    			int LA24_2 = input.LA(2);
    			if ((LA24_2 == 'e')) {
    				alt24 = 2;
    			} else if ((LA24_2 == 'E')) {
    				alt24 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 180, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 180, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt24) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:368:7: 'temprano'
    			{
    			Match("temprano");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:369:7: 'Temprano'
    			{
    			Match("Temprano");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:370:7: 'TEMPRANO'
    			{
    			Match("TEMPRANO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TERCERA"
    [GrammarRule("TERCERA")]
    private void mTERCERA() {
    	try {
    	int _type = TERCERA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:373:5: ( 'tercera' | 'Tercera' | 'TERCERA' )
    		int alt25 = 3;
    		int LA25_0 = input.LA(1);
    		if ((LA25_0 == 't')) {
    			alt25 = 1;
    		} else if ((LA25_0 == 'T')) {
    			int LA25_2 = input.LA(2);
    			if ((LA25_2 == 'e')) {
    				alt25 = 2;
    			} else if ((LA25_2 == 'E')) {
    				alt25 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 181, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 181, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt25) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:373:7: 'tercera'
    			{
    			Match("tercera");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:374:7: 'Tercera'
    			{
    			Match("Tercera");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:375:7: 'TERCERA'
    			{
    			Match("TERCERA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TERCERO"
    [GrammarRule("TERCERO")]
    private void mTERCERO() {
    	try {
    	int _type = TERCERO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:378:5: ( 'tercero' | 'Tercero' | 'TERCERO' )
    		int alt26 = 3;
    		int LA26_0 = input.LA(1);
    		if ((LA26_0 == 't')) {
    			alt26 = 1;
    		} else if ((LA26_0 == 'T')) {
    			int LA26_2 = input.LA(2);
    			if ((LA26_2 == 'e')) {
    				alt26 = 2;
    			} else if ((LA26_2 == 'E')) {
    				alt26 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 182, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 182, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt26) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:378:7: 'tercero'
    			{
    			Match("tercero");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:379:7: 'Tercero'
    			{
    			Match("Tercero");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:380:7: 'TERCERO'
    			{
    			Match("TERCERO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TO"
    [GrammarRule("TO")]
    private void mTO() {
    	try {
    	int _type = TO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:383:5: ( 'to' | 'To' | 'TO' )
    		int alt27 = 3;
    		int LA27_0 = input.LA(1);
    		if ((LA27_0 == 't')) {
    			alt27 = 1;
    		} else if ((LA27_0 == 'T')) {
    			int LA27_2 = input.LA(2);
    			if ((LA27_2 == 'o')) {
    				alt27 = 2;
    			} else if ((LA27_2 == 'O')) {
    				alt27 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 183, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 183, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt27) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:383:7: 'to'
    			{
    			Match("to");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:384:7: 'To'
    			{
    			Match("To");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:385:7: 'TO'
    			{
    			Match("TO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TRECE"
    [GrammarRule("TRECE")]
    private void mTRECE() {
    	try {
    	int _type = TRECE;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:388:5: ( 'trece' | 'Trece' | 'TRECE' )
    		int alt28 = 3;
    		int LA28_0 = input.LA(1);
    		if ((LA28_0 == 't')) {
    			alt28 = 1;
    		} else if ((LA28_0 == 'T')) {
    			int LA28_2 = input.LA(2);
    			if ((LA28_2 == 'r')) {
    				alt28 = 2;
    			} else if ((LA28_2 == 'R')) {
    				alt28 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 184, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 184, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt28) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:388:7: 'trece'
    			{
    			Match("trece");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:389:7: 'Trece'
    			{
    			Match("Trece");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:390:7: 'TRECE'
    			{
    			Match("TRECE");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TRECEAVA"
    [GrammarRule("TRECEAVA")]
    private void mTRECEAVA() {
    	try {
    	int _type = TRECEAVA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:393:5: ( 'treceava' | 'Treceava' | 'TRECEAVA' )
    		int alt29 = 3;
    		int LA29_0 = input.LA(1);
    		if ((LA29_0 == 't')) {
    			alt29 = 1;
    		} else if ((LA29_0 == 'T')) {
    			int LA29_2 = input.LA(2);
    			if ((LA29_2 == 'r')) {
    				alt29 = 2;
    			} else if ((LA29_2 == 'R')) {
    				alt29 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 185, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 185, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt29) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:393:7: 'treceava'
    			{
    			Match("treceava");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:394:7: 'Treceava'
    			{
    			Match("Treceava");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:395:7: 'TRECEAVA'
    			{
    			Match("TRECEAVA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TRECEAVO"
    [GrammarRule("TRECEAVO")]
    private void mTRECEAVO() {
    	try {
    	int _type = TRECEAVO;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:398:5: ( 'treceavo' | 'Treceavo' | 'TRECEAVO' )
    		int alt30 = 3;
    		int LA30_0 = input.LA(1);
    		if ((LA30_0 == 't')) {
    			alt30 = 1;
    		} else if ((LA30_0 == 'T')) {
    			int LA30_2 = input.LA(2);
    			if ((LA30_2 == 'r')) {
    				alt30 = 2;
    			} else if ((LA30_2 == 'R')) {
    				alt30 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 186, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 186, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt30) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:398:7: 'treceavo'
    			{
    			Match("treceavo");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:399:7: 'Treceavo'
    			{
    			Match("Treceavo");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:400:7: 'TRECEAVO'
    			{
    			Match("TRECEAVO");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
// $ANTLR start "TREINTA"
    [GrammarRule("TREINTA")]
    private void mTREINTA() {
    	try {
    	int _type = TREINTA;
    		int _channel = TokenChannels.Default;
    		// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:403:5: ( 'treinta' | 'Treinta' | 'TREINTA' )
    		int alt31 = 3;
    		int LA31_0 = input.LA(1);
    		if ((LA31_0 == 't')) {
    			alt31 = 1;
    		} else if ((LA31_0 == 'T')) {
    			int LA31_2 = input.LA(2);
    			if ((LA31_2 == 'r')) {
    				alt31 = 2;
    			} else if ((LA31_2 == 'R')) {
    				alt31 = 3;
    			} else {
    				NoViableAltException nvae = new NoViableAltException("", 187, 2, input, 2);
    				throw nvae;
    			}
    		} else {
    			NoViableAltException nvae = new NoViableAltException("", 187, 0, input, 1);
    			throw nvae;
    		}
    		switch (alt31) {
    		case 1:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:403:7: 'treinta'
    			{
    			Match("treinta");
    
    
    			}
    			break;
    		case 2:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:404:7: 'Treinta'
    			{
    			Match("Treinta");
    
    
    			}
    			break;
    		case 3:
    			// Sytato.DataTypes.Date\\DateReference\\DateReferenceGrammarEsLexer.g3:405:7: 'TREINTA'
    			{
    			Match("TREINTA");
    
    
    			}
    			break;
    
    		}
    		state.type = _type;
    		state.channel = _channel;
    	}
    	finally {
    	}
    }
    #endregion Rules
}
}
