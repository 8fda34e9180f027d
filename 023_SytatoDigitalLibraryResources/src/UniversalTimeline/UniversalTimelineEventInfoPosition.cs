namespace Sytato.DigitalLibrary.Resources.UniversalTimeline{// <summary>
/// Information about an automatically connected universal timeline event, paired with the
/// <see cref="ResourcePosition"/> it pertains to.
/// </summary>
public class UniversalTimelineEventInfoPosition{// <summary>The position.</summary>
private readonly ResourcePosition m_resourcePosition;// <summary>The timeline event info.</summary>
private readonly UniversalTimelineEventInfo m_eventInfo;// <summary>Constructor.</summary>
/// <summary>
/// The arguments are stored without null checks, and the pairing is immutable after construction.
/// </summary>
public UniversalTimelineEventInfoPosition(ResourcePosition resourcePosition,UniversalTimelineEventInfo eventInfo){m_resourcePosition=resourcePosition;m_eventInfo=eventInfo;}// <summary>The position.</summary>
public ResourcePosition Position{get{return m_resourcePosition;}}// <summary>The timeline event info.</summary>
public UniversalTimelineEventInfo EventInfo{get{return m_eventInfo;}}}}
