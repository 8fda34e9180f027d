using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Sytato.SearchEngine
{
    /// <summary>
    /// Represents an autocomplete context whose location is in a text search query.
    /// </summary>
    public class TextCompleterContext : CompleterContext
    {
        /// <summary>
        /// Constructs a CompleterContext object with the specified completion text and context.
        /// </summary>
        /// <param name="completionText">Specifies the text that will be autocompleted, which will occur immediately after the given context.</param>
        /// <param name="queryContext">Specifies the query context.</param>
        public TextCompleterContext(string completionText, StringSegment queryContext)
            : this(ListUtility.CreateReadOnlyCollection<string>(), completionText, queryContext, queryContext)
        {
        }

        /// <summary>
        /// Constructs a CompleterContext object with the specified completion text and context.
        /// </summary>
        /// <param name="fieldNames">Specifies the field names that will be used to generate autocomplete suggestions.</param>
        /// <param name="completionText">Specifies the text that will be autocompleted, which will occur immediately after the given context.</param>
        /// <param name="queryContext">Specifies the query context without any preceding field names.</param>
        /// <param name="queryContextWithFields">Specifies the original query context, with any preceding field names.</param>
        public TextCompleterContext(IEnumerable<string> fieldNames, string completionText, StringSegment queryContext, StringSegment queryContextWithFields)
            : base(completionText, queryContext)
        {
            // FieldNames is declared never null. The two-argument constructor supplies an empty
            // collection.
            m_fieldNames = EnumerableUtility.ToReadOnlyCollection(fieldNames);
            // With no field names, the two-argument constructor passes the same segment for both
            // contexts, so QueryContextWithFields equals QueryContext.
            m_queryContextWithFields = queryContextWithFields;
        }

        /// <summary>
        /// Gets the list of field names for which to generate autocomplete suggestions.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        public ReadOnlyCollection<string> FieldNames => m_fieldNames;

        /// <summary>
        /// Gets the query context with the preceding field names, if any.
        /// </summary>
        public StringSegment QueryContextWithFields => m_queryContextWithFields;

        private readonly ReadOnlyCollection<string> m_fieldNames;
        private readonly StringSegment m_queryContextWithFields;
    }
}
