using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Lorvinix.Mobile.Accounts.Android
{
    /// <summary>
    /// The accounts the apps of this device have signed in with: the application name and user id of each,
    /// one line in a file under the local application data (the rest of an account is not kept).
    /// </summary>
    public sealed class AndroidAccountStore : IAccountStore
    {
        private readonly string m_path;

        public AndroidAccountStore()
        {
            m_path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvinix", "Accounts");
        }

        public ReadOnlyCollection<UserAccount> GetUserAccounts(string applicationName)
        {
            return ReadAccounts().Where(x => x.ApplicationName == applicationName).ToList().AsReadOnly();
        }

        public void AddOrUpdateUserAccount(UserAccount userAccount)
        {
            var accounts = ReadAccounts().Where(x => x.ApplicationName != userAccount.ApplicationName || x.UserId != userAccount.UserId).ToList();
            accounts.Add(userAccount);
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            File.WriteAllLines(m_path, accounts.Select(x => x.ApplicationName + "\t" + x.UserId));
        }

        private UserAccount[] ReadAccounts()
        {
            if (!File.Exists(m_path))
                return new UserAccount[0];
            return File.ReadAllLines(m_path)
                .Select(line => line.Split('\t'))
                .Where(fields => fields.Length == 2)
                .Select(fields => new UserAccount { ApplicationName = fields[0], UserId = int.Parse(fields[1]) })
                .ToArray();
        }
    }
}
