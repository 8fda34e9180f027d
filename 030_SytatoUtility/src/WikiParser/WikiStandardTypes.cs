/*
 * Assembles the standard wiki parsing pipeline. It holds lists of block, line and run recognizers
 * and builds a parser from each list. A page parser then combines all three with a macro factory.
 * Each list is passed to its parser in the order written.
 */
using System.Collections.Generic;
using Sytato.Utility.WikiParser.Blocks;
using Sytato.Utility.WikiParser.Lines;
using Sytato.Utility.WikiParser.Runs;

namespace Sytato.Utility.WikiParser
{
	public static class WikiStandardTypes
	{
		/// <summary>
		/// A new array and new recognizer instances are built on every call, so parsers created
		/// separately share no recognizer objects.
		/// </summary>
		public static IEnumerable<WikiBlockType> GetBlockTypes()
		{
			return new WikiBlockType[]
			{
				// property must be first
				new PagePropertyWikiBlockType(),

				// all the rest
				new HeadingWikiBlockType(),
				new ListWikiBlockType(),
				new DefinitionListWikiBlockType(),
				new TableWikiBlockType(),
				new TableRowsWikiBlockType(),
				new SectionWikiBlockType(),
				new HorizontalRuleWikiBlockType(),

				// paragraph must be last
				new ParagraphWikiBlockType(),
			};
		}

		public static IEnumerable<WikiLineType> GetLineTypes()
		{
			return new WikiLineType[]
			{
				// property must be first
				new PagePropertyWikiLineType(),

				// all the rest
				new HeadingWikiLineType(),
				new ListItemWikiLineType(),
				new DefinitionListItemWikiLineType(),
				new TableWikiLineType(),
				new TableRowWikiLineType(),
				new ParagraphWikiLineType(),
				new SectionWikiLineType(),
				new HorizontalRuleWikiLineType(),
				new BlankWikiLineType(),
				new NoOutputWikiLineType(),

				// this must be last!
				new SimpleWikiLineType(),
			};
		}

		/// <summary>
		/// Unlike the block and line lists, this list has no entry marked as a catch-all that must
		/// come last.
		/// </summary>
		public static IEnumerable<WikiRunType> GetRunTypes()
		{
			return new WikiRunType[]
			{
				new EscapedCharacterWikiRunType(),
				new EmphasisWikiRunType(),
				new RelationshipWikiRunType(),
				new HyperlinkWikiRunType(),
				new SegmentWikiRunType(),
				new LineBreakWikiRunType(),
				new SmartQuoteWikiRunType(),
				new SmartDashWikiRunType(),
				new UrlWikiRunType(),
				new EmailWikiRunType(),
				new CheckboxWikiRunType(),
			};
		}

		public static WikiBlockParser CreateBlockParser()
		{
			return new WikiBlockParser(GetBlockTypes());
		}

		public static WikiLineParser CreateLineParser()
		{
			return new WikiLineParser(GetLineTypes());
		}

		public static WikiRunParser CreateRunParser()
		{
			return new WikiRunParser(GetRunTypes());
		}

		/// <summary>
		/// Uses GetExecutableMacro as the macro creator, which handles only the set and youtube
		/// macros. The overload below takes a caller-supplied creator instead.
		/// </summary>
		public static WikiPageParser CreatePageParser()
		{
			return new WikiPageParser(CreateBlockParser(), CreateLineParser(), CreateRunParser(), GetExecutableMacro);
		}

		public static WikiPageParser CreatePageParser(WikiPageParserContext.ExecutableMacroCreator fnMacroCreator)
		{
			return new WikiPageParser(CreateBlockParser(), CreateLineParser(), CreateRunParser(), fnMacroCreator);
		}

		/// <summary>
		/// Matches the name with case-sensitive ordinal equality, so "Set" is not recognized. Any
		/// name other than "set" or "youtube" returns null. For example, a WikiTextMacro built from
		/// "set((a))" has Name "set" and yields a SetRelationshipMacro.
		/// </summary>
		static WikiExecutableMacro GetExecutableMacro(WikiTextMacro macro, StringSegment segContent, WikiTextAttributes attributes)
		{
			if (macro.Name == "set")
				return new Macros.SetRelationshipMacro(macro, segContent, attributes);
			else if (macro.Name == "youtube")
				return new Macros.SimpleCommandMacro(macro, segContent, attributes);
			else
				return null;
		}
	}
}
