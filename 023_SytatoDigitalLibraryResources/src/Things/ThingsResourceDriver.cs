using Sytato.Utility.Threading;
using Sytato.Utility;

using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Core;

namespace Sytato.DigitalLibrary.Resources.Things
{
	/// <summary>
	/// Defines how resources for the BiblicalThings resource type are accessed and manipulated for usage by the Sytato DLS.
	/// </summary>
	/// <remarks>
	/// You should never instantiate a driver directly.  Instead you should call <see cref="ResourceManager.GetStorageAndDriver"/>.
	/// </remarks>
	public sealed class ThingsResourceDriver : EncryptedVolumeResourceDriver
	{
        //////////////////////////////////////////////////////////////////////
        #region Data Members

		private const string DriverName = "Things";
		/// <summary>
		/// This string is both the exported metadata version and the only entry in
		/// ValidDriverVersions, so changing it changes which existing files the driver accepts.
		/// </summary>
		private const string DriverMetadataVersion = "2009-10-16T12:00:00Z";
		/// <summary>
		/// Glob form "*.ext" as expected by Extensions.
		/// </summary>
		private const string c_strExtension = "*.lbsthg";
		/// <summary>
		/// Resources whose stored driver version is not in this array are treated as invalid by the
		/// base driver.
		/// </summary>
		readonly string[] DriverVersions = new[] { DriverMetadataVersion };
		
		//////////////////////////////////////////////////////////////////////
		#endregion Data Members

		//////////////////////////////////////////////////////////////////////
		#region Construction / Destruction

		public ThingsResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		//////////////////////////////////////////////////////////////////////
		#endregion Construction / Destruction

		//////////////////////////////////////////////////////////////////////
		#region Overrides

		/// <summary>
		/// Gets the name of the resource type handled by the driver.
		/// </summary>
		/// <value>The name of the resource type.</value>
		public override string Name
		{
			get
			{
				return DriverName;
			}
		}

		/// <summary>
		/// Creates the resource core corresponding to this driver.
		/// </summary>
		/// <param name="strPath">The path of the resource to create.</param>
		/// <param name="strResourceId">The resource id of the resource to create.</param>
		/// <param name="strResourceVersion">The metadata version of the resource to create.</param>
		/// <returns>A resource core for the specified resource.</returns>
		protected override ResourceCore CreateResourceCore(string strPath, string strResourceId, string strResourceVersion, IWorkState state)
		{
			return ThingsResourceCore.Create(this, LicenseManager, strPath, strResourceId, strResourceVersion, state);
		}

		/// <summary>
		/// Gets the current version of the metadata that is stored with the resources it creates.
		/// </summary>
		/// <value>The exported metadata version.</value>
		public override string ExportedMetadataVersion { get { return DriverMetadataVersion; } }

		/// <summary>
		/// Gets the file extensions of the resources handled by the driver.
		/// </summary>
		/// <value>The list of file extensions (in the form "*.ext").</value>
		protected override System.Collections.Generic.IEnumerable<string> Extensions
		{
			get
			{
				yield return c_strExtension;
			}
		}

		/// <summary>
		/// Returns the same array instance each time, so callers can modify its contents.
		/// </summary>
		protected override string[] ValidDriverVersions { get { return DriverVersions; } }

		//////////////////////////////////////////////////////////////////////
		#endregion Overrides
	}
}
