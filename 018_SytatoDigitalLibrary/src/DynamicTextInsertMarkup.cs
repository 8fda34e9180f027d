/*
 * Keeps rich-text element lists for dynamic text runs in memory, each under a string key built
 * from the run's reference, resource id and filter. Callers store lists with SetData and read them
 * back either by run or by a key from MakeKey. Saving and loading both throw, so this markup
 * cannot go through XML. Clone goes through CloneCore and the protected constructor, which gives
 * the copy its own dictionary built from the entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
	public class DynamicTextInsertMarkup : ResourceMarkup
	{
		public DynamicTextInsertMarkup()
		{
			m_dictData = new Dictionary<string, List<RichTextElement>>();
		}

		public void SetData(RichTextDynamicTextRun dtext, List<RichTextElement> listData)
		{
			string strKey = MakeKey(dtext);

			// The first list stored for a key wins; a later SetData with the same key is silently
			// ignored rather than replacing it.
			if (!m_dictData.ContainsKey(strKey))
				m_dictData.Add(strKey, listData);
		}

		public IList<RichTextElement> GetData(string strKey)
		{
			List<RichTextElement> list;

			// An unknown key gives null rather than an empty list.
			if (m_dictData.TryGetValue(strKey, out list))
				return list;
			else
				return null;
		}

		public IList<RichTextElement> GetData(RichTextDynamicTextRun dtext)
		{
			return GetData(MakeKey(dtext));
		}

		/// <summary>
		/// Null resource id or filter becomes empty, so ("r", null, "f") and ("r", "", "f") both
		/// give "r;;f".
		/// </summary>
		public static string MakeKey(string strReference, string strResourceId, string strFilter)
		{
			return strReference + ";" + (strResourceId ?? "") + ";" + (strFilter ?? "");
		}

		public static string MakeKey(RichTextDynamicTextRun dtext)
		{
			return MakeKey(dtext.Reference.SaveToString(), dtext.ResourceId, dtext.Filter);
		}

		/// <summary>
		/// Declared with new, so it hides the base enumerator only when the static type is
		/// DynamicTextInsertMarkup.
		/// </summary>
		public new IEnumerator<KeyValuePair<string, List<RichTextElement>>> GetEnumerator()
		{
			return m_dictData.GetEnumerator();
		}

		public new DynamicTextInsertMarkup Clone()
		{
			return (DynamicTextInsertMarkup)base.Clone();
		}

		protected internal override XElement SaveCore()
		{
			throw new NotSupportedException();
		}

		protected DynamicTextInsertMarkup(DynamicTextInsertMarkup other)
		{
			m_dictData = other.m_dictData.ToDictionary();
		}

		protected override ResourceMarkup CloneCore()
		{
			return new DynamicTextInsertMarkup(this);
		}

		protected override void Load(XElement xElement)
		{
			throw new NotSupportedException();
		}

		readonly Dictionary<string, List<RichTextElement>> m_dictData;
	}
}
