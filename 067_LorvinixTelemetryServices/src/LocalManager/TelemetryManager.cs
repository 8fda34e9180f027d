/*
 * Records telemetry operations into a session that is created lazily and sampled at the configured
 * ratio, and uploads stored data points in the background. The constructor loads the cached
 * configuration, starts a background refresh, prunes old data and starts an upload. Each new
 * session triggers another refresh, and each ended session triggers another upload. m_sessionLock
 * guards the session, the disposed flag and the starting of background work, while separate locks
 * guard the callbacks and the configuration. After Dispose, calls go to the null session and no
 * more background work is started.
 */
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Lorvinix.TelemetryServices.Data;
using Lorvinix.TelemetryServices.Services;
using System;
using System.Linq;

namespace Lorvinix.TelemetryServices.LocalManager
{
	internal sealed class TelemetryManager : ITelemetryManager
	{
		/// <summary>
		/// Supplies the value in [0, 1) that is compared with RatioTelemetrySessionsCaptured when a
		/// session is created.
		/// </summary>
		private readonly Random m_randomGenerator = new Random();
		private static readonly Logger Log = LogManager.GetLogger("TelemetryManager");

		/// <summary>
		/// Set under m_sessionLock by Dispose. Once it is true, no session is created, no cache
		/// rows are deleted and no background work is started.
		/// </summary>
		private bool m_disposed = false;

		private readonly object m_clientCallbacksLock = new object();
		private ITelemetryClientCallbacks m_clientCallbacks;

		private readonly object m_sessionLock = new object();
		private LocalSqlCache m_localCache;
		private ITelemetryConfigurationRetriever m_configurationRetriever;
		private ITelemetryDataPointsReporter m_dataPointsReporter;

		private readonly object m_configurationLock = new object();
		private TelemetryConfiguration m_configuration;

		private AsyncWorkGroup m_asyncWorkGroup;
		/// <summary>
		/// Null until the first operation. It then holds either a real Session or the shared
		/// NullSession, so the sampling decision lasts until the session ends.
		/// </summary>
		private ISession m_currentSession;

		public TelemetryManager(ITelemetryClientCallbacks clientCallbacks, ITelemetryServicesFactory services)
		{
			Log.Debug("Initializing Telemetry Manager");

			if (clientCallbacks == null)
			{
				throw new ArgumentNullException("clientCallbacks");
			}

			if (services == null)
			{
				throw new ArgumentNullException("services");
			}

			this.m_clientCallbacks = clientCallbacks;
			this.m_localCache = services.GetLocalCache();
			this.m_configurationRetriever = services.GetConfigurationRetriever();
			this.m_dataPointsReporter = services.GetDataPointsReporter();

			this.m_asyncWorkGroup = new AsyncWorkGroup();

			// The cached configuration applies until the background refresh replaces it. If it is
			// null, the sampling rate is zero and every session is a NullSession.
			m_configuration = m_localCache.GetConfiguration();
			UpdateTelemetryConfigurationAsync();

			// Old data might not have been flushed so remove any that are more than 2 weeks old because we shouldn't
			// be getting feedback or delayed messages anymore.
			m_localCache.DeleteOldData(TimeSpan.FromDays(14));

			// Starts uploading any data points already in the cache.
			UploadCompleteLogsAsync();

			Log.Debug("Initialized Telemetry Manager");
		}

		public void AddOperation(object dataPoint)
		{
			Log.Debug("Adding Telemetry Operation");
			CurrentSession.AddOperation(dataPoint);
		}

		public Scope StartTimedOperation(object dataPoint)
		{
			Log.Debug("Starting Telemetry timed Operation");
			return CurrentSession.StartTimedOperation(dataPoint);
		}

		/// <summary>
		/// Keeps the results only when callbacks are present and the feedback level is not None.
		/// Otherwise the session ends as if DiscardCurrentSession had been called.
		/// </summary>
		public void EndCurrentSession()
		{
			bool discardResults;
			lock (m_clientCallbacksLock)
			{
				discardResults = m_clientCallbacks == null ||
					m_clientCallbacks.GetFeedbackLevel() == TelemetryFeedbackLevel.None;
			}

			DoEndCurrentSession(discardResults);
		}

		public void DiscardCurrentSession()
		{
			DoEndCurrentSession(true);
		}

