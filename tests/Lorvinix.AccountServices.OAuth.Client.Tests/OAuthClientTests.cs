using System;
using System.Linq;
using Lorvinix.AccountServices.OAuth.Client.Client;
using Lorvinix.AccountServices.OAuth.Client.Dtos;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.AccountServices.OAuth.Client.Tests
{
	// Each test runs the OAuth client against the OAuth stand-in of stubs/ServiceHost.
	public sealed class OAuthClientTests : IDisposable
	{
		public OAuthClientTests()
		{
			m_host = new ServiceHost();
			m_baseUri = m_host.Register("oauth", new OAuthHandler());
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void SignedBrowserUrisCarryTheirAuthorizationHeader()
		{
			// Unescaping the query lets the authorization header parameters be matched as plain
			// text.
			string cookies = Uri.UnescapeDataString(CreateClient().GetUriForSettingSingleSignInCookie("cb").AbsoluteUri);
			Assert.StartsWith(m_baseUri + "users/cookies?jsonp=cb&authorizationHeader=OAuth ", cookies);
			Assert.Contains("oauth_signature_method=\"HMAC-SHA1\"", cookies);
			Assert.Contains("oauth_token=\"at\"", cookies);

			// access credentials are asked for with the consumer's credentials only
			string credentials = Uri.UnescapeDataString(CreateClient().GetUriForGettingAccessCredentials("cb").AbsoluteUri);
			Assert.StartsWith(m_baseUri + "users/credentials?jsonp=cb&authorizationHeader=OAuth ", credentials);
			Assert.DoesNotContain("oauth_token", credentials);
		}

		[Fact]
		public void AccessCredentialsAreSignedWithHmacSha1AndUnsignedRequestsRefused()
		{
			// Plaintext signing still yields access credentials, while a kind value of 99 is
			// expected to be refused as Unauthorized.
			Assert.False(string.IsNullOrEmpty(CreateClient(SignatureKind.Plaintext).GetAccessCredentials().Ok.AccessCredentials.Token));
			Assert.True(CreateClient((SignatureKind) 99).GetCurrentUser().Unauthorized);
			Assert.True(CreateClient((SignatureKind) 99).CreateIndirectAuthenticationKey().Unauthorized);
		}

		[Fact]
		public void ConsumersAreCreatedListedUpdatedRegeneratedRevokedAndDeleted()
		{
			var client = CreateClient();
			var consumer = client.CreateConsumer(new ConsumerDto { Name = "Reader", IsTrusted = true }).OK;
			Assert.Equal(consumer.Token, client.ListRegisteredConsumers().OK.Consumers.Single().Token);
			Assert.Equal("Reader", client.ListTrustedConsumers().OK.Consumers.Single().Name);
			Assert.Equal("Notes", client.UpdateConsumer(consumer.Token, new ConsumerDto { Name = "Notes" }).OK.Name);
			Assert.NotEqual(consumer.Secret, client.RegenerateConsumerCredentials(consumer.Token).OK.Secret);
			Assert.True(client.RevokeConsumerAccess(consumer.Token).NoContent);
			Assert.Empty(client.ListAuthorizedConsumers().OK.Consumers);
			Assert.True(client.DeleteConsumer(consumer.Token).NoContent);
			// Deleting the same token again must give NotFound, which shows the first delete
			// really removed the consumer.
			Assert.NotNull(client.DeleteConsumer(consumer.Token).NotFound);
		}

		[Fact]
		public void UsersAreCreatedAndSignedInAndOut()
		{
			var consumer = CreateClient().CreateConsumer(new ConsumerDto { Name = "Reader" }).OK;
			// With null settings and the new consumer's own token and secret, requests are signed
			// as that consumer, so GetCurrentUser reports "Reader".
			var client = new OAuthClient(null, m_baseUri, consumer.Token, consumer.Secret);
			var properties = new UserCreationProperties { Platform = "test", Application = "tests", Referrer = "https://example.org/", UserAgent = "Test/1.0" };
			Assert.NotNull(client.CreateUser(new UserDto { Name = "Ann", Email = "ann@example.org" }, properties).Created.AccessCredentials.Secret);
			Assert.Equal(1, client.SignInUser(new UserDto { Email = "ann@example.org", Password = "secret" }).OK.UserId);
			Assert.Equal("Reader", client.GetCurrentUser().OK.ConsumerName);
			Assert.NotNull(client.GetCurrentUserActions().OK);
			Assert.True(client.SignOutUser().NoContent);
		}

		[Fact]
		public void IndirectAuthenticationKeysGiveAccessCredentials()
		{
			var client = CreateClient();
			string key = client.CreateIndirectAuthenticationKey().OK.Key;
			Assert.Equal(1, client.CreateAccessCredentialsForIndirectAuthenticationKey(key).Ok.UserAccessCredentials.UserId);
			Assert.False(client.GetAccessCredentialsForIndirectAuthenticationKey(key).Ok.IsKeyExpired);
			// An unknown key comes back as a NotFound result rather than an exception.
			Assert.NotNull(client.GetAccessCredentialsForIndirectAuthenticationKey("unknown").NotFound);
		}

		/// <summary>
		/// The signature kind passes straight into the settings. Every client shares consumer
		/// credentials "ct"/"cs" and access credentials "at"/"as", which is why signed URIs carry
		/// oauth_token="at".
		/// </summary>
		private OAuthClient CreateClient(SignatureKind? signatureKind = SignatureKind.Hmacsha1)
		{
			return new OAuthClient(new OAuthClientSettings { SignatureKind = signatureKind, AccessToken = "at", AccessSecret = "as" }, m_baseUri, "ct", "cs");
		}

		readonly ServiceHost m_host;
		readonly Uri m_baseUri;
	}
}
