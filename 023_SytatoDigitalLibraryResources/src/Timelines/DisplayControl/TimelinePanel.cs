using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// <para>A TimelinePanel is supposed to be placed inside a BrickPanel.</para>
    /// <para>This is the custom panel for a <see cref="BrickPanel"/>.  It is required to hold some additional data/functionality for the standard BrickPanel such as 
    /// the <see cref="BiblicalDate"/> of the first date under the panel and also the procedure for rendering events under this panel.</para>
    /// <para>Events are hard-coded in this because their rendering information is held in the DataContext.</para>
    /// <para>Throughout this class, the term 'Chart container' refers to the <see cref="BrickPanel"/> received as a parameter to the property/method you're reading.</para>
    /// </summary>
    public class TimelinePanel : BrickPanel
    {
        #region DependencyProperty Setup

        public static readonly DependencyProperty FirstDateProperty = DependencyProperty.Register("FirstDate", typeof(BiblicalDate), typeof(TimelinePanel));

        public static readonly DependencyProperty EndSpacingProperty = DependencyProperty.Register("EndSpacing", typeof(double), typeof(TimelinePanel));

        public static readonly DependencyProperty DefaultDaysPerPixelProperty = DependencyProperty.Register("DefaultDaysPerPixel", typeof(double), typeof(TimelinePanel));

        public static readonly DependencyProperty TimelineDatesProperty = DependencyProperty.Register("TimelineDates", typeof(TimelineDate), typeof(TimelinePanel));

        #endregion

        #region Properties

        public BiblicalDate FirstDate
        {
            get { return (BiblicalDate)GetValue(FirstDateProperty); }
            set { SetValue(FirstDateProperty, value); }
        }

        public double EndSpacing
        {
            get { return (double)GetValue(EndSpacingProperty); }
            set { SetValue(EndSpacingProperty, value); }
        }

        public double DefaultDaysPerPixel
        {
            get { return (double)GetValue(DefaultDaysPerPixelProperty); }
            set { SetValue(DefaultDaysPerPixelProperty, value); }
        }

        public TimelineDate TimelineDates
        {
            get { return (TimelineDate)GetValue(TimelineDatesProperty); }
            set { SetValue(TimelineDatesProperty, value); }
        }

        #endregion



        /// <summary>
        /// Measures children. We override this to set the offsets of the events found in the DataContext.
        ///
        /// We also place child panels at their FirstDate in their Offset Locator so they align with the Chart Container.
        /// </summary>
        /// <param name="sizeAvailable">The size available for the panel</param>
        /// <returns>The size of the panel.</returns>
        protected override Size MeasureOverride(Size sizeAvailable)
        {
            // Width left for events after reserving EndSpacing at the end, clamped at 0. Example:
            // a width of 1000 with EndSpacing 270 gives 730.
            double sizeWidth = sizeAvailable.Width - EndSpacing < 0 ? 0 : sizeAvailable.Width - EndSpacing;

            // A width of 0 or infinity gives no usable scale, so DefaultDaysPerPixel is used
            // instead of deriving one from the width.
            if ((sizeAvailable.Width == 0) || (sizeAvailable.Width == double.PositiveInfinity))
            {
                //
                // Special-case check ...
                //
                foreach (UIElement elemChild in Children)
                {
                    // The type test is exact, so subclasses of TimelineEventControl or
                    // TimelinePanel are neither scaled nor offset here.
                    if(elemChild.GetType() == typeof(TimelineEventControl))
                    {
                        TimelineEventControl linkedTEC = elemChild as TimelineEventControl;
                        //
                        // Get the default daysPerPixel.
                        linkedTEC.DaysPerPixel = DefaultDaysPerPixel;
                        //
                        // Configure the offset of the event.
                        AlignedOffsetPanel.SetOffset(linkedTEC, (linkedTEC.Event.EventDate.StartDate.JulianDate + linkedTEC.TimelineDates.StartDate.JulianDate) / linkedTEC.DaysPerPixel);
                    }
                    else if (elemChild.GetType() == typeof(TimelinePanel))
                    {
                        //
                        // Align this event panel to it's date.
                        TimelinePanel linkedTP = elemChild as TimelinePanel;
                        // A child panel gets no scale of its own; its offset uses this panel's
                        // default scale.
                        AlignedOffsetPanel.SetOffset(linkedTP, (linkedTP.FirstDate.JulianDate + linkedTP.TimelineDates.StartDate.JulianDate) / DefaultDaysPerPixel);
                    }
                }
                
            }
            else
            {
                foreach (UIElement elemChild in Children)
                {
                    if (elemChild.GetType() == typeof(TimelineEventControl))
                    {
                        // Here the scale comes from the width: daysPerPixel =
                        // TimelineDates.Duration / sizeWidth. The offset is the sum of the event
                        // and timeline Julian start dates divided by that scale. Example: 3650
                        // days over 730 pixels is 5 days per pixel, and a start sum of 150 sits at
                        // offset 30.
                        TimelineEventControl linkedTEC = elemChild as TimelineEventControl;
                        //
                        // Compute the daysPerPixel from the available width.
                        linkedTEC.DaysPerPixel = linkedTEC.TimelineDates.Duration / sizeWidth;
                        //
                        // Configure the offset of the event.
                        AlignedOffsetPanel.SetOffset(linkedTEC, (linkedTEC.Event.EventDate.StartDate.JulianDate + linkedTEC.TimelineDates.StartDate.JulianDate) / linkedTEC.DaysPerPixel);
                    }
                    else if (elemChild.GetType() == typeof(TimelinePanel))
                    {
                        //
                        // Align this event panel to it's date.
                        TimelinePanel linkedTP = elemChild as TimelinePanel;
                        // Same scale formula, but using the child panel's own TimelineDates with
                        // this panel's width.
                        AlignedOffsetPanel.SetOffset(linkedTP, (linkedTP.FirstDate.JulianDate + linkedTP.TimelineDates.StartDate.JulianDate) / (linkedTP.TimelineDates.Duration / sizeWidth));
                    }
                }
            }

            // Offsets are set before the base measure runs, so BrickPanel lays children out with
            // the new values.
            return base.MeasureOverride(sizeAvailable);
        }

    }
}
