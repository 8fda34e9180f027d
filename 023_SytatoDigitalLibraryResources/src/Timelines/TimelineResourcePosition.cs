/*
 * Records where a reader is within a timeline resource, and lets such positions be saved, compared
 * and sorted. A position is either a fit-all view or a date view. A date view is given by a
 * displayed date range, by a start date with a zoom in days per pixel, by a start date with an
 * event position, or by a zoom alone. Every public constructor funnels into one private
 * constructor that stores whichever parts apply and leaves the rest null. Equality, hashing,
 * saving and ordering all branch on which parts are null, and ordering is only defined between
 * positions of the same resource.
 */
namespace Sytato.DigitalLibrary.Resources.Timelines {
    using Sytato.DigitalLibrary.Resources.Core;
    using Sytato.DigitalLibrary.Resources.Timelines.DisplayControl;
    using Sytato.Utility;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml;

    [ObjectiveCVisible]
    public sealed class TimelineResourcePosition : ResourcePosition, IEquatable<TimelineResourcePosition>, IComparable<TimelineResourcePosition>, IComparable {
        readonly TimelineResource m_resource;
        readonly TimelineResourcePositionType m_type;
        readonly TimelineDate m_tdtDisplayedDates;
        readonly BiblicalDate m_bdtStartDate;
        /// <summary>
        /// Set only by the constructors that take days per pixel; null otherwise.
        /// </summary>
        readonly double? m_fDaysPerPixel;
        /// <summary>
        /// Event indexes within the timeline; the first entry also picks the display article.
        /// </summary>
        readonly ReadOnlyCollection<int> m_collEventPosition;

        /// <summary>
        /// A fit-all position with no dates, zoom or events.
        /// </summary>
        public TimelineResourcePosition(TimelineResource resource) : this(resource, TimelineResourcePositionType.FitAll, null, null, null, null) { }

        public TimelineResourcePosition(TimelineResource resource, double fDaysPerPixel) : this(resource, TimelineResourcePositionType.Date, null, null, fDaysPerPixel, null) { }

        public TimelineResourcePosition(TimelineResource resource, TimelineDate tdtDisplayedDates) : this(resource, TimelineResourcePositionType.Date, tdtDisplayedDates) { }

        /// <summary>
        /// The chained constructor runs first, so a null resource is reported before a null date.
        /// FitAll may be paired with a single date, but not with a span.
        /// </summary>
        public TimelineResourcePosition(TimelineResource resource, TimelineResourcePositionType type, TimelineDate tdtDisplayedDates)
            : this(resource, type, tdtDisplayedDates, null, null, null) {
            if(tdtDisplayedDates == null) {
                throw new ArgumentNullException("tdtDisplayedDates");
            }
            if(type == TimelineResourcePositionType.FitAll && tdtDisplayedDates.Type == DateType.Span) {
                throw new ArgumentException("Cannot specify both DateType=Span and TimelineResourcePositionType=FitAll");
            }
        }

        public TimelineResourcePosition(TimelineResource resource, BiblicalDate bdtStartDate, double fDaysPerPixel) : this(resource, TimelineResourcePositionType.Date, null, bdtStartDate, fDaysPerPixel, null) {
            if(bdtStartDate == null) {
                throw new ArgumentNullException("bdtStartDate");
            }
        }

        /// <summary>
        /// Leaves the zoom null. CompareTo relies on a start-dated position having either this
        /// event position or a zoom.
        /// </summary>
        public TimelineResourcePosition(TimelineResource resource, BiblicalDate bdtStartDate, ReadOnlyCollection<int> collEventPosition) : this(resource, TimelineResourcePositionType.Date, null, bdtStartDate, null, collEventPosition) {
            if(bdtStartDate == null) {
                throw new ArgumentNullException("bdtStartDate");
            }
            if(collEventPosition == null) {
                throw new ArgumentNullException("collEventPosition");
            }
        }

        /// <summary>
        /// Every public constructor ends here; the base receives the resource before this null
        /// check runs.
        /// </summary>
        TimelineResourcePosition(TimelineResource resource, TimelineResourcePositionType type, TimelineDate tdtDisplayedDates, BiblicalDate bdtStartDate, double? fDaysPerPixel, ReadOnlyCollection<int> collEventPosition)
            : base(resource) {
            if(resource == null) {
                throw new ArgumentNullException("resource");
            }
            m_resource = resource;
            m_type = type;
            m_tdtDisplayedDates = tdtDisplayedDates;
            m_bdtStartDate = bdtStartDate;
            m_fDaysPerPixel = fDaysPerPixel;
            m_collEventPosition = collEventPosition;
        }

        public TimelineResourcePositionType PositionType {
            get {
                return m_type;
            }
        }

        public TimelineDate DisplayedDates {
            get {
                return m_tdtDisplayedDates;
            }
        }

        public BiblicalDate StartDate {
            get {
                return m_bdtStartDate;
            }
        }

