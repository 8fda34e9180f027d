using System;
using System.IO;

namespace Lorvinix.Mobile.ViewModels
{
	/// <summary>
	/// Keeps the chosen service endpoint kind (such as "Beta") in the device's settings, so that it holds after the
	/// app restarts: a file in the local application data folder.
	/// </summary>
	public sealed class DeviceSettingsServiceEndpointKindProvider
	{
		readonly string m_path;

		public DeviceSettingsServiceEndpointKindProvider(string settingsFolder = null)
		{
			m_path = Path.Combine(settingsFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lorvinix"), "ServiceEndpointKind");
		}

		/// <summary>
		/// Null until a kind has been set.
		/// </summary>
		public string GetKind()
		{
			return File.Exists(m_path) ? File.ReadAllText(m_path) : null;
		}

		public void SetKind(string kind)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_path));
			File.WriteAllText(m_path, kind);
		}
	}
}
