using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.DigitalLibrary.Resources;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Holds static methods related to biblical functionality.
    /// </summary>
    public static class BibleUtility
    {
        private static readonly Logger Log = LogManager.GetLogger("BibleUtility");

        /// <summary>
        /// A list of hard-coded info associating $(ResourceId) with $(USLanguageShortName)s for Bibles.
        /// </summary>
        /// <remarks>
        /// This is required since we don't have full Verse-to-Charset mapping for Greek and Hebrew Bibles.
        /// This information is typically auto-populated in $(ResourceContentChunk)s in $(Content) table,
        /// but the BibleSet and THEMEBIBG are Strongs hybrid Bibles, which don't have that. Hopefully in the
        /// future, we'll have language in the $(ResourceContentChunk) and we can delete this info.
        /// </remarks>
        private static readonly ReadOnlyDictionary<string, LanguageName> s_dictBibleLanguages = new Dictionary<string, LanguageName>
        {
            { "LLS:1.0.150",  new LanguageName("en")  }, // BibleSet /MBA
            { "LLS:1.0.200",  new LanguageName("he")  }, // THEMEBIBH
            { "LLS:1.0.201",  new LanguageName("he")  }, // [THEMEBIBC] // MHB2013 / EBHB2013
            { "LLS:1.0.211",  new LanguageName("he")  }, // THEMEBIBAK
            { "LLS:1.0.212",  new LanguageName("he")  }, // COPHEBIBLC
            { "LLS:1.0.300",  new LanguageName("el")  }, // THEMEBIBG
            { "LLS:1.0.329",  new LanguageName("el")  }, // WGS
            { "LLS:1.0.332",  new LanguageName("el")  }, // KATHOLIKI
            { "LLS:1.0.333",  new LanguageName("el")  }, // GNTBibleSocCOP
            { "LLS:1.0.339",  new LanguageName("el")  }, // MOM
            { "LLS:1.0.511",  new LanguageName("nl")  }, // STABET2010
            { "LLS:1.0.215",  new LanguageName("ceb") }, // ARN
            { "LLS:1.0.500",  new LanguageName("es")  }, // SBIAS
            { "LLS:1.0.660",  new LanguageName("pt")  }, // OLESP / OLESPNT
            { "LLS:1.0.1202", new LanguageName("en")  }, // NIRV
            { "LLS:1.0.5004", new LanguageName("tn")  }, // NSOTA2015
            { "LLS:1.0.5010", new LanguageName("af")  }, // BSA2020
        }.AsReadOnly();

        /// <summary>
        /// A list of Greek Bibles that should always be excluded from use as the preferred Bible.
        /// </summary>
        private static readonly ReadOnlyCollection<string> s_collExcludedGreekBibles = new List<string>
        {
            "LLS:1.0.3025" // THEMEBIBGRAM
        }.AsReadOnly();


        /// <summary>
        /// A list of Hebrew Bibles that should always be excluded from use as the preferred Bible.
        /// </summary>
        private static readonly ReadOnlyCollection<string> s_collExcludedHebrewBibles = new List<string>
        {
            "LLS:HB-MHBNT" // A crappy version of the Hebrew New Testament. 	
        }.AsReadOnly();

        /// <summary>
        /// Resource ids listed here are not Bibles even when catalogued as one; GetNonBibles hands
        /// this list to callers so they can skip them.
        /// </summary>
        private static readonly ReadOnlyCollection<string> s_listNonBibles = ListUtility.AsReadOnly(
            new string[]
            {
                "LLS:THEMEBIBTA" // This is a translation memory thingy and not a bible.
            });

        /// <summary>
        /// Attempts to find an installed Greek Bible that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <returns>A resource that is a Greek Bible that contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredGreekBible(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference)
        {
            // A null trait means no trait filter, so any Greek Bible in the catalog qualifies.
            return GetPreferredGreekBibleSupportingTrait(state, libraryCatalog, keyLinkManager, reference, null);
        }

        /// <summary>
        /// Attempts to find an installed Greek Bible that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <param name="strTrait">The trait that must be supported</param>
        /// <returns>A resource that is a Greek Bible that contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredGreekBibleSupportingTrait(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference, string strTrait)
        {
            // Greek is matched by the bare "el" code, and the ids in s_collExcludedGreekBibles are
            // removed from the candidates before the search.
            return GetPreferredBibleWithLanguage(state,
                                                 libraryCatalog,
                                                 keyLinkManager,
                                                 reference,
                                                 new LanguageName("el"),
                                                 s_collExcludedGreekBibles,
                                                 strTrait);
        }

        /// <summary>
        /// Attempts to find an installed Hebrew Bible that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <returns>A resource that is a Hebrew Bible that contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredHebrewBible(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference)
        {
            // A null trait means no trait filter, so any Hebrew Bible in the catalog qualifies.
            return GetPreferredHebrewBibleSupportingTrait(state, libraryCatalog, keyLinkManager, reference, null);
        }

        /// <summary>
        /// Attempts to find an installed Hebrew Bible that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <param name="strTrait">The trait that must be supported</param>
        /// <returns>A resource that is a Hebrew Bible that contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredHebrewBibleSupportingTrait(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference, string strTrait)
        {
            // Hebrew is matched by the bare "he" code, and the ids in s_collExcludedHebrewBibles
            // are removed from the candidates before the search.
            return GetPreferredBibleWithLanguage(state,
                                                 libraryCatalog,
                                                 keyLinkManager,
                                                 reference,
                                                 new LanguageName("he"),
                                                 s_collExcludedHebrewBibles,
                                                 strTrait);
        }

        /// <summary>
        /// Attempts to find an installed Bible that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <returns>A resource that is a Bible that contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredBible(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference)
        {
            // No fields are requested because only RecordId is read, and no language or exclusion
            // filter applies here.
            var seqBibleRecordIds = libraryCatalog.GetResourcesByResourceType("text.monograph.bible", 
                                                                              ResourceFieldSet.None
                                                                              ).Select(delegate(ResourceInfo info)
                                                                                       {
                                                                                           return info.RecordId;
                                                                                       }
                                                                              ).ToList();

            // The record ids are materialized with ToList so the key-link query gets a fixed
            // candidate set rather than re-running the catalog query.
            return GetPreferredResourceForReference(state, keyLinkManager, reference, seqBibleRecordIds);
        }

        /// <summary>
        /// Attempts to find an installed Bible with a specified language that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <param name="language">The &lt;see cref="LanguageName"/> to find.</param>
        /// <returns>A resource that is a Bible that both has content in the specified language and contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredBibleWithRegionIndependentLanguage(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference, LanguageName language)
        {
            //  Original implementation expected only an ISO-639 code (language) but not complete LanguageName (language-region).

            return GetPreferredBibleWithLanguage(state, libraryCatalog, keyLinkManager, reference, new LanguageName(language.Language));
        }
        
        /// <summary>
        /// Attempts to find an installed Bible with a specified language that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <param name="language">The &lt;see cref="LanguageName"/> to find.</param>
        /// <returns>A resource that is a Bible that both has content in the specified language and contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredBibleWithLanguage(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference, LanguageName language)
        {
            // Language matching is exact equality on LanguageName, so a language-region name will
            // not match a Bible whose language has no region.
            return GetPreferredBibleWithLanguage(state, libraryCatalog, keyLinkManager, reference, language, null);
        }
        
        /// <summary>
        /// Attempts to find an installed Bible with a specified language that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <param name="language">The &lt;see cref="LanguageName"/> to find.</param>
        /// <param name="seqExcludeResources">A collection of strings (Resource Ids) that should not be considered</param>
        /// <returns>A resource that is a Bible that both has content in the specified language and contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredBibleWithLanguage(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference, LanguageName language, IEnumerable<string> seqExcludeResources)
        {
            return GetPreferredBibleWithLanguage(state, libraryCatalog, keyLinkManager, reference, language, seqExcludeResources, null);
        }

        /// <summary>
        /// Attempts to find an installed Bible with a specified language that contains a verse matching <paramref name="reference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="libraryCatalog"></param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">A <see cref="BibleReference"/> specifying what verse or passage should be found.</param>
        /// <param name="language">The &lt;see cref="LanguageName"/> to find.</param>
        /// <param name="seqExcludeResources">A collection of strings (Resource Ids) that should not be considered</param>
        /// <param name="strTrait">The trait that must be supported</param>
        /// <returns>A resource that is a Bible that both has content in the specified language and contains a match for <paramref name="reference"/>,
        /// or null if no resource was found that contains a match.</returns>
        public static Resource GetPreferredBibleWithLanguage(IWorkState state, LibraryCatalog libraryCatalog, KeyLinkManager keyLinkManager, DataTypeReference reference, LanguageName language, IEnumerable<string> seqExcludeResources, string strTrait)
        {
            var seqBibleRecordIds = libraryCatalog.GetResourcesByResourceType("text.monograph.bible",
                                                                              new ResourceFieldSet(ResourceField.Languages, ResourceField.ResourceId, ResourceField.Traits)
                                                                              ).Where(delegate(ResourceInfo info)
                                                                                      {
                                                                                          // Languages and ResourceId must be in the field set
                                                                                          // because GetLanguageForBible throws without them;
                                                                                          // Traits is needed for the trait test.
                                                                                          return GetLanguageForBible(info) == language && (strTrait == null || info.Traits.Contains(strTrait));
                                                                                      })
                                                                               .Select(delegate(ResourceInfo info)
                                                                                      {
                                                                                          return info.RecordId;
                                                                                      }
                                                                              ).ToList();

            // Exclusions are mapped from resource ids to record ids; ids that are not in the
            // catalog are skipped and removing an absent record id has no effect.
            if (seqExcludeResources != null)
            {
                foreach (var info in libraryCatalog.GetResourceInfos(seqExcludeResources, ResourceFieldSet.None))
                {
                    seqBibleRecordIds.Remove(info.RecordId);
                }
            }

            // An empty candidate list still goes to the key-link query, which is expected to find
            // nothing and return null.
            return GetPreferredResourceForReference(state, keyLinkManager, reference, seqBibleRecordIds);
        }

        /// <summary>
        /// Converts a <see cref="BibleReference"/> to a string that matches the contents of a Bible resource.
        /// </summary>
        /// <param name="resource">A &lt;see cref="Resource"/> to convert the refrence to a string.</param>
        /// <param name="reference">A <see cref="BibleReference"/> to convert to a string.  The <paramref name="reference"/> must be valid in the Bible.</param>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <returns>A <see cref="String"/> that represents just the content of the specified Bible resource for the specified <paramref name="reference"/>.</returns>
        /// <remarks>
        /// <para>
        /// Currently, this method only works with Bible resources.
        /// </para>
        /// </remarks>
        public static string GetBibleTextForReference(this Resource resource, DataTypeReference reference, IWorkState state)
        {
            return GetBibleTextForReference(resource, reference, null, state);
        }

        /// <summary>
        /// Converts a <see cref="BibleReference"/> to a string that matches the contents of a Bible resource.
        /// </summary>
        /// <param name="resource">A &lt;see cref="Resource"/> to convert the refrence to a string.</param>
        /// <param name="reference">A <see cref="BibleReference"/> to convert to a string.  The <paramref name="reference"/> must be valid in the Bible.</param>
        /// <param name="settings">A &lt;see cref="ResourceRichTextSettings"/> to pass along to the <see cref="ITextRange.GetRichTextContent(IWorkState)"/> method.</param>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <returns>A <see cref="String"/> that represents just the content of the specified Bible resource for the specified <paramref name="reference"/>.</returns>
        /// <remarks>
        /// <para>
        /// Currently, this method only works with Bible resources.
        /// </para>
        /// </remarks>
        public static string GetBibleTextForReference(Resource resource, DataTypeReference reference, ResourceRichTextSettings settings, IWorkState state)
        {
            // UntilCanceled stops producing text ranges once the work state is canceled, so a
            // canceled call can return partial text.
            var elementsInRichText = ResourceUtility.CreateTextRangesFromReference(resource, reference).UntilCanceled(state)
                                                    .SelectMany(tr => tr.GetRichTextContent(settings, state));

            // Only rich-text elements inside "bible" fields are kept, which drops headings, notes
            // and other non-verse content before conversion.
            var biblifyFilter = new RichTextIncludeFieldsFilter
                {
                    Fields =
                        {
                            "bible"
                        }
                };

            // The filter runs over the lazy sequence, so text ranges are produced only when the
            // plain-text conversion enumerates them.
            var biblifiedText = biblifyFilter.Execute(elementsInRichText);

            return RichTextToPlainText.Convert(biblifiedText);
        }

        /// <summary>
        /// Same "bible" field filtering as GetBibleTextForReference, applied to one milestone's
        /// text range without passing rich-text settings.
        /// </summary>
        public static string GetBibleTextForMilestone(this ResourceMilestone milestone, IWorkState state)
        {
            var biblifyFilter = new RichTextIncludeFieldsFilter
            {
                Fields =
                {
                    "bible"
                }
            };

            IEnumerable<RichTextElement> elementsInRichText = biblifyFilter.Execute(milestone.TextRange.GetRichTextContent(state));
            return RichTextToPlainText.Convert(elementsInRichText);
        }

        /// <summary>
        /// Gets the language that is likely in the specific Bible based on data in the resource.
        /// </summary>
        /// <param name="resource">The &lt;see cref="ResourceInfo"/> to get the language for.</param>
        /// <returns>A &lt;see cref="LanguageName"/> that is likely the primary language of the Bible.</returns>
        public static LanguageName GetLanguageForBible(this ResourceInfo resource)
        {
            // Both fields are required: ResourceId for the lookup in s_dictBibleLanguages and
            // Languages for the fallback.
            if (resource.Fields.Fields.Contains(ResourceField.Languages) == false
                ||
                resource.Fields.Fields.Contains(ResourceField.ResourceId) == false
                )
            {
                throw new ArgumentException("value must contain the Languages and ResourceId ResourceFields.", "resource");
            }

            // The hard-coded table wins over catalog data; otherwise the first catalog language is
            // used, or the default LanguageName if there is none.
            var languageName = s_dictBibleLanguages.GetValueOrDefault(resource.ResourceId, resource.Languages.FirstOrDefault());

            // We don't know the proper language name, but we don't want to return Neutral, so return
            // en-US instead.
            if (languageName == LanguageName.Neutral)
            {
                // Neutral is replaced by "en", so a Bible with no language data is treated as
                // English in language matching.
                Log.Warn("Neutral Language found for bible {0}. Using English.", resource.ResourceId);
                languageName = new LanguageName("en");
            }
            return languageName;
        }

        public static ReadOnlyCollection<string> GetNonBibles()
        {
            return s_listNonBibles;
        }

        /// <summary>
        /// Gets a preferred <see cref="Resource"/> given a <see cref="DataTypeReference"/>.
        /// </summary>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="keyLinkManager"></param>
        /// <param name="reference">The &lt;see cref="DataTypeReference"/> to look up a resource for.</param>
        /// <param name="seqRecordIds">A collection of &lt;see cref="long"/>s containing the Record Ids of the resources to limit the search to.</param>
        /// <returns>The preferred resource or null if no resource could be found.</returns>
        /// <remarks>
        /// <para>
        /// Since there may not be a resource available (based on the filter) for the specified <paramref name="reference"/>,
        /// or all available resources do not allow full access, the method may return null.
        /// </para>
        /// </remarks>
        private static Resource GetPreferredResourceForReference(IWorkState state, KeyLinkManager keyLinkManager, DataTypeReference reference, IEnumerable<long> seqRecordIds)
        {
            // ResultLimit of 1 means only the primary destination matters; ranking among the
            // candidates is left to the key-link manager.
            var query = new KeyLinkQuery(reference)
            {
                ResultLimit = 1,
                ResourceLimit = new ResourceFilter
                {
                    IncludeRules = new ResourceFilterRules { RecordIds = seqRecordIds }
                }
            };
            var keyLinkDestination = keyLinkManager.GetPrimaryKeyLinkDestination(state, query);

            // A null destination means no candidate resource contains the reference.
            if (keyLinkDestination == null) return null;

            return keyLinkDestination.Resource;
        }

        /// <summary>
        /// Gets the name of a preferred Bible and converts a collection of <see cref="BibleReference"/>s to match that Bible's versification,
        /// or null if a preferred Bible could not be found that contains all the references.
        /// </summary>
        /// <param name="strBibleResourceId">The ResourceId string that should be used to convert references.</param>
        /// <param name="seqReferences">A sequence of <see cref="BibleReference"/>s to convert.</param>
        /// <param name="bAllowChooseNewBible">Whether a new Bible can automatically be chosen, or whether the passed
        /// in value must be used.</param>
        /// <param name="resourceLists">A non-null <see cref="ResourceLists"/> instance.</param>
        /// <param name="managerVersified"></param>
        /// <param name="catalog"></param>
        /// <param name="state">The &lt;see cref="WorkState"/> to observe while working.</param>
        /// <param name="strFinalBibleResourceId">Resource Id of the preferred Bible, or null if the preferred Bible could not be found.</param>
        /// <param name="listFinalReferences">The converted references.</param>
        public static void GetBibleAndConvertedReferences(string strBibleResourceId,
                                                          IEnumerable<BibleReference> seqReferences,
                                                          bool bAllowChooseNewBible,
                                                          LibraryCatalog catalog,
                                                          VersifiedResourceManager managerVersified,
                                                          ResourceLists resourceLists,
                                                          IWorkState state,
                                                          out string strFinalBibleResourceId,
                                                          out ReadOnlyCollection<BibleReference> listFinalReferences)
        {
            // A null Bible id is allowed only when a new Bible may be chosen, because otherwise
            // there is nothing to convert to.
            if (seqReferences == null) throw new ArgumentNullException("seqReferences");
            if (strBibleResourceId == null && !bAllowChooseNewBible) throw new ArgumentException("No bible provided, but not allowed to choose new one.");

            // Both outputs start as null so every early return, including on cancellation, reports
            // that no Bible was found.
            strFinalBibleResourceId = null;
            listFinalReferences = null;

            // The references are copied to a list because they are enumerated more than once: for
            // conversion and for the search.
            IList<BibleReference> listReferences = seqReferences.ToList();

            // References of zero count have no versification, so we should just return right away
            if (listReferences.Count == 0)
            {
                // For an empty input the given Bible id is returned unchanged, even if it is null,
                // together with an empty list.
                strFinalBibleResourceId = strBibleResourceId;
                listFinalReferences = listReferences.AsReadOnly();
                return;
            }

            // A new Bible is searched for only if allowed and only if the given Bible does not
            // work out below.
            bool bSelectNewBible = bAllowChooseNewBible;

            #region Try to use existing Bible

            if (strBibleResourceId != null)
            {
                BibleDataType dtConvertTo = GetBibleDataTypeForBible(strBibleResourceId, managerVersified);

                // This could happen if the Bible is missing the The BibleDataType, which is an error 
                if (dtConvertTo != null)
                {
                    // References that cannot be converted are dropped, so the converted list can
                    // be shorter than the input, or longer when one reference converts to several.
                    var listConvertedReferences = ConvertIfNeeded(listReferences, dtConvertTo).ToList().AsReadOnly();

                    // All conversions could fail, in which case there's no point in trying that Bible.
                    if (listConvertedReferences.Count != 0)
                    {
                        // Scope is the only field requested because the intersection test reads
                        // only the scope.
                        ResourceInfo? nullableBible = catalog.GetResourceInfo(strBibleResourceId, new ResourceFieldSet(ResourceField.Scope));

                        if (nullableBible != null)
                        {
                            // The given Bible is kept if it intersects the converted references at
                            // all.
                            if (EnumerableUtility.Enumerate(nullableBible.Value).GetIntersectingResources(listConvertedReferences).Any() == true)
                            {
                                bSelectNewBible = false;
                                strFinalBibleResourceId = strBibleResourceId;
                                listFinalReferences = listConvertedReferences;
                            }
                        }
                    }
                }
            }

            #endregion

            #region Find New Bible

            if (bSelectNewBible)
            {
                // Cancellation is checked after each potentially slow step, and returning then
                // leaves both outputs null.
                var seqAllBibles = resourceLists.GetBibles(new ResourceFieldSet(ResourceField.Scope), state);
                if (state.Canceled) return;

                // The search uses the unconverted references and takes the first intersecting
                // Bible in the order GetBibles returns them.
                ResourceInfo? nullableFoundBible = seqAllBibles.GetIntersectingResources(listReferences)
                                                               .Cast<ResourceInfo?>()
                                                               .FirstOrDefault();
                if (state.Canceled) return;

                // If there's a bible that not only contains any references, but all of them. 
                if (nullableFoundBible != null)
                {
                    strFinalBibleResourceId = nullableFoundBible.Value.ResourceId;

                    // If this Bible has no BibleDataType, dtConvertTo is null and ConvertIfNeeded
                    // is called with null, which it does not allow.
                    var dtConvertTo = GetBibleDataTypeForBible(nullableFoundBible.Value.ResourceId, managerVersified);
                    listFinalReferences = ConvertIfNeeded(listReferences, dtConvertTo).ToList().AsReadOnly();
                }
            }

            #endregion
        }

        /// <summary>
        /// Returns null when the resource has no BibleDataType among its versified data types; only
        /// the first one is used.
        /// </summary>
        public static BibleDataType GetBibleDataTypeForBible(string strResourceId, VersifiedResourceManager manager)
        {
            return manager.GetResourceVersifiedDataTypes(strResourceId).OfType<BibleDataType>().FirstOrDefault();
        }

        /// <summary>
        /// Converts a sequence of references to a specified <see cref="BibleDataType"/> if any of them are a different <see cref="BibleDataType"/>.
        /// </summary>
        /// <param name="seqReferences"></param>
        /// <param name="dtConvertTo">The data type to convert all references to.  May not be null.</param>
        /// <returns></returns>
        private static IEnumerable<BibleReference> ConvertIfNeeded(IEnumerable<BibleReference> seqReferences, BibleDataType dtConvertTo)
        {
            // This is lazy, so conversion runs only when the caller enumerates; references that
            // cannot be converted are silently skipped.
            foreach (var reference in seqReferences)
            {
                // Return the found reference if it's the one we want.
                if (reference.DataType == dtConvertTo)
                {
                    yield return reference;
                }
                else if (reference.CanConvertTo(dtConvertTo))
                {
                    // A single reference can convert into several references when versifications
                    // split verses differently.
                    foreach (var referenceConverted in reference.ConvertTo(dtConvertTo).Cast<BibleReference>())
                    {
                        yield return referenceConverted;
                    }
                }
            }
        }
    }
}
