using System;

namespace Sytato.Utility
{
	/// <summary>
	/// A title together with the form it sorts by ("The Hobbit" sorts as "Hobbit").
	/// </summary>
	public sealed class SortableTitle : IEquatable<SortableTitle>
	{
		/// <summary>
		/// The empty title.
		/// </summary>
		public static readonly SortableTitle Empty = new SortableTitle("");

		/// <summary>
		/// A title that sorts as it is written.
		/// </summary>
		public SortableTitle(string text)
			: this(text, text)
		{
		}

		/// <summary>
		/// A title that sorts as <paramref name="sortAs"/>.
		/// </summary>
		public SortableTitle(string text, string sortAs)
		{
			if (text == null)
				throw new ArgumentNullException("text");
			m_text = text;
			m_sortAs = sortAs ?? text;
		}

		/// <summary>
		/// The title as it is displayed.
		/// </summary>
		public string Text
		{
			get { return m_text; }
		}

		/// <summary>
		/// The form of the title that it is sorted by.
		/// </summary>
		public string SortAs
		{
			get { return m_sortAs; }
		}

		public bool Equals(SortableTitle other)
		{
			return other != null && m_text == other.m_text && m_sortAs == other.m_sortAs;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as SortableTitle);
		}

		public override int GetHashCode()
		{
			return m_text.GetHashCode() ^ m_sortAs.GetHashCode();
		}

		/// <summary>
		/// Returns the displayed text.
		/// </summary>
		public override string ToString()
		{
			return m_text;
		}

		readonly string m_text;
		readonly string m_sortAs;
	}
}
