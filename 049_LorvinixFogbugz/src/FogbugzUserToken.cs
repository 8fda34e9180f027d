/*
 * Immutable wrapper around a token string, stored as given.
 */
namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzUserToken
	{
		private readonly string m_token;
		public FogbugzUserToken(string token)
		{
		    m_token = token;
		}
		public string Token
		{
			get { return m_token; }
		}
	}
}
