/*
 * Stands in for a style that is known only by its style path, with no definition behind it. Create
 * rejects a null path by throwing and returns null for a path that is not a valid style path. The
 * style's id is the namespace GUID as a 32-character lowercase hex string with no dashes, followed
 * directly by the style path. TryGetStylePathFromUnknownStyleId reverses that encoding, so any
 * style path can round-trip through an id.
 */
using System;
using System.Collections.ObjectModel;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Lorvinix.Documents.Contracts.Highlighting;

namespace Sytato.DigitalLibrary.VisualMarkup
{
    public sealed class VisualMarkupUnknownStyle : VisualMarkupCustomStyle
    {
        private const int c_noDashGuidLength = 32; // 4 dashes removed in an unknown style id
        private const int c_minimumUnknownIdLength = 35; // guid, separators and at least 1 character of style path

        /// <summary>
        /// Every unknown style id starts with this GUID, which is how such ids are told apart from
        /// other style ids.
        /// </summary>
        private static readonly Guid s_unknownStyleNamespaceGuid = new Guid("928adfc8-24fa-4190-8741-0483f3a6ac4a");

        private static readonly Logger Log = LogManager.GetLogger("VisualMarkupUnknownStyle");

        public static VisualMarkupUnknownStyle Create(string stylePath)
        {
            Log.Info(StringUtility.FormatInvariant("Creating a visual markup unknown style for style path {0}", stylePath));

            if (stylePath == null)
            {
                throw new ArgumentNullException("stylePath");
            }

            if (!HighlightingUtility.IsStylePath(stylePath))
            {
                Log.Info(StringUtility.FormatInvariant("Style path, {0}, is not valid", stylePath));
                // An invalid path is not an error here. Callers must check for a null result.
                return null;
            }

            return new VisualMarkupUnknownStyle(stylePath);
        }

        /// <summary>
        /// The id is the dashless GUID text with the style path appended. The version is null and
        /// an empty ResourceMarkupGroup is passed, so the constructor that takes ready markup is
        /// used and no XML is parsed.
        /// </summary>
        private VisualMarkupUnknownStyle(string stylePath)
            : base(GuidUtility.ToLowerNoDashString(s_unknownStyleNamespaceGuid) + stylePath
                   , GetPaletteTitleFromStylePath(stylePath)
                   , GetStyleTitleFromStylePath(stylePath)
                   , null
                   , new ResourceMarkupGroup())
        {
        }

        public override bool IsUnknownStyle
        {
            get { return true; }
        }


        public override ReadOnlyCollection<Sytato.RichText.RichTextElement> Title
        {
            get { return Sytato.RichText.RichTextUtility.CreateRichTextFromPlainText(PlainTitle); }
        }

        public static bool TryGetStylePathFromUnknownStyleId(string unknownStyleId, out string stylePath)
        {
            stylePath = null;

            if (unknownStyleId == null)
            {
                throw new ArgumentNullException("unknownStyleId");
            }

            Guid namespaceGuid;
            // The length check comes first so that Substring(0, 32) cannot throw. The parsed GUID
            // must also equal the namespace GUID, or the id is treated as an ordinary one.
            if (unknownStyleId.Length >= c_minimumUnknownIdLength
               && GuidUtility.TryParse(unknownStyleId.Substring(0, c_noDashGuidLength), out namespaceGuid)
               && namespaceGuid == s_unknownStyleNamespaceGuid)
            {
                string stylePathOfId = unknownStyleId.Substring(c_noDashGuidLength);

                // Even with a matching prefix, the remainder must be a valid style path. Otherwise
                // stylePath stays null and the method returns false.
                if (HighlightingUtility.IsStylePath(stylePathOfId))
                {
                    stylePath = stylePathOfId;
                }
            }

            return stylePath != null;
        }

        public static bool IsUnknownStyleId(string styleId)
        {
            string stylePath;
            // Unlike the Try method, which throws on null, this returns false for a null id.
            return styleId != null && TryGetStylePathFromUnknownStyleId(styleId, out stylePath);
        }

        /// <summary>
        /// The path is split again here, and again for the style title, because the
        /// base-constructor call can only use expressions.
        /// </summary>
        private static string GetPaletteTitleFromStylePath(string stylePath)
        {
            string paletteTitle;
            string styleTitle;

            HighlightingUtility.SplitStylePath(stylePath, out paletteTitle, out styleTitle);

            return paletteTitle;
        }

        private static string GetStyleTitleFromStylePath(string stylePath)
        {
            string paletteTitle;
            string styleTitle;

            HighlightingUtility.SplitStylePath(stylePath, out paletteTitle, out styleTitle);

            return styleTitle;
        }
    }
}
