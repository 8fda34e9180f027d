/*
 * Builds a ResourceDictionary whose Source is the pack URI of the XAML theme that matches the
 * requested MediaResourceTheme, so it can be merged into resources at run time.
 */
using System;
using System.Windows;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Resources.Media.Display
{
    /// <summary>
    /// Loads theme resources at run-time
    /// </summary>
    internal static class MediaResourceThemes
    {
        public static ResourceDictionary GetTheme(MediaResourceTheme theme)
        {
            var retval = new ResourceDictionary();
            switch (theme)
            {
                case MediaResourceTheme.Light:
                    retval.Source = PackUriUtility.CreateForApplication("Sytato.DigitalLibrary.Resources.Media;component/Display/themes/Light.xaml");
                    break;
                case MediaResourceTheme.Dark:
                    retval.Source = PackUriUtility.CreateForApplication("Sytato.DigitalLibrary.Resources.Media;component/Display/themes/Dark.xaml");
                    break;
                default:
                    // Any value other than Light or Dark, such as an undefined cast integer,
                    // throws instead of returning an empty dictionary.
                    throw new ArgumentOutOfRangeException("theme");
            }

            return retval;
        }
    }
}
