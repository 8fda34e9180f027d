using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Wrapper around WPF Clipboard so we handle exceptions appropriately
    /// http://stackoverflow.com/questions/68666/clipbrd-e-cant-open-error-when-setting-the-clipboard-from-net
    /// </summary>
    public static class ClipboardUtility
    {
	    static readonly Logger Log = LogManager.GetLogger("Clipboard");

		#region Extension-Methods for Clipboard

		/// <summary>
		/// Inserts a given string as HTML fragment into a DataObject.
		/// Please not that the inserted string has to be well-formed,
		/// and all tags must be properly closed for the operation to work.
		/// </summary>
		/// <param name="objData">The IDataObject this Method extends</param>
		/// <param name="strInputHtml">The HTML-portion to insert (needs to be well-formed)</param>
		public static void SetHtmlFragment<T>(this T objData, string strInputHtml)
			where T : IDataObject
		{
			// create some dummy-header infos                       
			var iHeaderSize = Encoding.UTF8.GetByteCount(StringUtility.FormatInvariant(
			   "Version:1.0\r\nStartHTML:{0:0000000000}\r\nEndHTML:{1:0000000000}\r\nStartFragment:{2:0000000000}\r\nEndFragment:{3:0000000000}\r\n", 0, 0, 0, 0));

			// search for HTML-portion in inputHTML
			int iFragStart = strInputHtml.IndexOf("<!--StartFragment-->") + "<!--StartFragment-->".Length;
			// LastIndexOf lets the fragment contain an earlier end marker and still take
			// everything up to the final one.
			int iFragEnd = strInputHtml.LastIndexOf("<!--EndFragment-->");

			// if tags not found, set indexes to default
			bool foundStartFragment = iFragEnd >= 0 && iFragStart >= "<!--StartFragment-->".Length;
			// IndexOf returning -1 plus the marker length falls short of the marker length, so the
			// input is used as is only when both markers are present; otherwise it is wrapped in a
			// default document.
			var beginFragment = foundStartFragment ? strInputHtml.Substring(0, iFragStart) : "<HTML>\r\n<BODY>\r\n<P><!--StartFragment-->";
			var endFragment = foundStartFragment ? strInputHtml.Substring(iFragEnd) : "<!--EndFragment--></P>\r\n</BODY>\r\n</HTML>";
			var innerHtml = foundStartFragment ? strInputHtml.Substring(iFragStart, iFragEnd - iFragStart) : strInputHtml;

			// Build complete header with offsets
			int iStartHtml = iHeaderSize + Encoding.UTF8.GetByteCount(beginFragment);
			// The header offsets count UTF-8 bytes, not characters, so non-ASCII text still lands
			// on the right positions. For example, a 105-byte header and a 20-byte prefix put
			// StartFragment at 125.
			int iEndHtml = iStartHtml + Encoding.UTF8.GetByteCount(innerHtml);
			int iEndFragment = iEndHtml + Encoding.UTF8.GetByteCount(endFragment);
			// The header text uses zero-padded ten-digit numbers, so it is the same length as the
			// dummy header measured above, and the offsets computed from that length stay correct.
			objData.SetData(DataFormats.Html, StringUtility.FormatInvariant(
			   "Version:1.0\r\nStartHTML:{0:0000000000}\r\nEndHTML:{1:0000000000}\r\nStartFragment:{2:0000000000}\r\nEndFragment:{3:0000000000}\r\n", iHeaderSize, iEndFragment, iStartHtml, iEndHtml)
				+ beginFragment + innerHtml + endFragment, true);
		}

		#endregion

		#region Clipboard Wrappers

		/// <summary>
	    /// Sets the text.
	    /// </summary>
	    /// <param name="strText">The text.</param>
	    /// <returns></returns>
	    public static bool TrySetText(string strText)
        {
            return DoTryClipboardMethod(() => Clipboard.SetText(strText));
        }

	    /// <summary>
	    /// Tries to get the text.
	    /// </summary>
	    /// <param name="strText">The text.</param>
	    /// <returns></returns>
	    public static bool TryGetText(out string strText)
        {
            return DoTryClipboardMethod(() => Clipboard.GetText(), out strText);
        }

	    /// <summary>
	    /// Tries to set the image.
	    /// </summary>
	    /// <param name="bitmap">The bitmap.</param>
	    /// <returns></returns>
	    public static bool TrySetImage(BitmapSource bitmap)
        {
            // A failed set is retried once with the image scaled to fit within 1000 by 1000; the
            // result is true only if one of the two attempts succeeds.
            bool fSucceeded = DoTryClipboardMethod(() => Clipboard.SetImage(bitmap));
            if(!fSucceeded)
            {
                //This is usually do to the size of the Clipboard being too large
                BitmapSizeConstraint sizeLimit = new BitmapSizeConstraint() { Kind = BitmapSizeConstraintKind.MaxSize, Width = 1000, Height = 1000 };
                BitmapSource shrunkenBitmap = BitmapSourceUtility.ScaleToUniformlyFitOrFill(bitmap, sizeLimit);
                if(shrunkenBitmap != null)
                    fSucceeded = DoTryClipboardMethod(() => Clipboard.SetImage(shrunkenBitmap));
            }
            return fSucceeded;
        }

	    /// <summary>
	    /// Sets the data.
	    /// </summary>
	    /// <param name="strDataFormat">The data format.</param>
	    /// <param name="data">The data.</param>
	    /// <returns></returns>
	    public static bool TrySetData(string strDataFormat, object data)
        {
            return DoTryClipboardMethod(() => Clipboard.SetData(strDataFormat, data));
        }

	    /// <summary>
	    /// Tries to get the data.
	    /// </summary>
	    /// <typeparam name="T"></typeparam>
	    /// <param name="strDataFormat">The data format.</param>
	    /// <param name="data">The data.</param>
	    /// <returns></returns>
	    public static bool TryGetData<T>(string strDataFormat, out T data)
        {
            object objData;
            if (DoTryClipboardMethod(() => Clipboard.GetData(strDataFormat), out objData) && objData is T)
            {
                data = (T) objData;
                return true;
            }
            data = default(T);
            return false;
        }

	    /// <summary>
	    /// Sets the data object.
	    /// </summary>
	    /// <param name="data">The data.</param>
	    /// <param name="bMakeCopy">if set to <c>true</c> [b make copy].</param>
	    /// <returns></returns>
	    public static bool TrySetDataObject(DataObject data, bool bMakeCopy)
        {
            return DoTryClipboardMethod(() => Clipboard.SetDataObject(data, bMakeCopy));
        }

	    /// <summary>
	    /// Tries to get the data object.
	    /// </summary>
	    /// <param name="data">The data.</param>
	    /// <returns></returns>
	    public static bool TryGetDataObject(out IDataObject data)
        {
            return DoTryClipboardMethod(Clipboard.GetDataObject, out data);
        }

	    /// <summary>
	    /// Tries the clear.
	    /// </summary>
	    /// <returns></returns>
	    public static bool TryClear()
        {
            return DoTryClipboardMethod(Clipboard.Clear);
        }
        #endregion

        #region Extension Methods

        /// <summary>
        /// Sets a UIElement to the clipboard.
        /// </summary>
        /// <param name="element">The UIElement being copied.</param>
        /// <returns>True if the copy succeeded, if the copy fails false is returned.</returns>
        public static bool TrySetUIElementAsImage(UIElement element)
        {
            BitmapSource bitmap = BitmapSourceUtility.CreateFromUIElementWithBestQuality(element, BitmapRenderQuality.Print);
            if (bitmap == null)
                return false;
            return TrySetImage(bitmap);
        }

        #endregion

        #region Convenience Methods

        /// <summary>
        /// This returns false both when the format is absent and when the clipboard could not be
        /// opened.
        /// </summary>
        public static bool ContainsData(string strClipboardFormat)
        {
            bool fContainsType;
            if (DoTryClipboardMethod(() => Clipboard.ContainsData(strClipboardFormat), out fContainsType))
                return fContainsType;
            return false;
        }

        #endregion

        #region Helper methods

        static bool DoTryClipboardMethod<T>(Func<T> func, out T data)
        {
            T dataOut = default(T);
            bool retVal = DoTryClipboardMethod(() => { dataOut = func(); });
            data = dataOut;
            // A null result counts as failure, so a successful read of an empty value still
            // returns false.
            return retVal && data != null;
        }

        static bool DoTryClipboardMethod(Action action)
        {
            try
            {
                // Out-of-memory errors and ExternalException, which includes COMException,
                // return false.
                action();
            }
            catch (OutOfMemoryException)
            {
                // ignore exception due to data size.
                return false;
            }
            catch (ExternalException)
            {
                // If COMException is a CLIPBRD_E_CANT_OPEN
                // COMException: Requested Clipboard operation did not suceed. This may be because
                // the Clipboard has been accessed too many times by other processes. 
                // 
                // This is sometimes due to a difference between .NET and unmanaged handling the EmptyClipboard method, 
                // nullify the native Clipboard but do not actual close the Clipboard. A .NET call to OpenClipboard 
                // while Clipboard is in this state throws the CLIPBRD_E_CANT_OPEN exception.
                // http://www.developmentnow.com/g/36_2005_8_0_0_233902/EmptyClipboard-can-sometimes-fail-and-the-source-of-the-problem-may-be-the-DFE.htm
                // 
                // While Outlook is attempting to access the Clipboard and Word simultaneously this same error is encountered.
                // In Windows XP there is no Watson option to identify what process may have the Clipboard, under Vista and greater (if memory serves me) you 
                // may be able to get such information by setting a registry key and using the Windows event log.
                Log.Error("Northwind failed to access the clipboard, another program may have it locked.");
                return false;
            }
            return true;
        }
        #endregion
    }
}
