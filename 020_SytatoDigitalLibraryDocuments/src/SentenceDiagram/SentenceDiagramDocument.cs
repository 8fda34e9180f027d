/*
 * Stores a sentence diagram as a library document: it holds a diagram snapshot plus page and
 * display settings, saves them as one XML string through the kind's manager, and feeds shape text
 * to the search indexer. Each property setter raises a change notification through
 * SetPropertyField and then marks the document modified. LoadCore accepts either a wrapping
 * SentenceDiagramDocument element or a bare snapshot element, while SaveCore always writes the
 * wrapping element. InsertPassagesAsWrappingColumnRows rebuilds a diagram from the current
 * snapshot, appends rows of passages and stores a new snapshot. Indexing walks every shape below
 * the root and indexes rich text first; it then indexes plain primary or alternate text unless its
 * words match, or are a leading part of, the rich text words.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Scope = Sytato.Utility.Scope;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
  #region Class SentenceDiagramDocument

  /// <summary>
  /// <see cref="Document"/> implementation for sentence diagrams.
  /// </summary>
  [ObjectiveCVisible]
  public sealed class SentenceDiagramDocument : Document
  {
    #region Fields

    /// <summary>
    /// The factory lambda gives the document manager a SentenceDiagramManager for this kind, which
    /// the private SentenceDiagramManager property later fetches and casts back.
    /// </summary>
    public static readonly DocumentKind DocumentKind =
      new StandardDocumentKind(
        "SentenceDiagram",
        dm => new SentenceDiagramManager(dm))
      {
        CommerceId = "{7D984AF5-2336-4944-93F7-162562CE56A3}",
        ObsoleteSyncItemTypes = new[] {"SentenceDiagram"}
      };
    /// <summary>
    /// Property names come from lambdas rather than literals, so the notification names passed to
    /// SetPropertyField follow the property names.
    /// </summary>
    public static readonly string DiagramSnapshotProperty = ExpressionUtility.GetPropertyName((SentenceDiagramDocument x) => x.DiagramSnapshot);
    public static readonly string PageMarginsProperty = ExpressionUtility.GetPropertyName((SentenceDiagramDocument x) => x.PageMargins);
    public static readonly string PageOrientationProperty = ExpressionUtility.GetPropertyName((SentenceDiagramDocument x) => x.PageOrientation);
    public static readonly string PageSizeProperty = ExpressionUtility.GetPropertyName((SentenceDiagramDocument x) => x.PageSize);
    public static readonly string TextDisplayModeProperty = ExpressionUtility.GetPropertyName((SentenceDiagramDocument x) => x.TextDisplayMode);
    public static readonly string UseInformalDrawingsProperty = ExpressionUtility.GetPropertyName((SentenceDiagramDocument x) => x.UseInformalDrawings);
    public static readonly string UseRightToLeftModeProperty = ExpressionUtility.GetPropertyName((SentenceDiagramDocument x) => x.UseRightToLeftMode);

    private static readonly Logger Log = LogManager.GetLogger("SentenceDiagramDocument");

    /// <summary>
    /// A null snapshot means an empty diagram; SaveCore, IndexCore and
    /// InsertPassagesAsWrappingColumnRows each check for it.
    /// </summary>
    SentenceDiagramSnapshot m_snapshot;
    StandardPageMarginsKind m_kindPageMargins;
    StandardPageOrientationKind m_kindPageOrientation;
    StandardPageSizeKind m_kindPageSize;
    TextDisplayMode m_modeTextDisplay;
    bool m_bUseInformalDrawings;
    bool m_bUseRightToLeftMode;

    #endregion

    #region Constructor

    /// <summary>
    /// Initializes the <see cref="Document.Info"/> property.
    /// </summary>
    public SentenceDiagramDocument(DocumentInfo info)
      : base(info)
    {
      // Orientation and size default to the first entries of the ordered lists, while margins and
      // text display mode keep their enum defaults; InsertPassagesAsWrappingColumnRows looks these
      // kinds up in the same lists.
      m_kindPageOrientation = StandardPageOrientation.OrderedPageOrientations[0].Kind;
      m_kindPageSize = StandardPageSize.OrderedPageSizes[0].Kind;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Gets or sets the sentence diagram data.
    /// </summary>
    public SentenceDiagramSnapshot DiagramSnapshot
    {
      get { return m_snapshot; }
      set
      {
        SetPropertyField(DiagramSnapshotProperty, value, ref m_snapshot);
        // SetModified runs after every assignment, whether or not SetPropertyField found a changed
        // value.
        SetModified();
      }
    }

    public StandardPageMarginsKind PageMargins
    {
      get { return m_kindPageMargins; }
      set
      {
        SetPropertyField(PageMarginsProperty, value, ref m_kindPageMargins);
        SetModified();
      }
    }

    public StandardPageOrientationKind PageOrientation
    {
      get { return m_kindPageOrientation; }
      set
      {
        SetPropertyField(PageOrientationProperty, value, ref m_kindPageOrientation);
        SetModified();
      }
    }

    public StandardPageSizeKind PageSize
    {
      get { return m_kindPageSize; }
      set
      {
        SetPropertyField(PageSizeProperty, value, ref m_kindPageSize);
        SetModified();
      }
    }

    public TextDisplayMode TextDisplayMode
    {
      get { return m_modeTextDisplay; }
      set
      {
        SetPropertyField(TextDisplayModeProperty, value, ref m_modeTextDisplay);
        SetModified();
      }
    }

    public bool UseInformalDrawings
    {
      get { return m_bUseInformalDrawings; }
      set
      {
        SetPropertyField(UseInformalDrawingsProperty, value, ref m_bUseInformalDrawings);
        SetModified();
      }
    }

    public bool UseRightToLeftMode
    {
      get { return m_bUseRightToLeftMode; }
      set
      {
        SetPropertyField(UseRightToLeftModeProperty, value, ref m_bUseRightToLeftMode);
        SetModified();
      }
    }

    #endregion

    #region Private properties

    SentenceDiagramManager SentenceDiagramManager
    {
      // The cast throws InvalidCastException if the manager registered for DocumentKind is not a
      // SentenceDiagramManager.
      get { return (SentenceDiagramManager) Info.DocumentManager.GetDocumentKindManager(DocumentKind); }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Clears the <see cref="DocumentInfo.ImportId"/> property.
    /// </summary>
    public void ClearImportId()
    {
      // DeleteImportedSentenceDiagrams deletes only documents with a non-null ImportId, so
      // clearing it keeps this document out of that cleanup.
      SetImportId(null);
    }

    public void InsertPassagesAsWrappingColumnRows(
      IEnumerable<IEnumerable<SentenceDiagramPassage>> seqPassageRows,
      FontFamilyInfo infoDefaultGreekFont,
      FontFamilyInfo infoDefaultHebrewFont)
    {
      // Starting from the current snapshot's diagram makes the new rows land after the existing
      // content instead of replacing it.
      var diagram = m_snapshot != null ? m_snapshot.CreateDiagram() : new SentenceDiagram();
      // First throws if the current PageSize or PageMargins kind is missing from its ordered list.
      var size = StandardPageSize.OrderedPageSizes.First(x => x.Kind == PageSize);
      var margins = StandardPageMargins.OrderedPageMargins.First(x => x.Kind == PageMargins);
      // The usable column width is the page width for the current orientation minus both side
      // margins: for example, 800 wide with margins of 50 and 50 gives 700.
      var widthColumn = size.GetDimensions(PageOrientation).Width - margins.Left - margins.Right;
      foreach (IEnumerable<SentenceDiagramPassage> seqPassage in seqPassageRows)
      {
        // The position is recomputed from the diagram for each row, which by then includes the
        // shapes of earlier rows, so the rows stack.
        Point pointInsert = SentenceDiagramUtility.GetNextPassageInsertionPosition(diagram);
        var listPassages = seqPassage.ToList();
        // The row width is shared equally after subtracting the gaps between passages: 700 wide, 3
        // passages and an offset of 20 give (700 - 2*20)/3 = 220 per column.
        var widthWrappingColumn = (widthColumn - (listPassages.Count - 1)*SentenceDiagramUtility.ParallelWrappingColumnPassageOffset)/listPassages.Count;
        // X is reset so each row starts at the left edge; only the vertical position comes from
        // the utility.
        pointInsert.X = 0;
        foreach (var passage in listPassages)
        {
          TextShape textShape;
          WrappingColumnShape wrappingColumnShape;
          SentenceDiagramUtility.AddPassageAsWrappingColumn(diagram, passage, pointInsert,
            widthWrappingColumn, DiagramShapeStyleData.Default,
            DiagramShapeDisplaySettingsData.Default, infoDefaultGreekFont,
            infoDefaultHebrewFont, out textShape, out wrappingColumnShape);

          // Advancing by the column width plus the gap places three 220-wide columns at X = 0, 240
          // and 480.
          pointInsert.X += widthWrappingColumn + SentenceDiagramUtility.ParallelWrappingColumnPassageOffset;
        }
      }
      // The snapshot is replaced once after all rows, going through the property so listeners are
      // notified and the document is marked modified.
      DiagramSnapshot = diagram.CreateSnapshot();
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Implemented to load document contents when <see cref="Load"/> is called.
    /// </summary>
    protected override void LoadCore(IWorkState state)
    {
      string strTitle;
      string strData;
      SentenceDiagramManager.Load(Info.DocumentId, out strTitle, out strData);
      // A null title leaves the current Title unchanged.
      if (strTitle != null)
        Title = strTitle;

      // With no stored data the document has no diagram, and the page settings keep their current
      // values.
      if (StringUtility.IsNullOrEmpty(strData))
      {
        // This assigns the field directly, so unlike the setter it raises no notification and does
        // not mark the document modified.
        m_snapshot = null;
        return;
      }

      using (var reader = new StringReader(strData))
      using (XmlReader readerXml = XmlReader.Create(reader, new XmlReaderSettings { IgnoreWhitespace = true }))
      {
        // MoveToContent skips the declaration and whitespace so LocalName is the root element's
        // name.
        readerXml.MoveToContent();
        if (readerXml.LocalName == "SentenceDiagramDocument") // Xml name for this class.
        {
          // Only PageMargins has a fallback for a missing attribute.
          string textPageMargins = readerXml.GetAttribute("PageMargins");
          if (StringUtility.IsNullOrEmpty(textPageMargins))
            PageMargins = StandardPageMarginsKind.Default; // Backwards compatibility
          else
            PageMargins = EnumUtility.Parse<StandardPageMarginsKind>(textPageMargins);
          // These attributes are required: XmlConvert.ToBoolean throws on a missing value, and the
          // enum values go straight to EnumUtility.Parse.
          PageOrientation = EnumUtility.Parse<StandardPageOrientationKind>(readerXml.GetAttribute("PageOrientation"));
          PageSize = EnumUtility.Parse<StandardPageSizeKind>(readerXml.GetAttribute("PageSize"));
          TextDisplayMode = EnumUtility.Parse<TextDisplayMode>(readerXml.GetAttribute("TextDisplayMode"));
          UseInformalDrawings = XmlConvert.ToBoolean(readerXml.GetAttribute("UseInformalDrawings"));
          UseRightToLeftMode = XmlConvert.ToBoolean(readerXml.GetAttribute("UseRightToLeftMode"));

          // Only children with the snapshot element name are loaded, and if there are several the
          // last one wins. A root with any other name loads nothing.
          foreach (XmlReader readerChild in XmlUtility.ReadChildNodes(readerXml))
          {
            if (readerChild.LocalName == SentenceDiagramSnapshot.XmlName)
              DiagramSnapshot = LoadSnapshot( readerChild);
          }
        }
        else if (readerXml.LocalName == SentenceDiagramSnapshot.XmlName) // Backwards compatibility.
          DiagramSnapshot = LoadSnapshot(readerXml);              
      }
    }

    /// <summary>
    /// Implemented to save document contents when <see cref="Save"/> is called.
    /// </summary>
    protected override void SaveCore()
    {
      // The timed log scope spans the whole save, including the manager call.
      using (Scope scope = LogUtility.TimedInfo(Log, "SaveCore"))
      using (var strwriter = XmlStringWriter.Create())
      {
        // Attributes are written in the form LoadCore parses: enum names through ToString and
        // booleans through XmlConvert, so ToBoolean can read them back.
        using (XmlWriterUtility.WriteScopedElement(strwriter, "SentenceDiagramDocument",
          "PageMargins", PageMargins.ToString(),
          "PageOrientation", PageOrientation.ToString(),
          "PageSize", PageSize.ToString(),
          "TextDisplayMode", TextDisplayMode.ToString(),
          "UseInformalDrawings", XmlConvert.ToString(UseInformalDrawings),
          "UseRightToLeftMode", XmlConvert.ToString(UseRightToLeftMode)))
        {
          // Without a snapshot the element carries only its attributes; LoadCore then finds no
          // snapshot child and keeps its current DiagramSnapshot.
          if (m_snapshot != null)
          {
            m_snapshot.Save( strwriter);
            Log.Info("SaveCore: Successfully saved snapshot.");
          }
          else
            Log.Info("SaveCore: No snapshot to save.");
        }

        // The string is read after the element scope closes, so it includes the closing tag.
        SentenceDiagramManager.Save(Info.DocumentId, strwriter.GetString(), Title);
      }
    }

    /// <summary>
    /// Implemented to index the contents of the document.
    /// </summary>
    protected override void IndexCore(Indexer indexer, IWorkState state)
    {
      // Both counters are passed by ref through every indexing call, so word positions continue
      // from the title across all shapes.
      int iPosition = 0;
      int iVisiblePosition = 1;
      // The UI language is the fallback for words whose rich text run has no language of its own.
      LanguageName idLangUi = Culture.Current.LanguageName;
      using (IDocumentIndexer indexerDocument = indexer.BeginDocument(Info.DocumentId))
      {
        DocumentIndexerUtility.IndexWords(indexerDocument, Title, idLangUi,
          "title", ref iPosition, ref iVisiblePosition);

        if (m_snapshot != null)
        {
          // Skip(1) drops the root shape itself, and UntilCanceled stops the walk when the work
          // state is canceled.
          foreach (var snapshot in GetSelfAndChildren(m_snapshot.Root).Skip(1).UntilCanceled(state))
          {
            var text = snapshot as TextShapeSnapshot;
            if (text != null)
            {
              if (text.RichTextData != null)
                DocumentImplUtility.IndexRichText(indexerDocument, text.RichTextData,
                  idLangUi, "content", ref iPosition, ref iVisiblePosition, state);

              // Plain text is added after the rich text only when it contributes words the rich
              // text does not already hold.
              if (ShouldIndexPrimaryText(text, idLangUi, state))
                DocumentIndexerUtility.IndexWords(indexerDocument, text.PrimaryText, idLangUi,
                  "content", ref iPosition, ref iVisiblePosition);

              if (ShouldIndexAlternateText(text, idLangUi, state))
                DocumentIndexerUtility.IndexWords(indexerDocument, text.AlternateText, idLangUi,
                  "content", ref iPosition, ref iVisiblePosition);
            }
          }
        }
      }
    }

    /// <summary>
    /// Primary text is always indexed when there is no rich text; otherwise the words of every rich
    /// text run are compared with its words.
    /// </summary>
    static bool ShouldIndexPrimaryText(TextShapeSnapshot text, LanguageName languageName, IWorkState state)
    {
      if (text.PrimaryText == null)
        return false;

      if (text.RichTextData == null)
        return true;

      var richTextWords = text.RichTextData
        .EnumerateRunsWithLanguage()
        .SelectMany(run => DocumentIndexerUtility.SplitWords(run.Text, run.Language ?? languageName))
        .UntilCanceled(state);

      var plainTextWords = DocumentIndexerUtility.SplitWords(text.PrimaryText, languageName)
        .UntilCanceled(state);

      return ShouldIndex(richTextWords, plainTextWords);
    }

    /// <summary>
    /// Unlike the primary check, only runs inside RichTextAlternate elements are compared with the
    /// alternate text.
    /// </summary>
    static bool ShouldIndexAlternateText(TextShapeSnapshot text, LanguageName languageName, IWorkState state)
    {
      if (text.AlternateText == null)
        return false;

      if (text.RichTextData == null)
        return true;

      var richTextWords = text.RichTextData
        .OfType<RichTextAlternate>()
        .SelectMany(alt => alt.RichText.EnumerateRunsWithLanguage())
        .SelectMany(run => DocumentIndexerUtility.SplitWords(run.Text, run.Language ?? languageName))
        .UntilCanceled(state);

      var plainTextWords = DocumentIndexerUtility.SplitWords(text.AlternateText, languageName)
        .UntilCanceled(state);

      return ShouldIndex(richTextWords, plainTextWords);
    }

    /// <summary>
    /// Both word sequences are walked in step. With rich [a, b]: plain [a, b] returns false, plain
    /// [a, c] returns true at the second word, plain [a] returns false, and plain [a, b, c] returns
    /// true because of the leftover word.
    /// </summary>
    static bool ShouldIndex(IEnumerable<string> richTextWords, IEnumerable<string> plainTextWords)
    {
      using (var richEnumerator = richTextWords.GetEnumerator())
      using (var plainEnumerator = plainTextWords.GetEnumerator())
      {
        while (richEnumerator.MoveNext())
        {
          if (!plainEnumerator.MoveNext()) return false;
          if (richEnumerator.Current != plainEnumerator.Current) return true;
        }
        return plainEnumerator.MoveNext();
      }
    }

    /// <summary>
    /// Shapes are yielded depth-first, each before its children, through nested iterators.
    /// </summary>
    static IEnumerable<DiagramShapeSnapshot> GetSelfAndChildren(DiagramShapeSnapshot snapshot)
    {
      yield return snapshot;
      foreach (var child in snapshot.Children.SelectMany(GetSelfAndChildren))
        yield return child;
    }

    #endregion

    /// <summary>
    /// Reads the snapshot from the element the reader is on, which is either a child element or the
    /// root.
    /// </summary>
    static SentenceDiagramSnapshot LoadSnapshot(XmlReader readerChild)
    {
      return SentenceDiagramSnapshot.Load(readerChild);
    }
  }

  #endregion
}
