/*
 * Tests Lorvinix4ApplicationUtility and UpdateManagerPreferences. Each registry test seeds values
 * under HKCU, calls the utility and deletes what it seeded in a finally block, so runs leave
 * nothing behind. The preference tests reach the non-public OnSave and OnLoad by reflection.
 * OnSave writes into an XmlDocument, and OnLoad reads from an XmlReader placed on the root
 * element.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;
using Sytato.DigitalLibrary;
using Sytato.Utility.Data;
using Xunit;

namespace BRIVIVEX.Indexer.Tests
{
	// Lorvinix4ApplicationUtility's logging switch, version gate and database-upgrade switch (Mono's registry).
	public class ApplicationUtilityTests
	{
		[Fact]
		public void LoggingIsEnabledByTheRegistryValue()
		{
			// The stored int 1 is the value for which InitializeLogging is expected to return
			// true.
			using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Lorvinix4\Logging"))
				key.SetValue("Enabled", 1);
			try
			{
				Assert.True(Lorvinix4ApplicationUtility.InitializeLogging());
			}
			finally
			{
				// Passing false makes the cleanup quiet when the key is already gone.
				Registry.CurrentUser.DeleteSubKeyTree(@"Software\Lorvinix4\Logging", false);
			}
		}

		[Theory]
		[InlineData("99.0.0.0", false)]
		[InlineData("1.0.0.0", true)]
		[InlineData(null, true)]
		public void VersionGateRefusesADowngrade(string lastVersion, bool expected)
		{
			// A fresh user ID gives each case its own Version key, so cases never see each other's
			// recorded version.
			string userId = "gate-" + Guid.NewGuid().ToString("N");
			string keyName = @"Software\" + CommonPaths.RegistryKeyName + @"\Users\" + userId;
			// The null case writes no key, which stands for a first run and must pass the gate.
			if (lastVersion != null)
			{
				using (var key = Registry.CurrentUser.CreateSubKey(keyName + @"\Version"))
					key.SetValue("AssemblyVersion", lastVersion);
			}
			try
			{
				var user = new User(null, new UserData(Path.Combine(Path.GetTempPath(), "Users"), userId));
				string lastDisplayVersion;
				Assert.Equal(expected, Lorvinix4ApplicationUtility.VerifyApplicationVersion(user, out lastDisplayVersion));
				using (var key = Registry.CurrentUser.OpenSubKey(keyName + @"\Version"))
				{
					// An upgrade (or a first run) records the running version; a downgrade leaves the newer one.
					string expectedVersion = expected ? ApplicationUtilityVersion() : lastVersion;
					Assert.Equal(expectedVersion, key.GetValue("AssemblyVersion"));
				}
			}
			finally
			{
				Registry.CurrentUser.DeleteSubKeyTree(keyName, false);
			}
		}

		/// <summary>
		/// The expected registry text must use the same FormatVersionString form the utility
		/// writes.
		/// </summary>
		static string ApplicationUtilityVersion()
		{
			return Sytato.Utility.ApplicationUtility.FormatVersionString(typeof(Lorvinix4ApplicationUtility).Assembly.GetName().Version);
		}

		/// <summary>
		/// A stored 2 is rewritten to 1 without disabling upgrades in this run; 1 disables them and
		/// is kept; 0 leaves them enabled and is kept.
		/// </summary>
		[Theory]
		[InlineData(2, 1, false)]
		[InlineData(1, 1, true)]
		[InlineData(0, 0, false)]
		public void DatabaseUpgradeSwitch(int value, int valueAfter, bool disabled)
		{
			string keyName = @"Software\" + CommonPaths.Lorvinix4RegistryKeyName;
			using (var key = Registry.CurrentUser.CreateSubKey(keyName))
				key.SetValue("NoUpgradeDatabase", value);
			try
			{
				// DisableDatabaseUpgrades is static, so it is cleared before the call and again in
				// finally to keep cases apart.
				LocalFileDatabaseUtility.DisableDatabaseUpgrades = false;
				Lorvinix4ApplicationUtility.EnableOrDisableDatabaseUpgrades();
				Assert.Equal(disabled, LocalFileDatabaseUtility.DisableDatabaseUpgrades);
				using (var key = Registry.CurrentUser.OpenSubKey(keyName))
					Assert.Equal(valueAfter, key.GetValue("NoUpgradeDatabase"));
			}
			finally
			{
				LocalFileDatabaseUtility.DisableDatabaseUpgrades = false;
				using (var key = Registry.CurrentUser.CreateSubKey(keyName))
					key.DeleteValue("NoUpgradeDatabase", false);
			}
		}
	}

	// UpdateManagerPreferences written and read back.
	public class UpdateManagerPreferencesTests
	{
		/// <summary>
		/// A new instance saves OptIn as "true" and both hours as "0"; these are the defaults the
		/// other tests rely on.
		/// </summary>
		[Fact]
		public void PreferencesRoundTrip()
		{
			var preferences = new UpdateManagerPreferences();
			var element = Save(preferences);
			Assert.Equal("true", element.GetAttribute("OptIn"));
			Assert.Equal("0", element.GetAttribute("StartDownloadHour"));
			Assert.Equal("0", element.GetAttribute("StopDownloadHour"));

			preferences.StartDownloadHour = 22;
			preferences.OptIn = false;
			// The saved attributes are rebuilt into a literal element so the round trip passes
			// through real XML text.
			var loaded = Load("<p " + AttributesOf(Save(preferences)) + "/>");
			Assert.Equal(22, loaded.StartDownloadHour);
			Assert.False(loaded.OptIn);
		}

		/// <summary>
		/// Attributes absent from the element leave the constructor's defaults in place.
		/// </summary>
		[Theory]
		[InlineData("<p StartDownloadHour=\"22\"/>", true, 22)]
		[InlineData("<p OptIn=\"false\"/>", false, 0)]
		public void MissingAttributesKeepTheDefaults(string xml, bool optIn, int startHour)
		{
			var loaded = Load(xml);
			Assert.Equal(optIn, loaded.OptIn);
			Assert.Equal(startHour, loaded.StartDownloadHour);
		}

		[Theory]
		[InlineData("<p OptIn=\"yes\"/>")]
		[InlineData("<p StartDownloadHour=\"ten\"/>")]
		public void MalformedValuesThrow(string xml)
		{
			// MethodInfo.Invoke wraps what OnLoad throws, so the FormatException is checked as the
			// inner exception.
			var ex = Assert.Throws<TargetInvocationException>(() => Load(xml));
			Assert.IsType<FormatException>(ex.InnerException);
		}

		static XmlElement Save(UpdateManagerPreferences preferences)
		{
			var document = new XmlDocument();
			// The navigator's writer puts elements straight into the document; disposing it
			// commits them before DocumentElement is read.
			using (var writer = document.CreateNavigator().AppendChild())
			{
				writer.WriteStartElement("p");
				typeof(UpdateManagerPreferences).GetMethod("OnSave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(preferences, new object[] { writer });
				writer.WriteEndElement();
			}
			return document.DocumentElement;
		}

		static string AttributesOf(XmlElement element)
		{
			var text = "";
			foreach (XmlAttribute attribute in element.Attributes)
				if (attribute.Value.Length != 0)
					text += attribute.Name + "=\"" + attribute.Value + "\" ";
			return text;
		}

		static UpdateManagerPreferences Load(string xml)
		{
			var preferences = new UpdateManagerPreferences();
			using (var reader = XmlReader.Create(new StringReader(xml)))
			{
				// MoveToContent places the reader on the root element, whose attributes OnLoad
				// reads.
				reader.MoveToContent();
				typeof(UpdateManagerPreferences).GetMethod("OnLoad", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(preferences, new object[] { reader });
			}
			return preferences;
		}
	}
}
