using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Globalization;
using Newtonsoft.Json;

namespace Sytato.Utility.Windows.Converters {
    /// <summary>
    /// Contains common IValueConverters and IMultiValueConverters for data binding.
    /// Converters can convert between two different types of values. When used with
    /// two-way bindings, they can be used to switch between the two types.
    /// </summary>
    public static class CommonConverters {
        /// <summary>
        /// Remove all the named styles from <see cref="RichTextContent" /> instances, starting with the <see cref="RichTextParagraph" /> instances.
        /// </summary>
        private static RichTextElement FilterNamedStyles(RichTextElement element) {
            // Only RichTextContent carrying a named style is changed; any other element, or
            // content without a style, is returned as the same instance.
            RichTextContent content = element as RichTextContent;

            if(content == null || content.NamedStyle == null) {
                return element;
            }

            // The clone is modified rather than the bound element, so the source document keeps
            // its named styles.
            RichTextContent newContent = content.Clone();

            newContent.NamedStyle = null;

            return newContent;
        }

        /// <summary>
        /// Add bindings or add constants to a binding. For two bindings, supply no parameter.
        /// Or, supply a double parameter, and it will be added to the binding.
        /// </summary>
        public static readonly IValueConverter Add = new AddConverter();

        /// <summary>
        /// Add bindings or add constants to a binding while making sure the result is no smaller than zero.
        /// Useful for computing sizes that cannot be negative. Supports negative parameters for subtracting.
        /// </summary>
        public static readonly IValueConverter AddNonNegative = TypedValueConverter.Create<double, double, double>(
            (a, b) => Math.Max(a + b, 0.0),
            (a, b) => Math.Max(a - b, 0.0)
        );

        /// <summary>
        /// Subtract a constant from a binding.
        /// </summary>
        public static readonly IValueConverter Subtract = new SubtractConverter();

        /// <summary>
        /// Convert from the <see cref="LanguageName" /> to the <see cref="String" /> property value "Title".
        /// </summary>
        public static readonly IValueConverter LanguageNameToTitle = TypedValueConverter.Create<LanguageName, string> (
            (language) => { return Culture.Current.GetLanguageTitle(language); }
        );

        /// <summary>
        /// Multiply a binding by a constant.
        /// </summary>
        public static readonly IValueConverter Multiply = TypedValueConverter.Create<double, double, double> (
            (a, b) => { return a * b; },
            (a, b) => { return a / b; }
        );

        /// <summary>
        ///  Multiplies two or more bindings.
        /// </summary>
        public static readonly IMultiValueConverter MultiMultiply = new MultiMultiplyConverter();

        /// <summary>
        /// Divide a binding by a constant.
        /// </summary>
        public static readonly IValueConverter Divide = TypedValueConverter.Create<double, double, double> (
            (a, b) => { return a / b; },
            (a, b) => { return a * b; }
        );

        /// <summary>
        /// Divides the first binding by each of the remaining bindings.
        /// </summary>
        public static readonly IMultiValueConverter MultiDivide = new MultiDivideConverter();

        /// <summary>
        /// Finds the ceiling (rounding up) of a binding.
        /// </summary>
        public static readonly IValueConverter Ceiling = TypedValueConverter.Create<double, double> (
            (a) => { return Math.Ceiling(a); },
            (a) => { return a;}
        );

        /// <summary>
        /// Rounds at a given decimal parameter.
        /// </summary>
        public static readonly IValueConverter Round = TypedValueConverter.Create<double, double, int> (
            (f, n) => { return Math.Round(f, n); });

        /// <summary>
        /// Remove all the named styles from <see cref="RichTextContent" /> instances, starting with the <see cref="RichTextParagraph" /> instances.
        /// </summary>
        public static readonly IValueConverter RemoveNamedStyles = TypedValueConverter.Create<IEnumerable<RichTextElement>, IEnumerable<RichTextElement>> (
            (elements) => {
                // Select is lazy, so the filtering runs again each time the result is enumerated,
                // and each run makes fresh clones.
                return elements.Select(FilterNamedStyles);
            }
        );

        /// <summary>
        /// Returns the maximum value of any number of binding.
        /// </summary>
        public static readonly IMultiValueConverter MultiMaximum = new MultiMaximumConverter();

