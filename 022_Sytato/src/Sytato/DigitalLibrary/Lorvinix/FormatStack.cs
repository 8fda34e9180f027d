using System;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Lorvinix
{
	/// <summary>
	/// The character formats of the RichText content being converted, innermost on top; each pushed format is held
	/// on the unmanaged heap (runs point at it) until the stack is disposed.
	/// </summary>
	internal sealed unsafe class FormatStack : IDisposable
	{
		public void Push(CFormat format)
		{
			var pFormat = (CFormat*) Sinai.@new(sizeof(CFormat));
			*pFormat = format;
			m_stack.Push((IntPtr) pFormat);
			m_listOwned.Add((IntPtr) pFormat);
		}

		public void Pop()
		{
			m_stack.Pop();
		}

		public CFormat* Peek()
		{
			return (CFormat*) m_stack.Peek();
		}

		public int Size()
		{
			return m_stack.Count;
		}

		public void Dispose()
		{
			foreach (IntPtr p in m_listOwned)
				Sinai.delete((void*) p);
			m_listOwned.Clear();
			m_stack.Clear();
		}

		readonly Stack<IntPtr> m_stack = new Stack<IntPtr>();
		readonly List<IntPtr> m_listOwned = new List<IntPtr>();
	}

	/// <summary>
	/// The data elements (links, fields) enclosing the content being converted.
	/// </summary>
	internal sealed class ReferenceStack : IDisposable
	{
		public void Push(Sytato.RichText.RichTextData data)
		{
			m_stack.Push(data);
		}

		public void Pop()
		{
			m_stack.Pop();
		}

		public int Size()
		{
			return m_stack.Count;
		}

		public void Dispose()
		{
			m_stack.Clear();
		}

		readonly Stack<Sytato.RichText.RichTextData> m_stack = new Stack<Sytato.RichText.RichTextData>();
	}

	/// <summary>
	/// Maps font family names to indexes of the title's font table, in the order first met (case-insensitive).
	/// </summary>
	internal sealed class FontTranslationMap : IDisposable
	{
		public int GetFontIndex(string strFontFamily)
		{
			int nIndex;
			if (!m_dictFonts.TryGetValue(strFontFamily, out nIndex))
			{
				nIndex = m_dictFonts.Count;
				m_dictFonts.Add(strFontFamily, nIndex);
			}
			return nIndex;
		}

		public void Dispose()
		{
			m_dictFonts.Clear();
		}

		readonly Dictionary<string, int> m_dictFonts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
	}
}
