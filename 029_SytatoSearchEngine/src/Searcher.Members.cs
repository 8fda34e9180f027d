using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using System.Linq;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Runs queries over one index: each call opens a reader under the index's read lock (sharing
    /// the cache chosen by the CacheOptions), runs it and closes it again. A corrupt index raises
    /// CorruptIndexDetected here and SearchUtility.CorruptIndexDetected before the exception goes on.
    /// </summary>
    public sealed partial class Searcher
    {
        public Searcher(IndexInfo info, CacheOptions options)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            m_info = info;
            m_options = options;
            m_cache = IndexCache.Create(options);
        }

        public IndexInfo IndexInfo
        {
            get { return m_info; }
        }

        public Searcher Clone()
        {
            return new Searcher(m_info.Clone(), m_options);
        }

        public ExecuteQueryResult ExecuteQuery(IWorkState state, QueryNode query, QueryOptions options)
        {
            if (query == null)
                throw new ArgumentNullException("query");

            return Read(reader => QueryProcessor.ExecuteQuery(state, reader, query, options));
        }

        /// <summary>
        /// The names of the data types whose references the index holds.
        /// </summary>
        public IEnumerable<string> GetDataTypes(IWorkState state)
        {
            return Read(reader => reader.Lexicon.GetDataTypes(state).ToList());
        }

        /// <summary>
        /// The references of the data type in the index that the predicate accepts.
        /// </summary>
        public ReadOnlyCollection<DataTypeReference> FindMatchingReferences(IWorkState state, DataType dataType, Func<DataTypeReference, bool> predicate)
        {
            return Read(reader => reader.Lexicon.GetDataTypeReferences(state, dataType).Where(predicate).ToList().AsReadOnly());
        }

        /// <summary>
        /// The field names that the documents' postings carry (all of the index's when the ids are null).
        /// </summary>
        public ReadOnlyCollection<string> GetResourceFields(IEnumerable<string> documentIds)
        {
            if (documentIds == null)
                return GetAllResourceFields();
            return Read(reader =>
            {
                var setCodes = GetFieldCodes(reader, documentIds).ToSet();
                return GetFieldNames(reader).Where(strField => reader.FieldManager.GetFieldCodesForField(strField).Any(setCodes.Contains)).ToList().AsReadOnly();
            });
        }

        public ReadOnlyCollection<string> GetResourceFields(string documentId)
        {
            return GetResourceFields(new[] { documentId });
        }

        public ReadOnlyCollection<string> GetAllResourceFields()
        {
            return Read(reader => GetFieldNames(reader).ToList().AsReadOnly());
        }

        /// <summary>
        /// The combined fields (the space-separated field sets that postings were indexed with) of the documents.
        /// </summary>
        public ReadOnlyCollection<string> GetCombinedResourceFields(IEnumerable<string> documentIds)
        {
            return Read(reader => GetFieldCodes(reader, documentIds).Select(reader.FieldManager.GetFieldsForCode).Where(strFields => strFields.Length != 0).ToList().AsReadOnly());
        }

        public ReadOnlyCollection<string> GetCombinedResourceFields()
        {
            return Read(reader => reader.FieldManager.GetCombinedFields().Where(strFields => strFields.Length != 0).ToList().AsReadOnly());
        }

        static IEnumerable<string> GetFieldNames(IIndexReader reader)
        {
            // The empty field (postings indexed without fields) names no field, here and in the combined lists.
            return reader.FieldManager.GetFields().Where(strField => strField.Length != 0);
        }

        static ReadOnlyCollection<int> GetFieldCodes(IIndexReader reader, IEnumerable<string> documentIds)
        {
            // Ids that the index does not hold (-1) are left out.
            return reader.FieldManager.GetFieldCodesForDocuments(documentIds.Select(reader.DocumentMetadataManager.GetInternalDocumentId).Where(nId => nId >= 0).ToSet());
        }

        public void Dispose()
        {
            DisposableUtility.Dispose(ref m_info);
        }

        T Read<T>(Func<IIndexReader, T> fnRead)
        {
            if (m_info == null)
                throw new ObjectDisposedException("Searcher");

            bool bLocked;
            using (m_info.TryLockRead(out bLocked))
            {
                if (!bLocked)
                    throw new InvalidOperationException("The index is locked for writing.");

                try
                {
                    using (IIndexReader reader = IndexReader.Create(m_info, m_cache))
                        return fnRead(reader);
                }
                catch (CorruptIndexException exception)
                {
                    RaiseCorruptIndexDetected(exception);
                    throw;
                }
                catch (EndOfStreamException exception)
                {
                    // A file cut short is read past its end: the index is corrupt too.
                    var corrupt = new CorruptIndexException("The index ended unexpectedly.", exception);
                    RaiseCorruptIndexDetected(corrupt);
                    throw corrupt;
                }
            }
        }

        void RaiseCorruptIndexDetected(CorruptIndexException exception)
        {
            EventHandlerUtility.Raise(CorruptIndexDetected, this, new CorruptIndexEventArgs(exception, m_info));
            SearchUtility.RaiseCorruptIndexDetected(exception, m_info);
        }

        IndexInfo m_info;
        readonly CacheOptions m_options;
        readonly IndexCache m_cache;
    }
}
