/*
 * Represents a timeline entry as either a single point or a span between two BiblicalDate values,
 * parsed from text such as "A - B" or a single date. The constructors first try the span form: two
 * pieces split at a hyphen, with the end's Julian date not earlier than the start's. If that fails
 * they parse the whole string as one point, and they throw FormatException if neither form yields
 * a date. The constructor that takes a default date also fills undefined fields before comparing.
 * Nested "RichText" changes are relayed through handlers attached in the StartDate/EndDate
 * setters, and the partial-date methods split a span into years, months, days, hours and minutes.
 */
namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    using System;
    using System.Collections.Generic;
    using Sytato.RichText;
    using Sytato.Utility;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Text.RegularExpressions;

    [ObjectiveCVisible]
    public class TimelineDate : INotifyPropertyChanged, IEquatable<TimelineDate>, IComparable<TimelineDate>, IComparable
    {
        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public TimelineDate()
        {
            // Going through the setters attaches the change handler to both new dates.
            this.StartDate = new BiblicalDate();
            this.EndDate = new BiblicalDate();
        }
        /// <summary>
        /// Parses an input string and creates TimelineDate
        /// </summary>
        /// <param name="strDate">String wrepresenting the date and optional end date</param>
        public TimelineDate(String strDate)
        {
            bool bIsParseSuccessful = false;
            BiblicalDate bdtFirstDate = new BiblicalDate();
            BiblicalDate bdtSecondDate = new BiblicalDate();

            // Match finds the first run of non-hyphen text, a hyphen, and the non-hyphen text
            // after it, so "a-b-c" yields "a" and "b" and ignores the rest. With no hyphen the
            // match fails and both groups report Success as false.
            Regex regex = new Regex(@"([^-]*)-([^-]*)");
            Match match = regex.Match(strDate);
            GroupCollection groups = match.Groups;
            // Both dates start out marked empty, so the span test below accepts them only if
            // parsing cleared the flag.
            bdtFirstDate.IsEmpty = true;
            bdtSecondDate.IsEmpty = true;
            if (groups[1].Success && groups[2].Success)
            {
                BiblicalDate.ParseBiblicalDate(groups[1].Value.FoldCase().Trim(), ref bdtFirstDate);
                BiblicalDate.ParseBiblicalDate(groups[2].Value.FoldCase().Trim(), ref bdtSecondDate);
            }
            // Equal Julian dates still count as a span. A reversed pair silently falls through to
            // the point attempt on the whole string.
            if (!bdtFirstDate.IsEmpty && !bdtSecondDate.IsEmpty && (bdtSecondDate.JulianDate >= bdtFirstDate.JulianDate))
            {
                bIsParseSuccessful = true;
                // The fields are assigned directly rather than through StartDate/EndDate, so no
                // change handlers are attached and no PropertyChanged event fires.
                m_dtpType = DateType.Span;
                m_bdtStartDate = bdtFirstDate;
                m_bdtEndDate = bdtSecondDate;
            }
            if (!bIsParseSuccessful)
            {
                // The point attempt parses the original string, without case folding or trimming.
                BiblicalDate pointDate = new BiblicalDate { IsEmpty = true };
                BiblicalDate.ParseBiblicalDate(strDate, ref pointDate);
                if (!pointDate.IsEmpty)
                {
                    bIsParseSuccessful = true;
                    m_dtpType = DateType.Point;
                    m_bdtStartDate = pointDate;
                    // Start and end refer to the same instance, so any change made through one is
                    // seen through the other.
                    m_bdtEndDate = pointDate;
                }
            }

            if (!bIsParseSuccessful)
            {
                throw new System.FormatException("The string could not be parsed as a Span or a Point");
            }
        }

        /// <summary>
        /// Parses an input string and creates TimelineDate using the passed in default date
        /// </summary>
        /// <param name="strDate">String wrepresenting the date and optional end date</param>
        /// <param name="bdtDefault">Default date use when date in string is ambiguous</param>
        public TimelineDate(String strDate, BiblicalDate bdtDefault)
        {
            bool bIsParseSuccessful = false;
            // This flag covers both an OverflowException from parsing and a span whose end
            // precedes its start. Either one skips the point attempt, so unlike the other
            // constructor a reversed span ends in FormatException.
            bool bExceptionOccured = false;
            BiblicalDate bdtFirstDate = new BiblicalDate();
            BiblicalDate bdtSecondDate = new BiblicalDate();

            var regex = new Regex(@"([^-]*)-([^-]*)");
            var match = regex.Match(strDate);
            var groups = match.Groups;
            // Both dates are seeded with the default's BC flag before they are passed by ref to
            // the parser.
            bdtFirstDate.IsBC = bdtDefault.IsBC;
            bdtSecondDate.IsBC = bdtDefault.IsBC;
            bdtFirstDate.IsEmpty = true;
            bdtSecondDate.IsEmpty = true;

            if (groups[1].Success && groups[2].Success)
            {
                try
                {
        			// This constructor lowercases with ToLower, where the other one uses FoldCase.
        			BiblicalDate.ParseBiblicalDate(groups[1].Value.ToLower().Trim(), ref bdtFirstDate);
        			BiblicalDate.ParseBiblicalDate(groups[2].Value.ToLower().Trim(), ref bdtSecondDate);
                }
                catch (OverflowException)
                {
                    // Only OverflowException is caught; any other parse exception leaves the
                    // constructor.
                    bExceptionOccured = true;
                }
            }
            if (!bExceptionOccured && !bdtFirstDate.IsEmpty && !bdtSecondDate.IsEmpty)
            {
                // Defaults are filled before the Julian comparison, so the comparison sees
                // completed dates. For example, an end with only a year becomes 31 December 23:59
                // of that year, and a start with only a year becomes 1 January 00:00.
                bdtFirstDate.SetAssumedDateDefaults(bdtDefault);
                bdtSecondDate.SetAssumedDateDefaults(bdtDefault);
                SetDateDefaults(bdtFirstDate, bdtSecondDate, DateType.Span);
                if (bdtSecondDate.JulianDate >= bdtFirstDate.JulianDate)
                {
                    m_dtpType = DateType.Span;
                    m_bdtStartDate = bdtFirstDate;
                    m_bdtEndDate = bdtSecondDate;
                    bIsParseSuccessful = true;
                }
                else
                {
                    // A reversed span is treated as a failure rather than retried as a point.
                    bExceptionOccured = true;
                }
            }
            if (!bExceptionOccured && !bIsParseSuccessful)
            {
                // The point is seeded with the default's era, like the span halves above.
                BiblicalDate pointDate = new BiblicalDate { IsBC = bdtDefault.IsBC, IsEmpty = true };
                try
                {
                    BiblicalDate.ParseBiblicalDate(strDate, ref pointDate);
                }
                catch (OverflowException)
                {
                    bExceptionOccured = true;
                }
                if (!bExceptionOccured && pointDate != null && !pointDate.IsEmpty)
                {
                    bIsParseSuccessful = true;
                    pointDate.SetAssumedDateDefaults(bdtDefault);
                    // Points are completed with SetAssumedDateDefaults and
                    // SetUndefinedDateDefaults, not with the span-style SetDateDefaults.
                    pointDate.SetUndefinedDateDefaults(true);
                    m_dtpType = DateType.Point;
                    m_bdtStartDate = pointDate;
                    m_bdtEndDate = pointDate;
                }
            }
            if (!bIsParseSuccessful)
            {
                throw new System.FormatException("The string could not be parsed as a Span or a Point");
            }
        }
        #endregion

        #region Member Variables
        /// <summary>
        /// For a point built by the parsing constructors, this field and m_bdtEndDate hold the same
        /// object.
        /// </summary>
        private BiblicalDate m_bdtStartDate;
        private BiblicalDate m_bdtEndDate;
        /// <summary>
        /// This value selects the point or span behaviour in ToString, RichText and CompareTo.
        /// </summary>
        private DateType m_dtpType;
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the event only when there is at least one subscriber.
        /// </summary>
        private void FirePropertyChanged(string strProperty)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(strProperty));
            }
        }
        #endregion

        #region Properties
        public BiblicalDate StartDate
        {
            get { return m_bdtStartDate; }
            // The setter raises StartDate and RichText even when the same instance is assigned
            // again.
            set 
            {
                // Detaching from the old date first stops a replaced date from still raising
                // RichText on this timeline.
                if (m_bdtStartDate != null)
                {
                    m_bdtStartDate.PropertyChanged -= this.Date_PropertyChanged;
                }

                m_bdtStartDate = value;

                if (m_bdtStartDate != null)
                {
                    m_bdtStartDate.PropertyChanged += this.Date_PropertyChanged;
                }

                FirePropertyChanged("StartDate");
                FirePropertyChanged("RichText");
            }
        }

        public BiblicalDate EndDate
        {
            get { return m_bdtEndDate; }
            // Mirrors the StartDate setter for the end date.
            set
            {
                if (m_bdtEndDate != null)
                {
                    m_bdtEndDate.PropertyChanged -= this.Date_PropertyChanged;
                }

                m_bdtEndDate = value;

                if (m_bdtEndDate != null)
                {
                    m_bdtEndDate.PropertyChanged += this.Date_PropertyChanged;
                }

                FirePropertyChanged("EndDate");
                FirePropertyChanged("RichText");
            }
        }

        public double Duration
        {
            // This is the difference of the two Julian date values, and it is 0 when start and end
            // are the same object.
            get { return this.EndDate.JulianDate - this.StartDate.JulianDate; }
        }

        public bool IsEmpty
        {
            // The timeline counts as empty only when both dates are empty.
            get { return m_bdtStartDate.IsEmpty && m_bdtEndDate.IsEmpty; }
        }

        public bool IsPoint
        {
            get { return m_dtpType == DateType.Point; }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            return this.ToString(TimelineDateFormat.Standard);
        }

        public string ToString(TimelineDateFormat format)
        {
            string strDate;
            // Long maps to BiblicalDateFormat.Long; every other format value maps to Standard.
            var strFormat = (format == TimelineDateFormat.Long ? BiblicalDateFormat.Long : BiblicalDateFormat.Standard);
            string strStartDate = m_bdtStartDate.ToString(strFormat);
            string strEndDate = m_bdtEndDate.ToString(strFormat);

            if (m_dtpType == DateType.Point)
            {
                strDate = strStartDate;
            }
            else
            {
                // A span renders as "start - end"; a point shows only its start.
                strDate = strStartDate + " - " + strEndDate;
            }

            return strDate;
        }

        public ReadOnlyCollection<RichTextElement> RichText
        {
            get
            {
                if (m_dtpType == DateType.Point)
                {
                    return this.StartDate.RichText;
                }
                else
                {
                    // Each read of this property builds a new list: the start runs, a single " - "
                    // run, then the end runs.
                    return StartDate.RichText
                        .Concat(new RichTextRun { Text = " - " }.Enumerate())
                        .Concat(this.EndDate.RichText)
                        .ToList().AsReadOnly();
                }
            }
        }

        public void SetDateDefaults()
        {
            // When start and end are the same object, both sets of defaults are written to it, and
            // the end values win because they are written last.
            SetDateDefaults(m_bdtStartDate, m_bdtEndDate, m_dtpType);
        }

        public void SetVisibleDateValues()
        {
            m_bdtStartDate.SetVisibleDates();
            m_bdtEndDate.SetVisibleDates();
        }
        #endregion

        #region TypeSpecific Methods
        /// <summary>
        /// The setter changes only the flag: it leaves the dates as they are and raises no event.
        /// </summary>
        public DateType Type { get { return m_dtpType; } set { m_dtpType = value; } }

        /// <summary>
        /// Holds field-by-field differences between end and start after borrowing. Each Less flag
        /// records that a unit was borrowed from the next larger field.
        /// </summary>
        public struct PartialDate
        {
            public int Months;
            public int Day;
            public int Hour;
            public int Minute;
            public bool LessYear;
            public bool LessMonth;
            public bool LessDay;
            public bool LessHour;
            public bool LessMinute;
        }

        /// <summary>
        /// Works like subtraction with borrowing. For example, start month 11 day 20 and end month
        /// 2 day 5 first gives Months 3 with LessYear set. Then Day becomes L - 20 + 5, where L is
        /// what GetLastDayOfMonth(11) returns, and LessMonth takes Months down to 2.
        /// </summary>
        public PartialDate GetPartialDates()
        {
            PartialDate pdtPartials = new PartialDate();

            pdtPartials.Months = m_bdtEndDate.Month - m_bdtStartDate.Month;
            pdtPartials.Day = m_bdtEndDate.Day - m_bdtStartDate.Day;
            pdtPartials.Hour = m_bdtEndDate.Hour - m_bdtStartDate.Hour;
            pdtPartials.Minute = m_bdtEndDate.Minute - m_bdtStartDate.Minute;
            pdtPartials.LessYear = false;
            pdtPartials.LessMonth = false;
            pdtPartials.LessDay = false;
            pdtPartials.LessHour = false;
            pdtPartials.LessMinute = false;

            // the end month is earlier in the year than the start month
            if (pdtPartials.Months < 0)
            {
                pdtPartials.LessYear = true;
                // Wraps a negative month difference, for example -9 becomes 3.
                pdtPartials.Months = 12 + pdtPartials.Months;
            }

            if (pdtPartials.Day < 0)
            {
                // If there are no whole months to borrow from, the borrow reaches the year.
                if (pdtPartials.Months == 0)
                {
                    pdtPartials.LessYear = true;
                }
                pdtPartials.LessMonth = true;
                // The day difference is counted as the days left in the start month plus the end
                // day.
                pdtPartials.Day = BiblicalDate.GetLastDayOfMonth(m_bdtStartDate.Month) - m_bdtStartDate.Day + m_bdtEndDate.Day;
            }

            if (pdtPartials.Hour < 0)
            {
                // These tests read Months and Day after their own wrapping above, so a borrow goes
                // up to the first nonzero larger field.
                if (pdtPartials.Months == 0 && pdtPartials.Day == 0)
                {
                    pdtPartials.LessYear = true;
                }
                if (pdtPartials.Day == 0)
                {
                    pdtPartials.LessMonth = true;
                }
                pdtPartials.LessDay = true;
                pdtPartials.Hour = 24 + pdtPartials.Hour;
            }

            if (pdtPartials.Minute < 0)
            {
                if (pdtPartials.Months == 0 && pdtPartials.Day == 0 && pdtPartials.Hour == 0)
                {
                    pdtPartials.LessYear = true;
                }
                if (pdtPartials.Day == 0 && pdtPartials.Hour == 0)
                {
                    pdtPartials.LessMonth = true;
                }
                if (pdtPartials.Hour == 0)
                {
                    pdtPartials.LessDay = true;
                }
                pdtPartials.LessHour = true;
                pdtPartials.Minute = 60 + pdtPartials.Minute;
            }

            // Borrows are applied only after every field has been wrapped. A second wrap handles a
            // zero field, for example Months 0 - 1 gives 11.
            if (pdtPartials.LessMonth)
            {
                pdtPartials.Months = pdtPartials.Months - 1;
                if (pdtPartials.Months < 0)
                {
                    pdtPartials.Months = 12 + pdtPartials.Months;
                }
            }
            if (pdtPartials.LessDay)
            {
                pdtPartials.Day = pdtPartials.Day - 1;
                if (pdtPartials.Day < 0)
                {
                    // A Day of 0 decremented to -1 becomes the start month's last day minus 1.
                    pdtPartials.Day = BiblicalDate.GetLastDayOfMonth(m_bdtStartDate.Month) + pdtPartials.Day;
                }
            }
            if (pdtPartials.LessHour)
            {
                pdtPartials.Hour = pdtPartials.Hour - 1;
                if (pdtPartials.Hour < 0)
                {
                    // An Hour of 0 decremented to -1 becomes 23.
                    pdtPartials.Hour = 24 + pdtPartials.Hour;
                }
            }

            return pdtPartials;
        }

        public int GetNumYears(PartialDate pdtPartials)
        {
            int firstYear = m_bdtStartDate.Year;
            int secondYear = m_bdtEndDate.Year;
            // A reversed year order is clamped to 0, but the decrements below can still take the
            // result to -1 or -2.
            int nResult = Math.Max(0, secondYear - firstYear);

            if (pdtPartials.LessYear)      // the partial year last year
            {
                nResult--;
            }
            // For example, years -5 to 3 give 8, which this step reduces to 7.
            if (firstYear < 0 && secondYear > 0) // a BC/AD transition
            {
                nResult--;
            }
            return nResult;
        }

        public int GetNumMonths(PartialDate pdtPartials)
        {
            int firstYear = m_bdtStartDate.Year;
            int secondYear = m_bdtEndDate.Year;
            int nYearDif = Math.Max(0, m_bdtEndDate.Year - m_bdtStartDate.Year);

            if (pdtPartials.LessYear) // the partial year last year
            {
                nYearDif--;
            }

            if (firstYear < 0 && secondYear > 0) // a BC/AD transition
            {
                nYearDif--;
            }

            // For example, a year gap of 2 reduced by LessYear to 1, with Months 3, gives 1 * 12 +
            // 3 = 15.
            int nResult = nYearDif * 12 + pdtPartials.Months;


            // An end day equal to int.MinValue or int.MaxValue counts as undefined, as in
            // SetDateDefaults.
            if (m_bdtEndDate.Day == int.MinValue || m_bdtEndDate.Day == int.MaxValue)
            {
                // The Partial dates don't handle an undefined end day so we have to make up for it
                nResult += 1;
            }
            return nResult;
        }

        public int GetNumDays(PartialDate pdtPartials)
        {
            // The argument is not used; the cast truncates fractional days toward zero.
            return (int)(m_bdtEndDate.JulianDate - m_bdtStartDate.JulianDate);
        }

        public int GetNumHours(PartialDate pdtPartials)
        {
            int nEndDays = (int)(m_bdtEndDate.JulianDate - m_bdtStartDate.JulianDate);
            // For example, a Julian difference of 2.7 truncates to 2 days, and with Hour 5 gives
            // 53.
            return nEndDays * 24 + pdtPartials.Hour;
        }

        public int GetNumMinutes(PartialDate pdtPartials)
        {
            int nEndDays = (int)(m_bdtEndDate.JulianDate - m_bdtStartDate.JulianDate);
            int nEndHours = (nEndDays * 24) + pdtPartials.Hour;
            // Continuing the example above with Minute 10 gives 53 * 60 + 10 = 3190.
            return nEndHours * 60 + pdtPartials.Minute;
        }
        #endregion

        #region Equals, Comparison, And Hashing
        public override bool Equals(Object obj)
        {
            var other = obj as TimelineDate;

            if (other == null)
            {
                // A null or non-TimelineDate argument is never equal.
                return false;
            }
            return this.Equals(other);
        }

        public override Int32 GetHashCode()
        {
            // The hash combines the same three values that Equals compares.
            return HashCodeUtility.CombineHashCodes(m_dtpType.GetHashCode(), m_bdtStartDate.GetHashCode(), m_bdtEndDate.GetHashCode());
        }

        public bool Equals(TimelineDate other)
        {
            // The dates are compared with BiblicalDate's == operator, so equality follows whatever
            // that operator does.
            return other != null && m_dtpType == other.m_dtpType && m_bdtStartDate == other.m_bdtStartDate && m_bdtEndDate == other.m_bdtEndDate;
        }

        public int CompareTo(TimelineDate other)
        {
            // A null argument leaves the result at 1, so a non-null instance sorts after null.
            int nResult = 1;
            if (other != null)
            {
                // Instances are ordered by start date first. At the same start, two spans are
                // ordered by end date, a point sorts before a span, and two points compare equal.
                nResult = m_bdtStartDate.CompareTo(other.m_bdtStartDate);

                if (nResult == 0)
                {
                    if (m_dtpType == other.m_dtpType && m_dtpType == DateType.Span)
                    {
                        nResult = m_bdtEndDate.CompareTo(other.m_bdtEndDate);
                    }
                    else if ((m_dtpType == DateType.Point) && (other.m_dtpType == DateType.Span))
                    {
                        nResult = -1;
                    }
                    else if ((m_dtpType == DateType.Span) && (other.m_dtpType == DateType.Point))
                    {
                        nResult = 1;
                    }
                }
            }

            return nResult;
        }

        int IComparable.CompareTo(Object obj)
        {
            // The object overload is delegated to ComparableImpl with this instance.
            return ComparableImpl.CompareToObject(this, obj);
        }

        // Equality: '==', '!='
        public static bool operator ==(TimelineDate left, TimelineDate right) { return ObjectImpl.OperatorEquality(left, right); }
        public static bool operator !=(TimelineDate left, TimelineDate right) { return ObjectImpl.OperatorInequality(left, right); }

        // Less-Than: '<', '>', '<=', '>='
        public static bool operator <(TimelineDate left, TimelineDate right) { return ComparableImpl.OperatorLessThan(left, right); }
        /// <summary>
        /// The relational operators delegate to ComparableImpl, which is given both operands, nulls
        /// included.
        /// </summary>
        public static bool operator >(TimelineDate left, TimelineDate right) { return ComparableImpl.OperatorGreaterThan(left, right); }
        public static bool operator <=(TimelineDate left, TimelineDate right) { return ComparableImpl.OperatorLessThanOrEqual(left, right); }
        public static bool operator >=(TimelineDate left, TimelineDate right) { return ComparableImpl.OperatorGreaterThanOrEqual(left, right); }
        #endregion

        #region Implementation
        // ReSharper disable RedundantNameQualifier
        private void Date_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Fire RichText PC if something in one of the nested dates changes
            if (NotifyPropertyChangedUtility.HasChanged(e, "RichText"))
            {
                // Nested property changes other than RichText raise nothing on this object.
                FirePropertyChanged("RichText");
            }
        }
        // ReSharper restore RedundantNameQualifier

        private static void SetDateDefaults(BiblicalDate bdtStartDate, BiblicalDate bdtEndDate, DateType dtpType)
        {
            // A field equal to int.MinValue or int.MaxValue is treated as undefined and gets a
            // default. Start fields default to the earliest moment (January 1, 00:00) and end
            // fields to the latest (the month's last day, December, 23:59).
            int nStartYear = bdtStartDate.Year;
            int nEndYear = bdtEndDate.Year;
            int nStartMonth = bdtStartDate.Month;
            int nEndMonth = bdtEndDate.Month;
            int nStartDay = bdtStartDate.Day;
            int nEndDay = bdtEndDate.Day;
            int nStartHour = bdtStartDate.Hour;
            int nEndHour = bdtEndDate.Hour;
            int nStartMinute = bdtStartDate.Minute;
            int nEndMinute = bdtEndDate.Minute;

            int nStartMinuteDefault = 0;
            int nStartHourDefault = 0;
            int nStartDayDefault = 1;
            int nStartMonthDefault = 1;
            int nEndMinuteDefault = 59;
            int nEndHourDefault = 23;
            // If the end month is undefined, 31 is used in place of a month length.
            int nEndDayDefault = (nEndMonth == int.MinValue || nEndMonth == int.MaxValue) ? 31 : BiblicalDate.GetLastDayOfMonth(nEndMonth);
            int nEndMonthDefault = 12;
            int nEndYearDefault = 1;

            // A circa start point defaults to mid-year, with its day derived from the end month's
            // length. With the end month undefined, the end-day default is 31, so an undefined
            // start day gets 16 at 00:00. A defined start day gets 12:30 instead.
            if (bdtStartDate.IsCirca && dtpType == DateType.Point)
            {
                if (((nEndDayDefault != 29) && (nEndDayDefault != 31)) || (nStartDay != int.MaxValue && nStartDay != int.MinValue))
                {
                    nStartMinuteDefault = 30;
                    nStartHourDefault = 12;
                }
                nStartDayDefault = (int)Math.Ceiling(((double)nEndDayDefault) / 2);
                nStartMonthDefault = 6;
            }

            if (bdtEndDate.IsCirca && dtpType == DateType.Point)
            {
                // This test still sees the unhalved end-day default, because it is only halved on
                // the next lines.
                if (((nEndDayDefault != 29) && (nEndDayDefault != 31)) || (nEndDay != int.MaxValue && nEndDay != int.MinValue))
                {
                    nEndMinuteDefault = 29;
                    nEndHourDefault = 11;
                }
                // For example, 31 gives 16 - 1 = 15, so a circa end with every field undefined
                // becomes 15 May at 23:59.
                nEndDayDefault = (int)Math.Ceiling(((double)nEndDayDefault) / 2) - 1;
                nEndMonthDefault = 5;
                nEndYearDefault = 1;
            }

            if (nStartYear == int.MaxValue || nStartYear == int.MinValue)
            {
                // An undefined start year becomes 1; the end year also falls back to 1 on either
                // path.
                nStartYear = 1;
            }
            if (nEndYear == int.MaxValue || nEndYear == int.MinValue)
            {
                nEndYear = nEndYearDefault;
            }
            if (nStartMonth == int.MaxValue || nStartMonth == int.MinValue)
            {
                nStartMonth = nStartMonthDefault;
            }
            if (nEndMonth == int.MaxValue || nEndMonth == int.MinValue)
            {
                nEndMonth = nEndMonthDefault;
            }
            if (nStartDay == int.MaxValue || nStartDay == int.MinValue)
            {
                nStartDay = nStartDayDefault;
            }
            if (nEndDay == int.MaxValue || nEndDay == int.MinValue)
            {
                nEndDay = nEndDayDefault;
            }
            if (nStartHour == int.MaxValue || nStartHour == int.MinValue)
            {
                nStartHour = nStartHourDefault;
            }
            if (nEndHour == int.MaxValue || nEndHour == int.MinValue)
            {
                nEndHour = nEndHourDefault;
            }
            if (nStartMinute == int.MaxValue || nStartMinute == int.MinValue)
            {
                nStartMinute = nStartMinuteDefault;
            }
            if (nEndMinute == int.MaxValue || nEndMinute == int.MinValue)
            {
                nEndMinute = nEndMinuteDefault;
            }

            // All ten fields are written back through the setters, including fields that were
            // already defined.
            bdtStartDate.Year = nStartYear;
            bdtStartDate.Month = nStartMonth;
            bdtStartDate.Day = nStartDay;
            bdtStartDate.Hour = nStartHour;
            bdtStartDate.Minute = nStartMinute;
            bdtEndDate.Year = nEndYear;
            bdtEndDate.Month = nEndMonth;
            bdtEndDate.Day = nEndDay;
            bdtEndDate.Hour = nEndHour;
            bdtEndDate.Minute = nEndMinute;
        }
        #endregion
    }
}
