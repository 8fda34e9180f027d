/*
 * Renders a command link that carries a name, arguments and attributes. Write fills the link with
 * the stored content and sends that content back through the run parser, so markup inside it is
 * expanded. WriteLinkOnly emits the same link with nothing inside.
 */
namespace Sytato.Utility.WikiParser.Runs
{
    public sealed class CommandWikiRun : WikiRun
    {
        readonly string m_strName;
        readonly string[] m_astrArguments;
        readonly string m_strContent;
        readonly WikiTextAttributes m_attributes;

        public CommandWikiRun(string strName, string[] astrArguments, string strContent, WikiTextAttributes attributes)
        {
            m_strName = strName;
            m_astrArguments = astrArguments;
            m_strContent = strContent;
            m_attributes = attributes;
        }

        public override void Write(WikiPageParserContext context)
        {
            context.Output.StartCommandLink(m_strName, m_astrArguments, m_attributes);
            context.PageParser.RunParser.WriteText(new StringSegment(m_strContent), context);
            context.Output.EndCommandLink();
        }

        /// <summary>
        /// Start and end are still paired, so the writer receives a complete link that is simply
        /// empty.
        /// </summary>
        public void WriteLinkOnly(WikiPageParserContext context)
        {
            context.Output.StartCommandLink(m_strName, m_astrArguments, m_attributes);
            context.Output.EndCommandLink();
        }
    }
}
