using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Defines a type that contains some data from a <see cref="Sytato.DigitalLibrary.Resources.Preaching.PreachingResourceArticle"/> needed for
	/// displaying the Preaching tab on the Guides pane.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class PreachingResourceArticle
	{
		#region Construction and finalization
		/// <summary>
		/// Both values are kept as passed in; nothing here checks them for null.
		/// </summary>
		public PreachingResourceArticle(ResourcePosition position, string title)
		{
			m_position = position;
			m_title = title;
		}
		#endregion
		
		#region Public methods
	
		public ResourcePosition Position {
			get { return m_position; }
		}
		
		public string Title { 
			get { return m_title; }
		}
		
		#endregion
		
		#region Private data
		
		private readonly ResourcePosition m_position;
		private readonly string m_title;
		
		#endregion
		
		
	}
}
