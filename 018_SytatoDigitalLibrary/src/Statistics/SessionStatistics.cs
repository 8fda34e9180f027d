/*
 * Records application sessions in the Session table and summarises past ones as XML.
 * MarkStartSession inserts a row and remembers its Id in m_nSessionId, and MarkEndSession stamps
 * that row's EndTime. GetStatistics and ResetStatistics use the same Id to leave the current
 * session out. Until MarkStartSession succeeds the field holds -1, and MarkEndSession does
 * nothing.
 */
using System;
using System.Data;
using System.Xml;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Statistics
{
	public class SessionStatistics : IStatisticsItem
	{
		private const string c_strSqlResetStatistics = @"
			delete from Session where Id != @Id;
			";

		private const string c_strSqlMarkStartSession = @"
			insert into Session (Id, StartTime) values ((select NextId from KeyTable), @StartTime);
			update KeyTable set NextId = NextId + 1;
			";

		private const string c_strSqlGetCurrentSessionId = @"
			select Id from Session where ROWID = last_insert_rowid();
			";

		private const string c_strSqlGetSessions = @"
			select StartTime, EndTime from Session where Id != @CurrentSession order by StartTime asc;
			";
		
		private const string c_strSqlMarkEndSession = @"
			update Session set EndTime = @EndTime where Id = @Id;
			";

		private const int c_nNoSessionId = -1;

		private readonly IConnectorProvider m_provider;
		private volatile int m_nSessionId;

		public SessionStatistics(IConnectorProvider provider)
		{
			m_provider = provider;
			m_nSessionId = c_nNoSessionId;
		}

		public void GetStatistics(XmlWriter writer)
		{
			int nCurrentSessionId = m_nSessionId;

			int nSessions = 0;
			int nCrashedSessions = 0;
			int[] dayOfWeek = new int[7];
			DateTime earliestStart = DateTime.MaxValue;

			int totalDurationMinutes = 0;
			int minDurationMinutes = int.MaxValue;
			int maxDurationMinutes = -1;

			using (IConnector conn = m_provider.CreateConnector())
			using (conn.OpenConnection())
			using (IDataReader reader = conn.ExecuteReader(c_strSqlGetSessions, "CurrentSession", nCurrentSessionId))
			{
				while (reader.Read())
				{
					nSessions++;

					DateTime timeStart = reader.GetDateTime(0);
					// A session with no EndTime is counted as a crash and contributes a duration
					// of zero minutes to the min, max and mean.
					DateTime? timeFinish = !reader.IsDBNull(1) ? (DateTime?) reader.GetDateTime(1) : null;
					if (timeFinish == null)
						nCrashedSessions++;

					if (timeStart < earliestStart)
						earliestStart = timeStart;

					var duration = (timeFinish != null) ? timeFinish.Value - timeStart : TimeSpan.Zero;

					// Durations are truncated to whole minutes, so a session of 4 minutes 50
					// seconds counts as 4.
					int nDuration = (int) duration.TotalMinutes;

					totalDurationMinutes += nDuration;

					if (nDuration > maxDurationMinutes)
						maxDurationMinutes = nDuration;

					if (nDuration < minDurationMinutes)
						minDurationMinutes = nDuration;

					// DayOfWeek numbers Sunday as 0, matching the su to sa order of the
					// distributions element.
					int nDayOfWeek = (int)timeStart.DayOfWeek;
					dayOfWeek[nDayOfWeek]++;
				}
			}

			// Nothing is written when there are no past sessions, which also keeps the
			// int.MaxValue and -1 starting values out of the output.
			if (nSessions > 0)
			{
				TimeSpan span = DateTime.Now - earliestStart;

				// Weeks since the earliest start, at least 1. Ten sessions with the earliest 20
				// days ago give 2 weeks and 5 per week, while 3 sessions within 6 days give 3 per
				// week.
				int nWeeks = span.Days / 7;
				if (nWeeks == 0)
					nWeeks = 1;

				using (XmlWriterUtility.WriteScopedElement(writer, "sessions"))
				{
					XmlWriterUtility.WriteElement(writer, "count", "total", XmlConvert.ToString(nSessions), "crashes",
						XmlConvert.ToString(nCrashedSessions), "per-week", XmlConvert.ToString((double)nSessions / nWeeks));

					XmlWriterUtility.WriteElement(writer, "duration", "min", XmlConvert.ToString(minDurationMinutes), "max",
						XmlConvert.ToString(maxDurationMinutes), "mean", XmlConvert.ToString((double)totalDurationMinutes / nSessions));

					XmlWriterUtility.WriteElement(writer, "distributions", "su", XmlConvert.ToString(dayOfWeek[0]),
						"mo", XmlConvert.ToString(dayOfWeek[1]), "tu", XmlConvert.ToString(dayOfWeek[2]),
						"we", XmlConvert.ToString(dayOfWeek[3]), "th", XmlConvert.ToString(dayOfWeek[4]), "fr",
						XmlConvert.ToString(dayOfWeek[5]), "sa", XmlConvert.ToString(dayOfWeek[6]));
				}
			}
		}

		public void ResetStatistics()
		{
			using (IConnector connector = m_provider.CreateConnector())
			using (connector.OpenConnection())
			using (connector.BeginTransaction())
			{
				// Deletes every session row except the one whose Id is passed as the parameter.
				connector.ExecuteNonQuery(c_strSqlResetStatistics, "Id", m_nSessionId);
				connector.CommitTransaction();
			}
		}

		public void MarkStartSession()
		{
			int nSessionId;
			using (IConnector conn = m_provider.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(c_strSqlMarkStartSession, "StartTime", DateTime.Now);

				// last_insert_rowid() refers to the row just inserted on this connection, so the
				// Id is fetched inside the same transaction, before the connection closes.
				nSessionId = conn.ExecuteScalar<int>(c_strSqlGetCurrentSessionId);
				conn.CommitTransaction();
			}

			m_nSessionId = nSessionId;
		}

		public void MarkEndSession()
		{
			if (m_nSessionId == c_nNoSessionId)
				return;

			using (IConnector conn = m_provider.CreateConnector())
			using (conn.OpenConnection())
			using (conn.BeginTransaction())
			{
				conn.ExecuteNonQuery(c_strSqlMarkEndSession, "EndTime", DateTime.Now, "Id", m_nSessionId);

				conn.CommitTransaction();
			}
		}
	}
}