        public double? DaysPerPixel {
            get {
                return m_fDaysPerPixel;
            }
        }

        public ReadOnlyCollection<int> EventPosition {
            get {
                return m_collEventPosition;
            }
        }

        /// <summary>
        /// The first event index selects the article. Positions without events fall back to the
        /// resource's first display article.
        /// </summary>
        public override ResourceDisplayArticle DisplayArticle {
            get {
                if(m_collEventPosition == null) {
                    return m_resource.FirstDisplayArticle;
                }
                return new StandardResourceDisplayArticle(m_resource, m_collEventPosition[0]);
            }
        }

        public override ResourceContentsEntry ContentsEntry {
            get {
                return null;
            }
        }

        /// <summary>
        /// Taken from DisplayArticle, so it follows the same choice between the event article and
        /// the first article.
        /// </summary>
        public override ResourceTextRange TextRange {
            get {
                return DisplayArticle.TextRange;
            }
        }

        public override int? IndexedOffset {
            get {
                return null;
            }
        }

        /// <summary>
        /// Writes the resource ID and the type, then each optional part only when it is set, so the
        /// saved text shows which parts the position has. XmlConvert writes the zoom
        /// culture-invariantly, for example 0.5 stays 0.5 whatever the locale.
        /// </summary>
        public override string SaveToString() {
            ParametersDictionaryBuilder pdb = new ParametersDictionaryBuilder();

            pdb.Add("", m_resource.ResourceId);
            pdb.Add("PositionType", m_type.ToString());
            if(m_tdtDisplayedDates != null) {
                pdb.Add("DisplayedDates", m_tdtDisplayedDates.ToString(TimelineDateFormat.Long));
            }
            if(m_bdtStartDate != null) {
                pdb.Add("StartDate", m_bdtStartDate.ToString(BiblicalDateFormat.Long));
            }
            if(m_fDaysPerPixel != null) {
                pdb.Add("DaysPerPixel", XmlConvert.ToString(m_fDaysPerPixel.Value));
            }
            if(m_collEventPosition != null) {
                pdb.Add("EventPosition", SaveEventPositionToString());
            }
            return pdb.ToParametersDictionary().ToString();
        }

        public override bool Equals(object obj) {
            return Equals(obj as TimelineResourcePosition);
        }

        /// <summary>
        /// Mirrors the null checks in Equals, so unset parts add nothing. The event position is
        /// hashed through its saved string, because the collection object itself would hash by
        /// reference and give equal sequences different codes.
        /// </summary>
        public override int GetHashCode() {
            List<int> lstHash = new List<int>();
            lstHash.Add(m_resource.GetHashCode());
            lstHash.Add(m_type.GetHashCode());
            if(m_tdtDisplayedDates != null) {
                lstHash.Add(m_tdtDisplayedDates.GetHashCode());
            }
            if(m_bdtStartDate != null) {
                lstHash.Add(m_bdtStartDate.GetHashCode());
            }
            if(m_fDaysPerPixel != null) {
                lstHash.Add(m_fDaysPerPixel.GetHashCode());
            }
            if(m_collEventPosition != null) {
                lstHash.Add(SaveEventPositionToString().GetHashCode());
            }
            return HashCodeUtility.CombineHashCodes(lstHash.ToArray());
        }

        /// <summary>
        /// Any position that is not a timeline position becomes null here, so it compares as
        /// unequal.
        /// </summary>
        public override bool Equals(ResourcePosition other) {
            return Equals(other as TimelineResourcePosition);
        }

        public override int CompareTo(ResourcePosition other) {
            return CompareTo(other as TimelineResourcePosition);
        }

        #region IEquatable<TimelineResourcePosition> Members

        /// <summary>
        /// Resources match by ID, not by instance. The two event-position clauses make null equal
        /// only to null and otherwise compare element by element. The lifted nullable comparison of
        /// the zoom likewise treats two nulls as equal.
        /// </summary>
        public bool Equals(TimelineResourcePosition other) {
            if(other != null &&
                    m_resource.ResourceId == other.Resource.ResourceId &&
                    m_type == other.m_type &&
                    m_tdtDisplayedDates == other.m_tdtDisplayedDates &&
                    m_bdtStartDate == other.m_bdtStartDate &&
                    m_fDaysPerPixel == other.m_fDaysPerPixel &&
                    (m_collEventPosition == null) == (other.m_collEventPosition == null) &&
                    (m_collEventPosition == null || m_collEventPosition.SequenceEqual(other.m_collEventPosition))) {
                return true;
            } else {
                return false;
            }
        }

        #endregion

        #region IComparable<TimelineResourcePosition> Members

