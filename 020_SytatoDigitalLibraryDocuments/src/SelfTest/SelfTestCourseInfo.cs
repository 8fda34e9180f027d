using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SelfTest
{
	///<summary>Contains information about a particular self test course.</summary>
	///<remarks>This class is ObjectiveC visible because courses are exported to the iOS version.</remarks>
	[ObjectiveCVisible]
	public sealed class SelfTestCourseInfo
	{
		///<summary>The resource ID of the course.</summary>
		public string ResourceId { get { return m_strResourceId; } }

		///<summary>The date that the course was last accessed in the user's library. May be DateTime.MinValue if the course
		/// has not been accessed or if this value is unknown.</summary>
		public DateTime LastAccessed { get { return m_dtLastAccessed; } }

		/// <summary>
		/// Pass DateTime.MinValue when the last access is unknown or has not happened, as
		/// LastAccessed documents.
		/// </summary>
		public SelfTestCourseInfo(string strResourceId, DateTime dtLastAccessed)
		{
			// The resource id is stored without a null check.
			m_strResourceId = strResourceId;
			m_dtLastAccessed = dtLastAccessed;
		}

		private readonly string m_strResourceId;
		private readonly DateTime m_dtLastAccessed;
	}
}
