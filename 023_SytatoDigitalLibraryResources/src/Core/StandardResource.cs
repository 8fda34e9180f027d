/*
 * Base for resources whose articles are identified by whole numbers. It turns an article name into
 * a StandardResourceDisplayArticle and builds the library catalog record from subclass metadata
 * and a cover image. It also creates and checks saved parameter strings that carry the resource id
 * and version. Subclasses must supply metadata and a cover image, and they override whichever
 * article hooks they support. The Internal methods forward to the protected hooks so other types
 * in the assembly can call them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Core
{
    /// <summary>
    /// Base class for resources made of numbered articles.
    /// </summary>
    public abstract class StandardResource : Resource
    {
        #region Constants

        /// <summary>
        /// Key under which the version is stored in saved parameters; the resource id uses the
        /// literal key "Resource".
        /// </summary>
        protected const string VersionKey = "Version";

        #endregion

        #region Overridables

        protected abstract IResourceMetadata GetResourceMetadata();

        protected abstract byte[] GetCoverImage();

        /// <summary>
        /// The default name is the article number in invariant digits, so 12 gives "12", which
        /// GetDisplayArticleCore parses back to 12.
        /// </summary>
        protected virtual string GetArticleName(int nArticle)
        {
            return nArticle.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This hook and the ones below it throw NotSupportedException unless overridden.
        /// IsValidArticle in particular must be overridden, or GetDisplayArticleCore throws for
        /// every name that parses as a number.
        /// </summary>
        protected virtual string GetArticleTitle(int nArticle)
        {
            throw new NotSupportedException();
        }

        protected virtual ReadOnlyCollection<RichTextElement> GetArticleRichTextTitle(int nArticle)
        {
            throw new NotSupportedException();
        }

        protected virtual bool IsValidArticle(int nArticle)
        {
            throw new NotSupportedException();
        }

        protected virtual ResourcePosition CreatePositionFromArticle(int nArticle)
        {
            throw new NotSupportedException();
        }

        protected virtual ResourceTextRange GetTextRangeFromArticle(int nArticle)
        {
            throw new NotSupportedException();
        }

        protected virtual ResourceDisplayArticle GetPreviousArticle(int nArticle)
        {
            throw new NotSupportedException();
        }

        protected virtual ResourceDisplayArticle GetNextArticle(int nArticle)
        {
            throw new NotSupportedException();
        }

        protected virtual bool GetIsPopup(int nArticle)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Resource Parameters

        /// <summary>
        /// Starts from the pairs Resource=ResourceId and Version=Version, then passes the caller's
        /// alternating key and value strings to Replace.
        /// </summary>
        public ParametersDictionary CreateResourceParameters(params string[] astrKeyValuePairs)
        {
            return new ParametersDictionary(new string[] { "Resource", ResourceId, VersionKey, Version }).Replace(astrKeyValuePairs);
        }

        /// <summary>
        /// Same starting pairs as the array overload, but the caller's pairs come as a sequence.
        /// </summary>
        public ParametersDictionary CreateResourceParameters(IEnumerable<KeyValuePair<string, string>> seqKeyValuePairs)
        {
            return new ParametersDictionary(new string[] { "Resource", ResourceId, VersionKey, Version }).Replace(seqKeyValuePairs);
        }

        /// <summary>
        /// Checks only that the saved string names this resource and carries some non-empty
        /// version. Use ParseResourceParameters when the version must also match.
        /// </summary>
        public ParametersDictionary ParseResourceParametersIgnoringVersion(string strSaved)
        {
            ParametersDictionary pd = new ParametersDictionary(strSaved);
            ValidateResourceParametersIgnoringVersion(pd);
            return pd;
        }

        public ParametersDictionary ParseResourceParameters(string strSaved)
        {
            ParametersDictionary pd = ParseResourceParametersIgnoringVersion(strSaved);
            // Exact string comparison: any difference in version throws ResourceVersionException,
            // which is separate from the FormatException raised for a wrong or missing resource.
            if (pd[VersionKey] != Version)
            {
                throw new ResourceVersionException("Saved item is from a different version of this resource.");
            }
            return pd;
        }

        /// <summary>
        /// Throws FormatException with no message when the Resource or Version key is missing or
        /// empty. It throws one with a message when the id belongs to another resource. The version
        /// value itself is not compared here.
        /// </summary>
        protected void ValidateResourceParametersIgnoringVersion(ParametersDictionary pd)
        {
            string strResourceId = pd.GetValueOrDefault("Resource");
            if (string.IsNullOrEmpty(strResourceId))
            {
                throw new FormatException();
            }
            if (strResourceId != ResourceId)
            {
                throw new FormatException("Saved item is from a different resource.");
            }
            if (string.IsNullOrEmpty(pd.GetValueOrDefault(VersionKey)))
            {
                throw new FormatException();
            }
        }

        #endregion

        #region Resource Overrides

        /// <summary>
        /// Returns null rather than throwing for names that don't parse or aren't valid articles.
        /// </summary>
        protected override ResourceDisplayArticle GetDisplayArticleCore(string strName)
        {
            int nArticle;
            // NumberStyles.None allows digits only. "12" parses, while "+12", " 12", "-1" and
            // "1,000" are rejected, as is a number too large for int. So no negative number ever
            // reaches IsValidArticle.
            if (!int.TryParse(strName, NumberStyles.None, CultureInfo.InvariantCulture, out nArticle))
            {
                return null;
            }
            if (!IsValidArticle(nArticle))
            {
                return null;
            }
            return new StandardResourceDisplayArticle(this, nArticle);
        }

        /// <summary>
        /// Sealed, so subclasses shape the record only through GetResourceMetadata and
        /// GetCoverImage. The record is converted from metadata, then the image is attached, then
        /// listed types are flagged hidden.
        /// </summary>
        protected sealed override LibraryCatalogSubmitRecordInfo GetLibraryCatalogInfoCore()
        {
            IResourceMetadata metadata = GetResourceMetadata();
            LibraryCatalogSubmitRecordInfo info = ResourceMetadataUtility.ToLibraryCatalogSubmitRecordInfo(metadata);
            info.Image = GetCoverImage();
            // IsHidden is only ever set to true here; for other types the value produced by
            // ToLibraryCatalogSubmitRecordInfo is left unchanged.
            if (s_setHiddenResourceTypes.Contains(info.Type))
            {
                info.IsHidden = true;
            }
            return info;
        }

        #endregion

        #region Internal Access

        /// <summary>
        /// These wrappers add no checks, so the NotSupportedException defaults of the hooks pass
        /// straight through to the caller.
        /// </summary>
        internal string InternalGetArticleName(int nArticle)
        {
            return GetArticleName(nArticle);
        }

        internal string InternalGetArticleTitle(int nArticle)
        {
            return GetArticleTitle(nArticle);
        }

        internal ReadOnlyCollection<RichTextElement> InternalGetArticleRichTextTitle(int nArticle)
        {
            return GetArticleRichTextTitle(nArticle);
        }

        internal ResourcePosition InternalCreatePositionFromArticle(int nArticle)
        {
            return CreatePositionFromArticle(nArticle);
        }

        internal ResourceTextRange InternalGetTextRangeFromArticle(int nArticle)
        {
            return GetTextRangeFromArticle(nArticle);
        }

        internal ResourceDisplayArticle InternalGetPreviousArticle(int nArticle)
        {
            return GetPreviousArticle(nArticle);
        }

        internal bool InternalIsValidArticle(int nArticle)
        {
            return IsValidArticle(nArticle);
        }

        internal ResourceDisplayArticle InternalGetNextArticle(int nArticle)
        {
            return GetNextArticle(nArticle);
        }

        internal bool InternalGetIsPopup(int nArticle)
        {
            return GetIsPopup(nArticle);
        }

        /// <summary>
        /// Exposes the subclass metadata without converting it into a catalog record.
        /// </summary>
        internal IResourceMetadata TestGetResourceMetadata()
        {
            return GetResourceMetadata();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Resource types whose catalog records are flagged hidden. The set uses the default
        /// ordinal comparer, so info.Type must match an entry exactly, including case.
        /// </summary>
        private static readonly HashSet<string> s_setHiddenResourceTypes = new HashSet<string>
        {
            "zenmevio.audio",
            "zenmevio.biblicalclauses",
            "zenmevio.biblicalevents",
            "zenmevio.biblicalpeople",
            "zenmevio.biblicalpeoplediagrams",
            "zenmevio.biblicalplaces",
            "zenmevio.biblicalplacesmaps",
            "zenmevio.biblicalthings",
            "zenmevio.clauses",
            "zenmevio.excerpts",
            "zenmevio.grammar",
            "zenmevio.interlinear",
            "zenmevio.lemmalist",
            "zenmevio.literary.typing",
            "zenmevio.logoscontrolledvocabulary",
            "zenmevio.pericope-text-index",
            "zenmevio.pericopesets",
            "zenmevio.phraseconcordance",
            "zenmevio.preachingthemes",
            "zenmevio.pronunciations",
            "zenmevio.reportedspeech",
            "zenmevio.biblicalreferents",
            "zenmevio.reverse-interlinear",
            "zenmevio.syntaxdatabase",
            "zenmevio.thematicoutlines",
            "zenmevio.universaltimeline",
            "zenmevio.wordsenses",
            "zenmevio.ldls_help.addin",
            "zenmevio.lls-overview-book",
        };

        #endregion
    }
}
