/*
 * Runs Send-to-Kindle web requests as iterator workers on a dispatcher async worker inside the
 * work group given to Start. The requests are the account email lookup, the latest job for a
 * resource, job creation, job polling and account linking. Each worker makes its blocking client
 * call on the thread pool and treats a WebServiceException as a web failure. It then yields a
 * cancel point and switches back to the sync context before invoking at most one callback. Start
 * must run first, because it sets the work group and the online flag. While offline, every request
 * method returns without scheduling work, so no callback ever runs.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Sytato.Utility;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Logging;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Sytato.Utility.Windows.Threading;
using Lorvinix.SendToKindle.Client;

namespace Sytato.DigitalLibrary
{
	public sealed class SendToKindleManager : DisposableService, ISendToKindleManager
	{
		/// <summary>
		/// Counts every failed GetJob call during one poll, not only consecutive ones, because the
		/// counter is never reset. The fourth failure ends the poll through the failure callback.
		/// </summary>
		const int c_maxNumberOfPollingErrorRetries = 4;

		static readonly Logger Log = LogManager.GetLogger("SendToKindleManager");
		static readonly object s_lock = new object();
		readonly ISendToKindleClient m_sendToKindleClient;
		/// <summary>
		/// Only the web-error retry wait uses twice this default (5000 ms gives 10000 ms). The
		/// normal wait between polls reads PollingDelay.
		/// </summary>
		static readonly TimeSpan s_defaultPollingDelay = TimeSpan.FromMilliseconds(5000);
		/// <summary>
		/// Static and guarded by s_lock, so one value is shared by every instance and every poll in
		/// progress.
		/// </summary>
		static TimeSpan s_pollingDelay;
		AsyncWorkGroup m_workGroup;

		public SendToKindleManager(ISendToKindleClient sendToKindleClient)
		{
			if (sendToKindleClient == null)
			{
				throw new ArgumentNullException();
			}

			m_sendToKindleClient = sendToKindleClient;

			// Every construction resets the shared delay to the default, overwriting any value set
			// earlier through PollingDelay.
			PollingDelay = s_defaultPollingDelay;
		}

		public SendToKindleManager(Uri baseUri, WebServiceRequestSettings requestSettings)
			: this(new SendToKindleClient(baseUri, new JsonWebServiceClientSettings() { RequestSettings = requestSettings }, null))
		{
		}

		public bool IsWorkingOnline { get; private set; }
		public string KindleEmail { get; private set; }

		public void Start(AsyncWorkGroup workGroup, bool workingOnline)
		{
			IsWorkingOnline = workingOnline;
			m_workGroup = workGroup;
			// The result reaches KindleEmail through OnSendToKindleEmailRetrieved. A web error or
			// a missing account both store null there.
			RetrieveKindleAccountEmail(OnSendToKindleEmailRetrieved);
		}

		/// <summary>
		/// As <see cref="RetrieveKindleAccountEmail(Action{string})"/>, but a web error runs the failure callback
		/// instead of passing a null address.
		/// </summary>
		public void RetrieveKindleAccountEmail(Action<string> onEmailRetrieved, Action onSendToKindleFailed)
		{
			if (onEmailRetrieved == null || onSendToKindleFailed == null)
			{
				throw new ArgumentNullException();
			}

			if (IsWorkingOnline)
			{
				// The failure callback is passed on, so a web error calls onSendToKindleFailed
				// instead of reporting a null email.
				DispatcherAsyncWorker.Start(m_workGroup, DoRetrieveKindleAccountEmailWork(m_sendToKindleClient, onEmailRetrieved, onSendToKindleFailed));
			}
		}

		/// <summary>
		/// Creates a job that sends the resource (see <see cref="CreateJob"/>); runs to its end (no token to cancel it).
		/// </summary>
		public void CreateTask(string resourceId, Action<string> onTaskCreated, Action onSendToKindleFailed)
		{
			// The token local is dropped once the call returns, so nothing outside this method can
			// cancel the work.
			AsyncWorkToken token = null;
			CreateJob(resourceId, onTaskCreated, onSendToKindleFailed, ref token);
		}

		/// <summary>
		/// Polls a job until it completes (see <see cref="PollJob"/>); runs to its end (no token to cancel it).
		/// </summary>
		public void PollTask(string taskId, Action<bool> onSendToKindleCompleted, Action onSendToKindleFailed)
		{
			AsyncWorkToken token = null;
			PollJob(taskId, onSendToKindleCompleted, onSendToKindleFailed, ref token);
		}

		/// <summary>
		/// Gets the state, last send date and job id of the resource's most recent job
		/// (see <see cref="RetrieveMostRecentJobForResource"/>).
		/// </summary>
		public void RetrieveMostRecentTaskForResource(string resourceId, Action<SendToKindleState, DateTime?, string> onMostRecentTaskRetrieved, Action onSendToKindleFailed)
		{
			if (onMostRecentTaskRetrieved == null)
			{
				throw new ArgumentNullException();
			}

			AsyncWorkToken token = null;
			// Unpacks the SendToKindleResourceState into its three values. A null state, which
			// comes from an unknown job state, would throw here on the sync context.
			RetrieveMostRecentJobForResource(resourceId, state => onMostRecentTaskRetrieved(state.State, state.LastSendDate, state.JobId), onSendToKindleFailed, ref token);
		}

		public void RetrieveKindleAccountEmail(Action<string> onEmailRetrieved)
		{
			if (onEmailRetrieved == null)
			{
				throw new ArgumentNullException();
			}

			if (IsWorkingOnline)
			{
				// With no failure callback, a web error reaches onEmailRetrieved as null, the same
				// value given when no Kindle email is linked.
				DispatcherAsyncWorker.Start(m_workGroup, DoRetrieveKindleAccountEmailWork(m_sendToKindleClient, onEmailRetrieved, null));
			}
		}

		static IEnumerable<AsyncAction> DoRetrieveKindleAccountEmailWork(ISendToKindleClient sendToKindleClient, Action<string> onEmailRetrieved, Action onSendToKindleFailed)
		{
			// The blocking GetAccount call runs off the dispatcher thread. Only the callback later
			// returns to the sync context.
			yield return AsyncActions.SwitchToThreadPool;

			SendToKindleClient.KindleAccountResponse kindleAccountResponse = null;
			var hadWebError = false;
			try
			{
				kindleAccountResponse = sendToKindleClient.GetAccount();
			}
			catch (WebServiceException e)
			{
				Log.Error("Problem getting account email from SendToKindle service: {0}", e.Message);
				hadWebError = true;
			}

			// Cancel point placed after the blocking call has finished and before any callback is
			// chosen.
			yield return AsyncActions.AllowCancel;

			if (hadWebError)
			{
				yield return AsyncActions.SwitchToSyncContext;
				if (onSendToKindleFailed != null)
					onSendToKindleFailed();
				else
					onEmailRetrieved(null);
			}
			else
			{
				string kindleEmail = null;
				// NotFound is checked before Ok, so a not-found response yields a null email even
				// if Ok is also set.
				if (kindleAccountResponse.NotFound)
				{
					Log.Info("There is no associated Kindle Email");
				}
				else if (kindleAccountResponse.Ok != null)
				{
					Log.Info("The associated Kindle email: {0}", Regex.Replace(kindleAccountResponse.Ok.Email, @"^(.)(.*?)(.@.*)$", (x) => StringUtility.FormatInvariant("{0}{1}{2}", x.Groups[1].Value, new string('*', x.Groups[2].Value.Length), x.Groups[3].Value)));
					kindleEmail = kindleAccountResponse.Ok.Email;
				}
				else
				{
					Log.Error("The SendToKindle service response was empty");
				}

				yield return AsyncActions.SwitchToSyncContext;
				onEmailRetrieved(kindleEmail);
			}
		}

		public void RetrieveMostRecentJobForResource(string resourceId, Action<SendToKindleResourceState> onMostRecentJobRetrieved, Action onSendToKindleFailed, ref AsyncWorkToken asyncWorkToken)
		{
			if (resourceId == null)
			{
				throw new ArgumentNullException();
			}
			if (onMostRecentJobRetrieved == null)
			{
				throw new ArgumentNullException();
			}
			if (onSendToKindleFailed == null)
			{
				throw new ArgumentNullException();
			}

			if (IsWorkingOnline)
			{
				DispatcherAsyncWorker.Start(m_workGroup, DoRetrieveMostRecentJobForResourceWork(m_sendToKindleClient, resourceId, onMostRecentJobRetrieved, onSendToKindleFailed), ref asyncWorkToken);
			}
		}

		static IEnumerable<AsyncAction> DoRetrieveMostRecentJobForResourceWork(ISendToKindleClient sendToKindleClient, string resourceId, Action<SendToKindleResourceState> onMostRecentJobRetrieved, Action onSendToKindleFailed)
		{
			yield return AsyncActions.SwitchToThreadPool;

			SendToKindleClient.GetLatestJobResponse getLatestJobResponse = null;
			var hadWebError = false;
			try
			{
				getLatestJobResponse = sendToKindleClient.GetLatestJob(resourceId);
			}
			catch (WebServiceException e)
			{
				Log.Error("Problem getting information for {0} from SendToKindle service: {1}", resourceId, e.Message);
				hadWebError = true;
			}

			yield return AsyncActions.AllowCancel;

			if (hadWebError)
			{
				yield return AsyncActions.SwitchToSyncContext;
				onSendToKindleFailed();
			}
			else
			{
				SendToKindleResourceState sendToKindleResourceState = null;
				// NoContent means the resource has no job yet, so it is reported as Ready with no
				// date or job id.
				if (getLatestJobResponse.NoContent)
				{
					Log.Info("Resource is ready to be sent to Kindle: {0}", resourceId);
					sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.Ready, null, null);
				}
				else if (getLatestJobResponse.Ok != null)
				{
					Log.Info("A job for resource {0} was created on {1} with the id {2} and is in the state {3}", resourceId, getLatestJobResponse.Ok.ModifiedDate, getLatestJobResponse.Ok.JobId, getLatestJobResponse.Ok.State);

					// Maps the service's state text to SendToKindleState. Any other text leaves
					// the state null, and that null is passed to the callback.
					switch (getLatestJobResponse.Ok.State)
					{
						case "emailed":
							sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.Sent, getLatestJobResponse.Ok.ModifiedDate, getLatestJobResponse.Ok.JobId);
							break;

						case "failed":
							sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.Failed, getLatestJobResponse.Ok.ModifiedDate, getLatestJobResponse.Ok.JobId);
							break;

						case "processing":
							sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.Processing, getLatestJobResponse.Ok.ModifiedDate, getLatestJobResponse.Ok.JobId);
							break;

						default:
							Log.Error("SendToKindle service returned an unknown state for {0}", resourceId);
							break;
					}
				}
				else if (getLatestJobResponse.NotFound != null)
				{
					Log.Info("Resource cannot be sent to a Kindle: {0}", resourceId);
					sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.Unsendable, null, null);
				}
				else if (getLatestJobResponse.BadRequest != null)
				{
					Log.Warn("BadRequest for {0} : {1}", resourceId, getLatestJobResponse.BadRequest.Error);

					// Exact text comparison with the service's error message. Any other
					// bad-request text, or a changed wording, maps to Error instead of
					// AccountLink.
					if (getLatestJobResponse.BadRequest.Error == "User does not have a linked Kindle Account.")
						sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.AccountLink, null, null);
					else
						sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.Error, null, null);
				}
				else
				{
					Log.Error("SendToKindle service returned an unknown state for {0}", resourceId);
					// A response with none of the expected parts is reported as Error, not as a
					// failure callback. onSendToKindleFailed runs only for web exceptions.
					sendToKindleResourceState = new SendToKindleResourceState(SendToKindleState.Error, null, null);
				}

				yield return AsyncActions.SwitchToSyncContext;
				onMostRecentJobRetrieved(sendToKindleResourceState);
			}
		}

		public void CreateJob(string resourceId, Action<string> onJobCreated, Action onSendToKindleFailed, ref AsyncWorkToken asyncWorkToken)
		{
			if (resourceId == null)
			{
				throw new ArgumentNullException();
			}
			if (onJobCreated == null)
			{
				throw new ArgumentNullException();
			}
			if (onSendToKindleFailed == null)
			{
				throw new ArgumentNullException();
			}

			if (IsWorkingOnline)
			{
				DispatcherAsyncWorker.Start(m_workGroup, DoCreateJobWork(m_sendToKindleClient, resourceId, onJobCreated, onSendToKindleFailed), ref asyncWorkToken);
			}
		}

		static IEnumerable<AsyncAction> DoCreateJobWork(ISendToKindleClient sendToKindleClient, string resourceId, Action<string> onJobCreated, Action onSendToKindleFailed)
		{
			yield return AsyncActions.SwitchToThreadPool;

			SendToKindleClient.CreateJobResponse createJobResponse = null;
			var hadWebError = false;
			try
			{
				createJobResponse = sendToKindleClient.CreateJob(resourceId);
			}
			catch (WebServiceException e)
			{
				Log.Error("Problem creating job for {0} through SendToKindle service: {1}", resourceId, e.Message);
				hadWebError = true;
			}

			yield return AsyncActions.AllowCancel;

			if (hadWebError)
			{
				yield return AsyncActions.SwitchToSyncContext;
				onSendToKindleFailed();
			}
			else
			{
				string jobId = null;
				// Not-found, bad-request and unknown responses all end with onJobCreated(null).
				// Callers must treat a null job id as "not created"; the failure callback is kept
				// for web exceptions.
				if (createJobResponse.Ok != null)
				{
					Log.Info("Created a new SendToKindle Job for {0} with Id {1}", resourceId, createJobResponse.Ok.JobId);
					jobId = createJobResponse.Ok.JobId;
				}
				else if (createJobResponse.NotFound)
				{
					Log.Warn("The resource cannot be sent to a Kindle: {0}", resourceId);
				}
				else if (createJobResponse.BadRequest != null)
				{
					Log.Warn("SendToKindle could not create job for {0}: {1}", resourceId, createJobResponse.BadRequest.Error);
				}
				else
				{
					Log.Error("SendToKindle service returned an unknown state for {0}", resourceId);
				}

				yield return AsyncActions.SwitchToSyncContext;
				onJobCreated(jobId);
			}
		}

		public void PollJob(string jobId, Action<bool> onSendToKindleCompleted, Action onSendToKindleFailed, ref AsyncWorkToken asyncWorkToken)
		{
			if (jobId == null)
			{
				throw new ArgumentNullException();
			}
			if (onSendToKindleCompleted == null)
			{
				throw new ArgumentNullException();
			}
			if (onSendToKindleFailed == null)
			{
				throw new ArgumentNullException();
			}

			if (IsWorkingOnline)
			{
				DispatcherAsyncWorker.Start(m_workGroup, DoPollJobWork(m_sendToKindleClient, jobId, onSendToKindleCompleted, onSendToKindleFailed), ref asyncWorkToken);
			}
		}

		static IEnumerable<AsyncAction> DoPollJobWork(ISendToKindleClient sendToKindleClient, string jobId, Action<bool> onSendToKindleCompleted, Action onSendToKindleFailed)
		{
			yield return AsyncActions.SwitchToThreadPool;

			SendToKindleClient.JobResponse jobResponse = null;
			// Starts at the default but becomes double the default after any error. It is only
			// used for retry waits.
			var pollingDelay = s_defaultPollingDelay;
			var numberOfPollingErrorRetries = 0;
			var hadWebError = false;
			try
			{
				jobResponse = sendToKindleClient.GetJob(jobId);
			}
			catch (WebServiceException e)
			{
				Log.Error("Problem polling resource state for job {0} from SendToKindle service: {1}", jobId, e.Message);
				++numberOfPollingErrorRetries;
				// Fixed at twice the default on every error, so each retry waits the same 10000 ms
				// when the default is 5000 ms.
				pollingDelay = TimeSpan.FromMilliseconds(s_defaultPollingDelay.TotalMilliseconds * 2);
				hadWebError = true;
			}

			// Keeps polling while there is no response yet or the job is still processing. A
			// response without Ok, or with any other state, ends the loop.
			while (jobResponse == null || (jobResponse.Ok != null && jobResponse.Ok.State == "processing"))
			{
				yield return AsyncActions.AllowCancel;

				if (hadWebError)
				{
					// Trace with every call failing: the first call makes the count 1, then
					// retries make it 2, 3 and 4. At 4 the check fails and the failure callback
					// runs after four GetJob calls.
					if (numberOfPollingErrorRetries < c_maxNumberOfPollingErrorRetries)
					{
						yield return AsyncActions.SwitchToThreadPoolAfterDelay(pollingDelay);
					}
					else
					{
						yield return AsyncActions.SwitchToSyncContext;
						onSendToKindleFailed();
						yield break;
					}
				}
				else
				{
					// Reads the static PollingDelay on each pass, so a change made while polling
					// takes effect at the next wait.
					yield return AsyncActions.SwitchToThreadPoolAfterDelay(PollingDelay);
				}

				try
				{
					// Cleared before the call so that a successful response after an error goes
					// back to the normal polling delay.
					hadWebError = false;
					jobResponse = sendToKindleClient.GetJob(jobId);
				}
				catch (WebServiceException e)
				{
					Log.Error("Problem polling resource state for job {0} from SendToKindle service: {1}", jobId, e.Message);
					++numberOfPollingErrorRetries;
					pollingDelay = TimeSpan.FromMilliseconds(s_defaultPollingDelay.TotalMilliseconds * 2);
					hadWebError = true;
				}
			}

			yield return AsyncActions.AllowCancel;

			// Stays false for a failed job, an unrecognised final state, or a missing job. Only
			// "emailed" reports success.
			var wasSendToKindleSuccessful = false;
			if (jobResponse.Ok != null)
			{
				if (jobResponse.Ok.State == "emailed")
				{
					Log.Info("The resource for job {0} has successfully been sent to a Kindle", jobId);
					wasSendToKindleSuccessful = true;
				}
				else if (jobResponse.Ok.State == "failed")
				{
					Log.Warn("The resource for job {0} failed to send to a Kindle", jobId);
				}
			}
			else
			{
				// Reached when the final response carries no Ok part, which the loop treats as
				// finished, such as a job id the service does not know.
				Log.Warn("There is no SendToKindle job with Id: {0}", jobId);
			}

			yield return AsyncActions.SwitchToSyncContext;
			onSendToKindleCompleted(wasSendToKindleSuccessful);
		}

		static public TimeSpan PollingDelay
		{
			// Both accessors take s_lock, so pollers on thread-pool threads and setters on other
			// threads see a consistent TimeSpan.
			get { lock (s_lock) { return s_pollingDelay; } }
			set { lock (s_lock) { s_pollingDelay = value; } }
		}

		public void LinkAccount(string email, Action onSuccess, Action onFailure, ref AsyncWorkToken asyncWorkToken)
		{
			// Rejects an empty string as well as null, both through ArgumentNullException.
			if (StringUtility.IsNullOrEmpty(email))
			{
				throw new ArgumentNullException("email");
			}

			if (IsWorkingOnline)
			{
				// Null callbacks are replaced with empty delegates, so the worker can invoke them
				// without checks.
				DispatcherAsyncWorker.Start(m_workGroup, DoLinkAccountAccountWork(this, onSuccess ?? delegate { }, onFailure ?? delegate { }, email), ref asyncWorkToken);
			}
		}

		static IEnumerable<AsyncAction> DoLinkAccountAccountWork(SendToKindleManager model, Action onSuccess, Action onFailure, string email)
		{
			// The manager itself is passed in, not just the client, because a successful link must
			// update its KindleEmail.
			var sendToKindleClient = model.m_sendToKindleClient;

			yield return AsyncActions.SwitchToThreadPool;
			SendToKindleClient.KindleLinkAccountResponse response = null;

			var hadWebError = false;
			try
			{
				response = sendToKindleClient.LinkAccount(email);
			}
			catch (WebServiceException e)
			{
				Log.Error("Problem linking account [{0}] through SendToKindle service: {1}", email, e.Message);
				hadWebError = true;
			}

			yield return AsyncActions.AllowCancel;

			if (hadWebError)
			{
				yield return AsyncActions.SwitchToSyncContext;
				onFailure();
			}
			else if (response.BadRequest != null)
			{
				// A bad request is logged with its error code and text and reported only as a
				// plain failure.
				Log.Error("{0}: {1}", response.BadRequest.ErrorCode, response.BadRequest.Error);
				yield return AsyncActions.SwitchToSyncContext;
				onFailure();
			}
			else if (response.NoContent)
			{
				yield return AsyncActions.SwitchToSyncContext;
				// Set on the sync context before onSuccess, so the callback already sees the newly
				// linked address.
				model.KindleEmail = email;
				onSuccess();
			}
			else
			{
				// Any response that is neither a bad request nor NoContent counts as a failure,
				// including one that carries other content.
				Log.Error("SendToKindle service returned an unknown state for linking account");
				yield return AsyncActions.SwitchToSyncContext;
				onFailure();
			}
		}

		void OnSendToKindleEmailRetrieved(string email)
		{
			// Runs on the sync context as the callback of the lookup started by Start. A later
			// successful LinkAccount can overwrite it.
			KindleEmail = email;
		}
	}
}
