/*
 * Builds the rich-text and media content for biblical guide sections. GetAllInfo and GetInfo
 * stream a paragraph that opens with a bold, linked knowledgebase label and then lists sorted
 * Bible references. References past a limit are folded behind a "more" link. GetMedia ranks
 * resource images by the passage's people, places and things, and by whether they touch the
 * passage. GetResourceMediaThumbnailItem turns one media result into a titled thumbnail, and
 * GetBestMediaItem takes the head of an already sorted list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Media;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.Searching;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.IfNotNull;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    public static class BiblicalSectionsUtility
    {
        #region Constants

        /// <summary>
        /// Result limit passed to the media search in GetMedia.
        /// </summary>
        private const int c_nMaxResourceImageSearchResults = 20;
        /// <summary>
        /// How many references GetInfo renders inline before the remainder moves behind the more
        /// link.
        /// </summary>
        private const int c_nMaxInitialReferences = 10;

        #endregion // Constants

        #region Public methods

        /// <summary>
        /// Passes Int32.MaxValue as the limit, so Take keeps every reference and Count can never
        /// exceed the limit, which means no more link is ever produced.
        /// </summary>
        public static IEnumerable<RichTextElement> GetAllInfo(
            string                          strId,
            string                          strLabel,
            DataTypeReference               dtrGuideKey,
            ReadOnlyCollection<DataTypeReference>       collReferences,
            IComparer<DataTypeReference>    comparer,
            IWorkState                      state )
        {
            return GetInfo(
                strId,
                strLabel,
                dtrGuideKey,
                collReferences,
                comparer,
                Int32.MaxValue,
                state );
        }

        /// <summary>
        /// Same output as GetAllInfo, except only the first 10 references render inline; for
        /// example, 14 references give 10 inline and 4 behind the more link.
        /// </summary>
        public static IEnumerable<RichTextElement> GetInfo(
            string                          strId,
            string                          strLabel,
            DataTypeReference               dtrGuideKey,
            ReadOnlyCollection<DataTypeReference>       collReferences,
            IComparer<DataTypeReference>    comparer,
            IWorkState                      state )
        {
            return GetInfo(
                strId,
                strLabel,
                dtrGuideKey,
                collReferences,
                comparer,
                c_nMaxInitialReferences,
                state );
        }

        public static ReadOnlyCollection<MediaReferenceInfo> GetMedia(
            Query                       query,
            ResourceManager             resourceManager,
            LibraryCatalog              catalog,
            LibraryIndex                index,
            IList<BibleKnowledgebaseReference> passagePeopleIds,
            IList<BibleKnowledgebaseReference> passagePlaceIds,
            IList<BibleKnowledgebaseReference> passageThingIds,
            DataTypeReference           referencePassage,
            bool                        bKnowIntersectsPassage,
            IWorkState                  state )
        {
            // When the caller already knows the media intersects the passage, a delegate returning
            // true replaces the per-item reference comparison.
            Func<IEnumerable<DataTypeReference>, bool> fnIntersectsPassage;
            if( bKnowIntersectsPassage )
            {
                fnIntersectsPassage = delegate { return true; };
            }
            else
            {
                fnIntersectsPassage = delegate( IEnumerable<DataTypeReference> collMediaReferences )
                {
                    return MediaRankingUtility.HasIntersectingReference(
                        collMediaReferences,
                        referencePassage );
                };
            }

            // The ranking delegate captures the passage ids, the intersection test and the work
            // state, so the search needs only the metadata and resource type to rank each
            // candidate.
            return MediaSearchingUtility.GetMedia(
                query,
                resourceManager,
                catalog,
                index,
                delegate( MediaMetadata metadata, string strResourceType )
                {
                    return MediaRankingUtility.GetResourceImageRank(
                        metadata,
                        strResourceType,
                        passagePeopleIds,
                        passagePlaceIds,
                        passageThingIds,
                        fnIntersectsPassage,
                        state );
                },
                c_nMaxResourceImageSearchResults,
                state );
        }

        /// <summary>
        /// Returns null when the resource cannot be opened, the work is canceled or no thumbnail is
        /// found. info.Reference must be a ResourceMediaReference, or the cast throws.
        /// </summary>
        public static ResourceImageMedia GetResourceMediaThumbnailItem(
            Dispatcher                  dispatcher,
            ResourceManager             resourceManager,
            MediaReferenceInfo          info,
            BitmapSizeConstraint        constraint,
            IWorkState                  state )
        {
            ResourceImageMedia media = null;

            ResourceMediaReference referenceResourceMedia = (ResourceMediaReference)info.Reference;

            Resource resource = resourceManager.OpenResource(
                referenceResourceMedia.ResourceId );

            if( resource != null )
            {
                string strThumbnailName = info.Metadata.IfNotNull( x => x.ThumbnailName );
                Size? sizeResourceImage = info.Metadata.IfNotNull( x => x.GetSizeOrDefault() );

                BitmapSource imageThumbnail = MediaResourceUtility.GetBestThumbnail(
                    dispatcher,
                    resource,
                    strThumbnailName,
                    referenceResourceMedia.MediaPath,
                    sizeResourceImage,
                    constraint,
                    state );

                // Checked after the thumbnail load, which is the step that can take time, so a
                // canceled request yields null rather than a half-built item.
                if( state.Canceled )
                    return null;
                
                if( imageThumbnail != null )
                {
                    ReadOnlyCollection<RichTextElement> title =
                        MediaResourceUtility.GetBestTitle(
                            resource,
                            referenceResourceMedia,
                            info.Metadata );

                    // The display name is the title converted to plain text, with the media path
                    // used when conversion returns null, and the result is trimmed.
                    media = new ResourceImageMedia(
                        title.IfNotNull( x => RichTextToPlainText.Convert( x ) ?? referenceResourceMedia.MediaPath ).IfNotNull( x => x.Trim() ),
                        imageThumbnail );
                }
            }
            
            return media;
        }

        /// <summary>
        /// Relies on the caller having sorted the list best-first; an empty list gives null.
        /// </summary>
        public static MediaReferenceInfo GetBestMediaItem(
            List<MediaReferenceInfo>    listSortedInfos )
        {
            return listSortedInfos.FirstOrDefault();
        }

        #endregion // Public methods

        #region Private methods

        /// <summary>
        /// Emits the more link carrying the hidden references, then an ellipsis run, then an end
        /// element.
        /// </summary>
        private static IEnumerable<RichTextElement> GetMoreLinkRichText(
            ReadOnlyCollection<RichTextElement> collAdditional )
        {
            yield return new RichTextMoreLink()
            {
                RichText = collAdditional
            };
            yield return new RichTextRun()
            {
                Text = " …"
            };
            yield return new RichTextEndElement();
        }

        /// <summary>
        /// Streams lazily, so nothing is sorted or rendered until the caller enumerates. The
        /// paragraph opened first is closed by the final end element whether or not any references
        /// exist.
        /// </summary>
        private static IEnumerable<RichTextElement> GetInfo(
            string                          strId,
            string                          strLabel,
            DataTypeReference               dtrGuideKey,
            ReadOnlyCollection<DataTypeReference>       collReferences,
            IComparer<DataTypeReference>    comparer,
            int                             showLimit,
            IWorkState                      state )
        {
            yield return new RichTextParagraph();
              yield return new RichTextReference()
              {
                 IsLink = true,
                 Reference = Sytato.DataTypes.CommonDataTypes.BibleKnowledgebase.CreateReference( strId )
              };
              yield return new RichTextRun()
              {
                 Text = strLabel,
                 FontBold = true
              };
              yield return new RichTextEndElement();

              // References are merged, then sorted so that those intersecting the guide key come
              // first. The boolean key is descending, so true sorts before false. Ties are ordered
              // by the caller's comparer. For example, with guide key John 3 and references Gen 1
              // and John 3:16, John 3:16 is listed first.
              collReferences = collReferences
                  .SortAndMergeMixed()
                  .OrderByDescending( x => x.IntersectsWithConversion( dtrGuideKey ) )
                  .ThenBy( x => x, comparer )
                  .ToList()
                  .AsReadOnly();

              // With no references only the heading paragraph is produced, with no bullet, and
              // closed all the same.
              if( collReferences.Count > 0 )
              {
                yield return new RichTextRun()
                {
                    Text = " • "
                };
            
                // Only BibleReference items are rendered, and Take applies before rendering, so at
                // most showLimit references are rendered.
                IEnumerable<RichTextElement> collInfos = collReferences
                    .OfType<BibleReference>()
                    // Limit the enumeration for performance reasons.
                    .Take( showLimit )
                    .RenderMixedBibleReferences( DataTypeRenderStyle.Normal );

                foreach( RichTextElement el in collInfos )
                {
                    yield return el;
                }

                // Cancellation is checked after the inline references are yielded, so the
                // more-link work is skipped for canceled requests.
                if( state.Canceled )
                    yield break;
                
                // With 14 references and a limit of 10, the 4 after the first 10 are rendered
                // separately. Index 9, the last inline reference, is passed as the preceding
                // reference for that rendering.
                if( collReferences.Count > showLimit )
                {
                    IEnumerable<RichTextElement> collAdditional = collReferences
                        .OfType<BibleReference>()
                        .Skip( showLimit )
                        .RenderMixedBibleReferences( DataTypeRenderStyle.Normal, collReferences[ showLimit - 1 ] as BibleReference );

                    // The delimiter comes from the first reference's data type and is put before
                    // the hidden references, so that expanding them continues the inline list.
                    RichTextRun separator = new RichTextRun()
                    {
                        Text = collReferences[ 0 ].DataType.CurrentCultureFormatInfo.MultiRenderDelimiter
                    };

                    ReadOnlyCollection<RichTextElement> collCombined = separator.Enumerate<RichTextElement>()
                        .Concat( collAdditional )
                        .ToList()
                        .AsReadOnly();
                    
                    foreach( RichTextElement el in GetMoreLinkRichText( collCombined ) )
                    {
                        yield return el;
                    }
                }
            }

              // Closes the paragraph started at the top of the method.
              yield return new RichTextEndElement();
        }

        #endregion // Private methods
    }
}
