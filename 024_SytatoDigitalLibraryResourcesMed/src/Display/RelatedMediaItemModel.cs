/*
 * An immutable model for one related media item: the article it opens, a thumbnail, a rotation
 * value and a rich text title. The constructor rejects a null article, thumbnail or title, so
 * those getters never return null, while the rotation is stored exactly as given with no range
 * check.
 */
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
  [ObjectiveCVisibleAttribute]
  public sealed class RelatedMediaItemModel : DataModel
  {
    /// <summary>
    /// Internal, so only code in this assembly can create instances.
    /// </summary>
    internal RelatedMediaItemModel(ResourceDisplayArticle article,
                                 BitmapSource thumbnail,
                                 double fRotation,
                                 ReadOnlyCollection<RichTextElement> collTitleRichText)
    {
      if (article == null)
        throw new ArgumentNullException("article");
      if (thumbnail == null)
        throw new ArgumentNullException("thumbnail");
      if (collTitleRichText == null)
        throw new ArgumentNullException("collTitleRichText");

      m_article = article;
      m_thumbnail = thumbnail;
      // Kept as passed; no unit or range is enforced.
      m_fRotation = fRotation;
      m_collTitleRichText = collTitleRichText;
    }

    public ResourceDisplayArticle Article
    {
      get { return m_article; }
    }

    public BitmapSource Thumbnail
    {
      get { return m_thumbnail; }
    }

    public double Rotation
    {
      get { return m_fRotation; }
    }

    public ReadOnlyCollection<RichTextElement> RichTextTitle
    {
      get { return m_collTitleRichText; }
    }

    private readonly ResourceDisplayArticle m_article;
    private readonly BitmapSource m_thumbnail;
    private readonly double m_fRotation;
    private readonly ReadOnlyCollection<RichTextElement> m_collTitleRichText;
  }
}
