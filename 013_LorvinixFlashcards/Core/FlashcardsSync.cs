using System;
using System.Collections.Generic;
using System.Linq;
using Sytato.Utility.Json.Web;
using Sytato.Utility.Net;
using Lorvinix.Mobile.Accounts;

namespace Lorvinix.Flashcards.Core
{
	/// <summary>
	/// Syncs the stacks of the signed-in user with the flashcards service ("flashcards/" of the services): the
	/// local and the service's stacks are merged by id, the one modified last winning (deletions included),
	/// and the merged set is written to both sides.
	/// </summary>
	public sealed class FlashcardsSync
	{
		public const string ServiceName = "flashcards";

		public FlashcardsSync(FlashcardsStore store, ServiceClientFactory serviceClientFactory)
		{
			m_store = store;
			m_serviceClientFactory = serviceClientFactory;
		}

		/// <summary>
		/// Throws <see cref="WebServiceException"/> when the service fails; nothing local changes then.
		/// </summary>
		public void Sync()
		{
			var client = new FlashcardsClient(ServiceEndpoints.GetServiceUri(ServiceName), m_serviceClientFactory.CreateRequestSettings());
			var remote = (client.GetStacks()?.Stacks ?? new List<Stack>()).ToDictionary(x => x.Id);
			var local = m_store.GetStacks(includeDeleted: true).ToDictionary(x => x.Id);

			var merged = remote.Keys.Union(local.Keys)
				.Select(id => !local.ContainsKey(id) ? remote[id] : !remote.ContainsKey(id) || local[id].Modified > remote[id].Modified ? local[id] : remote[id])
				.ToList();
			client.PutStacks(new StacksDto { Stacks = merged });

			foreach (Stack stack in merged.Where(x => !local.ContainsKey(x.Id) || local[x.Id] != x))
				m_store.SaveStack(stack);
		}

		private readonly FlashcardsStore m_store;
		private readonly ServiceClientFactory m_serviceClientFactory;
	}

	public sealed class StacksDto
	{
		public List<Stack> Stacks { get; set; }
	}

	/// <summary>
	/// The flashcards service: GET "stacks" answers the user's stacks, PUT "stacks" replaces them.
	/// </summary>
	public sealed class FlashcardsClient : JsonWebServiceClientBase
	{
		public FlashcardsClient(Uri baseUri, WebServiceRequestSettings requestSettings)
			: base(baseUri, new JsonWebServiceClientSettings { RequestSettings = requestSettings })
		{
		}

		public StacksDto GetStacks()
		{
			return CreateRequest<StacksResponse>("stacks").GetResponse().OK;
		}

		public void PutStacks(StacksDto stacks)
		{
			CreateRequest<StacksResponse>("stacks").WithPutMethod().WithJsonContent(stacks).GetResponse();
		}

		public sealed class StacksResponse
		{
			public StacksDto OK { get; set; }
		}
	}
}
