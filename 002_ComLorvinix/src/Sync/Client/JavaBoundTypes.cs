// Java-bound types of com.lorvinix.sync.client that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Sync.Client {
	[Register ("com/lorvinix/sync/client/ISyncClientComponentsProvider", DoNotGenerateAcw=true)]
	public interface ISyncClientComponentsProvider : IJavaObject {
		global::System.Collections.Generic.IList<global::Com.Lorvinix.Sync.Client.SyncClientComponents> InitializeSyncClientComponents ();
	}

	[Register ("com/lorvinix/sync/client/SyncClientComponents", DoNotGenerateAcw=true)]
	public sealed class SyncClientComponents : global::Java.Lang.Object {
		internal SyncClientComponents (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
