using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// The Minimal Skin for the timeline control.
    /// </summary>
    public partial class SkinMinimal : ResourceDictionary
    {
        public static readonly string Name = "Minimal";

        public SkinMinimal()
        {
            // InitializeComponent loads this skin's XAML entries. Without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
