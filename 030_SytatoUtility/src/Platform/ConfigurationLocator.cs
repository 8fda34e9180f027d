using System;
using System.Reflection;

namespace Sytato.Utility.Platform
{
	/// <summary>
	/// Locates the configuration assembly and type.
	/// </summary>
	public static class ConfigurationLocator
	{
		/// <summary>
		/// Registers the name of the configuration assembly.
		/// </summary>
		public static void RegisterConfigurationAssembly( AssemblyName assemblyName )
		{
			// Throws InvalidOperationException on any second registration, even one with the same
			// name.
			ConfigurationAssemblyName = assemblyName;
		}

		/// <summary>
		/// Gets the name of the configuration assembly.
		/// </summary>
		public static AssemblyName ConfigurationAssemblyName
		{
			get
			{
				return s_assemblyName;
			}
			private set
			{
				// Registering null leaves the slot empty, so a later registration still succeeds.
				if( s_assemblyName != null )
				{
					throw new InvalidOperationException( "assemblyName can only be registered once." );
				}

				s_assemblyName = value;
			}
		}

		private static AssemblyName s_assemblyName;
	}
}
