/*
 * Turns a name plus a creation delegate into a HandoutItemKind: Name returns the stored name, and
 * CreateCore passes the item's XmlReader straight to the delegate.
 */
using System;
using System.Xml;

namespace Sytato.DigitalLibrary.Documents.Handout
{
	internal sealed class StandardHandoutItemKind : HandoutItemKind
	{
		public StandardHandoutItemKind(string strName, Func<XmlReader, HandoutItem> fnCreate)
		{
			m_strName = strName;
			m_fnCreate = fnCreate;
		}

		public override string Name => m_strName;

		protected override HandoutItem CreateCore(XmlReader reader) => m_fnCreate(reader);

		readonly string m_strName;
		readonly Func<XmlReader, HandoutItem> m_fnCreate;
	}
}
