/*
 * Wraps an issue tracker's XML API over HTTP. A session is built only through the Create
 * factories: SetServer checks the server's api.xml version, then either LogonUser or SetToken
 * stores a user token. GetCommandUri appends that token to every later command, so the server must
 * be set before any command is sent. Nearly every public method sends one command through
 * GetCommandResponse and turns the XML reply into model objects with the Load helpers. Case
 * searches share DoQueryCases, which requests a fixed column set and caches person and status
 * lookups for the length of one query. Screenshot uploads build a multipart POST body by hand.
 */
#region Using Directives
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Sytato.Utility;
using Sytato.Utility.Threading;

#endregion

namespace Lorvinix.Fogbugz
{
	/// <summary>
	/// The constructor is private, so instances come only from the Create factories. Dispose sends
	/// logoff and drops the token.
	/// </summary>
	public sealed class FogbugzSession : IDisposable
	{
		/// <summary>
		/// SetServer runs first because LogonUser returns false while m_uriFogbugzServer is null. A
		/// failed logon gives null, but an invalid URI or a rejected server version throws from
		/// SetServer instead.
		/// </summary>
		public static FogbugzSession Create(FogbugzSessionSettings settings)
		{
			var session = new FogbugzSession();
			session.SetServer(settings.Server);
			if(session.LogonUser(settings.Username, settings.Password))
				return session;
			return null;
		}

		/// <summary>
		/// Uses server.AbsoluteUri as the base address and returns null when SetToken finds the
		/// token unusable.
		/// </summary>
		public static FogbugzSession Create(Uri server, FogbugzUserToken token)
		{
			var session = new FogbugzSession();
			session.SetServer(server.AbsoluteUri);
			if(session.SetToken(token))
				return session;
			return null;
		}

		public Uri CurrentServer
		{
			get { return m_uriFogbugzServer; }
		}

		/// <summary>
		/// Null before logon, after a failed SetToken and after Dispose.
		/// </summary>
		public FogbugzUserToken CurrentToken
		{
			get { return m_userToken; }
		}

		/// <summary>
		/// Clears the user token, logsout the user, and ends the session.
		/// </summary>
		public void Dispose()
		{
			// LogoutUser sends logoff while m_userToken is still set, so the token rides on that
			// request; only then is it cleared.
			LogoutUser();
		}

		/// <summary>
		/// Returns an empty collection rather than null when the request fails or the projects
		/// element is missing.
		/// </summary>
		public ReadOnlyCollection<FogbugzProject> GetProjects()
		{
			XDocument document = GetCommandResponse("listProjects");

			List<FogbugzProject> projects = new List<FogbugzProject>();
			if(document != null && document.Root != null)
			{
				XElement elemProjects = document.Root.Element("projects");
				if(elemProjects != null)
				{
					foreach (var elemProject in elemProjects.Elements("project"))
					{
						projects.Add(LoadProject(elemProject));
					}
				}
			}

			return projects.AsReadOnly();
		}

		/// <summary>
		/// Unlike the list methods, this returns null when the request fails or no project element
		/// comes back.
		/// </summary>
		public FogbugzProject GetProject( int projectId )
		{
			XDocument document = GetCommandResponse("viewProject", "ixProject", projectId.ToString( CultureInfo.InvariantCulture ) );
			if(document == null || document.Root == null)
				return null;

			XElement elemProject = document.Root.Element("project");
			if(elemProject == null)
				return null;

			return LoadProject(elemProject);
		}

		public ReadOnlyCollection<FogbugzArea> GetAreas( FogbugzProject project )
		{
			XDocument document = GetCommandResponse("listAreas", "ixProject", project.Id.ToString( CultureInfo.InvariantCulture ) );

			List<FogbugzArea> areas = new List<FogbugzArea>();
			if(document != null && document.Root != null)
			{
				XElement elemAreas = document.Root.Element("areas");
				if(elemAreas != null)
				{
					foreach (var elemArea in elemAreas.Elements("area"))
					{
						// The explicit XElement-to-int cast throws ArgumentNullException if ixArea
						// is missing, while the string cast just yields null for a missing sArea.
						int nId = (int)elemArea.Element("ixArea");
						string name = (string)elemArea.Element("sArea");

						areas.Add(new FogbugzArea(nId, name, project));
					}
				}
			}

			return areas.AsReadOnly();
		}

		/// <summary>
		/// Returns null on a failed request or a missing category element; otherwise LoadCategory
		/// maps ixCategory and sCategory.
		/// </summary>
		public FogbugzCategory GetCategory( int categoryId )
		{
			XDocument document = GetCommandResponse("viewCategory", "ixCategory", categoryId.ToString( CultureInfo.InvariantCulture ) );
			if(document == null || document.Root == null)
				return null;

			XElement category = document.Root.Element("category");
			if(category == null)
				return null;

			return LoadCategory( category );
		}

		public ReadOnlyCollection<FogbugzCategory> GetCategories()
		{
			XDocument document = GetCommandResponse("listCategories");

			List<FogbugzCategory> categories = new List<FogbugzCategory>();
			if(document != null && document.Root != null)
			{
				XElement elemCategories = document.Root.Element("categories");
				if(elemCategories != null)
				{
					foreach (var elemCategory in elemCategories.Elements("category"))
					{
						categories.Add(LoadCategory(elemCategory));
					}
				}
			}

			return categories.AsReadOnly();
		}

		/// <summary>
		/// Every status is tied to the category passed in, so LoadStatus never needs an extra
		/// lookup here.
		/// </summary>
		public ReadOnlyCollection<FogbugzStatus> GetStatuses( FogbugzCategory category )
		{
			XDocument document = GetCommandResponse("listStatuses", "ixCategory", category.Id.ToString( CultureInfo.InvariantCulture ) );

			List<FogbugzStatus> statuses = new List<FogbugzStatus>();
			if(document != null && document.Root != null)
			{
				XElement elemStatuses = document.Root.Element("statuses");
				if(elemStatuses != null)
				{
					foreach (var elemStatus in elemStatuses.Elements("status"))
					{
						statuses.Add(LoadStatus(elemStatus, category));
					}
				}
			}

			return statuses.AsReadOnly();
		}

