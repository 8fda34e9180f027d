/*
 * Binds a Java interface that extends the resource contract without adding members; the named
 * invoker wraps Java-side implementations.
 */
using Android.Runtime;


namespace Com.Lorvinix.Documents.Contracts.Readingplan {
	[Register ("com/lorvinix/documents/contracts/readingplan/IReadingPlanDocument", "", "Com.Lorvinix.Documents.Contracts.Readingplan.IReadingPlanDocumentInvoker")]
	public interface IReadingPlanDocument : global::Com.Lorvinix.Norvoro.Resources.IResource {
	}
}
