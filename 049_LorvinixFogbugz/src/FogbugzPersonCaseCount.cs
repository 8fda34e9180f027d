/*
 * Immutable pair of a person and a count of cases for them.
 */
namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzPersonCaseCount
	{
		public FogbugzPersonCaseCount(FogbugzPerson person, int caseCount)
		{
			Person = person;
			CaseCount = caseCount;
		}

		public FogbugzPerson Person { get; private set; }
		public int CaseCount { get; private set; }
	}
}