		public FogbugzStatus GetStatus(int statusId)
		{
			// Passing a null category makes the private overload fetch the category with a second
			// request.
			return GetStatus(statusId, null);
		}

		private FogbugzStatus GetStatus(int statusId, FogbugzCategory category)
		{
			XDocument document = GetCommandResponse("viewStatus", "ixStatus", statusId.ToString(CultureInfo.InvariantCulture));
			if(document == null || document.Root == null)
				return null;

			XElement status = document.Root.Element("status");
			if(status == null)
				return null;

			// Only when no category is supplied does this read ixCategory and call GetCategory. If
			// that lookup returns null, LoadStatus throws ArgumentNullException.
			if(category == null)
			{
				int categoryId = (int)status.Element( "ixCategory" );
				category = GetCategory( categoryId );
			}

			return LoadStatus( status, category );
		}

		/// <summary>
		/// Sends the same filter as the project overload of GetAssignableMilestones, plus
		/// fIncludeDeleted set to 1; LoadMilestones sorts either result by date.
		/// </summary>
		public ReadOnlyCollection<FogbugzMilestone> GetActiveMilestones(FogbugzProject project)
		{
			XDocument document = GetCommandResponse("listFixFors", "ixProject", project.Id.ToString( CultureInfo.InvariantCulture ), "fIncludeDeleted", "1" );
			return LoadMilestones(document);
		}

		public ReadOnlyCollection<FogbugzMilestone> GetAssignableMilestones()
		{
			// Sends no ixProject, so the server chooses which milestones to list.
			XDocument document = GetCommandResponse("listFixFors");
			return LoadMilestones(document);
		}

		public ReadOnlyCollection<FogbugzMilestone> GetAssignableMilestones(FogbugzProject project)
		{
			XDocument document = GetCommandResponse("listFixFors", "ixProject", project.Id.ToString( CultureInfo.InvariantCulture ) );
			return LoadMilestones(document);
		}

		public FogbugzMilestone GetMilestone( int milestoneId )
		{
			XDocument document = GetCommandResponse("viewFixFor", "ixFixFor", milestoneId.ToString( CultureInfo.InvariantCulture ) );
			if(document == null || document.Root == null)
				return null;

			XElement elemMilestone = document.Root.Element("fixfor");
			if(elemMilestone == null)
				return null;

			return LoadMilestone(elemMilestone);
		}

		public ReadOnlyCollection<FogbugzCase> GetResolvedSinceCases( DateTime dateSince )
		{
			// Builds a search string for cases resolved from dateSince onward that are not in
			// active status. The date is written as month-day-year with dashes.
			string strQuery = string.Format( "resolved:\"{0}..\" -status:\"active\"", dateSince.ToString( "MM-dd-yyyy" ) );
			return DoQueryCases(strQuery, null);
		}

		public ReadOnlyCollection<FogbugzCase> GetRecentlyOpenedCases(FogbugzProject project)
		{
			string strQuery = string.Format( "project:={0} opened:\"last month\"", project.Id );
			return DoQueryCases(strQuery, null);
		}

		public ReadOnlyCollection<FogbugzCase> GetPersonsActiveCases(FogbugzPerson person)
		{
			// The null check comes before the query is built, because person.Name goes straight
			// into the search string.
			if (person == null) throw new ArgumentNullException("person");

			string strQuery = string.Format("assignedto:\"{0}\" status:\"active\"", person.Name);
			return DoQueryCases(strQuery, null);
		}

		public ReadOnlyCollection<FogbugzCase> GetPersonsActiveCases(FogbugzMilestone milestone, FogbugzPerson person)
		{
			if (milestone == null) throw new ArgumentNullException("milestone");
			if (person == null) throw new ArgumentNullException("person");

			// A milestone whose Project is null is a global one; LoadMilestone produces those when
			// sProject is empty, and this overload refuses them.
			if (milestone.Project == null)
				throw new ArgumentNullException("milestone", "Milestone can't be a global milestone.");

			string strQuery = string.Format("project:={0} fixfor:\"{1}\" assignedto:\"{2}\" status:\"active\"", milestone.Project.Id, milestone.Name, person.Name);
			return DoQueryCases(strQuery, null);
		}

		public FogbugzCase GetCase( int nCaseId )
		{
			string strQuery = string.Format("case:\"{0}\"", nCaseId);
			// FirstOrDefault yields null when the search matches no case.
			return this.DoQueryCases(strQuery, null).FirstOrDefault();
		}

		public ReadOnlyCollection<FogbugzCase> GetCases(FogbugzMilestone milestone)
		{
			// Reads milestone.Project.Id, so the milestone must belong to a project.
			string strQuery = string.Format("project:={0} fixfor:\"{1}\"", milestone.Project.Id, milestone.Name);
			return DoQueryCases(strQuery, null);
		}

