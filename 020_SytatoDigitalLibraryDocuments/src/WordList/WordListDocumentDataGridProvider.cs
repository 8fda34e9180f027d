/*
 * Declares a sealed class with no members in the word list namespace.
 */
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Documents.MemorizationUtility;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.WordList
{
    public sealed class WordListDocumentDataGridProvider
    {
    }
}
