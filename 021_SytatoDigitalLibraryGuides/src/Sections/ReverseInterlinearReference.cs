/*
 * Read-only holder that pairs a resource id with a Bible reference and a position in that
 * resource's document. All three values are fixed in the constructor.
 */
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Xml;
using Sytato.DigitalLibrary.Text;
using Sytato.Utility.Windows.Globalization;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	[ObjectiveCVisible]
	public sealed class	ReverseInterlinearReference : NotifyPropertyChangedImmutableBase
	{
		/// <summary>
		/// No argument is checked, so a null id or reference and any integer position are stored
		/// exactly as given.
		/// </summary>
		public ReverseInterlinearReference(string strResourceId, Sytato.DataTypes.Bible.BibleReference reference, int nDocumentPosition)
		{
			m_strResourceId = strResourceId;
			m_reference = reference;
			m_nDocumentPosition = nDocumentPosition;
		}
		public string	ResourceId
		{
			get
			{
				return m_strResourceId;
			}
		}
		public BibleReference	BibleReference
		{
			get
			{
				return m_reference;
			}
		}
		public int DocumentPosition
		{
			get
			{
				return m_nDocumentPosition;
			}
		}
		
		private readonly string m_strResourceId;
		private readonly Sytato.DataTypes.Bible.BibleReference m_reference;
		private readonly int m_nDocumentPosition;
	}
}