        /// <summary>
        /// Orders fit-all positions before date positions, then orders by date. When a displayed
        /// range and a start date fall on the same day, the range sorts after; for example, a range
        /// starting on the same day as another position's start date gives 1. Positions of
        /// different resources cannot be ordered and throw.
        /// </summary>
        public int CompareTo(TimelineResourcePosition other) {
            if(m_resource.ResourceId != other.m_resource.ResourceId) {
                throw new ArgumentException();
            }
            int nResult;

            if(m_type == other.m_type) {
                // Fit-all positions carry at most a single date. One without a date sorts before
                // one with a date.
                if(m_type == TimelineResourcePositionType.FitAll) {
                    if(m_tdtDisplayedDates != null && other.m_tdtDisplayedDates != null) {
                        nResult = m_tdtDisplayedDates.StartDate.CompareTo(other.m_tdtDisplayedDates.StartDate);
                    } else if(m_tdtDisplayedDates != null) {
                        nResult = 1;
                    } else if(other.m_tdtDisplayedDates != null) {
                        nResult = -1;
                    } else {
                        nResult = 0;
                    }
                } else {
                    if(m_tdtDisplayedDates != null) {
                        if(other.m_tdtDisplayedDates != null) {
                            // Both positions have ranges, so TimelineDate's own ordering decides.
                            nResult = m_tdtDisplayedDates.CompareTo(other.m_tdtDisplayedDates);
                        } else if(other.m_bdtStartDate != null) {
                            nResult = m_tdtDisplayedDates.StartDate.CompareTo(other.m_bdtStartDate);
                            if(nResult == 0) {
                                nResult = 1;
                            }
                        } else {
                            nResult = 1;
                        }
                    } else {
                        if(m_bdtStartDate != null) {
                            if(other.m_tdtDisplayedDates != null) {
                                nResult = m_bdtStartDate.CompareTo(other.m_tdtDisplayedDates.StartDate);
                                if(nResult == 0) {
                                    nResult = -1;
                                }
                            } else if(other.m_bdtStartDate != null) {
                                nResult = m_bdtStartDate.CompareTo(other.m_bdtStartDate);
                                // Same start date: a position with events sorts before one with a
                                // zoom. Two positions with events compare element by element, and
                                // two without events compare their zoom.
                                if(nResult == 0) {
                                    if(m_collEventPosition != null) {
                                        if(other.m_collEventPosition != null) {
                                            nResult = EnumerableUtility.SequenceCompare(m_collEventPosition, other.m_collEventPosition);
                                        } else {
                                            nResult = -1;
                                        }
                                    } else {
                                        if(other.m_collEventPosition != null) {
                                            nResult = 1;
                                        } else {
                                            // Value is present here: a start date without an event
                                            // position only comes from the constructor that also
                                            // takes days per pixel.
                                            nResult = m_fDaysPerPixel.Value.CompareTo(other.m_fDaysPerPixel.Value);
                                        }
                                    }
                                }
                            } else {
                                nResult = 1;
                            }
                        } else {
                            // Neither dates nor a start date means the zoom-only constructor. Such
                            // a position sorts before any dated position, and compares zoom with
                            // another zoom-only position.
                            if(other.m_bdtStartDate != null) {
                                nResult = -1;
                            } else if(other.m_fDaysPerPixel != null) {
                                nResult = m_fDaysPerPixel.Value.CompareTo(other.m_fDaysPerPixel.Value);
                            } else {
                                nResult = -1;
                            }
                        }
                    }
                }
            } else if(m_type == TimelineResourcePositionType.FitAll) {
                nResult = -1;
            } else {
                nResult = 1;
            }
            return nResult;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// The non-generic comparison hands this instance to a shared helper.
        /// </summary>
        int IComparable.CompareTo(object obj) {
            return ComparableImpl.CompareToObject(this, obj);
        }

        #endregion

        #region operators

        public static bool operator ==(TimelineResourcePosition left, TimelineResourcePosition right) {
            return ObjectImpl.OperatorEquality(left, right);
        }

        public static bool operator !=(TimelineResourcePosition left, TimelineResourcePosition right) {
            return ObjectImpl.OperatorInequality(left, right);
        }

        public static bool operator <(TimelineResourcePosition left, TimelineResourcePosition right) {
            return ComparableImpl.OperatorLessThan(left, right);
        }

        public static bool operator >(TimelineResourcePosition left, TimelineResourcePosition right) {
            return ComparableImpl.OperatorGreaterThan(left, right);
        }

        public static bool operator <=(TimelineResourcePosition left, TimelineResourcePosition right) {
            return ComparableImpl.OperatorLessThanOrEqual(left, right);
        }

        public static bool operator >=(TimelineResourcePosition left, TimelineResourcePosition right) {
            return ComparableImpl.OperatorGreaterThanOrEqual(left, right);
        }

        #endregion

        /// <summary>
        /// Joins the event indexes with a vertical bar, so {3, 12} becomes 3|12. Both saving and
        /// hashing use this string.
        /// </summary>
        private string SaveEventPositionToString() {
            return StringUtility.Join(from x in m_collEventPosition select XmlConvert.ToString(x), "|");
        }
    }
}
