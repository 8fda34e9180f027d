/*
 * Backs a XAML-defined WPF resource dictionary and offers a static label that can be read without
 * creating an instance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Interaction logic for SkinThin.xaml
    /// </summary>
    public partial class SkinThin : ResourceDictionary
    {
        public SkinThin()
        {
            // Loads the XAML entries into this dictionary.
            InitializeComponent();
        }

        public static readonly string Name = @"Thin";
    }
}