        /// <summary>
        /// Returns the value of a binding if the first binding is set to visible.
        /// </summary>
        public static readonly IMultiValueConverter BehaviorBinding = new BehaviorBindingConverter();

        /// <summary>
        /// This is a single shared instance, so it is used by every binding that refers to it.
        /// </summary>
        public static readonly IValueConverter MethodBehavior = new MethodBehaviorConverter();

        /// <summary>
        /// A shared multi-binding converter built from InputBindingConverter.
        /// </summary>
        public static readonly IMultiValueConverter InputBinding = new InputBindingConverter();

        /// <summary>
        /// Returns the boolean NOT of a binding.
        /// </summary>
        public static readonly IValueConverter BooleanNot = TypedValueConverter.Create<bool, bool> (
            (b) => { return !b; },
            (b) => { return !b; } 
        );

        /// <summary>
        /// Returns the boolean AND of any number of bindings
        /// </summary>
        public static readonly IMultiValueConverter BooleanAnd = new BooleanAndConverter();

        /// <summary>
        /// Returns the boolean OR of any number of bindings
        /// </summary>
        public static readonly IMultiValueConverter BooleanOr = new BooleanOrConverter();

        /// <summary>
        /// Binds Visibility with booleans
        /// </summary>
        public static readonly IValueConverter BooleanToVisibility = new System.Windows.Controls.BooleanToVisibilityConverter();

        /// <summary>
        /// Binds Visibility.Visible to true and Visibility.Hidden to false.
        /// </summary>
        public static readonly IValueConverter BooleanToVisibilityWithHidden = TypedValueConverter.Create<bool, Visibility>(
            b => b ? Visibility.Visible : Visibility.Hidden
        );

        /// <summary>
        /// Binds Visibility.Hidden to true and Visibility.Collapsed to false.
        /// </summary>
        public static readonly IValueConverter BooleanToVisibilityHiddenOrCollapsed = TypedValueConverter.Create<bool, Visibility>(
            b => b ? Visibility.Hidden : Visibility.Collapsed
        );

        /// <summary>
        /// Inverses Visibility enumeration values and binds to booleans.
        /// </summary>
        public static readonly IValueConverter BooleanToInverseVisibility = TypedValueConverter.Create<bool, Visibility> (
            b => b ? Visibility.Collapsed : Visibility.Visible
        );

        /// <summary>
        /// Inverses Visibility enumeration values but only between Visibility.Visible and Visibility.Hidden.  Binds to booleans.
        /// </summary>
        public static readonly IValueConverter BooleanToInverseVisibilityWithHidden = TypedValueConverter.Create<bool, Visibility>(
            b => b ? Visibility.Hidden : Visibility.Visible
        );

        /// <summary>
        /// Null maps to false in both directions, so this converter never hands null back to either
        /// side of the binding.
        /// </summary>
        public static readonly IValueConverter NullableBoolean = TypedValueConverter.Create<bool?, bool?>(
            (b) => { return b.HasValue && b.Value; },
            (b) => { return b.HasValue && b.Value; }
        );

        /// <summary>
        /// Null maps to false here as well, not to true, so a null source reads as false both
        /// before and after the negation.
        /// </summary>
        public static readonly IValueConverter NullableBooleanNot = TypedValueConverter.Create<bool?, bool?>(
            (b) => { return b.HasValue && !b.Value; },
            (b) => { return b.HasValue && !b.Value; }
        );

        /// <summary>
        /// Multiplies by -1.
        /// </summary>
        public static readonly IValueConverter NegativeValue = new NegativeValueConverter();

        /// <summary>
        /// A shared instance used for visibility based on whether the value is null.
        /// </summary>
        public static readonly IValueConverter NullableToVisibility = new NullableToVisibilityConverter();

        public static readonly IValueConverter NullableToInverseVisibility = new NullableToInverseVisibilityConverter();

        /// <summary>
        /// A shared instance used for visibility based on whether a collection is null or empty.
        /// </summary>
        public static readonly IValueConverter NullOrEmptyCollectionToVisibility = new NullOrEmptyCollectionToVisibilityConverter();

