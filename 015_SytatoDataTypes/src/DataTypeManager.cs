/*
 * Builds one process-wide registry of data types from two embedded resources: an index that maps
 * entry names to a position and length inside a compressed data resource. From that data,
 * "classes.txt" pairs each data type name with a class name, and each class is matched to a
 * creator function fetched by reflection. Data types are created lazily on first lookup. Aliases
 * are read from "aliases.txt" only when first searched. LoadReference sends a "[type].[ref]"
 * string to the data type named before its first period.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
    /// <summary>
    /// Manages all of the data types.
    /// </summary>
    /// <remarks>
    /// Access this class's singleton instance with <see cref="Instance"/>.
    /// </remarks>
    [ObjectiveCVisible]
    public sealed class DataTypeManager
    {
        /// <summary>
        /// Gets the data type manager for this process.
        /// </summary>
        public static DataTypeManager Instance => s_instance;

        /// <summary>
        /// Gets the dictionary of data types by name.
        /// </summary>
        public ReadOnlyDictionary<string, DataType> DataTypes => m_dictDataTypesReadOnly;

        /// <summary>
        /// Gets the data type recognized by the specified alias.
        /// </summary>
        /// <param name="strAlias">The alias.</param>
        /// <returns>The data type, or null if no data type with that alias is found.</returns>
        public DataType FindDataTypeByAlias(string strAlias)
        {
            int i;
            // The first call loads the alias list. The binary search uses ordinal case-insensitive
            // order, so "aliases.txt" must be sorted that way for matches to be found. A result of
            // zero or less is treated as no match; otherwise i indexes the matching pair.
            if (ListUtility.BinarySearchForKey(m_listAliasToDatatype.Value, strAlias, (pairFirst, strKey) => string.Compare(pairFirst.First, strKey, StringComparison.OrdinalIgnoreCase), out i) <= 0)
                return null;
            // The pair's second value is a data type name, and looking it up through the
            // dictionary creates that data type if it has not been created yet.
            return m_dictDataTypesReadOnly[m_listAliasToDatatype.Value[i].Second];
        }

        /// <summary>
        /// Loads a reference using the specified string.  The reference should be of the form:
        /// "[type].[ref]".
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>The reference.</returns>
        /// <exception cref="ArgumentNullException">Argument is null.</exception>
        /// <exception cref="FormatException">Invalid format.</exception>
        /// <remarks>
        /// The method looks for a period as the delimiter.
        /// </remarks>
        public DataTypeReference LoadReference(string str)
        {
            if (str == null)
                throw new ArgumentNullException(nameof(str));

            int index = str.IndexOf('.');

            // A period at position 0, or no period at all, skips the lookup and ends in
            // FormatException. For "kjv.GEN.1.1" the index is 3 and the name is "kjv". The whole
            // string, prefix included, is then handed to that data type's LoadReference.
            if (index > 0)
            {
                string strDataTypeName = str.Substring(0, index);

                DataType dataType;
                if (m_dictDataTypesReadOnly.TryGetValue(strDataTypeName, out dataType))
                    return dataType.LoadReference(str);
            }

            throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", str));
        }

        private DataTypeManager()
        {
            using (LogUtility.TimedInfo(Log, "Initializing data type manager."))
            {
                // Use reflection to access some internal methods so that we don't have to provide
                // extra public methods.
                const string DataTypeClassRegistryName = "Sytato.DataTypes.Internal.DataTypeClassRegistry";
                // Finds the internal registry's GetCreators method by name, so the creators stay
                // reachable without a public entry point.
                MethodInfo getCreatorsMethodInfo = Assembly.Load(new AssemblyName("Sytato.DataTypes")).GetType(DataTypeClassRegistryName).GetMethod("GetCreators");
                if (getCreatorsMethodInfo == null)
                    throw new InvalidOperationException($"Failed to find {DataTypeClassRegistryName}.GetCreators method.");

                // GetCreators is invoked as a static method with no arguments. It yields a map
                // from class name to a creator that takes this manager and a data type name.
                Dictionary<string, Func<DataTypeManager, string, DataType>> mapNameToCreator = (Dictionary<string, Func<DataTypeManager, string, DataType>>)getCreatorsMethodInfo.Invoke(null, Array.Empty<object>());

                // load the data type index
                m_compressedInfos = new Dictionary<string, CompressedEntry>();

                using (Stream stm = DataTypeAssemblies.Info.GetManifestResourceStream("Sytato.DataTypes.DataTypes.idx"))
                {
                    Verify.IsNotNull(stm);
                    using (BinaryReader reader = new BinaryReader(stm))
                    {
                        // The index layout is an Int32 count, then for each entry a string key, an
                        // Int32 position and an Int32 length. Object initializers run in source
                        // order, so Position is read before Length, matching that layout. A
                        // repeated key overwrites the earlier entry.
                        int count = reader.ReadInt32();
                        for (int i = 0; i < count; i++)
                            m_compressedInfos[reader.ReadString()] = new CompressedEntry { Position = reader.ReadInt32(), Length = reader.ReadInt32() };
                    }
                }

                // load the data type list
                var listClasses = new List<Pair<string, string>>();

                var cache = new StringCache();
                using (var stm = GetDataTypeInfoStream("classes.txt"))
                {
                    using (var stmr = new StreamReader(stm))
                    {
                        string strLine;
                        while ((strLine = stmr.ReadLine()) != null)
                        {
                            // Each line is a name, a tab, then a class name. A line with no tab
                            // makes iTab -1, and Substring(0, -1) throws.
                            int iTab = strLine.IndexOf('\t');
                            listClasses.Add(new Pair<string, string>(strLine.Substring(0, iTab), cache.GetOrAdd(strLine.Substring(iTab + 1))));
                        }
                    }
                }

                // process the data type list, hooking up the corresponding creators
                var mapNameToLazyDataType = new Dictionary<string, LazyObject<DataType>>();

                for (int i = 0; i < listClasses.Count; i++)
                {
                    var strDataTypeName = listClasses[i].First;
                    var strDataTypeClass = listClasses[i].Second;
                    // Every listed class must have a creator, and this is checked here at startup
                    // even though the data types themselves are built later.
                    var creator = mapNameToCreator.GetValueOrDefault(strDataTypeClass);
                    if (creator == null)
                        throw new InvalidOperationException(StringUtility.FormatInvariant("Data type class {0} not supported", strDataTypeClass));

                    // Add throws on a duplicate data type name. The closure captures locals
                    // declared inside the loop body, so each lazy entry keeps its own name, class
                    // and creator.
                    mapNameToLazyDataType.Add(strDataTypeName, new LazyObject<DataType>(() =>
                    {
                        Log.Debug("Creating data type {0} ({1}).", strDataTypeName, strDataTypeClass);
                        return creator(this, strDataTypeName);
                    }));
                }

                m_dictDataTypesReadOnly = new ReadOnlyDictionary<string, DataType>(new OurDataTypeDictionary(mapNameToLazyDataType));

                // load the aliases later
                m_listAliasToDatatype = new LazyObject<List<Pair<string, string>>>(() =>
                {
                    // Each line of "aliases.txt" is an alias, a tab, then a data type name. The
                    // file is read in order, so its sort order is the order the binary search
                    // relies on.
                    var list = new List<Pair<string, string>>();

                    using (var stm = GetDataTypeInfoStream("aliases.txt"))
                    {
                        using (var stmr = new StreamReader(stm))
                        {
                            string strLine;
                            while ((strLine = stmr.ReadLine()) != null)
                            {
                                int iTab = strLine.IndexOf('\t');
                                list.Add(new Pair<string, string>(strLine.Substring(0, iTab), strLine.Substring(iTab + 1)));
                            }
                        }
                    }

                    // The list lives as long as the manager, so its spare capacity is released.
                    list.TrimExcess();
                    return list;
                });
            }
        }

        /// <summary>
        /// Read-only view over the lazy entries. TryGetValue and enumeration force creation of the
        /// data types they touch, while Count and Keys do not.
        /// </summary>
        private sealed class OurDataTypeDictionary : ReadOnlyDictionaryBase<string, DataType>
        {
            public OurDataTypeDictionary(Dictionary<string, LazyObject<DataType>> dict)
            {
                m_dict = dict;
            }

            public override int Count => m_dict.Count;

            public override bool TryGetValue(string key, out DataType value)
            {
                LazyObject<DataType> lazy;
                if (m_dict.TryGetValue(key, out lazy))
                {
                    value = lazy.Value;
                    return true;
                }

                value = null;
                return false;
            }

            public override ICollection<string> Keys => m_dict.Keys;

            /// <summary>
            /// Enumerating the dictionary creates every data type in it.
            /// </summary>
            public override IEnumerator<KeyValuePair<string, DataType>> GetEnumerator()
            {
                foreach (var kvp in m_dict)
                    yield return new KeyValuePair<string, DataType>(kvp.Key, kvp.Value.Value);
            }

            readonly Dictionary<string, LazyObject<DataType>> m_dict;
        }

        internal Stream GetDataTypeInfoStream(string path)
        {
            // An unknown path returns null instead of throwing.
            if (!m_compressedInfos.TryGetValue(path, out CompressedEntry entry))
                return null;

            // Length is used both as the buffer capacity and as the number of decompressed bytes
            // to copy, so it is the uncompressed size.
            var mem = new MemoryStream(entry.Length);
            // Each call opens its own resource stream, so concurrent calls share no stream
            // position.
            using (var dfltstm = DataTypeAssemblies.Info.GetManifestResourceStream("Sytato.DataTypes.DataTypes.dat"))
            {
                Verify.IsNotNull(dfltstm);
                dfltstm.Seek(entry.Position, SeekOrigin.Begin);

                using (var stm = new DeflateStream(dfltstm, CompressionMode.Decompress))
                    StreamUtility.CopyStream(stm, mem, entry.Length);
            }

            // The stream is rewound so callers read the decompressed entry from its start.
            mem.Position = 0;
            return mem;
        }

        /// <summary>
        /// Static initializers run in textual order, so Log is assigned before s_instance runs the
        /// constructor that logs through it.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("DataTypeManager");
        private static readonly DataTypeManager s_instance = new DataTypeManager();
        /// <summary>
        /// Maps an entry path such as "classes.txt" to its location in the compressed resource.
        /// </summary>
        private readonly Dictionary<string, CompressedEntry> m_compressedInfos;

        /// <summary>
        /// Alias-to-data-type-name pairs, loaded on first alias lookup.
        /// </summary>
        private readonly LazyObject<List<Pair<string, string>>> m_listAliasToDatatype;
        private readonly ReadOnlyDictionary<string, DataType> m_dictDataTypesReadOnly;

        /// <summary>
        /// Position is a byte offset into the compressed resource; Length is the decompressed byte
        /// count.
        /// </summary>
        private struct CompressedEntry
        {
            public int Length;
            public int Position;
        }
    }
}
