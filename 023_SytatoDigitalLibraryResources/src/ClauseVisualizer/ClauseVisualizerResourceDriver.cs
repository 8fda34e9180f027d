/*
 * Registers the "ClauseVisualizer" resource kind, stored either as EFS files or as encrypted
 * volume files, each told apart by its extension. Alongside its name and version strings, the
 * driver creates resource cores either from a path or from an opened encrypted volume. Discovery
 * and file identification both use the two extension patterns. IdentifyResourceFiles passes each
 * candidate path to GetClauseVisualizerResourceFiles, which reads the resource id and version for
 * that path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Threading;
using System.Xml;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
   public sealed class ClauseVisualizerResourceDriver : EncryptedVolumeResourceDriver
   {
      private const String c_strDriverName = "ClauseVisualizer";
      /// <summary>
      /// Extension of EFS files; their id and version are read from metadata inside the file.
      /// </summary>
      private const String c_efsFileExtension = ".lbxclv";
      /// <summary>
      /// Extension of encrypted volume files; these are identified through the base driver's
      /// GetResourceFiles.
      /// </summary>
      private const String c_encryptedVolumeFileExtension = ".lbsclv";
      private const String c_metadataVersion = "2009-06-18T00:00:00Z";

      /// <summary>
      /// Returned as ValidDriverVersions, the version strings this driver accepts.
      /// </summary>
      private readonly String[] m_versions = {
         "2006-06-27T16:37:14Z",
         "2014-07-17T00:00:00Z"
      };

      /// <summary>
      /// Wildcard patterns built from both extensions, used by discovery and by file
      /// identification.
      /// </summary>
      private readonly String[] m_extensions = {
         "*" + c_efsFileExtension,
         "*" + c_encryptedVolumeFileExtension
      };

      public ClauseVisualizerResourceDriver( ResourceManager resourceManager,
                                             LicenseManager licenseManager )
         : base( resourceManager, licenseManager )
      {
      }

      public override String InternalName
      {
         get
         {
            return c_strDriverName;
         }
      }

      public override ReadOnlyCollection<String> Names
      {
         get
         {
            // Builds a new single-entry collection on each access.
            return ListUtility.CreateReadOnlyCollection( new[] { c_strDriverName } );
         }
      }

      public override String ExportedMetadataVersion
      {
         get
         {
            return c_metadataVersion;
         }
      }

      protected override String[] ValidDriverVersions
      {
         get
         {
            return m_versions;
         }
      }
      
      protected override ResourceCore CreateResourceCore( String strPath,
                                                          String strResourceId,
                                                          String strResourceVersion,
                                                          IWorkState state )
      {
         return ClauseVisualizerResourceCore.Create( this,
                                                     LicenseManager,
                                                     strPath,
                                                     strResourceId,
                                                     strResourceVersion,
                                                     state );
      }

      protected override ResourceCore CreateSpecificResourceCore( EncryptedVolume volume )
      {
         return new ClauseVisualizerResourceCore( volume );
      }      

      /// <summary>
      /// Searches the resource manager's discovery paths for files matching either pattern, keeping
      /// its milestone index in the driver's cache folder.
      /// </summary>
      public override ResourceDiscoverer CreateDiscoverer()
      {
         return new LocalFileMilestoneIndexResourceDiscoverer( this,
                                                               ResourceManager.GetDiscoveryPaths(),
                                                               Extensions,
                                                               CacheFolder.FullName,
                                                               LicenseManager );
      }

      /// <summary>
      /// The shared utility filters the files by extension and calls
      /// GetClauseVisualizerResourceFiles for each one to get its id and version.
      /// </summary>
      public override ReadOnlyCollection<ResourceFiles> IdentifyResourceFiles( IEnumerable<ResourceFileInfo> seqFileInfo,
                                                                               IWorkState state )
      {
         return StandardResourceDriverUtility.IdentifyResourceFiles( seqFileInfo,
                                                                     Extensions,
                                                                     CacheFolder.FullName,
                                                                     LicenseManager,
                                                                     GetClauseVisualizerResourceFiles,
                                                                     state );
      }

      protected override IEnumerable<String> Extensions
      {
         get
         {
            return m_extensions;
         }
      }
      
      /// <summary>
      /// Matches the extension without regard to case. Encrypted volume paths go to the base
      /// driver. EFS paths return null when the volume cannot be opened or lacks
      /// "this.metadata.xml". Otherwise they return a ResourceFiles holding only this path. Any
      /// other extension returns null.
      /// </summary>
      private ResourceFiles? GetClauseVisualizerResourceFiles( String strPath )
      {
         if( strPath.EndsWith( c_encryptedVolumeFileExtension, System.StringComparison.OrdinalIgnoreCase ) ) {
            return GetResourceFiles( strPath );
         }

         if( strPath.EndsWith( c_efsFileExtension, System.StringComparison.OrdinalIgnoreCase ) ) {
            using( var efs = EfsVolume.TryOpen( LicenseManager, strPath ) ) {
               if( efs is not null ) {
                  efs.TryOpenStream( "this.metadata.xml", out var stream );
                  if( stream is null ) {
                     return null;
                  }

                  // CloseInput makes disposing the reader also close the metadata stream.
                  using var reader = XmlReader.Create( stream, new XmlReaderSettings { CloseInput = true } );

                  Ldls3XmlMetadataResource.GetResourceIdAndVersion( reader, out var strResourceId, out var strResourceVersion );

                  return new ResourceFiles( strResourceId, strResourceVersion, new[] { strPath }.AsReadOnly() );
               }
            }
         }

         return null;
      }
   }
}
