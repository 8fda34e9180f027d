/*
 * Extension methods that pass through to Assembly's own GetType and GetTypes. Inside each body the
 * call binds to the instance method, because C# prefers instance members over extension methods,
 * so nothing recurses.
 */
using System;
using System.Reflection;

namespace Sytato.Utility
{
	public static class AssemblyUtility
	{
		public static Type GetType( this Assembly assembly, string name, bool throwOnError, bool ignoreCase )
		{
			return assembly.GetType(name, throwOnError, ignoreCase);
		}

		public static Type GetType(this Assembly assembly, string name, bool throwOnError)
		{
			return assembly.GetType(name, throwOnError);
		}

		public static Type[] GetTypes( this Assembly assembly )
		{
			return assembly.GetTypes();
		}
	}
}
