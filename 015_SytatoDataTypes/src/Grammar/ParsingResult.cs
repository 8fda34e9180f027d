/*
 * Outcome of a parse: either a value with the number of tokens it consumed, or a failure position;
 * the fields that are not set stay null.
 */
namespace Sytato.DataTypes.Grammar
{
	public sealed class ParsingResult<T>
	{
		private readonly T m_result;
		private readonly int? m_nAccepted;
		private readonly int? m_nFailurePosition;

		public ParsingResult(T result, int? nAccepted)
		{
			m_result = result;
			m_nAccepted = nAccepted;
		}

		public ParsingResult(int? nFailurePosition)
		{
			m_nFailurePosition = nFailurePosition;
		}

		public T Result => m_result;
		public int? Accepted => m_nAccepted;
		public int? FailurePosition => m_nFailurePosition;
	}
}
