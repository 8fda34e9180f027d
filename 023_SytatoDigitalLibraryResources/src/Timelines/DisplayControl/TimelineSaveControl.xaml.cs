using System.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Interaction logic for TimelineSaveControl.xaml
    /// </summary>
    public partial class TimelineSaveControl : ContentCopyControlBase
    {
        public TimelineSaveControl(FrameworkElement elemTimeline) : base(elemTimeline)
        {
            // The element passes to the base first, as in the copy control.
            InitializeComponent();
        }
    }
}
