#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Threading;
#if DEBUG
#endif

#endregion // Using Directives

namespace Sytato.DigitalLibrary.Resources.Timelines
{
    /// <summary>
    /// Describes a stretch of tiemline content
    /// </summary>
    /// <remarks>
    /// For efficiency, a Timeline stores its content internally as strings.  This class defines offset
    /// and length on charachter positions for that internal content.
    /// </remarks>
    public sealed class TimelineResourceTextRange : ResourceTextRange
    {
        #region Constructor

        /// <summary>
        /// Initialize a new TimelineResourceTextRange instance for the entire resource
        /// </summary>
        /// <param name="resource">The resource that the range comes from</param>
        /// <exception cref="System.ArgumentNullException">Thrown if the resource argument is null</exception>
        public TimelineResourceTextRange(Resource resource)
            : this(resource, default(int?), default(int?))
        {
        }

        /// <summary>
        /// Initialize a new TimelineResourceTextRange instance for a stretch of the resource
        /// </summary>
        /// <param name="resource">The resource that the range comes from</param>
        /// <param name="nOffset">The zero-based character index at which the range starts</param>
        /// <param name="nLength">The length of the range</param>
        /// <exception cref="ArgumentNullException">Thrown if the resource argument is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if the nOffset is negative or if the
        /// nLength argument is less than 1</exception>
        public TimelineResourceTextRange(Resource resource, int nOffset, int nLength)
            : this(resource, (int?) nOffset, (int?) nLength)
        {
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            if (nOffset < 0)
            {
                throw new ArgumentOutOfRangeException("nOffset");
            }
            if (nLength < 1) // Don't allow for length 0 or less
            {
                throw new ArgumentOutOfRangeException("nLength");
            }
        }

        /// <summary>
        /// Constructor used internally
        /// </summary>
        /// <param name="resource">The resource that the range comes from</param>
        /// <param name="nOffset">The character offset at which the range starts</param>
        /// <param name="nLength">The character length of the range</param>
        private TimelineResourceTextRange(Resource resource, int? nOffset, int? nLength)
            : base(resource)
        {
            m_nOffset = nOffset;
            m_nLength = nLength;
        }

        #endregion // Constructor

        #region Data members

        /// <summary>
        /// The Name of this type
        /// </summary>
        public static readonly string Name = "TimelineResourceTextRange";

        private readonly int? m_nOffset;
        private readonly int? m_nLength;

        private const string c_strTimeline = "zenmevio-timeline";
        private const string c_strEventGroup = "event-group";

        #endregion // Data members

        #region Public Methods and Properties

        /// <summary>
        /// Gets the offset position of this range
        /// </summary>
        public int? Offset
        {
            get { return m_nOffset; }
        }

        /// <summary>
        /// Gets the length of this range
        /// </summary>
        public int? Length
        {
            get { return m_nLength; }
        }

        /// <summary>
        /// Gets a value that loosly represents the position of the start of this range
        /// </summary>
        /// <remarks>
        /// In general, this may be a very poor definition for position, i.e. in mobile
        /// Sytato System a book knows its page systems, while a dictionary has entries.
        /// </remarks>
        public override ResourcePosition Position
        {
            get
            {
                return new TimelineResourcePosition((TimelineResource)this.Resource);
            }
        }

