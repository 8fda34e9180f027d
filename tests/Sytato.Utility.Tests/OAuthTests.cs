/*
 * Checks OAuth header creation against the worked request from the OAuth Core 1.0 specification,
 * using a fixed nonce and timestamp so the output is predictable. It covers both the HMAC-SHA1
 * header and the header that carries the joined secrets as its signature.
 */
using System;
using Sytato.Utility.OAuth;
using Sytato.Utility.Security;
using Xunit;

namespace Sytato.Utility.Tests
{
	public sealed class OAuthTests
	{
		[Fact]
		public void HmacSha1HeaderSignsTheSpecificationsExample()
		{
			// the example request of OAuth Core 1.0, appendix A.5
			string header = OAuthUtility.CreateHmacSha1AuthorizationHeaderValue(new Uri("http://photos.example.net/photos?file=vacation.jpg&size=original"), "GET",
				"dpf43f3p2l4k3l03", "kd94hf93k423kf44", "nnch734d00sl2jdk", "pfkkdhi9sl3r4s00", new FixedNonceCreator(), 1191242096);
			Assert.StartsWith("OAuth oauth_consumer_key=\"dpf43f3p2l4k3l03\", oauth_nonce=\"kllo9940pd9333jh\", oauth_signature_method=\"HMAC-SHA1\"", header);
			// The expected signature is percent-encoded inside the header, so '+', '/' and '='
			// appear as %2B, %2F and %3D.
			Assert.Contains("oauth_signature=\"tR3%2BTy81lMeYAr%2FFid0kMTYa%2FWM%3D\"", header);

			// Without HMAC the signature is the consumer secret and token secret joined by an
			// encoded '&' (%26).
			Assert.Contains("oauth_signature=\"kd94hf93k423kf44%26pfkkdhi9sl3r4s00\"", OAuthUtility.CreateAuthorizationHeaderValue("dpf43f3p2l4k3l03", "kd94hf93k423kf44", "nnch734d00sl2jdk", "pfkkdhi9sl3r4s00"));
		}

		/// <summary>
		/// Returns the specification's nonce, so the signed base string matches the worked example.
		/// </summary>
		private sealed class FixedNonceCreator : INonceCreator
		{
			public string CreateNonce() => "kllo9940pd9333jh";
		}
	}
}
