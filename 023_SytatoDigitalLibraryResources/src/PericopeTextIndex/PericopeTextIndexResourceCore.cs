/*
 * Loads a pericope text index from an encrypted volume and answers word searches against it. The
 * constructor reads the data type name from the driver XML and takes the language from the first
 * metadata language. FindWords builds one stemmed, case-insensitive term per word over fields
 * prefixed "bible" or "pericope" and runs them through the search engine in document order. It
 * then maps each hit's numeric document id to a position in the pericope list read from
 * pericope.dat baggage.
 */
using System.Linq;
using System.Xml.XPath;
using Sytato.DataTypes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.PericopeTextIndex
{
    using System.Collections.Generic;
    using System.IO;
    using Core;
    using Utility;

    internal sealed class PericopeTextIndexResourceCore : EncryptedVolumeResourceCore {
        protected override Resource CreateShim() { return new PericopeTextIndexResource(this); }

        internal IList<Pericope> FindWords(IEnumerable<string> seqWords, BooleanOperator operatorCombine) {
            var querySentence =
                seqWords.Select(
                    strWord =>
                    new TermQueryNode(
                        new TextQueryTerm(
                            strWord,
                            Language,
                            TextMatch.MatchWordStemsEvenAcrossInflections,
                            CaseSensitivity.CaseInsensitive,
                            new QueryTermFields[] {new QueryTermFields(new[] {"bible", "pericope"}, QueryTermFieldMatch.Prefix)},
                            null,
                            null)));

            // Any operator other than Or produces an AND node; the public wrapper has already
            // limited callers to And or Or.
            OperatorQueryNode entireQuery = (operatorCombine == BooleanOperator.Or)
                                                ? (OperatorQueryNode) new OrQueryNode(querySentence)
                                                : new AndQueryNode(querySentence);
            
            // Both the pericope list and the searcher are disposed when the method returns, so
            // ToList below must build the full result inside this block.
            using (var listPericopes = new LazyList<Pericope>(GetPericopesFromIndex()))
            using (var searcher = CreateSearcher()) {
                var resultsCollection = searcher.ExecuteQuery(WorkState.ToDo, entireQuery,
                                                              new QueryOptions {
                                                                  ResultOrder = SearchResultOrder.DocumentOrder,
                                                                  ResultHitCount = 0
                                                              }).Results;
                // Each document id is parsed as a plain decimal (NumberStyles.None rejects signs,
                // spaces and separators) and used as an index into the pericope list. For example,
                // id "3" yields the fourth entry in pericope.dat.
                return resultsCollection.Select(
                    result => listPericopes[
                        int.Parse(result.DocumentId, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture)])
                    .ToList();
            }
        }

        internal DataType DataType {
            get; private set;
        }

        internal LanguageName Language
        {
            get; private set;
        }

        internal PericopeTextIndexResourceCore(EncryptedVolume volume)
            : base(volume) {
            SetIndexName("index");

            using(var stmFile = GetDriverSpecificXml()) {
                var xpnavIndex = new XPathDocument(stmFile).CreateNavigator();

                // If the attribute is missing, SelectSingleNode returns null and reading Value
                // throws, so the constructor fails.
                string strDataTypeName = xpnavIndex.SelectSingleNode("/pericope-text-index/data-type/@name").Value;
                DataType = DataTypeManager.Instance.DataTypes[strDataTypeName];
            }

            Language = GetResourceMetadata().Languages[0];
        }

        /// <summary>
        /// Reads pericope.dat as an Int32 count followed by that many entries. Each entry is a
        /// BinaryReader length-prefixed string title, an Int32 byte length, and that many bytes
        /// that DataType.LoadReference turns into a reference. The stream opens on the first
        /// MoveNext and closes when enumeration ends or the enumerator is disposed.
        /// </summary>
        private IEnumerable<Pericope> GetPericopesFromIndex() {
            using (Stream stmIndex = GetBaggageStream("pericope.dat"))
            using (BinaryReader sr = new BinaryReader(stmIndex)) {
                int intCount = sr.ReadInt32();
                for (int i = 0; i < intCount; ++i) {
                    string strTitle = sr.ReadString();
                    // The inner ReadInt32 runs first to give the length; DataType must already be
                    // set by the constructor.
                    DataTypeReference refDataType = DataType.LoadReference(sr.ReadBytes(sr.ReadInt32()));
                    yield return new Pericope(strTitle, refDataType);
                }
            }
        }
    }
}
