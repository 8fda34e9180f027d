/*
 * Base for executable macros. It holds the macro, its content segment and its attributes, and
 * subclasses implement Execute against the given parser context, reading the protected Content and
 * Attributes.
 */
namespace Sytato.Utility.WikiParser {
	public abstract class WikiExecutableMacro {
		private readonly WikiTextMacro m_macro;
		private readonly StringSegment m_segContent;
		private readonly WikiTextAttributes m_attributes;

		protected WikiExecutableMacro(WikiTextMacro macro, StringSegment segContent, WikiTextAttributes attributes) {
			m_macro = macro;
			m_segContent = segContent;
			m_attributes = attributes;
		}

		public WikiTextMacro Macro { get { return m_macro; } }

		protected StringSegment Content { get { return m_segContent; } }
		protected WikiTextAttributes Attributes { get { return m_attributes; } }

		public abstract void Execute(WikiPageParserContext context, WikiContentCategory category);
	}
}
