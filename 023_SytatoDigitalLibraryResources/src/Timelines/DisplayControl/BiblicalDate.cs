namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;
    using System.Text.RegularExpressions;
    using Sytato.RichText;
    using Sytato.Utility;

    /// <summary>
    /// A date of a timeline, from years BC to minutes. Each part (year, month, day, hour, minute) may be undefined,
    /// which is int.MinValue (int.MaxValue is read as undefined too). Year is signed: a BC year is negative (there is no
    /// year 0, so 1 BC is -1). JulianDate is the Julian day number (astronomical, days from noon of 1 January 4713 BC
    /// in the Julian calendar) with the undefined parts taken at the start of the period; the Julian calendar is used
    /// before 15 October 1582 and the Gregorian one from then on.
    /// </summary>
    public sealed class BiblicalDate : INotifyPropertyChanged, IComparable<BiblicalDate>
    {
        public BiblicalDate()
        {
        }

        /// <summary>
        /// The date at a Julian date.
        /// </summary>
        public BiblicalDate(double fJulianDate)
        {
            // Meeus, Astronomical Algorithms, chapter 7.
            double fJd = fJulianDate + 0.5;
            double z = Math.Floor(fJd);
            double f = fJd - z;
            double a = z;
            if (z >= 2299161)
            {
                double alpha = Math.Floor((z - 1867216.25) / 36524.25);
                a = z + 1 + alpha - Math.Floor(alpha / 4);
            }
            double b = a + 1524;
            double c = Math.Floor((b - 122.1) / 365.25);
            double d = Math.Floor(365.25 * c);
            double e = Math.Floor((b - d) / 30.6001);

            int nMinutes = (int) Math.Round(f * 24 * 60);
            int nDay = (int) (b - d - Math.Floor(30.6001 * e));
            if (nMinutes == 24 * 60)
                nMinutes--;
            int nMonth = (int) (e < 14 ? e - 1 : e - 13);
            int nAstronomicalYear = (int) (nMonth > 2 ? c - 4716 : c - 4715);

            m_nYear = nAstronomicalYear > 0 ? nAstronomicalYear : 1 - nAstronomicalYear;
            m_bIsBC = nAstronomicalYear <= 0;
            m_nMonth = nMonth;
            m_nDay = nDay;
            m_nHour = nMinutes / 60;
            m_nMinute = nMinutes % 60;
        }

        /// <summary>
        /// The date the text gives (see <see cref="ParseBiblicalDate"/>); a FormatException if it gives none.
        /// </summary>
        public BiblicalDate(string strDate)
        {
            BiblicalDate date = this;
            m_bIsEmpty = true;
            ParseBiblicalDate(strDate, ref date);
            if (m_bIsEmpty)
                throw new FormatException("The string could not be parsed as a date: " + strDate);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int Year
        {
            get { return IsUndefined(m_nYear) ? int.MinValue : (m_bIsBC ? -m_nYear : m_nYear); }
            set
            {
                // A negative year is a BC one; a positive one keeps the era.
                if (!IsUndefined(value) && value < 0)
                {
                    m_bIsBC = true;
                    value = -value;
                }
                SetPart(ref m_nYear, value, "Year");
            }
        }

        public int Month
        {
            get { return m_nMonth; }
            set { SetPart(ref m_nMonth, value, "Month"); }
        }

        public int Day
        {
            get { return m_nDay; }
            set { SetPart(ref m_nDay, value, "Day"); }
        }

        public int Hour
        {
            get { return m_nHour; }
            set { SetPart(ref m_nHour, value, "Hour"); }
        }

        public int Minute
        {
            get { return m_nMinute; }
            set { SetPart(ref m_nMinute, value, "Minute"); }
        }

        public bool IsBC
        {
            get { return m_bIsBC; }
            set { SetFlag(ref m_bIsBC, value, "IsBC"); }
        }

        public bool IsCirca
        {
            get { return m_bIsCirca; }
            set { SetFlag(ref m_bIsCirca, value, "IsCirca"); }
        }

        public bool IsEmpty
        {
            get { return m_bIsEmpty; }
            set { SetFlag(ref m_bIsEmpty, value, "IsEmpty"); }
        }

        /// <summary>
        /// Whether an AD date is written with its era (a BC date always is).
        /// </summary>
        public bool ShowsEra
        {
            get { return m_bShowsEra; }
            set { SetFlag(ref m_bShowsEra, value, "ShowsEra"); }
        }

        public double JulianDate
        {
            get
            {
                int nYear = IsUndefined(m_nYear) ? 1 : m_nYear;
                int nAstronomicalYear = m_bIsBC ? 1 - nYear : nYear;
                int nMonth = IsUndefined(m_nMonth) ? 1 : m_nMonth;
                int nDay = IsUndefined(m_nDay) ? 1 : m_nDay;
                int nHour = IsUndefined(m_nHour) ? 0 : m_nHour;
                int nMinute = IsUndefined(m_nMinute) ? 0 : m_nMinute;

                if (nMonth <= 2)
                {
                    nAstronomicalYear--;
                    nMonth += 12;
                }
                int b = 0;
                if (nAstronomicalYear * 10000 + nMonth * 100 + nDay >= 15821015)
                {
                    int a = (int) Math.Floor(nAstronomicalYear / 100.0);
                    b = 2 - a + (int) Math.Floor(a / 4.0);
                }
                return Math.Floor(365.25 * (nAstronomicalYear + 4716)) + Math.Floor(30.6001 * (nMonth + 1)) + nDay + b - 1524.5 + (nHour * 60 + nMinute) / 1440.0;
            }
        }

        /// <summary>
        /// The date as one run of its standard text.
        /// </summary>
        public ReadOnlyCollection<RichTextElement> RichText
        {
            get { return new ReadOnlyCollection<RichTextElement>(new RichTextElement[] { new RichTextRun { Text = ToString(BiblicalDateFormat.Standard) } }); }
        }

        /// <summary>
        /// The last day of the month (February: 29, as the year is not asked).
        /// </summary>
        public static int GetLastDayOfMonth(int nMonth)
        {
            switch (nMonth)
            {
            case 2:
                return 29;
            case 4:
            case 6:
            case 9:
            case 11:
                return 30;
            default:
                return 31;
            }
        }

        /// <summary>
        /// Reads the parts the text gives into the date: "c."/"ca."/"circa" (circa), a month name or its first three
        /// letters, a day (a number up to 31 beside a month name), "m/d/yyyy" or "m/yyyy", a time "h:mm" (with
        /// "am"/"pm"), a year (the other number) and an era ("BC"/"BCE", "AD"/"CE"; without one the date keeps its era). A date whose text gives a
        /// year or a month is no longer empty. A number too large for an int throws OverflowException.
        /// </summary>
        public static void ParseBiblicalDate(string strDate, ref BiblicalDate date)
        {
            if (date == null)
                date = new BiblicalDate { IsEmpty = true };
            if (string.IsNullOrEmpty(strDate))
                return;

            string strText = strDate.ToLowerInvariant().Replace(",", " ");
            int nYear = int.MinValue, nMonth = int.MinValue, nDay = int.MinValue, nHour = int.MinValue, nMinute = int.MinValue;
            bool? bIsBC = null;
            bool bIsCirca = false;
            bool? bIsPm = null;
            var listNumbers = new System.Collections.Generic.List<int>();

            foreach (Match match in s_reToken.Matches(strText))
            {
                string strToken = match.Value.TrimEnd('.');
                if (match.Groups["time"].Success)
                {
                    nHour = int.Parse(match.Groups["hour"].Value, CultureInfo.InvariantCulture);
                    nMinute = int.Parse(match.Groups["minute"].Value, CultureInfo.InvariantCulture);
                }
                else if (match.Groups["number"].Success)
                {
                    listNumbers.Add(int.Parse(strToken, CultureInfo.InvariantCulture));
                }
                else if (strToken == "c" || strToken == "ca" || strToken == "circa")
                {
                    bIsCirca = true;
                }
                else if (strToken == "bc" || strToken == "b.c" || strToken == "bce" || strToken == "b.c.e")
                {
                    bIsBC = true;
                }
                else if (strToken == "ad" || strToken == "a.d" || strToken == "ce" || strToken == "c.e")
                {
                    bIsBC = false;
                }
                else if (strToken == "am" || strToken == "a.m" || strToken == "pm" || strToken == "p.m")
                {
                    bIsPm = strToken[0] == 'p';
                }
                else
                {
                    int nMonthIndex = Array.FindIndex(s_astrMonths, x => strToken.Length >= 3 && x.StartsWith(strToken, StringComparison.Ordinal));
                    if (nMonthIndex >= 0)
                        nMonth = nMonthIndex + 1;
                }
            }

            // Without a month name, "m/yyyy" and "m/d/yyyy" give the month (and day) first. With a month name, a number up
            // to 31 beside another number is the day; the last other number is the year.
            if (nMonth == int.MinValue && listNumbers.Count >= 2 && listNumbers[0] >= 1 && listNumbers[0] <= 12)
            {
                nMonth = listNumbers[0];
                if (listNumbers.Count >= 3)
                    nDay = listNumbers[1];
                listNumbers.RemoveRange(0, listNumbers.Count - 1);
            }
            foreach (int n in listNumbers)
            {
                if (nMonth != int.MinValue && nDay == int.MinValue && n >= 1 && n <= 31 && listNumbers.Count > 1)
                    nDay = n;
                else
                    nYear = n;
            }

            if (nYear == int.MinValue && nMonth == int.MinValue)
                return;

            if (bIsPm.HasValue && nHour != int.MinValue)
                nHour = nHour % 12 + (bIsPm.Value ? 12 : 0);

            if (bIsBC.HasValue)
                date.IsBC = bIsBC.Value;
            date.IsCirca = bIsCirca;
            date.Year = nYear;
            date.Month = nMonth;
            date.Day = nDay;
            date.Hour = nHour;
            date.Minute = nMinute;
            date.IsEmpty = false;
        }

        /// <summary>
        /// Takes an undefined year (with its era) and, when the year was taken, an undefined month from the default
        /// date, for a text that left them out.
        /// </summary>
        public void SetAssumedDateDefaults(BiblicalDate bdtDefault)
        {
            if (bdtDefault == null || !IsUndefined(m_nYear))
                return;
            IsBC = bdtDefault.IsBC;
            Year = bdtDefault.Year;
            if (IsUndefined(m_nMonth))
                Month = bdtDefault.Month;
        }

        /// <summary>
        /// Gives the undefined month, day, hour and minute their values at the start of the period (1 January, 0:00)
        /// or at its end (31 December, 23:59).
        /// </summary>
        public void SetUndefinedDateDefaults(bool bStart)
        {
            if (IsUndefined(m_nMonth))
                Month = bStart ? 1 : 12;
            if (IsUndefined(m_nDay))
                Day = bStart ? 1 : GetLastDayOfMonth(m_nMonth);
            if (IsUndefined(m_nHour))
                Hour = bStart ? 0 : 23;
            if (IsUndefined(m_nMinute))
                Minute = bStart ? 0 : 59;
        }

        /// <summary>
        /// Records the parts that are defined now as the ones the text shows, so defaults given later stay hidden.
        /// </summary>
        public void SetVisibleDates()
        {
            m_visibleParts = new[] { !IsUndefined(m_nMonth), !IsUndefined(m_nDay), !IsUndefined(m_nHour) && !IsUndefined(m_nMinute) };
            OnPropertyChanged("RichText");
        }

        public override string ToString()
        {
            return ToString(BiblicalDateFormat.Standard);
        }

        /// <summary>
        /// Standard: "[c. ][month/[day/]]year[ BC]", e.g. "c. 1446 BC", "5/14/1948". Long: "[c. ][Month [day, ]]year[ BC]",
        /// e.g. "May 14, 1948". A time follows as " h:mm". An AD year shows " AD" only when ShowsEra.
        /// </summary>
        public string ToString(BiblicalDateFormat format)
        {
            if (m_bIsEmpty)
                return "";

            bool bShowMonth = !IsUndefined(m_nMonth) && (m_visibleParts == null || m_visibleParts[0]);
            bool bShowDay = bShowMonth && !IsUndefined(m_nDay) && (m_visibleParts == null || m_visibleParts[1]);
            bool bShowTime = !IsUndefined(m_nHour) && !IsUndefined(m_nMinute) && (m_visibleParts == null || m_visibleParts[2]);

            var sb = new StringBuilder();
            if (m_bIsCirca)
                sb.Append("c. ");
            if (format == BiblicalDateFormat.Long)
            {
                if (bShowMonth)
                    sb.Append(CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(m_nMonth)).Append(' ');
                if (bShowDay)
                    sb.Append(m_nDay.ToString(CultureInfo.InvariantCulture)).Append(", ");
            }
            else
            {
                if (bShowMonth)
                    sb.Append(m_nMonth.ToString(CultureInfo.InvariantCulture)).Append('/');
                if (bShowDay)
                    sb.Append(m_nDay.ToString(CultureInfo.InvariantCulture)).Append('/');
            }
            if (!IsUndefined(m_nYear))
                sb.Append(m_nYear.ToString(CultureInfo.InvariantCulture));
            if (m_bIsBC)
                sb.Append(" BC");
            else if (m_bShowsEra)
                sb.Append(" AD");
            if (bShowTime)
                sb.Append(' ').Append(m_nHour.ToString(CultureInfo.InvariantCulture)).Append(':').Append(m_nMinute.ToString("00", CultureInfo.InvariantCulture));
            return sb.ToString().Trim();
        }

        /// <summary>
        /// Orders by Julian date; null sorts first.
        /// </summary>
        public int CompareTo(BiblicalDate other)
        {
            return other == null ? 1 : JulianDate.CompareTo(other.JulianDate);
        }

        public override bool Equals(object obj)
        {
            var other = obj as BiblicalDate;
            return other != null && other.m_bIsEmpty == m_bIsEmpty && other.m_bIsCirca == m_bIsCirca && other.JulianDate == JulianDate;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(JulianDate.GetHashCode(), m_bIsEmpty.GetHashCode(), m_bIsCirca.GetHashCode());
        }

        private static bool IsUndefined(int nPart)
        {
            return nPart == int.MinValue || nPart == int.MaxValue;
        }

        private void SetPart(ref int nField, int nValue, string strProperty)
        {
            if (nField == nValue)
                return;
            nField = nValue;
            OnPropertyChanged(strProperty);
            OnPropertyChanged("RichText");
        }

        private void SetFlag(ref bool bField, bool bValue, string strProperty)
        {
            if (bField == bValue)
                return;
            bField = bValue;
            OnPropertyChanged(strProperty);
            OnPropertyChanged("RichText");
        }

        private void OnPropertyChanged(string strProperty)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(strProperty));
        }

        private static readonly Regex s_reToken = new Regex(@"(?'time'(?'hour'\d{1,2}):(?'minute'\d{2}))|(?'number'\d+)|[a-z][a-z.]*", RegexOptions.CultureInvariant);
        private static readonly string[] s_astrMonths = { "january", "february", "march", "april", "may", "june", "july", "august", "september", "october", "november", "december" };

        private int m_nYear = int.MinValue;
        private int m_nMonth = int.MinValue;
        private int m_nDay = int.MinValue;
        private int m_nHour = int.MinValue;
        private int m_nMinute = int.MinValue;
        private bool m_bIsBC;
        private bool m_bIsCirca;
        private bool m_bIsEmpty;
        private bool m_bShowsEra;
        private bool[] m_visibleParts;
    }
}
