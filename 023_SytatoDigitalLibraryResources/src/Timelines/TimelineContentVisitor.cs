/*
 * Walks a timeline event-group tree in document order and raises events for each non-empty text
 * run, each reference span and the end of each title or description, with offsets counted in
 * characters from the start of the walk. Visit resolves the starting language from the nearest
 * ancestor with xml:lang. VisitEventGroup and VisitEvent then recurse through nested groups and
 * events, handing each title and desc element to VisitContentElement. That method converts the
 * element into a flat rich-text element stream and drives the nested RichTextVisitor over it; the
 * visitor calls back into OnFoundText and OnFoundReference, which share m_nCharacterOffset.
 * Cancellation, from Cancel or from the work state, is checked between steps and stops the walk
 * early.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;


namespace Sytato.DigitalLibrary.Resources.Timelines
{
  internal sealed class TimelineContentVisitor
  {
    /// <summary>
    /// Entry point; the element must be named event-group, which Verify checks. The offset counter
    /// is reset here, so offsets in all raised events are relative to this group, not to the
    /// document. The cancel flag is not reset, so a visitor cancelled once stays cancelled for
    /// later calls.
    /// </summary>
    public void Visit(XElement elemEventGroup, IWorkState state)
    {
      Verify.IsTrue(elemEventGroup.Name == c_strTimelineEventGroupName);

      m_state = state;
      m_nCharacterOffset = 0;

      // Climb from the group's parent upward until an ancestor carries a usable xml:lang; the
      // group's own attribute is picked up later in VisitEventGroup. With no such ancestor the
      // walk falls back to English.
      LanguageName? languageAncestor = null;
      XElement elemAncestor = elemEventGroup;
      while (!languageAncestor.HasValue && elemAncestor.Parent != null)
      {
        elemAncestor = elemAncestor.Parent;
        languageAncestor = GetXmlLang(elemAncestor);
      }

      VisitEventGroup(elemEventGroup, languageAncestor ?? new LanguageName("en"));
    }


    public void Cancel()
    {
      m_bCanceled = true;
    }


    public event EventHandler<FoundContentEventArgs> FoundContentEnd = delegate { };
    public event EventHandler<FoundContentEventArgs> FoundText = delegate { };
    public event EventHandler<FoundContentEventArgs> FoundReference = delegate { };


    /// <summary>
    /// Title and desc are read first, then child elements in order. Only event-group and event
    /// children are visited, so title and desc met again in the loop are skipped by the name
    /// checks. Language passes down: an element's own xml:lang overrides the inherited one.
    /// </summary>
    private void VisitEventGroup(XElement elemEventGroup, LanguageName parentLanguage)
    {
      LanguageName language = GetXmlLang(elemEventGroup) ?? parentLanguage;

      VisitContentElement(elemEventGroup.Element(c_strTimelineTitleName), language);

      if (IsCanceled()) return;

      VisitContentElement(elemEventGroup.Element(c_strTimelineDescriptionName), language);

      if (IsCanceled()) return;

      foreach (XElement elem in elemEventGroup.Elements())
      {
        if (elem.Name == c_strTimelineEventGroupName)
        {
          VisitEventGroup(elem, language);
        }
        else if (elem.Name == c_strTimelineEventName)
        {
          VisitEvent(elem, language);
        }

        if (IsCanceled())
        {
          break;
        }
      }
    }


    private void VisitEvent(XElement elemEvent, LanguageName parentLanguage)
    {
      LanguageName language = GetXmlLang(elemEvent) ?? parentLanguage;

      VisitContentElement(elemEvent.Element(c_strTimelineTitleName), language);

      if (IsCanceled()) return;

      VisitContentElement(elemEvent.Element(c_strTimelineDescriptionName), language);
    }


    /// <summary>
    /// A missing title or desc is skipped with no events. The start offset is captured before any
    /// text so FoundContentEnd spans exactly the characters this element produced: a title "Flood"
    /// at offset 0 reports offset 0, length 5, and a following desc "Rain fell" then reports offset
    /// 5, length 9.
    /// </summary>
    private void VisitContentElement(XElement element, LanguageName parentLanguage)
    {
      if (element == null) return;

      int nOffset = m_nCharacterOffset;

      LanguageName language = GetXmlLang(element) ?? parentLanguage;

      // MoveNext positions the enumerator on the first element, which RichTextVisitor expects as
      // Current; an empty conversion raises no text but still raises FoundContentEnd with length
      // 0.
      using (var reader = TimelineResourceContentUtility.ConvertLdls3XhtmlContent(element).GetEnumerator())
      {
        if (reader.MoveNext())
        {
          new RichTextVisitor(this, element, reader, language).Visit();
        }

        // On cancellation the end event is not raised, so listeners may see text without a
        // matching end.
        if (IsCanceled()) return;
      }

      // The event carries the element's parent (the event or event-group), not the title or desc
      // element itself.
      FoundContentEnd(
        this,
        new FoundContentEventArgs(element.Parent,
                                  nOffset,
                                  m_nCharacterOffset - nOffset));

    }


    /// <summary>
    /// Raises FoundText at the current offset and then advances it by the text length, which is how
    /// every later offset in the walk is derived.
    /// </summary>
    private void OnFoundText(XElement element, string strText, LanguageName language)
    {
      FoundText(this, new FoundContentEventArgs(element,
                                                strText,
                                                language,
                                                m_nCharacterOffset,
                                                strText.Length));

      m_nCharacterOffset += strText.Length;
    }


    private void OnFoundReference(DataTypeReference reference, int nOffset, int nLength)
    {
      FoundReference(this, new FoundContentEventArgs(reference, nOffset, nLength));
    }


    /// <summary>
    /// Consumes the flat element stream recursively: each container start element is followed by
    /// its children until an element reports IsEnd. Every Visit overload returns false to stop the
    /// whole walk (cancellation or end of stream) and true to continue, having advanced the reader
    /// past what it handled.
    /// </summary>
    private sealed class RichTextVisitor : IRichTextVisitor
    {
      public RichTextVisitor(TimelineContentVisitor parent, XElement element, IEnumerator<RichTextElement> reader, LanguageName language)
      {
        m_parent = parent;
        m_element = element;
        m_reader = reader;
        m_language = language;
      }


      public void Visit()
      {
        ConvertSubtree();
      }


      public bool Visit(RichTextParagraph para)
      {
        return VisitContent(para);
      }


      public bool Visit(RichTextSection section)
      {
        return VisitContent(section);
      }


      public bool Visit(RichTextTable table)
      {
        return VisitContent(table);
      }


      public bool Visit(RichTextTableRow row)
      {
        return VisitContent(row);
      }


      public bool Visit(RichTextTableCell cell)
      {
        return VisitContent(cell);
      }


      public bool Visit(RichTextList list)
      {
        return VisitContent(list);
      }


      public bool Visit(RichTextListItem item)
      {
        return VisitContent(item);
      }


      public bool Visit(RichTextInterlinearRun run)
      {
        return VisitContent(run);
      }


      public bool Visit(RichTextInterlinearLine line)
      {
        return VisitContent(line);
      }


      /// <summary>
      /// Separators, inline start and end markers, tabs and inline objects contribute no text and
      /// are simply stepped over.
      /// </summary>
      public bool Visit(RichTextInterlinearColumnSeparator separator)
      {
        return MoveNext();
      }


      public bool Visit(RichTextInlineStart inlineStart)
      {
        return MoveNext();
      }


      public bool Visit(RichTextInlineEnd inlineEnd)
      {
        return MoveNext();
      }


      public bool Visit(RichTextTab tab)
      {
        return MoveNext();
      }


      /// <summary>
      /// Null or empty runs are skipped, so they neither raise FoundText nor move the offset. A run
      /// without its own language takes the innermost container's language.
      /// </summary>
      public bool Visit(RichTextRun run)
      {
        if (!string.IsNullOrEmpty(run.Text))
        {
          m_parent.OnFoundText(m_element, run.Text, run.Language ?? this.m_language);
        }

        return MoveNext();
      }


      public bool Visit(RichTextSpan span)
      {
        return VisitContent(span);
      }


      /// <summary>
      /// Like VisitContent, but the offset before the children is kept so a reference can be
      /// reported over the text it wraps: if the offset is 10 when the data starts and its children
      /// produce "John 3", FoundReference gets offset 10, length 6. Data that is not a
      /// RichTextReference, or has no Reference, only contributes its children's text.
      /// </summary>
      public bool Visit(RichTextData data)
      {
        LanguageName languageSaved = this.m_language;

        m_language = data.Language ?? this.m_language;

        int nOffset = m_parent.m_nCharacterOffset;

        if (!MoveNext()) return false;

        ConvertSubtree();

        if (m_parent.IsCanceled()) return false;

        var reference = data as RichTextReference;

        if (reference != null && reference.Reference != null)
        {
          m_parent.OnFoundReference(reference.Reference, nOffset, m_parent.m_nCharacterOffset - nOffset);
        }

        m_language = languageSaved;

        return MoveNext();
      }


      public bool Visit(RichTextInlineObject obj)
      {
        return MoveNext();
      }


      public bool Visit(RichTextEndElement end)
      {
        // An end element dispatched here is treated as an invalid state; the loop's IsEnd check
        // and the callers' MoveNext after ConvertSubtree are what step over end elements.
        throw new InvalidOperationException();
      }


      /// <summary>
      /// Dispatches elements until the reader sits on an end element or a visit returns false; each
      /// Accept call is responsible for advancing the reader.
      /// </summary>
      private void ConvertSubtree()
      {
        while (!m_reader.Current.IsEnd)
        {
          if (!m_reader.Current.Accept(this))
          {
            return;
          }
        }
      }


      /// <summary>
      /// Checking cancellation before advancing makes every step of the traversal a cancellation
      /// point.
      /// </summary>
      private bool MoveNext()
      {
        return !m_parent.IsCanceled() && m_reader.MoveNext();
      }


      /// <summary>
      /// Scopes the container's language to its children, stepping past the start element, the
      /// children and the closing element in turn; the saved language is restored before moving on
      /// so siblings inherit the outer one.
      /// </summary>
      private bool VisitContent(RichTextContent content)
      {
        LanguageName languageSaved = this.m_language;

        m_language = content.Language ?? this.m_language;

        if (!MoveNext()) return false;

        ConvertSubtree();

        m_language = languageSaved;

        return MoveNext();
      }


      private readonly TimelineContentVisitor m_parent;
      private readonly IEnumerator<RichTextElement> m_reader;
      private readonly XElement m_element;

      private LanguageName m_language;
    }


    /// <summary>
    /// A missing or empty attribute yields null; otherwise the result is whatever
    /// LanguageName.TryCreate returns for the value.
    /// </summary>
    private static LanguageName? GetXmlLang(XElement elem)
    {
      string strLang = XmlUtility.GetXmlLang(elem);

      return !string.IsNullOrEmpty(strLang) ? LanguageName.TryCreate(strLang) : null;
    }


    /// <summary>
    /// True once Cancel has been called on this visitor or the work state passed to Visit reports
    /// cancellation.
    /// </summary>
    private bool IsCanceled()
    {
      return m_bCanceled || m_state.Canceled;
    }


    private const string c_strTimelineEventGroupName = "event-group";

    private const string c_strTimelineEventName = "event";

    private const string c_strTimelineTitleName = "title";

    private const string c_strTimelineDescriptionName = "desc";

    private Int32 m_nCharacterOffset;

    private IWorkState m_state;

    private Boolean m_bCanceled;
  }


  /// <summary>
  /// Each constructor fills one shape of event: text (element, text, language, span), reference
  /// (reference, span) or content end (element, span); members a constructor does not set keep
  /// their default values.
  /// </summary>
  internal sealed class FoundContentEventArgs : EventArgs
  {
    public FoundContentEventArgs(XElement element, string strText, LanguageName language, Int32 nOffset, Int32 nLength)
    {
      m_element = element;

      m_strText = strText;
      m_language = language;

      m_nOffset = nOffset;
      m_nLength = nLength;
    }


    public FoundContentEventArgs(DataTypeReference reference, Int32 nOffset, Int32 nLength)
    {
      m_reference = reference;

      m_nOffset = nOffset;
      m_nLength = nLength;
    }


    public FoundContentEventArgs(XElement element, Int32 nOffset, Int32 nLength)
    {
      m_element = element;

      m_nOffset = nOffset;
      m_nLength = nLength;
    }


    public XElement Element
    {
      get { return m_element; }
    }


    public string Text
    {
      get { return m_strText; }
    }


    public LanguageName Language
    {
      get { return m_language; }
    }


    public DataTypeReference Reference
    {
      get { return m_reference; }
    }


    public Int32 Offset
    {
      get { return m_nOffset; }
    }


    public Int32 Length
    {
      get { return m_nLength; }
    }


    private readonly XElement m_element;

    private readonly string m_strText;
    private readonly LanguageName m_language;

    private readonly DataTypeReference m_reference;

    private readonly Int32 m_nOffset;
    private readonly Int32 m_nLength;
  }
}
