using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.LiteraryTyping
{
	#region LiteraryTypingResourceDriver
	/// <summary>
	/// Represents the literary typing driver that provides text classification and hierarchical structure of text.
	/// </summary>
	public sealed class LiteraryTypingResourceDriver : EncryptedVolumeResourceDriver
	{
		/// <summary>
		/// Creates a new literary typing resource driver instance.
		/// </summary>
		/// <param name="resourceManager"> The resource manager.</param>
		/// <param name="licenseManager"> The license manager.</param>
		public LiteraryTypingResourceDriver(ResourceManager resourceManager, LicenseManager licenseManager)
			: base(resourceManager, licenseManager)
		{
		}

		/// <summary>
		/// Gets the internal driver name which should be a unique name indentifying the 
		/// driver. It is in English and is designed to be non-localizable.
		/// </summary>
		public override string InternalName { get { return DriverName; } }

		/// <summary>
		/// Gets a unique name indentifying the driver in English. It is designed to be non-localizable.
		/// </summary>
		public override ReadOnlyCollection<string> Names { get { return Sytato.Utility.ListUtility.CreateReadOnlyCollection(DriverName); } }

		/// <summary>
		/// Creates a method to open the given volume as a service provider instance.
		/// </summary>
		/// <param name="volume">The volume to open. It has been verified to have the extension associated with the driver.</param>
		/// <returns>
		/// A service provider instance or <see langword="null"/> if the volume is recognized as belonging to the driver, but 
		/// is specifically unsuitable for service provider purposes (such as when the user abandons the operation). When 
		/// reporting failures to open volumes that the driver itself intended to open, please use the appropriate 
		/// exception mechanism (for example, <see cref="InvalidLicenseException"/>, <see cref="InvalidPublicKeyException"/>, 
		/// <see cref="IncompatibleDriverVersionException"/>, <see cref="VolumeException{TVolume}"/>,
		/// <see cref="NotSupportedException"/>) or return <see langword="null"/>. This will prevent the larger
		/// system from trying multiple drivers to find one that can handle the volume.
		/// </returns>
		protected override ResourceCore CreateSpecificResourceCore(EncryptedVolume volume)
		{
			// Each opened volume gets its own core; this driver never returns null from here.
			return new LiteraryTypingResourceCore(volume);
		}

		/// <summary>
		/// This is the metadata version that is being exported by this driver when it 
		/// creates metadata.
		/// </summary>
		public override string ExportedMetadataVersion { get { return DriverMetadataVersion; } }

		/// <summary>
		/// The file extensions for files that this driver will attempt to handle, in wildcard form.
		/// Such as "*.ext", "*.ext1", etc.
		/// </summary>
		protected override IEnumerable<string> Extensions
		{
			get 
			{
				yield return c_strExtension;
			}
		}

		/// <summary>
		/// Gets the set of valid driver versions supported by the library. The driver
		/// versions supported should directly correspond to the file format changes that the driver
		/// supports.
		/// </summary>
		protected override string[] ValidDriverVersions
		{
			get { return DriverVersions; }
		}

		#region Private Members

		private const string DriverName = "LiteraryTyping";
		/// <summary>
		/// Only volumes built for this driver version are accepted; a new file format needs a new
		/// entry here.
		/// </summary>
		private readonly string[] DriverVersions = new string[] { "2009-06-17T01:00:00Z" };
		/// <summary>
		/// Same metadata version as the lemma list driver, independent of the driver version above.
		/// </summary>
		private const string DriverMetadataVersion = "2009-01-01T00:00:00Z";

		/// <summary>
		/// Wildcard pattern, so it keeps the leading "*."; files with other extensions are not
		/// offered to this driver.
		/// </summary>
		private const string c_strExtension = "*.lbxlty";

		#endregion
	}
	#endregion
}
