/*
 * Backs a WPF resource dictionary defined in XAML and exposes a fixed label for it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Sytato.DigitalLibrary.Resources.Timelines.DisplayControl
{
    /// <summary>
    /// Interaction logic for SkinInformal.xaml
    /// </summary>
    public partial class SkinInformal : ResourceDictionary
    {
        public SkinInformal()
        {
            // Fills this dictionary with the entries from its markup.
            InitializeComponent();
        }

        public static readonly string Name = @"Informal";
    }
}