		public FogbugzMilestoneBurnDown GetBurnDown( FogbugzMilestone milestone )
		{
			// The report covers only this milestone. Items without a shipDate element are skipped,
			// and each kept item needs a parseable dtCalc, because .Value throws
			// InvalidOperationException on a null result.
			XDocument document = GetCommandResponse("listShipDate", "ixPriority", "7", "ixFixFor", milestone.Id.ToString( CultureInfo.InvariantCulture ), "fThisFixForOnly", "1");
			FogbugzMilestoneBurnDown burnDownReport = null;
			if(document != null && document.Root != null)
			{
				List<FogbugzMilestoneBurnDownPoint> burnDownPoints = new List<FogbugzMilestoneBurnDownPoint>();
				foreach (var item in document.Root.XPathSelectElements( "rgShipDate/array/item" ))
				{
					XElement elemShipDate = item.Element( "shipDate" );
					if(elemShipDate != null)
					{
						DateTime dateTime = ParseDateValue( elemShipDate.Element( "dtCalc" ) ).Value;
						double hoursOptimistic = (double) elemShipDate.Element( "hrsLowThis" );
						double hoursMedium = (double) elemShipDate.Element( "hrsMidThis" );
						double hoursPessimistic = (double) elemShipDate.Element( "hrsHighThis" );

						burnDownPoints.Add( new FogbugzMilestoneBurnDownPoint( dateTime, hoursOptimistic, hoursMedium, hoursPessimistic ) );
					}
				}

				// A report object, possibly with no points, exists whenever a response was parsed;
				// a failed request returns null.
				burnDownReport = new FogbugzMilestoneBurnDown( milestone, burnDownPoints );
			}

			return burnDownReport;
		}

		public ReadOnlyCollection<FogbugzPersonShipDateReport> GetPersonShipDateReport(FogbugzMilestone milestone)
		{
			// Each simulation item costs one extra GetPerson request, because people are not
			// cached in this method.
			XDocument document = GetCommandResponse("viewUserShipDateReport", "ixPriority", "7", "ixFixFor", milestone.Id.ToString( CultureInfo.InvariantCulture ) );
			var reports = new List<FogbugzPersonShipDateReport>();
			if(document != null && document.Root != null)
			{
				foreach (var item in document.Root.XPathSelectElements( "userShipDateReport/rgsim/array/item" ))
				{
					XElement elemSimulation = item.Element( "simulation" );
					if(elemSimulation != null)
					{
						int nPersonId = (int)elemSimulation.Element( "ixPerson" );
						XElement elemArray = elemSimulation.Element( "rgdtEndSorted" );

						IEnumerable<FogbugzShipDate> shipDates = LoadShipDates( elemArray );

						reports.Add( new FogbugzPersonShipDateReport( milestone, this.GetPerson( nPersonId ), shipDates ) );
					}
				}
			}

			return reports.AsReadOnly();
		}

		/// <summary>
		/// Milestones are cached by id for the length of this call, so a fix-for shared by several
		/// people is fetched only once. People are fetched once per timeline entry.
		/// </summary>
		public ReadOnlyCollection<FogbugzPersonTimelineReport> GetPersonTimelineReport(FogbugzMilestone endMilestone)
		{
			XDocument document = GetCommandResponse("viewUserTimelineReport", "ixPriority", "7", "ixFixFor", endMilestone.Id.ToString(CultureInfo.InvariantCulture));
			List<FogbugzPersonTimelineReport> reports = new List<FogbugzPersonTimelineReport>();
			if( document != null && document.Root != null )
			{
				var milestoneById = new Dictionary<int, FogbugzMilestone>();

				foreach ( var personSimulation in document.Root.XPathSelectElements( "userTimelineReport/rgtimeline/array/item/simulationTimeline" ) )
				{
					int nPersonId = (int) personSimulation.Element( "ixPerson" );
					var person = GetPerson( nPersonId );
					var personTimelines = new List<FogbugzPersonShipDateReport>();
					foreach ( var element in personSimulation.XPathSelectElements( "rgsim/array/item/simulation" ) )
					{
						int nFixForId = (int) element.Element( "ixFixFor" );
						FogbugzMilestone fixFor;
						if ( !milestoneById.TryGetValue( nFixForId, out fixFor ) )
						{
							fixFor = GetMilestone( nFixForId );
							milestoneById[nFixForId] = fixFor;
						}
						XElement rgdtEndSorted = element.Element( "rgdtEndSorted" );
						var shipDates = LoadShipDates( rgdtEndSorted );

						personTimelines.Add( new FogbugzPersonShipDateReport( fixFor, person, shipDates ) );
					}

					reports.Add( new FogbugzPersonTimelineReport( person, personTimelines ) );
				}
			}

			// The result is sorted with the default comparer for FogbugzPerson.
			return reports.OrderBy( r => r.Person ).ToList().AsReadOnly();
		}

		public FogbugzShipDateReport GetShipDateReport(FogbugzMilestone milestone)
		{
			XDocument document = GetCommandResponse("viewShipDateReport", "ixPriority", "7", "ixFixFor", milestone.Id.ToString( CultureInfo.InvariantCulture ) );
			// Passes the whole response root, so LoadShipDates collects every item element at any
			// depth in the reply.
			IEnumerable<FogbugzShipDate> shipDates = LoadShipDates(document.Root);

			return new FogbugzShipDateReport(milestone, shipDates);
		}

		/// <summary>
		/// Unlike the URI commands, this sends cmd and token as multipart form fields and posts to
		/// a bare api.asp. CurrentToken must be set or the initializer throws.
		/// </summary>
		public string CreateCaseWithPng(string title, string caseContent, byte[] screenshot)
		{
			if(screenshot == null)
				throw new ArgumentNullException("screenshot");

			List<string> parameters = new List<string> { "cmd", "new", "token", CurrentToken.Token, "sPersonAssignedTo", "Lorvinix Desktop Undecided", "sProject", "Inbox", "sArea", "Undecided", "sEvent", caseContent, "sCategory", "Bug", "sTitle", title };
			// The boundary is a run of dashes plus the current tick count in hex, which keeps it
			// apart from the field text in practice.
			string strBoundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

			string strForm = CreateForm(strBoundary, parameters.ToArray());
			XDocument response = GetFormWithPngResponse(strBoundary, strForm, screenshot);

			// XDocument.Element only looks at the root, so this checks whether the root itself is
			// named error before looking for a case child.
			XElement elem = response.Element("error") == null && response.Root != null ? response.Root.Element("case") : null;
			if(elem != null)
			{
				// The new case number is returned as the raw string value of the ixBug attribute;
				// a reply without it gives null.
				var attributeCaseId = elem.Attribute("ixBug");
				if(attributeCaseId != null)
					return attributeCaseId.Value;
			}

			return null;
		}

