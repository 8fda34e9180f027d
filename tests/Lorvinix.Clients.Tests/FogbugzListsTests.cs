/*
 * Lists FogBugz projects, areas, categories, statuses and milestones, and starts and stops work on
 * a case, through a FogbugzSession logged on to a FogbugzHandler. The constructor creates case 1
 * before every test, so each test can read that case by id.
 */
using System;
using System.Linq;
using Lorvinix.Fogbugz;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Clients.Tests
{
	// 049's lists and work intervals against the FogBugz stand-in of stubs/ServiceHost.
	public sealed class FogbugzListsTests : IDisposable
	{
		public FogbugzListsTests()
		{
			m_host = new ServiceHost(0);
			m_handler = new FogbugzHandler("a@example.com", "secret");
			// The session logs on with the same credentials the handler was built with, otherwise
			// Create would give no session.
			m_session = FogbugzSession.Create(new FogbugzSessionSettings("a@example.com", "secret", m_host.Register("fogbugz", m_handler).AbsoluteUri));
			m_session.CreateCaseWithPng("Crash on start", "It crashed.", new byte[] { 1 });
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void ProjectsAreasCategoriesStatusesAndMilestonesAreListed()
		{
			// The added milestone belongs to project "Inbox" and carries a date, which places it
			// after the undated global one.
			m_handler.AddMilestone("Inbox", "1.0", new DateTime(2027, 1, 15));
			FogbugzProject project = m_session.GetProjects().Single();
			Assert.Equal("Inbox", project.Name);
			Assert.Equal("Undecided", m_session.GetAreas(project).Single().Name);
			FogbugzCategory bug = m_session.GetCategories().Single();
			Assert.Equal(new[] { "Active", "Resolved" }, m_session.GetStatuses(bug).Select(x => x.Title));

			// ordered by date (the global "Undecided" has none)
			var milestones = m_session.GetAssignableMilestones(project);
			Assert.Equal(new[] { "Undecided", "1.0" }, milestones.Select(x => x.Name));
			// The global milestone has no Project, while the added one belongs to the listed
			// project.
			Assert.True(milestones[0].Project == null && milestones[1].Project == project);
			Assert.Equal(new DateTime(2027, 1, 15), m_session.GetMilestone(milestones[1].Id).Date);
			// Case 1 sits in the Undecided milestone, looked up here by id 1 with no date, while
			// the new milestone holds no cases.
			Assert.Equal(1, Assert.Single(m_session.GetCases(new FogbugzMilestone(1, "Undecided", project, null))).BugId);
			Assert.Empty(m_session.GetCases(milestones[1]));
		}

		[Fact]
		public void AnUnknownProjectIsNull()
		{
			Assert.Null(m_session.GetProject(99));
		}

		[Fact]
		public void StartedWorkIsTheCaseWorkedOnUntilStopped()
		{
			FogbugzCase worked = m_session.GetCase(1);
			m_session.StartWorkingOn(worked);
			Assert.Equal(1, m_session.GetWorkingOnCase().BugId);
			// Starting work opens an interval on the case with no EndDate. Stopping fills in that
			// EndDate and clears the working-on case.
			FogbugzCaseInterval interval = m_session.GetAllIntervalsSince(DateTime.Today.AddDays(-1)).Single();
			Assert.True(interval.Case.Title == "Crash on start" && interval.EndDate == null);
			m_session.StopWorkingOn();
			Assert.Null(m_session.GetWorkingOnCase());
			Assert.NotNull(m_session.GetAllIntervalsSince(DateTime.Today).Single().EndDate);
		}

		readonly ServiceHost m_host;
		readonly FogbugzHandler m_handler;
		readonly FogbugzSession m_session;
	}
}