        /// <summary>
        /// Null, an empty collection and a single item all collapse. Two or more items show.
        /// </summary>
        public static readonly IValueConverter NullOrSingleItemCollectionToVisibility = TypedValueConverter.Create<ICollection, Visibility>(
            (c) => { return c == null || c.Count <= 1 ? Visibility.Collapsed : Visibility.Visible; }
        );

        /// <summary>
        /// Tests object equality and returns true or false accordingly.
        /// </summary>
        public static readonly IValueConverter EqualsToVisibleOrHidden = new EqualsToVisibleOrHidden();
        /// <summary>
        /// The same converter type serves both the single binding and the multi-binding.
        /// </summary>
        public static readonly IMultiValueConverter MultiEqualsToVisibleOrHidden = new EqualsToVisibleOrHidden();

        /// <summary>
        /// Combines multiple doubles into a single thickness.
        /// </summary>
        public static readonly IMultiValueConverter ThicknessConverter = new ThicknessConverter();

        /// <summary>
        /// Converts byte arrays to BitmapImage instances.
        /// </summary>
        public static readonly IValueConverter BitmapImageFromByteArray = TypedValueConverter.Create<byte[], BitmapSource> (
            (b) => { return BitmapSourceUtility.CreateFromByteArray(b); }
        );

        /// <summary>
        /// Converts a base 64 string into a BitmapImage.
        /// </summary>
        public static readonly IValueConverter BitmapImageFromBase64 = TypedValueConverter.Create<string, BitmapSource>(
            (str) => { return BitmapSourceUtility.CreateFromBase64(str); }
        );

        /// <summary>
        /// Converts a string uri to a BitmapImage
        /// </summary>
        public static readonly IValueConverter BitmapImageFromUriString = TypedValueConverter.Create<string, BitmapSource>(
            (str) => { return BitmapSourceUtility.CreateFromLocalUri(new Uri(str)); }
        );

        /// <summary>
        /// See <see cref="ScaleToZoomConverter" />.
        /// </summary>
        public static readonly IMultiValueConverter ScaleToZoom = new ScaleToZoomConverter();

        /// <summary>
        /// This is the same product as Multiply, but it has no conversion back.
        /// </summary>
        public static readonly IValueConverter ScaleValue = TypedValueConverter.Create<double, double, double>(
            (fValue, fParameter) => { return fValue * fParameter; }
        );

        /// <summary>
        /// See <see cref="VisibilityAndConverter" />.
        /// </summary>
        public static readonly IMultiValueConverter VisibilityAnd = new VisibilityAndConverter();

        /// <summary>
        /// See <see cref="VisibilityOrConverter" />.
        /// </summary>
        public static readonly IMultiValueConverter VisibilityOr = new VisibilityOrConverter();

        /// <summary>
        /// A shared instance built from MouseDistanceToSizeConverter.
        /// </summary>
        public static readonly IValueConverter MouseDistanceToSize = new MouseDistanceToSizeConverter();

        /// <summary>
        /// A shared instance built from CompareConverter.
        /// </summary>
        public static readonly IValueConverter Compare = new CompareConverter();

        /// <summary>
        /// A shared instance built from GreaterThanConverter.
        /// </summary>
        public static readonly IValueConverter GreaterThan = new GreaterThanConverter();

        /// <summary>
        /// A shared instance built from GreaterThanOrEqualConverter.
        /// </summary>
        public static readonly IValueConverter GreaterThanOrEqual = new GreaterThanOrEqualConverter();

        /// <summary>
        /// Check if the incoming collection is not null and has at least one item in it.
        /// </summary>
        public static readonly IValueConverter HasItems = new HasItemsConverter();

        /// <summary>
        /// This static field hides object.Equals inside CommonConverters, so calling Equals(a, b)
        /// there needs the object. prefix.
        /// </summary>
        public static readonly IValueConverter Equals = new EqualsConverter();

        /// <summary>
        /// Inverse Visibility: shows the Visibility.Collapsed if Visibility.Visible, etc.
        /// </summary>
        public static readonly IValueConverter InverseVisibility = TypedValueConverter.Create<Visibility, Visibility> (
            (orig) => { return (orig == Visibility.Visible) ? Visibility.Collapsed : Visibility.Visible; }
        );

