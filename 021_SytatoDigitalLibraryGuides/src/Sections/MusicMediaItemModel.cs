/*
 * Music media item model that keeps rich-text title and description lists next to the reference
 * and rank the base class receives, and returns them through getters that each call VerifyAccess
 * first.
 */
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
    [ObjectiveCVisible]
    public sealed class MusicMediaItemModel : MediaItemModel
    {
        private readonly ReadOnlyCollection<RichTextElement> m_listTitleRichText;
        private readonly ReadOnlyCollection<RichTextElement> m_listDescriptionRichText;

        /// <summary>
        /// The base always gets a single ResourceMedia item type. Both lists are stored exactly as
        /// passed, with no null check.
        /// </summary>
        internal MusicMediaItemModel(MediaReference reference, double fRank, ReadOnlyCollection<RichTextElement> listTitleRichText, ReadOnlyCollection<RichTextElement> listDescriptionRichText) 
            : base(reference, fRank, new MediaItemType[] { MediaItemType.ResourceMedia })
        {
            this.m_listTitleRichText = listTitleRichText;
            this.m_listDescriptionRichText = listDescriptionRichText;
        }

        public ReadOnlyCollection<RichTextElement> RichTextTitle
        {
            get
            {
                // The access check runs before the stored list is returned, on every read.
                this.VerifyAccess();
                return this.m_listTitleRichText;
            }
        }

        public ReadOnlyCollection<RichTextElement> RichTextDescription
        {
            get
            {
                this.VerifyAccess();
                return this.m_listDescriptionRichText;
            }
        }
    }
}
