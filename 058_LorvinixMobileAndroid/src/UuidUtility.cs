/*
 * Parses UUID text in the 36-character hyphenated form or the 32-character form without hyphens,
 * and stores or reads such text in a file. The Try and file helpers turn failures into null or
 * false instead of throwing.
 */
using Sytato.Utility.Logging;
using Java.Util;
using System;
using System.IO;
using System.Text;

namespace Lorvinix.Mobile.Android
{
	public sealed class UuidUtility
	{
        static readonly Logger Log = LogManager.GetLogger(typeof(UuidUtility).Name);

		public UuidUtility()
		{
		}

		public static UUID TryParseUuid(string uuid)
		{
			UUID uu = null;
			try {
				// Null input, a wrong length and text that UUID.FromString rejects all yield null.
				// Other exception types still propagate.
				uu = ParseUuid(uuid);
			} catch (ArgumentException)
			{
				// ignore failures
			} catch (NullReferenceException)
			{
				// ignore failures
			} catch (Java.Lang.IllegalArgumentException)
			{
				// ignore failures
			}
			return uu;
		}

		public static UUID ParseUuid(string uuid)
		{
			if (uuid.Length == 36)
			{
				return UUID.FromString(uuid);
			}

			if (uuid.Length != 32)
			{
				throw new ArgumentException("uuid has an unexpected number of characters");
			}

			var sb = new StringBuilder();
			// Rebuilds the 8-4-4-4-12 groups from character offsets 0, 8, 12, 16 and 20.
			sb.Append(uuid.Substring(0, 8));
			sb.Append("-");
			sb.Append(uuid.Substring(8, 4));
			sb.Append("-");
			sb.Append(uuid.Substring(12, 4));
			sb.Append("-");
			sb.Append(uuid.Substring(16, 4));
			sb.Append("-");
			sb.Append(uuid.Substring(20, 12));

			var finalUuidString = sb.ToString();

			return UUID.FromString(finalUuidString);
		}

		public static bool WriteToFile(string filePath, string uuidString)
		{
			try {
				File.WriteAllText(filePath, uuidString);
			}
			catch (Exception ex)
			{
				Log.Warn("Failed to write uuid to file {0}: {1}", filePath, ex);
				return false;
			}
			return true;
		}

		public static UUID TryReadFromFile(string filePath)
		{
			string uuidString;
			try {
				uuidString = File.ReadAllText(filePath);
			}
			catch (Exception ex)
			{
				Log.Warn("Failed to read uuid from file {0}: {1}", filePath, ex);
				return null;
			}
			// The whole file content is parsed unchanged, so the file must hold only the UUID
			// text, as WriteToFile writes it.
			return TryParseUuid(uuidString);
		}
	}
}
