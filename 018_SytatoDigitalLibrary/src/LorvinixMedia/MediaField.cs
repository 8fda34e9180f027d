using System;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// A Media Field models the concept of a field in a documentation... currently a pair of string
	/// (field, term).  Field is the index of the field, whereas Term is the word to search.  
	/// Example: Field => 'topic' Term => 'prepare'
	/// </summary>
	public sealed class MediaField
	{
		private readonly string m_field;
		private readonly string m_term;

		/// <summary>
		/// Both parts must be non-empty: a null gives ArgumentNullException and an empty string
		/// gives ArgumentException, checking field first.
		/// </summary>
		public MediaField(string field, string term)
		{
			if (field == null)
				throw new ArgumentNullException("field");

			if (field == "")
				throw new ArgumentException("field cannot be empty", "field");

			if (term == null)
				throw new ArgumentNullException("term");

			if (term == "")
				throw new ArgumentException("term cannot be empty", "term");

			m_field = field;
			m_term = term;
		}

		/// <summary>
		/// String field indicating the name of the field being searched.
		/// </summary>
		public string Field
		{
			get { return m_field; }
		}

		/// <summary>
		/// String word to search for.
		/// </summary>
		public string Term
		{
			get { return m_term; }
		}
	}
}
