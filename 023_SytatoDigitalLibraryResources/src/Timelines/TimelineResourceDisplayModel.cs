namespace Sytato.DigitalLibrary.Resources.Timelines
{
    using Sytato.RichText;
    using Sytato.DataTypes;
    using Sytato.Utility.Windows;
    using Sytato.DigitalLibrary.Resources.Timelines.DisplayControl;
    using Sytato.Utility;
    using Sytato.Globalization;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Represents the current state of display for a Timeline resource.
    /// </summary>
    [ObjectiveCVisibleAttribute]
    public sealed class TimelineResourceDisplayModel : ResourceDisplay
    {
        /// <summary>
        /// The DisplayZoomProperty const.
        /// </summary>
        public static readonly string DisplayZoomProperty = ExpressionUtility.GetPropertyName((TimelineResourceDisplayModel x) => x.DisplayZoom);

        private readonly TimelineFindBarModel m_modelFind;
        private readonly TimelineResourceToolBarDisplayModel m_toolbar;
        private TimelineResourcePosition m_position;
        private double m_fDisplayZoom;

        /// <summary>
        /// Creates a new timeline resource model
        /// </summary>
        /// <param name="resourceTimeline">The timeline resource to display.</param>
        public TimelineResourceDisplayModel(TimelineResource resourceTimeline) : base(resourceTimeline)
        {
            m_modelFind = new TimelineFindBarModel();
            m_toolbar = new TimelineResourceToolBarDisplayModel(this);
            m_position = new TimelineResourcePosition(resourceTimeline);
            // The zoom starts at 100.0, the same scale that SetDisplayZoom uses.
            m_fDisplayZoom = 100.0;
        }
        /// <summary>
        /// Contains the current position.
        /// </summary>
        public override ResourcePosition CurrentPosition
        {
            get
            {
                return m_position;
            }
        }

        /// <summary>
        /// Contains the a TimelineContentsEntry representing the current position.  Since there is no form of this data, it will return null.
        /// </summary>
        public override ResourceContentsEntry CurrentContentsEntry
        {
            get
            {
                // Timelines have no contents entries, so callers must handle null here.
                return null;
            }
        }

        /// <summary>
        /// Contains the a TimelineDisplayArticle representing the current position.
        /// </summary>
        public override ResourceDisplayArticle CurrentDisplayArticle
        {
            get
            {
                return m_position.DisplayArticle;
            }
        }

        /// <summary>
        /// Returns the FindBarModel associated with this TimelineDisplayModel.
        /// </summary>
        public override FindBarModel FindBar
        {
            get
            {
                return m_modelFind;
            }
        }

        /// <summary>
        /// Gets the current display zoom.
        /// </summary>
        public double DisplayZoom
        {
            get
            {
                return m_fDisplayZoom;
            }
        }

        /// <summary>
        /// Returns the TimeLineToolBarDisplayModel associated with this TimelineDisplayModel
        /// </summary>
        public TimelineResourceToolBarDisplayModel ToolBar
        {
            get
            {
                return m_toolbar;
            }
        }

        /// <summary>
        /// Sets the display zoom.
        /// </summary>
        /// <param name="fZoom">The new display zoom.</param>
        public void SetDisplayZoom(double fZoom)
        {
            // SetPropertyField updates the field and raises the change under DisplayZoomProperty;
            // no range check is made, so zero or negative values are stored as given.
            SetPropertyField(DisplayZoomProperty, fZoom, ref m_fDisplayZoom);
        }

        /// <summary>
        /// Returns the Copy behavior.
        /// </summary>
        public Behavior CopyBehavior
        {
            get {
                // A new Behavior is built on every read, so callers should not expect the same
                // instance twice.
                return new Behavior(Copy, CanExport);
            }
        }

        /// <summary>
        /// Returns if the timeline can export or not.
        /// </summary>
        public bool CanExport()
        {
            ExportRequestEventArgs args = new ExportRequestEventArgs();

            // Handlers set CanExport on the shared args; with no subscriber only the empty default
            // handler runs, so the result is the args' default value. With several handlers, the
            // value left by the last one counts.
            CanExportRequested(this, args);

            return args.CanExport;
        }

        /// <summary>
        /// Copies the currently selected portion of the Timeline.
        /// </summary>
        public void Copy()
        {
            // The check runs again at call time because a Behavior's condition may be stale, or
            // Copy may be called directly, by the time the command runs.
            if (CanExport())
            {
                CopyRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the behavior for invoking the save as command.
        /// </summary>
        public Behavior SaveAsBehavior
        {
            get {
                return new Behavior(SaveAs, CanExport);
            }
        }

        /// <summary>
        /// Saves the currently selected portion of the Timeline to a file.
        /// </summary>
        public void SaveAs()
        {
            if (CanExport())
            {
                SaveAsRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the behavior for invoking a print.
        /// </summary>
        public Behavior PrintBehavior
        {
            get {
                return new Behavior(Print, CanExport);
            }
        }


        /// <summary>
        /// Prints the currently selected portion of the Timeline.
        /// </summary>
        public void Print()
        {
            if (CanExport())
            {
                PrintRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets a behavior for sending the timeline to PowerPoint.
        /// </summary>
        public Behavior SendToPowerPointBehavior
        {
            get { return new Behavior(SendToPowerPoint, CanExport); }
        }

        /// <summary>
        /// Sends the current selection to PowerPoint.
        /// </summary>
        public void SendToPowerPoint()
        {
            if (CanExport())
            {
                SendToPowerPointRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when export will occur, but before the commands are available.
        /// </summary>
        public event EventHandler<ExportRequestEventArgs> CanExportRequested = (s, e) => { };

        /// <summary>
        /// This event is raised when the application should copy the selected timeline content.
        /// </summary>
        public event EventHandler CopyRequested = (s, e) => { };

        /// <summary>
        /// This event is raised when timeline export should be saved to a file.
        /// </summary>
        public event EventHandler SaveAsRequested = (s, e) => { };

        /// <summary>
        /// This event is raised when the timeline export should be printed.
        /// </summary>
        public event EventHandler PrintRequested = (s, e) => { };

        /// <summary>
        /// This event fires when the timeline should be exported to PowerPoint.
        /// </summary>
        public event EventHandler SendToPowerPointRequested = (s, e) => { };

        internal void ExecuteDisplayAction(ReadOnlyCollection<RichTextElement> collRichText, ResourceDisplayAction action)
        {
            // Actions that come in after disposal are dropped rather than raised on a disposed
            // display.
            if (IsDisposed)
            {
                return;
            }
            // The cursor position is taken now, so the action shows where the mouse is when it is
            // handled, not where the click began.
            ResourceDisplayActionEventArgs args = new ResourceDisplayActionEventArgs {
                ScreenPoint = MouseUtility.GetWpfCursorPosition(),
                Action = action,
                IsLink = true,
                Region = new ResourceRichTextDisplayRegion(this, collRichText),
            };
            RaiseDisplayAction(args);
        }

        /// <summary>
        /// Passing null settings skips any navigation options; the position is still stored and the
        /// change is raised.
        /// </summary>
        internal void NavigateToInsignificantPosition(ResourcePosition position)
        {
            // This calls the core method directly instead of going through the base navigation
            // entry point.
            NavigateToPositionCore(position, null);
        }

        /// <summary>
        /// Not implemented for the Timeline.
        /// </summary>
        protected override ResourceMilestoneRange GetCurrentMilestonesCore(ResourceMilestoneIndex index)
        {
            // Milestones are not supported here, so any caller that asks for current milestones
            // gets an exception.
            throw new NotImplementedException();
        }
        /// <summary>
        /// Navigates to a position in the timeline. The position is reapplied if it displays a single point in time.
        /// </summary>
        /// <param name="position">The resource position to navigate to display.</param>
        /// <param name="settings">The resource display settings associated with the navigation.</param>
        protected override bool NavigateToPositionCore(ResourcePosition position, ResourceDisplayNavigationSettings settings)
        {
            // This compares with the != operator, so whether equal but distinct positions count as
            // a change depends on how ResourcePosition defines that operator.
            var fChanged = m_position != position;
            // The cast throws InvalidCastException if a position of another resource type is
            // passed, and a null position throws when DisplayedDates is read.
            var _tablePosition = ((TimelineResourcePosition)position); 
            // A position showing a single point in time is reapplied and CurrentPosition is raised
            // again even when it equals the current one, so the view can re-centre on that point;
            // the return value still reports only a real change.
            if (fChanged || (_tablePosition.DisplayedDates != null && ((TimelineResourcePosition)position).DisplayedDates.Type == DateType.Point))
            {
                m_position = ((TimelineResourcePosition)position);
                RaisePropertyChanged(CurrentPositionProperty);
            }
            return fChanged;
        }

        /// <summary>
        /// Navigates to the position of the contents entry.  Internally, it just redirects to NavigateToPositionCore.
        /// </summary>
        /// <param name="entry">The TimelineContentsEntry to navigate to during display.</param>
        /// <param name="settings">The resource display settings associated with the navigation.</param>
        /// <returns>True if the position changed.</returns>
        protected override bool NavigateToContentsEntryCore(ResourceContentsEntry entry, ResourceDisplayNavigationSettings settings)
        {
            return NavigateToPositionCore(entry.Position, settings);
        }
        /// <summary>
        /// Navigates to the position of the display article.  Internally, it just redirects to NavigateToPositionCore.
        /// </summary>
        /// <param name="article">The TimelineDisplayArticle to navigate to during display.</param>
        /// <param name="settings">The resource display settings associated with the navigation.</param>
        /// <returns>True if the position changed.</returns>
        protected override bool NavigateToDisplayArticleCore(ResourceDisplayArticle article, ResourceDisplayNavigationSettings settings)
        {
            return NavigateToPositionCore(article.Position, settings);
        }

        /// <summary>
        /// Navigates to a timeline milestone range.
        /// </summary>
        /// <param name="range">The milestone range to navigate to.</param>
        /// <param name="settings">The navigation settings to use.</param>
        /// <returns>Returns true if a navigation occured, otherwise false.</returns>
        protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourceDisplayNavigationSettings settings)
        {
            // The range's first milestone decides the position; a null range or a null First
            // throws.
            return NavigateToPositionCore(range.First.Position, settings);
        }

        /// <summary>
        /// Navigates to a timeline milestone range.
        /// </summary>
        /// <param name="range">The milestone range to navigate to.</param>
        /// <param name="position">The position to use; this can override the range's default position.</param>
        /// <param name="settings">The navigation settings to use.</param>
        /// <returns>Returns true if a navigation occurred, otherwise false.</returns>
        protected override bool NavigateToMilestoneRangeCore(ResourceMilestoneRange range, ResourcePosition position, ResourceDisplayNavigationSettings settings)
        {
            // An explicit position takes priority; the range's first milestone is used only when
            // position is null.
            return NavigateToPositionCore(position ?? range.First.Position, settings);
        }

        /// <summary>
        /// Determines if this timeline can navigate to a given display object.
        /// </summary>
        /// <param name="display">The display object to navigate to.</param>
        protected override bool CanNavigateToDisplayCore(ResourceDisplay display)
        {
            // Only another timeline display with a position can be a source; any other display
            // type, or null, gives false.
            return (display as TimelineResourceDisplayModel) != null && (display.CurrentPosition != null);
        }

        /// <summary>
        /// Navigates to a display object.
        /// </summary>
        /// <param name="display">The display object to navigate to.</param>
        protected override bool NavigateToDisplayCore(ResourceDisplay display, ResourceDisplayNavigationSettings settings)
        {
            // This check runs again here because NavigateToDisplayCore may be reached without a
            // prior call to CanNavigateToDisplayCore, and the cast below needs a timeline display.
            if (CanNavigateToDisplayCore(display))
            {
                var position = (TimelineResourcePosition)display.CurrentPosition;
                var resource = (TimelineResource)base.Resource;
                // A position from another timeline refers to that timeline's resource, so it is
                // rebuilt against this resource, keeping as much of the view as the source
                // position carries.
                if (display.Resource != resource) //If the resource does not match, we need to change the position.
                {
                    // The branches run from most to least specific: start date with zoom, zoom
                    // alone, an event's start date shown as a single point, the displayed date
                    // range, and finally the resource's default position.
                    if (position.StartDate != null && position.DaysPerPixel != null) position = new TimelineResourcePosition(resource, position.StartDate, position.DaysPerPixel.Value);
                    else if (position.DaysPerPixel != null) position = new TimelineResourcePosition(resource, position.DaysPerPixel.Value);
                    else if (position.StartDate != null && position.EventPosition != null) position = new TimelineResourcePosition(resource, new TimelineDate{ StartDate = position.StartDate, EndDate = position.StartDate, Type = DateType.Point });
                    else if (position.DisplayedDates != null) position = new TimelineResourcePosition(resource, position.DisplayedDates);
                    else position = new TimelineResourcePosition(resource);
                }
                return NavigateToPositionCore(position, settings);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates and returns a TimelineDisplayControl.
        /// </summary>
        protected override object CreateControlCore()
        {
            return new TimelineDisplayControl(this);
        }
    }
}