		public bool EditCaseWithPng(string bugId, string caseContent, byte[] screenshot)
		{
			if(screenshot == null)
				throw new ArgumentNullException("screenshot");

			// bugId is sent as given, with no check that it is numeric.
			List<string> parameters = new List<string> { "cmd", "edit", "token", CurrentToken.Token, "ixBug", bugId, "sEvent", caseContent };
			string strBoundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");

			string strForm = CreateForm(strBoundary, parameters.ToArray());
			XDocument response = GetFormWithPngResponse(strBoundary, strForm, screenshot);

			XElement elem = response.Element("error") == null && response.Root != null ? response.Root.Element("case") : null;

			// Success means the reply's root holds a case element; nothing else in the reply is
			// checked.
			return elem != null;
		}

		/// <summary>
		/// The body is the CreateForm text, then the PNG part header, the image bytes and the
		/// closing boundary, in that order. The form text ends with an open boundary line, which
		/// the PNG part header directly follows.
		/// </summary>
		private XDocument GetFormWithPngResponse(string boundary, string form, byte[] screenshot)
		{
			// The form text is encoded as UTF-8, as is the PNG part header.
			byte[] formBytes = Encoding.UTF8.GetBytes(form);

			// Upload the PNG screenshot.
			Stream strm;
			HttpWebRequest httpRequest = CreateFormRequest(boundary, m_uriFogbugzServer + "api.asp");

			byte[] dataFile = CreatePngFileUploadForm(boundary, screenshot);

			// Add the file data to the form data
			byte[] data = new byte[formBytes.Length + dataFile.Length];
			// The two arrays are copied back to back into one buffer, so the body can be written
			// in a single call with an exact length.
			formBytes.CopyTo(data, 0);
			dataFile.CopyTo(data, formBytes.Length);

			// Update request length.
			httpRequest.ContentLength = data.Length;

			// Write form to the request stream.
			strm = httpRequest.GetRequestStream();
			strm.Write(data, 0, data.Length);
			// The stream is closed before GetResponse, which ends the request body.
			strm.Close();

			return GetResponse(httpRequest);
		}

		/// <summary>
		/// Takes name/value pairs, so an odd count throws IndexOutOfRangeException on the last
		/// name. For ("cmd","new") with boundary B the output is CRLF--B, the cmd
		/// Content-Disposition header, a blank line, "new", then CRLF--B CRLF. The closing boundary
		/// has no trailing dashes, because the file part follows it.
		/// </summary>
		private string CreateForm( string boundary, params string[] parameters )
		{
			StringBuilder sb = new StringBuilder();
			if ( parameters != null )
			{
				for ( int i = 0; i < parameters.Length; i += 2 )
				{
					string strName = parameters[i];
					string strValue = parameters[i + 1];

					sb.AppendFormat( "\r\n--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}", boundary, strName, strValue );
				}

				// An empty array still emits this boundary line; a null array gives an empty
				// string.
				sb.AppendFormat( "\r\n--{0}\r\n", boundary );
			}

			return sb.ToString();
		}

		private HttpWebRequest CreateFormRequest(string boundary, string uri)
		{
			var webRequest = (HttpWebRequest) WebRequest.Create(uri);
			webRequest.Method = "POST";
			webRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			webRequest.KeepAlive = true;
			// The boundary in the header must match the one used in the body, so callers pass the
			// same value to both.
			webRequest.ContentType = "multipart/form-data; boundary=" + boundary;

			return webRequest;
		}

		/// <summary>
		/// Builds the file part. The field name is File1 and the file name is a new GUID with .png
		/// appended, so each upload gets a distinct name. The header is encoded as UTF-8 and the
		/// closing boundary, which adds the final two dashes, as ASCII.
		/// </summary>
		private byte[] CreatePngFileUploadForm(string boundary, byte[] screenshot)
		{
			StringBuilder sb = new StringBuilder();
			string strFilenameWithoutExtension = Guid.NewGuid().ToString();
			sb.AppendFormat(
				"Content-Disposition: form-data; name=\"File1\"; filename=\"{0}.png\"\r\nContent-Type: image/png\r\n\r\n",
				strFilenameWithoutExtension);

			byte[] result = Encoding.UTF8.GetBytes(sb.ToString());

			// Add the end of the request
			byte[] ending = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");

			byte[] data = new byte[result.Length + screenshot.Length + ending.Length];
			result.CopyTo(data, 0);
			screenshot.CopyTo(data, result.Length);
			// The ending goes after both the header and the image bytes, at offset result.Length +
			// screenshot.Length.
			ending.CopyTo(data, screenshot.Length + result.Length);

			return data;
		}

		/// <summary>
		/// Gives each parseable date item a rising priority of 1, 3, 5 and so on. Items that fail
		/// DateTime.TryParse (current culture) are skipped and use up no priority: for items "x",
		/// d1, d2 the result is d1 at 1 and d2 at 3. Descendants picks up nested item elements too.
		/// </summary>
		private static IEnumerable<FogbugzShipDate> LoadShipDates(XElement elemArray)
		{
			int nPriority = 1;
			List<FogbugzShipDate> shipDates = new List<FogbugzShipDate>();
			foreach (var strValue in elemArray.Descendants("item").Select(x => (string) x))
			{
				DateTime date;
				if(DateTime.TryParse(strValue, out date))
				{
					shipDates.Add(new FogbugzShipDate(date, nPriority));

					nPriority += 2;
				}
			}
			return shipDates;
		}