        /// <summary>
        /// Gets a value indicating if this range describes a position only, i.e.
        /// the Start and End properties are equivalent
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return m_nOffset.HasValue == false;
            }
        }

        /// <summary>
        /// Gets a new ResourceTextRange which is empty and represents the start
        /// of the current range
        /// </summary>
        public override ResourceTextRange Start
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets a new ResourceTextRange which is empty and represents the end
        /// of the current range
        /// </summary>
        public override ResourceTextRange End
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gets the offset in the underlying resource, independent of any paragraph offsets
        /// </summary>
        /// <remarks>
        /// Returns -1 if the range has no offset.
        /// </remarks>
        public override int IndexedOffset
        {
            get
            {
                return m_nOffset.HasValue ? m_nOffset.Value : -1;
            }
        }

        /// <summary>
        /// Gets the length of this range compared to the underlying resource, independent of any paragraph offsets
        /// </summary>
        /// <remarks>
        /// Returns -1 if the range has no length.
        /// </remarks>
        public override int IndexedLength
        {
            get
            {
                return m_nLength.HasValue ? m_nLength.Value : -1;
            }
        }

        /// <summary>
        /// Serializes this ResourceTextRange into a string which can be saved and restored from
        /// an application session.
        /// </summary>
        /// <returns>The serialized data.</returns>
        public override string SaveToString()
        {
            ParametersDictionaryBuilder parameters = new ParametersDictionaryBuilder();

            parameters.Add("", Name);
            if (m_nOffset.HasValue)
            {
                parameters.Add("Offset", m_nOffset.Value.ToString(CultureInfo.InvariantCulture));
                parameters.Add("Length", m_nLength.Value.ToString(CultureInfo.InvariantCulture));
            }

            return parameters.ToParametersDictionary().ToString();
        }

        #endregion // Public Methods and Properties

        #region IComparable<ResourceTextRange> Members

        /// <summary>
        /// Compares the current ResourceTextRange to another.
        /// </summary>
        /// <param name="other">The ResourceTextRange object to compare against.</param>
        /// <returns>
        /// A negative integer if this item is less than the param, zero if they are equal, and a
        /// positive integer if this item is greater than the param.
        /// </returns>
        /// <exception cref="ArgumentException">Thrown if the underlying resources of the ranges are different</exception>
        public override int CompareTo(ResourceTextRange other)
        {
            if (other == null)
            {
                return 1;
            }

            if (this.Resource != other.Resource)
            {
                throw new ArgumentException("Underlying Resources for the text ranges are different");
            }

            TimelineResourceTextRange x = (TimelineResourceTextRange)other;
            int nComparison = 0;

            // Compare by offset
            if (m_nOffset == null && x.m_nOffset != null)
            {
                nComparison = -1;
            }
            else if (m_nOffset != null && x.m_nOffset == null)
            {
                nComparison = 1;
            }
            else if (m_nOffset != null)
            {
                nComparison = m_nOffset.Value.CompareTo(x.m_nOffset.Value);
                if (nComparison == 0)
                {
                    nComparison = m_nLength.Value.CompareTo(x.m_nLength.Value);
                }
            }

            return nComparison;
        }

        #endregion // IComparable<ResourceTextRange> Members

        #region IEquatable<ResourceTextRange> members

        /// <summary>
        /// Returns an indication whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        public override bool Equals(ResourceTextRange other)
        {
            if ((other as TimelineResourceTextRange) != null &&
                this.Resource.ResourceId == ((TimelineResourceTextRange)other).Resource.ResourceId)
            {
                TimelineResourceTextRange tr = (TimelineResourceTextRange)other;

                return m_nOffset.HasValue == tr.m_nOffset.HasValue &&
                        (m_nOffset.HasValue == false ||
                            (m_nOffset.Value == tr.m_nOffset.Value &&
                             m_nLength.Value == tr.m_nLength.Value));
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>
        /// true if the specified System.Object is equal to the current System.Object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as TimelineResourceTextRange);
        }

        #endregion // IEquatable<ResourceTextRange> members

        #region IHashable members

        /// <summary>
        /// Serves as a hash function for ResourceTextRange object.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return HashCodeUtility.CombineHashCodes(
                                  this.Resource.GetHashCode(),
                                  m_nOffset.GetValueOrDefault(),
                                  m_nLength.GetValueOrDefault());
        }

        #endregion // IHashable members

        #region Protected methods

        /// <summary>
        /// Create an expanded form of hit hit testing range
        /// </summary>
        /// <param name="unit">The unit by which to expand the range</param>
        /// <returns>The expanded hit testing range</returns>
        protected override ResourceTextRange ExpandCore(ResourceTextUnit unit)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a new ResourceTextRange that's moved relative to the current ResourceTextRange
        /// </summary>
        /// <param name="unit">ResourceTextUnit by which to move the range</param>
        /// <param name="nUnitsToMove">Number of units by which to move the range. May be negative, which
        /// indicates movement in a backwards direction.</param>
        /// <returns>New moved ResourceTextRange object</returns>
        protected override ResourceTextRange MoveCore(ResourceTextUnit unit, int nUnitsToMove)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Finds the next occurrence of some text and returns a ResourceTextRange that represents the
        /// occurance
        /// </summary>
        /// <param name="strFindText">The text to find in the resource</param>
        /// <param name="direction">A value indicating if the find goes to the right or left of this range</param>
        /// <returns>The found range or empty if none found</returns>
        protected override ResourceTextRange FindNearbyCore(string strFindText, TextDirection direction, Sytato.Utility.Threading.IWorkState state)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Finds the next occurrence of some text that starts with the palette of characters
        /// </summary>
        /// <param name="seqText">The characters in which the queried text may be composed</param>
        /// <param name="strFieldFilter">A possible field filter</param>
        /// <returns>The read only collection of ranges that represent the text with characters from the palette</returns>
        protected override ReadOnlyCollection<ResourceTextRange> MultiFindTextCore(IEnumerable<string> seqText, string strFieldFilter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Determines if a range intersects with another range
        /// </summary>
        /// <param name="tr">A resource text range that represents the stretch to test for intersection</param>
        /// <returns>True if the ranges intersect, false otherwise</returns>
        protected override bool IntersectsCore(ResourceTextRange tr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a range that intersects with this range
        /// </summary>
        /// <param name="tr">The text range to collide with this range</param>
        /// <returns>A range that represents the intersection of both.  Empty range if no intersection.</returns>
        protected override ResourceTextRange IntersectCore(ResourceTextRange tr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a union range that includes this and a text range passed in
        /// </summary>
        /// <param name="tr">The text range to union against this range</param>
        /// <returns>A range that represents the union of both.</returns>
        protected override ResourceTextRange UnionCore(ResourceTextRange tr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a collection of text ranges that contains the current text minus the given range
        /// </summary>
        /// <param name="tr">The text range to subtract from the current range</param>
        /// <returns>A collection of text ranges that results from the current range minus the given range</returns>
        protected override ReadOnlyCollection<ResourceTextRange> MinusCore(ResourceTextRange tr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a rich text representation of this textRange, slightly modified by
        /// the optional rich text settings
        /// </summary>
        /// <param name="settings">If non-null, will cause the output RichText to have some settings-dictated characteristics</param>
        /// <param name="state">An optional state variable that allows the task to be cancelled</param>
        /// <returns>The Rich Text elements, in read only format</returns>
        protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore(ResourceRichTextSettings settings, IWorkState state)
        {
            List<RichTextElement> listRichText = new List<RichTextElement>();
            if (m_nOffset != null)
            {
                using (System.IO.Stream stream = ((TimelineResource)this.Resource).OpenTimeline())
                using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { IgnoreWhitespace = true }))
                {
                    // Load entire XML doc and find the event group in interest
                    XDocument document = XDocument.Load(reader);
                    XElement timelineElement = document.Element(c_strTimeline);
                    int nArticleOffset = (int)(m_nOffset % 100000);
                    // Find the article with events in interest
                    XElement articleElement = timelineElement.Elements(c_strEventGroup).ElementAt((int)(m_nOffset / 100000));
                    // Create a visitor to look at the content
                    TimelineContentVisitor visitor = new TimelineContentVisitor();
                    int nCharactersFound = 0;
                    bool bAtParagraphBreak = true;

                    visitor.FoundText += (sender, e) =>
                    {
                        // Find the portion of the text node that intersects the offset/length stretch of this range
                        if (e.Offset + e.Length > nArticleOffset && nCharactersFound != m_nLength.Value)
                        {
                            int nStart = Math.Max(nArticleOffset - e.Offset, 0);
                            int nContentLength = Math.Min(m_nLength.Value - nCharactersFound, e.Length - nStart);
                            if (nContentLength > 0)
                            {
                                listRichText.Add(new RichTextRun { Text = e.Text.Substring(nStart, nContentLength) });
                                nCharactersFound += nContentLength;
                                bAtParagraphBreak = false;

                                Verify.IsTrue(nCharactersFound <= m_nLength.Value);
                                if (nCharactersFound == m_nLength.Value &&
                                    e.Offset + e.Length != nArticleOffset + m_nLength.Value)
                                {
                                    visitor.Cancel();
                                }
                            }
                        }
                    };
                    visitor.FoundContentEnd += (sender, e) =>
                    {
                        if (nCharactersFound != m_nLength.Value ||
                            e.Offset + e.Length == nArticleOffset + m_nLength.Value)
                        {
                            if (bAtParagraphBreak == false && settings != null && settings.ParagraphEnd != null)
                            {
                                listRichText.AddRange(settings.ParagraphEnd);
                                bAtParagraphBreak = true;
                            }

                            if (nCharactersFound == m_nLength.Value)
                            {
                                visitor.Cancel();
                            }
                        }
                    };
                    visitor.Visit(articleElement, state);
                }
            }

            return listRichText.AsReadOnly();
        }

        #endregion // Protected methods
    }
}
