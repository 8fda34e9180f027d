/*
 * Wraps a string reference together with the knowledgebase kind it belongs to. The kind comes from
 * the caller when the data type builds the reference. On deserialization it is recomputed from the
 * stored string through BibleKnowledgebaseDataType.GetKind rather than read from the stream.
 */
using System;
using System.Runtime.Serialization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// Represents a Bible knowledgebase reference.
	/// </summary>
	[Serializable]
	[ObjectiveCVisible]
	public sealed class BibleKnowledgebaseReference : StringReference
	{
		#region Constructors
		internal BibleKnowledgebaseReference(StringDataTypeBase dt, String strId, BibleKnowledgebaseKind kind) : base(dt, strId)
		{
			m_kind = kind;
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		private BibleKnowledgebaseReference(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Set m_kind field.
			m_kind = BibleKnowledgebaseDataType.GetKind(Value).Value;
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets the kind of Bible knowledgebase reference.
		/// </summary>
		public BibleKnowledgebaseKind Kind
		{
			get { return m_kind; }
		}
		#endregion

		#region Instance fields
		/// <summary>
		/// Readonly, and set once by each constructor.
		/// </summary>
		private readonly BibleKnowledgebaseKind m_kind;
		#endregion
	}
}
