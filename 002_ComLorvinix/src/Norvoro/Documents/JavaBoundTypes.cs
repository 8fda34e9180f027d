// Java-bound types of com.lorvinix.norvoro.documents that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Norvoro.Documents {
	[Register ("com/lorvinix/norvoro/documents/DocumentBase", DoNotGenerateAcw=true)]
	public abstract class DocumentBase : global::Java.Lang.Object {
		protected DocumentBase (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/norvoro/documents/DocumentKind", DoNotGenerateAcw=true)]
	public sealed class DocumentKind : global::Java.Lang.Enum {
		internal DocumentKind (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/norvoro/documents/IDocumentInfo", DoNotGenerateAcw=true)]
	public interface IDocumentInfo : IJavaObject {
	}

	[Register ("com/lorvinix/norvoro/documents/IDocumentKindManager", DoNotGenerateAcw=true)]
	public interface IDocumentKindManager : IJavaObject {
	}

	[Register ("com/lorvinix/norvoro/documents/INote", DoNotGenerateAcw=true)]
	public interface INote : IJavaObject {
	}
}
