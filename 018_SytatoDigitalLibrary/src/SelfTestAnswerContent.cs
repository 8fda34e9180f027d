namespace Sytato.DigitalLibrary
{
	/// <summary>
	/// Holds all the information about an
	/// answer to a question
	/// </summary>
	/// <since>8.0.60</since>
	public sealed class SelfTestAnswerContent
	{
		/// <since>8.0.60</since>
		public int QuestionNumber
		{
			// Nothing checks this value; any int is accepted, including zero or a negative number.
			get;
			set;
		}

		/// <summary>
		/// Answer if it is a yes/no question,
		/// otherwise <see cref="System.Nullable{T}.HasValue"/>
		/// will return false
		/// </summary>
		/// <since>8.0.60</since>
		public bool? BooleanAnswer
		{
			// For a question that is not yes/no, this is expected to stay null.
			get;
			set;
		}
		/// <summary>
		/// Answer if it is a multiple choice
		/// question, otherwise <see cref="System.Nullable{T}.HasValue"/> will
		/// return false
		/// </summary>
		/// <since>8.0.60</since>
		public int? SelectedChoice
		{
			get;
			set;
		}

		/// <summary>
		/// Response to a free text question.
		/// If a question is free text, then this will return
		/// a non-null string
		/// </summary>
		public string StringAnswer
		{
			// Nothing here ensures the answer fields are set in line with the question type; all
			// three can be set together or left unset.
			get;
			set;
		}
	}
}
