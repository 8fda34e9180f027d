/*
 * Imports sentence diagram files from a fixed folder as documents, and deletes the documents
 * created that way. An imported document is marked by an ImportId equal to its file name. A file
 * is skipped when any sentence diagram document already has that ImportId. Deletion removes every
 * document whose ImportId is not null. A SecurityException or IOException on one file is logged
 * and the loop moves on to the next file.
 */
using System.Linq;
using System.IO;
using System.Security;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram {
  public static class SentenceDiagramImport {
    private static readonly Logger Log = LogManager.GetLogger( "SentenceDiagramImport");

    public static void DeleteImportedSentenceDiagrams(DocumentManager documentManager) {
      foreach (var documentInfo in documentManager.GetDocuments(SentenceDiagramDocument.DocumentKind)) {
        // A null ImportId marks a document that was not imported or was cleared through
        // ClearImportId, and such documents are kept.
        if (documentInfo.ImportId != null) {
          Log.Info("Deleting imported sentence diagram document: DocumentId={0}, ImportId={1}, Title={2}",
                  documentInfo.DocumentId,
                  documentInfo.ImportId,
                  documentInfo.Title);

          documentManager.DeleteDocument(documentInfo);
        }
      }
    }

    public static void ImportSentenceDiagrams(DocumentManager documentManager, IWorkState workState) {
      string strPath = CommonPaths.GetLdls3DocumentsPath("SentenceDiagrams");
      // If the folder is missing, nothing is imported.
      if (Directory.Exists(strPath)) {
        // Only files at the top level of the folder with this extension are considered.
        string[] rgstrFile = Directory.GetFiles(strPath, "*.lbxsdg");
        // Cancellation is checked between files, so a file already being imported finishes first.
        foreach (string strFile in rgstrFile.UntilCanceled(workState)) {
          try {
            Log.Info("Importing {0}", strFile);

            // Check if this file has already been imported.
            string strFileName = Path.GetFileName(strFile);
            // The match uses the bare file name without its folder, and all documents of the kind
            // are queried again for each file.
            if (documentManager.GetDocuments(SentenceDiagramDocument.DocumentKind).Any(doc => doc.ImportId == strFileName)) {
              Log.Info("Skipping {0} because already imported.", strFile);
              continue;
            }

            // Create an importer for file.
            var importer = new SentenceDiagramImporter();

            // Read file.
            if (!importer.ImportFile(strFile)) {
              // Unable to read.
              continue;
            }

            // Create and save document from sentence diagram.
            var infoSentenceDiagramDocument = (SentenceDiagramDocument)documentManager.CreateNewDocument(SentenceDiagramDocument.DocumentKind);
            // The snapshot, title and import id are all set before Save is called.
            infoSentenceDiagramDocument.DiagramSnapshot = importer.Diagram.CreateSnapshot();
            infoSentenceDiagramDocument.Title = importer.Title;
            infoSentenceDiagramDocument.SetImportId(strFileName);
            infoSentenceDiagramDocument.Save();
            Log.Info("Import successful: {0}", strFile);
          } catch (SecurityException ex) {
            // Only these two exception types are caught; any other exception ends the whole import
            // loop.
            Log.Error("Unable to import {0}: {1}", strFile, ex);
          } catch (IOException ex) {
            Log.Error("Unable to import {0}: {1}", strFile, ex);
          }
        }
      }
    }
  }
}
