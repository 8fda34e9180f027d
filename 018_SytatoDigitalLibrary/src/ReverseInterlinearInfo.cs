/*
 * Holds an immutable triple of a reverse interlinear id, an associated id and a DataType, set once
 * in the constructor and exposed through read-only properties.
 */
namespace Sytato.DigitalLibrary
{
	using Sytato.DataTypes;
	#region Reverse Interlinear Info Class

	/// <summary>
	/// No argument is checked, so any value, including null ids, is stored as given.
	/// </summary>
	public class ReverseInterlinearInfo
	{
		public ReverseInterlinearInfo ( string strReverseInterlinearId, string strAssociatedId, DataType dataType )
		{
			m_strReverseInterlinearId = strReverseInterlinearId;
			m_strAssociatedId = strAssociatedId;
			m_dataType = dataType;
		}
		public string ReverseInterlinearId
		{
			get { return m_strReverseInterlinearId; }
		}

		public DataType DataType
		{
			get  { return m_dataType; }
		}

		public string AssociatedId
		{
			get { return m_strAssociatedId; }
		}
		private readonly string m_strReverseInterlinearId;
		private readonly string m_strAssociatedId;
		private readonly DataType m_dataType;
	}

	#endregion
}
