/*
 * Holds a knowledgebase identifier as a string reference together with the kind that the creating
 * data type already determined.
 */
namespace Sytato.DataTypes.Specific
{
	using Sytato.Utility;

	[ObjectiveCVisible]
	public sealed class BibleKnowledgebaseReference : StringReference
	{
		internal BibleKnowledgebaseReference(StringDataTypeBase dt, string strId, BibleKnowledgebaseKind kind) :
			base(dt, strId)
		{
			m_kind = kind;
		}

		private readonly BibleKnowledgebaseKind m_kind;
	}
}
