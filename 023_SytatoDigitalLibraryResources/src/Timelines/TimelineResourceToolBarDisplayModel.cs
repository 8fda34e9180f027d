/*
 * Backs the timeline toolbar by holding the date text box content, the skin choice and the enabled
 * and expand-all flags. It also exposes commands that either navigate the owning display model or
 * raise page-size events for the view. The owner feeds it the timeline's full extent through
 * SetTimelineExtentDates and then the visible range through SetTimelineVisibleDates; the visible
 * range, clamped to the extent, is written into DateText. A date typed by the user goes through
 * GoToDateBehavior, is parsed and checked against the extent, and becomes a navigation request;
 * otherwise the text is reset to the current range. Skins come from a static registry filled once
 * in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Sytato.DigitalLibrary.Resources.Timelines.DisplayControl;
using Sytato.Utility;
using Sytato.Utility.Windows;


namespace Sytato.DigitalLibrary.Resources.Timelines
{
  [ObjectiveCVisible]
  public class TimelineResourceToolBarDisplayModel : NotifyPropertyChangedBase
  {
    /// <summary>
    /// DateText starts as a localized go-to-date prompt and the current skin as the first one
    /// registered, until the owner supplies dates or a skin is chosen.
    /// </summary>
    public TimelineResourceToolBarDisplayModel(TimelineResourceDisplayModel model)
    {
      m_model = model;
      m_strSkinCurrent = s_listSkinNames[0];

      m_strDateText = OurResources.GoToDate;
    }

    public bool IsEnabled
    {
      get { return m_bIsEnabled; }
      private set { SetPropertyField("IsEnabled", value, ref m_bIsEnabled); }
    }


    public string DateText
    {
      get { return m_strDateText; }
      set { SetPropertyField("DateText", value, ref m_strDateText); }
    }


    public ReadOnlyCollection<string> AvailableSkins
    {
      get { return s_listSkinNames.AsReadOnly(); }
    }


    /// <summary>
    /// Names not in the registry are ignored silently, so CurrentSkin only ever holds a registered
    /// name.
    /// </summary>
    public string CurrentSkin
    {
      get { return m_strSkinCurrent; }

      set
      {
        if (!s_listSkinNames.Contains(value)) return;

        this.SetPropertyField("CurrentSkin", value, ref m_strSkinCurrent);
      }
    }


    public bool ShouldExpandAll
    {
      get { return m_bShouldExpandAll; }
      private set { SetPropertyField("ShouldExpandAll", value, ref m_bShouldExpandAll); }
    }


    /// <summary>
    /// Each call runs the registered factory, so callers get a new dictionary every time; an
    /// unregistered name fails the Verify check.
    /// </summary>
    internal static ResourceDictionary CreateSkin(string strSkinName)
    {
      Verify.IsTrue(s_dictAvailableSkins.ContainsKey(strSkinName));
      return s_dictAvailableSkins[strSkinName]();
    }


    /// <summary>
    /// Returns the default (null) for an unregistered name instead of throwing.
    /// </summary>
    internal static string GetSkinTitle(string strSkinName)
    {
      return s_dictAvailableSkinTitles.GetValueOrDefault(strSkinName);
    }


    public string GetSkinTitleWithName(string strSkinName)
    {
      return GetSkinTitle(strSkinName);
    }


    public void SetShouldExpandAll(bool bValue)
    {
      ShouldExpandAll = bValue;
    }


    internal void SetIsEnabled(bool bValue)
    {
      IsEnabled = bValue;
    }


    /// <summary>
    /// Only a real change rebuilds DateText.
    /// </summary>
    internal void SetShowsEra(bool bValue)
    {
      if (m_bShowingEra == bValue) return;

      m_bShowingEra = bValue;

      UpdateDateText();
    }


    /// <summary>
    /// Must be called before SetTimelineVisibleDates or a go-to-date request, since UpdateDateText
    /// and ParseTimelineDate read these extents without a null check.
    /// </summary>
    internal void SetTimelineExtentDates(BiblicalDate bdtTimelineStart, BiblicalDate bdtTimelineEnd)
    {
      m_bdtTimelineStart = bdtTimelineStart;
      m_bdtTimelineEnd = bdtTimelineEnd;
    }


    internal void SetTimelineVisibleDates(BiblicalDate bdtDisplayStart, BiblicalDate bdtDisplayEnd)
    {
      m_bdtDisplayStart = bdtDisplayStart;
      m_bdtDisplayEnd = bdtDisplayEnd;

      UpdateDateText();
    }


    public Behavior<string> GoToDateBehavior
    {
      get { return new Behavior<string>(GoToDate); }
    }


    /// <summary>
    /// A parsed span replaces the whole view, while a parsed point keeps the current position's
    /// type and moves to that date. Input that fails to parse or falls outside the timeline resets
    /// DateText to the visible range, discarding what the user typed.
    /// </summary>
    private void GoToDate(string strDate)
    {
      TimelineDate dateParsed = ParseTimelineDate(strDate);

      if (dateParsed != null && dateParsed.Type == DateType.Span)
      {
        m_model.NavigateToPosition(new TimelineResourcePosition((TimelineResource) m_model.Resource, dateParsed));
      }
      else if (dateParsed != null && dateParsed.Type == DateType.Point)
      {
        TimelineResourcePosition position = (TimelineResourcePosition)m_model.CurrentPosition;

        m_model.NavigateToPosition(new TimelineResourcePosition((TimelineResource) m_model.Resource, position.PositionType, dateParsed));
      }
      else
      {
        UpdateDateText();
      }
    }


    public Behavior IncreasePageSizeBehavior
    {
      get { return new Behavior(() => IncreasePageSizeRequested(this, EventArgs.Empty)); }
    }


    public Behavior DecreasePageSizeBehavior
    {
      get { return new Behavior(() => DecreasePageSizeRequested(this, EventArgs.Empty)); }
    }


    /// <summary>
    /// Navigates to a position built from the resource alone, with no date.
    /// </summary>
    public Behavior FitPageBehavior
    {
      get { return new Behavior(() => m_model.NavigateToPosition(new TimelineResourcePosition((TimelineResource) m_model.Resource))); }
    }


    public Behavior ExpandAllBehavior
    {
      get { return new Behavior(ExpandAll); }
    }


    public event EventHandler IncreasePageSizeRequested = delegate { };
    public event EventHandler DecreasePageSizeRequested = delegate { };


    /// <summary>
    /// Empties the text if either visible date is missing. Otherwise both visible dates get the
    /// current era setting, and each end is clamped to the timeline extent by Julian date: with an
    /// extent of 1000–5000 and a visible range of 800–3000, the text shows the span 1000–3000.
    /// </summary>
    private void UpdateDateText()
    {
      if (m_bdtDisplayStart == null || m_bdtDisplayEnd == null)
      {
        DateText = "";
        return;
      }

      m_bdtDisplayStart.ShowsEra = m_bShowingEra;
      m_bdtDisplayEnd.ShowsEra = m_bShowingEra;

      BiblicalDate start = (m_bdtDisplayStart.JulianDate >= m_bdtTimelineStart.JulianDate)
                             ? m_bdtDisplayStart
                             : m_bdtTimelineStart;

      BiblicalDate end = (m_bdtDisplayEnd.JulianDate <= m_bdtTimelineEnd.JulianDate)
                           ? m_bdtDisplayEnd
                           : m_bdtTimelineEnd;

      DateText = new TimelineDate { StartDate = start, EndDate = end, Type = DateType.Span }.ToString();
    }


    /// <summary>
    /// Empty input returns null at once. The clamped visible start is passed to the TimelineDate
    /// constructor as its reference date, and a FormatException is swallowed to give null. A parsed
    /// date is also rejected when its start is after its end or either end lies outside the
    /// inclusive extent: with extent 1000–5000, a span 900–1200 is rejected because 900 &lt; 1000.
    /// </summary>
    private TimelineDate ParseTimelineDate(string strDate)
    {
      TimelineDate dateParsed = null;

      if (string.IsNullOrEmpty(strDate)) return dateParsed;

      BiblicalDate dateCurrent = (m_bdtDisplayStart.JulianDate >= m_bdtTimelineStart.JulianDate)
                                   ? m_bdtDisplayStart
                                   : m_bdtTimelineStart;

      try
      {
        dateParsed = new TimelineDate(strDate, dateCurrent);
      }
      catch (FormatException)
      {
        // Ignore - if the date is mis-formatted then just don't do anything
      }

      if (dateParsed == null) return dateParsed;

      Double fDateStart = dateParsed.StartDate.JulianDate;
      Double fDateEnd = dateParsed.EndDate.JulianDate;
      Double fDateConstrainStart = m_bdtTimelineStart.JulianDate;
      Double fDateConstrainEnd = m_bdtTimelineEnd.JulianDate;

      if (dateParsed.StartDate.JulianDate > dateParsed.EndDate.JulianDate ||
          !IsDateWithin(fDateStart, fDateConstrainStart, fDateConstrainEnd) ||
          !IsDateWithin(fDateEnd, fDateConstrainStart, fDateConstrainEnd))
      {
        dateParsed = null;
      }

      return dateParsed;
    }


    private static bool IsDateWithin(Double fDateDesired, Double fDateConstrainStart, Double fDateConstrainEnd)
    {
      return fDateDesired >= fDateConstrainStart && fDateDesired <= fDateConstrainEnd;
    }


    /// <summary>
    /// Only sets the flag; resetting it is left to callers of SetShouldExpandAll.
    /// </summary>
    private void ExpandAll()
    {
      SetShouldExpandAll(true);
    }


    /// <summary>
    /// Registration order fixes the order of AvailableSkins and makes SkinThin the default.
    /// </summary>
    static TimelineResourceToolBarDisplayModel()
    {
      s_listSkinNames = new List<string>();
      s_dictAvailableSkinTitles = new Dictionary<string, string>();
      s_dictAvailableSkins = new Dictionary<string, Func<ResourceDictionary>>();

      RegisterSkin(SkinThin.Name, OurResources.SkinThinTitle, () => new SkinThin());
      RegisterSkin(SkinMinimal.Name, OurResources.SkinMinimalTitle, () => new SkinMinimal());
      RegisterSkin(SkinVibrant.Name, OurResources.SkinVibrantTitle, () => new SkinVibrant());
      RegisterSkin(SkinClassic.Name, OurResources.SkinClassicTitle, () => new SkinClassic());
      RegisterSkin(SkinInformal.Name, OurResources.SkinInformalTitle, () => new SkinInformal());
      RegisterSkin(SkinCartoon.Name, OurResources.SkinCartoonTitle, () => new SkinCartoon());
      RegisterSkin(SkinComic.Name, OurResources.SkinComicTitle, () => new SkinComic());
      RegisterSkin(SkinGraffiti.Name, OurResources.SkinGraffitiTitle, () => new SkinGraffiti());
    }


    /// <summary>
    /// Dictionary.Add throws on a repeated name, so each skin name can be registered only once.
    /// </summary>
    private static void RegisterSkin(string strName, string strTitle, Func<ResourceDictionary> fnCreateSkin)
    {
      s_listSkinNames.Add(strName);
      s_dictAvailableSkins.Add(strName, fnCreateSkin);
      s_dictAvailableSkinTitles.Add(strName, strTitle);
    }


    private readonly TimelineResourceDisplayModel m_model;

    private bool m_bIsEnabled;
    private string m_strDateText;
    private bool m_bShouldExpandAll;
    private string m_strSkinCurrent;

    private BiblicalDate m_bdtTimelineStart;
    private BiblicalDate m_bdtTimelineEnd;
    private BiblicalDate m_bdtDisplayStart;
    private BiblicalDate m_bdtDisplayEnd;
    private bool m_bShowingEra;

    private static readonly List<string> s_listSkinNames;
    private static readonly Dictionary<string, string> s_dictAvailableSkinTitles;
    private static readonly Dictionary<string, Func<ResourceDictionary>> s_dictAvailableSkins;
  }
}
