/*
 * Adds a server response's submitted id and error message to a sync item whose content is always
 * held as syndication content.
 */
using System.ServiceModel.Syndication;

namespace Sytato.DigitalLibrary.Synchronization
{
	public class SyncItemResponse : SyncItem, ISyncItemResponse
	{
		protected SyncItemResponse()
		{
		}

		public new static ISyncItemResponse CreateResponse(XmlSyndicationContent content)
		{
			return new SyncItemResponse
			       	{
			       		m_syndicationContent = content,
			       	};
		}

		#region ISyncItemResponse Members

		public string SubmittedId
		{
			get;
			set;
		}

		public string ErrorMessage
		{
			get;
			set;
		}

		#endregion
	}
}
