/*
 * Immutable description of one display part: title, name, whether it is enabled by default and its
 * default index, all fixed in the constructor.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Core
{
	[ObjectiveCVisible]
	public sealed class ResourceDisplayPartMetadata : IResourceDisplayPartMetadata
	{
		/// <summary>
		/// No argument is checked, so null strings and any index value are stored and returned as
		/// given.
		/// </summary>
		public ResourceDisplayPartMetadata(
			string strTitle,
			string strName,
			bool bEnabledDefault,
			int nIndexDefault )
		{
			m_strTitle = strTitle;
			m_strName = strName;
			m_bIsEnabledDefault = bEnabledDefault;
			m_nIndexDefault = nIndexDefault;
		}

		#region IResourceDisplayPartMetadata members
		public string Title { get { return m_strTitle; } }
		public string Name { get { return m_strName; } }
		public bool IsEnabledDefault { get { return m_bIsEnabledDefault; } }
		public int IndexDefault { get { return m_nIndexDefault; } }
		#endregion // IResourceDisplayPartMetadata members

		#region member variables
		private readonly string m_strName;
		private readonly string m_strTitle;
		private readonly bool m_bIsEnabledDefault;
		private readonly int m_nIndexDefault;
		#endregion // member variables
	}
}
