// Java-bound types of com.lorvinix.documents.contracts.notes that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Documents.Contracts.Notes {
	[Register ("com/lorvinix/documents/contracts/notes/INotesDocumentManager", "", "Com.Lorvinix.Documents.Contracts.Notes.INotesDocumentManagerInvoker")]
	public interface INotesDocumentManager : IJavaObject {
	}

	[Register ("com/lorvinix/documents/contracts/notes/NoteAttachment", DoNotGenerateAcw=true)]
	public sealed class NoteAttachment : global::Java.Lang.Object {
		internal NoteAttachment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/documents/contracts/notes/NoteIndicatorKind", DoNotGenerateAcw=true)]
	public sealed class NoteIndicatorKind : global::Java.Lang.Enum {
		internal NoteIndicatorKind (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/documents/contracts/notes/NoteMarkupKind", DoNotGenerateAcw=true)]
	public sealed class NoteMarkupKind : global::Java.Lang.Enum {
		internal NoteMarkupKind (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/documents/contracts/notes/NoteProperties", DoNotGenerateAcw=true)]
	public sealed class NoteProperties : global::Java.Lang.Object {
		internal NoteProperties (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
