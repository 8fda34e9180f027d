/*
 * Inline rich-text placeholder with no state of its own, cloned through a private copy constructor
 * and serialized under the StudyPersonPossessive element name.
 */
using System.Diagnostics.CodeAnalysis;

namespace Sytato.DigitalLibrary.Resources.StudyTemplate
{
	public sealed class RichTextStudyPersonPossessive : Sytato.RichText.RichTextInlineObject
	{
		#region Constructors/Destructors
		public RichTextStudyPersonPossessive () : base()
		{
		}
		#endregion

		#region Public methods
		public RichTextStudyPersonPossessive Clone ()
		{
			return (RichTextStudyPersonPossessive) this.CloneCore();
		}
		#endregion

		#region Protected methods
		/// <summary>
		/// Builds the clone through the private constructor so base inline-object state is copied.
		/// </summary>
		protected override Sytato.RichText.RichTextElement CloneCore ()
		{
			return new RichTextStudyPersonPossessive (this);
		}
		#endregion

		#region Protected properties
		protected override string XmlName
		{
			get { return "StudyPersonPossessive"; }
		}
		#endregion

		#region Private methods
		private RichTextStudyPersonPossessive (RichTextStudyPersonPossessive elem) : base ((Sytato.RichText.RichTextInlineObject) elem)
		{
		}
		#endregion
	}
}
