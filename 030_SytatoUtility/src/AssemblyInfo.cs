using System.Reflection;

#if PLATFORM_ANDROID
[assembly: AssemblyTitle("Sytato ReadApp Utility for Android")]
[assembly: AssemblyProduct("Sytato ReadApp Utility for Android")]
#else
[assembly: AssemblyTitle("Sytato ReadApp Utility for iOS")]
[assembly: AssemblyProduct("Sytato ReadApp Utility for iOS")]
#endif

[assembly: AssemblyDescription("Library of platform agnostic utility functions.")]
[assembly: AssemblyCompany("Torbevex")]
[assembly: AssemblyCopyright("Copyright © Torbevex Corporation")]

[assembly: AssemblyVersion("9.99.0.0")]
[assembly: AssemblyFileVersion("9999.9.9.0")]


// GenerateAssemblyInfo is off for this file, so the csproj InternalsVisibleTo item is not emitted; the tests need it.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Sytato.Utility.Tests")]
