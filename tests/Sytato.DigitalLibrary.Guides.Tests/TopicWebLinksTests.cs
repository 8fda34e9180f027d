using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using ServiceStandIns;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Guides.Sections;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.ViewModels;
using Sytato.RichText;
using Sytato.Utility.Net;
using Sytato.Utility.Threading;
using Xunit;

namespace Sytato.DigitalLibrary.Guides.Tests
{
	/// <summary>
	/// The topic web links section of a topic guide: its work asks the topics service for the concept's page (App.config
	/// points TopicsQueryUri at the host on port 5183) and shows the links of the page's "Web Links" heading.
	/// </summary>
	public class TopicWebLinksTests
	{
		[Fact]
		public void ATopicGuideShowsTheLinksUnderItsPagesWebLinksHeading()
		{
			using (var host = new ServiceHost(5183))
			{
				var topics = new TopicsHandler();
				topics.AddPage("Love", "[[lcv_id::%love]]\n! Overview\nSee [[Charity >> http://127.0.0.1/charity]].\n! Web Links\n* [[Love in the Bible >> http://127.0.0.1/love]]\n* [[Agape >> http://127.0.0.1/agape]]\n!! Reading\n[[Grace >> http://127.0.0.1/grace]]");
				topics.AddPage("Hope", "[[lcv_id::%hope]]\n! Web Links\n* [[Hope >> http://127.0.0.1/hope]]");
				host.Register("topics", topics);

				// the section is a view model of the guide's (dispatcher) thread
				Dispatcher.CurrentDispatcher.VerifyAccess();
				var prototype = new TopicWebLinksSection(new StandardHttpWebRequestFactory("Sytato.Tests", null), new SectionsUtilityTests.Services(null));
				var section = (TopicWebLinksSection) prototype.CopyForKey(TopicGuideKey.Create(CommonDataTypes.BibleKnowledgebase.CreateReference("%love")), null);
				SynchronizationContext previous = SynchronizationContext.Current;
				SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
				try
				{
					AsyncWorkItem work = AsyncWorker.Start(new AsyncWorkGroup(), section.StartWork()).AsyncWorkItem;
					work.Wait();
					work.Verify();
				}
				finally
				{
					SynchronizationContext.SetSynchronizationContext(previous);
				}

				Assert.True(section.HasContent);
				Assert.Equal(new[] { "http://127.0.0.1/love", "http://127.0.0.1/agape" }, section.WebLinks.OfType<RichTextUriLink>().Select(x => x.Uri.OriginalString));
				Assert.Equal(new[] { "Web Links", "Love in the Bible", "Agape" }, section.WebLinks.OfType<RichTextRun>().Select(x => x.Text));
			}
		}
	}
}
