/*
 * Declares how a document section is indexed, with the title and the indexing work passed in as
 * callbacks, and a helper that renders a citation from named fields.
 */
using System;
using System.Collections.ObjectModel;

namespace Sytato.DigitalLibrary.Documents
{
    public interface IMyContentIndexer
    {
        void IndexDocument(string documentId, string sectionId, Func<string> titleFunc, Func<MyContentDocumentIndexer, int> indexFunc);

        IMyContentIndexerHelper GetIndexerHelper();
    }

    public interface IMyContentIndexerHelper
    {
        string RenderBibliographyCitation(ReadOnlyDictionary<string, string> citationFields);
    }
}
