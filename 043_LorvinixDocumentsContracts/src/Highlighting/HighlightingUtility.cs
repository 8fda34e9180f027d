using System;
using System.Text;

namespace Lorvinix.Documents.Contracts.Highlighting
{
	/// <summary>
	/// Style paths name a user's highlighting style by its palette and title: "palette/title", where a '/' or
	/// '\' inside either name is escaped with '\'. System style names hold no unescaped '/' and are no style paths.
	/// </summary>
	public static class HighlightingUtility
	{
		public static string JoinStylePath(string paletteName, string styleTitle)
		{
			if (paletteName == null)
				throw new ArgumentNullException(nameof(paletteName));
			if (styleTitle == null)
				throw new ArgumentNullException(nameof(styleTitle));
			return Escape(paletteName) + c_separator + Escape(styleTitle);
		}

		/// <summary>
		/// True when the path holds one unescaped '/' between a non-empty palette and title.
		/// </summary>
		public static bool IsStylePath(string stylePath)
		{
			string paletteName, styleTitle;
			return TrySplitStylePath(stylePath, out paletteName, out styleTitle);
		}

		/// <summary>
		/// Throws <see cref="FormatException"/> for what <see cref="IsStylePath"/> rejects.
		/// </summary>
		public static void SplitStylePath(string stylePath, out string paletteName, out string styleTitle)
		{
			if (stylePath == null)
				throw new ArgumentNullException(nameof(stylePath));
			if (!TrySplitStylePath(stylePath, out paletteName, out styleTitle))
				throw new FormatException("Invalid style path: " + stylePath);
		}

		private static bool TrySplitStylePath(string stylePath, out string paletteName, out string styleTitle)
		{
			paletteName = styleTitle = null;
			if (stylePath == null)
				return false;

			var part = new StringBuilder();
			for (int index = 0; index < stylePath.Length; index++)
			{
				char ch = stylePath[index];
				if (ch == c_escape)
				{
					if (++index == stylePath.Length)
						return false;
					part.Append(stylePath[index]);
				}
				else if (ch == c_separator)
				{
					if (paletteName != null)
						return false;
					paletteName = part.ToString();
					part.Clear();
				}
				else
				{
					part.Append(ch);
				}
			}
			styleTitle = part.ToString();
			return !string.IsNullOrEmpty(paletteName) && styleTitle.Length != 0;
		}

		private static string Escape(string name)
		{
			return name.Replace(c_escape.ToString(), @"\\").Replace(c_separator.ToString(), @"\/");
		}

		const char c_separator = '/';
		const char c_escape = '\\';
	}
}
