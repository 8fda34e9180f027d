/*
 * Exercises the tagging client and the admin client against a UserTaggingHandler registered with a
 * ServiceHost. Each call returns a response whose OK, NoContent, NotFound or BadRequest member the
 * test inspects. The handler's own Flag method and RestrictedUsers list let tests set up and check
 * state that the client calls do not reach directly.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lorvinix.UserTaggingServices.Client.Dtos;
using ServiceStandIns;
using Sytato.Utility.Json.Web;
using Xunit;

namespace Lorvinix.UserTaggingServices.Client.Tests
{
	public sealed class UserTaggingClientTests : IDisposable
	{
		public UserTaggingClientTests()
		{
			m_host = new ServiceHost();
			m_uri = m_host.Register("usertagging", m_handler);
			m_client = new UserTaggingClient(m_uri, new JsonWebServiceClientSettings());
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public async Task TagsAreCreatedReadCountedAndDeleted()
		{
			var first = (await m_client.CreateTagAsync(Tag("LLS:A", 10))).OK;
			var second = (await m_client.CreateTagAsync(Tag("LLS:A", 50))).OK;
			await m_client.CreateTagAsync(Tag("LLS:B", 0));
			Assert.Equal(10, (await m_client.GetTagAsync(first.TagId)).OK.IndexedOffset);

			// Only the tag whose range meets offsets 12-16 is found.
			Assert.Equal(first.TagId, (await m_client.GetTagsAsync("LLS:A", "1", 12, 5)).OK.Tags.Single().TagId);
			var page = (await m_client.GetTagsAsync("LLS:A", "1", limit: 1)).OK;
			// Two tags match, so a limit of 1 returns one tag and marks the page Partial.
			Assert.Equal((1, true), (page.Tags.Count, page.Partial));

			var counts = (await m_client.GetTagCountsAsync("bible.1.1.1")).OK;
			// Counts are grouped by resource id for the shared reference: two tags for LLS:A and
			// one for LLS:B.
			Assert.Equal(new[] { ("LLS:A", 2), ("LLS:B", 1) }, counts.TagCounts.Select(x => (x.ResourceId, x.Count)));
			Assert.Equal(1, (await m_client.GetTagCountsAsync("bible.1.1.1", new[] { "LLS:B" })).OK.TotalCount);

			Assert.True((await m_client.DeleteTagAsync(first.TagId)).NoContent);
			Assert.True((await m_client.GetTagAsync(first.TagId)).NotFound);
			Assert.True((await m_client.DeleteTagsAsync(new TagIdsDto { TagIds = new[] { second.TagId }.ToList().AsReadOnly() })).NoContent);
			// With both LLS:A tags deleted, only the single LLS:B count remains.
			Assert.Equal(1, (await m_client.GetTagCountsAsync("bible.1.1.1")).OK.TagCounts.Single().Count);
			// A tag without a resource id is refused with this message.
			Assert.Equal("A resource id and a reference are required.", (await m_client.CreateTagAsync(new CreateTagDto { DataTypeReference = "bible.1" })).BadRequest.Message);
		}

		[Fact]
		public async Task AdminResolvesFlagsDeletesTagsAndRestrictsUsers()
		{
			var admin = new UserTaggingAdminClient(m_uri, new JsonWebServiceClientSettings());
			var tag = (await m_client.CreateTagAsync(Tag("LLS:A", 0))).OK;
			m_handler.Flag(tag.TagId);
			m_handler.Flag(tag.TagId);
			// The two Flag calls show up as two flags on the one flagged tag.
			Assert.Equal((tag.TagId, 2), (await admin.GetFlaggedTagsAsync(0, 10)).OK.Select(x => (x.TagId, x.NumberOfFlags)).Single());
			Assert.True((await admin.ResolveFlagsForTagAsync(tag.TagId)).NoContent);
			Assert.Empty((await admin.GetFlaggedTagsAsync(0, 10)).OK);
			Assert.True((await admin.RestrictUser(5)).NoContent);
			Assert.Contains(5, m_handler.RestrictedUsers);
			Assert.True((await admin.UnrestrictUser(5)).NoContent);
			Assert.True((await admin.DeleteTagAsync(tag.TagId)).NoContent);
			// Deleting the tag a second time gives NotFound.
			Assert.True((await admin.DeleteTagAsync(tag.TagId)).NotFound);
		}

		/// <summary>
		/// Every tag shares one data type, reference and version with length 5, so tests vary only
		/// the resource id and the offset.
		/// </summary>
		static CreateTagDto Tag(string resourceId, int offset) => new CreateTagDto { DataTypeName = "bible", DataTypeReference = "bible.1.1.1", ResourceId = resourceId, ResourceVersion = "1", IndexedOffset = offset, IndexedLength = 5 };

		readonly ServiceHost m_host;
		readonly UserTaggingHandler m_handler = new UserTaggingHandler();
		readonly Uri m_uri;
		readonly UserTaggingClient m_client;
	}
}
