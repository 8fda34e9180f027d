/*
 * Sends images, rich text, titled rich text, Bible references and visual copies to a separately
 * installed desktop application over COM. The public Send methods build a SendToProclaimData on
 * the caller's thread and start SendDataToProclaimAsync, which yields to the thread pool and then
 * calls SendToProclaimOrOpenInstaller. With no install recorded in the current user's registry,
 * that method saves the data as JSON and raises InstallProclaim. A running instance gets a pasted
 * data object through late-bound calls; otherwise the executable is launched and polled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Net;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Security;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Converters;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace Sytato.Utility.Windows
{
    public static class SendToProclaimUtility
    {
        /// <summary>
        /// Looks up the running COM object registered for a CLSID. The returned HRESULT is not
        /// read; GetProclaimApplication treats a null out object as no running instance.
        /// </summary>
        [DllImport("oleaut32.dll")]
        private static extern int GetActiveObject(ref Guid rclsid, IntPtr pvReserved, [MarshalAs(UnmanagedType.IUnknown)] out object ppunk);

        /// <summary>
        /// Marks the menu items added by CreateMenuItemSendToProclaim, so a later call with null
        /// text removes exactly those items from a context menu shared with other entries.
        /// </summary>
        private static readonly DependencyProperty PerformsSendToProclaimProperty = DependencyPropertyUtility.RegisterAttached<bool, UIElement>(typeof(SendToProclaimUtility), "PerformsSendToProclaim", false);

        private const string c_proclaimClsid = "E0144DF2-7310-4A88-A2D5-877F859CBE31";
        private const string c_dataFileName = "data.json";
        /// <summary>
        /// Path of the executable relative to the registry install directory. GetProclaimPath
        /// requires this file to exist, and the launch step combines the same two parts.
        /// </summary>
        private const string c_proclaimInstallLocation = @"System\Proclaim.exe";
        private const string c_installerDownloadUri = "https://downloads.cdn.example/Proclaim/Installer/ProclaimSetup.exe";

        private static readonly Logger Log = LogManager.GetLogger("ProclaimUtility");

        /// <summary>
        /// Holds a user name and a SecureString password, and both must be non-null. The attached
        /// converter makes Newtonsoft.Json write the whole object as the single protected string
        /// from Serialize, so JSON output, including the DTO file, never shows the two fields
        /// separately.
        /// </summary>
        [JsonConverter(typeof(UserCredentialsJsonConverter))]
        public class UserCredentials
        {
            public UserCredentials(string userName, SecureString password)
            {
                if (userName == null)
                    throw new ArgumentNullException("userName");
                if (password == null)
                    throw new ArgumentNullException("password");

                UserName = userName;
                Password = password;
            }

            public string UserName { get; private set; }
            public SecureString Password { get; private set; }

            /// <summary>
            /// Turns the password into a plain string, serializes both fields as JSON through the
            /// private struct, then passes that text through ProtectedDataUtility.Protect.
            /// </summary>
            public string Serialize()
            {
                SerializedUserCredentials serializedUserCredentials = new SerializedUserCredentials
                {
                    UserName = UserName, 
                    Password = SecureStringUtility.ToString(Password)
                };
                
                return ProtectedDataUtility.Protect(JsonUtility.ToJson(serializedUserCredentials));
            }

            /// <summary>
            /// Undoes Serialize in reverse order: unprotect, parse the JSON, rebuild the
            /// SecureString. If the parsed struct has a null UserName or Password, the constructor
            /// throws ArgumentNullException.
            /// </summary>
            public static UserCredentials Deserialize(string encryptedText)
            {
                string serializedString = ProtectedDataUtility.Unprotect(encryptedText);
                UserCredentials.SerializedUserCredentials serializedUser = JsonUtility.FromJson<SerializedUserCredentials>(serializedString);
                return new UserCredentials(serializedUser.UserName, SecureStringUtility.FromString(serializedUser.Password));
            }

            private struct SerializedUserCredentials
            {
                public string UserName;
                public string Password;
            }

            private class UserCredentialsJsonConverter : JsonConverter
            {
                public override bool CanConvert(Type objectType)
                {
                    return objectType == typeof(UserCredentials);
                }

                public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
                {
                    UserCredentials userCredentials = (UserCredentials)value;
                    serializer.Serialize(writer, userCredentials.Serialize());
                }

                public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
                {
                    string encryptedString = serializer.Deserialize<string>(reader);
                    return UserCredentials.Deserialize(encryptedString);
                }
            }
        }

        public const string ProclaimApplicationName = "Proclaim";
        public const string RichTextDataFormatName = "Lorvinix.Proclaim.RichText";
        public const string RichTextDataWithTitleFormatName = "Lorvinix.Proclaim.RichTextWithTitle";
        public const string ImageDataFormatName = "Lorvinix.Proclaim.Image";
        public const string BibleReferenceDataFormatName = "Lorvinix.Proclaim.BibleReference";
        public const string VisualCopyDataFormatName = "Lorvinix.Proclaim.VisualCopy";

        /// <summary>
        /// Raised with a null sender and SentToProclaimResult.Application only after this code has
        /// launched the executable and reached the new instance. Pasting into an instance that was
        /// already running does not raise it, and neither does the install path.
        /// </summary>
        public static event EventHandler<GenericEventArgs<SentToProclaimResult>> SentToProclaim;

        /// <summary>
        /// Raised with a null sender after the send data has been written to disk because no
        /// installation was found.
        /// </summary>
        public static event EventHandler InstallProclaim;

        /// <summary>
        /// Renders the element at screen quality and sends the bitmap. If rendering yields null,
        /// nothing is sent and no error is raised.
        /// </summary>
        public static void SendUIElementToProclaim(this UIElement element, AsyncWorkGroup workGroup)
        {
            BitmapSource bitmap = BitmapSourceUtility.CreateFromUIElementWithBestQuality(element, BitmapRenderQuality.Screen);
            if (bitmap != null)
                SendImageToProclaim(bitmap, workGroup);
        }

        /// <summary>
        /// With non-null text, adds a marked item to the element's context menu, creating the menu
        /// if needed. With null text, removes every marked item. Each non-null call adds one more
        /// item and one more Opened handler.
        /// </summary>
        public static void CreateMenuItemSendToProclaim(DependencyObject d, UIElement target, string strMenuText, AsyncWorkGroup workGroup)
        {
            if (strMenuText != null)
            {
                var itemSendToProclaim = new MenuItem {Header = strMenuText};
                itemSendToProclaim.SetValue(PerformsSendToProclaimProperty, true);
                itemSendToProclaim.Click += (sender, e) => SendUIElementToProclaim(target, workGroup);

                // Visibility follows IsEnabled through CommonConverters.BooleanToVisibility, so
                // the enable check in the Opened handler also decides whether the item is shown.
                BindingOperations.SetBinding(itemSendToProclaim, UIElement.VisibilityProperty, new Binding
                {
                    Source = itemSendToProclaim,
                    Path = new PropertyPath(UIElement.IsEnabledProperty),
                    Converter = CommonConverters.BooleanToVisibility
                });

                // d must be a FrameworkElement; any other DependencyObject makes this cast throw
                // InvalidCastException.
                var element = (FrameworkElement)d; 
                if (element.ContextMenu == null)
                    element.ContextMenu = new ContextMenu();
                element.ContextMenu.Items.Add(itemSendToProclaim);
                element.ContextMenu.Opened += (sender, e) =>
                    {
                        // Each time the menu opens, a COM lookup runs on the UI thread with
                        // WorkState.None, so the item is enabled only while an instance is
                        // running.
                        itemSendToProclaim.IsEnabled = IsProclaimRunning(WorkState.None);
                        e.Handled = true;
                    };

            }
            else
            {
                var element = (FrameworkElement)d;
                if (element.ContextMenu != null)
                {
                    // Walks backwards so RemoveAt does not shift the indexes still to be visited.
                    // Items that are not dependency objects cannot carry the mark and are skipped.
                    for (int i = element.ContextMenu.Items.Count - 1; i >= 0; i--)
                    {
                        var menuEntry = element.ContextMenu.Items[i] as DependencyObject;
                        if (menuEntry != null && (bool)menuEntry.GetValue(PerformsSendToProclaimProperty))
                            element.ContextMenu.Items.RemoveAt(i);
                    }

                    // Leaves the element with no context menu rather than an empty one.
                    if (element.ContextMenu.Items.Count == 0)
                        element.ContextMenu = null;
                }
            }
        }

        /// <summary>
        /// True only when the registry value exists and the executable file is present under it;
        /// the application does not need to be running.
        /// </summary>
        public static bool IsProclaimInstalled()
        {
            return GetProclaimPath() != null;
        }

        /// <summary>
        /// Downloads the installer into a new, randomly named temp folder and returns the file
        /// path. It returns null on cancellation, a status other than 200 OK, a missing response
        /// stream, or any exception; exceptions are logged, not thrown.
        /// </summary>
        private static string DownloadProclaimInstaller(IHttpWebRequestFactory webRequestFactory, IWorkState workState, IProgress<double> progress)
        {
            try
            {
                HttpWebRequest httpRequest = webRequestFactory.CreateHttpWebRequest(new Uri(c_installerDownloadUri));
                httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                // 300000 ms is a five-minute timeout.
                httpRequest.Timeout = 300000;

                if (workState.Canceled)
                    return null;

                using (var httpResponse = HttpWebRequestUtility.GetHttpResponse(httpRequest))
                using (Stream responseStream = httpResponse.GetResponseStream())
                {
                    if (httpResponse.StatusCode != HttpStatusCode.OK || responseStream == null)
                        return null;

                    long contentLength = httpResponse.ContentLength;
                    // ContentLength is -1 when the server sends no length, so progress is reported
                    // only for a positive length and a non-null reporter.
                    bool doProgress = progress != null && contentLength > 0;

                    var tempDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
                    string filepath = Path.Combine(tempDir.FullName, "ProclaimSetup.exe");

                    if (doProgress)
                        progress.Report(0d);

                    using (var fileStream = File.Create(filepath))
                    {
                        // The copy limit is contentLength, or long.MaxValue when the length is
                        // unknown, and the buffer is 65536 bytes. Progress is the fraction copied:
                        // for example, 250000 of 1000000 bytes reports 0.25.
                        StreamUtility.CopyStream(
                            responseStream,
                            fileStream,
                            contentLength > 0 ? contentLength : long.MaxValue,
                            bufferSize: 1 << 16 /*64kb*/,
                            workState: workState,
                            progress: !doProgress ? (Action<long>)null : bytesCopied => progress.Report((double)bytesCopied / contentLength));
                    }

                    return workState.Canceled ? null : filepath;
                }
            }
            catch (Exception ex)
            {
                ApplicationUtility.LogException(ex, "Failed to download proclaim installer.");
            }

            return null;
        }

        private static IEnumerable<AsyncAction> SendDataToProclaimAsync(SendToProclaimData data)
        {
            // AsyncActions.SwitchToThreadPool is yielded before any work, so the registry, file,
            // COM and polling steps all run after it. AsyncWorkItem.Current supplies the
            // cancellation state.
            yield return AsyncActions.SwitchToThreadPool;
            SendToProclaimOrOpenInstaller(data, AsyncWorkItem.Current);
        }

        /// <summary>
        /// If the titled rich text format is refused and the work was not canceled, the data is
        /// retried once as plain rich text. The retry overwrites data.DataFormatName, so the
        /// caller's object ends up in the plain format.
        /// </summary>
        private static void TryPasteDataObjectToProclaim(SendToProclaimData data, IWorkState state)
        {
            IDataObject dataObject = data.ToDataObject();
            if (!TryPasteDataObjectToProclaim(dataObject, state) && data.DataFormatName == RichTextDataWithTitleFormatName && !state.Canceled)
            {
                data.DataFormatName = RichTextDataFormatName;
                TryPasteDataObjectToProclaim(data.ToDataObject(), state);
            }
        }

        /// <summary>
        /// Looks up the running instance afresh, reads ApiVersion only to log it, and pastes only
        /// if CanPasteFromDataObject returns true. The result is true only when PasteFromDataObject
        /// reports success. COM or TargetInvocation exceptions, cancellation, or no running
        /// instance all give false.
        /// </summary>
        private static bool TryPasteDataObjectToProclaim(IDataObject dataObject, IWorkState state)
        {
            bool ret = false;
            var application = GetProclaimApplication(state);
            if (application != null)
            {
                try
                {
                    if (state.Canceled)
                        return false;

                    int apiVersion = application.GetProperty<int>("ApiVersion");
                    Log.Debug("ApiVersion:[{0}] ", apiVersion);
                    bool result = application.InvokeMethod<bool>("CanPasteFromDataObject", dataObject);
                    Log.Debug("CanPasteFromDataObject:[{0}]", result);

                    if (state.Canceled)
                        return false;

                    if (result)
                    {
                        ret = application.InvokeMethod<bool>("PasteFromDataObject", dataObject);
                        Log.Debug("PasteFromDataObject:[{0}]", ret);
                    }
                }
                catch (COMException)
                {
                }
                catch (System.Reflection.TargetInvocationException)
                {
                }
            }
            else
            {
                Log.Info("Failed to get the Proclaim Application. Is it installed and running?");
            }

            return ret;
        }

        /// <summary>
        /// The install check comes first, so an instance that is running but lacks its registry
        /// entry or executable still takes the save-and-install path. When the application is
        /// installed, a running instance gets the paste directly; otherwise the executable is
        /// launched and polled.
        /// </summary>
        private static void SendToProclaimOrOpenInstaller(SendToProclaimData data, IWorkState state)
        {
            if (state.Canceled)
                return;

            string proclaimPath = GetProclaimPath();
            if (proclaimPath == null)
            {
                // We need to send the data and open the installer
                string localAppData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string dataDir = Path.Combine(localAppData, "SendToProclaim");
                Directory.CreateDirectory(dataDir);

                // Delete old files
                string[] oldFiles = Directory.GetFiles(dataDir);
                // Every file in the folder is deleted first, so the folder holds only the most
                // recent send.
                Array.ForEach(oldFiles, File.Delete);

                // Save any images separately
                if (data.DataFormatName == ImageDataFormatName)
                    File.WriteAllBytes(Path.Combine(dataDir, "image1.png"), data.ImageData);

                // Write data out to a file
                UserCredentials userCredentials = null;
                // The static callback is read once into a local, so the null check and the call
                // use the same delegate. Without a callback, the JSON holds null credentials.
                var result = s_getUserCredentials;
                if (result != null)
                    userCredentials = result();
                string jsonString = JsonUtility.ToJson(data.ToSendToProclaimDto(userCredentials));
                File.WriteAllText(Path.Combine(dataDir, c_dataFileName), jsonString);

                EventHandlerUtility.Raise(InstallProclaim, null);
                return;
            }

            if (IsProclaimRunning(state))
            {
                TryPasteDataObjectToProclaim(data, state);
                return;
            }

            // The launch passes -SendToProclaim. If TryStart reports failure, the method ends
            // without sending and without raising any event.
            if (ProcessUtility.TryStart(Path.Combine(proclaimPath, c_proclaimInstallLocation), "-SendToProclaim"))
            {
                // Checks every 0.5 s for up to 30 s, about 60 attempts. The first time an instance
                // is found, it pastes and raises SentToProclaim whatever the paste result. On
                // timeout or cancellation, it returns without any event.
                var timeoutTimer = new TimeoutTimer(TimeSpan.FromSeconds(30));
                while (!state.Canceled && !timeoutTimer.TimedOut)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(0.5));
                    if (IsProclaimRunning(state))
                    {
                        TryPasteDataObjectToProclaim(data, state);
                        EventHandlerUtility.Raise(SentToProclaim, null, SentToProclaimResult.Application);
                        return;
                    }
                }
            }
        }

        private static string GetProclaimPath()
        {
            // Reads InstallDirectory from this key under HKEY_CURRENT_USER. A missing key, a
            // non-string value, or an install directory without the executable all yield null.
            const string registryKeyName = @"Software\Proclaim";

            using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(registryKeyName))
            {
                if (regKey == null)
                    return null;

                var installDir = regKey.GetValue("InstallDirectory") as string;
                if (installDir == null)
                    return null;

                return File.Exists(Path.Combine(installDir, c_proclaimInstallLocation)) ? installDir : null;
            }
        }

        private static bool IsProclaimRunning(IWorkState state)
        {
            return GetProclaimApplication(state) != null;
        }

        private static DynamicObject GetProclaimApplication(IWorkState state)
        {
            object app = null;
            try
            {
                var id = new Guid(c_proclaimClsid);
                GetActiveObject(ref id, IntPtr.Zero, out app);
            }
            catch (COMException)
            {
                // ignore COM error
            }

            // Cancellation is checked after the lookup, so a canceled state returns null even when
            // an instance was found.
            if (state.Canceled)
                return null;

            if (app == null)
            {
                Log.Info("Proclaim is not running.");
                return null;
            }

            if (state.Canceled)
                return null;

            // wrap the object, so we don't have to play around with invoking COM
            return DynamicObject.Create(app);
        }

        /// <summary>
        /// Throws ArgumentNullException for a null bitmap. PNG encoding happens on the caller's
        /// thread before the work starts, and a null encoding result ends the call without sending.
        /// </summary>
        public static void SendImageToProclaim(BitmapSource bitmap, AsyncWorkGroup workGroup)
        {
            if (bitmap == null)
                throw new ArgumentNullException("bitmap");

            Log.Info("Sending an Image to Proclaim");

            bitmap = bitmap.Frozen();
            byte[] imageData = BitmapSourceUtility.ConvertToPngEncodedBytes(bitmap);
            if (imageData == null)
                return;

            var data = new SendToProclaimData
            {
                SentTime = DateTime.UtcNow,
                DataFormatName = ImageDataFormatName,
                ImageData = imageData,
            };

            AsyncWorker.Start(workGroup, SendDataToProclaimAsync(data));
        }

        public static void SendRichTextToProclaim(IEnumerable<RichTextElement> seq, AsyncWorkGroup workGroup)
        {
            Log.Info("Sending RichText to Proclaim");

            // The rich text is serialized to XML here, on the caller's thread, before the work
            // item starts.
            var data = new SendToProclaimData
            {
                SentTime = DateTime.UtcNow,
                DataFormatName = RichTextDataFormatName,
                RichTextXml = RichTextSerializer.Default.WriteRichTextToXml(seq),
            };

            AsyncWorker.Start(workGroup, SendDataToProclaimAsync(data));
        }

        /// <summary>
        /// If the target refuses this format, TryPasteDataObjectToProclaim retries as plain rich
        /// text without the title.
        /// </summary>
        public static void SendRichTextWithTitleToProclaim(IEnumerable<RichTextElement> seq, string title, AsyncWorkGroup workGroup)
        {
            Log.Info("Sending RichText with Title to Proclaim");

            var data = new SendToProclaimData
            {
                SentTime = DateTime.UtcNow,
                DataFormatName = RichTextDataWithTitleFormatName,
                RichTextXml = RichTextSerializer.Default.WriteRichTextToXml(seq),
                Title = title,
            };

            AsyncWorker.Start(workGroup, SendDataToProclaimAsync(data));
        }

        /// <summary>
        /// The three strings are packed into one ParametersDictionary string when the data object
        /// is built on the worker thread.
        /// </summary>
        public static void SendBibleReferenceToProclaim(string reference, string bibleId, string abbreviatedTitle, AsyncWorkGroup workGroup)
        {
            Log.Info("Sending Bible Reference [{0}] from Bible [{1}] with abbreviated title [{2}] to Proclaim", reference, bibleId, abbreviatedTitle);

            var data = new SendToProclaimData
            {
                SentTime = DateTime.UtcNow,
                DataFormatName = BibleReferenceDataFormatName,
                Reference = reference,
                BibleId = bibleId,
                AbbreviatedTitle = abbreviatedTitle,
            };

            AsyncWorker.Start(workGroup, SendDataToProclaimAsync(data));
        }

        /// <summary>
        /// textFields must be non-null and must not already contain a MediaId key; otherwise
        /// building the data object on the worker thread throws.
        /// </summary>
        public static void SendVisualCopyToProclaim(string mediaId, ReadOnlyDictionary<string, string> textFields, AsyncWorkGroup workGroup)
        {
            Log.Info("Sending VisualCopy with MediaId [{0}] to Proclaim", mediaId);

            var data = new SendToProclaimData
            {
                SentTime = DateTime.UtcNow,
                DataFormatName = VisualCopyDataFormatName,
                MediaId = mediaId,
                TextFields = textFields,
            };

            AsyncWorker.Start(workGroup, SendDataToProclaimAsync(data));
        }

        public static void SendDataToProclaim(SendToProclaimData data, byte[] imageBytes, IDataObject dataObject, IWorkState state)
        {
            if (state == WorkState.None || state == WorkState.ToDo)
                throw new ArgumentException("WorkState cannot be None or Todo.");

            string richText = dataObject.GetData(RichTextDataFormatName) as string;
            if (StringUtility.IsNullOrEmpty(richText))
                return;

            data.RichTextXml = richText;
            SendToProclaimOrOpenInstaller(data, state);
        }

        /// <summary>
        /// Sends the rich text that the data object holds in the Proclaim rich text format.
        /// </summary>
        public static void SendDataToProclaim(IDataObject dataObject, IWorkState state)
        {
            // Builds a new item in the plain rich text format, stamped with the current UTC time,
            // for the overload above to fill.
            SendDataToProclaim(new SendToProclaimData { SentTime = DateTime.UtcNow, DataFormatName = RichTextDataFormatName }, null, dataObject, state);
        }

        /// <summary>
        /// Follows the same state rule and runs synchronously like the overload above, but sends
        /// the data unchanged.
        /// </summary>
        public static void SendDataToProclaim(SendToProclaimData data, IWorkState state)
        {
            if (state == WorkState.None || state == WorkState.ToDo)
                throw new ArgumentException("WorkState cannot be None or Todo.");

            SendToProclaimOrOpenInstaller(data, state);
        }

        /// <summary>
        /// The callback goes into a static field shared by all callers and is invoked only on the
        /// no-install path. Passing null makes later JSON files carry null credentials.
        /// </summary>
        public static void SetGetUserCredentials(Func<UserCredentials> getUserCredentials)
        {
            s_getUserCredentials = getUserCredentials;
        }

        /// <summary>
        /// Returns true only when the download finished, the work was not canceled, and the
        /// installer process started; it does not wait for the installation to finish. A null
        /// webRequestFactory throws, and download failures are logged and give false.
        /// </summary>
        public static bool TryDownloadAndInstallProclaimAutonomously(IHttpWebRequestFactory webRequestFactory, IWorkState workState, IProgress<double> progress)
        {
            if (webRequestFactory == null)
                throw new ArgumentNullException("webRequestFactory");

            string installerFilePath = DownloadProclaimInstaller(webRequestFactory, workState, progress);
            if (installerFilePath != null && !workState.Canceled)
            {
                Log.Info("Installing Proclaim from [{0}]", installerFilePath);
                return ProcessUtility.TryStart(installerFilePath);
            }

            return false;
        }

        private static Func<UserCredentials> s_getUserCredentials;
    }
}
