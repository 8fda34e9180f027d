/*
 * Seeds an LbidHandler with two bibliographic entries, each with its citations and manifestations,
 * and reads them through LbidServicesClient. It then checks the not-found, bad-request and
 * argument errors.
 */
using System;
using System.Linq;
using Lorvinix.LbidServices.Client;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	public class LbidServicesTests
	{
		[Fact]
		public void SearchEntriesThenReadCitationsAndManifestations()
		{
			using (var host = new ServiceHost())
			{
				var handler = new LbidHandler();
				Uri uri = host.Register("lbid", handler);
				handler.AddEntry("L1", JArray.Parse("[{'id':1,'author':'Melville','title':'Moby Dick'}]"), JArray.Parse("[{'type':'resource','locator':'LLS:MOBY'}]"));
				handler.AddEntry("L2", JArray.Parse("[{'id':2,'title':'Typee'}]"), new JArray());
				var client = new LbidServicesClient(uri, new JsonWebServiceClientSettings());

				// Only L1's citation contains "moby", so the search yields one entry.
				Assert.Equal("L1", client.GetBiblioEntries("moby", null).Ok.Entries.Single().Lbid);
				Assert.Equal("Melville", client.GetEntryCitations("L1").Ok.Citations.Single().Author);
				Assert.Equal("LLS:MOBY", client.GetEntryManifestations("L1").Ok.Manifestations.Single().Locator);

				Assert.True(client.GetEntryCitations("L3").NotFound);
				// A count of 0 comes back as BadRequest with a message, while a blank query throws
				// ArgumentException from the client itself.
				Assert.NotNull(client.GetBiblioEntries("moby", 0).BadRequest.Message);
				Assert.Throws<ArgumentException>(() => client.GetBiblioEntries(" ", null));
			}
		}
	}
}
