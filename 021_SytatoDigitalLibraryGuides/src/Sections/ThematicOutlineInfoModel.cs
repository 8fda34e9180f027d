/*
 * Wraps one thematic outline entry for a guide section, exposing its title, optional matched
 * title, expansion state and rich-text content that is built only when first needed. Setting
 * IsExpanded to true starts a worker that builds the display content on the thread pool through
 * CreateRichTextForOutlineInfoModel, then assigns Content back on the synchronization context.
 * CopyFullText starts a separate worker that reads the section's services on the synchronization
 * context and builds a fuller outline with rendered verse text on the thread pool. It then picks
 * clipboard settings from the selected paste target, copies, and afterwards pastes if the target
 * allows it. Display content indents with tab elements, while copied content indents with
 * paragraph margins in steps of 24.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.RichText;
using Sytato.DigitalLibrary.Citations;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.ThematicOutlines;
using Sytato.DigitalLibrary.RichText;
using Sytato.DigitalLibrary.ViewModels.PasteTarget;
using Sytato.RichText;
using Sytato.RichText.Conversions;
using Sytato.RichText.Filters;
using Sytato.Utility;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Threading;


namespace Sytato.DigitalLibrary.Guides.Sections
{
  [ObjectiveCVisible]
  public sealed class ThematicOutlineInfoModel : NotifyPropertyChangedDispatcherBase
  {
    /// <summary>
    /// Names passed to SetPropertyField for change notification, taken from the property
    /// expressions rather than typed as strings.
    /// </summary>
    public static readonly string IsExpandedProperty = ExpressionUtility.GetPropertyName<ThematicOutlineInfoModel, bool>(s => s.IsExpanded);
    public static readonly string ContentProperty = ExpressionUtility.GetPropertyName<ThematicOutlineInfoModel, ReadOnlyCollection<RichTextElement>>(x => x.Content);


    private readonly ThematicOutlinesSection m_section;
    private readonly ThematicOutlinesResource m_thematicOutlinesResource;
    private readonly ThematicOutlineInfo m_outlineInfo;
    /// <summary>
    /// Stays null until the first expansion builds the content; IsExpanded uses null as its "not
    /// yet built" test.
    /// </summary>
    private ReadOnlyCollection<RichTextElement> m_richTextContent;
    private bool m_bIsExpanded;


    /// <summary>
    /// All three arguments are required; a null one throws ArgumentNullException before any field
    /// is set.
    /// </summary>
    public ThematicOutlineInfoModel(ThematicOutlinesSection section, ThematicOutlinesResource thematicOutlinesResource, ThematicOutlineInfo outlineInfo)
    {
      if (section == null) { throw new ArgumentNullException("section"); }
      if (thematicOutlinesResource == null) { throw new ArgumentNullException("thematicOutlinesResource"); }
      if (outlineInfo == null) { throw new ArgumentNullException("outlineInfo"); }

      m_section = section;
      m_thematicOutlinesResource = thematicOutlinesResource;
      m_outlineInfo = outlineInfo;
    }


    public string Title
    {
      get
      {
        VerifyAccess();
        return m_outlineInfo.Title;
      }
    }

    public string MatchedTitle
    {
      get
      {
        VerifyAccess();
        // Only a ThematicOutlineMatchInfo carries a matched title; any other info yields null.
        return (m_outlineInfo is ThematicOutlineMatchInfo ? ((ThematicOutlineMatchInfo)m_outlineInfo).MatchedTitle : null);
      }
    }

    public ThematicOutlineInfo OutlineInfo
    {
      get
      {
        VerifyAccess();
        return m_outlineInfo;
      }
    }

    public bool IsExpanded
    {
      get
      {
        return m_bIsExpanded;
      }
      set
      {
        VerifyAccess();
        // A build starts only when the value actually changes to true and no content exists yet,
        // so collapsing and re-expanding reuses the earlier content. Until the worker assigns
        // Content, though, a collapse and re-expand starts another build.
        if (SetPropertyField(IsExpandedProperty, value, ref m_bIsExpanded))
        {
          if (m_bIsExpanded && m_richTextContent == null)
          {
            CreateRichTextDisplayContent();
          }
        }
      }
    }

    public ReadOnlyCollection<RichTextElement> Content
    {
      get
      {
        VerifyAccess();
        return m_richTextContent;
      }
      set
      {
        VerifyAccess();
        SetPropertyField(ContentProperty, value, ref m_richTextContent);
      } 
    }

    public ThematicOutlinesSection Section 
    { 
      get 
      { 
        return m_section; 
      } 
    }


    public void CopyFullText()
    {
      // The copy runs as a worker in the parent's work group, so it does not block the caller; the
      // static worker method receives this model.
      DispatcherAsyncWorker.Start(m_section.Parent.WorkGroup, DoCopyFullRichTextContent(this));
    }

    
    /// <summary>
    /// Builds the on-screen form: an optional bold synopsis heading with a tab-indented
    /// description, then for each point its title, description, reference line and see-also line.
    /// Indentation is made of tab elements, so the result can be built off the UI thread without
    /// layout state.
    /// </summary>
    public IEnumerable<RichTextElement> CreateRichTextForOutlineInfoModel()
    {
      List<RichTextElement> richTextElements = new List<RichTextElement>();
      
      // The detail is looked up on every call; DoCreateRichTextDisplayContent calls this from the
      // thread pool.
      ThematicOutlineDetail outlineDetail = m_thematicOutlinesResource.GetOutlineDetail(m_outlineInfo.Id);

      if (!StringUtility.IsNullOrEmpty(outlineDetail.Description))
      {
        // Elements added inside each using block become that paragraph's content.
        using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph()))
        {
          richTextElements.Add(new RichTextRun() { Text = OurResources.ThematicOutlinesSynopsis, FontBold = true });
        }

        using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph()))
        {
          richTextElements.Add(new RichTextTab());
          richTextElements.Add(new RichTextRun() { Text = outlineDetail.Description });
        }
      }

      foreach (ThematicOutlinePoint point in outlineDetail.Points)
      {
        if (!StringUtility.IsNullOrEmpty(point.Title))
        {
          // Worked example: a depth 1 title gets 8 above and 8 below with no tab, while a depth 2
          // title gets 8 above, 0 below and one tab.
          double marginBottom = (point.Depth == 1 ? 8 : 0);
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph() { Margin = new RichTextFrameThickness(0, 8, 0, marginBottom)} ))
          {
            // Titles sit one tab left of their descriptions, so a depth 1 title starts at the edge
            // and its description one tab in.
            richTextElements.AddRange(CreateRichTextTabs(point.Depth - 1));

            richTextElements.Add(new RichTextRun()
            {
              Text = point.Title,
              FontBold = true,
            });
          }
        }

        if (!StringUtility.IsNullOrEmpty(point.Description))
        {
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph()))
          {
            richTextElements.AddRange(CreateRichTextTabs(point.Depth));

            richTextElements.Add(new RichTextRun()
            {
              Text = point.Description,
              FontBold = false,
            });
          }          
        }

        if (!EnumerableUtility.IsNullOrEmpty(point.References))
        {
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph()))
          {
            // References and see-also lines take Depth tabs, matching the description indent of
            // the same point.
            if (point.Depth != 0)
            {
              richTextElements.AddRange(CreateRichTextTabs(point.Depth));
            }

            richTextElements.AddRange(CreatePointReferencesRun(point.References));
          }
        }

        if (!EnumerableUtility.IsNullOrEmpty(point.SeeAlso))
        {
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph()))
          {
            if (point.Depth != 0)
            {
              richTextElements.AddRange(CreateRichTextTabs(point.Depth));
            }

            richTextElements.AddRange(CreateSeeAlsoReferencesRun(point.SeeAlso));
          }
        }
      }

      // Returned as a read-only collection; DoCreateRichTextDisplayContent copies it into its own
      // list before assigning Content.
      return richTextElements.ToReadOnlyCollection();
    }

    
    private void CreateRichTextDisplayContent()
    {
      DispatcherAsyncWorker.Start(m_section.Parent.WorkGroup, DoCreateRichTextDisplayContent(this));
    }


    private static IEnumerable<AsyncAction> DoCreateRichTextDisplayContent(ThematicOutlineInfoModel infoModel)
    {
      // Building runs off the UI thread, and the switch back happens before assigning Content
      // because that setter calls VerifyAccess.
      yield return AsyncActions.SwitchToThreadPool;

      List<RichTextElement> richTextElements = new List<RichTextElement>();
      richTextElements.AddRange(infoModel.CreateRichTextForOutlineInfoModel());

      yield return AsyncActions.SwitchToSyncContext;

      infoModel.Content = richTextElements.ToReadOnlyCollection();
    }


    private static IEnumerable<AsyncAction> DoCopyFullRichTextContent(ThematicOutlineInfoModel infoModel)
    {
      // Section services, the paste target and the outline fields are read on the synchronization
      // context first, then only these locals are used on the thread pool.
      yield return AsyncActions.SwitchToSyncContext;

      KeyLinkManager keyLinkManager = infoModel.Section.KeyLinkManager;
      LibraryCatalog libraryCatalog = infoModel.Section.LibraryCatalog;
      ResourceLists resourceLists = infoModel.Section.ResourceLists;
      ThematicOutlinesResource outlinesResource = infoModel.m_thematicOutlinesResource;
      CopyBibleVersesStyle copyStyle = CopyBibleVersesManager.OrationOneParagraphSystemStyle;
      ThematicOutlineInfo outlineInfo = infoModel.m_outlineInfo;
      ResourceRichTextFontMappings fontMappings = infoModel.Section.ResourceRichTextFontMappings;
      PasteTarget pasteTarget = infoModel.Section.SelectedPasteTarget;
      // The citation format name is resolved once here and then passed to every verse rendering.
      string citationFormatName = CitationFormatManager.GetFormatOrDefault(null).Name;
      List<RichTextElement> richTextElements = new List<RichTextElement>();

      yield return AsyncActions.SwitchToThreadPool;

      // Asks for at most one Bible resource within the section's Bible filter. That resource's
      // alternate id becomes the preferred Bible used for link URLs in Office HTML, and when
      // nothing is found it stays null, so no links get a URL.
      KeyLinkPriorityQuery query = new KeyLinkPriorityQuery(CommonDataTypes.Bible);
      query.ResourceLimit = resourceLists.BibleFilter;
      query.ResultLimit = 1;
      ReadOnlyCollection<KeyLinkPrioritizedResourceId> preferredBibleResources = keyLinkManager.GetPreferredResourcesForDataType(AsyncWorkItem.Current, query);

      // Cancellation can take effect here, during the point loop through UntilCanceled, and again
      // after the loop.
      yield return AsyncActions.AllowCancel;

      string preferredBibleResource = preferredBibleResources.Count == 0 ? null : libraryCatalog.GetAlternateResourceIdForUri(preferredBibleResources.First().ResourceId);

      ThematicOutlineDetail outlineDetail = outlinesResource.GetOutlineDetail(outlineInfo.Id);
      // The copy starts with a paragraph in the "Title" named style, which the display content
      // does not have.
      using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph { NamedStyle = "Title" }))
      {
        richTextElements.Add(new RichTextRun() { Text = outlineDetail.Title });
      }

      if (!StringUtility.IsNullOrEmpty(outlineDetail.Description))
      {
        using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph()))
        {
          richTextElements.Add(new RichTextRun() { Text = OurResources.ThematicOutlinesSynopsis, FontBold = true });
        }

        using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph()))
        {
          richTextElements.Add(new RichTextRun() { Text = outlineDetail.Description });
        }
      }

      foreach (ThematicOutlinePoint point in outlineDetail.Points.UntilCanceled())
      {
        // Margins grow in steps of 24 per depth. At depth 1, titles and descriptions sit at 24,
        // the reference and see-also lines at 48, and the rendered verse paragraphs at 72.
        RichTextFrameThickness titleMargin = new RichTextFrameThickness(point.Depth * 24, 0, 0, 0);
        RichTextFrameThickness descriptionMargin = new RichTextFrameThickness((point.Depth + 1) * 24, 0, 0, 0);
        RichTextFrameThickness referenceMargin = new RichTextFrameThickness((point.Depth + 2) * 24, 0, 0, 0);

        if (!StringUtility.IsNullOrEmpty(point.Title))
        {
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph { Margin = titleMargin }))
          {
            richTextElements.Add(new RichTextRun()
            {
              Text = point.Title,
              FontBold = true,
            });
          }
        }

        if (!StringUtility.IsNullOrEmpty(point.Description))
        {
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph { Margin = titleMargin }))
          {
            richTextElements.Add(new RichTextRun()
            {
              Text = point.Description,
              FontBold = false,
            });
          }          
        }

        if (!EnumerableUtility.IsNullOrEmpty(point.References))
        {
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph { Margin = descriptionMargin }))
          {
            richTextElements.AddRange(CreatePointReferencesRun(point.References));
          }

          // After the reference line, each reference that resolves to a destination is rendered as
          // its own verse paragraph, one step further in.
          richTextElements.AddRange(CreateOutlinePointBibleReferenceParagraphs(
            point.References, keyLinkManager, copyStyle, libraryCatalog, citationFormatName, fontMappings, referenceMargin));
        }

        if (!EnumerableUtility.IsNullOrEmpty(point.SeeAlso))
        {
          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph { Margin = descriptionMargin }))
          {
            richTextElements.AddRange(CreateSeeAlsoReferencesRun(point.SeeAlso));
          }

          richTextElements.AddRange(CreateOutlinePointBibleReferenceParagraphs(
            point.SeeAlso, keyLinkManager, copyStyle, libraryCatalog, citationFormatName, fontMappings, referenceMargin));
        }
      }

      yield return AsyncActions.AllowCancel;

      // Handed to CopyToClipboard. When it runs, it checks CanPaste at that moment and only then
      // starts a separate paste worker in the same work group.
      Action doCallback = delegate
      {
        if (pasteTarget.CanPaste)
        {
          DispatcherAsyncWorker.Start(infoModel.Section.Parent.WorkGroup, DoPasteTargetWork(pasteTarget));
        }
      };

      CopyRichTextSettings settings;

      // Office targets get HTML with Office output plus XAML and RTF, with plain text off. Their
      // reference links are turned into URLs for the preferred Bible, while every other target
      // supplies its own CopySettings.
      if (pasteTarget is MicrosoftOfficeApplicationTarget)
      {
        settings = new CopyRichTextSettings
        {
          Html = true,
          PlainText = false,
          Xaml = true,
          RtfSettings = RichTextToRtfSettings.Default,
          HtmlSettings = new RichTextToHtmlSettings
          {
            MicrosoftOffice = true,
            DataToUriConverter = RichTextDataToUriConverter(preferredBibleResource),
          },
        };
      }
      else
      {
        settings = pasteTarget.CopySettings;
      }

      // The clipboard call is made back on the synchronization context, after all content and
      // settings were prepared on the thread pool.
      yield return AsyncActions.SwitchToSyncContext;

      CopyUtility.CopyToClipboard(richTextElements, infoModel.Section.Parent.WorkGroup, settings, doCallback);
    }

    
    private static IEnumerable<AsyncAction> DoPasteTargetWork(PasteTarget target)
    {
      // The paste runs on whichever thread the target's own SwitchToPasteThread action selects.
      yield return target.SwitchToPasteThread;

      target.Paste(AsyncWorkItem.Current);
    }

    /// <summary>
    /// Produces one inline sequence, for example "A; B label". Each reference is a link element
    /// around its BibleFully rendering, and an optional label follows as an italic run with a
    /// leading space. A null or empty collection yields an empty result.
    /// </summary>
    private static IEnumerable<RichTextElement> CreatePointReferencesRun(ReadOnlyCollection<ThematicOutlinePointBibleReference> references)
    {
      List<RichTextElement> richTextElements = new List<RichTextElement>();

      if (!EnumerableUtility.IsNullOrEmpty(references))
      {
        ThematicOutlinePointBibleReference previous = null;
        foreach (ThematicOutlinePointBibleReference reference in references)
        {
          // The separator goes before every reference except the first; previous only marks that
          // one has already been written.
          if (previous != null)
          {
            richTextElements.Add(new RichTextRun() { Text = "; ", FontBold = false });
          }

          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextReference() { Reference = reference.Reference, IsLink = true}))
          {
            richTextElements.Add(new RichTextRun()
            {
              Text = DataTypeUtility.RenderCurrentCulture(reference.Reference, DataTypeRenderStyle.BibleFully),
              FontBold = false,
            });
          }
          
          if (!StringUtility.IsNullOrEmpty(reference.Label))
          {
            richTextElements.Add(new RichTextRun()
            {
              Text = " " + reference.Label,
              FontItalic = true,
              FontBold = false,
            });
          }
          previous = reference;
        }
      }

      return richTextElements.ToReadOnlyCollection();
    }

    /// <summary>
    /// Same layout as CreatePointReferencesRun, but it starts with the italic see-also text and a
    /// trailing space, and it separates entries with " ; " instead of "; ".
    /// </summary>
    private static IEnumerable<RichTextElement> CreateSeeAlsoReferencesRun(ReadOnlyCollection<ThematicOutlinePointBibleReference> references)
    {
      List<RichTextElement> richTextElements = new List<RichTextElement>();

      if (!EnumerableUtility.IsNullOrEmpty(references))
      {
        richTextElements.Add(new RichTextRun()
        {
          Text = OurResources.ThematicOutlinesSeeAlso + " ",
          FontItalic = true,
          FontBold = false,
        });

        ThematicOutlinePointBibleReference previous = null;
        foreach (ThematicOutlinePointBibleReference reference in references)
        {
          if (previous != null)
          {
            richTextElements.Add(new RichTextRun() { Text = " ; ", FontBold = false });
          }

          using (RichTextUtility.AddScopedElement(richTextElements, new RichTextReference() { Reference = reference.Reference, IsLink = true }))
          {
            richTextElements.Add(new RichTextRun()
            {
              Text = DataTypeUtility.RenderCurrentCulture(reference.Reference, DataTypeRenderStyle.BibleFully),
              FontBold = false,
            });
          }

          if (!StringUtility.IsNullOrEmpty(reference.Label))
          {
            richTextElements.Add(new RichTextRun()
            {
              Text = " " + reference.Label,
              FontItalic = true,
              FontBold = false,
            });
          }
          previous = reference;
        }
      }

      return richTextElements.ToReadOnlyCollection();
    }

    /// <summary>
    /// Renders the verse text of each reference as its own margin paragraph. A reference is skipped
    /// when it has no primary key-link destination or when copyStyle is null. The lookups and
    /// rendering use AsyncWorkItem.Current, so this must run inside a worker, as it does from
    /// DoCopyFullRichTextContent.
    /// </summary>
    private static IEnumerable<RichTextElement> CreateOutlinePointBibleReferenceParagraphs(
      ReadOnlyCollection<ThematicOutlinePointBibleReference> references,
      KeyLinkManager keyLinkManager,
      CopyBibleVersesStyle copyStyle,
      LibraryCatalog libraryCatalog,
      string citationFormat,
      ResourceRichTextFontMappings fontMappings,
      RichTextFrameThickness margin)
    {
      List<RichTextElement> richTextElements = new List<RichTextElement>();

      if (!EnumerableUtility.IsNullOrEmpty(references))
      {
        RichTextFilterChain chain = new RichTextFilterChain();
        // Paragraph elements are stripped from the rendered verses so that the text sits inside
        // the single margin paragraph opened below.
        chain.Filters.Add(new RichTextRemoveElementsFilter { RemoveElementCallback = elem => elem is RichTextParagraph });

        foreach (ThematicOutlinePointBibleReference reference in references)
        {
          ResourceMilestoneRange range = keyLinkManager.GetPrimaryKeyLinkDestination(AsyncWorkItem.Current, new KeyLinkQuery(reference.Reference));
          if (range != null && copyStyle != null)
          {
            using (RichTextUtility.AddScopedElement(richTextElements, new RichTextParagraph { Margin = margin }))
            {
              // Each reference is rendered from the resource of its destination range, using the
              // verses that the reference enumerates.
              richTextElements.AddRange(chain.Execute(
                copyStyle.RenderRichText(AsyncWorkItem.Current, libraryCatalog, range.Resource, reference.Reference.Enumerate(), citationFormat, fontMappings)
              ));
            }
          }
        }
      }

      return richTextElements.ToReadOnlyCollection();
    }

    /// <summary>
    /// A count of zero or less yields an empty collection, so callers can pass Depth - 1 for depth
    /// 0 or 1 without a check.
    /// </summary>
    private static IEnumerable<RichTextElement> CreateRichTextTabs(int tabCount)
    {
      List<RichTextElement> richTextElements = new List<RichTextElement>();

      for (int i = 0; i < tabCount; i++)
      {
        richTextElements.Add(new RichTextTab());
      }

      return richTextElements.ToReadOnlyCollection();
    }

    /// <summary>
    /// Only link references that carry a reference get a URL, and only when a preferred Bible is
    /// given. Every other element maps to null.
    /// </summary>
    private static Func<RichTextData, Uri> RichTextDataToUriConverter(string preferredBibleName)
    {
      return delegate(RichTextData data)
      {
        Uri uri = null;

        // A reference element with IsLink false gets no URL even when it carries a reference.
        RichTextReference refereneData = data as RichTextReference;
        if (preferredBibleName != null &&
          refereneData != null && 
          RichTextUtility.IsLink(refereneData) && 
          refereneData.Reference != null)
        {
          // In the Office copy, preferredBibleName is the alternate resource id that the library
          // catalog returned for the preferred Bible.
          uri = UrlHelper.GetBibliaUrl(preferredBibleName, refereneData.Reference);
        }
        return uri;
      };
    }
  
  }
}
