using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources
{
    /// <summary>
    /// A utility class for retrieving information from bibles (e.g., retrieving the text of a particular
    /// desired reference from a bible).
    /// </summary>
    public static class BibleResourceUtility
    {
        private static readonly Logger Log = LogManager.GetLogger("BibleResourceUtility");

        /// <summary>
        /// Gets the bible text for the given reference (currently allows only Rich Text content)
        /// </summary>
        public static string GetBibleTextForReference(Resource resource, DataTypeReference reference, IWorkState state)
        {
            return GetBibleTextForReference(resource, reference, null, state);
        }

        /// <summary>
        /// Gets the bible text for the given reference (currently allows only Rich Text content)
        /// </summary>
        public static string GetBibleTextForReference(Resource resource, DataTypeReference reference, ResourceRichTextSettings settings, IWorkState state)
        {
            // Enumeration stops when the work state is canceled, so a canceled call can return
            // partial text.
            IEnumerable<RichTextElement> results =
                ResourceUtility.CreateTextRangesFromReference(resource, reference).UntilCanceled(state)
                    .SelectMany(tr =>
                                tr.GetRichTextContent(settings, state));

            // Only content in the "bible" field is kept, so other content in the range is left out
            // of the plain text.
            var filter = new RichTextIncludeFieldsFilter() { Fields = { "bible" } };
            return RichTextToPlainText.Convert(filter.Execute(results));
        }

        /// <summary>
        /// Gets the bible text associated with a given milestone
        /// </summary>
        public static string GetBibleTextForMilestone(ResourceMilestone milestone, IWorkState state)
        {
            var filter = new RichTextIncludeFieldsFilter() { Fields = { "bible" } };
            IEnumerable<RichTextElement> results = filter.Execute(milestone.TextRange.GetRichTextContent(state));
            return RichTextToPlainText.Convert(results);
        }

        /// <summary>
        /// Resource ids listed here are not treated as bibles.
        /// </summary>
        private static readonly ReadOnlyCollection<string> s_listNonBibles = new[] 
        { 
            "LLS:THEMEBIBTA" 
        }.AsReadOnly();

        /// <summary>
        /// Returns the list of resource ids of resources that are not treated as bibles
        /// </summary>
        public static ReadOnlyCollection<string> GetNonBibles()
        {
            return s_listNonBibles;
        }

        /// <summary>
        /// Keeps the given bible if its converted references overlap its content. Otherwise, when
        /// allowed, it picks the first open bible that overlaps the original references and
        /// converts the references to it. Both outputs stay null if nothing fits or the work is
        /// canceled.
        /// </summary>
        public static void GetBibleAndConvertedReferences(string strBibleResourceId, IEnumerable<BibleReference> seqReferences, bool bAllowChooseNewBible, LibraryCatalog catalog, VersifiedResourceManager managerVersified, ResourceLists resourceLists, IWorkState state, out string strFinalBibleResourceId, out ReadOnlyCollection<BibleReference> listFinalReferences)
        {
            if (seqReferences == null)
            {
                throw new ArgumentNullException("seqReferences");
            }

            // With no bible given and no permission to choose one, no result is possible.
            if (strBibleResourceId == null && !bAllowChooseNewBible)
            {
                throw new ArgumentException("No bible provided, but not allowed to choose new one.");
            }

            strFinalBibleResourceId = null;
            listFinalReferences = null;

            // The references are read once into a list because they are enumerated several times
            // below.
            IList<BibleReference> listReferences = seqReferences.ToList();
            if (listReferences.Count == 0)
            {
                // We were passed in no references, so just take whatever bible was suggested - there's nothing to check.
                strFinalBibleResourceId = strBibleResourceId;
                // With no references there is nothing to check, and the suggested bible, which may
                // be null, is returned as is.
                listFinalReferences = listReferences.AsReadOnly();
                return;
            }

            // A bible is only chosen when allowed; a successful overlap check below clears this
            // flag.
            bool bNeedToPickNewBible = bAllowChooseNewBible;

            if (strBibleResourceId != null)
            {
                BibleDataType bibleDataType = GetBibleDataTypeForBible(strBibleResourceId, managerVersified);
                if (bibleDataType != null)
                {
                    // References are converted to the bible's versification before the overlap
                    // check, so a numbering difference alone does not reject the bible.
                    IList<BibleReference> listConvertedReferences = bibleDataType.ConvertIfNeeded(listReferences).ToList().AsReadOnly();
                    if (listConvertedReferences.Count != 0)
                    {
                        ResourceInfo? resourceInfo = catalog.GetResourceInfo(strBibleResourceId, new ResourceFieldSet(ResourceField.Languages));
                        // Only the given bible's resource info is tested, so this is true only if
                        // that bible covers at least one of the converted references.
                        if (resourceInfo != null && ResourceInfoUtility.GetIntersectingResources(EnumerableUtility.Enumerate(resourceInfo.Value), listConvertedReferences.Cast<DataTypeReference>()).Any())
                        {
                            // We have a (converted) reference overlap - just use the same Bible.
                            bNeedToPickNewBible = false;
                            strFinalBibleResourceId = strBibleResourceId;
                            listFinalReferences = listConvertedReferences.AsReadOnly();
                        }
                    }
                }
            }

            if (bNeedToPickNewBible)
            {
                // We're dropping back to using a new Bible, so find whichever one is open that has
                // overlaps with the original references
                ReadOnlyCollection<ResourceInfo> listResources = resourceLists.GetBibles(new ResourceFieldSet(ResourceField.Languages), state);
                // When canceled, the out values stay null rather than holding a partly chosen
                // bible.
                if (state.Canceled)
                {
                    return;
                }

                // The open bibles are matched against the original, unconverted references, and
                // the first overlapping one in list order wins.
                ResourceInfo? firstOverlapping = ResourceInfoUtility.GetIntersectingResources(listResources, listReferences.Cast<DataTypeReference>()).Cast<ResourceInfo?>().FirstOrDefault();
                if (state.Canceled)
                {
                    return;
                }

                if (firstOverlapping != null)
                {
                    // We have a replacement Bible - use the first overlapping one.
                    strFinalBibleResourceId = firstOverlapping.Value.ResourceId;

                    // Convert references to that bible, which is what we're returning
                    BibleDataType bibleDataType = GetBibleDataTypeForBible(firstOverlapping.Value.ResourceId, managerVersified);
                    // The original references are converted to the chosen bible's versification.
                    listFinalReferences = bibleDataType.ConvertIfNeeded(listReferences).ToList().AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Returns null when the resource has no bible data type.
        /// </summary>
        public static BibleDataType GetBibleDataTypeForBible(string strResourceId, VersifiedResourceManager manager)
        {
            return manager.GetResourceVersifiedDataTypes(strResourceId).OfType<BibleDataType>().FirstOrDefault();
        }
    }
}
