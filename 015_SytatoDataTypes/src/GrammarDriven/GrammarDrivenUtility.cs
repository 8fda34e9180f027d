/*
 * Loads the grammar-driven info for one data type: the Misc assembly's embedded resource is read
 * as a zip archive, the entry named after the data type is looked up, and that entry is
 * deserialized with protobuf, all inside a timed log entry.
 */
using System.IO;
using Ionic.Zip;
using Sytato.DataTypes.ProtoBuf;
using Sytato.DataTypes.Utility;
using Sytato.Utility;
using Sytato.Utility.Logging;
using ProtoBuf;

namespace Sytato.DataTypes.GrammarDriven
{
	internal static class GrammarDrivenUtility
	{
		private static readonly Sytato.Utility.Logging.Logger Log = LogManager.GetLogger("GrammarDrivenUtility");

		public static GrammarDrivenDataTypeInfo GetInfo(string dataType)
		{
			using (LogUtility.TimedInfo(Log, "Loading grammar-driven info for '{0}'.", dataType))
			using (Stream misc = DataTypeAssemblies.Misc.GetManifestResourceStream("Sytato.DataTypes.GrammarDrivenInfo.dat"))
			{
				Verify.IsNotNull(misc);

				using (ZipFile zipFile = ZipFileUtility.Open(misc))
				{
					ZipEntry entry = zipFile[dataType];
					// A data type with no matching entry gives null rather than an error, so
					// callers must check for null.
					if (entry == null)
					{
						return null;
					}

					using (Stream rawStream = entry.OpenReader())
					using (Stream stream = new BufferedStream(rawStream))
					{
						return Serializer.Deserialize<GrammarDrivenDataTypeInfo>(stream);
					}
				}
			}
		}
	}
}
