/*
 * Routes lines into a tree of blocks. WikiBlockParser picks the block type that a given line
 * starts. WikiBlockParserContext keeps the current block, hands it each line, and then moves to
 * whichever block that call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytato.Utility.WikiParser
{
    public sealed class WikiBlockParser
    {
        readonly List<WikiBlockType> m_listBlockTypes;

        public WikiBlockParser(IEnumerable<WikiBlockType> enumBlockTypes)
        {
            m_listBlockTypes = new List<WikiBlockType>(enumBlockTypes);
        }

        public WikiBlockParserContext CreateContext(WikiPageParserContext context)
        {
            // Every context starts from a body block; the registered block types are consulted
            // only later, through CreateBlockForLine.
            return new WikiBlockParserContext(new Blocks.BodyWikiBlock(context, null));
        }

        public WikiBlock CreateBlockForLine(WikiLine line, WikiPageParserContext context, WikiBlock blockParent)
        {
            // Types are tried in list order and the first one whose StartsBlock accepts the line
            // wins, so registration order sets priority. A null result means no type starts a
            // block on this line.
            WikiBlockType type = m_listBlockTypes.FirstOrDefault(t => t.StartsBlock(line));
            if (type != null)
                return type.CreateBlock(context, blockParent);

            return null;
        }
    }

    public sealed class WikiBlockParserContext
    {
        WikiBlock m_blockCurrent;

        internal WikiBlockParserContext(WikiBlock blockRoot)
        {
            m_blockCurrent = blockRoot;
        }

        public void HandleLine(WikiLine line)
        {
            if (line == null)
                throw new ArgumentNullException("line"); 

            m_blockCurrent = m_blockCurrent.HandleLine(line);
        }

        public void Close()
        {
            // Closes the current block and then each Parent in turn, innermost first, until
            // reaching a block with no Parent.
            while (m_blockCurrent != null)
            {
                m_blockCurrent.Close();
                m_blockCurrent = m_blockCurrent.Parent;
            }
        }
    }
}
