using System.Threading.Tasks;

namespace Lorvinix.Mobile.Accounts
{
    /// <summary>
    /// The device's registration with the push and usage-event services; each platform supplies its own.
    /// </summary>
    public abstract class DeviceManager
    {
        /// <summary>
        /// The device's registration id; null until it has registered.
        /// </summary>
        public abstract string RegistrationId { get; }

        public abstract Task Register();
    }
}
