/*
 * Converts between URIs and rich-text link data. UriToRichTextLink parses a URI into a reference,
 * a resource link or a plain URI link. TryCreateUri and TryCreateLorvinixUri build URIs back from
 * that data. CreateRichTextToXamlDataSpan uses the Lorvinix builder to turn link data into XAML
 * Hyperlink spans with a NavigateUri.
 */
using System;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.Utility;
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary.RichText;

[ObjectiveCVisible]
public static class RichTextDataUtility
{
    /// <summary>
    /// Used only to report a RichTextReference that has no Reference.
    /// </summary>
    private static readonly Logger Log = LogManager.GetLogger("RichTextDataUtility");

    /// <summary>
    /// Tries a LorvinixRefUri first, then a LorvinixResUri, then any absolute URI; returns null for a
    /// null or relative URI that matches neither.
    /// </summary>
    public static RichTextData UriToRichTextLink(Uri uri)
    {
        var lorvinixRefUri = LorvinixRefUri.TryCreate(uri);
        if (lorvinixRefUri != null)
        {
            // A reference whose data type is hidden becomes a resource link instead of a
            // reference; both kinds get IsLink true.
            if (lorvinixRefUri.Reference != null)
            {
                if (lorvinixRefUri.Reference.DataType.IsHidden)
                    return new RichTextResourceLink()
                    {
                        Reference = lorvinixRefUri.Reference,
                        IsLink = true,
                    };
                return new RichTextReference()
                {
                    Reference = lorvinixRefUri.Reference,
                    IsLink = true,
                };
            }
            // A headword-only ref URI gives a resource link without IsLink set. A ref URI with
            // neither a reference nor a headword falls through to the res URI attempt.
            if (lorvinixRefUri.Headword != null)
                return new RichTextResourceLink()
                {
                    Headword = lorvinixRefUri.Headword,
                    HeadwordLanguage = lorvinixRefUri.HeadwordLanguage,
                };
        }

        var lorvinixResUri = LorvinixResUri.TryCreate(uri);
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
                IsLink = true,
            };
        }

        if (uri != null && uri.IsAbsoluteUri)
            return new RichTextUriLink()
            {
                Uri = uri,
            };

        return null;
    }
    
    /// <summary>
    /// Plain URI links give back their own URI; everything else goes through the Lorvinix URI builder.
    /// </summary>
    public static Uri TryCreateUri(RichTextData data)
    {
        if (data is RichTextUriLink link)
            return link.Uri;
        return TryCreateLorvinixUri(data);
    }

    /// <summary>
    /// Passes no normalizer, so resource ids are used as stored.
    /// </summary>
    public static Uri TryCreateLorvinixUri(RichTextData data)
    {
        return TryCreateLorvinixUri(data, null);
    }

    public static Uri TryCreateLorvinixUri(RichTextData data, Func<string, string> normalizeResourceId)
    {
        if (data is RichTextReference reference)
        {
            if (reference.Reference != null)
                return new LorvinixRefUri(reference.Reference).Uri;
            // After logging, the data is still checked as a resource link below; otherwise the
            // method returns null.
            Log.Error("RichTextReference has 'null' Reference property.");
        }
        
        if (data is RichTextResourceLink resourceLink)
        {
            // With no resource id, the link is written as a ref URI from its Reference, and
            // headword, position and offset are left out; with no Reference either, the result is
            // null.
            if (string.IsNullOrEmpty(resourceLink.ResourceId))
            {
                if (resourceLink.Reference == null)
                    return null;
                return new LorvinixRefUri(resourceLink.Reference).Uri;
            }
            
            return new LorvinixResUri(new LorvinixResUriData()
            {
                ResourceId = normalizeResourceId != null ? normalizeResourceId(resourceLink.ResourceId) : resourceLink.ResourceId,
                Headword = resourceLink.Headword,
                Reference = resourceLink.Reference,
                OverrideReference = resourceLink.OverrideReference,
                Article = resourceLink.Article,
                Position = resourceLink.Position,
                Offset = resourceLink.Offset,
            }).Uri;
        }

        return null;
    }

    /// <summary>
    /// Links nested inside a hyperlink are not wrapped again, since hyperlinks cannot nest;
    /// non-link data and links without a Lorvinix URI use the default span.
    /// </summary>
    public static RichTextToXamlDataSpan CreateRichTextToXamlDataSpan(RichTextData data, bool bInHyperlink)
    {
        // Uses the overload without a normalizer. The Hyperlink span is given the pair NavigateUri
        // and the absolute URI.
        if (!bInHyperlink && RichTextUtility.IsLink(data))
        {
            var uri = TryCreateLorvinixUri(data);
            if (uri != null)
                return new RichTextToXamlDataSpan("Hyperlink", new[] { "NavigateUri", uri.AbsoluteUri });
        }

        return RichTextToXamlSettings.CreateDefaultDataSpan(data, bInHyperlink);
    }
}
