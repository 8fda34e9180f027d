/*
 * Answers string-folding lookups from an override table first, and falls back to a wrapped folder
 * for any script whose lookup yields null. Both constructors reject a null base folder.
 */
using System;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.Globalization
{
	public class OverrideStringFolder : StringFolder
	{
		private readonly IDictionary<TextScript, StringFolding> m_dictOverrides;
		private readonly StringFolder m_baseStringFolder;

		public OverrideStringFolder(StringFolder baseStringFolder, TextScript script1, StringFolding folding1)
		{
			if (baseStringFolder == null)
				throw new ArgumentNullException("baseStringFolder");
			m_baseStringFolder = baseStringFolder;
			m_dictOverrides = new Dictionary<TextScript, StringFolding> { { script1, folding1 } };
			// A single override also covers Universal, so a Universal request gets folding1 rather
			// than the base folder's folding.
			if (script1 != TextScript.Universal)
				m_dictOverrides.Add(TextScript.Universal, folding1);
		}

		public OverrideStringFolder(StringFolder baseStringFolder, IDictionary<TextScript, StringFolding> dictOverrides)
		{
			if (dictOverrides == null)
				throw new ArgumentNullException("dictOverrides");
			if (baseStringFolder == null)
				throw new ArgumentNullException("baseStringFolder");
			// The caller's dictionary is stored by reference, so later edits to it change the
			// lookups.
			m_dictOverrides = dictOverrides;
			m_baseStringFolder = baseStringFolder;
		}

		public override StringFolding GetFolding(TextScript script)
		{
			return m_dictOverrides.GetValueOrDefault(script) ?? m_baseStringFolder.GetFolding(script);
		}
	}
}
