#pragma warning disable 168, 219
#pragma warning disable 162

using System;
using Antlr.Runtime;

namespace Sytato.DataTypes.Date
{
internal partial class DateReferenceGrammarEnUsLexer : DateReferenceGrammarLexerBase {
	/// <summary>
	/// Accepts exactly three casings: all lower, leading capital, all upper. Mixed forms such as
	/// "nD" are rejected, so wider case support means adding alternatives here.
	/// </summary>
	[GrammarRule("ND")]
	private void mND()
	{
		int _type = ND;
		int _channel = DefaultTokenChannel;

		// The default of 3 is always overwritten below, or an exception is thrown before it is
		// read.
		int alt2=3;
		// Lookahead only peeks at the character. Nothing is consumed until Match runs, so a failed
		// decision leaves the input position unchanged.
		int LA2_0 = input.LA(1);
		// A lowercase first letter commits to the all-lowercase spelling without checking the
		// second letter.
		if ( (LA2_0=='n') )
		{
			alt2=1;
		}
		else if ( (LA2_0=='N') )
		{
			// After an uppercase first letter, only the case of the second letter can separate
			// "Nd" from "ND".
			int LA2_2 = input.LA(2);
			if ( (LA2_2=='d') )
			{
				alt2=2;
			}
			else if ( (LA2_2=='D') )
			{
				alt2=3;
			}
			else
			{
				// Reached when the first letter was 'N' but the second was neither 'd' nor 'D',
				// for example "Nx".
				NoViableAltException nvae = new NoViableAltException("", 94, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			// Reached when the first character is neither 'n' nor 'N'. Input is still at that
			// character.
			NoViableAltException nvae = new NoViableAltException("", 94, 0, input, 1);
			throw nvae;
		}

		// Match checks the whole literal and fails at the first differing character. For example,
		// "nD" takes case 1 and fails at 'D'.
		switch (alt2)
		{
		case 1 :
			{
			Match("nd"); 

			}
			break;
		case 2 :
			{
			Match("Nd"); 

			}
			break;
		case 3 :
			{
			Match("ND"); 

			}
			break;

		}
		// Reached only after a full match. The token keeps this type on the default channel, so
		// the parser sees it.
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Uses the same three casings: "near", "Near", "NEAR". "NEar" picks the all-caps branch from
	/// its second letter, then fails at the third.
	/// </summary>
	[GrammarRule("NEAR")]
	private void mNEAR()
	{
		int _type = NEAR;
		int _channel = DefaultTokenChannel;

		int alt3=3;
		int LA3_0 = input.LA(1);
		if ( (LA3_0=='n') )
		{
			alt3=1;
		}
		else if ( (LA3_0=='N') )
		{
			int LA3_2 = input.LA(2);
			if ( (LA3_2=='e') )
			{
				alt3=2;
			}
			else if ( (LA3_2=='E') )
			{
				alt3=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 95, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 95, 0, input, 1);
			throw nvae;
		}

		switch (alt3)
		{
		case 1 :
			{
			Match("near"); 

			}
			break;
		case 2 :
			{
			Match("Near"); 

			}
			break;
		case 3 :
			{
			Match("NEAR"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "nine", "Nine", "NINE". Looking two letters ahead cannot separate this from NINETEEN
	/// or NINTH, which share "ni", so that choice must already be made when this method starts.
	/// </summary>
	[GrammarRule("NINE")]
	private void mNINE()
	{
		int _type = NINE;
		int _channel = DefaultTokenChannel;

		int alt4=3;
		int LA4_0 = input.LA(1);
		if ( (LA4_0=='n') )
		{
			alt4=1;
		}
		else if ( (LA4_0=='N') )
		{
			int LA4_2 = input.LA(2);
			if ( (LA4_2=='i') )
			{
				alt4=2;
			}
			else if ( (LA4_2=='I') )
			{
				alt4=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 96, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 96, 0, input, 1);
			throw nvae;
		}

		switch (alt4)
		{
		case 1 :
			{
			Match("nine"); 

			}
			break;
		case 2 :
			{
			Match("Nine"); 

			}
			break;
		case 3 :
			{
			Match("NINE"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "nineteen", "Nineteen", "NINETEEN". Match needs all eight letters, so "Nine" alone
	/// fails here and does not fall back to NINE.
	/// </summary>
	[GrammarRule("NINETEEN")]
	private void mNINETEEN()
	{
		int _type = NINETEEN;
		int _channel = DefaultTokenChannel;

		int alt5=3;
		int LA5_0 = input.LA(1);
		if ( (LA5_0=='n') )
		{
			alt5=1;
		}
		else if ( (LA5_0=='N') )
		{
			int LA5_2 = input.LA(2);
			if ( (LA5_2=='i') )
			{
				alt5=2;
			}
			else if ( (LA5_2=='I') )
			{
				alt5=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 97, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 97, 0, input, 1);
			throw nvae;
		}

		switch (alt5)
		{
		case 1 :
			{
			Match("nineteen"); 

			}
			break;
		case 2 :
			{
			Match("Nineteen"); 

			}
			break;
		case 3 :
			{
			Match("NINETEEN"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "nineteenth", "Nineteenth", "NINETEENTH". "NINETEENth" picks the all-caps branch and
	/// fails at the lowercase 't'.
	/// </summary>
	[GrammarRule("NINETEENTH")]
	private void mNINETEENTH()
	{
		int _type = NINETEENTH;
		int _channel = DefaultTokenChannel;

		int alt6=3;
		int LA6_0 = input.LA(1);
		if ( (LA6_0=='n') )
		{
			alt6=1;
		}
		else if ( (LA6_0=='N') )
		{
			int LA6_2 = input.LA(2);
			if ( (LA6_2=='i') )
			{
				alt6=2;
			}
			else if ( (LA6_2=='I') )
			{
				alt6=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 98, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 98, 0, input, 1);
			throw nvae;
		}

		switch (alt6)
		{
		case 1 :
			{
			Match("nineteenth"); 

			}
			break;
		case 2 :
			{
			Match("Nineteenth"); 

			}
			break;
		case 3 :
			{
			Match("NINETEENTH"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "nineties", "Nineties", "NINETIES". The branch is fixed by the first two letters, so
	/// "NiNETIES" fails at the third.
	/// </summary>
	[GrammarRule("NINETIES")]
	private void mNINETIES()
	{
		int _type = NINETIES;
		int _channel = DefaultTokenChannel;

		int alt7=3;
		int LA7_0 = input.LA(1);
		if ( (LA7_0=='n') )
		{
			alt7=1;
		}
		else if ( (LA7_0=='N') )
		{
			int LA7_2 = input.LA(2);
			if ( (LA7_2=='i') )
			{
				alt7=2;
			}
			else if ( (LA7_2=='I') )
			{
				alt7=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 99, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 99, 0, input, 1);
			throw nvae;
		}

		switch (alt7)
		{
		case 1 :
			{
			Match("nineties"); 

			}
			break;
		case 2 :
			{
			Match("Nineties"); 

			}
			break;
		case 3 :
			{
			Match("NINETIES"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "ninetieth", "Ninetieth", "NINETIETH" in those casings only.
	/// </summary>
	[GrammarRule("NINETIETH")]
	private void mNINETIETH()
	{
		int _type = NINETIETH;
		int _channel = DefaultTokenChannel;

		int alt8=3;
		int LA8_0 = input.LA(1);
		if ( (LA8_0=='n') )
		{
			alt8=1;
		}
		else if ( (LA8_0=='N') )
		{
			int LA8_2 = input.LA(2);
			if ( (LA8_2=='i') )
			{
				alt8=2;
			}
			else if ( (LA8_2=='I') )
			{
				alt8=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 100, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 100, 0, input, 1);
			throw nvae;
		}

		switch (alt8)
		{
		case 1 :
			{
			Match("ninetieth"); 

			}
			break;
		case 2 :
			{
			Match("Ninetieth"); 

			}
			break;
		case 3 :
			{
			Match("NINETIETH"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "ninety", "Ninety", "NINETY". It shares "ninet" with NINETEEN and NINETIES, so the
	/// lookahead here only settles casing.
	/// </summary>
	[GrammarRule("NINETY")]
	private void mNINETY()
	{
		int _type = NINETY;
		int _channel = DefaultTokenChannel;

		int alt9=3;
		int LA9_0 = input.LA(1);
		if ( (LA9_0=='n') )
		{
			alt9=1;
		}
		else if ( (LA9_0=='N') )
		{
			int LA9_2 = input.LA(2);
			if ( (LA9_2=='i') )
			{
				alt9=2;
			}
			else if ( (LA9_2=='I') )
			{
				alt9=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 101, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 101, 0, input, 1);
			throw nvae;
		}

		switch (alt9)
		{
		case 1 :
			{
			Match("ninety"); 

			}
			break;
		case 2 :
			{
			Match("Ninety"); 

			}
			break;
		case 3 :
			{
			Match("NINETY"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "ninteenth", "Ninteenth", "NINTEENTH" and yields its own token type, separate from
	/// NINETEENTH.
	/// </summary>
	[GrammarRule("NINTEENTH")]
	private void mNINTEENTH()
	{
		int _type = NINTEENTH;
		int _channel = DefaultTokenChannel;

		int alt10=3;
		int LA10_0 = input.LA(1);
		if ( (LA10_0=='n') )
		{
			alt10=1;
		}
		else if ( (LA10_0=='N') )
		{
			int LA10_2 = input.LA(2);
			if ( (LA10_2=='i') )
			{
				alt10=2;
			}
			else if ( (LA10_2=='I') )
			{
				alt10=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 102, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 102, 0, input, 1);
			throw nvae;
		}

		switch (alt10)
		{
		case 1 :
			{
			Match("ninteenth"); 

			}
			break;
		case 2 :
			{
			Match("Ninteenth"); 

			}
			break;
		case 3 :
			{
			Match("NINTEENTH"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "ninth", "Ninth", "NINTH" in those three casings only.
	/// </summary>
	[GrammarRule("NINTH")]
	private void mNINTH()
	{
		int _type = NINTH;
		int _channel = DefaultTokenChannel;

		int alt11=3;
		int LA11_0 = input.LA(1);
		if ( (LA11_0=='n') )
		{
			alt11=1;
		}
		else if ( (LA11_0=='N') )
		{
			int LA11_2 = input.LA(2);
			if ( (LA11_2=='i') )
			{
				alt11=2;
			}
			else if ( (LA11_2=='I') )
			{
				alt11=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 103, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 103, 0, input, 1);
			throw nvae;
		}

		switch (alt11)
		{
		case 1 :
			{
			Match("ninth"); 

			}
			break;
		case 2 :
			{
			Match("Ninth"); 

			}
			break;
		case 3 :
			{
			Match("NINTH"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "nov", "Nov", "NOV". The token ends after three letters; anything after it, such as
	/// a period, is left for the next token.
	/// </summary>
	[GrammarRule("NOV")]
	private void mNOV()
	{
		int _type = NOV;
		int _channel = DefaultTokenChannel;

		int alt12=3;
		int LA12_0 = input.LA(1);
		if ( (LA12_0=='n') )
		{
			alt12=1;
		}
		else if ( (LA12_0=='N') )
		{
			int LA12_2 = input.LA(2);
			if ( (LA12_2=='o') )
			{
				alt12=2;
			}
			else if ( (LA12_2=='O') )
			{
				alt12=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 104, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 104, 0, input, 1);
			throw nvae;
		}

		switch (alt12)
		{
		case 1 :
			{
			Match("nov"); 

			}
			break;
		case 2 :
			{
			Match("Nov"); 

			}
			break;
		case 3 :
			{
			Match("NOV"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "november", "November", "NOVEMBER". "NOVember" picks the all-caps branch and fails
	/// at 'e'.
	/// </summary>
	[GrammarRule("NOVEMBER")]
	private void mNOVEMBER()
	{
		int _type = NOVEMBER;
		int _channel = DefaultTokenChannel;

		int alt13=3;
		int LA13_0 = input.LA(1);
		if ( (LA13_0=='n') )
		{
			alt13=1;
		}
		else if ( (LA13_0=='N') )
		{
			int LA13_2 = input.LA(2);
			if ( (LA13_2=='o') )
			{
				alt13=2;
			}
			else if ( (LA13_2=='O') )
			{
				alt13=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 105, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 105, 0, input, 1);
			throw nvae;
		}

		switch (alt13)
		{
		case 1 :
			{
			Match("november"); 

			}
			break;
		case 2 :
			{
			Match("November"); 

			}
			break;
		case 3 :
			{
			Match("NOVEMBER"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "oct", "Oct", "OCT". The token stops after three letters, even when "ober" follows.
	/// </summary>
	[GrammarRule("OCT")]
	private void mOCT()
	{
		int _type = OCT;
		int _channel = DefaultTokenChannel;

		int alt14=3;
		int LA14_0 = input.LA(1);
		if ( (LA14_0=='o') )
		{
			alt14=1;
		}
		else if ( (LA14_0=='O') )
		{
			int LA14_2 = input.LA(2);
			if ( (LA14_2=='c') )
			{
				alt14=2;
			}
			else if ( (LA14_2=='C') )
			{
				alt14=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 106, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 106, 0, input, 1);
			throw nvae;
		}

		switch (alt14)
		{
		case 1 :
			{
			Match("oct"); 

			}
			break;
		case 2 :
			{
			Match("Oct"); 

			}
			break;
		case 3 :
			{
			Match("OCT"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "october", "October", "OCTOBER" in those casings only.
	/// </summary>
	[GrammarRule("OCTOBER")]
	private void mOCTOBER()
	{
		int _type = OCTOBER;
		int _channel = DefaultTokenChannel;

		int alt15=3;
		int LA15_0 = input.LA(1);
		if ( (LA15_0=='o') )
		{
			alt15=1;
		}
		else if ( (LA15_0=='O') )
		{
			int LA15_2 = input.LA(2);
			if ( (LA15_2=='c') )
			{
				alt15=2;
			}
			else if ( (LA15_2=='C') )
			{
				alt15=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 107, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 107, 0, input, 1);
			throw nvae;
		}

		switch (alt15)
		{
		case 1 :
			{
			Match("october"); 

			}
			break;
		case 2 :
			{
			Match("October"); 

			}
			break;
		case 3 :
			{
			Match("OCTOBER"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "of", "Of", "OF". "oF" is rejected because a lowercase first letter demands
	/// lowercase throughout.
	/// </summary>
	[GrammarRule("OF")]
	private void mOF()
	{
		int _type = OF;
		int _channel = DefaultTokenChannel;

		int alt16=3;
		int LA16_0 = input.LA(1);
		if ( (LA16_0=='o') )
		{
			alt16=1;
		}
		else if ( (LA16_0=='O') )
		{
			int LA16_2 = input.LA(2);
			if ( (LA16_2=='f') )
			{
				alt16=2;
			}
			else if ( (LA16_2=='F') )
			{
				alt16=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 108, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 108, 0, input, 1);
			throw nvae;
		}

		switch (alt16)
		{
		case 1 :
			{
			Match("of"); 

			}
			break;
		case 2 :
			{
			Match("Of"); 

			}
			break;
		case 3 :
			{
			Match("OF"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "on", "On", "ON". It shares its first two letters with ONE, so the second-letter
	/// check only fixes casing.
	/// </summary>
	[GrammarRule("ON")]
	private void mON()
	{
		int _type = ON;
		int _channel = DefaultTokenChannel;

		int alt17=3;
		int LA17_0 = input.LA(1);
		if ( (LA17_0=='o') )
		{
			alt17=1;
		}
		else if ( (LA17_0=='O') )
		{
			int LA17_2 = input.LA(2);
			if ( (LA17_2=='n') )
			{
				alt17=2;
			}
			else if ( (LA17_2=='N') )
			{
				alt17=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 109, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 109, 0, input, 1);
			throw nvae;
		}

		switch (alt17)
		{
		case 1 :
			{
			Match("on"); 

			}
			break;
		case 2 :
			{
			Match("On"); 

			}
			break;
		case 3 :
			{
			Match("ON"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "one", "One", "ONE". "ONe" picks the all-caps branch and fails at 'e'.
	/// </summary>
	[GrammarRule("ONE")]
	private void mONE()
	{
		int _type = ONE;
		int _channel = DefaultTokenChannel;

		int alt18=3;
		int LA18_0 = input.LA(1);
		if ( (LA18_0=='o') )
		{
			alt18=1;
		}
		else if ( (LA18_0=='O') )
		{
			int LA18_2 = input.LA(2);
			if ( (LA18_2=='n') )
			{
				alt18=2;
			}
			else if ( (LA18_2=='N') )
			{
				alt18=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 110, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 110, 0, input, 1);
			throw nvae;
		}

		switch (alt18)
		{
		case 1 :
			{
			Match("one"); 

			}
			break;
		case 2 :
			{
			Match("One"); 

			}
			break;
		case 3 :
			{
			Match("ONE"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "or", "Or", "OR". "oR" is rejected.
	/// </summary>
	[GrammarRule("OR")]
	private void mOR()
	{
		int _type = OR;
		int _channel = DefaultTokenChannel;

		int alt19=3;
		int LA19_0 = input.LA(1);
		if ( (LA19_0=='o') )
		{
			alt19=1;
		}
		else if ( (LA19_0=='O') )
		{
			int LA19_2 = input.LA(2);
			if ( (LA19_2=='r') )
			{
				alt19=2;
			}
			else if ( (LA19_2=='R') )
			{
				alt19=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 111, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 111, 0, input, 1);
			throw nvae;
		}

		switch (alt19)
		{
		case 1 :
			{
			Match("or"); 

			}
			break;
		case 2 :
			{
			Match("Or"); 

			}
			break;
		case 3 :
			{
			Match("OR"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "pm", "Pm", "PM". "pM" and dotted forms such as "p.m." fail, because Match expects
	/// 'm' right after 'p'.
	/// </summary>
	[GrammarRule("PM")]
	private void mPM()
	{
		int _type = PM;
		int _channel = DefaultTokenChannel;

		int alt20=3;
		int LA20_0 = input.LA(1);
		if ( (LA20_0=='p') )
		{
			alt20=1;
		}
		else if ( (LA20_0=='P') )
		{
			int LA20_2 = input.LA(2);
			if ( (LA20_2=='m') )
			{
				alt20=2;
			}
			else if ( (LA20_2=='M') )
			{
				alt20=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 112, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 112, 0, input, 1);
			throw nvae;
		}

		switch (alt20)
		{
		case 1 :
			{
			Match("pm"); 

			}
			break;
		case 2 :
			{
			Match("Pm"); 

			}
			break;
		case 3 :
			{
			Match("PM"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "quarter", "Quarter", "QUARTER" in those casings only.
	/// </summary>
	[GrammarRule("QUARTER")]
	private void mQUARTER()
	{
		int _type = QUARTER;
		int _channel = DefaultTokenChannel;

		int alt21=3;
		int LA21_0 = input.LA(1);
		if ( (LA21_0=='q') )
		{
			alt21=1;
		}
		else if ( (LA21_0=='Q') )
		{
			int LA21_2 = input.LA(2);
			if ( (LA21_2=='u') )
			{
				alt21=2;
			}
			else if ( (LA21_2=='U') )
			{
				alt21=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 113, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 113, 0, input, 1);
			throw nvae;
		}

		switch (alt21)
		{
		case 1 :
			{
			Match("quarter"); 

			}
			break;
		case 2 :
			{
			Match("Quarter"); 

			}
			break;
		case 3 :
			{
			Match("QUARTER"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "rd", "Rd", "RD". "rD" is rejected.
	/// </summary>
	[GrammarRule("RD")]
	private void mRD()
	{
		int _type = RD;
		int _channel = DefaultTokenChannel;

		int alt22=3;
		int LA22_0 = input.LA(1);
		if ( (LA22_0=='r') )
		{
			alt22=1;
		}
		else if ( (LA22_0=='R') )
		{
			int LA22_2 = input.LA(2);
			if ( (LA22_2=='d') )
			{
				alt22=2;
			}
			else if ( (LA22_2=='D') )
			{
				alt22=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 114, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 114, 0, input, 1);
			throw nvae;
		}

		switch (alt22)
		{
		case 1 :
			{
			Match("rd"); 

			}
			break;
		case 2 :
			{
			Match("Rd"); 

			}
			break;
		case 3 :
			{
			Match("RD"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "sat", "Sat", "SAT". The token stops after three letters, even when "urday" follows.
	/// </summary>
	[GrammarRule("SAT")]
	private void mSAT()
	{
		int _type = SAT;
		int _channel = DefaultTokenChannel;

		int alt23=3;
		int LA23_0 = input.LA(1);
		if ( (LA23_0=='s') )
		{
			alt23=1;
		}
		else if ( (LA23_0=='S') )
		{
			int LA23_2 = input.LA(2);
			if ( (LA23_2=='a') )
			{
				alt23=2;
			}
			else if ( (LA23_2=='A') )
			{
				alt23=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 115, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 115, 0, input, 1);
			throw nvae;
		}

		switch (alt23)
		{
		case 1 :
			{
			Match("sat"); 

			}
			break;
		case 2 :
			{
			Match("Sat"); 

			}
			break;
		case 3 :
			{
			Match("SAT"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "saturday", "Saturday", "SATURDAY". "SATurday" fails at the lowercase 'u'.
	/// </summary>
	[GrammarRule("SATURDAY")]
	private void mSATURDAY()
	{
		int _type = SATURDAY;
		int _channel = DefaultTokenChannel;

		int alt24=3;
		int LA24_0 = input.LA(1);
		if ( (LA24_0=='s') )
		{
			alt24=1;
		}
		else if ( (LA24_0=='S') )
		{
			int LA24_2 = input.LA(2);
			if ( (LA24_2=='a') )
			{
				alt24=2;
			}
			else if ( (LA24_2=='A') )
			{
				alt24=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 116, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 116, 0, input, 1);
			throw nvae;
		}

		switch (alt24)
		{
		case 1 :
			{
			Match("saturday"); 

			}
			break;
		case 2 :
			{
			Match("Saturday"); 

			}
			break;
		case 3 :
			{
			Match("SATURDAY"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "second", "Second", "SECOND". It shares "se" with SEP, SEPT, SEPTEMBER and SEVEN, so
	/// the lookahead only settles casing.
	/// </summary>
	[GrammarRule("SECOND")]
	private void mSECOND()
	{
		int _type = SECOND;
		int _channel = DefaultTokenChannel;

		int alt25=3;
		int LA25_0 = input.LA(1);
		if ( (LA25_0=='s') )
		{
			alt25=1;
		}
		else if ( (LA25_0=='S') )
		{
			int LA25_2 = input.LA(2);
			if ( (LA25_2=='e') )
			{
				alt25=2;
			}
			else if ( (LA25_2=='E') )
			{
				alt25=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 117, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 117, 0, input, 1);
			throw nvae;
		}

		switch (alt25)
		{
		case 1 :
			{
			Match("second"); 

			}
			break;
		case 2 :
			{
			Match("Second"); 

			}
			break;
		case 3 :
			{
			Match("SECOND"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "sep", "Sep", "SEP". The token covers exactly three letters.
	/// </summary>
	[GrammarRule("SEP")]
	private void mSEP()
	{
		int _type = SEP;
		int _channel = DefaultTokenChannel;

		int alt26=3;
		int LA26_0 = input.LA(1);
		if ( (LA26_0=='s') )
		{
			alt26=1;
		}
		else if ( (LA26_0=='S') )
		{
			int LA26_2 = input.LA(2);
			if ( (LA26_2=='e') )
			{
				alt26=2;
			}
			else if ( (LA26_2=='E') )
			{
				alt26=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 118, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 118, 0, input, 1);
			throw nvae;
		}

		switch (alt26)
		{
		case 1 :
			{
			Match("sep"); 

			}
			break;
		case 2 :
			{
			Match("Sep"); 

			}
			break;
		case 3 :
			{
			Match("SEP"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "sept", "Sept", "SEPT". "Sep" alone fails here at the missing 't'.
	/// </summary>
	[GrammarRule("SEPT")]
	private void mSEPT()
	{
		int _type = SEPT;
		int _channel = DefaultTokenChannel;

		int alt27=3;
		int LA27_0 = input.LA(1);
		if ( (LA27_0=='s') )
		{
			alt27=1;
		}
		else if ( (LA27_0=='S') )
		{
			int LA27_2 = input.LA(2);
			if ( (LA27_2=='e') )
			{
				alt27=2;
			}
			else if ( (LA27_2=='E') )
			{
				alt27=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 119, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 119, 0, input, 1);
			throw nvae;
		}

		switch (alt27)
		{
		case 1 :
			{
			Match("sept"); 

			}
			break;
		case 2 :
			{
			Match("Sept"); 

			}
			break;
		case 3 :
			{
			Match("SEPT"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "september", "September", "SEPTEMBER" in those casings only.
	/// </summary>
	[GrammarRule("SEPTEMBER")]
	private void mSEPTEMBER()
	{
		int _type = SEPTEMBER;
		int _channel = DefaultTokenChannel;

		int alt28=3;
		int LA28_0 = input.LA(1);
		if ( (LA28_0=='s') )
		{
			alt28=1;
		}
		else if ( (LA28_0=='S') )
		{
			int LA28_2 = input.LA(2);
			if ( (LA28_2=='e') )
			{
				alt28=2;
			}
			else if ( (LA28_2=='E') )
			{
				alt28=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 120, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 120, 0, input, 1);
			throw nvae;
		}

		switch (alt28)
		{
		case 1 :
			{
			Match("september"); 

			}
			break;
		case 2 :
			{
			Match("September"); 

			}
			break;
		case 3 :
			{
			Match("SEPTEMBER"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}

	/// <summary>
	/// Accepts "seven", "Seven", "SEVEN". "SEven" picks the all-caps branch and fails at 'v'.
	/// </summary>
	[GrammarRule("SEVEN")]
	private void mSEVEN()
	{
		int _type = SEVEN;
		int _channel = DefaultTokenChannel;

		int alt29=3;
		int LA29_0 = input.LA(1);
		if ( (LA29_0=='s') )
		{
			alt29=1;
		}
		else if ( (LA29_0=='S') )
		{
			int LA29_2 = input.LA(2);
			if ( (LA29_2=='e') )
			{
				alt29=2;
			}
			else if ( (LA29_2=='E') )
			{
				alt29=3;
			}
			else
			{
				NoViableAltException nvae = new NoViableAltException("", 121, 2, input, 2);
				throw nvae;
			}

		}
		else
		{
			NoViableAltException nvae = new NoViableAltException("", 121, 0, input, 1);
			throw nvae;
		}

		switch (alt29)
		{
		case 1 :
			{
			Match("seven"); 

			}
			break;
		case 2 :
			{
			Match("Seven"); 

			}
			break;
		case 3 :
			{
			Match("SEVEN"); 

			}
			break;

		}
		state.type = _type;
		state.channel = _channel;
	}
}
}
