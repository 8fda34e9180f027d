using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Sytato.DataTypes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    /// <summary>
    /// Defines a query to be executed by the KeyLinkManager.
    /// </summary>
    public sealed class KeyLinkQuery
    {
        /// <summary>
        /// A reference query leaves Headword and HeadwordLanguage null; exactly one of the two
        /// query kinds is set by either public constructor.
        /// </summary>
        public KeyLinkQuery(DataTypeReference reference)
        {
            if (reference == null)
                throw new ArgumentNullException("reference");
            // Generic references carry no specific data type to link on, so they are rejected here
            // rather than failing later in the search.
            if (reference.DataType.IsGeneric)
                throw new ArgumentException("Cannot KeyLink on generic references; use KeyLinkManager.FindBestMilestoneRange instead.");

            this.Reference = reference;
        }

        /// <summary>
        /// A headword query leaves Reference null.
        /// </summary>
        public KeyLinkQuery(string strHeadword, LanguageName language)
        {
            if (string.IsNullOrEmpty(strHeadword))
                throw new ArgumentException("Headword cannot be null or empty.", "strHeadword");
            // The language picks which dictionaries are searched, so a neutral language would give
            // no dictionary set to look in.
            if (language == LanguageName.Neutral)
                throw new ArgumentException("Headword language cannot be neutral.", "language");

            this.Headword = strHeadword;
            // Stored as nullable so that a null HeadwordLanguage marks a reference query rather
            // than a headword query.
            this.HeadwordLanguage = language;
        }

        /// <summary>
        /// The reference to use for the query.
        /// </summary>
        public DataTypeReference Reference { get; private set; }

        /// <summary>
        /// The headword to search for.
        /// </summary>
        public string Headword { get; private set; }

        /// <summary>
        /// The language of text of the headword.
        /// This is used to determine the set of dictionaries to search to find the specified headword.
        /// </summary>
        public LanguageName? HeadwordLanguage { get; private set; }

        /// <summary>
        /// The maximum number of results to return if we have a choice.
        /// Null means no limit other than the number of resources ingested in your library.
        /// </summary>
        public int? ResultLimit { get; set; }

        /// <summary>
        /// Filters the search to a certain class of resources, such as all of the original languages.
        /// ResourceIdLimit takes precedence over ResourceLimit, so if both ResourceIdLimit and
        ///   ResourceLimit are set, ResourceIdLimit will be used and ResourceLimit ignored.
        /// </summary>
        public ResourceFilter ResourceLimit { get; set; }

        /// <summary>
        /// Filters the search to a particular set of resources. Generally for Dictionary-to-Bible linking.
        /// ResourceIdLimit takes precedence over ResourceLimit, so if both ResourceIdLimit and
        ///   ResourceLimit are set, ResourceIdLimit will be used and ResourceLimit ignored.
        /// </summary>
        public ICollection<string> ResourceIdLimit { get; set; }

        /// <summary>
        /// The id of the resource that this query is originating from.
        /// </summary>
        public string SourceResourceId { get; set; }

        /// <summary>
        /// Allows the user to attempt to "force" a key link.
        /// For a given reference, this specifies the range we should use rather than trying to find one automatically.
        /// Because we are skipping the process of trying to back off to a range that matches the global set or a range that
        /// has a KeyLink, it is entirely possible that there will be no results.
        /// Note that using OverrideReference precludes using ResourceLimit, but you can still filter on ResourceIdLimit
        ///   although the only time doing so makes any sense at all is if you only pass in one resource id.
        /// </summary>
        public DataTypeReference OverrideReference { get; set; }

        /// <summary>
        /// The other (more effective) way to use OverrideReference, this allows you to specify the list of resource ids
        ///   to use directly.
        /// </summary>
        public ReadOnlyCollection<string> OverrideResourceIds { get; set; }

        public KeyLinkQuery Clone()
        {
            // Shallow copy: the reference, collections and filter are shared with the source
            // query, so mutating a shared collection affects both queries. The private constructor
            // is used so the constructor checks are skipped and a headword query and a reference
            // query copy alike.
            return new KeyLinkQuery()
            {
                OverrideReference = this.OverrideReference,
                OverrideResourceIds = this.OverrideResourceIds,
                ResourceLimit = this.ResourceLimit,
                ResourceIdLimit = this.ResourceIdLimit,
                Reference = this.Reference,
                ResultLimit = this.ResultLimit,
                SourceResourceId = this.SourceResourceId,
                Headword = this.Headword,
                HeadwordLanguage = this.HeadwordLanguage,
            };
        }

        /// <summary>
        /// Only used by Clone; it skips validation, which is acceptable there because the copied
        /// values already passed a public constructor.
        /// </summary>
        private KeyLinkQuery() { }
    }
}
