using System.Collections.ObjectModel;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SelfTest
{
	///<summary>Describes choices for a self test question in a course.</summary>
	///<remarks>This class is ObjectiveC visible because courses are exported to the iOS version.</remarks>
	[ObjectiveCVisible]
	public sealed class SelfTestChoice
	{
		///<summary>The text of the the choice for display.</summary>
		public ReadOnlyCollection<RichTextElement> ChoiceText { get { return m_listChoiceText; } }

		///<summary>Denotes that this is a correct answer for the question being asked.</summary>
		public bool IsCorrectAnswer { get { return m_bIsCorrectAnswer; } }

		/// <summary>
		/// No argument is validated; a null text list is kept as is.
		/// </summary>
		public SelfTestChoice(ReadOnlyCollection<RichTextElement> listChoiceText, bool bIsCorrectAnswer)
		{
			m_listChoiceText = listChoiceText;
			m_bIsCorrectAnswer = bIsCorrectAnswer;
		}

		private readonly ReadOnlyCollection<RichTextElement> m_listChoiceText;
		private readonly bool m_bIsCorrectAnswer;
	}
}
