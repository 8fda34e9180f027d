using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Stored as DeviceId and RegistrationId attributes plus Devices and Registrations child
	/// elements. Each child holds the string form produced by SaveToString.
	/// </summary>
	public sealed class DeviceRegistrationLocalPreferences : PreferencesBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceRegistrationLocalPreferences"/> class.
		/// </summary>
		public DeviceRegistrationLocalPreferences()
		{
			// These defaults mean an instance that is never loaded still reports ids. OnLoad falls
			// back to the same values.
			DeviceId = DeviceInfoUtility.GetUnregisteredDeviceId();
			RegistrationId = DeviceInfoUtility.GetUnregisteredRegistrationId();

			// make sure we don't return null values in this case
			Devices = new ReadOnlyDictionary<string, DeviceInfo>(new Dictionary<string, DeviceInfo>());
			Registrations = new ReadOnlyDictionary<string, DeviceRegistrationInfo>(new Dictionary<string, DeviceRegistrationInfo>());
		}

		/// <summary>
		/// unique device identifier for this device
		/// </summary>
		public string DeviceId
		{
			get;
			set;
		}

		/// <summary>
		/// unique installation identifier for this device
		/// </summary>
		public string RegistrationId
		{
			get;
			set;
		}

		/// <summary>
		/// devices this device knows about (does not include this device)
		/// </summary>
		public ReadOnlyDictionary<string, DeviceInfo> Devices
		{
			get;
			set;
		}

		/// <summary>
		/// installations this device knows about (does not include this installation)
		/// </summary>
		public ReadOnlyDictionary<string, DeviceRegistrationInfo> Registrations
		{
			get;
			set;
		}

		/// <summary>
		/// loads this object from the XML document it was serialized to
		/// </summary>
		/// <param name="reader">contains the XML document being loaded from</param>
		protected override void OnLoad(XmlReader reader)
		{
			// A missing attribute gives the same unregistered id as the constructor, so a document
			// without ids loads like a new instance.
			DeviceId = reader.GetAttribute("DeviceId") ?? DeviceInfoUtility.GetUnregisteredDeviceId();
			RegistrationId = reader.GetAttribute("RegistrationId") ?? DeviceInfoUtility.GetUnregisteredRegistrationId();

			var devices = new Dictionary<string, DeviceInfo>();
			var registrations = new Dictionary<string, DeviceRegistrationInfo>();

			foreach (var element in XmlUtility.ReadChildNodes(reader))
			{
				if (element.LocalName == "Devices")
				{
					foreach (var deviceElement in XmlUtility.ReadChildNodes(element))
					{
						if (deviceElement.LocalName == "Device")
						{
							var info = DeviceInfo.LoadFromString(XmlUtility.ReadInnerText(deviceElement));
							// Entries whose text does not parse (LoadFromString returns null) are
							// dropped. When ids repeat, the first entry in document order wins.
							if (info != null && !devices.ContainsKey(info.DeviceId))
							{
								devices.Add(info.DeviceId, info);
							}
						}
					}
				}

				if (element.LocalName == "Registrations")
				{
					foreach (var registrationElement in XmlUtility.ReadChildNodes(element))
					{
						if (registrationElement.LocalName == "Registration")
						{
							var info = DeviceRegistrationInfo.LoadFromString(XmlUtility.ReadInnerText(registrationElement));
							if (info != null && !registrations.ContainsKey(info.RegistrationId))
							{
								registrations.Add(info.RegistrationId, info);
							}
						}
					}
				}
			}

			// Both collections are replaced only after the whole document has been read.
			Devices = devices.AsReadOnly();
			Registrations = registrations.AsReadOnly();
		}

		/// <summary>
		/// saves this object to the specified XML writer
		/// </summary>
		/// <param name="writer">xml will be written here</param>
		protected override void OnSave(XmlWriter writer)
		{
			// Null ids are left out. Loading that document yields the unregistered defaults, not
			// null.
			if (DeviceId != null)
				XmlWriterUtility.WriteAttribute(writer, "DeviceId", DeviceId);

			if (RegistrationId != null)
				XmlWriterUtility.WriteAttribute(writer, "RegistrationId", RegistrationId);

			// The wrapper elements are always written, even when empty, under the names OnLoad
			// looks for.
			using (XmlWriterUtility.WriteScopedElement(writer, "Devices"))
			{
				foreach (var item in Devices)
				{
					if (item.Value != null)
					{
						XmlWriterUtility.WriteElement(writer, "Device", item.Value.SaveToString());
					}
				}
			}

			using (XmlWriterUtility.WriteScopedElement(writer, "Registrations"))
			{
				foreach (var item in Registrations)
				{
					if (item.Value != null)
					{
						string itemString = item.Value.SaveToString();

						// Registrations whose string form is null are not written.
						if (itemString != null)
						{
							XmlWriterUtility.WriteElement(writer, "Registration", item.Value.SaveToString());
						}
					}
				}
			}
		}
	}
}
