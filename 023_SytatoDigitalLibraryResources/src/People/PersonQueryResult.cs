namespace Sytato.DigitalLibrary.Resources.People
{
	/// <summary>
	/// One hit from a person query; Person is left null when only ids were requested, and MatchingText
	/// is set only by the matching-text query.
	/// </summary>
	public sealed class PersonQueryResult
	{
		public string PersonId { get; internal set; }
		public Person Person { get; internal set; }
		public string MatchingText { get; internal set; }
	}
}
