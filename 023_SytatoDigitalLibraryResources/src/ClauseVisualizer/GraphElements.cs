/*
 * Defines immutable carriers for the pieces of a rendered graph, a style sheet that looks up style
 * properties across an ordered list of class names, and a tracker for selected text.
 * GraphStyleSheet checks each requested class in turn and returns the first non-null value, and
 * its number parsing uses the invariant culture. It raises StylesChanged when DefaultFonts is
 * assigned or when a display part's IsEnabled changes, because GetVisibility reads that flag.
 * SelectionManager holds the selected GraphText items and raises SelectionChanged after every add,
 * remove or clear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Sytato.Utility;
using Sytato.RichText;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
    /// <summary>
    /// Abstract base for a positioned piece of graph text: column, line, index, owning graph id,
    /// style class, language, rich text content and data, all fixed at construction.
    /// </summary>
    [ObjectiveCVisible]
    public abstract class GraphText
    {
        readonly string m_displayText;
        readonly int m_nColumn;
        readonly int m_nLine;
        readonly int m_nIndex;
        readonly int m_nGraphId;
        readonly string m_strLanguage;
        readonly ReadOnlyCollection<RichTextElement> m_collText;
        readonly ReadOnlyCollection<RichTextElement> m_collData;
        readonly string m_strClass;
        readonly string m_strId;

        protected GraphText(string strId, int nGraphId, int nColumn, int nLine, int nIndex, string strClass, IEnumerable<RichTextElement> seqText, string strLanguage, IEnumerable<RichTextElement> seqData, string displayText)
        {
            m_nGraphId = nGraphId;
            m_strId = strId;
            m_nLine = nLine;
            m_nColumn = nColumn;
            m_nIndex = nIndex;
            m_strClass = strClass;
            // ToList copies each sequence, so later changes to the caller's sequences do not reach
            // Text or Data; a null seqText or seqData makes LINQ throw ArgumentNullException.
            m_collText = seqText.ToList().AsReadOnly();
            m_collData = seqData.ToList().AsReadOnly();
            m_strLanguage = strLanguage;
            m_displayText = displayText;
        }

        public string Id { get { return m_strId; } }
        public int GraphId { get { return m_nGraphId; } }
        public string Class { get { return m_strClass; } }
        public ReadOnlyCollection<RichTextElement> Text { get { return m_collText; } }
        public string Language { get { return m_strLanguage; } }
        public ReadOnlyCollection<RichTextElement> Data { get { return m_collData; } }
        public int Column { get { return m_nColumn; } }
        public int Line { get { return m_nLine; } }
        public int Index { get { return m_nIndex; } }
        public string DisplayText { get { return m_displayText; } }
    }

    /// <summary>
    /// Marks a separator at a line, with a style class and no text.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class GraphSeparator
    {
        readonly string m_strClass;
        readonly int m_nLine;

        public GraphSeparator(int nLine, string strClass)
        {
            m_nLine = nLine;
            m_strClass = strClass;
        }

        public int Line { get { return m_nLine; } }
        public string Class { get { return m_strClass; } }
    }

    /// <summary>
    /// Holds the property-to-value map for one style class.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class GraphStyle
    {
        readonly string m_strClass;
        readonly ReadOnlyDictionary<string, string> m_dictData;

        public GraphStyle(string strClass, ReadOnlyDictionary<string, string> dictStyleData)
        {
            m_strClass = strClass;
            m_dictData = dictStyleData;
        }

        public string Class { get { return m_strClass; } }

        public string GetValue(string strProperty)
        {
            // Returns null for a missing property; GraphStyleSheet.GetValueOrDefault relies on
            // that null to move on to the next class.
            return GetValueOrDefault(strProperty, null);
        }

        public string GetValueOrDefault(string strProperty, string strDefault)
        {
            return m_dictData.GetValueOrDefault(strProperty, strDefault);
        }

        public double GetValueDoubleOrDefault(string strProperty, double fDefault)
        {
            string strValueText;
            double fValue;
            // Both the lookup and the parse must succeed: "2.5" gives 2.5, while a missing key or
            // "2,5" (rejected by invariant Float parsing) gives fDefault.
            return m_dictData.TryGetValue(strProperty, out strValueText) && double.TryParse(strValueText, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue)
                ? fValue
                : fDefault;
        }

        public double GetValueDouble(string strProperty)
        {
            // A missing or unparsable value and a stored "0" both return 0, so callers cannot tell
            // them apart.
            return GetValueDoubleOrDefault(strProperty, 0);
        }
    }

    [ObjectiveCVisible]
    public sealed class GraphStyleSheet
    {
        /// <summary>
        /// Initialized with an empty handler in the constructor, so RaiseStylesChanged can invoke
        /// it without a null check.
        /// </summary>
        public event EventHandler StylesChanged;

        Dictionary<string, GraphStyle> m_dictStyles;
        ReadOnlyCollection<ResourceDisplayPartModel> m_collParts;
        ReadOnlyDictionary<Globalization.TextScript, string> m_defaultFonts;

        public GraphStyleSheet(IEnumerable<GraphStyle> seqStyles, IEnumerable<ResourceDisplayPartModel> seqDisplayParts)
        {
            // Keyed by each style's Class, so two styles with the same class, or one with a null
            // class, make ToDictionary throw.
            m_dictStyles = seqStyles.ToDictionary(j => j.Class);
            StylesChanged += delegate { };
            m_collParts = seqDisplayParts.ToList().AsReadOnly();
            // Subscribing to every display part lets a change to its IsEnabled flag raise
            // StylesChanged.
            foreach (var part in m_collParts)
                part.PropertyChanged += DisplayPart_PropertyChanged;
            m_defaultFonts = new Dictionary<Globalization.TextScript, string>().AsReadOnly();
        }

        public ReadOnlyDictionary<Globalization.TextScript, string> DefaultFonts
        {
            get
            {
                return m_defaultFonts;
            }
            set
            {
                // Raises StylesChanged on every assignment, even when the same dictionary is
                // assigned again.
                m_defaultFonts = value;
                RaiseStylesChanged();
            }
        }

        public double GetValueDouble(string strProperty, IEnumerable<string> seqClasses)
        {
            return GetValueDoubleOrDefault(strProperty, seqClasses, 0);
        }

        public double GetValueDoubleOrDefault(string strProperty, IEnumerable<string> seqClasses, double fDefault)
        {
            // A property no class defines yields a null string, which TryParse rejects, so
            // fDefault is returned.
            return ParseOrDefault(GetValue(strProperty, seqClasses), fDefault);
        }

        public double ParseOrDefault(string strValue, double fDefault)
        {
            double fValue;
            // Like GraphStyle, this parse uses the invariant culture, so a style value such as
            // "1.5" reads the same under every user locale.
            return double.TryParse(strValue, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue) ? fValue : fDefault;
        }

        public System.Windows.Media.Color GetColorValueOrDefault(string strProperty, IEnumerable<string> seqClasses, System.Windows.Media.Color crDefault)
        {
            var strValue = GetValue(strProperty, seqClasses);
            // The keyword "window" maps to the system window color; any other non-null string goes
            // to WPF's ColorConverter, for example "#FF0000" or "Red", and crDefault applies only
            // when no class defines the property.
            if (strValue == "window")
                return System.Windows.SystemColors.WindowColor;
            else if (strValue != null)
                return (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(strValue);
            else
                return crDefault;
        }

        public string GetValue(string strProperty, IEnumerable<string> seqClasses)
        {
            return GetValueOrDefault(strProperty, seqClasses, null);
        }

        public string GetValueOrDefault(string strProperty, IEnumerable<string> seqClasses, string strDefault)
        {
            if (strProperty == null)
                throw new ArgumentNullException("strProperty");

            if (seqClasses == null)
                throw new ArgumentNullException("seqClasses");

            // Class order is priority: for classes ["title", "base"], where title has no
            // "font-size" and base has "12", the result is "12". Class names with no style are
            // skipped.
            foreach (var str in seqClasses)
            {
                GraphStyle style;
                if (m_dictStyles.TryGetValue(str, out style))
                {
                    string strValue = style.GetValue(strProperty);
                    if (strValue != null)
                        return strValue;
                }
            }

            return strDefault;
        }

        public System.Windows.Visibility GetVisibility(IEnumerable<string> seqClasses)
        {
            // Collapsed when any class names a display part that is disabled. For example, class
            // "notes" and a part named "notes" with IsEnabled false give Collapsed. An empty class
            // list gives Visible.
            if (!seqClasses.Any(str => m_collParts.Any(part => part.Name == str && !part.IsEnabled))) {
                return System.Windows.Visibility.Visible;
            }
            return System.Windows.Visibility.Collapsed;
        }

        void DisplayPart_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only IsEnabled matters, since GetVisibility reads just the parts' Name and
            // IsEnabled.
            if (e.HasChanged("IsEnabled"))
                RaiseStylesChanged();
        }

        void RaiseStylesChanged()
        {
            StylesChanged(this, new EventArgs());
        }
    }

    /// <summary>
    /// Two titles are equal when Index and GraphId match, whatever their text or class; GetHashCode
    /// combines the same two fields so hashing agrees with Equals.
    /// </summary>
    [ObjectiveCVisible]
    public sealed class GraphTitle : GraphText, IEquatable<GraphTitle>
    {
        public GraphTitle(string strId, int nGraphId, int nColumn, int nLine, int nIndex, string strClass, IEnumerable<RichTextElement> seqText, string strLanguage, IEnumerable<RichTextElement> seqData, string displayText)
            : base(strId, nGraphId, nColumn, nLine, nIndex, strClass, seqText, strLanguage, seqData, displayText)
        {
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GraphTitle);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(Index, GraphId);
        }

        public bool Equals(GraphTitle other)
        {
            return other != null && Index == other.Index && GraphId == other.GraphId;
        }
    }

    [ObjectiveCVisible]
    public sealed class SelectionManager
    {
        public event EventHandler SelectionChanged;
        public event EventHandler SelectionCleared;
        readonly List<GraphText> m_listSelectedText;

        public SelectionManager()
        {
            m_listSelectedText = new List<GraphText>();
        }

        /// <summary>
        /// Each read creates a new Behavior that wraps ClearSelection.
        /// </summary>
        public Sytato.Utility.Windows.Behavior ClearSelectionBehavior
        {
            get { return new Sytato.Utility.Windows.Behavior(this.ClearSelection); }
        }

        public ReadOnlyCollection<GraphText> SelectedText
        {
            // AsReadOnly wraps the live list, so a view a caller holds shows later selection
            // changes.
            get { return m_listSelectedText.AsReadOnly(); }
        }

        public void AddToSelection(GraphText text)
        {
            // Contains uses the item's Equals, so a GraphTitle equal by Index and GraphId counts
            // as already selected. SelectionChanged is raised even when nothing was added.
            if (!m_listSelectedText.Contains(text))
                m_listSelectedText.Add(text);

            SelectionChanged.Raise(this);
        }

        public void RemoveFromSelection(GraphText text)
        {
            // Removes the first equal item, if any, and raises SelectionChanged even when nothing
            // was removed.
            m_listSelectedText.Remove(text);
            SelectionChanged.Raise(this);
        }

        public void ClearSelection()
        {
            m_listSelectedText.Clear();
            // SelectionCleared is raised before SelectionChanged, so handlers of the clear run
            // first.
            SelectionCleared.Raise(this);
            SelectionChanged.Raise(this);
        }

        public bool IsSelected(GraphText text)
        {
            return m_listSelectedText.Contains(text);
        }
    }
}