        /// <summary>
        /// Inverse Visibility: shows the Visibility.Hidden if Visibility.Visible, etc.
        /// </summary>
        public static readonly IValueConverter InverseHiddenVisibility = TypedValueConverter.Create<Visibility, Visibility>(
            (orig) => { return (orig == Visibility.Visible) ? Visibility.Hidden : Visibility.Visible; }
        );

        /// <summary>
        /// Checks if an object is not null.
        /// </summary>
        public static readonly IValueConverter IsNotNull = new IsNotNullConverter();

        /// <summary>
        /// Tests if an object is a specific type.  The type is provided as a binding parameter.
        /// </summary>
        public static readonly IValueConverter IsType = new IsTypeConverter();

        /// <summary>
        /// Checks if an object is null.
        /// </summary>
        public static readonly IValueConverter IsNull = new IsNullConverter();

        /// <summary>
        /// Returning DependencyProperty.UnsetValue for null makes the binding behave as if it
        /// produced no value, so the target property falls back to its default or inherited value
        /// rather than being set to null.
        /// </summary>
        public static readonly IValueConverter NullToUnset = TypedValueConverter.Create<object, object, object>(
            (source, target) => { return source != null ? source : DependencyProperty.UnsetValue; }
        );

        /// <summary>
        /// The parameter is unused when converting to text. When converting back, it is the value
        /// returned if the text does not parse.
        /// </summary>
        public static readonly IValueConverter Int32ToString = TypedValueConverter.Create<int, string, int>(
            (nValue, nParameter) => { return nValue.ToString(Culture.Current.FormatCultureInfo); },
            (strValue, nParameter) =>
            {
                int nResult;
                // Parsing uses NumberStyles.Number with the same culture used for formatting, so
                // group separators written by ToString parse back.
                return Int32.TryParse(strValue, NumberStyles.Number, Culture.Current.FormatCultureInfo, out nResult)
                                        ? nResult
                                        : nParameter;
            }
        );

        /// <summary>
        /// Combines multiple <see cref="IEnumerable" /> instances into one <see cref="ObservableCollection" />
        /// </summary>
        public static readonly IMultiValueConverter CompositeCollection = new CompositeCollectionConverter();
        /// <summary>
        /// This shares the multi-binding shape of CompositeCollection, but it uses its own
        /// converter type.
        /// </summary>
        public static readonly IMultiValueConverter CompositeList = new CompositeListConverter();


        /// <summary>
        /// This judges only null and strings. Other types yield DependencyProperty.UnsetValue.
        /// </summary>
        public static readonly IValueConverter IsNullOrEmpty = new IsNullOrEmptyConverter();
        /// <summary>
        /// Inverse check to IsNullOrEmpty. Checks if a string is NOT empty or null.
        /// </summary>
        public static readonly IValueConverter IsNotNullOrEmpty = new IsNotNullOrEmptyConverter();

        /// <summary>
        /// Checks if inputs are null or should be considered empty.  If using a custom trim function with <see cref="String.StartsWith(string)"/> or 
        /// <see cref="String.EndsWith(string)"/>, please make sure your trim function has been culture/case-insensitive.
        /// </summary>
        public static readonly IValueConverter IsNullOrEmptyToVisibility = new IsNullOrEmptyToVisibilityConverter();

        /// <summary>
        ///  Checks if inputs are null or should be considered empty.  If using a custom trim function with <see cref="String.StartsWith(string)"/> or 
        /// <see cref="String.EndsWith(string)"/>, please make sure your trim function has been culture/case-insensitive.
        /// </summary>
        public static readonly IValueConverter IsNullOrEmptyToInverseVisibility = new IsNullOrEmptyToInverseVisibilityConverter();

        /// <summary>
        /// Implements general string formatting: ConvertedString = <see cref="String.Format(IFormatProvider, string, object[])>" parameter, Culture.Current.FormatCultureInfo, source/>
        /// </summary>
        public static readonly IValueConverter StringFormat = new FormattedTextConverter();