		/// <summary>
		/// Sends search without a cols list and reads only the count attribute of cases. A missing
		/// attribute makes the int cast throw ArgumentNullException.
		/// </summary>
		public int GetBugCount(FogbugzMilestone milestone)
		{
			string strQuery = string.Format( "project:={0} status:active fixfor:\"{1}\"", milestone.Project.Id, milestone.Name);
			XDocument document = GetCommandResponse("search", "q", strQuery);
			if(document == null || document.Root == null)
				return 0;

			XElement elemCases = document.Root.Element("cases");
			if(elemCases == null)
				return 0;

			return (int)elemCases.Attribute("count");
		}

		public FogbugzPerson GetPerson()
		{
			// Sends viewPerson with no identifying parameter, only the session token.
			XDocument document = GetCommandResponse("viewPerson");
			if(document == null || document.Root == null)
				return null;

			return LoadPerson(document.Root.Element("person"));
		}

		public FogbugzPerson GetPerson(int nPersonId)
		{
			XDocument document = GetCommandResponse("viewPerson", "ixPerson", nPersonId.ToString( CultureInfo.InvariantCulture ));
			if(document == null || document.Root == null)
				return null;

			return LoadPerson(document.Root.Element("person"));
		}

		public FogbugzPerson GetPerson(string email)
		{
			XDocument document = GetCommandResponse("viewPerson", "sEmail", email );
			if(document == null || document.Root == null)
				return null;

			// Unlike the other two overloads, this looks for a person element at any depth and
			// takes the first one.
			return LoadPerson(document.Root.Descendants("person").FirstOrDefault());
		}

		public ReadOnlyCollection<FogbugzPerson> GetPeople()
		{
			XDocument document = GetCommandResponse("listPeople" );

			List<FogbugzPerson> people = new List<FogbugzPerson>();
			if(document != null && document.Root != null)
			{
				XElement elemPeople = document.Root.Element("people");
				if(elemPeople != null)
				{
					foreach (var elemPerson in elemPeople.Elements("person"))
					{
						people.Add(LoadPerson(elemPerson));
					}
				}
			}

			return people.AsReadOnly();
		}

		/// <summary>
		/// Lists intervals starting two days before today and treats the first one whose dtEnd is
		/// missing or unparseable as still running. That case is then fetched with a separate
		/// GetCase search, and null means no open interval was found.
		/// </summary>
		public FogbugzCase GetWorkingOnCase()
		{
			string strBeginning = (DateTime.Today - TimeSpan.FromDays(2.0)).ToString("MM-dd-yyyy");
			XDocument document = GetCommandResponse( "listIntervals", "dtStart",  strBeginning );
			if(document == null || document.Root == null)
				return null;

			XElement intervals = document.Root.Element( "intervals" );
			if(intervals != null)
			{
				foreach (var interval in intervals.Elements("interval"))
				{
					int caseId = (int)interval.Element( "ixBug" );

					if(!ParseDateValue(interval.Element("dtEnd")).HasValue)
					{
						// The current interval hasn't been closed, so this is the case we're working on.
						return GetCase(caseId);
					}
				}
			}

			return null;
		}

		public ReadOnlyCollection<FogbugzCaseInterval> GetAllIntervalsSince(DateTime startDate)
		{
			// Passes person id 1, which GetIntervalsForPerson exempts from its per-interval person
			// check.
			return GetIntervalsForPerson(1, startDate);
		}

		public ReadOnlyCollection<FogbugzCaseInterval> GetIntervalsForPerson(int personId, DateTime startDate)
		{
			// Returns null, not an empty collection, when the request fails.
			XDocument document = GetCommandResponse("listIntervals", "ixPerson", personId.ToString(CultureInfo.InvariantCulture), "dtStart", startDate.ToString("MM-dd-yyyy"));
			if(document == null || document.Root == null)
				return null;

			List<FogbugzCaseInterval> results = new List<FogbugzCaseInterval>();

			foreach (var elemInterval in document.Root.XPathSelectElements("intervals/interval"))
			{
				int caseId = (int)elemInterval.Element("ixBug");
				string title = (string)elemInterval.Element("sTitle");
				int intervalPersonId = (int)elemInterval.Element("ixPerson");
				// dtStart must parse, or .Value throws InvalidOperationException; dtEnd may be
				// null for an interval still in progress.
				var startTime = ParseDateValue(elemInterval.Element("dtStart")).Value;
				var endTime = ParseDateValue(elemInterval.Element("dtEnd"));

				// Verify the request didn't return intervals for the wrong person.
				if(personId != 1)
					Verify.IsTrue(personId == intervalPersonId);

				// The summary carries only the case id and title, with null for its third
				// argument, because intervals don't include full case data.
				FogbugzCaseSummary summary = new FogbugzCaseSummary(caseId, title, null);
				var interval = new FogbugzCaseInterval(summary, intervalPersonId, startTime, endTime);

				results.Add(interval);
			}

			return results.AsReadOnly();
		}

		public void StopWorkingOn()
		{
			// The reply is ignored, so a failed request goes unnoticed by the caller.
			GetCommandResponse("stopWork");
		}

		public void StartWorkingOn(FogbugzCase caseSelected)
		{
			if (caseSelected == null)
				throw new ArgumentNullException("caseSelected");

			GetCommandResponse("startWork", "ixBug", caseSelected.BugId.ToString(CultureInfo.InvariantCulture));
		}

		public void SetEstimate(FogbugzCase fogbugzCase, string estimate)
		{
			if (fogbugzCase == null)
				throw new ArgumentNullException("fogbugzCase");

			// The estimate string is passed through unchanged and escaped only by GetCommandUri.
			GetCommandResponse("edit", "ixBug", fogbugzCase.BugId.ToString( CultureInfo.InvariantCulture ), "hrsCurrEst", estimate );
		}

