namespace Sytato.DigitalLibrary.Utility.ReadingPlan
{
	/// <summary>
	/// A unit that reads one display article of a resource.
	/// </summary>
	public class DisplayArticleUnit : Unit
	{
		/// <summary>
		/// Constructs a DisplayArticleUnit.
		/// </summary>
		/// <param name="nIndex">The index of the unit.</param>
		/// <param name="displayArticle">The display article.</param>
		public DisplayArticleUnit(int nIndex, ResourceDisplayArticle displayArticle) : base(nIndex)
		{
			m_displayArticle = displayArticle;
		}

		/// <summary>
		/// The display article contained within this unit.
		/// </summary>
		public ResourceDisplayArticle DisplayArticle
		{
			get
			{
				return m_displayArticle;
			}
		}

		private readonly ResourceDisplayArticle m_displayArticle;
	}
}
