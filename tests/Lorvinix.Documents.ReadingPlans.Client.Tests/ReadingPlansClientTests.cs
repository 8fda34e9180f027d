/*
 * Tests ReadingPlansClient against a ReadingPlansHandler on a ServiceHost, with a new host,
 * handler and client for each test. The single test creates a plan from a three-reading template
 * starting on a Monday in March. It marks sessions read and unread, reads how far behind the plan
 * is, and catches up, which writes a second schedule revision. It then reads the plan skipping
 * read sessions, deletes it, and checks that a request without a template is refused.
 */
using System;
using System.Linq;
using Lorvinix.Documents.ReadingPlans.Client;
using Lorvinix.Documents.ReadingPlans.Contracts;
using ServiceStandIns;
using Xunit;

namespace Lorvinix.Documents.ReadingPlans.Client.Tests
{
	public sealed class ReadingPlansClientTests : IDisposable
	{
		public ReadingPlansClientTests()
		{
			m_client = new ReadingPlansClient(m_host.Register("readingplans", m_service), null);
		}

		public void Dispose() => m_host.Dispose();

		[Fact]
		public void FollowsPlanFromTemplate()
		{
			Guid templateId = m_service.AddTemplate("Gospels", "Mt 1", "Mt 2", "Mt 3");
			Assert.Equal("Gospels", m_client.GetReadingPlanTemplates(limit: 5).OK.Templates.Single().Title);
			// The plan is built from the template's three readings, with its first session on
			// StartDate.
			Guid id = m_client.CreateReadingPlan(new CreateReadingPlanRequestDto { TemplateId = templateId, StartDate = "2024-03-04" }).Created.Id;
			Assert.Equal("Gospels", m_client.GetReadingPlans(limit: 5).OK.Plans.Single().Title);

			Assert.True(m_client.MarkSessionRead(id, new DateTime(2024, 3, 4)).NoContent);
			Assert.True(m_client.MarkSession(id, new DateTime(2024, 3, 5), new MarkSessionRequestDto { IsRead = true }).NoContent);
			// MarkSessionUnread undoes the MarkSession call for 2024-03-05, so only 2024-03-04
			// remains read.
			Assert.True(m_client.MarkSessionUnread(id, new DateTime(2024, 3, 5)).NoContent);
			// On 2024-03-07 the status summary reports two sessions behind, the plan's sessions
			// not yet read.
			Assert.Equal(2, m_client.GetReadingPlanStatusSummary(id, new DateTime(2024, 3, 7)).OK.SessionsBehind);

			// After CatchUp at 2024-03-07, the unread sessions fall on 03-07 and 03-08, the read
			// one stays on 03-04, and the schedule reaches revision 2.
			Assert.True(m_client.CatchUp(id, new DateTime(2024, 3, 7)).NoContent);
			Assert.Equal(0, m_client.GetReadingPlanUserStatuses(id, new DateTime(2024, 3, 7)).OK.SessionsBehind);
			ReadingPlanScheduleDto schedule = m_client.GetCurrentSchedule(id).OK;
			Assert.Equal(new object[] { 2L, "2024-03-04,2024-03-07,2024-03-08" }, new object[] { schedule.RevisionNumber, string.Join(",", schedule.Sessions.Select(x => x.Date)) });
			// Revision 1 of the schedule can no longer be fetched once revision 2 exists.
			Assert.True(m_client.GetSchedule(id, 1).NotFound);

			ReadingPlanDto plan = m_client.GetReadingPlan(id, skipReadSessions: true, refInclude: ReferenceFieldsDto.Title | ReferenceFieldsDto.Verse, refStyle: ReferenceStyleDto.Full).OK;
			// skipReadSessions drops the read first session, leaving the readings "Mt 2" and "Mt
			// 3".
			Assert.Equal(new[] { "Mt 2", "Mt 3" }, plan.Sessions.Sessions.SelectMany(x => x.Readings));
			Assert.True(m_client.DeleteReadingPlan(id).NoContent);
			Assert.True(m_client.GetReadingPlan(id).NotFound);
			// A request with a title but no TemplateId is refused as BadRequest.
			Assert.True(m_client.CreateReadingPlan(new CreateReadingPlanRequestDto { Title = "empty" }).BadRequest);
		}

		readonly ServiceHost m_host = new ServiceHost();
		readonly ReadingPlansHandler m_service = new ReadingPlansHandler();
		readonly ReadingPlansClient m_client;
	}
}
