using System;
using System.Linq;
using Wintellect.PowerCollections;

namespace Sytato.DataTypes
{
	/// <summary>
	/// A reference parsed from a specified string.
	/// </summary>
	[Serializable()]
	[Sytato.Utility.ObjectiveCVisibleAttribute]
	public sealed class ParsedReference
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="reference">The parsed data type reference.</param>
		/// <param name="nTextIndex">The index into the source string where the reference's parsed text started.</param>
		/// <param name="nTextLength">The length of text used to parse the reference from the source string.</param>
		public ParsedReference(DataTypeReference reference, int nTextIndex, int nTextLength)
		{
			// A reference is required, but a zero text length is allowed, so an empty span at any
			// non-negative index is accepted.
			if (reference == null)
				throw new ArgumentNullException("reference");
			// Index and length are checked only for being non-negative; nothing here checks that
			// index plus length fits within the source string.
			if (nTextIndex < 0)
				throw new ArgumentOutOfRangeException("nTextIndex");
			if (nTextLength < 0)
				throw new ArgumentOutOfRangeException("nTextLength");

			// The fields are readonly and the type is sealed, so a parsed reference never changes
			// after construction.
			m_reference = reference;
			m_nTextIndex = nTextIndex;
			m_nTextLength = nTextLength;
		}

		#region Public Properties

		/// <summary>
		/// The parsed data type reference.
		/// </summary>
		public DataTypeReference Reference
		{
			get { return m_reference; }
		}

		/// <summary>
		/// The index into the source string where the reference's parsed text started.
		/// </summary>
		public int TextIndex
		{
			get { return m_nTextIndex; }
		}

		/// <summary>
		/// The length of text used to parse the reference from the source string.
		/// </summary>
		public int TextLength
		{
			get { return m_nTextLength; }
		}

		#endregion

		#region Private Fields

		private readonly DataTypeReference m_reference;
		private readonly int m_nTextIndex;
		private readonly int m_nTextLength;

		#endregion
	}
}
