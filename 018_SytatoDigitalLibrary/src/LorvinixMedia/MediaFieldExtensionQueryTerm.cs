using Sytato.SearchEngine;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.LorvinixMedia
{
	/// <summary>
	/// A Media Field Extension Query term models the LorvinixMedia Search Service's "topic:" clause.  This provides a method
	/// to allow the user to only query a specific field of a media object.  
	/// </summary>
	internal sealed class MediaFieldExtensionQueryTerm : ExtensionQueryTerm
	{
		private readonly QueryTerm m_term;
		private readonly string m_field;

		/// <summary>
		/// The field term's inner query is an exact equals on the term, so "topic:prepare" matches
		/// only the whole value prepare within the topic field.
		/// </summary>
		public MediaFieldExtensionQueryTerm(MediaField mediaField) :
			base(mediaField.Field, mediaField.Term, null, null)
		{
			m_term = new MediaEqualsExtensionQueryTerm(mediaField.Term);
			m_field = mediaField.Field;
		}

		public string Field
		{
			get { return m_field; }
		}

		public QueryTerm Term
		{
			get { return m_term; }
		}
	}
}
