/*
 * Holds one process-wide configuration assembly name. It is set once through
 * RegisterConfigurationAssembly, reads return null until then, and a second non-null registration
 * throws InvalidOperationException.
 */
using System;
using System.Reflection;

namespace Sytato.Utility.Platform
{
    public static class ConfigurationLocator
    {
        private static AssemblyName s_assemblyName;

        public static void RegisterConfigurationAssembly(AssemblyName assemblyName)
        {
            ConfigurationAssemblyName = assemblyName;
        }

        public static AssemblyName ConfigurationAssemblyName
        {
            get { return s_assemblyName; }
            private set
            {
                // Registering null leaves the field null, so a later registration still succeeds.
                if (s_assemblyName != null)
                    throw new InvalidOperationException("assemblyName can only be registered once.");

                s_assemblyName = value;
            }
        }
    }
}
