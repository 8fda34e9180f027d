using System;
using System.Collections.Generic;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Bible
{
    /// <summary>
    /// Specifies the context in which the Bible Reference Data Type should render verses. 
    /// </summary>
    public sealed class BibleRenderContext
    {
        readonly object m_context;

        /// <summary>
        /// Stored as given, not copied, so later changes to the caller's collection show through.
        /// </summary>
        readonly ICollection<BibleDataType> m_collPreferredDataTypes;

        /// <summary>
        /// Creates a BibleRenderContext.
        /// </summary>
        /// <param name="context">A user-specified context that controls how verses are rendered.</param>
        /// <param name="collPreferredDataTypes">Collection of BibleDataTypes that the user prefers verses to render in.</param>
        public BibleRenderContext( object context, ICollection<BibleDataType> collPreferredDataTypes )
        {
            // At least one preferred data type is required. Only the context may be null.
            if ( collPreferredDataTypes == null )
                throw new ArgumentNullException( "collPreferredDataTypes" );
            if ( collPreferredDataTypes.Count == 0 )
                throw new ArgumentException( "The collection must not be empty.", "collPreferredDataTypes" );

            m_context = context;
            m_collPreferredDataTypes = collPreferredDataTypes;
        }

        /// <summary>
        /// User-specified context that controls how verses are rendered.
        /// </summary>
        public object Context { get { return m_context; } }

        /// <summary>
        /// Collection of BibleDataTypes that the user prefers verses to render in.
        /// </summary>
        public ICollection<BibleDataType> PreferredDataTypes { get { return m_collPreferredDataTypes; } }

        /// <summary>
        /// Indicates whether the renderer should read the Context value
        /// and force rendering in a verse map other than the one determined
        /// by the localization.
        /// </summary>
        public bool ForceRenderVerseMapTitle { get; set; }

        /// <summary>
        /// Indicates to the renderer whether it is ok to add verse map names
        /// to references when the verse map doesn't match the localization.
        /// </summary>
        public bool CanRenderVerseMapTitle { get; set; }

        /// <summary>
        /// Indicates to the renderer whether or not alternative data types
        /// should be wrapped in reference parentheses.
        /// </summary>
        public bool CanRenderEquivalentVerses { get; set; }
    }
}
