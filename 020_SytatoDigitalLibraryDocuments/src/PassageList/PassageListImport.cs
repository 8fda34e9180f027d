/*
 * ImportPassageLists scans the "VerseLists" folder given by CommonPaths.GetLdls3DocumentsPath for
 * *.lbxvrs XML files. A file is skipped when its name already equals the ImportId of a passage
 * list document. Otherwise ReadPassageList and ReadPassage turn it into references, which are
 * saved as a new document tagged with that file name. DeleteImportedPassageLists removes every
 * passage list document with a non-null ImportId, so an import can be undone and run again.
 * Security, I/O and XML errors are logged per file, and unparsable references are logged and
 * dropped one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Documents.PassageList
{
	public static class PassageListImport
	{
		public static void DeleteImportedPassageLists(DocumentManager documentManager)
		{
			foreach (DocumentInfo doc in documentManager.GetDocuments(PassageListDocument.DocumentKind))
			{
				// Documents without an ImportId were not produced by an import, so they are left
				// untouched.
				if (doc.ImportId != null)
				{
					Log.Info("Deleting imported passage list document: DocumentId={0}, ImportId={1}, Title={2}",
						doc.DocumentId, doc.ImportId, doc.Title);
					documentManager.DeleteDocument(doc);
				}
			}
		}

		public static void ImportPassageLists(DocumentManager documentManager, IWorkState workState)
		{
			string strDocumentsFolder = CommonPaths.GetLdls3DocumentsPath("VerseLists");

			if (Directory.Exists(strDocumentsFolder) == false)
			{
				// A missing folder means there is nothing to import, so it is not logged as an
				// error.
				return;
			}

			string[] aFiles = Directory.GetFiles(strDocumentsFolder, "*.lbxvrs");

			foreach (string strFilePath in aFiles.UntilCanceled(workState))
			{
				try
				{
					Log.Info("Importing {0}", strFilePath);

					// Check to see whether the document has already been imported.
					string strFileName = Path.GetFileName(strFilePath);
					// The key is the bare file name, not the full path, which matches the value
					// passed to SetImportId below.
					if (documentManager.GetDocuments(PassageListDocument.DocumentKind).Any(doc => doc.ImportId == strFileName))
					{
						Log.Info("Skipping {0} because already imported.", strFilePath);
						continue;
					}

					// Read the document.
					List<DataTypeReference> listReferences;
					string title;
					using (XmlReader reader = XmlReader.Create(strFilePath))
					{
						// MoveToContent places the reader on the root element, so ReadPassageList
						// reads the root's "name" attribute as the title.
						reader.MoveToContent();
						listReferences = ReadPassageList(reader, out title);
					}

					// Save the imported document.
					var document = (PassageListDocument) documentManager.CreateNewDocument(PassageListDocument.DocumentKind);
					document.Title = title;
					document.AddItems(listReferences.Select(r => PassageListItem.CreateFromReference(r)));
					// The ImportId must be set before Save, so the stored document is recognised
					// by the skip check and by DeleteImportedPassageLists.
					document.SetImportId(strFileName);
					document.Save();

					Log.Info("Import successful: {0}", strFilePath);
				}
				catch (SecurityException excp)
				{
					Log.Error("Unable to import {0}: {1}", strFilePath, excp);
				}
				catch (IOException excp)
				{
					Log.Error("Unable to import {0}: {1}", strFilePath, excp);
				}
				catch (XmlException excp)
				{
					Log.Error("Unable to import {0}: {1}", strFilePath, excp);
				}
			}
		}

		/// <summary>
		/// Two layouts are accepted: a "refs" child whose children hold reference text, or "verse"
		/// children with a "ref" attribute. A "refs" element replaces the list built so far, while
		/// each "verse" appends to it. For example, the sequence verse, refs(2 items), verse gives
		/// those 2 references followed by the last verse.
		/// </summary>
		private static List<DataTypeReference> ReadPassageList(XmlReader reader, out string strTitle)
		{
			strTitle = reader.GetAttribute("name");
			var listReferences = new List<DataTypeReference>();

			XmlUtility.ForEachChildNode(reader, childReader =>
			{
				if (childReader.Name == "refs")
				{
					listReferences =
						XmlUtility.SelectChildNodes(childReader, readerRef => ReadPassage(readerRef.ReadElementContentAsString())).WhereNotNull().ToList();
					// This return leaves only the lambda for the current child, and iteration
					// continues with the next sibling.
					return;
				}
				if (childReader.Name == "verse")
				{
					string strReference = childReader.GetAttribute("ref");
					if (strReference != null)
					{
						DataTypeReference dtReference = ReadPassage(strReference);
						if (dtReference != null)
						{
							listReferences.Add(dtReference);
						}
					}
				}
			});

			return listReferences;
		}

		/// <summary>
		/// A FormatException gives null instead of propagating, so one bad reference drops only its
		/// own entry; callers remove the nulls.
		/// </summary>
		private static DataTypeReference ReadPassage(string strReference)
		{
			try
			{
				return DataTypeManager.Instance.LoadReference(strReference);
			}
			catch (FormatException excp)
			{
				Log.Error("Import passage list: unable to parse reference: {0}, {1}", strReference, excp);
				return null;
			}
		}

		private static readonly Logger Log = LogManager.GetLogger("PassageListImport");
	}
}
