/*
 * A development-tool choice that lets the user pick a service endpoint kind from a fixed list,
 * kept through the settings provider. The first selection is the provider's stored kind, or the
 * first list entry if none is stored. Changing the selection stores the new kind and then asks for
 * an app restart.
 */
using System.Collections.ObjectModel;
using Sytato.Utility;
using MvvmCross.Platform;

namespace Lorvinix.Mobile.ViewModels.DevelopmentTools
{
    public sealed class ServiceEndpointViewModel : ChoiceDevelopmentToolViewModel
    {
        readonly DeviceSettingsServiceEndpointKindProvider m_serviceEndpointKindProvider;
        readonly ReadOnlyCollection<string> m_serviceTypes;
        string m_selectedServiceType;

        public ServiceEndpointViewModel(DeviceSettingsServiceEndpointKindProvider serviceEndpointKindProvider)
            : base("Service endpoint")
        {
            m_serviceEndpointKindProvider = serviceEndpointKindProvider;
            m_serviceTypes = ListUtility.AsReadOnly(new[] { "Secure", "Beta", "Internal", "Test", "Debug" });
            // A null from GetKind selects "Secure". A stored value outside the list is kept as it
            // is.
            m_selectedServiceType = m_serviceEndpointKindProvider.GetKind() ?? m_serviceTypes[0];
        }

        public override ReadOnlyCollection<string> Items { get { return m_serviceTypes; } }

        public override string SelectedItem
        {
            get { return m_selectedServiceType; }
            set
            {
                if (SetPropertyField(SelectedItemProperty, value, ref m_selectedServiceType))
                {
                    m_serviceEndpointKindProvider.SetKind(value);
                    // Restart is not awaited, so the setter returns while the alert is still
                    // showing.
                    Restart();
                }
            }
        }

        /// <summary>
        /// The restart runs only after the alert's task completes, so the user sees the message
        /// first.
        /// </summary>
        async void Restart()
        {
            await Mvx.Resolve<IUserInteraction>().AlertAsync("The app must be restarted.", string.Empty, "OK");
            Mvx.Resolve<IApplicationUtilityService>().RestartApp();
        }
    }
}
