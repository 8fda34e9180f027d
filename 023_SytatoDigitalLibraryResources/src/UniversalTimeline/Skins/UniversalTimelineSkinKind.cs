namespace Sytato.DigitalLibrary.Resources.UniversalTimeline.Skins
{
    /// <summary>
    /// The skins of the Universal Timeline.
    /// </summary>
    public enum UniversalTimelineSkinKind
    {
        Cartoon,
    }
}