        /// <summary>
        /// Joins an <see cref="IEnumerable&lt;string&gt; " /> with the provided string (the parameter of the IValueConverter method).
        /// </summary>
        public static readonly IValueConverter StringJoin = new StringJoinConverter();
        /// <summary>
        /// The parameter is a join format rather than a separator, and "{0}{1}" is used when it is
        /// missing.
        /// </summary>
        public static readonly IValueConverter StringJoinEmptyFormat = new StringJoinEmptyFormatConverter();
        /// <summary>
        /// This joins the values of several bindings.
        /// </summary>
        public static readonly IMultiValueConverter MultiStringJoin = new MultiStringJoinConverter();

        /// <summary>
        /// Every ordinary space becomes a non-breaking space (U+00A0), so the text cannot wrap at
        /// those spaces. Converting back restores ordinary spaces.
        /// </summary>
        public static readonly IValueConverter NonBreakingString = TypedValueConverter.Create<string, string>(
            (str) => { return System.Text.RegularExpressions.Regex.Replace(str, " ", "\u00A0"); },
            (str) => { return System.Text.RegularExpressions.Regex.Replace(str, "\u00A0", " "); }
        );

        /// <summary>
        /// Performs TitleCase from the .Net/Windows Sytato Utility Library
        /// </summary>
        public static readonly IValueConverter TitleCaseString = TypedValueConverter.Create<string, string>(
            (str) => { return TitleCaseUtility.ToTitleCase(str, Culture.Current.FormatCultureInfo); }
        );

        /// <summary>
        /// Converts a string to all uppercase using the current culture.
        /// </summary>
        public static readonly IValueConverter ToUpper = TypedValueConverter.Create<string, string>(
            (str) => { return str.ToUpper(Culture.Current.FormatCultureInfo); }
        );

        /// <summary>
        /// Converts a DateTime + TimeOnly to a string.
        /// </summary>
        public static readonly IMultiValueConverter DateTimeToFriendlyText = new DateTimeToFriendlyTextConverter();

        /// <summary>
        /// Converts a DateTime in UTC + TimeOnly to a string from a local time
        /// perspective.
        /// </summary>
        public static readonly IMultiValueConverter UtcDateTimeToFriendlyText = new DateTimeToFriendlyTextConverter() { ConvertFromUtc = true };

        /// <summary>
        /// Gets the culture specific string for a weight, ex. 1 => "100%"
        /// </summary>
        public static readonly IValueConverter WeightToPercentText = TypedValueConverter.Create<double, string>(
            (d) => { return d.ToString("0%"); }
        );

        /// <summary>
        /// Gets the culture specific text for a DateTime.
        /// </summary>
        public static readonly IValueConverter FormattedDate = TypedValueConverter.Create<DateTime, string> (
            (dt) => { return dt.ToString(Culture.Current.FormatCultureInfo.DateTimeFormat.LongDatePattern); }
        );

        /// <summary>
        /// This uses the short time pattern of Culture.Current, not the thread culture.
        /// </summary>
        public static readonly IValueConverter FormattedTimeShort = TypedValueConverter.Create<DateTime, string>(
            (dt) => { return dt.ToString(Culture.Current.FormatCultureInfo.DateTimeFormat.ShortTimePattern); }
        );

        /// <summary>
        /// DayNames starts at Sunday, the same order as the DayOfWeek values, so the enum value can
        /// be used directly as the index.
        /// </summary>
        public static readonly IValueConverter DayOfWeekLong = TypedValueConverter.Create<DayOfWeek, string> (
            (dow) => { return Culture.Current.FormatCultureInfo.DateTimeFormat.DayNames[(int)dow]; }
        );

