/*
 * Immutable pair of a platform name and version string, set once in the constructor. Neither
 * argument is checked, so either may be null.
 */
namespace Sytato.DigitalLibrary
{
    public sealed class UpdateManagerPlatform
    {
        private readonly string m_name;
        private readonly string m_version;

        public UpdateManagerPlatform(string name, string version)
        {
            m_name = name;
            m_version = version;
        }

        public string Name { get { return m_name; } }
        public string Version { get { return m_version; } }
    }
}
