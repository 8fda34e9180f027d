using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// The Classic Skin for the timeline control.
    /// </summary>
    public partial class SkinClassic : ResourceDictionary
    {
        public static readonly string Name = "Classic";

        public SkinClassic()
        {
            // InitializeComponent loads this skin's XAML entries. Without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
