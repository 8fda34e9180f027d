using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows
{
	/// <summary>
	/// A utility class for working with Bitmap data.
	/// </summary>
	public static class BitmapUtility
	{
		/// <summary>
		/// The logger.
		/// </summary>
		static readonly Logger Log = LogManager.GetLogger("BitmapUtility");

		/// <summary>
		/// Creates from byte array.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns></returns>
		public static Bitmap CreateFromByteArray(byte[] data)
		{
			// Bitmap decoding failures come back as null and a warning in the log instead of an
			// exception; a null data array still throws.
			Exception exception;
			var retVal = CreateFromByteArray(data, out exception);
			if (exception != null)
			{
				Log.Warn("{0} trying to load Bitmap from Stream: {1}", exception.GetType().Name, exception.Message);
			}
			return retVal;
		}

		/// <summary>
		/// Creates from byte array.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="exception">The exception.</param>
		/// <returns></returns>
		public static Bitmap CreateFromByteArray(byte[] data, out Exception exception)
		{
			if (data == null)
				throw new ArgumentNullException("data");
			// The stream is opened read-only over the caller's array. It is left open because
			// the Bitmap needs a live stream behind it for its whole life.
			Stream stream = new MemoryStream(data, false);
				try
				{
					exception = null;
					return new Bitmap(stream);
				}
				catch (ArgumentException ae)
				{
					exception = ae;
				}
				catch (ExternalException ex)
				{
					exception = ex;
				}
			// Reached only when the decoder rejected the bytes; exception holds the cause.
			return null;
		}
	}
}
