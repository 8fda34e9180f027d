using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.RichText;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.IO;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows.Markup;
using System.Text.RegularExpressions;
using System.Windows.Documents;

namespace Sytato.DigitalLibrary.Resources
{
    /// <summary>
    /// A utility class for rich text that comes from resources: finding media, loading images, and converting
    /// rich text into links so that UI logic can use the same tooling everywhere.
    /// </summary>
    public sealed class ResourceRichTextUtility
    {
        #region Constants

        /// <summary>
        /// The default resource rich text settings for surfaces.
        /// </summary>
        public static readonly ResourceRichTextSettings SurfaceRichTextSettings = new ResourceRichTextSettings
        {
            ExcludeAlternateText = true,
            ExcludeData = true,
            ExcludeLinks = true,
            InterlinearSetting = ResourceRichTextInterlinearSetting.HideInterlinear,
        };

        /// <summary>
        /// TextElementsToRichTextSettings provided uniformly to convert rich text to text tasks.
        /// </summary>
        private static readonly TextElementsToRichTextSettings s_settings = new TextElementsToRichTextSettings
        {
            InheritLanguage = true,
        };

        /// <summary>
        /// Finds links of the form [[text | object]] in descriptions.
        /// </summary>
        private static readonly Regex s_reFindLinks =
            new Regex(@"\[\[(?'text'.+?)\s\|\s(?'object'.+?)\]\]", RegexOptions.IgnorePatternWhitespace | RegexOptions.ExplicitCapture);
        
        /// <summary>
        /// The logger.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("ResourceRichTextUtility");
        #endregion Constants

        #region Media Run Responses

        /// <summary>
        /// A helper method that finds the first media path that is included in the RichText of the resource text range.
        /// </summary>
        /// <param name="workState">The IWorkState that may be used for cancellation purposes.</param>
        /// <param name="tr">The TextRange in which we will search for the media path.</param>
        /// <returns>
        /// The first media path that we find within the RichText.
        /// </returns>
        public static string GetFirstMediaPath(IWorkState workState, ResourceTextRange tr)
        {
            if (tr == null)
            {
                throw new ArgumentNullException("tr");
            }

            string mediaPath = null;
            // Surface settings leave out alternate text, data, links and interlinear content, so
            // only the surface media and text are scanned.
            var data = tr.GetRichTextContent(SurfaceRichTextSettings, workState);
            // Only the first media element counts; a range with no media returns null rather than
            // throwing.
            foreach (RichTextElement element in data)
            {
                var media = element as RichTextResourceMedia;
                if (media != null)
                {
                    mediaPath = media.MediaPath;
                    break;
                }
            }

            return mediaPath;
        }

        /// <summary>
        /// A helper method that loads the image and parses it as a BitmapImage object.
        /// </summary>
        /// <param name="resource">The resource to open the object from.</param>
        /// <param name="strMediaPath">The media path to open within the resource.</param>
        /// <returns>The parsed image.</returns>
        public static BitmapSource LoadImage(Resource resource, string strMediaPath)
        {
            return DoLoadImage(resource, strMediaPath, null);
        }

        /// <summary>
        /// A helper method that loads the image and parses it as a BitmapImage object.
        /// </summary>
        /// <param name="resource">The resource to open the object from.</param>
        /// <param name="strMediaPath">The media path to open within the resource.</param>
        /// <param name="constraint">Used to constrain the size of the image.</param>
        /// <returns>The parsed image.</returns>
        public static BitmapSource LoadImage(Resource resource, string strMediaPath, BitmapSizeConstraint constraint)
        {
            return DoLoadImage(resource, strMediaPath, constraint);
        }


        /// <summary>
        /// Internal implementation for LoadImage, sharing responsibilities.
        /// </summary>
        /// <param name="resource">The resource to open the object from.</param>
        /// <param name="strMediaPath">The media path to open within the resource.</param>
        /// <param name="constraint">An optional constraint on the bitmap size.</param>
        /// <returns>The created BitmapImage.</returns>
        private static BitmapSource DoLoadImage(Resource resource, string strMediaPath, BitmapSizeConstraint? constraint)
        {
            BitmapSource result = null;
            // OpenBaggage may return null for a path that is absent from the resource; the result
            // then stays null and nothing is logged.
            using (var stream = resource.OpenBaggage(strMediaPath))
            {
                if (stream != null)
                {
                    // A null constraint decodes at full size, while a given constraint is passed
                    // through by value.
                    if (constraint != null)
                    {
                        result = BitmapSourceUtility.CreateFromStream(stream, constraint.Value);
                    }
                    else
	                {
                        result = BitmapSourceUtility.CreateFromStream(stream);
	                }

                    // A stream that opened but could not be decoded is logged and still returns
                    // null, so callers must check for null either way.
                    if (result == null)
                    {
                        Log.Error("Couldn't load {0} from {1}", strMediaPath, resource.ResourceId);
                    }
                }
            }

            return result;
        }

#endregion Media Run Response
        
#region RichText to Inlines

