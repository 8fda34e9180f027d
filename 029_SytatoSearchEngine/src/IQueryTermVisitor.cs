/*
 * Declares a visitor over query terms using the same enter and leave pattern. Six compound term
 * types have VisitEnter and VisitLeave overloads. Text, data type reference, reference pattern,
 * custom and extension terms each have one Visit overload.
 */
namespace Sytato.SearchEngine
{
	public interface IQueryTermVisitor
	{
		bool VisitEnter(MultiQueryTerm term);
		bool VisitEnter(PhraseQueryTerm term);
		bool VisitEnter(AndQueryTerm term);
		bool VisitEnter(IntersectsQueryTerm term);
		bool VisitEnter(AndEqualsQueryTerm term);
		bool VisitEnter(NotEqualsQueryTerm term);

		bool VisitLeave(MultiQueryTerm term);
		bool VisitLeave(AndQueryTerm term);
		bool VisitLeave(IntersectsQueryTerm term);
		bool VisitLeave(PhraseQueryTerm term);
		bool VisitLeave(AndEqualsQueryTerm term);
		bool VisitLeave(NotEqualsQueryTerm term);

		bool Visit(TextQueryTerm term);
		bool Visit(DataTypeReferenceQueryTerm term);
		bool Visit(DataTypeReferencePatternQueryTerm term);
		bool Visit(CustomQueryTerm term);
		bool Visit(ExtensionQueryTerm term);
	}
}
