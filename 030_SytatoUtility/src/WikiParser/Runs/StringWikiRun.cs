/*
 * Writes a fixed string as plain text with no further parsing; the dash run type uses it for em
 * dashes.
 */
namespace Sytato.Utility.WikiParser.Runs
{
    class StringWikiRun : WikiRun
    {
        readonly string m_str;

        public StringWikiRun(string str)
        {
            m_str = str;
        }

        public override void Write(WikiPageParserContext context)
        {
            context.Output.WriteText(m_str);
        }
    }
}
