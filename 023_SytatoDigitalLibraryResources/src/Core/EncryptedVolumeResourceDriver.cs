using System;
using System.Collections.Generic;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using JetBrains.Annotations;

namespace Sytato.DigitalLibrary.Resources.Core
{
    /// <summary>
    /// Base class for Sytato resource drivers that handle encrypted resource volume formats.
    /// </summary>
    /// <remarks>
    /// This type is generally for internal use. You should only extend this type if you are writing a new native Sytato resource driver.
    /// </remarks>
    public abstract class EncryptedVolumeResourceDriver : StandardResourceDriver
    {
        /// <summary>
        /// Creates a specific resource core instance from the provided encrypted resource volume.
        /// </summary>
        /// <param name="volume">Encrypted resource volume instance.</param>
        /// <returns>Resource core instance.</returns>
        [NotNull]
        protected abstract ResourceCore CreateSpecificResourceCore(EncryptedVolume volume);

        /// <summary>
        /// Gets the valid driver versions for this resource driver.
        /// </summary>
        protected abstract string[] ValidDriverVersions { get; }

        /// <summary>
        /// Initializes a new instance of the EncryptedVolumeResourceDriver class using the provided manager instances.
        /// </summary>
        /// <param name="resourceManager">Resource manager instance.</param>
        /// <param name="licenseManager">License manager instance.</param>
        protected EncryptedVolumeResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
            : base(resourceManager, licenseManager)
        {
        }

        /// <summary>
        /// Creates a resource core instance for the resource located at the specified path.
        /// </summary>
        /// <param name="strPath">Path to resource.</param>
        /// <param name="strResourceId">Resource identifier.</param>
        /// <param name="strResourceVersion">Resource version.</param>
        /// <param name="state">Work state.</param>
        /// <returns>Resource core instance or <see langword="null" /> if the resource location is not supported by the type.</returns>
        protected override ResourceCore CreateResourceCore(string strPath, string strResourceId, string strResourceVersion, IWorkState state)
        {
            // TryOpen can return null, for example when the path is not a volume this license
            // manager can open. The null case is handled in the check below.
            var volume = EncryptedVolume.TryOpen(this.LicenseManager, strPath);
            // The volume is handed to this scope. Cancel is reached only after a core has been
            // built, so every path that returns null leaves the scope uncanceled.
            using (var cleanup = Scope.Create(volume))
            {
                // Both the volume's driver name and its driver version must match this driver.
                // Otherwise another driver may own the file.
                if (volume != null && CanReadResourceVersion(volume))
                {
                    // A null ID or version acts as a wildcard. A non-null value must equal the
                    // volume's value exactly.
                    if (strResourceId == null || strResourceId == volume.ResourceId)
                    {
                        if (strResourceVersion == null || strResourceVersion == volume.ResourceVersion)
                        {
                            try
                            {
                                var result = CreateSpecificResourceCore(volume);
                                // This must follow creation. If CreateSpecificResourceCore throws,
                                // Cancel is never reached.
                                cleanup.Cancel();
                                return result;
                            }
                            catch (ResourceFailureException e)
                            {
                                // Only ResourceFailureException is logged and turned into a null
                                // result. Any other exception propagates to the caller.
                                Log.Error("Error creating {0} resource core for volume {1}: {2}", this.GetType(), strPath, e);
                            }
                        }
                    }
                }
            }

            // Null tells the caller this driver does not support the location.
            return null;
        }

        /// <summary>
        /// Safely enumerates the individual resource content files at the specified path for this driver.
        /// </summary>
        /// <param name="strPath">Path to resource content.</param>
        /// <returns>List of resource content file paths or <see langword="null" /> if resource content is not supported.</returns>
        protected sealed override ResourceFiles? GetResourceFiles(string strPath)
        {
            // Unlike CreateResourceCore, this always disposes the volume. The ID and version are
            // read before that happens.
            using (var volume = EncryptedVolume.TryOpen(this.LicenseManager, strPath))
            {
                if (volume != null && CanReadResourceVersion(volume))
                {
                    // The volume path is the only content file listed.
                    return new ResourceFiles(volume.ResourceId, volume.ResourceVersion, ListUtility.AsReadOnly<string>(new[] { strPath }));
                }
            }

            return null;
        }

        /// <summary>
        /// Array.IndexOf compares strings with ordinal, case-sensitive equality, so the version
        /// must match character for character.
        /// </summary>
        internal bool CanReadResourceVersion(EncryptedVolume volume)
        {
            // ReSharper disable SimplifyConditionalTernaryExpression
            return volume != null ? this.Names.Contains(volume.ResourceDriverName) && Array.IndexOf(ValidDriverVersions, volume.ResourceDriverVersion) >= 0 : false;
            // ReSharper restore SimplifyConditionalTernaryExpression
        }

        private static readonly Logger Log = LogManager.GetLogger("EncryptedVolumeResourceDriver");
    }
}
