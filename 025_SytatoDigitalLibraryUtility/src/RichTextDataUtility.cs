using System;
using Sytato.DigitalLibrary;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Digital Library-specific conversions between RichTextData objects and URIs.
    /// </summary>
    public static class RichTextDataUtility
    {
        /// <summary>
        /// Logger instance.
        /// </summary>
        private static readonly Logger Log = LogManager.GetLogger("RichTextDataUtility");
        
        /// <summary>
        /// Converts a uri into RichTextData. The uri contains information extracted from a RichTextData object in TryCreateLorvinixUri.
        /// </summary>
        /// <param name="uri">The uri to convert</param>
        /// <returns>The converted RichTextData. Null if unable to convert.</returns>
        public static RichTextData UriToRichTextLink(Uri uri)
        {
            // The reference form is tried first, then the resource form, then any absolute URI.
            LorvinixRefUri lorvinixRefUri = LorvinixRefUri.TryCreate(uri);
            if (lorvinixRefUri != null)
            {
                // Hidden DataTypes are valid only as resources
                if (lorvinixRefUri.Reference.DataType.IsHidden)
                {
                    return new RichTextResourceLink()
                           {
                               Reference = lorvinixRefUri.Reference,
                               IsLink = true
                           };
                }

                return new RichTextReference()
                       {
                           Reference = lorvinixRefUri.Reference,
                           IsLink = true
                       };
            }

            LorvinixResUri lorvinixResUri = LorvinixResUri.TryCreate(uri);
            if (lorvinixResUri != null)
            {
                return new RichTextResourceLink()
                       {
                           ResourceId = lorvinixResUri.ResourceId,
                           Reference = lorvinixResUri.Reference,
                           Headword = lorvinixResUri.Headword,
                           OverrideReference = lorvinixResUri.OverrideReference,
                           Article = lorvinixResUri.Article,
                           Position = lorvinixResUri.Position,
                           Offset = lorvinixResUri.Offset,
                           IsLink = true
                       };
            }

            // A relative or null URI matches none of the forms and yields null.
            if (uri != null && uri.IsAbsoluteUri)
            {
                return new RichTextUriLink()
                       {
                           Uri = uri,
                       };
            }

            return null;
        }

        /// <summary>
        /// Attempts to create a Lorvinix URI for a RichTextData object.
        /// </summary>
        /// <param name="data">The RichTextData for which to create a URI</param>
        /// <returns>The lorvinix URI. Null if unsuccessful.</returns>
        public static Uri TryCreateLorvinixUri(RichTextData data)
        {
            // Without a catalog, the resource ID is used as-is, with no alternate lookup.
            return TryCreateLorvinixUri(data, null);
        }
        
        /// <summary>
        /// Attempts to create a Lorvinix URI for a RichTextData object.
        /// </summary>
        /// <param name="data">The RichTextData for which to create a URI</param>
        /// <param name="libraryCatalog">A LibraryCatalog instance, which is used to look up a resource's alternate ID if it has one</param>
        /// <returns>The lorvinix URI. Null if unsuccessful.</returns>
        public static Uri TryCreateLorvinixUri(RichTextData data, LibraryCatalog libraryCatalog)
        {
            RichTextReference richTextReference = data as RichTextReference;

            if (richTextReference != null)
            {
                // A reference link with a null Reference is logged and falls through. Because it
                // is not a resource link, it ends in null.
                if (richTextReference.Reference != null)
                {
                    return new LorvinixRefUri(richTextReference.Reference).Uri;
                }
                Log.Error("RichTextReference has 'null' Reference property.");
            }
            
            RichTextResourceLink resourceLink = data as RichTextResourceLink;

            if (resourceLink != null)
            {
                // The resource ID takes precedence over the reference. A link with both produces a
                // resource URI.
                if (!String.IsNullOrEmpty(resourceLink.ResourceId))
                {                    
                    LorvinixResUriData resUriData = new LorvinixResUriData
                    {
                        ResourceId = (libraryCatalog != null ? libraryCatalog.GetAlternateResourceIdForUri(resourceLink.ResourceId) : resourceLink.ResourceId),
                        Headword = resourceLink.Headword,
                        Reference = resourceLink.Reference,
                        OverrideReference = resourceLink.OverrideReference,
                        Article = resourceLink.Article,
                        Position = resourceLink.Position,
                        Offset = resourceLink.Offset
                    };

                    return new LorvinixResUri(resUriData).Uri;
                }
                // A resource link with no ID but with a reference becomes a reference URI instead.
                // With neither, the result is null.
                if (resourceLink.Reference != null)
                {
                    return new LorvinixRefUri(resourceLink.Reference).Uri;
                }
            }
            
            return null;
        }        
    }
}
