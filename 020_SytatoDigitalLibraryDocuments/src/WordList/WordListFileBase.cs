using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Sytato.DigitalLibrary.Documents.WordList
{
	/// <summary>
	/// A word list file to import: its XML root (null unless the root element has the expected name) and entries.
	/// </summary>
	internal abstract class WordListFileBase
	{
		protected WordListFileBase(string path, string rootElementName)
		{
			FileInfo = new FileInfo(path);
			XElement root = XDocument.Load(path).Root;
			Root = root != null && root.Name.LocalName == rootElementName ? root : null;
		}

		public FileInfo FileInfo { get; }

		protected XElement Root { get; }

		/// <summary>
		/// The id of the list the file holds (the import id of the document made from it).
		/// </summary>
		public abstract Guid Id { get; }

		public abstract IEnumerable<WordListEntry> Deserialize();

		/// <summary>
		/// The trimmed text of the first child element of that name; null without one.
		/// </summary>
		protected static string GetValue(XElement element, string name)
		{
			return element.Element(name)?.Value.Trim();
		}

		/// <summary>
		/// The trimmed texts of the child elements of that name joined with "; " (as glosses are merged).
		/// </summary>
		protected static string GetValues(XElement element, string name)
		{
			return string.Join("; ", element.Elements(name).Select(x => x.Value.Trim()));
		}
	}
}
