/*
 * An immutable article search hit from the library API, built from an ArticleHitDto. It holds the
 * hit count plus the title and preview parsed from rich text XML.
 */
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.LibApi.Models;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.LibApi
{
        public sealed class LibApiArticleSearchHit {
                readonly int m_hitCount;
                readonly ReadOnlyCollection<RichTextElement> m_articleTitle;
                readonly ReadOnlyCollection<RichTextElement> m_hitContext;

                public int HitCount {
                        get { return m_hitCount; }
                }

                public ReadOnlyCollection<RichTextElement> ArticleTitle {
                        get { return m_articleTitle; }
                }

                public ReadOnlyCollection<RichTextElement> HitContext {
                        get { return m_hitContext; }
                }

                /// <summary>
                /// Both XML strings are parsed once here, so the getters return the same parsed
                /// collections on every call. The DTO's Preview becomes HitContext.
                /// </summary>
                internal LibApiArticleSearchHit(ArticleHitDto dto) {
                        m_hitCount = dto.HitCount;
                        m_articleTitle = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(dto.ArticleTitle);
                        m_hitContext = DigitalLibraryRichText.Serializer.ReadRichTextFromXml(dto.Preview);
                }
        }
}
