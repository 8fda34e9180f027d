/*
 * Drives the parsing of a whole page. WikiPageParser holds the block, line and run parsers plus a
 * default macro creator. ParsePage opens a WikiPageParserContext, feeds it each line, and then
 * disposes it. The context starts the writer's page and passes each line through the line parser
 * into the block context. It also resolves executable macros and keeps a stack of page
 * relationships that the run output reads. Closing the context flushes the open blocks and ends
 * the page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace Sytato.Utility.WikiParser
{
    public class WikiPageParser
    {
        readonly WikiBlockParser m_parserBlock;
        readonly WikiLineParser m_parserLine;
        readonly WikiRunParser m_parserRun;
        readonly WikiPageParserContext.ExecutableMacroCreator m_fnDefaultMacroCreator;

        public WikiPageParser(WikiBlockParser parserBlock, WikiLineParser parserLine, WikiRunParser parserRun, WikiPageParserContext.ExecutableMacroCreator fnMacroCreator)
        {
            m_parserBlock = parserBlock;
            m_parserLine = parserLine;
            m_parserRun = parserRun;
            m_fnDefaultMacroCreator = fnMacroCreator;
            // The default resolver gives every name the Page value type; callers may replace it
            // through the setter.
            RelationshipTypeResolver = new DefaultWikiRelationshipTypeResolver();
        }

        public WikiBlockParser BlockParser
        {
            get { return m_parserBlock; }
        }

        public WikiLineParser LineParser
        {
            get { return m_parserLine; }
        }

        public WikiRunParser RunParser
        {
            get { return m_parserRun; }
        }

        public WikiRelationshipTypeResolver RelationshipTypeResolver
        {
            get; set;
        }

        public WikiPageParserContext CreateContext(WikiPageWriter writer, WikiPageParserContext.ExecutableMacroCreator fnMacroCreator)
        {
            return new WikiPageParserContext(this, writer, fnMacroCreator);
        }

        public void ParsePage(IEnumerable<string> collLines, WikiPageWriter writer)
        {
            ParsePage(collLines, writer, null);
        }

        public void ParsePage(IEnumerable<string> collLines, WikiPageWriter writer, WikiPageParserContext.ExecutableMacroCreator fnMacroCreator)
        {
            // A per-call creator overrides the default, and if both are null GetExecutableMacro
            // returns null and no macros run. Because using disposes the context, open blocks are
            // closed and EndPage is called even when the writer reports Done early or a line
            // throws.
            using (WikiPageParserContext context = CreateContext(writer, fnMacroCreator ?? m_fnDefaultMacroCreator))
                foreach (string strLine in collLines)
                {
                    if (writer.Done)
                        break;
                    context.ParseLine(strLine);
                }
        }

        public void ParsePage(TextReader reader, WikiPageWriter writer)
        {
            ParsePage(reader.EnumerateLines(), writer);
        }

        public void ParsePage(TextReader reader, WikiPageWriter writer, WikiPageParserContext.ExecutableMacroCreator fnMacroCreator)
        {
            ParsePage(reader.EnumerateLines(), writer, fnMacroCreator);
        }
    }

    public class WikiPageParserContext : IDisposable
    {
        readonly WikiPageParser m_parserPage;
        readonly WikiPageWriter m_writer;
        readonly WikiBlockParserContext m_contextBlock;
        readonly ExecutableMacroCreator m_fnMacroCreator;
        readonly Stack<WikiPageRelationship> m_stackRelationships;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Legacy.")]
        public delegate WikiExecutableMacro ExecutableMacroCreator(WikiTextMacro macro, StringSegment segContent, WikiTextAttributes attributes);

        internal WikiPageParserContext(WikiPageParser parserPage, WikiPageWriter writer, ExecutableMacroCreator fnMacroCreator)
        {
            m_parserPage = parserPage;
            m_writer = writer;
            m_fnMacroCreator = fnMacroCreator;

            // Constructing the context starts the page, so each context must be closed or disposed
            // to end it.
            m_writer.StartPage();
            m_contextBlock = m_parserPage.BlockParser.CreateContext(this);
            m_stackRelationships = new Stack<WikiPageRelationship>();
        }

        public WikiPageParser PageParser
        {
            get { return m_parserPage; }
        }

        public WikiPageWriter Output
        {
            get { return m_writer; }
        }

        public WikiPageRelationship PageRelationship
        {
            // Returns the innermost relationship that has been pushed and not yet popped;
            // WikiRunParser attaches it to the plain text it writes.
            get { return m_stackRelationships.PeekOrDefault(); }
        }

        public void ParseLine(string strLine)
        {
            // The writer receives the raw line before any of that line's parsed content is
            // written.
            m_writer.NextLine(strLine);
            m_contextBlock.HandleLine(m_parserPage.LineParser.ParseText(new StringSegment(strLine)));
        }

        public WikiExecutableMacro GetExecutableMacro(WikiTextMacro macro, StringSegment segContent, WikiTextAttributes attributes)
        {
            if (m_fnMacroCreator == null)
                return null;

            return m_fnMacroCreator(macro, segContent, attributes);
        }

        public Scope PushRelationship(WikiPageRelationship relationship)
        {
            m_stackRelationships.Push(relationship);
            // Disposing the returned scope pops whatever is on top of the stack. Scopes must
            // therefore be disposed in reverse order of pushing, typically with using.
            return Scope.Create(() => m_stackRelationships.Pop());
        }

        public void Close()
        {
            // A null line tells the writer that no more input lines follow, before the blocks
            // flush their remaining output.
            m_writer.NextLine(null);
            m_contextBlock.Close();
            m_writer.EndPage();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool bDisposing)
        {
            if (bDisposing)
                Close();
        }
    }
}
