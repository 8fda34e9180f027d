/*
 * Backs a WPF resource dictionary loaded from its XAML and names it through a static read-only
 * string.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Interaction logic for SkinVibrant.xaml
    /// </summary>
    public partial class SkinVibrant : ResourceDictionary
    {
        public SkinVibrant()
        {
            // Loads the markup's resources into this dictionary.
            InitializeComponent();
        }

        public static readonly string Name = @"Vibrant";
    }
}
