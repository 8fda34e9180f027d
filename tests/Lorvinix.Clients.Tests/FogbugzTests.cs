/*
 * Logs on to a FogbugzHandler and creates, edits and queries a case, then checks token reuse,
 * failed logons and the Gravatar URI built from an email address.
 */
using System;
using System.Linq;
using Lorvinix.Fogbugz;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	public class FogbugzTests
	{
		[Fact]
		public void LogOnCreateEditAndQueryCases()
		{
			using (var host = new ServiceHost())
			{
				var handler = new FogbugzHandler("a@example.com", "secret");
				Uri server = host.Register("fogbugz", handler);
				FogbugzSession session = FogbugzSession.Create(new FogbugzSessionSettings("a@example.com", "secret", server.AbsoluteUri));

				string caseId = session.CreateCaseWithPng("Crash on start", "It crashed.", new byte[] { 0x89, 0x50, 0xFF });
				// The first case created gets id "1".
				Assert.Equal("1", caseId);
				Assert.True(session.EditCaseWithPng(caseId, "Again.", new byte[] { 7 }));
				// The handler keeps attachments per case, so [1][0] is the first file on case 1:
				// the one sent at creation, not the one from the edit.
				Assert.Equal(new byte[] { 0x89, 0x50, 0xFF }, handler.Attachments[1][0]);
				FogbugzCase found = session.GetCase(1);
				Assert.Equal("Crash on start", found.Title);
				Assert.Equal("Lorvinix Desktop Undecided", found.PersonAssignedTo.Name);
				Assert.Equal("Active", found.Status.Title);
				Assert.Equal(1, session.QueryCases("crash", 10).Single().BugId);
				// Editing an unknown case returns false rather than throwing.
				Assert.False(session.EditCaseWithPng("9", "No such case.", new byte[] { 7 }));

				FogbugzUserToken token = session.CurrentToken;
				// A token from a live session opens a new session. After Dispose the same token
				// gives null, as does a wrong password.
				Assert.NotNull(FogbugzSession.Create(server, token));
				session.Dispose();
				Assert.Null(FogbugzSession.Create(server, token));
				Assert.Null(FogbugzSession.Create(new FogbugzSessionSettings("a@example.com", "wrong", server.AbsoluteUri)));
				// The address is given in mixed case, and the URI carries fixed size and
				// default-image query values.
				Assert.Equal("http://www.gravatar.com/avatar/55502f40dc8b7c769880b10874abc9d0.png?s=256&d=retro", GravatarUtility.GetUri("Test@Example.com").AbsoluteUri);
			}
		}
	}
}
