using JetBrains.Annotations;
using Sytato.Utility;
using System;

namespace Sytato.DigitalLibrary.Resources.BibleKnowledgebase
{
  /// <summary>
  /// Represents a linked reference to a page on the web, where the resource is cited as a source of supporting information.
  /// </summary>
  /// <remarks>
  /// The nature of the linked resource could be anything from an informational article to a multiple-volume book.
  /// </remarks>
  public sealed class SeeAlsoLink : IEquatable<SeeAlsoLink>
  {
    /// <summary>
    /// The URI for the web page that is being cited a source of supporting information.
    /// </summary>
    [NotNull]
    public Uri Uri
    {
      get { return m_uri; }
    }

    /// <summary>
    /// The title of the web page.
    /// </summary>
    [NotNull]
    public string PageTitle
    {
      get { return m_pageTitle; }
    }

    /// <summary>
    /// The title of the website in which the page can be found.
    /// </summary>
    [CanBeNull]
    public string WebsiteTitle
    {
      get { return m_websiteTitle; }
    }

    /// <inheritdoc />
    public bool Equals(SeeAlsoLink other)
    {
      // Uri's == operator compares by value, not by reference. Titles compare ordinally and
      // case-sensitively, and a null WebsiteTitle equals only another null, not an empty string.
      return other != null && m_uri == other.m_uri && m_pageTitle == other.m_pageTitle && m_websiteTitle == other.m_websiteTitle;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
      // Combines the same three fields that Equals compares.
      return HashCodeUtility.CombineHashCodes(ObjectUtility.GetHashCode(m_uri), ObjectUtility.GetHashCode(m_pageTitle), ObjectUtility.GetHashCode(m_websiteTitle));
    }

    /// <inheritdoc />
    public override string ToString()
    {
      // The type name comes from typeof, so the text follows a rename of the class.
      return StringUtility.FormatInvariant("{0}{{uri=\"{1}\", PageTitle=\"{2}\", WebsiteTitle=\"{3}\"}}", typeof(SeeAlsoLink).Name, m_uri, m_pageTitle, m_websiteTitle);
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
      return Equals(obj as SeeAlsoLink);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SeeAlsoLink"/> class.
    /// </summary>
    /// <param name="uri">The URI for the web page being cited.</param>
    /// <param name="pageTitle">The title of the web page.</param>
    /// <param name="websiteTitle">The title of the website in which the web page being cited can be located.</param>
    internal SeeAlsoLink([NotNull] Uri uri, [NotNull] string pageTitle, [CanBeNull] string websiteTitle)
    {
      // Only the URI and page title are required. The website title is stored as given, whether
      // null or empty, and those two count as different values for equality. An empty page title
      // is accepted.
      if (uri == null)
        throw new ArgumentNullException("uri");

      if (pageTitle == null)
        throw new ArgumentNullException("pageTitle");

      m_uri = uri;
      m_pageTitle = pageTitle;
      m_websiteTitle = websiteTitle;
    }

    private readonly Uri m_uri;
    private readonly string m_pageTitle;
    private readonly string m_websiteTitle;
  }
}
