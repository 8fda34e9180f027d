#pragma warning disable 168, 219
#pragma warning disable 162

using Sytato.DataTypes;
using System.CodeDom.Compiler;
using Antlr.Runtime;
using Antlr.Runtime.Tree;


using Sytato.DataTypes.Date;
using Sytato.Globalization;

namespace Sytato.DataTypes.Date
{
internal partial class DateReferenceGrammarEnUsParser : DateReferenceGrammarParserBase
{
	private partial class DFA23 : DFA
	{
		/// <summary>
		/// Binds the automaton to its recognizer and assigns its shared static tables, which must
		/// be set before prediction runs.
		/// </summary>
		public DFA23(BaseRecognizer recognizer){
			this.recognizer=recognizer;
			// Numbers this decision so a prediction failure can be traced to it.
			this.decisionNumber = 23;
			// Together these tables encode the automaton: end-of-token and end-of-file moves,
			// per-state token-type bounds, the predicted alternative of each accepting state,
			// states needing special handling, and the ordinary edges.
			this.eot = DFA23_eot;
			this.eof = DFA23_eof;
			this.min = DFA23_min;
			this.max = DFA23_max;
			this.accept = DFA23_accept;
			this.special = DFA23_special;
			this.transition = DFA23_transition;
		}

		/// <summary>
		/// Grammar text of the rule and its alternatives, reported when prediction fails.
		/// </summary>
		public override string Description { get { return "61:1: date_range returns [DatePeriodRange result] : ( ( FROM WS )? startDate= date_point range_separator endDate= date_point | BETWEEN WS startMonth= full_month WS AND WS endMonth= full_month ( COMMA )? WS yearPeriod= qualified_year | BETWEEN WS startDate= date_point WS AND WS endDate= date_point | BETWEEN WS startYearPeriod= qualified_year range_separator endYearPeriod= qualified_year | BETWEEN WS THE WS startYear= ordinal WS AND WS endYearPeriod= qualified_year | (startModifier= modifier_prefix )? ( THE WS )? startDayOrdinal= ordinal WS to WS endDayOrdinal= ordinal WS monthValue= full_month WS yearPeriod= qualified_year | ( FROM WS )? (startModifier= modifier_prefix )? ( THE WS )? startYear= ordinal ( range_separator | DASH WS to WS ) (endModifier= modifier_prefix )? endYearPeriod= qualified_year | (startModifier= modifier_prefix )? ( THE WS )? startYear= ordinal WS AND WS (endModifier= modifier_prefix )? endYearPeriod= qualified_year | (startModifier= modifier_prefix )? ( THE WS )? startDayOrdinal= ordinal WS AND WS endDayOrdinal= ordinal monthValue= full_month yearPeriod= qualified_year | (startModifier= modifier_prefix )? startMonth= full_month range_separator endMonth= full_month ( COMMA )? WS yearPeriod= qualified_year |monthValue= full_month WS startDay= day_of_month range_separator endDay= day_of_month ( COMMA )? WS yearPeriod= qualified_year | ( THE WS )? startDay= day_of_month WS AND WS endDay= day_of_month WS monthValue= full_month WS yearPeriod= qualified_year | ( ( THE WS )? year_word ) startYearPeriod= qualified_year range_separator endYearPeriod= qualified_year | ( ( THE WS )? year_word WS )? startYearPeriod= qualified_year WS AND WS endYearPeriod= qualified_year );"; } }

		/// <summary>
		/// Left empty, so this class adds no handling of its own when no alternative matches.
		/// </summary>
		public override void Error(NoViableAltException nvae) {
		}
	}

}
} // namespace
