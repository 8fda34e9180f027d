/*
 * Reads the PreferredStyleId attribute from the reader's current element, the root where
 * LoadSyncV1Data positions it, and converts it with StyleSyncItem.ConvertIdToGuid; a missing or
 * empty attribute leaves PreferredStyleId null.
 */
using System;
using System.Xml;

using Lorvinix.Documents.Contracts.CbvStyles;

namespace Sytato.DigitalLibrary.RichText
{
	/// <summary>
    /// Holds a old-style v1 CopyBibleVersesPreference serialized as xml.
	/// </summary>
	public class CopyBibleVersesPreferenceMigrationData : IMigrationData
	{
	    public Guid? PreferredStyleId { get; private set; }

	    public void LoadFromXml(XmlReader reader)
	    {
	        string idAttr = reader.GetAttribute("PreferredStyleId");
	        if (!string.IsNullOrEmpty(idAttr))
	            PreferredStyleId = StyleSyncItem.ConvertIdToGuid(idAttr);
	    }
	}
}
