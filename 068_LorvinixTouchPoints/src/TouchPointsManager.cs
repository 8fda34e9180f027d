/*
 * Records host events and uploads them in the background. Each new event is first written to the
 * local SQLite cache and then sent on the work group. TrySendAllCachedEventsAsync retries
 * everything still cached. Uploads run in batches of about 50 and stop when the host reports
 * offline, the work is canceled or reporting is off. A batch leaves the cache only after its
 * upload succeeds, so failed batches stay for the next retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility.Threading;
using Lorvinix.TouchPoints.Models;
using Lorvinix.TouchPoints.Services;
using Sytato.Utility;
using Sytato.Utility.Collections;
using Sytato.Utility.Data;
using Sytato.Utility.Json;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;

namespace Lorvinix.TouchPoints
{
	public sealed class TouchPointsManager : DisposableService
	{
		private static readonly Logger Log = LogManager.GetLogger("TouchPointsManager");
		private readonly TouchPointsService m_touchPointsReporter;
		private readonly ITouchPointsManagerCallbacks m_clientCallbacks;

		private LocalSqlCache m_localCache;
		private AsyncWorkGroup m_workGroup;

		public TouchPointsManager(ITouchPointsManagerCallbacks clientCallbacks, TouchPointsManagerSettings settings)
		{
			if (clientCallbacks == null)
				throw new ArgumentNullException("clientCallbacks");

			if (settings == null)
				throw new ArgumentNullException("settings");

			m_clientCallbacks = clientCallbacks;

			m_workGroup = new AsyncWorkGroup();
			m_localCache = new LocalSqlCache(settings.ConnectorProviderFactory);
			m_touchPointsReporter = new TouchPointsService(settings.UseInternalServiceEndpoints);
		}

		public void SendEventAsync(string eventType)
		{
			var eventDto = CreateEvent(eventType);
			SendAsync(eventDto);
		}

		public void SendEventAsync(string eventType, string payloadKey, object payload)
		{
			var eventDto = CreateEvent(eventType);
			eventDto.Data.Add(payloadKey, payload);
			SendAsync(eventDto);
		}

		public void SendEventAsync(string eventType, IDictionary<string, object> payload)
		{
			var eventDto = CreateEvent(eventType);
			eventDto.Data = payload.ToDictionary();
			SendAsync(eventDto);
		}

		/// <summary>
		/// Reads the whole cache on the calling thread and starts a worker only if something is
		/// cached.
		/// </summary>
		public void TrySendAllCachedEventsAsync()
		{
			var allEvents = m_localCache.GetAllEvents();

			if (allEvents.Any())
				AsyncWorker.Start(m_workGroup, DoSendAsync(allEvents)).AsyncWorkItem.Forget();
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// The work group is disposed before the cache its workers read and write.
					DisposableUtility.Dispose(ref m_workGroup);
					DisposableUtility.Dispose(ref m_localCache);
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		private void SendAsync(EventWithRegistrationDto eventDto)
		{
			// The event is persisted before any send is attempted, so it is retried later if this
			// upload fails.
			var cached = m_localCache.AddEvent(eventDto);

			AsyncWorker.Start(m_workGroup, DoSendAsync(new[] { cached }),
				AsyncWorkOptions.ExclusiveIfDuplicate,
				m_workGroup.CancellationToken).AsyncWorkItem.Forget();
		}

		private IEnumerable<AsyncAction> DoSendAsync(ICollection<LocalSqlCache.TouchPointsEventCacheItem> events)
		{
			yield return AsyncActions.SwitchToThreadPool;

			// Sets the bin count so that batches hold about 50 events. For example, 120 events
			// give Math.Ceiling(2.4) = 3 bins. An empty collection gives 0 bins.
			var binCount = (int)Math.Ceiling(events.Count / 50d);

			foreach (var list in events.SplitIntoBins(binCount))
			{
				// The host callbacks are checked again for every batch. A break leaves the current
				// and later batches in the cache.
				var level = m_clientCallbacks.GetReportingLevel();

				if (!m_clientCallbacks.IsOnline()
					|| AsyncWorkItem.Current.Canceled
					|| level == TouchPointsReportingLevel.None)
				{
					break;
				}

				var deleteEvents = false;

				try
				{
					var registrationId = m_clientCallbacks.GetDeviceRegistrationId();
					var webServiceRequestSettings = m_clientCallbacks.GetWebServiceRequestSettings();

					// Without a registration id nothing is sent or deleted, so the events stay
					// cached.
					if (!registrationId.IsNullOrWhiteSpace())
					{
						m_touchPointsReporter.Report(list.Select(x => x.EventDto), webServiceRequestSettings, registrationId, level == TouchPointsReportingLevel.AllAnonymous, AsyncWorkItem.Current);
						deleteEvents = true;
					}
				}
				catch (WebServiceException ex)
				{
					Log.Warn("TouchPointsManager failed to upload logs due to web exception (status: {0}). Will try again in the future.", ex.ResponseStatusCode);
				}
				catch (Exception ex)
				{
					Log.Error("TouchPointsManager failed to upload logs. Will try again in the future.");
					Log.Error(ex.ToString());
				}

				if (deleteEvents)
					m_localCache.RemoveEvents(list);
			}
		}

		private EventWithRegistrationDto CreateEvent(string eventType)
		{
			var eventDto = new EventWithRegistrationDto
			{
				EventType = eventType,
				Data = new Dictionary<string, object>()
			};

			return eventDto;
		}
	}
}
