/*
 * Loads two library assemblies on first use and exposes them as static properties, each built once
 * through its own Lazy wrapper around LibraryAssemblyLoader.Load.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Sytato.DataTypes;

public static class DataTypeAssemblies
{
   #region Library Assemblies
   /// <summary>
   /// A Lazy made from a factory alone is thread-safe, so Load runs at most once here, and an
   /// exception from it is cached and rethrown on every later access.
   /// </summary>
   private static readonly Lazy<Assembly> s_lazyInfoAssembly = new(() => LibraryAssemblyLoader.Load(
      "Sytato.DataTypes.Info",
      "Sytato.DataTypes.DataTypeInfo"));

   /// <summary>
   /// Only the first argument differs from the Info entry.
   /// </summary>
   private static readonly Lazy<Assembly> s_lazyMiscAssembly = new(() => LibraryAssemblyLoader.Load(
      "Sytato.DataTypes.Info.Misc",
      "Sytato.DataTypes.DataTypeInfo"));
   #endregion
   #region public Assembly Properties
   public static Assembly Info
   {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => s_lazyInfoAssembly.Value;
   }

   public static Assembly Misc
   {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get => s_lazyMiscAssembly.Value;
   }
   #endregion
}