        /// <summary>
        /// Creates a list of rich text bit that represents the supplied description text
        /// </summary>
        internal static IEnumerable<RichTextElement> CreateLinkedBkDescription(string strDescription)
        {
            // A null or empty description yields an empty sequence.
            if (!string.IsNullOrEmpty(strDescription))
            {
                int prevMatchEnd = 0;
                var bkDataType = CommonDataTypes.BibleKnowledgebase;
                // Text outside the matches is copied through unchanged. For example, "See [[Paul |
                // x]] now" yields "See ", the link for x, "Paul", an end element, and then " now".
                foreach (Match match in s_reFindLinks.Matches(strDescription))
                {
                    // Adjacent links, or a link at index 0, produce no empty run between them.
                    if (match.Index > prevMatchEnd)
                    {
                        // Add the previous text as a normal run.
                        yield return new RichTextRun { Text = strDescription.Substring(prevMatchEnd, match.Index - prevMatchEnd) };
                    }

                    bool linkAdded = true;
                    string strReference = match.Groups["object"].Value;
                    BibleKnowledgebaseReference bkRef = bkDataType.CreateReference(strReference);
                    // Only person, event and location knowledgebase references become links here;
                    // every other kind falls through to the general reference loader.
                    if (bkRef != null &&
                        (bkRef.Kind == BibleKnowledgebaseKind.Person ||
                        bkRef.Kind == BibleKnowledgebaseKind.Event ||
                        bkRef.Kind == BibleKnowledgebaseKind.Location))
                    {
                        // Add a link run.
                        yield return new RichTextReference { IsLink = true, Reference = bkRef };
                    }
                    else
                    {
                        // Otherwise, try to load it as a reference of any other data type.
                        DataTypeReference rsRef = null;
                        // A string that is not a reference format throws FormatException; it is
                        // caught so the match degrades to plain text and does not end the
                        // enumeration.
                        try
                        {
                            rsRef = DataTypeManager.Instance.LoadReference(strReference);
                        }
                        catch (FormatException)
                        {
                            // Not reference to a resource, continue on with setting up this as a run.
                        }
                        
                        if (rsRef != null)
                        {
                            yield return new RichTextReference { Reference = rsRef, IsLink = true };
                        }
                        else
                        {
                            // With no link opened, the text is emitted bare and no end element may
                            // follow it, or the run structure would be unbalanced.
                            linkAdded = false;
                        }
                    }

                    // Add the link text as a run.
                    yield return new RichTextRun { Text = match.Groups["text"].Value };

                    if (linkAdded)
                    {
                        // Close the link.
                        yield return new RichTextEndElement();
                    }

                    // Advancing past the whole match keeps the "[[", "|" and "]]" markup out of
                    // the output runs.
                    prevMatchEnd = match.Index + match.Length;
                }

                // Any trailing text after the last match, or the whole string when nothing
                // matched, is emitted as a single run.
                if (prevMatchEnd < strDescription.Length)
                {
                    yield return new RichTextRun { Text = strDescription.Substring(prevMatchEnd, strDescription.Length - prevMatchEnd) };
                }
            }
        }

