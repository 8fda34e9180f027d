using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using Microsoft.Win32;
using Sytato.DigitalLibrary;
using Xunit;

namespace BRIVIVEX.Indexer.Tests
{
	// A downloaded application update's installer is found and recorded; old records are cleaned up.
	// The Windows front end's hooks are called on an instance that was not started (they use only the registry and
	// the download folder).
	public class UpdateTests
	{
		static readonly string s_updatesKey = @"SOFTWARE\" + CommonPaths.RegistryKeyName + @"\Updates";

		[Theory]
		[InlineData(new[] { "LorvinixSetup.exe", "other.exe" }, "LorvinixSetup.exe")]
		[InlineData(new[] { "other.exe", "readme.txt" }, "other.exe")]
		[InlineData(new[] { "readme.txt" }, "")]
		public void InstallerOfAFinishedUpdate(string[] files, string expected)
		{
			string folder = Path.Combine(Path.GetTempPath(), "update-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			foreach (string file in files)
				File.WriteAllText(Path.Combine(folder, file), "");
			try
			{
				string path = (string) Invoke("ProcessFinishedApplicationUpdate_GetInstallerPath", folder);
				Assert.Equal(expected == "" ? "" : Path.Combine(folder, expected), path);
				// With no installer the download folder is removed.
				Assert.Equal(expected != "", Directory.Exists(folder));
			}
			finally
			{
				if (Directory.Exists(folder))
					Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void InstallerPathIsRecordedAndOldRecordsRemoved()
		{
			Registry.CurrentUser.DeleteSubKeyTree(s_updatesKey, false);
			try
			{
				Invoke("ProcessFinishedApplicationUpdate_PersistInstallerPath", new Version(99, 0), "/downloads/LorvinixSetup.exe");
				using (var key = Registry.CurrentUser.CreateSubKey(s_updatesKey))
				{
					Assert.Equal("/downloads/LorvinixSetup.exe", key.GetValue("99.0"));
					key.SetValue("1.0", "/old.exe");
					key.SetValue("junk", "/junk.exe");
				}

				Invoke("FinalizeApplicationUpdates_UpdateRegistry", new Version(5, 0));

				using (var key = Registry.CurrentUser.OpenSubKey(s_updatesKey))
					Assert.Equal(new[] { "99.0" }, key.GetValueNames());
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(s_updatesKey, false);
			}
		}

		static object Invoke(string method, params object[] args)
		{
			object program = FormatterServices.GetUninitializedObject(typeof(WindowsIndexerProgram));
			return typeof(WindowsIndexerProgram).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(program, args);
		}
	}

	// Downloads wait for UpdateManagerPreferences' hours: equal hours mean any time; a stop hour before the start hour
	// spans midnight.
	public class DownloadHoursTests
	{
		[Theory]
		[InlineData(13, 0, 0, true)]
		[InlineData(13, 9, 17, true)]
		[InlineData(17, 9, 17, false)]
		[InlineData(8, 9, 17, false)]
		[InlineData(23, 22, 6, true)]
		[InlineData(5, 22, 6, true)]
		[InlineData(12, 22, 6, false)]
		public void DownloadsRunWithinTheHours(int hour, int startHour, int stopHour, bool expected)
		{
			Assert.Equal(expected, IndexerProgram.IsWithinDownloadHours(hour, startHour, stopHour));
		}
	}
}
