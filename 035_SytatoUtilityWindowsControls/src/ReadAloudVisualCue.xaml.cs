/*
 * Sizes and positions a read-aloud cue that travels along an offset from a start point. The two
 * shorter constructors chain down to the full one with size 15, a zero offset and a zero duration.
 * The full constructor sets OriginalPosition to minus half the offset and FinalPosition to plus
 * half, so the motion is centred on the middle of the offset. It shifts the base position
 * according to the offset's direction, sizes the cue area to the offset plus the cue size, and
 * sets everything before InitializeComponent loads the markup.
 */
namespace Sytato.Utility.Windows.Controls {
    using System;
    using System.Windows;
    using System.Windows.Data;

    /// <summary>
    /// Interaction logic for ReadAloudVisualCue.xaml
    /// </summary>
    public partial class ReadAloudVisualCue : VisualCue {
        /// <summary>
        /// Exposed so the markup can turn the TimeSpan Duration property into a WPF Duration.
        /// </summary>
        public static readonly IValueConverter TimeSpanToDuration = new TimeSpanToDurationConverter();

        private sealed class TimeSpanToDurationConverter : IValueConverter {
            #region IValueConverter Members (2)

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
                // A null or non-TimeSpan value throws instead of converting.
                if (!(value is TimeSpan)) {
                    throw new ArgumentException("Incoming argument must be of type TimeSpan.", "value");
                }

                return new Duration((TimeSpan)value);
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
                // The conversion only runs one way.
                throw new NotSupportedException();
            }

            #endregion IValueConverter Members
        }

        public ReadAloudVisualCue(Point pt) : this(pt, 15.0) {
        }

        public ReadAloudVisualCue(Point pt, double size)
            : this(pt, new Point(0, 0), TimeSpan.Zero, size) {
        }

        public ReadAloudVisualCue(Point start, Point endOffset, TimeSpan duration, double size) : base(start) {
            Duration = duration;

            // We set an offset inverse to the endoffset. That way if the line goes down to the right,
            // the arc starts in the upper left.
            OriginalPosition = new Point(-(endOffset.X / 2), -(endOffset.Y / 2));
            CueHeight = size;
            CueWidth = size;

            // For example, start (100,100), offset (-40,20) and size 15 move the position to
            // (52.5,100), with an area of 35x55, OriginalPosition (20,-10) and FinalPosition
            // (-20,10).
            if (endOffset.X < 0) {
                UpdatePosition(new Point(start.X - (CueHeight / 2) + endOffset.X, start.Y));
            }
            else if (Math.Abs(endOffset.X - 0.0) > c_comparisonEpsilon || Math.Abs(endOffset.Y - 0.0) > c_comparisonEpsilon) {
                UpdatePosition(new Point(start.X - (CueHeight / 2), start.Y - (CueHeight / 2)));
            }

            CueAreaHeight = Math.Abs(endOffset.Y) + size;
            CueAreaWidth = Math.Abs(endOffset.X) + size;
            FinalPosition = new Point(endOffset.X / 2, endOffset.Y / 2);

            // The centre is half the cue size, measured from the cue's own corner.
            CenterX = size / 2;
            CenterY = size / 2;

            InitializeComponent();
        }

        public Point OriginalPosition {
            get;
            private set;
        }

        public Point FinalPosition {
            get;
            private set;
        }

        public double CueAreaWidth {
            get;
            set;
        }

        public double CueAreaHeight {
            get;
            set;
        }

        public TimeSpan Duration {
            get;
            set;
        }

        public double CueHeight {
            get;
            set;
        }

        public double CueWidth {
            get;
            set;
        }

        private const double c_comparisonEpsilon = 0.005;
    }
}
