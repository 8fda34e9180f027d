/*
 * Renders a DocumentPaginator into an XPS document whose package lives in a temporary file and is
 * registered in PackageStore under a generated URI, so the preview can be shown as a
 * FixedDocumentSequence. Create writes the pages synchronously, while BeginCreate and EndCreate
 * write them in the background and complete an AsyncResult when writing completes or is cancelled.
 * SaveWork returns a sequence of async steps that copies the preview's document into a second XPS
 * package at a temporary path, moving between the thread pool and the sync context, and yields
 * that path. Dispose unregisters and closes the package, then deletes the preview's temporary
 * file.
 */
namespace Sytato.Utility.Windows.Printing
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Packaging;
    using System.Printing;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Documents.Serialization;
    using System.Windows.Xps.Packaging;
    using Sytato.Utility;
    using Sytato.Utility.Logging;
    using Sytato.Utility.Threading;

    public sealed class PrintPreview : IDisposable
    {
        /// <summary>
        /// Path of the XPS file behind the package; the constructor creates it and Dispose deletes
        /// it.
        /// </summary>
        private string m_strTempFile;
        /// <summary>
        /// Key under which the package is registered in PackageStore; Dispose uses it both to fetch
        /// the package and to unregister it.
        /// </summary>
        private Uri m_uri;
        private XpsDocument m_document;
        private System.Windows.Xps.XpsDocumentWriter m_writer;

        public static PrintPreview Create(string strCachePath, DocumentPaginator paginator)
        {
            var printPreview = new PrintPreview(strCachePath);
            // The write is synchronous, so every page has been written before the preview is
            // returned.
            printPreview.m_writer.Write(paginator);

            return printPreview;
        }

        public static IAsyncResult BeginCreate(string strCachePath, DocumentPaginator paginator, AsyncCallback callback, object state)
        {
            var returnResult = new AsyncResult<PrintPreview>(callback, state);

            var saver = new PrintPreview(strCachePath);
            var writer = saver.m_writer;

            // Starts true so both handlers ignore events until the flag is cleared just before
            // WriteAsync; afterwards the lock lets only the first of cancellation or completion
            // finish the result.
            bool finished = true;
            object objLock = new object();

            writer.WritingCancelled +=
                (_, __) =>
                {
                    lock (objLock)
                    {
                        if (!finished)
                        {
                            // A cancelled write disposes the half-built preview and finishes with
                            // null, so EndCreate returns null instead of a partial preview.
                            saver.Dispose();
                            returnResult.Finish(null, false);
                            finished = true;
                        }
                    }
                };

            writer.WritingCompleted +=
                (_, __) =>
                {
                    lock (objLock)
                    {
                        if (!finished)
                        {
                            returnResult.Finish(saver, false);
                            finished = true;
                        }
                    }
                };

            lock (objLock)
                finished = false;

            writer.WriteAsync(paginator);

            return returnResult;
        }

        public static PrintPreview EndCreate(IAsyncResult asyncResult)
        {
            // The cast throws InvalidCastException if the result did not come from BeginCreate.
            var returnResult = (AsyncResult<PrintPreview>)asyncResult;
            return returnResult.EndInvoke();
        }

        public string CachePath { get; private set; }
        /// <summary>
        /// The iterator is lazy: no file is created until the caller starts enumerating the steps.
        /// </summary>
        public IEnumerable<AsyncAction> SaveWork() { return DoSaveWork(this); }

        public IDocumentPaginatorSource GetDocumentPaginatorSource()
        {
            return this.GetFixedDocumentSequence();
        }

        internal FixedDocumentSequence GetFixedDocumentSequence()
        {
            // Returns null when no document is held, so GetDocumentPaginatorSource can also return
            // null.
            return m_document != null ? m_document.GetFixedDocumentSequence() : null;
        }

        private static IEnumerable<AsyncAction> DoSaveWork(PrintPreview self)
        {
            Package package = null;
            Uri uri = null;
            XpsDocument document = null;
            bool bAddedPackage = false;
            // The random file name gives each save its own URI, so two saves never collide in
            // PackageStore.
            string strUniqueBlankXpsUri = XpsDocumentUtility.CreateBlankXpsDocument(self.CachePath, Path.GetRandomFileName());

            var strTempXpsPath = FileFormatUtility.CreateTempFilePath(FileFormats.Xps);

            // The cleanup lambda closes the document and package and unregisters the URI only if
            // registration happened. Because it is bound to the using block, it also runs when the
            // caller disposes the iterator early. The file at strTempXpsPath is not deleted,
            // because its path is the result.
            using (Scope.Create(() =>
            {
                Log.Info("Cleanup: {0}", strUniqueBlankXpsUri);

                if (document != null)
                    document.Close();

                if (package != null)
                    package.Close();

                if (bAddedPackage)
                    PackageStore.RemovePackage(uri);
            }))
            {
                // Opening the package creates a file, so this work runs on the thread pool.
                yield return AsyncActions.SwitchToThreadPool;
                {
                    package = Package.Open(strTempXpsPath, FileMode.Create, FileAccess.ReadWrite);
                    uri = new Uri(strUniqueBlankXpsUri);
                }

                // PackageStore registration runs on the sync context.
                yield return AsyncActions.SwitchToSyncContext;
                {
                    PackageStore.AddPackage(uri, package);
                    // Set only after AddPackage succeeds, so cleanup never removes a URI it did
                    // not add.
                    bAddedPackage = true;
                }

                yield return AsyncActions.SwitchToThreadPool;
                {
                    document = new XpsDocument(package, CompressionOption.Normal, strUniqueBlankXpsUri);
                }

                // The writer is created and started from the sync context.
                yield return AsyncActions.SwitchToSyncContext;
                AsyncResult asyncResult = null;
                PrintSystemException writeException = null;

                // The first lambda starts the write and returns its AsyncResult. The second lambda
                // ends it and rethrows any exception caught while starting.
                var waitForWrite = AsyncActions.WaitForAsyncMethod(
                    (callback, state) =>
                    {
                        asyncResult = new AsyncResult(callback, state);

                        var writer = XpsDocument.CreateXpsDocumentWriter(document);

                        bool finished = true;
                        object objLock = new object();

                        writer.WritingCancelled +=
                            (_, __) =>
                            {
                                lock (objLock)
                                {
                                    if (!finished)
                                    {
                                        finished = true;
                                        asyncResult.Finish(false);
                                    }
                                }
                            };

                        writer.WritingCompleted +=
                            (_, __) =>
                            {
                                lock (objLock)
                                {
                                    if (!finished)
                                    {
                                        finished = true;
                                        asyncResult.Finish(false);
                                    }
                                }
                            };

                        // Cleared only now, so the handlers stay inert until WriteAsync is called.
                        finished = false;

                        try
                        {
                            writer.WriteAsync(self.GetFixedDocumentSequence());
                        }
                        catch (PrintSystemException ex)
                        {
                            // Starting the write can fail synchronously. The exception is stored
                            // for the end lambda, and the result is finished here because no
                            // writer event will arrive.
                            PrintPreview.Log.Error("Save as XPS failed: {0}", ex.Message);
                            writeException = ex;
                            lock (objLock)
                            {
                                if (!finished)
                                {
                                    finished = true;
                                    asyncResult.Finish(true);
                                }
                            }
                        }

                        return asyncResult;
                    },
                    result =>
                    {
                        // Guards against being handed a result that the begin lambda did not
                        // create.
                        Verify.AreSame(result, asyncResult);

                        asyncResult.EndInvoke();

                        if (writeException != null)
                            throw writeException;
                    });
                yield return waitForWrite;
                waitForWrite.Verify();

                // The temporary XPS path is the value the step sequence produces.
                yield return AsyncActions.Return(strTempXpsPath);
                yield break;
            }
        }

        private PrintPreview(string strCachePath)
        {
            this.CachePath = strCachePath;
            // A GUID name in the system temp folder keeps concurrent previews from sharing a file.
            m_strTempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xps");

            var strMemoryXpsUri = XpsDocumentUtility.CreateBlankXpsDocument(CachePath, Path.GetRandomFileName());

            var package = Package.Open(m_strTempFile, FileMode.Create, FileAccess.ReadWrite);
            m_uri = new Uri(strMemoryXpsUri);
            // Registering the package lets the XpsDocument built from strMemoryXpsUri resolve to
            // this package.
            PackageStore.AddPackage(m_uri, package);

            m_document = new XpsDocument(package, CompressionOption.Normal, strMemoryXpsUri);
            m_writer = XpsDocument.CreateXpsDocumentWriter(m_document);
        }

        public void Dispose()
        {
            if (m_document != null)
            {
                // The package is fetched before it is unregistered, because afterwards it can no
                // longer be looked up by URI.
                var package = PackageStore.GetPackage(m_uri);
                PackageStore.RemovePackage(m_uri);

                DisposableUtility.Dispose(ref m_document);
                DisposableUtility.Dispose(ref package);

                // A failed delete is only logged; Dispose does not throw for it.
                if (!FileUtility.TryDelete(m_strTempFile))
                    Log.Error("Failed to delete '{0}'.", m_strTempFile);
            }
        }

        private static readonly Logger Log = LogManager.GetLogger("PrintPreview");
    }
}