		/// <summary>
		/// Disposes the session and flushes the cache under the lock, then deletes that session's
		/// rows when discarding, then starts an upload. Nothing happens if no session has started
		/// or the manager is disposed. The next operation creates a fresh session through
		/// CurrentSession.
		/// </summary>
		private void DoEndCurrentSession(bool discardResults)
		{
			Log.Debug("Ending Telemetry Session and {0} the results.", discardResults ? "deleting" : "keeping");

			string sessionId = null;
			lock (m_sessionLock)
			{
				if (!m_disposed && m_currentSession != null)
				{
					sessionId = m_currentSession.SessionId;
					DisposableUtility.Dispose(ref m_currentSession);
					m_localCache.Flush();
				}
			}

			if (sessionId != null)
			{
				if (discardResults)
				{
					// Checks m_disposed again because Dispose may have run between the two locks
					// and disposed the cache.
					lock (m_sessionLock)
					{
						if (!m_disposed)
						{
							m_localCache.DeleteDataForSession(sessionId);
						}
					}
				}

				// Runs after a discard too, so other data already in the cache is still uploaded.
				UploadCompleteLogsAsync();
			}
		}

		public void Dispose()
		{
			Log.Debug("Disposing Telemetry Manager");

			lock (m_sessionLock)
			{
				DisposableUtility.Dispose(ref m_currentSession);
				// Leaving NullSession in place, instead of null, means later calls get the null
				// session and never create a new one.
				m_currentSession = NullTelemetryManager.NullSession;

				m_disposed = true;
			}

			// Disposed after m_disposed is set, so no new work can be started into the group.
			DisposableUtility.Dispose(ref m_asyncWorkGroup);
			DisposableUtility.Dispose(ref m_localCache);

			lock (m_clientCallbacksLock)
			{
				m_clientCallbacks = null;
			}

			lock (m_configurationLock)
			{
				m_configuration = null;
			}
			m_configurationRetriever = null;
			m_dataPointsReporter = null;

			Log.Debug("Disposed Telemetry Manager");
		}

		/// <summary>
		/// Creates the session on first use. The locks are released while the rate and feedback
		/// level are read, so another thread may create the session first; in that case this
		/// thread's draw is dropped. Example: with a ratio of 0.25, a draw of 0.1 creates a real
		/// Session and a draw of 0.6 creates NullSession. A feedback level of None or missing
		/// callbacks always give NullSession.
		/// </summary>
		private ISession CurrentSession
		{
			get
			{
				bool sessionIsNull;
				lock (m_sessionLock)
				{
					sessionIsNull = !m_disposed && m_currentSession == null;
				}

				if (sessionIsNull)
				{
					double sessionCreationRate = 0;
					lock (m_configurationLock)
					{
						if (m_configuration != null)
						{
							sessionCreationRate = m_configuration.RatioTelemetrySessionsCaptured;
						}
					}

					bool clientCallbacksAllowLogging;
					lock (m_clientCallbacksLock)
					{
						clientCallbacksAllowLogging = m_clientCallbacks != null && m_clientCallbacks.GetFeedbackLevel() != TelemetryFeedbackLevel.None;
					}

					bool createSession = m_randomGenerator.NextDouble() < sessionCreationRate && clientCallbacksAllowLogging;

					bool createdSession = false;
					lock (m_sessionLock)
					{
						// Second check, because another thread may have set the session since the
						// first check.
						if (m_currentSession == null)
						{
							if (createSession)
							{
								m_currentSession = new Session(m_localCache);
							}
							else
							{
								m_currentSession = NullTelemetryManager.NullSession;
							}

							createdSession = true;
						}
					}

					if (createdSession)
					{
						Log.Debug("Telemetry Manager created a {0} Session", createSession ? "Real" : "Null");
						// Each new session, real or null, refreshes the configuration so the next
						// session samples with the latest ratio.
						UpdateTelemetryConfigurationAsync();
					}
				}

				// Read outside the lock, so it may be the NullSession set by a concurrent Dispose.
				return m_currentSession;
			}
		}

		private void UploadCompleteLogsAsync()
		{
			lock (m_sessionLock)
			{
				if (!m_disposed)
				{
					// Called before the worker starts. The worker's finally block calls
					// EndReporting.
					m_dataPointsReporter.BeginReporting();
					// The iterator runs under m_asyncWorkGroup's cancellation token, which the
					// upload loop checks through AsyncWorkItem.Current.Canceled.
					AsyncWorker.Start(m_asyncWorkGroup, DoUploadCompleteLogsAsync(), AsyncWorkOptions.SynchronizationContextIndependent, m_asyncWorkGroup.CancellationToken).AsyncWorkItem.Forget();
				}
			}
		}

		private void UpdateTelemetryConfigurationAsync()
		{
			lock (m_sessionLock)
			{
				if (!m_disposed)
				{
					AsyncWorker.Start(m_asyncWorkGroup, DoUpdateTelemetryConfigurationAsync(), AsyncWorkOptions.SynchronizationContextIndependent, m_asyncWorkGroup.CancellationToken).AsyncWorkItem.Forget();
				}
			}
		}

