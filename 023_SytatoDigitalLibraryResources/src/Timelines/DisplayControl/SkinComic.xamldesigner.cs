using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// The Comic Skin for the timeline control.
    /// </summary>
    public partial class SkinComic : ResourceDictionary
    {
        public static readonly string Name = "Comic";

        public SkinComic()
        {
            // InitializeComponent loads this skin's XAML entries. Without it the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
