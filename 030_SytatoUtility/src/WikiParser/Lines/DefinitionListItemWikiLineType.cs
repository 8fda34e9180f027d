/*
 * Recognizes definition-list lines, which start with ';' and hold a term and a definition split at
 * a colon, and turns a match into an immutable DefinitionListItemWikiLine. GetPattern supplies the
 * expression, and ParseText splits any attribute blocks between the two halves.
 */
namespace Sytato.Utility.WikiParser.Lines {
	using System.Text.RegularExpressions;

	internal class DefinitionListItemWikiLineType : WikiLineType {
		public override string GetPattern() {
			// The lazy term must end in a space, so "; Word : meaning" gives term "Word " with its
			// trailing space and definition "meaning".
			return @";(\u0020|" + WikiTextAttributes.Pattern + @")(?<term>.*?\u0020)?(?<colon>:)((\u0020|" + WikiTextAttributes.Pattern + @")(?<def>.*))?$";
		}

		public override WikiLine ParseText(StringSegment segText, Match match) {
			WikiTextAttributes attributesTerm = null, attributesDefinition = null;

			Group groupColon = match.Groups["colon"];
			// Blocks left of the colon go to the term and the rest go to the definition. If one
			// side has several blocks, the last one seen wins.
			foreach (WikiTextAttributes attributes in WikiTextAttributes.FromMatchMultiple(match)) {
				if (attributes.MatchCapture.Index < groupColon.Index) {
					attributesTerm = attributes;
				}
				else {
					attributesDefinition = attributes;
				}
			}

			return new DefinitionListItemWikiLine(segText,
				segText.Redirect(match.Groups["term"]), attributesTerm,
				segText.Redirect(match.Groups["def"]), attributesDefinition);
		}
	}

	internal class DefinitionListItemWikiLine : WikiLine {
		private readonly StringSegment m_segTerm, m_segDefinition;
		private readonly WikiTextAttributes m_attributesTerm, m_attributesDefinition;

		public DefinitionListItemWikiLine(StringSegment segFullLine,
			StringSegment segTerm, WikiTextAttributes attributesTerm,
			StringSegment segDefinition, WikiTextAttributes attributesDefinition)
			: base(segFullLine) {
			m_segTerm = segTerm;
			m_attributesTerm = attributesTerm;
			m_segDefinition = segDefinition;
			m_attributesDefinition = attributesDefinition;
		}

		public StringSegment Term { get { return m_segTerm; } }
		public WikiTextAttributes TermAttributes { get { return m_attributesTerm; } }

		public StringSegment Definition { get { return m_segDefinition; } }
		public WikiTextAttributes DefinitionAttributes { get { return m_attributesDefinition; } }
	}
}
