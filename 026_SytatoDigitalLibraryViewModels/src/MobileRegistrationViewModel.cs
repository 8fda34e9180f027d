/*
 * Shows one application registration for a resource and tracks whether that resource should be
 * downloaded to it. When ShouldDownload is set to a changed value and a registration id exists, it
 * notifies bindings and writes the new state through the DeviceResourceManager.
 * SetShouldDownloadNoDatabaseUpdate changes the flag and notifies without that write.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Media.Imaging;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.ViewModels
{
	[ObjectiveCVisible]
	public sealed class MobileRegistrationViewModel : NotifyPropertyChangedBase
	{
		public static readonly string ShouldDownloadProperty = ExpressionUtility.GetPropertyName((MobileRegistrationViewModel x) => x.ShouldDownload);

		readonly DeviceResourceManager m_deviceResourceManager;
		readonly string m_resourceId;
		readonly DeviceRegistrationInfo m_deviceRegistrationInfo;
		readonly bool m_isRegistered;
		bool m_shouldDownload;

		public MobileRegistrationViewModel(DeviceRegistrationInfo info, DeviceResourceManager deviceResourceManager, string resourceId, bool isRegistered, bool shouldDownload)
		{
			// All three reference arguments are required, and both flags are stored as given.
			if (deviceResourceManager == null)
				throw new ArgumentNullException("deviceResourceManager");

			if (info == null)
				throw new ArgumentNullException("info");

			if (resourceId == null)
				throw new ArgumentNullException("resourceId");

			m_deviceResourceManager = deviceResourceManager;
			m_deviceRegistrationInfo = info;
			m_resourceId = resourceId;
			m_isRegistered = isRegistered;
			m_shouldDownload = shouldDownload;
		}

		public string ApplicationLabel
		{
			get { return m_deviceRegistrationInfo.GetLabel(); }
		}

		public BitmapSource ApplicationIcon
		{
			get { return m_deviceRegistrationInfo.GetBitmap(); }
		}

		public string RegistrationId
		{
			get { return m_deviceRegistrationInfo.RegistrationId; }
		}

		public string ResourceId
		{
			get { return m_resourceId; }
		}

		public bool IsRegistered
		{
			get { return m_isRegistered; }
		}

		/// <summary>
		/// Updates the flag and notifies bindings but never calls SetDownloadedState, so the
		/// manager's stored state is left unchanged.
		/// </summary>
		public void SetShouldDownloadNoDatabaseUpdate(bool value)
		{
			SetPropertyField(ShouldDownloadProperty, value, ref m_shouldDownload);
		}

		public bool ShouldDownload
		{
			get { return m_shouldDownload; }
			set
			{
				// The write happens only when SetPropertyField reports a change, so setting the
				// current value again does nothing.
				if (SetPropertyField(ShouldDownloadProperty, value, ref m_shouldDownload))
				{
					// If the registration id is null or empty, the flag still changes locally but
					// nothing is stored.
					if (!String.IsNullOrEmpty(m_deviceRegistrationInfo.RegistrationId))
					{
						// A one-item list that pairs the resource id with the registration id,
						// which is the input SetDownloadedState takes.
						var downloadedList = new[] { new System.Collections.Generic.KeyValuePair<string, string>(m_resourceId, m_deviceRegistrationInfo.RegistrationId) };
						m_deviceResourceManager.SetDownloadedState(downloadedList, m_shouldDownload);
					}
				}
			}
		}
	}
}
