namespace Sytato.Utility.Platform
{
  /// <summary>
  /// Creates implementations of platform services.
  /// </summary>
  internal static class PlatformServicesFactory
  {
    /// <summary>
    /// Creates platform services based on the current operating environment.
    /// </summary>
    /// <returns>The created platform services.</returns>
    public static PlatformServices Create()
    {
      // Always the default implementation; there is no environment detection.
      return new DefaultPlatformServices();
    }
  }
}
