/*
 * At startup, sets the Enabled value to 1 under the current user's Software\Lorvinix4\Logging
 * registry key, but only if that key already exists, and then continues normal WPF startup.
 */
using Microsoft.Win32;
using System.Windows;

namespace FenteRo
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            using (RegistryKey loggingKey = Registry.CurrentUser.OpenSubKey(@"Software\Lorvinix4\Logging", true))
            {
                // OpenSubKey returns null when the key is absent, so the key is never created
                // here.
                if (loggingKey != null)
                {
                    // Set Enabled to 1 for other processes which might wish to check it.
                    if (!Equals(loggingKey.GetValue("Enabled"), 1))
                        loggingKey.SetValue("Enabled", 1);
                }
            }

            base.OnStartup(e);
        }
    }
}
