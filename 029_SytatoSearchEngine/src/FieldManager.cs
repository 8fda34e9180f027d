using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Wintellect.PowerCollections;

namespace Sytato.SearchEngine {
    /// <summary>
    /// Provides read-only access to the field codes stored in an existing document index.
    /// Instances are constructed using the resources of an existing document index.
    /// </summary>
    internal sealed class FieldManager : IDisposable {
        
        /// <summary>
        /// Initializes a new instance of the FieldManager class using resources stored in the specified document index.
        /// </summary>
        /// <param name="parameters">Parameters specifying how the index is to be created.</param>
        /// <exception cref="CorruptIndexException">The index resource data has been modified unexpectedly.</exception>
        public FieldManager(IndexParameters parameters) {
            // Only read-only indexes can be loaded here.
            Sytato.Utility.Verify.IsTrue(parameters.IndexMode == IndexMode.ReadOnly);
            try {
                // Layout: int32 combined-field count and that many strings; int32 field-entry
                // count, each a string, an int32 code count and the codes; then the per-document
                // section.
                using (Stream stream = parameters.OpenStream(IndexComponent.FieldManager))
                    using (BinaryReader reader = new BinaryReader(stream)) {
                        // read unique fields
                        int nAccessor, nAccessorCount = reader.ReadInt32();
                        m_astrField = new string[nAccessorCount];
                        for (nAccessor = 0; nAccessor < nAccessorCount; ++nAccessor) {
                            m_astrField[nAccessor] = reader.ReadString();
                        }

                        // read document fields
                        nAccessorCount = reader.ReadInt32();
                        m_dictFieldCodes = new Dictionary<string, int[]>(nAccessorCount);
                        for (int i = 0; i < nAccessorCount; ++i) {
                            string strField = reader.ReadString();
                            int nFieldCodeCount = reader.ReadInt32();
                            var an = new int[nFieldCodeCount];
                            for (int j = 0; j < nFieldCodeCount; ++j)
                                an[j] = reader.ReadInt32();
                            m_dictFieldCodes.Add(strField, an);
                        }

                        // remember where the document 'accessor' data starts
                        int nDocumentFieldCodePosition = (int)stream.Position;
                        // Each call reopens the index stream and positions it, so the caller owns
                        // and must dispose the stream it gets.
                        m_fnOpenDocumentFieldCodes = () => {
                            Stream s = parameters.OpenStream(IndexComponent.FieldManager);
                            s.Position = nDocumentFieldCodePosition;
                            return s;
                        };
                    }
            }
            catch (EndOfStreamException x) {
                throw new CorruptIndexException("EndOfStreamException constructing FieldManager.", x);
            }
        }

        /// <summary>
        /// Gets the number of fields to which indexed documents were assigned.
        /// </summary>
        public int FieldCount {
            // Combined field codes index this array, so valid codes run from 0 to FieldCount - 1.
            get { return m_astrField.Length; }
        }

        /// <summary>
        /// Gets the 'field' assigned to a document or sub-document identified by a specified value.
        /// </summary>
        /// <param name="nField">A value previously assigned to this document or sub-document.</param>
        /// <returns>The value assigned to this document or sub-document.</returns>
        public string GetFieldsForCode(int nField) {
            if (m_astrField == null) {
                throw new InvalidOperationException();
            }
            if (nField < 0 || nField >= m_astrField.Length) {
                throw new ArgumentOutOfRangeException("nField");
            }
            return m_astrField[nField];
        }

