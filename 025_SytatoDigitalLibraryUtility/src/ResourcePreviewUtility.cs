/*
 * Produces one preview per requested resource for a single reference, lazily, as the caller
 * enumerates. For each resource id it looks up the title in the catalog, opens the resource, finds
 * the best milestone range for the reference, and turns that range into body rich text. An
 * optional header links to the reference and shows the title. Resources that are not in the
 * catalog, cannot be opened, or produce no preview appear as null entries only when blank previews
 * are requested. Cancellation ends the whole sequence.
 */
using Sytato.DataTypes;
using Sytato.RichText;
using Sytato.DigitalLibrary.RichText;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility.Threading;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility 
{
    [ObjectiveCVisible]
    public class ResourcePreview {
        /// <summary>
        /// Both collections are required; body is checked before header, so when both are null the
        /// exception names body.
        /// </summary>
        public ResourcePreview(ReadOnlyCollection<RichTextElement> header, ReadOnlyCollection<RichTextElement> body) {
            if (body == null) {
                throw new ArgumentNullException("body");
            }
            if (header == null) {
                throw new ArgumentNullException("header");
            }

            this.Header = header;
            this.Body = body;
        }

        public ReadOnlyCollection<RichTextElement> Header {
            get;
            private set;
        }

        public ReadOnlyCollection<RichTextElement> Body {
            get;
            private set;
        }
    }

    public static class ResourcePreviewUtility
    {
        /// <summary>
        /// Because this is an iterator, the null check on reference runs only when enumeration
        /// starts, not at the call. resourceIds is not checked.
        /// </summary>
        public static IEnumerable<ResourcePreview> GetResourcePreviews(DataTypeReference reference, ReadOnlyCollection<string> resourceIds, bool generateHeader, bool includeBlankPreviews, LibraryCatalog libraryCatalog, ResourceManager resourceManager, KeyLinkManager keyLinkManager, DataTypeLists dataTypeLists, IWorkState workState)
        {
            if (reference == null) {
                throw new ArgumentNullException("reference");
            }

            foreach (var resourceId in resourceIds.UntilCanceled(workState))
            {
                ResourcePreview resourcePreview = null;
                // Only the Title field is requested, and that is the only field used from the
                // catalog entry.
                var mResourceInfo = libraryCatalog.GetResourceInfo(resourceId, new ResourceFieldSet(ResourceField.Title));
                var resource = resourceManager.OpenResource(resourceId);

                // Some users don't have DLS import keys 
                // We need to skip those resources or risk crashing
                if (mResourceInfo != null && resource != null)
                {
                    // get results and return matching continguous ranges
                    var result = keyLinkManager.FindBestMilestoneRange(resource, new ResourceMilestoneQuery(reference));

                    if (workState.Canceled)
                    {
                        // Cancellation stops the sequence entirely; resources not yet visited are
                        // neither previewed nor yielded as null.
                        yield break;
                    }

                    // return resource preview
                    var richTextContent = ResourceMilestoneQueryResultUtility.CreateResourcePreview(result, dataTypeLists, workState);

                    if (workState.Canceled)
                    {
                        yield break;
                    }

                    if (richTextContent != null)
                    {
                        // With a header, it is a resource link to the result's reference carrying
                        // a title run; without one, it is an empty collection, since the
                        // constructor rejects null.
                        var richTextHeader = generateHeader ? ListUtility.CreateReadOnlyCollection<RichTextElement>(new RichTextResourceLink() { Reference = result.Reference, ResourceId = resourceId }, new RichTextRun() { Text = mResourceInfo.Value.Title }, RichTextEndElement.Instance) : ListUtility.CreateReadOnlyCollection<RichTextElement>();

                        resourcePreview = new ResourcePreview(richTextHeader, richTextContent);
                    }
                }

                // A null entry is yielded when blank previews are requested and the resource was
                // skipped or its preview came back null, so callers must expect nulls.
                if (includeBlankPreviews || resourcePreview != null)
                {
                    yield return resourcePreview;
                }
            }
        }

        }


}
