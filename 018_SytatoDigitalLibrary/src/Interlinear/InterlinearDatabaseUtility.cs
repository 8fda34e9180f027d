/*
 * Helpers for querying the interlinear database. Query text is parsed against a morphology, and
 * QueryDataTypeReferenceExtractor walks the parse tree to collect the data type references in its
 * terms. AnyIntersect then tests those references against references loaded from a data reader.
 * The other helpers fold values, build parameter lists for IN clauses and load word number
 * references, and InterlinearLineInfoBase gives each line a display label.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Sytato.DataTypes;
using Sytato.DataTypes.Morph;
using Sytato.DataTypes.Specific;
using Sytato.Globalization;
using Sytato.SearchEngine;
using Sytato.SearchEngine.Parser;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Interlinear
{
        /// <summary>
        /// A visitor whose constructor runs the whole traversal. Each term query node forwards the
        /// visit to its term, and each data type reference term adds its reference, in visit order.
        /// </summary>
        sealed class QueryDataTypeReferenceExtractor : QueryVisitorBase {
                readonly List<DataTypeReference> m_references = new List<DataTypeReference>();

                QueryDataTypeReferenceExtractor(QueryNode node) {
                        node.Accept(this);
                }

                public static System.Collections.ObjectModel.ReadOnlyCollection<DataTypeReference> ExtractReferences(QueryNode node) {
                        QueryDataTypeReferenceExtractor extractor = new QueryDataTypeReferenceExtractor(node);
                        return extractor.m_references.AsReadOnly();
                }

                #region QueryVisitorBase overrides

                public override bool Visit(TermQueryNode node) {
                        node.Term.Accept(this);
                        return true;
                }

                public override bool Visit(DataTypeReferenceQueryTerm term) {
                        m_references.Add(term.Reference);
                        return true;
                }

                #endregion
        }

        public abstract class InterlinearLineInfoBase {
                #region Public Properties

                public abstract string Name { get; }
                public abstract LanguageName? Language { get; }
                public abstract DataType DataType { get; }

                /// <summary>
                /// Combines Name with the language title or, when there is no language, with the
                /// data type's abbreviated title, using the resource format. If neither gives text,
                /// Name is used alone. Editable lines are then wrapped in the alternate-line
                /// format.
                /// </summary>
                public string Label {
                        get {
                                string label = Language != null
                                                       ? Culture.Current.GetLanguageTitle(Language.Value)
                                                       : (DataType != null ? DataType.CurrentCultureFormatInfo.AbbreviatedTitle : null);
                                label = string.IsNullOrEmpty(label) ? Name : StringUtility.FormatInvariant(OurResources.InterlinearLineInfoLabelFormat, Name, label);
                                return IsEditable ? StringUtility.FormatInvariant(OurResources.InterlinearAlternateLineInfoLabelFormat, label) : label;
                        }
                }

                public abstract InterlinearLineId Id { get; }
                public abstract bool IsEditable { get; }

                #endregion
        }

        public static class InterlinearDatabaseUtility {
                /// <summary>
                /// UTF-8 without a byte order mark; it substitutes invalid bytes instead of
                /// throwing.
                /// </summary>
                public static readonly UTF8Encoding Encoding = new UTF8Encoding(false, false);
                static readonly WordNumberDataType s_wordNumberDataType = CommonDataTypes.WordNumber;

                #region Public Methods

                public static string FoldValue(string value) {
                        return StringFolder.Index.Fold(value);
                }

                public static void GetValueInClauseAndParameters<T1, T2>(IEnumerable<T1> values, string parameterName, Func<T1, T2> fnGetParameterValue, out string valueInClause, out object[] valueInClauseParameters) {
                        var source = values.ToReadOnlyCollection();
                        string parameterNameFormat = StringUtility.FormatInvariant("@{0}{{0}}", parameterName);
                        valueInClause = StringUtility.Join(source.Select((value, index) => StringUtility.FormatInvariant(parameterNameFormat, index)), ",");
                        valueInClauseParameters = source.SelectMany((value, index) => new object[] {
                                StringUtility.FormatInvariant(parameterNameFormat, index),
                                fnGetParameterValue(value)
                        }).ToArray();
                }

                /// <summary>
                /// Parses queryText with the given morphology and returns the references found in
                /// its terms. Returns an empty collection when the parser returns null.
                /// </summary>
                public static System.Collections.ObjectModel.ReadOnlyCollection<DataTypeReference> GetQueryReferences(MorphDataType dataType, string queryText) {
                        QueryParserSettings settings = new QueryParserSettings { Morphology = dataType };
                        QueryNode queryNode = QueryParser.Parse(queryText, settings);
                        return queryNode != null
                                       ? QueryDataTypeReferenceExtractor.ExtractReferences(queryNode)
                                       : ListUtility.CreateReadOnlyCollection<DataTypeReference>();
                }

                /// <summary>
                /// Reads rows until one loads a reference that intersects any of references, then
                /// stops, leaving the reader just past that row; rows that load null are skipped.
                /// Returns false after reading every row when nothing matches, which is always the
                /// case when references is empty.
                /// </summary>
                public static bool AnyIntersect(this System.Collections.ObjectModel.ReadOnlyCollection<DataTypeReference> references, IDataReader reader, Func<IDataRecord, DataTypeReference> fnLoadReference) {
                        bool result = false;
                        while (reader.Read()) {
                                DataTypeReference loadedReference = fnLoadReference(reader);
                                if (loadedReference != null && references.Any(reference => reference.Intersects(loadedReference))) {
                                        result = true;
                                        break;
                                }
                        }

                        return result;
                }

                /// <summary>
                /// Both overloads cast the loaded reference, so data that loads as another
                /// reference type throws InvalidCastException.
                /// </summary>
                public static WordNumberReference LoadWordNumberReference(byte[] wordNumberReference) {
                        return (WordNumberReference)s_wordNumberDataType.LoadReference(wordNumberReference);
                }

                public static WordNumberReference LoadWordNumberReference(string wordNumberReference) {
                        return (WordNumberReference)s_wordNumberDataType.LoadReference(wordNumberReference);
                }

                #endregion
        }
}
