namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Selects whether word-by-word data comes from a standard or reverse interlinear resource.
    /// </summary>
    public enum WordByWordResourceType
    {
        StandardResource,
        ReverseInterlinearResource,
        /// <summary>
        /// The verse model's name for a standard resource: its own text, tags and word numbers.
        /// </summary>
        ValueTextDescription = StandardResource
    }
}