        /// <summary>
        /// Gets the field codes assigned to the specified document.
        /// </summary>
        /// <param name="nDocumentId">The document identifier.</param>
        /// <returns>The field codes assigned to the document, or an empty collection if none were found.</returns>
        public ReadOnlyCollection<int> GetFieldCodesForDocument(int nDocumentId) {
            if (m_dictDocumentFieldCodes != null) {
                HashSet<int> setCodes;
                if (m_dictDocumentFieldCodes.TryGetValue(nDocumentId, out setCodes))
                    return setCodes.ToList().AsReadOnly();
                return ListUtility.CreateReadOnlyCollection<int>();
            }

            // Without a loaded map, each call scans the document section from its start until a
            // match.
            if (m_fnOpenDocumentFieldCodes != null) {
                using (Stream stream = m_fnOpenDocumentFieldCodes()) {
                    using (BinaryReader reader = new BinaryReader(stream)) {
                        int nDocumentCount = reader.ReadInt32();
                        for (int i = 0; i < nDocumentCount; ++i) {
                            int nReadDocumentId = reader.ReadInt32();
                            int nFieldCodeCount = reader.ReadInt32();
                            // Codes are 4-byte int32 values, so a document with 3 codes is skipped
                            // by seeking 12 bytes.
                            if (nReadDocumentId == nDocumentId) {
                                // document located - return array
                                List<int> listFieldCodes = new List<int>(nFieldCodeCount);
                                for (int j = 0; j < nFieldCodeCount; ++j)
                                    listFieldCodes.Add(reader.ReadInt32());
                                return listFieldCodes.AsReadOnly();
                            }
                            else {
                                // document not located - skip array
                                stream.Seek(nFieldCodeCount * 4, SeekOrigin.Current);
                            }
                        }
                    }
                }
            }

            // An unknown document, or a manager already disposed without a loaded map, yields an
            // empty collection.
            return ListUtility.CreateReadOnlyCollection<int>();
        }

