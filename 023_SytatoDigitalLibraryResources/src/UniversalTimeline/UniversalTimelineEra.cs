using Sytato.DataTypes.Date;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.UniversalTimeline{// <summary>
/// Information about a single era that applies to one automatically connected universal timeline event,
/// paired with the <see cref="UniversalTimelineEventInfo"/> it pertains to.
/// </summary>
[ObjectiveCVisible]
public sealed class UniversalTimelineEra{// <summary>The name for the group of eras from which this one comes.</summary>
/// <summary>
/// Immutable value holder; the constructor is internal, so only this assembly creates instances.
/// </summary>
private readonly string m_eraGroup;// <summary>The title of the place in the timeline where this era matched.</summary>
private readonly string m_title;// <summary>The date reference.</summary>
private readonly DateReferenceRange m_dateReference;// <summary>
/// Constructor.
/// </summary>
internal UniversalTimelineEra(string eraGroup,string title,DateReferenceRange dateReference){m_eraGroup=eraGroup;m_title=title;m_dateReference=dateReference;}// <summary>The name for the group of eras from which this one comes.</summary>
public string EraGroup{get{return m_eraGroup;}}// <summary>The title of the place in the timeline where this era matched.</summary>
public string Title{get{return m_title;}}// <summary>The date.</summary>
/// <summary>
/// The property is named after its type, DateReferenceRange, but it returns the stored range for
/// this era.
/// </summary>
public DateReferenceRange DateReferenceRange{get{return m_dateReference;}}}}
