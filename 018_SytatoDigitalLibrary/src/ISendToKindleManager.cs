/*
 * Declares the steps of sending a resource to a Kindle: look up the most recent job for a
 * resource, create a job, poll that job, and link an account by email. Each request reports
 * through callbacks, with a separate failure action, and takes its AsyncWorkToken by ref so the
 * implementation can assign it.
 */
using System;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Sends resources to the user's Kindle (see <see cref="SendToKindleManager"/>).
	/// </summary>
	public interface ISendToKindleManager
	{
		bool IsWorkingOnline { get; }

		string KindleEmail { get; }

		void Start(AsyncWorkGroup workGroup, bool workingOnline);

		void RetrieveKindleAccountEmail(Action<string> onEmailRetrieved);

		void RetrieveMostRecentJobForResource(string resourceId, Action<SendToKindleResourceState> onMostRecentJobRetrieved, Action onSendToKindleFailed, ref AsyncWorkToken asyncWorkToken);

		void CreateJob(string resourceId, Action<string> onJobCreated, Action onSendToKindleFailed, ref AsyncWorkToken asyncWorkToken);

		void PollJob(string jobId, Action<bool> onSendToKindleCompleted, Action onSendToKindleFailed, ref AsyncWorkToken asyncWorkToken);

		void LinkAccount(string email, Action onSuccess, Action onFailure, ref AsyncWorkToken asyncWorkToken);
	}
}
