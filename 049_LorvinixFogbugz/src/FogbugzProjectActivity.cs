/*
 * Immutable pairing of a session name with a project, both stored as given without null checks.
 */
namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzProjectActivity
	{
		private readonly string m_sessionName;
		private readonly FogbugzProject m_project;

		public FogbugzProjectActivity(string sessionName, FogbugzProject project)
		{
		    m_sessionName = sessionName;
		    m_project = project;
		}

		public string SessionName
		{
			get { return m_sessionName; }
		}

		public FogbugzProject Project
		{
			get { return m_project; }
		}
	}
}
