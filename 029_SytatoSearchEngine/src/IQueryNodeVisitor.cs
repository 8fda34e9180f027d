/*
 * Declares a visitor over query nodes. Each composite node type has a VisitEnter and a VisitLeave
 * overload, so one visitor sees it both before and after its contents. Term and custom nodes get a
 * single Visit. Each method returns a bool, and the code that walks the nodes decides what that
 * bool means.
 */
namespace Sytato.SearchEngine
{
	public interface IQueryNodeVisitor
	{
		bool VisitEnter(AndQueryNode node);
		bool VisitEnter(NotAndQueryNode node);
		bool VisitEnter(IntersectsQueryNode node);
		bool VisitEnter(NotIntersectsQueryNode node);
		bool VisitEnter(OrQueryNode node);
		bool VisitEnter(ProximityQueryNode node);
		bool VisitEnter(NotProximityQueryNode node);
		bool VisitEnter(WithinQueryNode node);
		bool VisitEnter(NotWithinQueryNode node);

		bool VisitLeave(AndQueryNode node);
		bool VisitLeave(NotAndQueryNode node);
		bool VisitLeave(IntersectsQueryNode node);
		bool VisitLeave(NotIntersectsQueryNode node);
		bool VisitLeave(OrQueryNode node);
		bool VisitLeave(ProximityQueryNode node);
		bool VisitLeave(NotProximityQueryNode node);
		bool VisitLeave(WithinQueryNode node);
		bool VisitLeave(NotWithinQueryNode node);

		bool Visit(TermQueryNode node);
		bool Visit(CustomQueryNode node);
	}
}
