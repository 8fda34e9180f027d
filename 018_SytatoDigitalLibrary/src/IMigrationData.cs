using System.Xml;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// The data of a preference stored by the earlier (sync v1) preferences store, read from its XML so that a
	/// <see cref="PreferencesMigrationStrategy{T}"/> can migrate it.
	/// </summary>
	public interface IMigrationData
	{
		/// <summary>
		/// Reads the data from the reader, which is positioned on the root element of the stored preference.
		/// </summary>
		void LoadFromXml(XmlReader reader);
	}
}