		public void SetBacklog(FogbugzCase fogbugzCase, int backlog)
		{
			if (fogbugzCase == null)
				throw new ArgumentNullException("fogbugzCase");

			// Writes the backlog number into a plugin field, formatted with the invariant culture.
			GetCommandResponse("edit", "ixBug", fogbugzCase.BugId.ToString( CultureInfo.InvariantCulture ), "plugin_projectbacklog_at_fogcreek_com_ibacklog", backlog.ToString( CultureInfo.InvariantCulture ) );
		}

		#region Private Members

		private FogbugzSession()
		{
		}

		#region Session Management

		/// <summary>
		/// Fetches api.xml with a plain request, since no token exists yet. With version 8 and
		/// minversion 6 the server is accepted; version 6, or minversion 8, throws
		/// InvalidFogbugzVersionException. A missing version element makes the int cast throw
		/// ArgumentNullException. The field is assigned only after the check passes.
		/// </summary>
		private void SetServer(string server)
		{
			Uri uriServer;
			if (!Uri.TryCreate(server, UriKind.Absolute, out uriServer))
				throw new ArgumentException("Invalid uri.", "server");

			XDocument version = GetResponse(CreateRequest(string.Format("{0}api.xml", uriServer)));
			if(version == null || version.Root == null)
				throw new InvalidFogbugzVersionException(server);

			int nVersion = (int)version.Root.Element("version");
			int nMinVersion = (int)version.Root.Element("minversion");
			if(nVersion < 7 || nMinVersion > 7)
				throw new InvalidFogbugzVersionException(server);

			m_uriFogbugzServer = uriServer;
		}

		/// <summary>
		/// The token is stored before the request because GetCommandUri reads m_userToken. A reply
		/// with a non-empty sitesettings/sVersion counts as acceptance; anything else, including a
		/// failed request, resets the token to null.
		/// </summary>
		private bool SetToken(FogbugzUserToken token)
		{
			m_userToken = token;
			XDocument response = GetCommandResponse("viewSiteSettings");
			if(response != null && response.Root != null)
			{
				XElement setting = response.Root.Element( "sitesettings" );
				if(setting != null)
				{
					XElement version = setting.Element("sVersion");
					if(version != null && !string.IsNullOrEmpty((string)version))
					{
						return true;
					}
				}
			}

			m_userToken = null;

			return false;
		}

		private bool LogonUser(string username, string password)
		{
			if(m_uriFogbugzServer == null || username == null || password == null)
				return false;

			// m_userToken is still null at this point, so no token parameter is added to the logon
			// request.
			XDocument response = GetCommandResponse("logon", "email", username, "password", password);
			if(response == null || response.Root == null)
				return false;

			XElement elemToken = response.Root.Element("token");
			if(elemToken == null)
				return false;

			// The token text is taken from the token element; an empty element still produces a
			// token object.
			m_userToken = new FogbugzUserToken((string)elemToken);

			return true;
		}

		private void LogoutUser()
		{
			GetCommandResponse("logoff");
			m_userToken = null;
		}

		#endregion

		#region Data Loading

		private static FogbugzProject LoadProject(XElement elemProject)
		{
			int nId = (int)elemProject.Element("ixProject");
			string strName = (string) elemProject.Element( "sProject" );

			return new FogbugzProject(nId, strName);
		}

		private static ReadOnlyCollection<FogbugzMilestone> LoadMilestones( XDocument document )
		{
			List<FogbugzMilestone> milestones = new List<FogbugzMilestone>();
			if(document != null && document.Root != null)
			{
				XElement elemMilestones = document.Root.Element("fixfors");
				if(elemMilestones != null)
				{
					foreach (var elemMilestone in elemMilestones.Elements("fixfor"))
					{
						milestones.Add(LoadMilestone(elemMilestone));
					}
				}
			}

			// Sorted by the nullable Date; the default comparer puts milestones with no date
			// first.
			return milestones.OrderBy( m => m.Date ).ToList().AsReadOnly();
		}

		private static FogbugzMilestone LoadMilestone(XElement elemMilestone)
		{
			int nId = (int) elemMilestone.Element( "ixFixFor" );
			string strName = (string) elemMilestone.Element( "sFixFor" );
			DateTime? date = ParseDateValue(elemMilestone.Element("dt"));

			string strProject = (string) elemMilestone.Element( "sProject" );
			FogbugzProject project = null;
			// An empty or missing sProject leaves project null, which marks a global milestone;
			// ixProject is read only when a project name exists.
			if( !string.IsNullOrEmpty(strProject) )
			{
				int nProjectId = (int)elemMilestone.Element("ixProject");
				project = new FogbugzProject(nProjectId, strProject);
			}

			return new FogbugzMilestone(nId, strName, project, date);
		}

		private static FogbugzStatus LoadStatus(XElement status, FogbugzCategory category)
		{
			// Throws before parsing, so a status is never built without a category.
			if(category == null)
				throw new ArgumentNullException("category");

			int id = (int)status.Element("ixStatus");
			string name = (string)status.Element("sStatus");
			// The XElement-to-bool cast accepts true/false and 1/0; a missing element throws
			// ArgumentNullException.
			bool isResolved = (bool)status.Element("fResolved");
			bool isDuplicate = (bool)status.Element("fDuplicate");

			return new FogbugzStatus(id, name, isResolved, isDuplicate, category);
		}

		private static FogbugzCategory LoadCategory(XElement category)
		{
			int id = (int)category.Element("ixCategory");
			string name = (string)category.Element("sCategory");

			return new FogbugzCategory( id, name );
		}

		private static FogbugzPerson LoadPerson(XElement elemPerson)
		{
			// Accepting null here lets the GetPerson overloads return null when the reply has no
			// person element.
			if(elemPerson == null)
				return null;

			int nId = (int)elemPerson.Element("ixPerson");
			string strName = (string) elemPerson.Element( "sFullName" );
			string strEmail = (string) elemPerson.Element( "sEmail" );

			return new FogbugzPerson(nId, strName, strEmail);
		}

		#endregion

		#region Network Communication

