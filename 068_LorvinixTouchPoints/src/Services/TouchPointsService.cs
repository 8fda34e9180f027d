/*
 * Stamps every event with the device registration id and a user id, then posts them as one
 * collection through the proxy. A null sequence sends nothing.
 */
using System.Collections.Generic;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.TouchPoints.Models;
using Lorvinix.TouchPoints.Proxy;

namespace Lorvinix.TouchPoints.Services
{
	internal sealed class TouchPointsService
	{
		#region Instance variables
		readonly TouchPointsProxy m_proxy;
		#endregion

		public TouchPointsService(bool useInternalEndpoints)
		{
			m_proxy = new TouchPointsProxy(useInternalEndpoints);
		}

		public void Report(IEnumerable<EventWithRegistrationDto> events, WebServiceRequestSettings requestSettings, string deviceRegistrationId, bool anonymizeUser, IWorkState workState)
		{
			if (events == null)
				return;

			var collection = new EventWithRegistrationCollectionDto { Events = events };
			// With anonymizeUser set, every event gets UserId -99; otherwise UserId is set to
			// null.
			var userId = anonymizeUser ? -99 : (int?)null;

			foreach (var eventDto in collection.Events)
			{
				eventDto.UserId = userId;
				eventDto.RegistrationId = deviceRegistrationId;
			}

			m_proxy.Events(collection, requestSettings, workState);
		}
	}
}
