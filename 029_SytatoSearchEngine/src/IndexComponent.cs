using System.Collections.ObjectModel;

using Sytato.Utility;

namespace Sytato.SearchEngine
{
  /// <summary>
  /// Represents a component of an index.
  /// </summary>
  public sealed class IndexComponent
  {
    ///<summary>
    /// Gets the document component.
    ///</summary>
    ///<value>The document component.</value>
    public static readonly IndexComponent DocumentMetadataManager = new IndexComponent("dcm");

    ///<summary>
    /// Gets the field component.
    ///</summary>
    ///<value>The field component.</value>
    public static readonly IndexComponent FieldManager = new IndexComponent("fld");

    ///<summary>
    /// Gets the lexicon component.
    ///</summary>
    ///<value>The lexicon component.</value>
    public static readonly IndexComponent Lexicon = new IndexComponent("lxn");

    ///<summary>
    /// Gets the metadata component.
    ///</summary>
    ///<value>The metadata component.</value>
    public static readonly IndexComponent Metadata = new IndexComponent("met");

    ///<summary>
    /// Gets the postings components.
    ///</summary>
    ///<value>The postings component.</value>
    public static readonly IndexComponent PostingsFile = new IndexComponent("idx");

    ///<summary>
    /// Gets the term document info component.
    ///</summary>
    ///<value>The term document info component.</value>
    public static readonly IndexComponent TermDocumentInfo = new IndexComponent("tdi", true);

    /// <summary>
    /// Gets all index components.
    /// </summary>
    public static ReadOnlyCollection<IndexComponent> AllComponents = new IndexComponent[] {
      DocumentMetadataManager,
      FieldManager,
      Lexicon,
      Metadata,
      PostingsFile,
      TermDocumentInfo
    }.ToReadOnlyCollection();
    
    /// <summary>
    /// A component is required unless it is marked optional. Of the predefined components, only
    /// TermDocumentInfo is optional.
    /// </summary>
    public IndexComponent(string extension) : this(extension, false)
    {
    }

    public IndexComponent(string extension, bool isOptional)
    {
      // The extension must not be null. It is stored as given, and the predefined extensions carry
      // no leading dot.
      if (extension == null)
        throw new System.ArgumentNullException("extension");

      Extension = extension;
      IsOptional = isOptional;
    }

    /// <summary>
    /// There is no equality override, so two components with the same extension are different
    /// objects. Compare against the static instances instead.
    /// </summary>
    public string Extension { get; }
    public bool IsOptional { get; }
  }
}
