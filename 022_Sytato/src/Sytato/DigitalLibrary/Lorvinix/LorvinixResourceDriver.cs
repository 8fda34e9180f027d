using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.SearchEngine.Resource;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// Driver for Lorvinix books (".lbxlls"): the native engine opens the book file and gives its core data, resource id
	/// and version; the milestone indexes are kept in the driver's cache folder.
	/// </summary>
	public sealed class LorvinixResourceDriver : StandardResourceDriver
	{
		public LorvinixResourceDriver( ResourceManager resourceManager, LicenseManager licenseManager )
			: base( resourceManager, licenseManager )
		{
			Initialize();
		}

		/// <summary>
		/// Sets the native engine's home folder (Lorvinix Platform Services) to the folder of this assembly. Only the first
		/// call does anything.
		/// </summary>
		public static void Initialize()
		{
			lock ( s_lock )
			{
				if ( s_strHomeFolder != null )
					return;
				s_strHomeFolder = Path.GetDirectoryName( typeof( LorvinixResourceDriver ).Assembly.Location );
				Module1.SetHomeFolder( s_strHomeFolder );
			}
		}

		/// <summary>
		/// The native engine's home folder, once <see cref="Initialize"/> has run.
		/// </summary>
		public static string HomeFolder
		{
			get { return s_strHomeFolder; }
		}

		public override string InternalName { get { return DriverName; } }

		public override ReadOnlyCollection<string> Names { get { return ListUtility.CreateReadOnlyCollection( DriverName ); } }

		public override string ExportedMetadataVersion { get { return DriverMetadataVersion; } }

		protected override IEnumerable<string> Extensions { get { yield return c_strExtension; } }

		/// <summary>
		/// Opens the book with the native engine; a file the engine does not open gives null (not a Lorvinix book).
		/// </summary>
		protected override unsafe ResourceCore CreateResourceCore( string strPath, string strResourceId, string strResourceVersion, IWorkState state )
		{
			string strId;
			string strVersion;
			LorvinixResourceCoreData* pCoreData = Module1.OpenCoreData( strPath, out strId, out strVersion );
			if ( pCoreData == null )
				return null;
			LorvinixResourceCoreData* pCoreDataLite = Module1.OpenCoreData( strPath, out strId, out strVersion );
			string strIndexPath = Path.Combine( CacheFolder.FullName, Path.GetFileNameWithoutExtension( strPath ) + c_strIndexExtension );
			TextSegmentIndexManager indexManager = TextSegmentIndexManager.TryOpen( strIndexPath, DriverMetadataVersion );
			return new LorvinixResourceCore( this, strId, strVersion, pCoreData, pCoreDataLite, indexManager );
		}

		protected override unsafe ResourceFiles? GetResourceFiles( string strPath )
		{
			string strId;
			string strVersion;
			LorvinixResourceCoreData* pCoreData = Module1.OpenCoreData( strPath, out strId, out strVersion );
			if ( pCoreData == null )
				return null;
			Module1.DeleteResourceCoreData( pCoreData, 1u );
			return new ResourceFiles( strId, strVersion, ListUtility.AsReadOnly<string>( new[] { strPath } ) );
		}

		private const string DriverName = "Lorvinix";
		private const string DriverMetadataVersion = "2013-01-01T00:00:00Z";
		private const string c_strExtension = "*.lbxlls";
		private const string c_strIndexExtension = ".mstidx";

		static readonly object s_lock = new object();
		static string s_strHomeFolder;
	}
}
