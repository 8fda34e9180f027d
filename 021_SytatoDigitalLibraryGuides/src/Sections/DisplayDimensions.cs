namespace Sytato.DigitalLibrary.Guides.Sections
{
    /// <summary>
    /// Whether a zoomable section renders flat or in three dimensions.
    /// </summary>
    public enum DisplayDimensions
    {
        TwoD,
        ThreeD
    }
}
