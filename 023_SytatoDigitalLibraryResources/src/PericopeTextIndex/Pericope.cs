/*
 * Holds one pericope entry: its plain title, a data type reference, and a rich text version of the
 * same title that the constructor builds once. All three values are set at construction and are
 * only readable afterwards.
 */
using System.Collections.Generic;
using Sytato.DataTypes;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.PericopeTextIndex {
    public sealed class Pericope {
        public Pericope(string strTitle, DataTypeReference refDataType) {
            m_strTitle = strTitle;
            m_refDataType = refDataType;
            // The rich text title is a single RichTextRun holding the plain title, so Title and
            // RichTextTitle always carry the same text.
            m_seqRichTextTitle = new RichTextElement[] {
                                                           new RichTextRun {
                                                                               Text = strTitle
                                                                           }
                                                       };
        }

        public string Title {
            get { return m_strTitle; }
        }

        public IEnumerable<RichTextElement> RichTextTitle {
            get { return m_seqRichTextTitle; }
        }

        public DataTypeReference Reference {
            get { return m_refDataType; }
        }

        private readonly string m_strTitle;
        private readonly IEnumerable<RichTextElement> m_seqRichTextTitle;
        private readonly DataTypeReference m_refDataType;
    }
}
