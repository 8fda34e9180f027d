namespace Sytato.DataTypes.Specific
{
    using Globalization;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using Utility;
    
    public sealed class BhtBaseElementDataType : StringDataTypeBase
    {
        /// <summary>
        /// The suggestion graph is built once per process and is shared by every instance, since
        /// the value list is fixed.
        /// </summary>
        private static readonly Lazy<DirectedAcyclicWordGraph> s_lazyNormalizedValuesForSuggestions = new Lazy<DirectedAcyclicWordGraph>(GetNormalizedValuesForSuggestions);

        /// <summary>
        /// Several raw values can fold to the same key, which is why each key maps to a collection
        /// of references.
        /// </summary>
        private readonly Lazy<ReadOnlyDictionary<string, ReadOnlyCollection<BhtBaseElementReference>>> m_lazyNormalizedValueToReferencesMap;

        public static DataType Create(DataTypeManager dataTypeManager, string name)
        {
            BhtBaseElementDataType dataType = new BhtBaseElementDataType(name);
            dataType.Initialize();
            return dataType;
        }

        public new BhtBaseElementReference CreateReference(string baseElement)
        {
            return (BhtBaseElementReference)base.CreateReference(baseElement);
        }

        protected override StringReference TryCreateReferenceCore(string strValue)
        {
            return new BhtBaseElementReference(this, strValue);
        }

        // A URI is parsed like any other input, and a reference is not written to a URI through SaveToString:
        // Sytato.DataTypes' DataType does so for every type (ParseReferenceFromUriCore, RenderReferenceForUriCore).

        /// <summary>
        /// Gets all possible values for a BHT base element reference. This is useful for test code that can verify references loaded from disk.
        /// </summary>
        internal static ReadOnlyCollection<string> GetAllValues()
        {
            return ListUtility.CreateReadOnlyCollection(new[]
            {
                "[2ā]",
                "[3y]",
                "0+3y",
                "0-3y",
                "1n",
                "1n,0",
                "1w",
                "1w,0",
                "1y",
                "22",
                "2ā",
                "2ī",
                "2ō",
                "2ū",
                "2w",
                "2y",
                "3w",
                "3y",
                "3y+0",
                "3y+3y",
                "3y-0",
                "3y-1y",
            });
        }

        private BhtBaseElementDataType(string name)
            : base(name)
        {
            // The map is created lazily per instance because building it calls CreateReference on
            // this data type.
            m_lazyNormalizedValueToReferencesMap = new Lazy<ReadOnlyDictionary<string, ReadOnlyCollection<BhtBaseElementReference>>>(GetNormalizedValueToReferencesMap);
        }

        private static DirectedAcyclicWordGraph GetNormalizedValuesForSuggestions()
        {
            return DirectedAcyclicWordGraph.Create(GetAllValues().Select(x => NormalizeForSuggestion(x)));
        }

        private ReadOnlyDictionary<string, ReadOnlyCollection<BhtBaseElementReference>> GetNormalizedValueToReferencesMap()
        {
            // Grouping is needed because different values normalize to the same key: for example,
            // "[2ā]" and "2ā" both become "2a".
            return GetAllValues()
                .GroupBy(x => NormalizeForSuggestion(x))
                .ToDictionary(x => x.Key, x => x.Select(y => this.CreateReference(y)).ToReadOnlyCollection())
                .AsReadOnly();
        }

        /// <summary>
        /// Given a BHT base element, returns a normalized string suitable for the index in a <see cref="DirectedAcyclicWordGraph"/>.
        /// </summary>
        /// <param name="input">The input to normalize. Example: "[2ā]".</param>
        /// <returns>The normalized string. Example: "2a".</returns>
        public static string NormalizeForSuggestion(string input)
        {
            // Folding comes first so that accented letters turn into plain letters before
            // filtering. Brackets are then dropped, while '+', '-' and ',' stay, so "0+3y" and
            // "0-3y" remain distinct.
            string normalizedInput = StringFolder.Index.Fold(input);
            StringBuilder builder = new StringBuilder(normalizedInput.Length);

            foreach (char c in normalizedInput)
            {
                if (IncludeWhenNormalizingForSuggestion(c))
                    builder.Append(c);
            }

            return builder.ToString();
        }

        private static bool IncludeWhenNormalizingForSuggestion(char c)
        {
            return char.IsLetterOrDigit(c)
                || c == '+'
                || c == '-'
                || c == ',';
        }
    }
}