        /// <summary>
        /// Only whole days, hours and minutes are used, and seconds are always dropped. Once a
        /// larger unit is present, the unit two steps down is ignored: 1 day, 0 hours and 45
        /// minutes selects the plain "day" text.
        /// </summary>
        public static readonly IValueConverter ApproximateTimeSpanConverter = TypedValueConverter.Create<TimeSpan, string>(
            (ts) =>
            {
                string textToFormat;

                // Days > 1 means two or more, and the "== 1" branches choose the singular texts.
                // For example, 2 days and 3 hours selects ApproximateTimeSpanDaysHours.
                if (ts.Days > 1)
                {
                    if (ts.Hours > 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanDaysHours;
                    }
                    else if (ts.Hours == 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanDaysHour;
                    }
                    else
                    {
                        textToFormat = OurResources.ApproximateTimeSpanDays;
                    }
                }
                else if (ts.Days == 1)
                {
                    if (ts.Hours > 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanDayHours;
                    }
                    else if (ts.Hours == 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanDayHour;
                    }
                    else
                    {
                        textToFormat = OurResources.ApproximateTimeSpanDay;
                    }
                }
                else if (ts.Hours > 1)
                {
                    if (ts.Minutes > 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanHoursMinutes;
                    }
                    else if (ts.Minutes == 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanHoursMinute;
                    }
                    else
                    {
                        textToFormat = OurResources.ApproximateTimeSpanHours;
                    }
                }
                else if (ts.Hours == 1)
                {
                    if (ts.Minutes > 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanHourMinutes;
                    }
                    else if (ts.Minutes == 1)
                    {
                        textToFormat = OurResources.ApproximateTimeSpanHourMinute;
                    }
                    else
                    {
                        textToFormat = OurResources.ApproximateTimeSpanHour;
                    }
                }
                else if (ts.Minutes > 1)
                {
                    textToFormat = OurResources.ApproximateTimeSpanMinutes;
                }
                else if (ts.Minutes == 1)
                {
                    textToFormat = OurResources.ApproximateTimeSpanMinute;
                }
                else
                {
                    // Anything under one minute, including a zero span, ends up here.
                    textToFormat = OurResources.ApproximateTimeSpanLessMinute;
                }

                // All three numbers are always passed, and each resource text decides which of
                // {0}, {1} and {2} it shows. For 2 days and 3 hours, the arguments are 2, 3 and
                // the minute count.
                return Culture.Current.Format(textToFormat, ts.Days, ts.Hours, ts.Minutes);
            }
        );

        /// <summary>
        /// Splits a collection from a start index with a certain count of items
        /// </summary>
        public static readonly IMultiValueConverter Slice = new SliceConverter();

        /// <summary>
        /// Each direction uses the matching inverse from LengthUtility, so a two-way binding
        /// round-trips.
        /// </summary>
        public static readonly IValueConverter PixelsToPoints = TypedValueConverter.Create<double, double>(
            LengthUtility.PixelsToPoints,
            LengthUtility.PointsToPixels
        );

        /// <summary>
        /// This is paired with InchesToPixels for the reverse direction.
        /// </summary>
        public static readonly IValueConverter PixelsToInches = TypedValueConverter.Create<double, double>(
            LengthUtility.PixelsToInches,
            LengthUtility.InchesToPixels
        );

        /// <summary>
        /// This is paired with MillimetersToPixels for the reverse direction.
        /// </summary>
        public static readonly IValueConverter PixelsToMillimeters = TypedValueConverter.Create<double, double>(
            LengthUtility.PixelsToMillimeters,
            LengthUtility.MillimetersToPixels
        );

        /// <summary>
        /// Converts the count of an incoming collection to friendly text anchored at a given value.
        /// Example: CollectionLength - ("Zero" - IsRequired) - ("One" - MoreThanOne).  Required values:
        /// [parameter -1] = zero format text; [parameter 0] = one format text; [parameter 1] = more than one format text
        /// [binding 0] = collection to monitor; [binding 1] = true to return zero or one values; [bidning 2] = return more than one count values.
        /// </summary>
        public static readonly IValueConverter CountToFriendlyText = new CountToFriendlyTextConverter();

        /// <summary>
        /// ColorUtility supplies both directions, so this converter works two-way.
        /// </summary>
        public static readonly IValueConverter ColorFromColor32 = TypedValueConverter.Create<Color32, Color>(
            ColorUtility.ToColor,
            ColorUtility.ToColor32
        );

        /// <summary>
        /// This is the mirror of ColorFromColor32, with the same two ColorUtility methods in
        /// reverse order.
        /// </summary>
        public static readonly IValueConverter Color32FromColor = TypedValueConverter.Create<Color, Color32>(
            ColorUtility.ToColor32,
            ColorUtility.ToColor
        );

        /// <summary>
        /// Determines whether a value is even.
        /// </summary>
        public static readonly IValueConverter IsEven = TypedValueConverter.Create<int, bool>(value => value % 2 == 0);

