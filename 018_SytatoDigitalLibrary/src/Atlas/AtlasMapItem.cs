namespace Sytato.DigitalLibrary.Atlas
{
	/// <summary>
	/// One map of the atlas as listed to the user: its information and the manager that serves it.
	/// </summary>
	public sealed class AtlasMapItem
	{
		#region constructor

		internal AtlasMapItem(AtlasManager atlasManager, AtlasMapInfo mapInfo)
		{
			m_atlasManager = atlasManager;
			m_mapInfo = mapInfo;
		}

		#endregion

		#region public properties

		public AtlasMapInfo MapInfo
		{
			get { return m_mapInfo; }
		}

		#endregion

		#region private fields

		private readonly AtlasManager m_atlasManager;
		private readonly AtlasMapInfo m_mapInfo;

		#endregion
	}
}
