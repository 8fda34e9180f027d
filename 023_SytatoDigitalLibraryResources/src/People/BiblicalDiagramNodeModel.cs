/*
 * Extends the diagram node model with one IsSignificant flag, fixed at construction, while the id,
 * title, class, position and navigability go to DiagramNodeModel.
 */
namespace Sytato.DigitalLibrary.Resources.People
{
	using Sytato.Utility;
	using Sytato.Utility.ViewModels;

	[ObjectiveCVisible]
	public sealed class BiblicalDiagramNodeModel : DiagramNodeModel
	{
		#region Private Fields

		private readonly bool m_bIsSignificant;

		#endregion Private Fields

		#region Public Constructors

		public BiblicalDiagramNodeModel ( string strId, string strTitle, string strClass, DiagramPosition position, bool bIsNavigable, bool bIsSignificant )
			: base ( strId, strTitle, strClass, position, bIsNavigable )
		{
			m_bIsSignificant = bIsSignificant;
		}

		#endregion Public Constructors

		#region Public Properties

		/// <summary>
		/// Nothing in this class changes the flag after the constructor.
		/// </summary>
		public bool IsSignificant { get { return m_bIsSignificant; } }

		#endregion Public Properties
	}
}
