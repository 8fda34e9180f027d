using System.Collections.Generic;

namespace Sytato.DigitalLibrary.Resources.People
{
	using Sytato.DataTypes;
	using Sytato.DataTypes.Specific;
	using Sytato.Utility.ViewModels;
	using System.Collections.ObjectModel;
	using System.Linq;

	/// <summary>
	/// Diagram that also carries linked references and events; either list is null, not empty, when
	/// none was passed in.
	/// </summary>
	public class BiblicalDiagramModel : DiagramModel
	{
		#region Private Fields

		private readonly ReadOnlyCollection<DataTypeReference> m_references;
		private readonly ReadOnlyCollection<BibleKnowledgebaseReference> m_events;

		#endregion Private Fields

		#region Public Constructors

		public BiblicalDiagramModel ( string title, 
			string currentPerson, 
			IEnumerable<DiagramNodeModel> nodes, 
			IEnumerable<DiagramEdgeModel> edges, 
			IEnumerable<DataTypeReference> references, 
			IEnumerable<BibleKnowledgebaseReference> events
			) : base ( title, currentPerson, nodes, edges )
		{
			// Copies the input so later changes to the caller's sequence cannot change the model.
			if ( references != null )
				m_references = references.ToList ().AsReadOnly ();

			if ( events != null )
				m_events = events.ToList ().AsReadOnly ();
		}

		#endregion Public Constructors

		#region Public Properties

		public ReadOnlyCollection<DataTypeReference> References
		{
			get{ return m_references; }
		}

		public ReadOnlyCollection<BibleKnowledgebaseReference> Events
		{
			get{ return m_events; }
		}

		#endregion Public Properties
	}
}
