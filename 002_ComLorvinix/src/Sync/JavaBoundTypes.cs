// Java-bound types of com.lorvinix.sync that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Sync {
	[Register ("com/lorvinix/sync/SyncItem", DoNotGenerateAcw=true)]
	public sealed class SyncItem : global::Java.Lang.Object {
		internal SyncItem (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/sync/SyncPermission", DoNotGenerateAcw=true)]
	public sealed class SyncPermission : global::Java.Lang.Object {
		internal SyncPermission (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
