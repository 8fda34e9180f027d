using System;
using Sytato.Utility;
using Sytato.Utility.Data;
using Dapper;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data.SqlClient;

namespace Lorvinix.Fogbugz
{
	public sealed class SqlFogbugzSession
	{
		const string DB_PREFIX = "";

		// Member Variables
		readonly string m_connectionString;

		// Constructor
		public SqlFogbugzSession(string connectionString)
		{
			m_connectionString = connectionString;
		}

		// Public Methods
		public ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzCaseInterval>> GetIntervals(IEnumerable<string> emails, DateTime start, DateTime? end = null)
		{
			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				string cmd = @"
					SELECT i.ixBug, b.sTitle, i.ixPerson, i.dtStart, i.dtEnd, LOWER(p.sEmail) AS sEmail, b.ixCategory, c.sCategory
					FROM TimeInterval i
						JOIN Bug b ON b.ixBug = i.ixBug
						JOIN Person p ON p.ixPerson = i.ixPerson
						JOIN Category c ON c.ixCategory = b.ixCategory
					WHERE i.fDeleted = 0 AND i.dtStart >= @Start AND i.dtStart <= @End AND p.sEmail IN @Emails";

				if (end == null)
				{
					// A local Now is fine here because it is converted to UTC in the query
					// parameters.
					end = DateTime.Now;
				}

				var result = new Dictionary<string, List<FogbugzCaseInterval>>();
				// Bounds are sent in UTC because stored times are compared as UTC; a start of
				// Unspecified kind is treated as local by ToUniversalTime.
				foreach (dynamic x in conn.Query(cmd, new { Start = start.ToUniversalTime(), End = end.Value.ToUniversalTime(), Emails = emails }))
				{
					var category = new FogbugzCategory(x.ixCategory, x.sCategory);
					var summary = new FogbugzCaseSummary(x.ixBug, x.sTitle, category);
					string email = x.sEmail;

					// Emails come back lowercased by the query, so dictionary keys are always
					// lowercase and users without intervals have no key.
					if (!result.ContainsKey(email))
					{
						result.Add(email, new List<FogbugzCaseInterval>());
					}

					DateTime intervalStart = GetDatabaseDateTime(x.dtStart);
					DateTime? intervalEnd = GetDatabaseNullableDateTime(x.dtEnd);

					result[email].Add(new FogbugzCaseInterval(summary, x.ixPerson, intervalStart, intervalEnd));
				}

				return new ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzCaseInterval>>(result.ToDictionary(
					x => x.Key,
					x => x.Value.AsReadOnly()));
			}
		}

		public ReadOnlyCollection<FogbugzCaseInterval> GetIntervals(string email, DateTime start, DateTime? end = null)
		{
			// Keys are lowercase, so this filter matches only when email is passed in lowercase.
			return GetIntervals(new[] { email }, start, end)
				.Where(x => x.Key == email)
				.SelectMany(x => x.Value)
				.ToReadOnlyCollection();
		}

