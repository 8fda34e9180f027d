using System;
using System.IO;
using System.Threading.Tasks;
using Lorvinix.Mobile.Android;

namespace Lorvinix.Mobile.Accounts.Android
{
    /// <summary>
    /// The device's registration id: a UUID made at the first registration and kept in a file under the local
    /// application data (there is no push notification service here to hand one out).
    /// </summary>
    public sealed class AndroidDeviceManager : DeviceManager
    {
        private readonly string m_path;
        private string m_registrationId;

        public AndroidDeviceManager()
        {
            m_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvinix", "DeviceId");
        }

        public override string RegistrationId
        {
            get { return m_registrationId; }
        }

        public override Task Register()
        {
            var uuid = File.Exists(m_path) ? UuidUtility.TryReadFromFile(m_path) : null;
            if (uuid == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(m_path));
                UuidUtility.WriteToFile(m_path, Guid.NewGuid().ToString());
                uuid = UuidUtility.TryReadFromFile(m_path);
            }
            m_registrationId = uuid?.ToString();
            return Task.CompletedTask;
        }
    }
}
