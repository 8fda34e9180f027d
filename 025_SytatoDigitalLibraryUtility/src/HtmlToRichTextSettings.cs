using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Utility
{
    using HtmlAgilityPack;
    using Sytato.RichText;

    /// <summary>
    /// Holds optional callbacks used during HTML-to-rich-text conversion; either may be left null
    /// when no per-node rewriting is wanted.
    /// </summary>
    public class HtmlToRichTextSettings
    {
        /// <summary>
        /// Allows for callbacks for html block nodes.
        /// block element(s) - element(s) that the callback can use or ignore.
        /// HtmlNode - the current html block element.
        /// call back returns changed element(s) to replace the current.
        /// </summary>
        public Func<HtmlNode, IEnumerable<RichTextElement>, IEnumerable<RichTextElement>> BlockCallback { get; set; }
        /// <summary>
        /// Allows for callbacks for html inline nodes.
        /// block element(s) - element(s) that the callback can use or ignore.
        /// HtmlNode - the current html inline element.
        /// call back returns changed element(s) to replace the current.
        /// </summary>
        public Func<HtmlNode, IEnumerable<RichTextElement>, IEnumerable<RichTextElement>> InlineCallback { get; set; }
    }

    
}
