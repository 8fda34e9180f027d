using System;
using Lorvinix.DocumentSharing.Client;
using Shared.Api;
using Xunit;

namespace Shared.Tests
{
	public sealed class MobileReaderAppApiTests
	{
		// The app initializes the service holder once; every later reader of Shared gets those services.
		[Fact]
		public void SharedHoldsTheInitializedServices()
		{
			var client = new DocumentSharingClient(new Uri("http://localhost:1/documentsharing/"), null);
			MobileReaderAppApi.Shared.Initialize(null, client, null, null, null);
			Assert.Same(client, MobileReaderAppApi.Shared.DocumentSharingClient);
			Assert.Same(MobileReaderAppApi.Shared, MobileReaderAppApi.Shared);
		}
	}
}
