using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.GrammaticalRelationships
{
	/// <summary>
	/// Encapsulates a grammatical instance.
	/// </summary>
	[ObjectiveCVisible]
	public sealed class GrammaticalHit
	{
		private readonly ReadOnlyCollection<DataTypeReference> m_collMarks;
		private readonly ReadOnlyCollection<DataTypeReference> m_collHits;
		private readonly ReadOnlyCollection<BibleReference> m_collReferences;
		private readonly string m_strCase;

		/// <summary>
		/// Constructs an instance of the <see cref="GrammaticalHit"/> class.
		/// </summary>
		/// <param name="seqMarks">The word hits within this hit.</param>
		/// <param name="seqHits">The word hits within this hit.</param>
		/// <param name="seqReferences">The Bible references corresponding to this instance.</param>
		public GrammaticalHit(IEnumerable<DataTypeReference> seqMarks, IEnumerable<DataTypeReference> seqHits, IEnumerable<BibleReference> seqReferences)
			: this(seqMarks, seqHits, seqReferences, string.Empty)
		{
		}

		/// <summary>
		/// Constructs an instance of the <see cref="GrammaticalHit"/> class.
		/// </summary>
		/// <param name="seqMarks">The word hits within this hit.</param>
		/// <param name="seqHits">The word hits within this hit.</param>
		/// <param name="seqReferences">The Bible references corresponding to this instance.</param>
		/// <param name="strCase">The case of this instance.</param>
		public GrammaticalHit(IEnumerable<DataTypeReference> seqMarks, IEnumerable<DataTypeReference> seqHits, IEnumerable<BibleReference> seqReferences, string strCase)
		{
			// All three sequences are copied at once. Passing null for any of them throws from
			// ToList before any field is set.
			m_collMarks = seqMarks.ToList().AsReadOnly();
			m_collHits = seqHits.ToList().AsReadOnly();
			m_collReferences = seqReferences.ToList().AsReadOnly();
			// The three-argument constructor passes string.Empty here, so Case is never null
			// unless a caller passes null explicitly.
			m_strCase = strCase;
		}

		/// <summary>
		/// Gets the gramamtical marks within this hit.
		/// </summary>
		/// <value>A list of <see cref="DataTypeReference"/> that reference the hits within this instance.</value>
		public ReadOnlyCollection<DataTypeReference> Marks
		{
			get { return m_collMarks; }
		}

		/// <summary>
		/// Gets the word hits within this hit.
		/// </summary>
		/// <value>A list of <see cref="DataTypeReference"/> that reference the hits within this instance.</value>
		public ReadOnlyCollection<DataTypeReference> Hits
		{
			get { return m_collHits; }
		}

		/// <summary>
		/// Gets the Bible references within this hit.
		/// </summary>
		/// <value>A list of <see cref="BibleReference"/> that reference the Bible references of this instance.</value>
		public ReadOnlyCollection<BibleReference> References
		{
			get { return m_collReferences; }
		}

		/// <summary>
		/// Gets the case of this instance.
		/// </summary>
		/// <value>A string representing the case of the instance.</value>
		public string Case
		{
			get { return m_strCase; }
		}
	}
}
