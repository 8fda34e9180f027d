namespace Sytato.SearchEngine
{
    using System;
    using Sytato.DataTypes;
    using Sytato.Utility;

    /// <summary>
    /// Provides a mechanism to add postings to the index. Implementers should implement a Dispose() method
    /// that indicates termination of the index.
    /// </summary>
    public interface IDocumentIndexer : IDisposable
    {
        ///<summary>
        /// Marks the beginning of a meaningful section of the Document
        /// </summary>
        /// <param name="nOffset">The offset into the document.</param>
        void AddDefaultSectionStart(int nOffset);

        /// <summary>
        /// Marks the beginning of a meaningful named section of the Document
        /// </summary>
        /// <param name="strSectionType">The name of the section type</param>
        /// <param name="nOffset">The offset into the document.</param>
        void AddNamedSectionStart(string strSectionType, int nOffset);

        ///<summary>
        /// Marks the end of the most recently opened meaningful section of the Document
        /// </summary>
        /// <param name="nOffset">The offset into the document.</param>
        void AddDefaultSectionEnd(int nOffset);

        /// <summary>
        /// Marks the end of a meaningful different section of the Document
        /// </summary>
        /// <param name="strSectionType">The name of the section type </param>
        /// <param name="nOffset">The offset into the document.</param>
        void AddNamedSectionEnd(string strSectionType, int nOffset);

        /// <summary>
        /// Stores a text posting to the index.
        /// </summary>
        /// <param name="strText">The text.</param>
        /// <param name="language">The text's language.</param>
        /// <param name="nOffset">The document offset.</param>
        /// <param name="nLength">The length.</param>
        /// <param name="nWordOffset">The document offset to the first letter on the first alphanumeric word.</param>
        /// <param name="nWordLength">The length of the word.</param>
        /// <param name="strFields">The fields of the text.</param>
        /// <param name="nSubOffset">The offset into the source string to the beginning of the word.</param>
        /// <param name="nSubLength">The length to the end of the word.</param>
        /// <param name="nSubWordOffset">The word's offset in characters from the nSubOffset parameter.</param>
        /// <param name="nSubWordLength">The length of the indexed word.</param>
        void AddPosting(string strText, LanguageName language, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength);

        /// <summary>
        /// Stores a data type reference posting to the index.
        /// </summary>
        /// <param name="objReference">The data type reference.</param>
        /// <param name="nOffset">The document offset.</param>
        /// <param name="nLength">The length.</param>
        /// <param name="nWordOffset">The document offset to the first letter on the first alphanumeric word.</param>
        /// <param name="nWordLength">The length of the word.</param>
        /// <param name="strFields">The fields of the text.</param>
        /// <param name="nSubOffset">The offset into the source string to the beginning of the word.</param>
        /// <param name="nSubLength">The length to the end of the word.</param>
        /// <param name="nSubWordOffset">The word's offset in characters from the nSubOffset parameter.</param>
        /// <param name="nSubWordLength">The length of the indexed word.</param>
        void AddPosting(DataTypeReference objReference, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength);

        /// <summary>
        /// Stores a media (or media caption) posting to the index.
        /// </summary>
        /// <param name="kind">The media kind.</param>
        /// <param name="nOffset">The document offset.</param>
        /// <param name="nLength">The length.</param>
        /// <param name="nWordOffset">The document offset to the first letter on the first alphanumeric word.</param>
        /// <param name="nWordLength">The length of the word.</param>
        /// <param name="strFields">The fields of the text.</param>
        /// <param name="nSubOffset">The offset into the source string to the beginning of the word.</param>
        /// <param name="nSubLength">The length to the end of the word.</param>
        /// <param name="nSubWordOffset">The word's offset in characters from the nSubOffset parameter.</param>
        /// <param name="nSubWordLength">The length of the indexed word.</param>
        void AddMedia(DocumentMediaKind kind, int nOffset, int nLength, int nWordOffset, int nWordLength, string strFields, int nSubOffset, int nSubLength, int nSubWordOffset, int nSubWordLength);

        /// <summary>
        /// Update the progress counter
        /// </summary>
        /// <param name="fProgress">The progress (from 0 to 1).</param>
        void SetProgress(double fProgress);
    }
}
