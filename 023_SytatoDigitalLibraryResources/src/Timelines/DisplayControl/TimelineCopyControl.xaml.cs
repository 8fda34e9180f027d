/*
 * Copy control for a timeline: hands the timeline element to ContentCopyControlBase, then loads
 * its XAML-defined content.
 */
using System.Windows;
using Sytato.Utility.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Interaction logic for TimelineCopyControl.xaml
    /// </summary>
    public partial class TimelineCopyControl : ContentCopyControlBase
    {
        public TimelineCopyControl(FrameworkElement elemTimeline)
            : base(elemTimeline)
        {
            InitializeComponent();
        }
    }
}
