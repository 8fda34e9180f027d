using Antlr.Runtime;
using Sytato.Utility;

namespace Sytato.DataTypes.Date
{
	internal abstract class DateReferenceGrammarLexerBase : Lexer
	{
		protected DateReferenceGrammarLexerBase()
		{
		}

		protected DateReferenceGrammarLexerBase(ICharStream input) : base(input)
		{
		}

		protected DateReferenceGrammarLexerBase(ICharStream input, RecognizerSharedState state) : base(input, state)
		{
		}

		public override void ReportError(RecognitionException e)
		{
			// Any tokenizing error throws at once, wrapping the cause, instead of letting the
			// lexer recover and keep going.
			throw new RecognitionException("Error tokenizing", e);
		}

		public abstract int CatchAllToken { get; }

		/// <summary>
		/// The channel of ordinary tokens, under the name the generated rules use.
		/// </summary>
		protected const int DEFAULT_TOKEN_CHANNEL = DefaultTokenChannel;

		/// <summary>
		/// Which decisions can backtrack, for the generated rules' DebugEnterDecision calls (compiled only with ANTLR_DEBUG).
		/// </summary>
		protected static readonly bool[] decisionCanBacktrack = new bool[0];

		/// <summary>
		/// Chooses the token rule for the current input as ANTLR's Tokens rule does: the rule that matches the most
		/// characters wins, and of rules matching the same length the one listed first. Each rule is tried from the
		/// current position and the input is rewound; the winner is then run again to produce the token.
		/// </summary>
		protected void MatchLongestToken(params System.Action[] rules)
		{
			rules[PredictLongestToken(rules) - 1]();
		}

		/// <summary>
		/// The 1-based number of the token rule MatchLongestToken would run; nothing is consumed.
		/// </summary>
		protected int PredictLongestToken(params System.Action[] rules)
		{
			int nStart = input.Index;
			int nBest = -1;
			int nBestLength = 0;
			for (int nRule = 0; nRule < rules.Length; nRule++)
			{
				int nMarker = input.Mark();
				try
				{
					rules[nRule]();
					if (input.Index - nStart > nBestLength)
					{
						nBest = nRule;
						nBestLength = input.Index - nStart;
					}
				}
				catch (RecognitionException)
				{
				}
				input.Rewind(nMarker);
			}

			if (nBest == -1)
				throw new NoViableAltException("", 0, 0, input);
			return nBest + 1;
		}

		/// <summary>
		/// Predicts which of the literals matches at the current input: the longest one, or of equal lengths the
		/// first listed. Returns its 1-based alternative number; nothing is consumed.
		/// </summary>
		protected static int PredictLongestLiteral(IIntStream input, string[] literals, int nDecision)
		{
			int nBest = 0;
			for (int nLiteral = 0; nLiteral < literals.Length; nLiteral++)
			{
				string strLiteral = literals[nLiteral];
				int nChar = 0;
				while (nChar < strLiteral.Length && input.LA(nChar + 1) == strLiteral[nChar])
					nChar++;
				if (nChar == strLiteral.Length && (nBest == 0 || strLiteral.Length > literals[nBest - 1].Length))
					nBest = nLiteral + 1;
			}

			if (nBest == 0)
				throw new NoViableAltException("", nDecision, 0, input);
			return nBest;
		}
	}
}
