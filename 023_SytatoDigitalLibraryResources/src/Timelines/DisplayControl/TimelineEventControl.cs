/*
 * Defines the brush set used to paint a timeline event and the WPF control that displays one
 * event. TimelineEventControl keeps its values in dependency properties, and each CLR setter also
 * raises PropertyChanged for that property and for ThisObject. Because ThisObject always returns
 * the control itself, bindings to it re-evaluate when any of these values changes through a CLR
 * setter. Values set by bindings, styles or SetValue go straight to the dependency property and
 * skip these notifications.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Three brushes plus an opacity that is written into the event brush each time that brush is
    /// read.
    /// </summary>
    public class ColorSet : Sytato.Utility.NotifyPropertyChangedBase
    {
        #region Fields

        private System.Windows.Media.Brush m_bshEventColor;
        private System.Windows.Media.Brush m_bshBorderColor;
        private System.Windows.Media.Brush m_bshInsideColor;

        #endregion

        #region Clone

        /// <summary>
        /// Each brush is copied with Brush.Clone, so changing the copy leaves this set alone. All
        /// three brushes must be non-null, or this throws NullReferenceException.
        /// </summary>
        public ColorSet Clone()
        {   
            var newClone = new ColorSet()
            {
                EventColor = m_bshEventColor.Clone(),
                BorderColor = m_bshBorderColor.Clone(),
                InsideColor = m_bshInsideColor.Clone(),
                EventColorOpacity = m_fEventColorOpacity
            };

            return newClone;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The color of the event (brush)
        /// </summary>
        public System.Windows.Media.Brush EventColor
        {
            get
            {
                // The getter writes the stored opacity into the brush instance, so every holder of
                // that same brush sees the change. A frozen brush throws InvalidOperationException
                // here, and a null one throws NullReferenceException.
                m_bshEventColor.Opacity = m_fEventColorOpacity;
                return m_bshEventColor;
            }
            set { m_bshEventColor = value; }
        }

        /// <summary>
        /// The border color of the event (brush)
        /// </summary>
        public System.Windows.Media.Brush BorderColor
        {
            get { return m_bshBorderColor; }
            set { m_bshBorderColor = value; }
        }

        /// <summary>
        /// The inside color of the event (brush)
        /// </summary>
        public System.Windows.Media.Brush InsideColor
        {
            get { return m_bshInsideColor; }
            set { m_bshInsideColor = value; }
        }

        /// <summary>
        /// The opacity applied to the event color
        /// </summary>
        public double EventColorOpacity
        {
            get
            {
                return m_fEventColorOpacity;
            }
            set
            {
                // Only stored here; it reaches the brush the next time EventColor is read.
                m_fEventColorOpacity = value;
            }
        }
        /// <summary>
        /// Defaults to 1, fully opaque.
        /// </summary>
        private double m_fEventColorOpacity = 1;

        #endregion

    }
    public class TimelineEventControl : ContentControl, INotifyPropertyChanged
    {
        #region DependencyProperty Setup

        /// <summary>
        /// The field is named PixelSizeProperty but registers the name "DaysPerPixel", which is the
        /// name XAML and bindings use.
        /// </summary>
        public static readonly DependencyProperty PixelSizeProperty = DependencyProperty.Register("DaysPerPixel", typeof(double), typeof(TimelineEventControl));

        public static readonly DependencyProperty TimelineDatesProperty =
            DependencyProperty.Register("TimelineDates", typeof(TimelineDate), typeof(TimelineEventControl));

        public static readonly DependencyProperty EventProperty =
            DependencyProperty.Register("Event", typeof(TimelineEvent), typeof(TimelineEventControl));

        public static readonly DependencyProperty ThisObjectProperty =
            DependencyProperty.Register("ThisObject", typeof(TimelineEventControl), typeof(TimelineEventControl));

        /// <summary>
        /// Registered as "EventBrush" although the CLR wrapper is EventColors. The setter also
        /// raises PropertyChanged with "EventBrush", not "EventColors".
        /// </summary>
        public static readonly DependencyProperty EventBrushProperty =
            DependencyProperty.Register("EventBrush", typeof(ColorSet), typeof(TimelineEventControl));

        public static readonly DependencyProperty IsSearchResultProperty =
            DependencyProperty.Register("IsSearchResult", typeof(bool), typeof(TimelineEventControl));



        #endregion

        #region Constructor

        /// <summary>
        /// Gives each new control its own empty TimelineDate and TimelineEvent, so neither is null
        /// unless later set to null. EventColors starts null.
        /// </summary>
        public TimelineEventControl()
        {
            // Stores the control in its own ThisObject property, although the getter ignores the
            // stored value.
            ThisObject = this;
            TimelineDates = new TimelineDate();
            Event = new TimelineEvent(Sytato.Utility.ViewModels.RichTextToTextElementsSettings.Default);
        }

        #endregion

        #region Properties

        /// <summary>
        /// TimelinePanel sets this during measure, either to its DefaultDaysPerPixel or to
        /// TimelineDates.Duration divided by the usable width. For example, 3650 days across 730
        /// pixels gives 5 days per pixel.
        /// </summary>
        public double DaysPerPixel
        {
            get
            {
                return (double)GetValue(PixelSizeProperty);
            }
            set
            {
                SetValue(PixelSizeProperty, value);
                FirePropertyChanged("DaysPerPixel");
                FirePropertyChanged("ThisObject");
            }
        }

        public TimelineDate TimelineDates
        {
            get
            {
                return (TimelineDate)GetValue(TimelineDatesProperty);
            }
            set
            {
                SetValue(TimelineDatesProperty, value);
                FirePropertyChanged("TimelineDates");
                FirePropertyChanged("ThisObject");
            }
        }

        public TimelineEvent Event
        {
            get
            {
                return (TimelineEvent)GetValue(EventProperty);
            }
            set
            {
                SetValue(EventProperty, value);
                FirePropertyChanged("Event");
                FirePropertyChanged("ThisObject");
            }
        }

        /// <summary>
        /// The getter returns this rather than the stored value. The other setters raise
        /// PropertyChanged for ThisObject, so a binding to it re-evaluates whenever they change.
        /// </summary>
        public TimelineEventControl ThisObject
        {
            get
            {
                return this;
            }
            set
            {
                SetValue(ThisObjectProperty, value);
            }
        }

        public ColorSet EventColors
        {
            get
            {
                return (ColorSet)GetValue(EventBrushProperty);
            }
            set
            {
                SetValue(EventBrushProperty, value);
                FirePropertyChanged("EventBrush");
                FirePropertyChanged("ThisObject");
            }
        }

        public bool IsSearchResult
        {
            get
            {
                return (bool)GetValue(IsSearchResultProperty);
            }
            set
            {
                SetValue(IsSearchResultProperty, value);
                FirePropertyChanged("IsSearchResult");
                FirePropertyChanged("ThisObject");
            }
        }
        #endregion

        #region Event Helpers

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when a handler is attached.
        /// </summary>
        private void FirePropertyChanged(string strProperty)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
            }
        }

        #endregion
    }
}
