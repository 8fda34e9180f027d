using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// The Graffiti Skin for the timeline control.
    /// </summary>
    public partial class SkinGraffiti : ResourceDictionary
    {
        public static readonly string Name = "Graffiti";

        public SkinGraffiti()
        {
            // InitializeComponent loads this skin's XAML entries. Without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