		private XDocument GetCommandResponse(string strCommand, params string[] astrParameters)
		{
			// Every command goes through this chain: the URI is built with the token, sent as a
			// GET, and the reply is parsed, with failures becoming null.
			return GetResponse(CreateRequest(GetCommandUri(strCommand, astrParameters)));
		}

		private HttpWebRequest CreateRequest(string uri)
		{
			HttpWebRequest httpRequest = (HttpWebRequest) WebRequest.Create(uri);
			// Gzip and deflate replies are decompressed before the stream reaches the XML reader.
			httpRequest.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

			return httpRequest;
		}

		[SuppressMessage( "Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "This method disposes the object appropriately, but does not return an IDisposable type." )]
		private static XDocument GetResponse(HttpWebRequest request)
		{
			try
			{
				// Get the response.
				using (var response = (HttpWebResponse) request.GetResponse())
				{
					using (Stream responseStream = response.GetResponseStream())
					{
						if(responseStream == null)
							return null;
						
						using(XmlReader reader = XmlReader.Create(responseStream))
						{
							// Read the response into an XML document and return
							return XDocument.Load(reader);
						}
					}
				}
			}
			catch (XmlException )
			{
				// The server is returning malformed XML, so we say we aren't connected.
				return null;
			}
			catch (WebException)
			{
				return null;
			}
		}

		/// <summary>
		/// Parameters come as name/value pairs, and an odd count throws InvalidOperationException.
		/// Names and values are escaped with Uri.EscapeDataString, so ("viewProject", "ixProject",
		/// "5") gives the server address + api.asp?cmd=viewProject&amp;ixProject=5, then
		/// &amp;token= and the token when one is set.
		/// </summary>
		private string GetCommandUri(string strCommand, params string[] astrParameters)
		{
			if (astrParameters != null && astrParameters.Length % 2 != 0)
				throw new InvalidOperationException("Uri parameters should be paired");

			StringBuilder sbUri = new StringBuilder(m_uriFogbugzServer + "api.asp?cmd=" + strCommand);
			if (astrParameters != null)
			{
				for (int i = 0; i < astrParameters.Length; i += 2)
				{
					// the param and its value
					sbUri.Append("&");
					var strParam = Uri.EscapeDataString(astrParameters[i]);
					var strValue = Uri.EscapeDataString(astrParameters[i + 1]);

					sbUri.Append(strParam);
					sbUri.Append("=");
					sbUri.Append(strValue);
				}
			}

			if (m_userToken != null)
				sbUri.AppendFormat("&token={0}", m_userToken.Token);

			return sbUri.ToString();
		}

		#endregion

		/// <summary>
		/// Public entry points for free-form searches; the limit overload maps to the max parameter
		/// and passes no work state.
		/// </summary>
		public ReadOnlyCollection<FogbugzCase> QueryCases(string query, IWorkState state)
		{
			return DoQueryCases(query, state);
		}

		public ReadOnlyCollection<FogbugzCase> QueryCases(string strQuery, int limit)
		{
			return DoQueryCases(strQuery, limit, null);
		}

		private ReadOnlyCollection<FogbugzCase> DoQueryCases(string strQuery, IWorkState state)
		{
				return DoQueryCases(strQuery, null, state);
		}

		/// <summary>
		/// Requests a fixed column list in one search. Person and status lookups are cached by id
		/// for this call only, so each distinct id costs one request. A case can trigger up to two
		/// GetPerson requests and one GetStatus request. Cancellation is checked once after the
		/// reply and again through UntilCanceled while the cases are enumerated.
		/// </summary>
		private ReadOnlyCollection<FogbugzCase> DoQueryCases(string strQuery, int? limit, IWorkState state)
		{
			state = state ?? WorkState.None;
			var parameters = new List<string> { "q", strQuery, "cols", StringUtility.Join( new[] { "ixBug", "sTitle", "ixPersonResolvedBy", "ixPersonAssignedTo", "hrsOrigEst", "hrsCurrEst", "hrsElapsed", "dtOpened", "dtResolved", "ixFixFor", "sFixFor", "dtFixFor", "ixProject", "sProject", "ixBugParent", "ixBugChildren", "ixBugRoot", "ixCategory", "sCategory", "ixStatus", "ixPriority", "fOpen", "backlog", "spec" }, "," ) };
			if (limit != null)
			{
				parameters.Add("max");
				parameters.Add(limit.Value.ToString(CultureInfo.InvariantCulture));
			}

			XDocument document = GetCommandResponse("search", parameters.ToArray());
			List<FogbugzCase> cases = new List<FogbugzCase>();
			// A failed request or cancellation after the reply both give an empty collection, not
			// null.
			if(document == null || state.Canceled )
				return cases.AsReadOnly();

			var peopleById = new Dictionary<int, FogbugzPerson>();
			var statusById = new Dictionary<int, FogbugzStatus>();

			XElement elemRoot = document.Root;
			if(elemRoot != null)
			{
				XElement elemCases = elemRoot.Element("cases");
				if(elemCases != null)
				{
					foreach (var elemCase in elemCases.Elements("case").UntilCanceled(state))
					{
						int nCaseId = (int)elemCase.Element("ixBug");
						string strTitle = (string)elemCase.Element("sTitle");

						int nResolvedById = (int)elemCase.Element("ixPersonResolvedBy");
						// An id above zero marks the case as resolved; zero leaves resolvedBy null
						// and makes no request.
						bool isResolved = ( nResolvedById > 0 );
						FogbugzPerson resolvedBy = null;
						if ( isResolved && !peopleById.TryGetValue( nResolvedById, out resolvedBy ) )
						{
							resolvedBy = GetPerson( nResolvedById );
							peopleById[nResolvedById] = resolvedBy;
						}
						int nAssignedToById = (int)elemCase.Element("ixPersonAssignedTo");
						FogbugzPerson assignedTo;
						// The assignee is looked up for every case whatever its id, and a null
						// result is cached like any other.
						if(!peopleById.TryGetValue(nAssignedToById, out assignedTo))
						{
							assignedTo = GetPerson(nAssignedToById);
							peopleById[nAssignedToById] = assignedTo;
						}

						int nProjectId = (int)elemCase.Element("ixProject");
						string strProject = (string)elemCase.Element("sProject");
						// Project, milestone and category are rebuilt from each row's columns
						// rather than cached, so equal ids give separate objects.
						FogbugzProject project = new FogbugzProject(nProjectId, strProject);

						int nMilestoneId = (int)elemCase.Element("ixFixFor");
						string strMilestone = (string)elemCase.Element("sFixFor");
						DateTime? dateMilestone = ParseDateValue(elemCase.Element("dtFixFor"));
						FogbugzMilestone milestone = new FogbugzMilestone(nMilestoneId, strMilestone, project, dateMilestone);

						int nCategoryId = (int)elemCase.Element("ixCategory");
						string strCategory = (string)elemCase.Element("sCategory");
						FogbugzCategory category = new FogbugzCategory(nCategoryId, strCategory);

						int nStatusId = (int)elemCase.Element("ixStatus");
						FogbugzStatus status;
						if(!statusById.TryGetValue(nStatusId, out status))
						{
							// The row's category is passed in, so GetStatus skips its extra
							// viewCategory request.
							status = GetStatus(nStatusId, category);
							statusById[nStatusId] = status;
						}

						int nParentId = (int)elemCase.Element("ixBugParent");
						string strBacklog = (string)elemCase.Element( "backlog" );
						// An empty backlog gives null; otherwise int.Parse throws FormatException
						// on non-numeric text.
						int? nBacklog = string.IsNullOrEmpty(strBacklog) ? (int?)null : int.Parse(strBacklog, CultureInfo.InvariantCulture);
						IEnumerable<int> childrenIds = ParseChildIds(elemCase.Element("ixBugChildren"));
						int nPriority = (int)elemCase.Element("ixPriority");
						double dEstimateOriginal = (double)elemCase.Element("hrsOrigEst");
						double dEstimateCurrent = (double)elemCase.Element("hrsCurrEst");
						double dElapsedTime = (double)elemCase.Element("hrsElapsed");
					bool isOpened = (bool) elemCase.Element( "fOpen" );
					// dtOpened must parse, or .Value throws InvalidOperationException and the
					// whole query fails.
					DateTime openTime = ParseDateValue(elemCase.Element("dtOpened")).Value;
						DateTime? resolutionTime = ParseDateValue(elemCase.Element("dtResolved"));

						string strSpec = (string)elemCase.Element( "spec" );
						Uri uriSpec = null;
						// A spec value that isn't a valid absolute URI is dropped to null instead
						// of failing the case.
						try
						{
							uriSpec = string.IsNullOrEmpty( strSpec ) ? null : new Uri( strSpec );
						}
						catch ( UriFormatException )
						{
						}

						int nRootId = (int)elemCase.Element("ixBugRoot");
						// Each case gets three links built from the server address: view, resolve
						// and outline.
						var fogbugzCase = new FogbugzCase(nCaseId, GetCaseUri(nCaseId), GetResolveCaseUri(nCaseId), GetCaseOutlineUri(nCaseId),
							strTitle, resolvedBy, resolutionTime, assignedTo, dEstimateOriginal, dEstimateCurrent, dElapsedTime, openTime,
							milestone, project, nParentId, childrenIds, category, status, nPriority, nBacklog,
							isOpened, uriSpec, nRootId);
						
						cases.Add(fogbugzCase);
					}
				}
			}

			return cases.AsReadOnly();
		}

		/// <summary>
		/// Splits a comma list of child ids: "12,15" gives 12 and 15. An empty value or the single
		/// id "0" gives an empty collection; a "0" among other ids is kept.
		/// </summary>
		private static IEnumerable<int> ParseChildIds(XElement element)
		{
			string childIds = (string) element;
			if(string.IsNullOrEmpty(childIds))
				return ListUtility.CreateReadOnlyCollection<int>();

			var ids = childIds.Split(',').Select(int.Parse).ToList();
			return ids.Count == 1 && ids[0] == 0
					? ListUtility.CreateReadOnlyCollection<int>()
					: ids.AsReadOnly();
		}

		public Uri GetCaseUri(int nCaseId)
		{
			// Produces the server address, a question mark and the id, for example the server
			// address followed by ?42 for case 42.
			return new Uri(StringUtility.FormatInvariant("{0}?{1}", m_uriFogbugzServer, nCaseId));
		}

		private Uri GetResolveCaseUri(int nCaseId)
		{
			return new Uri(StringUtility.FormatInvariant("{0}?pg=pgEditBug&ixBug={1}&command=resolve", m_uriFogbugzServer, nCaseId));
		}

		private Uri GetCaseOutlineUri(int nCaseId)
		{
			return new Uri(StringUtility.FormatInvariant("{0}?search=2&searchFor=outline:{1}", m_uriFogbugzServer, nCaseId));
		}

		/// <summary>
		/// Returns null both for a missing element and for text DateTime.TryParse rejects under the
		/// current culture, so callers can't tell the two apart.
		/// </summary>
		private static DateTime? ParseDateValue(XElement elem)
		{
			DateTime temp;
			if (elem == null || !DateTime.TryParse((string)elem, out temp))
				return null;
			return temp;
		}

		/// <summary>
		/// Set only by SetServer after the version check passes; every command URI and case link is
		/// built on it.
		/// </summary>
		private Uri m_uriFogbugzServer;
		/// <summary>
		/// Set by LogonUser or SetToken and cleared by LogoutUser or a failed SetToken;
		/// GetCommandUri appends it whenever it is non-null.
		/// </summary>
		private FogbugzUserToken m_userToken;

		#endregion
	}
}