        /// <summary>
        /// Returns the union of the codes of all given documents with duplicates removed, in no
        /// defined order; empty if nothing can be read.
        /// </summary>
        public ReadOnlyCollection<int> GetFieldCodesForDocuments(ICollection<int> setDocumentIds) {
            ICollection<int> setAccessors = new HashSet<int>();
            if (m_dictDocumentFieldCodes != null) {
                foreach (int nDocumentId in setDocumentIds) {
                    HashSet<int> setCodes;
                    if (m_dictDocumentFieldCodes.TryGetValue(nDocumentId, out setCodes))
                        setAccessors.AddRange(setCodes);
                }
            }

            else if (m_fnOpenDocumentFieldCodes != null) {
                using (Stream stream = m_fnOpenDocumentFieldCodes()) {
                    using (BinaryReader reader = new BinaryReader(stream)) {
                        int nDocumentCount = reader.ReadInt32();
                        for (int i = 0; i < nDocumentCount; ++i) {
                            int nDocumentId = reader.ReadInt32();
                            int nAccessorCount = reader.ReadInt32();
                            // Contains runs once per stored document, so passing a HashSet keeps
                            // the scan linear.
                            if (setDocumentIds.Contains(nDocumentId)) {
                                // document located - add its field codes
                                for (int j = 0; j < nAccessorCount; ++j)
                                    setAccessors.Add(reader.ReadInt32());
                            }
                            else {
                                // document not located - skip array
                                stream.Seek(nAccessorCount * 4, SeekOrigin.Current);
                            }
                        }
                    }
                }
            }

            return setAccessors.ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets the accessor values assigned to a document or sub-documents grouped by a specified field.
        /// </summary>
        /// <param name="strField">The field value.</param>
        /// <returns>Array of values assigned the field.</returns>
        /// <exception cref="InvalidOperationException">The method was not called on a FieldManager instance.</exception>
        public int[] GetFieldCodesForField(string strField) {
            if (m_astrField == null) {
                throw new InvalidOperationException();
            }
            // The returned array is either the stored one or a shared empty array, so callers must
            // not write to it.
            return m_dictFieldCodes.GetValueOrDefault(strField, s_anEmptyFieldCodes);
        }

        /// <summary>
        /// Load the document accessor information, if necessary.
        /// This will reserve a LOT of memory for a large index!
        /// </summary>
        internal void LoadDocumentFieldCodes() {
            // Runs at most once; does nothing after the first load or after Dispose.
            if (m_dictDocumentFieldCodes == null && m_fnOpenDocumentFieldCodes != null) {
                m_dictDocumentFieldCodes = new Dictionary<int, HashSet<int>>();
                using (Stream stream = m_fnOpenDocumentFieldCodes()) {
                    using (BinaryReader reader = new BinaryReader(stream)) {
                        int nDocumentCount = reader.ReadInt32();
                        for (int i = 0; i < nDocumentCount; ++i) {
                            int nDocumentId = reader.ReadInt32();
                            int nAccessorCount = reader.ReadInt32();
                            HashSet<int> h = new HashSet<int>();
                            for (int j = 0; j < nAccessorCount; ++j)
                                h.Add(reader.ReadInt32());
                            // A document id appearing twice in the section makes Add throw.
                            m_dictDocumentFieldCodes.Add(nDocumentId, h);
                        }
                    }
                }
            }
        }

        internal ICollection<int> GetDocumentIds() {
            if (m_dictDocumentFieldCodes != null) {
                // Null until LoadDocumentFieldCodes has run.
                return m_dictDocumentFieldCodes.Keys;
            }
            return null;
        }

        public IList<string> GetFields() {
            return m_dictFieldCodes.Keys.ToList().AsReadOnly();
        }

        /// <summary>
        /// Gets the list of combined fields that are part of the field code data.
        /// </summary>
        public IList<string> GetCombinedFields() {
            return m_astrField.AsReadOnly();
        }

        public void Dispose() {
            // No stream is held between calls; dropping the reopen delegate makes later unloaded
            // lookups return empty results.
            m_fnOpenDocumentFieldCodes = null;
        }

        /// <summary>
        /// Determines whether this index is inconsistent with another index.
        /// Indexes are deemed inconsistent if the compatibility of all existing fields is not preserved.
        /// </summary>
        internal bool IsInconsistentWith(FieldManager other) {
            // This index's combined fields must be a prefix of the other's, position by position,
            // using ordinal comparison. Example: ["", "a"] is consistent with ["", "a", "b"] but
            // not with ["a", ""].
            if (m_astrField.Length > other.m_astrField.Length) {
                return true;
            }
            for (int i = 0; i < m_astrField.Length; ++i) {
                if (m_astrField[i] != other.m_astrField[i]) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets a mapping from field name to all accessors assigned to this field.
        /// For faster lookup.
        /// </summary>
        readonly Dictionary<string, int[]> m_dictFieldCodes;

        /// <summary>
        /// Gets the collection of combined fields.
        /// The field is associated with a single accessor (integer), which is just an index
        /// into this collection.
        /// </summary>
        readonly string[] m_astrField;

        /// <summary>
        /// Opens a stream positioned at the field codes assigned to the documents
        /// given in the header.
        /// </summary>
        Func<Stream> m_fnOpenDocumentFieldCodes;
        Dictionary<int, HashSet<int>> m_dictDocumentFieldCodes;

        /// <summary>
        /// Gets an empty array, for when a field is not found.
        /// </summary>
        static readonly int[] s_anEmptyFieldCodes = new int[0];
    }

    /// <summary>
    /// Provides the read/write accessor manager implementation that constructs a final field manager as needed.
    /// </summary>
    internal sealed class WritableFieldManager : IFinalFieldCodeManager, IDisposable {
        /// <summary>
        /// Initializes a new instance of the WritableFieldManager class
        /// that can store information in a writable index file in a specified directory.
        /// </summary>
        /// <param name="parameters">Parameters specifying how the index is to be created.</param>
        /// <exception cref="InvalidOperationException">Failed to initialize the object due to a sharing violation.</exception>
        public WritableFieldManager(IndexParameters parameters) {
            // Writing is allowed only when the index is being created. The stream stays open until
            // ComputeFinalFieldCodes or Dispose.
            Sytato.Utility.Verify.IsTrue(parameters.IndexMode == IndexMode.Create);
            m_stream = parameters.OpenStream(IndexComponent.FieldManager);

            m_dictField = new Dictionary<string, int>();
            // Code 0 starts out as the empty field. The empty string never gets a dictionary
            // entry; it is handled by m_nEmptyFieldIndex.
            m_listFieldData = new List<FieldData> {
                new FieldData("", m_nEmptyFieldIndex),  // reserve zero for empty fields
            };
            m_dictDocumentFieldCodes = new Dictionary<int, HashSet<int>>();
            m_bSortByFrequency = true;
        }

        /// <summary>
        /// Gets the (non-empty) combined field code for the field string that is code-able.
        /// The value 0 (zero) is reserved for empty fields (empty strings).
        /// </summary>
        /// <param name="strFields">A string containing one or more fields.</param>
        /// <returns>The field code corresponding to the string, or 0 (zero) if empty.</returns>
        /// <remarks>
        /// Do not use commas to separate multiple strings, since this use is reserved for future use.
        /// </remarks>
        /// <exception cref="InvalidOperationException">The method was not called on a WritableFieldManager instance.</exception>
        public int GetOrAddFieldCode(string strFields) {
            if (m_listFieldData == null) {
                throw new InvalidOperationException();
            }
            // Null, empty and whitespace-only strings all return the empty code and add nothing.
            if (string.IsNullOrEmpty(strFields)) {
                return m_nEmptyFieldIndex;
            }
            // Trim removes any surrounding whitespace, but splitting below is on spaces only, so
            // inner tabs stay inside a field.
            strFields = strFields.Trim();
            if (strFields.Length == 0) {
                return m_nEmptyFieldIndex;
            }

            // find existing index corresponding to this attribute string
            int nFieldCode;
            if (!m_dictField.TryGetValue(strFields, out nFieldCode)) {
                // unique fields
                var strCanonicalField = new Wintellect.PowerCollections.OrderedSet<string>(strFields.Split(s_achSpace, StringSplitOptions.RemoveEmptyEntries)).Join(" ");
                if (m_dictField.TryGetValue(strCanonicalField, out nFieldCode)) {
                    // the canonical form was already added; map this spelling to its code
                    m_dictField.Add(strFields, nFieldCode);
                }
                else {
                    // A new code equals the entry's list position before any sorting and is kept
                    // as OriginalIndex.
                    nFieldCode = m_listFieldData.Count; // zero-based index
                    FieldData d = new FieldData(strCanonicalField, nFieldCode);
                    m_listFieldData.Add(d);
                    m_dictField.Add(strCanonicalField, nFieldCode);
                    if (strCanonicalField != strFields) {
                        m_dictField.Add(strFields, nFieldCode);
                    }
                }
            }

            return nFieldCode;
        }

        /// <summary>
        /// Increments the specified code's frequency.
        /// </summary>
        /// <param name="nField">The zero-based index of an existing accessor code.</param>
        /// <param name="nCount">The amount by which to increment the frequency.</param>
        public void IncrementFieldFrequency(int nField, long nCount) {
            if (m_listFieldData == null) {
                throw new InvalidOperationException();
            }
            if (nField < 0 || nField >= m_listFieldData.Count) {
                throw new ArgumentOutOfRangeException("nField");
            }
            // Frequencies only grow; zero or negative increments are rejected.
            if (nCount <= 0) {
                throw new ArgumentOutOfRangeException("nCount");
            }
            FieldData d = m_listFieldData[nField];
            // FieldData is a class, so this updates the entry held in the list.
            d.Frequency += nCount;
        }

        /// <summary>
        /// Defines the combined fields assigned to the specified document or sub-document.
        /// </summary>
        /// <param name="nDocumentId">The (positive) identifier for the sub-document whose fields are being defined.</param>
        /// <param name="listFields">The field codes to be assigned to the sub-document.</param>
        public void AddDocumentFieldCode(int nDocumentId, IList<int> listFields) {
            // Document ids must be positive. Codes are not validated here.
            if (nDocumentId <= 0) {
                throw new ArgumentOutOfRangeException("nDocumentId");
            }

            // merge the fields into the document's set
            HashSet<int> setFields;
            if (m_dictDocumentFieldCodes.TryGetValue(nDocumentId, out setFields)) {
                // Repeated calls for one document merge codes. Stored codes are pre-final and are
                // remapped when written.
                setFields.AddRange(listFields);
            }
            else {
                setFields = new HashSet<int>(listFields);
                m_dictDocumentFieldCodes.Add(nDocumentId, setFields);
            }
        }

        /// <summary>
        /// Computes the final (canonical) accessors for the defined accessors resulting from calls to GetOrAddFieldCode and IncrementFieldAccessorFrequency,
        /// and saves the result of the computation.
        /// </summary>
        public void ComputeFinalFieldCodes() {
            // Runs only once; afterwards m_dictField is null and m_anFinalField is set.
            if (m_dictField == null || m_anFinalField != null) {
                throw new InvalidOperationException();
            }

            // create list of accessor indexes sorted by descending frequency
            // This must be stable if an index is going to be merged with another.
            if (m_bSortByFrequency) {
                // Ties are broken by OriginalIndex, which is unique, so the order is fully
                // determined even though List.Sort is unstable.
                m_listFieldData.Sort(new DecreasingFrequencyComparer());
            }

            // reverse the sort
            m_anFinalField = Enumerable.Range(0, m_listFieldData.Count).OrderBy(n => m_listFieldData[n].OriginalIndex).ToArray();

            // create a map from a field to all qualifying fields
            var mapFieldToFields = new SortedDictionary<string, OrderedSet<int>>();

            // Every combined code is listed under each single field it contains. Example: "a b"
            // appears under both "a" and "b".
            foreach (var pair in m_dictField) {
                foreach (var field in pair.Key.Split(s_achSpace, StringSplitOptions.RemoveEmptyEntries).Distinct()) {
                    var o = mapFieldToFields.GetOrAddValue(field);
                    o.Add(m_anFinalField[pair.Value]);
                }
            }

            // add the empty field, which the loop above cannot produce
            mapFieldToFields.Add("", new OrderedSet<int> { m_anFinalField[m_nEmptyFieldIndex] });

            // save data to store
            using (m_stream)
            using (BinaryWriter writer = new BinaryWriter(m_stream)) {
                // save the key lengths
                writer.Write(m_listFieldData.Count);

                // save the sorted, unique accessors
                foreach (FieldData d in m_listFieldData) {
                    // Written in sorted order, so a field's position in the file is its final
                    // code, which FieldManager uses as its array index.
                    writer.Write(d.CanonicalField);
                }

                // save field to field codes map
                writer.Write(mapFieldToFields.Count);
                // Keys are written in the SortedDictionary's default string order.
                foreach (var p in mapFieldToFields) {
                    writer.Write(p.Key);
                    writer.Write(p.Value.Count);
                    foreach (var i in p.Value) {
                        writer.Write(i);
                    }
                }

                // remap the document accessor map
                writer.Write(m_dictDocumentFieldCodes.Count);
                foreach (var p in m_dictDocumentFieldCodes) {
                    writer.Write(p.Key);   // key value
                    writer.Write(p.Value.Count);    // the array length
                    foreach (var i in p.Value) {
                        // Codes are written as int32, matching the 4-byte skip used when reading.
                        writer.Write(m_anFinalField[i]);
                    }
                }
            }
            // release all the resources that we no longer need
            DisposableUtility.Dispose(ref m_stream);
            // Clearing this state makes the building methods throw; only GetFinalFieldCode remains
            // usable.
            m_dictField = null;
            m_listFieldData = null;
            m_dictDocumentFieldCodes = null;
        }

        /// <summary>
        /// Gets the final accessor code for the specified 'unique' accessor.
        /// The caller must call ComputeFinalFieldCodes before calling this method.
        /// </summary>
        /// <param name="nField">A unique field code.</param>
        /// <returns>The canonical field code for the combined field.</returns>
        /// <exception cref="InvalidOperationException">The method was already called.</exception>
        public int GetFinalFieldCode(int nField) {
            // Usable only after ComputeFinalFieldCodes.
            if (m_anFinalField == null) {
                throw new InvalidOperationException();
            }
            if (nField < 0 || nField >= m_anFinalField.Length) {
                throw new ArgumentOutOfRangeException("nField");
            }
            return m_anFinalField[nField];
        }

        /// <summary>
        /// Releases resources allocated by this instance.
        /// </summary>
        public void Dispose() {
            DisposableUtility.Dispose(ref m_stream);
        }

        /// <summary>
        /// Performs the first phase of a compatible supplement by forcing all the fields in the source
        /// manager to be added to this manager preserving their index.
        /// </summary>
        internal void PrepareForCompatibleSupplement(FieldManager source) {
            Verify.IsNotNull(m_dictField);
            Verify.IsNotNull(source);

            source.LoadDocumentFieldCodes();
            // With frequency sorting off, ComputeFinalFieldCodes maps every code to itself, so the
            // source's numbering survives.
            m_bSortByFrequency = false;

            // The reserved empty entry is dropped only if nothing else was added, letting the
            // source's empty field take its own position.
            if (m_listFieldData.Count == 1 && m_nEmptyFieldIndex == 0 && m_listFieldData[m_nEmptyFieldIndex].CanonicalField == "") {
                m_listFieldData.Clear();
            }

            // add the other's fields in their original order to this one, preserving the identity relationship
            for (int nField = 0; nField < source.FieldCount; ++nField) {
                var strFields = source.GetFieldsForCode(nField);
                if (strFields == "") {
                    // and the empty field in the place where it should go
                    if (m_listFieldData.Count <= nField || m_listFieldData[nField].CanonicalField != "") {
                        if (m_listFieldData.Any(x => x.CanonicalField == "")) {
                            throw new InvalidOperationException("Failed to merge fields because the empty field exists at a different position in the two indexes");
                        }
                        if (m_listFieldData.Count != nField) {
                            throw new InvalidOperationException("Failed to merge fields because the empty field would displace an existing field");
                        }
                        m_listFieldData.Add(new FieldData(strFields, nField));
                        m_nEmptyFieldIndex = nField;
                    }
                }
                else {
                    // Source fields are already canonical, so each must receive the next code and
                    // match the source's. Example: source ["", "a", "b"] into a fresh manager
                    // yields "" at 0, "a" at 1, "b" at 2.
                    var r = GetOrAddFieldCode(strFields);
                    if (r != nField) {
                        throw new InvalidOperationException("Failed to merge fields because a merged field was assigned an inconsistent identifier");
                    }
                }
            }
        }

        /// <summary>
        /// Merges data from a source field manager to this one, converting nonzero
        /// values using a delegate.
        /// All combined field data is preserved, however it is remapped to
        /// new code identifiers.
        /// The two field managers may have differently-ordered field lists.
        /// Fields that are shared between the two managers and that
        /// have different identifiers are mapped to the identifier of
        /// the destination index (this object).
        /// </summary>
        /// <param name="source">The field manager from which to read.</param>
        /// <param name="fnConvertDocumentIdFromSourceToDestination">The function that performs the conversion from a source value to a destination value.</param>
        /// <param name="fnShouldSkipDocumentId">The function that ignores a source value (or null).</param>
        internal void Merge(FieldManager source, Func<int, int> fnConvertDocumentIdFromSourceToDestination, Func<int, bool> fnShouldSkipDocumentId) {
            Verify.IsNotNull(fnConvertDocumentIdFromSourceToDestination);

            // This also loads the source's document codes; without that, GetDocumentIds returns
            // null.
            PrepareForCompatibleSupplement(source);

            // remap all document-accessors assignments
            foreach (int n in source.GetDocumentIds()) {
                // A null skip predicate keeps every document.
                if (fnShouldSkipDocumentId == null || !fnShouldSkipDocumentId(n)) {
                    var r = fnConvertDocumentIdFromSourceToDestination(n);
                    var fc = source.GetFieldCodesForDocument(n);
                    // Source documents that convert to the same destination id have their codes
                    // combined.
                    if (!m_dictDocumentFieldCodes.ContainsKey(r)) {
                        m_dictDocumentFieldCodes.Add(r, new HashSet<int>(fc));
                    }
                    else {
                        m_dictDocumentFieldCodes[r].AddRange(fc);
                    }
                }
            }
        }

        /// <summary>
        /// Gets an array containing the single blank (space) character.
        /// </summary>
        static readonly char[] s_achSpace = new char[] { ' ' };

        class DecreasingFrequencyComparer : Comparer<FieldData> {
            public override int Compare(FieldData left, FieldData right) {
                // Frequencies are long, so they are compared rather than subtracted.
                if (left.Frequency > right.Frequency) {
                    return -1;
                }
                if (left.Frequency < right.Frequency) {
                    return +1;
                }
                // Both indexes are non-negative ints, so this subtraction cannot overflow.
                return left.OriginalIndex - right.OriginalIndex;
            }
        }

        [System.Diagnostics.DebuggerDisplay("{CanonicalField} {Frequency}")]
        sealed class FieldData {
            public FieldData(string strCanonicalField, int nOriginalIndex) {
                CanonicalField = strCanonicalField;
                OriginalIndex = nOriginalIndex;
            }

            public readonly string CanonicalField;
            public long Frequency;
            public readonly int OriginalIndex;
        }

        /// <summary>
        /// Mapping from accessor to sequence number
        /// </summary>
        Dictionary<string, int> m_dictField;

        /// <summary>
        /// An entry's position here is its code until ComputeFinalFieldCodes sorts the list.
        /// </summary>
        List<FieldData> m_listFieldData;

        Dictionary<int, HashSet<int>> m_dictDocumentFieldCodes;
        bool m_bSortByFrequency;

        /// <summary>
        /// Defaults to 0, matching the constructor's reserved entry; a merge can move it.
        /// </summary>
        int m_nEmptyFieldIndex;

        int[] m_anFinalField;

        Stream m_stream;
    }
}
