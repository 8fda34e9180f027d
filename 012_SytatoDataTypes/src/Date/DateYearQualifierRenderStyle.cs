namespace Sytato.DataTypes.Date
{
    /// <summary>
    /// RenderAll is 0 and therefore the default style.
    /// </summary>
    public enum DateYearQualifierRenderStyle
    {
        RenderAll,
        RenderBc,
        RenderNone,

        // The renderer's name for RenderAll: the era is always shown.
        RenderAd = RenderAll
    }
}