		/// <summary>
		/// Uploads complete sessions that are in the telemetrydb to the server.
		/// </summary>
		private System.Collections.Generic.IEnumerable<AsyncAction> DoUploadCompleteLogsAsync()
		{
			// Moves the rest of the work off the caller's thread before any callback or cache
			// call.
			yield return AsyncActions.SwitchToThreadPool;

			try
			{
				// Read once and used for every batch in this pass.
				string registrationId = m_clientCallbacks.GetDeviceRegistrationId();
				if (m_clientCallbacks.IsOnline() &&
					m_clientCallbacks.GetFeedbackLevel() != TelemetryFeedbackLevel.None &&
					!StringUtility.IsNullOrWhiteSpace(registrationId))
				{
					// Uploads one batch per iteration. The loop stops on an empty batch, a failed
					// re-check, a failed upload, no further data or cancellation.
					bool uploadMoreData;
					do
					{
						uploadMoreData = false;
						bool isThereMoreData;
						// isThereMoreData says whether rows remain beyond this batch.
						var dataPoints = m_localCache.GetDataPoints(out isThereMoreData);
						if (dataPoints.Count > 0)
						{
							var feedbackLevel = m_clientCallbacks.GetFeedbackLevel();
							// Sometimes M-F-C checks can take a while so do a second check before uploading data.
							if (m_clientCallbacks.IsOnline() &&
								feedbackLevel != TelemetryFeedbackLevel.None &&
								!AsyncWorkItem.Current.Canceled)
							{
								bool uploadedSuccessfully = false;
								try
								{
									WebServiceRequestSettings requestSettings = m_clientCallbacks.GetWebServiceRequestSettings();

									// Only AllAnonymous sets the anonymizeUser flag; All sends
									// with it false.
									m_dataPointsReporter.Report(
										dataPoints,
										requestSettings,
										registrationId,
										feedbackLevel == TelemetryFeedbackLevel.AllAnonymous,
										AsyncWorkItem.Current);
									uploadedSuccessfully = true;
								}
								catch (WebServiceException webe)
								{
									// A failed upload leaves the batch in the cache for a later
									// pass, because rows are deleted only after success.
									Log.Warn("Telemetry failed to upload telemetry logs due to web exception (status: {0}). Will try again in the future.", webe.ResponseStatusCode);
								}
								catch (Exception ex)
								{
									Log.Error("Telemetry failed to upload telemetry logs. Will try again in the future.");
									Log.Error(ex.ToString());
								}


								if (uploadedSuccessfully)
								{
									// Deletes just the uploaded rows by their DataPointId, so data
									// added in the meantime stays queued.
									m_localCache.DeleteDataPoints(dataPoints.Select(x => x.DataPointId));

									uploadMoreData = isThereMoreData;
								}
							}
						}
					}
					while (uploadMoreData && !AsyncWorkItem.Current.Canceled);
				}
			}
			finally
			{
				// Runs on every exit path, including exceptions thrown by the callbacks or the
				// cache.
				m_dataPointsReporter.EndReporting();
			}
		}

		private System.Collections.Generic.IEnumerable<AsyncAction> DoUpdateTelemetryConfigurationAsync()
		{
			yield return AsyncActions.SwitchToThreadPool;

			// The refresh is skipped when offline, cancelled or without a registration id, and the
			// current configuration stays in place.
			string registrationId = m_clientCallbacks.GetDeviceRegistrationId();
			if (m_clientCallbacks.IsOnline() && !AsyncWorkItem.Current.Canceled && !StringUtility.IsNullOrWhiteSpace(registrationId))
			{
				TelemetryConfiguration configuration = null;
				try
				{
					WebServiceRequestSettings requestSettings = m_clientCallbacks.GetWebServiceRequestSettings();
					configuration = m_configurationRetriever.GetTelemetryConfiguration(new ApplicationProperties(registrationId), requestSettings, AsyncWorkItem.Current);
				}
				catch (WebServiceException webe)
				{
					Log.Warn("Telemetry failed to get configuration due to web exception (status: {0}). Will try again in the future.", webe.ResponseStatusCode);
				}
				catch (Exception ex)
				{
					Log.Error("Telemetry failed to get configuration from the server. Will try again in the future.");
					Log.Error(ex.ToString());
				}

				// If retrieval fails, configuration stays null and the previous configuration is
				// kept.
				if (configuration != null && !AsyncWorkItem.Current.Canceled)
				{
					// Saved to the cache first, so the next constructor starts with it, then
					// published under the lock for CurrentSession to read.
					m_localCache.SaveConfiguration(configuration);

					lock (m_configurationLock)
					{
						m_configuration = configuration;
					}
				}
			}
		}
	}
}
