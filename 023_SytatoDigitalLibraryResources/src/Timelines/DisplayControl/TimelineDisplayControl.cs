namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    using System.Windows.Controls;

    /// <summary>
    /// The WPF control of a timeline display, in its plainest form: a content control over the display model, which
    /// the skins' templates present.
    /// </summary>
    public sealed class TimelineDisplayControl : ContentControl
    {
        public TimelineDisplayControl(TimelineResourceDisplayModel model)
        {
            DataContext = model;
            Content = model;
        }
    }
}
