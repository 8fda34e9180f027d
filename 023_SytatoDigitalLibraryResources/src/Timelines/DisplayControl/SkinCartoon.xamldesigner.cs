using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// The Cartoon Skin for the timeline control.
    /// </summary>
    public partial class SkinCartoon : ResourceDictionary
    {
        public static readonly string Name = "Cartoon";

        public SkinCartoon()
        {
            // InitializeComponent loads this skin's XAML entries. Without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