        /// <summary>
        /// Converts one of two values based on a boolean condition.
        /// </summary>
        public static readonly IMultiValueConverter IfElse = new IfElseConverter();

        /// <summary>
        /// Converts the scroll offset from a ScrollViewer into a ratio between 0.0 (top or left of scroller) and 1.0 (bottom or right of scroller).
        /// </summary>
        public static readonly IMultiValueConverter ScrollOffsetRatio = new ScrollOffsetRatioConverter();

        private sealed class HasItemsConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Only ICollection is counted. Other values, including a plain IEnumerable or
                // null, give false.
                ICollection collection = value as ICollection;
                return collection != null && collection.Count > 0;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private sealed class IsNullConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value == null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class IsNotNullConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return value != null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class IsNullOrEmptyConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Only null and strings are judged. Any other type yields
                // DependencyProperty.UnsetValue, so the binding uses its fallback instead of a
                // boolean.
                if(value == null || value as string != null) {
                    return String.IsNullOrEmpty((string) value);
                }

                return DependencyProperty.UnsetValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class IsNotNullOrEmptyConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // As in IsNullOrEmpty, a value that is neither null nor a string yields
                // DependencyProperty.UnsetValue rather than a boolean.
                if(value == null || value as string != null) {
                    return (!String.IsNullOrEmpty((string)value));
                }

                return DependencyProperty.UnsetValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class IsNullOrEmptyToVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter,
                                  CultureInfo culture)
            {
                // An empty string counts as empty, but whitespace does not. A non-string value
                // yields DependencyProperty.UnsetValue.
                if(value == null || value as string != null) {
                    return String.IsNullOrEmpty((string) value) ? Visibility.Collapsed : Visibility.Visible;
                }
                
                return DependencyProperty.UnsetValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter,
                                      CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class IsNullOrEmptyToInverseVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter,
                                  CultureInfo culture)
            {
                // This is the reverse of IsNullOrEmptyToVisibility: null or empty text is shown,
                // and other text is collapsed.
                if (value == null || value as string != null)
                {
                    return String.IsNullOrEmpty((string)value) ? Visibility.Visible : Visibility.Collapsed;
                }

                return DependencyProperty.UnsetValue;
            }

            public object ConvertBack(object value, Type targetType, object parameter,
                                      CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class IsTypeConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter,
                                  CultureInfo culture)
            {
                // The parameter must be a Type. A derived type or an implementing type also counts
                // as a match, and null is never a match.
                return (value != null ? ((Type) parameter).IsAssignableFrom(value.GetType()) : false);
            }

            public object ConvertBack(object value, Type targetType, object parameter,
                                      CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class NegativeValueConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter,
                                  CultureInfo culture)
            {
                // The value must be a boxed double. A boxed int or another numeric type will not
                // unbox.
                return -((double) value);
            }

