/*
 * Immutable record that ties an area's id and name to a project. All three values are set once in
 * the constructor and are only exposed through getters.
 */
namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzArea
	{
		private readonly int m_nId;
		private readonly string m_strName;
		private readonly FogbugzProject m_project;

		public FogbugzArea(int nId, string strName, FogbugzProject project)
		{
		    m_nId = nId;
		    m_strName = strName;
		    m_project = project;
		}
		public FogbugzProject Project
		{
			get { return m_project; }
		}
		public string Name
		{
			get { return m_strName; }
		}
		public int Id
		{
			get { return m_nId; }
		}
	}
}