		public ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzCaseEvent>> GetEvents(IEnumerable<string> emails, DateTime start, DateTime? end = null)
		{
			string cmd = @"
				SELECT b.ixCategory, c.sCategory, b.sTitle, b.ixBug, be.sVerb, be.dt, LOWER(p.sEmail) AS sEmail
				FROM BugEvent be
					JOIN Person p ON p.ixPerson = be.ixPerson
					JOIN Bug b ON b.ixBug = be.ixBug
					JOIN Category c ON b.ixCategory = c.ixCategory
				WHERE be.dt >= @Start AND be.dt <= @End AND p.sEmail IN @Emails";

			if (end == null)
			{
				end = DateTime.UtcNow;
			}

			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				var result = new Dictionary<string, List<FogbugzCaseEvent>>();
				foreach (dynamic x in conn.Query(cmd, new { Start = start.ToUniversalTime(), End = end.Value.ToUniversalTime(), Emails = emails }))
				{
					var category = new FogbugzCategory(x.ixCategory, x.sCategory);
					var summary = new FogbugzCaseSummary(x.ixBug, x.sTitle, category);
					string email = x.sEmail;

					if (!result.ContainsKey(email))
					{
						result.Add(email, new List<FogbugzCaseEvent>());
					}

					DateTime date = GetDatabaseDateTime(x.dt);

					result[email].Add(new FogbugzCaseEvent(summary, x.sEmail, x.sVerb, date));
				}

				return new ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzCaseEvent>>(result.ToDictionary(
					x => x.Key,
					x => x.Value.AsReadOnly()));
			}
		}

		public ReadOnlyCollection<FogbugzCaseEvent> GetEvents(string email, DateTime start, DateTime? end = null)
		{
			// Keys are lowercase, so this filter matches only when email is passed in lowercase.
			return GetEvents(new[] { email }, start, end)
				.Where(x => x.Key == email)
				.SelectMany(x => x.Value)
				.ToReadOnlyCollection();
		}

		public ReadOnlyDictionary<string, int> GetUnestimatedCaseCount(IEnumerable<string> emails)
		{
			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				string cmd = @"
					SELECT COUNT(b.ixBug) AS cases, LOWER(p.sEmail) AS sEmail
					FROM Bug b
						JOIN Person p ON b.ixPersonAssignedTo = p.ixPerson
					WHERE p.sEmail IN @Emails AND b.hrsCurrEst = 0
					GROUP BY sEmail";

				// Users with no unestimated cases have no row and therefore no key.
				return new ReadOnlyDictionary<string, int>(conn.Query(cmd, new { Emails = emails })
					.ToDictionary(
					x => (x.sEmail as string),
					x => ((int)x.cases)));
			}
		}

		/// <summary>
		/// Gets a summary of all the unreleased milestones for the given user's estimates and elapsed time.
		/// </summary>
		/// <param name="email">The email of the user to get the summaries for.</param>
		/// <returns>A read-only collection of the unreleased milestone summaries for the given user.</returns>
		public ReadOnlyCollection<FogbugzMilestoneSummary> GetMilestoneSummaries(string email)
		{
			var dictionary = GetMilestoneSummaries(new[] { email });

			return dictionary
				.SelectMany(x => x.Value)
				.ToReadOnlyCollection();
		}

		/// <summary>
		/// Gets a summary of all the unreleased milestones for the given set of users estimates and elapsed time.
		/// </summary>
		/// <param name="emails">The emails of the users to get the summaries for.</param>
		/// <returns>A read-only collection of the unreleased milestone summaries for the given users.</returns>
		public ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzMilestoneSummary>> GetMilestoneSummaries(IEnumerable<string> emails)
		{
			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				string cmd = @"
					SELECT ff.ixFixFor, ff.sFixFor, ff.dt, b.hrsCurrEst, ff.dt, b.hrsElapsed, LOWER(p.sEmail) AS sEmail
					FROM FixFor ff
						JOIN Bug b ON b.ixFixFor = ff.ixFixFor
						JOIN Person p ON b.ixPersonAssignedTo = p.ixPerson
					WHERE p.sEmail IN @Emails AND b.fOpen = 1";

				IEnumerable<dynamic> results = conn.Query(cmd, new { Emails = emails });

				// email => ixFixFor => Milestone
				var dict = new Dictionary<string, Dictionary<int, FogbugzMilestoneSummary>>();
				foreach (var x in results)
				{
					string email = x.sEmail;

					if (!dict.ContainsKey(email))
					{
						dict.Add(email, new Dictionary<int, FogbugzMilestoneSummary>());
					}

					int id = x.ixFixFor;
					var nested = dict[email];

					// The first row for a milestone supplies its name and date; every row,
					// including the first, adds its case's estimate and elapsed hours.
					var milestone = nested.GetValueOrDefault<int, FogbugzMilestoneSummary>(id);
					if (milestone == null)
					{
						DateTime? date = GetDatabaseNullableDateTime(x.dt);
						milestone = new FogbugzMilestoneSummary(id, x.sFixFor, date);
						nested.Add(id, milestone);
					}

					milestone.AddCase(x.hrsCurrEst, x.hrsElapsed);
				}

				return new ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzMilestoneSummary>>(dict.ToDictionary(
					x => x.Key,
					x => x.Value.Values.ToReadOnlyCollection()));
			}
		}

		public int GetUnestimatedCaseCount(string email)
		{
			// A missing key means the user had no matching rows, which is reported as zero.
			int? count = GetUnestimatedCaseCount(new[] { email }).GetNullableValue(email.ToLowerInvariant());

			if (count == null)
			{
				return 0;
			}

			return (int)count;
		}

		public ReadOnlyCollection<FogbugzBacklogCase> GetBacklogCases(string project, ReadOnlyCollection<string> areas)
		{
			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				// get the project's cases in its backlog
				string cmd = @"
					SELECT b.ixBug, b.hrsCurrEst, b.sTitle, b.ixCategory, c.sCategory, back.iBacklog, b.ixBugParent, b.ixProject
					FROM Bug b
						JOIN Plugin_9_Backlog back ON back.ixBug = b.ixBug
						JOIN Category c ON b.ixCategory = c.ixCategory
						JOIN Project p ON p.ixProject = b.ixProject";

						// The area filter is spliced in before the shared conditions, so both
						// branches must end with a WHERE or an AND for the line that follows to
						// stay valid SQL.
						if (areas.Any())
						{
							cmd += @"
						JOIN Area a ON a.ixArea = b.ixArea
						WHERE a.sArea IN @Areas AND";
						}
						else
						{
							cmd += " WHERE";
						}

						cmd += " p.sProject = @Project AND b.fOpen = 1 AND back.iBacklog IS NOT NULL";

				List<dynamic> query = conn.Query(cmd, new { Project = project, Areas = areas }).ToList();

				if (query.Count == 0)
				{
					// This early return also keeps First() below from throwing on an empty result.
					return new List<FogbugzBacklogCase>().AsReadOnly();
				}

				// Rows are already limited to one project name, so the first row's id stands for
				// all of them; the subcase query filters on this numeric id rather than on the
				// name.
				int projectId = query.First().ixProject;

				// The children dictionary doubles as the visited set: a case is expanded only
				// once, so a case reached twice or a parent cycle cannot loop or be counted twice
				// in the walk.
				var children = new Dictionary<int, List<int>>();
				var hours = new Dictionary<int, double>();
				var remaining = new List<int>();
				foreach (dynamic x in query)
				{
					children.Add(x.ixBug, new List<int>());
					hours.Add(x.ixBug, x.hrsCurrEst);
					remaining.Add(x.ixBug);
				}

				// gets all the cases that have children (walks the tree)
				query.Where(x => children.ContainsKey(x.ixBugParent))
				.ForEach(x =>
				{
					children[x.ixBugParent].Add(x.ixBug);
				});

				// get all cases that our cases have as children
				while (remaining.Any())
				{
					// get the ixBugChildren of all cases in remaining, add a clause to show all issues with a parent in the given project
					cmd = @"
						SELECT b.ixBug, b.hrsCurrEst, b.ixBugParent
						FROM Bug b";

					// Subcases get the same area filter as the backlog, so children outside the
					// given areas add no hours.
					if (areas.Any())
					{
						cmd += @"
							JOIN Area a ON a.ixArea = b.ixArea
							WHERE a.sArea IN @Areas AND";
					}
					else
					{
						cmd += " WHERE";
					}

					cmd += " b.ixProject = @Project AND b.fOpen = 1 AND b.ixBugParent IN @Parents";

					IEnumerable<dynamic> subcaseQuery = conn.Query(cmd, new { Project = projectId, Areas = areas, Parents = remaining });
					// Clear before refilling, because the next round queries only the cases found
					// in this one.
					remaining.Clear();

					// add the children of the cases in remaining to remaining
					foreach (dynamic x in subcaseQuery.Where(x => !children.ContainsKey(x.ixBug)))
					{
						children[x.ixBugParent].Add(x.ixBug);
						children.Add(x.ixBug, new List<int>());
						hours.Add(x.ixBug, x.hrsCurrEst);
						remaining.Add(x.ixBug);
					}
				}

				// The stack sums the case's own estimate plus every descendant's. For example, a 2
				// h case with children of 3 h and 1 h, where the 3 h child has a 4 h child, totals
				// 10 h.
				return query.Select(x =>
				{
					double cumulativeHours = 0;
					var stack = new Stack<int>();
					stack.Push(x.ixBug);
					while (stack.Any())
					{
						int other = stack.Pop();
						cumulativeHours += hours[other];
						foreach (int child in children[other])
						{
							stack.Push(child);
						}
					}

					var category = new FogbugzCategory(x.ixCategory, x.sCategory);
					return new FogbugzBacklogCase(x.ixBug, x.sTitle, category, x.iBacklog, cumulativeHours);
				})
				.OrderBy(x => x.BacklogPosition)
				.ToReadOnlyCollection();
			}
		}

		/// <summary>
		/// Retrieves a summary of the cases that the given user is assigned to do.
		/// </summary>
		/// <param name="email">The email of the user to get the cases for.</param>
		/// <returns>The user's pending cases ordered by milestone and arbitrary case id.</returns>
		public ReadOnlyCollection<FogbugzPendingCase> GetPendingCases(string email)
		{
			var dictionary = GetPendingCases(new[] { email });

			return dictionary
				.SelectMany(x => x.Value)
				.ToReadOnlyCollection();
		}

		/// <summary>
		/// Retrieves a summary of the cases that each of the given users are assigned to do.
		/// </summary>
		/// <param name="emails">The emails of the users to get the cases for.</param>
		/// <returns>The user's pending cases ordered by milestone and arbitrary case id.</returns>
		public ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzPendingCase>> GetPendingCases(IEnumerable<string> emails)
		{
			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				string cmd = @"
					SELECT b.ixBug, b.sTitle, b.ixCategory, c.sCategory, b.ixPriority, m.dt, LOWER(p.sEmail) AS sEmail, pr.sPriority
					FROM Bug b
						JOIN Category c ON b.ixCategory = c.ixCategory
						JOIN Person p ON b.ixPersonAssignedTo = p.ixPerson
						JOIN FixFor m ON b.ixFixFor = m.ixFixFor
						JOIN Priority pr ON b.ixPriority = pr.ixPriority
					WHERE p.sEmail IN @Emails AND b.fOpen = 1 AND m.dt IS NOT NULL";

				IEnumerable<dynamic> query = conn.Query(cmd, new { Emails = emails });

				var dictionary = new Dictionary<string, List<FogbugzPendingCase>>();
				foreach (var x in query)
				{
					string email = x.sEmail;
					if (!dictionary.ContainsKey(email))
					{
						dictionary.Add(email, new List<FogbugzPendingCase>());
					}

					var category = new FogbugzCategory(x.ixCategory, x.sCategory);
					DateTime milestone = GetDatabaseNullableDateTime(x.dt);
					// Each row becomes one pending case, with the milestone date already tagged as
					// UTC.
					dictionary[email].Add(new FogbugzPendingCase(x.ixBug, x.sTitle, category, milestone, x.ixPriority, x.sPriority));
				}

				return new ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzPendingCase>>(dictionary.ToDictionary(
					x => x.Key,
					x => x.Value.AsReadOnly()));
			}
		}

		/// <summary>
		/// Retrieves the number of hours the user has at a given case.
		/// </summary>
		/// <param name="email">The email of the user to check.</param>
		/// <param name="caseId">The id of the case to check.</param>
		/// <returns>The number of hours the user has at the given case at this time.</returns>
		public double GetTotalHours(string email, int caseId)
		{
			string cmd = @"
				SELECT ti.dtStart, ti.dtEnd
				FROM TimeInterval ti
					JOIN Person p ON ti.ixPerson = p.ixPerson
				WHERE ti.fDeleted = 0 AND p.sEmail = @Email AND ti.ixBug = @CaseId";

			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				// The total is the sum of each interval's length in hours; with no intervals it is
				// 0.
				return conn.Query<Data.TotalHoursQuery>(cmd, new { Email = email, CaseId = caseId })
					.Sum(x => (x.dtEnd - x.dtStart).TotalHours);
			}
		}
		/// <summary>
		/// Retrieves the number of hours the user has at a given case.
		/// </summary>
		/// <param name="personId">The id of the user to check.</param>
		/// <param name="caseId">The id of the case to check.</param>
		/// <returns>The number of hours the user has at the given case at this time.</returns>
		public double GetTotalHours(int personId, int caseId)
		{
			string cmd = @"
				SELECT ti.dtStart, ti.dtEnd
				FROM TimeInterval ti
				WHERE ti.fDeleted = 0 AND ti.ixPerson = @PersonId AND ti.ixBug = @CaseId";

			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				return conn.Query<Data.TotalHoursQuery>(cmd, new { PersonId = personId, CaseId = caseId })
					.Sum(x => (x.dtEnd - x.dtStart).TotalHours);
			}
		}

		public DateTime? GetMostRecentResolvedCaseDate(string email, DateTime? before = null)
		{
			using (var conn = CreateConnection())
			using (conn.OpenConnection())
			{
				try
				{
					// Gets the date that the most recent case was resolved
					string cmd = @"
						SELECT TOP 1 be.dt
						FROM BugEvent be
							JOIN Person p ON be.ixPerson = p.ixPerson
						WHERE p.sEmail = @Email AND be.sVerb like 'Resolved%' AND be.dt <= @Before
						ORDER BY be.dt DESC";

					// A missing bound means now; a given bound is converted to UTC to match the
					// stored times.
					before = !before.HasValue ? DateTime.UtcNow : before.Value.ToUniversalTime();
					var query = conn.Query<DateTime>(cmd, new { Email = email, Before = before }).ToList();
					if (query.Any())
					{
						return GetDatabaseDateTime(query.First());
					}
				}
				catch (Exception) { }

				return null;
			}
		}

		public ReadOnlyDictionary<string, ReadOnlyCollection<FogbugzPendingCase>> GetCasesToCleanup(string fogbugzEmail)
		{
			var dictionary = new Dictionary<string, ReadOnlyCollection<FogbugzPendingCase>>();
			var cases = GetPendingCases(fogbugzEmail);

			// Only the "overdue" key is filled, with cases older than the cutoff listed earliest
			// milestone first.
			dictionary["overdue"] = cases
				.Where(c => c.MilestoneDate < (DateTime.Today - TimeSpan.FromDays(3)))
				.OrderBy(c => c.MilestoneDate)
				.ToReadOnlyCollection();

			return dictionary.AsReadOnly();
		}

		#region Private Methods

		/// <summary>
		/// Converts the date to UTC, since FogBugz query results assume the results are UTC.
		/// </summary>
		/// <param name="date">The date to convert.</param>
		/// <returns>The converted date.</returns>
		private DateTime GetDatabaseDateTime(DateTime date)
		{
			return new DateTime(date.Ticks, DateTimeKind.Utc);
		}

		/// <summary>
		/// Converts the nullable date to UTC, since FogBugz query results assume the results are UTC.
		/// </summary>
		/// <param name="date">The nullable date to convert.</param>
		/// <returns>The converted nullable date.</returns>
		private DateTime? GetDatabaseNullableDateTime(DateTime? date)
		{
			// Null passes through unchanged.
			if (date.HasValue)
			{
				return new DateTime(date.Value.Ticks, DateTimeKind.Utc);
			}

			return null;
		}

		private IDbConnection CreateConnection()
		{
			return new SqlConnection(m_connectionString);
		}

		#endregion
	}
}
