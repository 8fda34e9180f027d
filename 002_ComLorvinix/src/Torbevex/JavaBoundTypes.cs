// Java-bound types of com.torbevex.notesapi.v1.models that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Torbevex.Notesapi.V1.Models {
	[Register ("com/torbevex/notesapi/v1/models/NoteAnchorDto", DoNotGenerateAcw=true)]
	public sealed class NoteAnchorDto : global::Java.Lang.Object {
		internal NoteAnchorDto (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
