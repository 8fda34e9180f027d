using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Xunit;

namespace Lorvinix.WebSections.Client.Tests
{
	public sealed class WebSectionsClientTests
	{
		[Fact]
		public void ListsTheWebSectionsOfALanguage()
		{
			using (var host = new ServiceHost())
			{
				var handler = new WebSectionsHandler();
				handler.Sections["en"] = new List<JObject> { JObject.Parse("{'queryType':'web','name':'bing','title':'Bing','urlTemplate':'http://search.example/?q={0}','xsltUrl':'http://search.example/x.xslt'}") };
				var client = new WebSectionsClient(host.Register("websections", handler), new JsonWebServiceClientSettings());

				var section = client.GetWebResources("en").Ok.Resources.Single();
				// Name and XsltUrl are read from the JSON fields "name" and "xsltUrl".
				Assert.Equal(("bing", "http://search.example/x.xslt"), (section.Name, section.XsltUrl.AbsoluteUri));
				Assert.Empty(client.GetWebResources("de").Ok.Resources);
				Assert.Throws<System.ArgumentException>(() => client.GetWebResources(" "));
			}
		}
	}
}
