/*
 * Holds a data type reference and a title, fixed at construction and exposed read-only.
 */
using Sytato.DataTypes;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[Sytato.Utility.ObjectiveCVisible]
	public sealed class PreachingThemePericope   
	{
		readonly DataTypeReference m_reference;
		readonly string m_title;
		/// <summary>
		/// Stores both arguments unchecked, so a null reference or title is returned as given.
		/// </summary>
		public PreachingThemePericope(DataTypeReference reference, string title)
		{
			m_reference = reference;
			m_title = title;
		}

		public DataTypeReference Reference { get { return m_reference; } }
		public string Title { get { return m_title; } }
	}
}