            public object ConvertBack(object value, Type targetType, object parameter,
                                      CultureInfo culture)
            {
                return DependencyProperty.UnsetValue;
            }
        }

        private sealed class StringJoinConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // A sequence of strings is joined as it is. Any other sequence has each item
                // turned into text with ToString, and null items become empty strings. A value
                // that is not enumerable joins as an empty sequence.
                var allStrings = value as IEnumerable<string>
                              ?? (((value as IEnumerable) ?? new string[] { })
                                                               .Cast<object>()
                                                               .Select(obj => obj != null ? obj.ToString() : string.Empty));

                return StringUtility.Join(allStrings, parameter as string);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return DependencyProperty.UnsetValue;
            }
        }

        private sealed class StringJoinEmptyFormatConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                var allStrings = value as IEnumerable<string>
                              ?? (((value as IEnumerable) ?? new string[] { })
                                                               .Cast<object>()
                                                               .Select(obj => obj != null ? obj.ToString() : string.Empty));

                // When no format parameter is given, the format "{0}{1}" is used.
                return StringUtility.JoinFormat(allStrings, parameter as string ?? "{0}{1}");
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return DependencyProperty.UnsetValue;
            }
        }

        private sealed class AddConverter : IValueConverter, IMultiValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The value must be a boxed double. The parameter goes through
                // TypeConverterUtility, so a string given in XAML also works.
                return (double) value + TypeConverterUtility<double>.ConvertFrom(parameter, culture);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return DependencyProperty.UnsetValue;
            }

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // Every bound value must be a boxed double, and the parameter is added once to
                // their sum. For example, 2, 3 and a parameter of 1 give 6.
                return values.Sum(value => (double) value) + (double) TypeConverterUtility<double>.ConvertFrom(parameter, culture);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class SubtractConverter : IValueConverter, IMultiValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The result is clamped at zero. For example, 10 minus a parameter of 15 gives 0,
                // not -5.
                return Math.Max((double)value - TypeConverterUtility<double>.ConvertFrom(parameter, culture), 0.0);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                return DependencyProperty.UnsetValue;
            }
            
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // The first value is the starting amount, and every later value, then the
                // parameter, is subtracted from it. For example, 10, 3 and 4 with a parameter of 5
                // reach -2 and are clamped to 0.
                double valueToReturn = TypeConverterUtility<double>.ConvertFrom(values[0], culture);

                for(int i = 1; i < values.Length; i++) {
                    valueToReturn -= TypeConverterUtility<double>.ConvertFrom(values[i], culture);
                }

                // The clamp is applied only to the final result, so intermediate values may go
                // negative.
                return Math.Max(valueToReturn - TypeConverterUtility<double>.ConvertFrom(parameter, culture), 0.0);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        private sealed class IfElseConverter : IMultiValueConverter
        {
            /// <summary>
            /// At least three values are required: the condition at index 0, the result when true
            /// at index 1, and the result when false at index 2.
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // convert the condition to a boolean
                bool fCondition = TypeConverterUtility<bool>.ConvertFrom(values[0], culture);

                // return values[1] if the condition is true or values[2] if it is false
                return fCondition ? values[1] : values[2];
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                return new object[] { };
            }
        }

        private sealed class MultiMultiplyConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // With no values this returns the boxed int 0, not a double.
                if (values.Length == 0)
                    return 0;

                double extraMultiplier = TypeConverterUtility<double>.ConvertFrom(parameter, culture);

                // A null parameter starts the product at 1, so it has no effect. For example,
                // values 2 and 3 with a parameter of 0.5 give 3.
                double valueToReturn = parameter != null ? extraMultiplier : 1.0;
                for (int i = 0; i < values.Length; i++)
                {
                    valueToReturn *= TypeConverterUtility<double>.ConvertFrom(values[i], culture);
                }

                return valueToReturn;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                return new object[] { };
            }
        }

        private sealed class MultiDivideConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // With fewer than two values this returns the boxed int 0. Division follows double
                // rules, so a zero divisor gives infinity or NaN instead of throwing.
                if (values.Length <= 1)
                    return 0;

                // The first value is divided by each later value in turn. For example, 12, 3 and 2
                // give 2.
                double valueToReturn = TypeConverterUtility<double>.ConvertFrom(values[0], culture);

                for (int i = 1; i < values.Length; i++)
                {
                    valueToReturn /= TypeConverterUtility<double>.ConvertFrom(values[i], culture);
                }

                return valueToReturn;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        private sealed class MultiMaximumConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                double? maxValue = null;

                // When a parameter is given, it acts as a floor on the result. For example, values
                // 1 and 2 with a parameter of 5 give 5.
                if (parameter != null)
                {
                    maxValue = TypeConverterUtility<double>.ConvertFrom(parameter, culture);
                }

                foreach (object value in values)
                {
                    // The first value seeds the maximum when there is no parameter, so negative
                    // values are compared correctly instead of against zero.
                    if (!maxValue.HasValue)
                    {
                        maxValue = TypeConverterUtility<double>.ConvertFrom(value, culture);
                    }
                    else
                    {
                        maxValue = Math.Max(maxValue.Value, TypeConverterUtility<double>.ConvertFrom(value, culture));
                    }
                }

                // With no values and no parameter, the result is 0.0.
                return maxValue.HasValue ? maxValue.GetValueOrDefault() : 0.0;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                return new object[] { };
            }
        }
    }
}