        /// <summary>
        /// Converts a RichText data object into an inline element.  In this case it constructs a wide variety of possible elements
        /// and easily extends to include any new ones of interest.  Suitable for hand off to TextElementsToRichText
        /// </summary>
        /// <param name="data">The data coming from RichText</param>
        /// <param name="bInHyperlink">Are we already in a hyperlink? If so, no nested link is created.</param>
        /// <param name="fnLinkLeftClicked">A function that gets handed back the element that was clicked.</param>
        /// <returns>A suitable element to construct in the viewmodel</returns>
        public static Span ConvertRichTextDataToSpan(RichTextData data, bool bInHyperlink, RichTextToTextElementsSettings settingsConversion, 
            Action<ReadOnlyCollection<RichTextElement>> fnLinkLeftClicked, Action<ReadOnlyCollection<RichTextElement>> fnLinkRightClicked, Action<ReadOnlyCollection<RichTextElement>> fnLinkHovered,
            Action<ReadOnlyCollection<RichTextElement>> fnMouseEnter, Action<ReadOnlyCollection<RichTextElement>> fnMouseLeave)
        {
            // Inside an existing hyperlink, links are rendered through the default template so
            // that hyperlinks are never nested.
            if (!bInHyperlink && RichTextUtility.IsLink(data))
            {
                var reference = data as RichTextReference;
                if (reference != null)
                {
                    return CreateReferenceCommandSpan(reference, fnLinkLeftClicked, fnLinkRightClicked, fnLinkHovered, fnMouseEnter, fnMouseLeave);
                }
                else if (data is RichTextResourceLink || data is RichTextUriLink || data is RichTextResourceMediaLink)
                {
                    return CreateRichTextLink(data, fnLinkLeftClicked, fnLinkRightClicked, fnLinkHovered, fnMouseEnter, fnMouseLeave);
                }
            }

            // Fall back to the default data template
            return RichTextToTextElementsSettings.CreateDefaultDataSpan(data, bInHyperlink);
        }

        private static Span CreateReferenceCommandSpan(RichTextReference reference, Action<ReadOnlyCollection<RichTextElement>> fnLinkLeftClicked, Action<ReadOnlyCollection<RichTextElement>> fnLinkRightClicked, Action<ReadOnlyCollection<RichTextElement>> fnLinkHovered, Action<ReadOnlyCollection<RichTextElement>> fnMouseEnter, Action<ReadOnlyCollection<RichTextElement>> fnMouseLeave)
        {
            // Validate that a reference was provided.
            if (reference.Reference == null)
            {
                // A reference element without a target becomes an empty span, so it is neither
                // clickable nor shows any content.
                return new Span();
            }

            return CreateRichTextLink(reference, fnLinkLeftClicked, fnLinkRightClicked, fnLinkHovered, fnMouseEnter, fnMouseLeave);
        }

        private static Hyperlink CreateRichTextLink(RichTextData elemLinkRichText, Action<ReadOnlyCollection<RichTextElement>> fnLinkLeftClicked, Action<ReadOnlyCollection<RichTextElement>> fnLinkRightClicked, Action<ReadOnlyCollection<RichTextElement>> fnLinkHovered,
            Action<ReadOnlyCollection<RichTextElement>> fnMouseEnter, Action<ReadOnlyCollection<RichTextElement>> fnMouseLeave)
        {
            // The data is cloned so the hyperlink does not share a mutable element with its
            // source.
            RichTextHyperlink link = new RichTextHyperlink { RichTextData = elemLinkRichText.Clone() };
            link.Click += (s, e) =>
            {
                // Each handler converts the link's current contents back into rich text elements
                // when the event fires, rather than once at creation time.
                fnLinkLeftClicked(TextElementsToRichText.Convert(link, s_settings));
                e.Handled = true;
            };

            // HACK: Sometimes tooltip events fire showing a tooltip when the mouse does not 
            // hover over an item.  Setting a placeholder tooltip makes them fire correctly.
            link.ToolTip = "!";
            link.ToolTipOpening += (s, e) =>
            {
                // Tooltip events bubble from child elements, so only the event raised for the link
                // itself is acted on.
                if (object.ReferenceEquals(s, e.Source))
                {
                    if (ToolTipUtility.ShouldAllowToolTip(e))
                    {
                        fnLinkHovered(TextElementsToRichText.Convert(link, s_settings));
                    }

                    // The event is marked handled even when the tooltip is disallowed, which keeps
                    // the placeholder "!" tooltip from being shown.
                    e.Handled = true;
                }
            };

            // An empty context menu is assigned so that ContextMenuOpening fires; the right-click
            // callback then supplies the behaviour.
            link.ContextMenu = new ContextMenu();
            link.ContextMenuOpening += (s, e) =>
            {
                fnLinkRightClicked(TextElementsToRichText.Convert(link, s_settings));
                e.Handled = true;
            };

            link.MouseEnter += (s, e) =>
            {
                fnMouseEnter(TextElementsToRichText.Convert(link, s_settings));
            };

            link.MouseLeave += (s, e) =>
            {
                fnMouseLeave(TextElementsToRichText.Convert(link, s_settings));
            };

            return link;
        }

        #endregion RichText to Inlines 
    }
}
