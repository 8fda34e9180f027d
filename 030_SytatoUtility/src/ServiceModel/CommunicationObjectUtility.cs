/*
 * Wraps a WCF client in a Scope whose disposal shuts the client down. A faulted client is aborted.
 * Otherwise Close is tried: a communication or timeout failure falls back to Abort and is
 * swallowed, and any other exception aborts the client and then rethrows.
 */
using System;
using System.ServiceModel;

namespace Sytato.Utility.ServiceModel
{
	public static class CommunicationObjectUtility
	{
		public static Scope CreateScope(ICommunicationObject client)
		{
			if (client == null)
				throw new ArgumentNullException("client");

			return Scope.Create(() =>
			{
				if (client.State != CommunicationState.Faulted)
				{
					try
					{
						client.Close();
					}
					catch (CommunicationException) // if the network is busted...
					{
						client.Abort();
					}
					catch (System.TimeoutException) // if the network is busted...
					{
						client.Abort();
					}
					catch (Exception)
					{
						client.Abort();
						throw;
					}
				}
				else
				{
					client.Abort();
				}
			});
		}
	}
}
