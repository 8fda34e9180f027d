/*
 * Wraps a Java SyncMilestone object that exposes an item id and a revision number and can be
 * compared and tested for equality. Because the only constructor is internal, outside code gets
 * instances either from Java or from the static factories FromPermission,
 * FromRevisionNumberAndItemId, FromString and FromSyncItem. Each factory passes its argument
 * through JNI and wraps the object Java returns. CompareTo and Equals send the other milestone's
 * handle to Java, which makes the decision; the Java.Lang.Object overload of CompareTo feeds the
 * typed one. All calls share the _members table for the Java class.
 */
using System;
using Android.Runtime;
using Com.Lorvinix.Sync;
using Java.Interop;

namespace Com.Lorvinix.Sync {
	/// <summary>
	/// <java-name>
	/// com/lorvinix/sync/SyncMilestone
	/// </java-name>
	/// </summary>
	[global::Android.Runtime.Register ("com/lorvinix/sync/SyncMilestone", DoNotGenerateAcw=true)]
	public sealed class SyncMilestone : global::Java.Lang.Object, global::Java.Lang.ICloneable, global::Java.Lang.IComparable {
		/// <summary>
		/// Satisfies IComparable for any Java object. A null argument returns 1, so this milestone
		/// sorts after null. A non-null object of another type casts to null, so the typed overload
		/// then sends a null reference to Java.
		/// </summary>
		public int CompareTo (global::Java.Lang.Object other)
		{
			var target = other as Com.Lorvinix.Sync.SyncMilestone;
			return other != null
				? CompareTo (target)
				: 1;
		}

		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java reference that already exists; public code obtains instances through the
		/// static factories below.
		/// </summary>
		internal SyncMilestone (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public unsafe string ItemId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='getItemId']"
			[Register ("getItemId", "()Ljava/lang/String;", "GetGetItemIdHandler")]
			get {
				// The Java string becomes a .NET string and its local reference is released; a
				// null Java result gives null.
				const string __id = "getItemId.()Ljava/lang/String;";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe global::Java.Lang.Long RevisionNumber {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='getRevisionNumber']"
			[Register ("getRevisionNumber", "()Ljava/lang/Long;", "GetGetRevisionNumberHandler")]
			get {
				// Boxed java.lang.Long, so the property can be null; callers read LongValue() to
				// get the number.
				const string __id = "getRevisionNumber.()Ljava/lang/Long;";
				try {
					var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='compareTo' and count(parameter)=1 and parameter[1][@type='com.lorvinix.sync.SyncMilestone']]"
		[Register ("compareTo", "(Lcom/lorvinix/sync/SyncMilestone;)I", "")]
		public unsafe int CompareTo (global::Com.Lorvinix.Sync.SyncMilestone other)
		{
			// A null other is sent as a null Java reference; the result follows Java's compareTo
			// sign convention of negative, zero or positive.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (other == null ? IntPtr.Zero : ((global::Java.Lang.Object) other).Handle);
			return _members.InstanceMethods.InvokeAbstractInt32Method ("compareTo.(Lcom/lorvinix/sync/SyncMilestone;)I", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='equals' and count(parameter)=1 and parameter[1][@type='com.lorvinix.sync.SyncMilestone']]"
		[Register ("equals", "(Lcom/lorvinix/sync/SyncMilestone;)Z", "")]
		public unsafe bool Equals (global::Com.Lorvinix.Sync.SyncMilestone other)
		{
			// This overload takes a SyncMilestone and calls Java equals(SyncMilestone);
			// Equals(object) from the base class is a separate method and does not come through
			// here.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (other == null ? IntPtr.Zero : ((global::Java.Lang.Object) other).Handle);
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("equals.(Lcom/lorvinix/sync/SyncMilestone;)Z", this, __args);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='fromPermission' and count(parameter)=1 and parameter[1][@type='com.lorvinix.sync.SyncPermission']]"
		[Register ("fromPermission", "(Lcom/lorvinix/sync/SyncPermission;)Lcom/lorvinix/sync/SyncMilestone;", "")]
		public static unsafe global::Com.Lorvinix.Sync.SyncMilestone FromPermission (global::Com.Lorvinix.Sync.SyncPermission permission)
		{
			// Sends the permission's handle, or a null reference for null, to the static Java
			// factory, and wraps the result as a peer, or returns null if Java returns null.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (permission == null ? IntPtr.Zero : ((global::Java.Lang.Object) permission).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromPermission.(Lcom/lorvinix/sync/SyncPermission;)Lcom/lorvinix/sync/SyncMilestone;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Sync.SyncMilestone> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='fromRevisionNumberAndItemId' and count(parameter)=2 and parameter[1][@type='java.lang.Long'] and parameter[2][@type='java.lang.String']]"
		[Register ("fromRevisionNumberAndItemId", "(Ljava/lang/Long;Ljava/lang/String;)Lcom/lorvinix/sync/SyncMilestone;", "")]
		public static unsafe global::Com.Lorvinix.Sync.SyncMilestone FromRevisionNumberAndItemId (global::Java.Lang.Long revisionNumber, string itemId)
		{
			// itemId becomes a temporary Java string that the finally block releases; a null
			// revisionNumber goes across as a null reference.
			IntPtr native_itemId = global::Android.Runtime.JNIEnv.NewString (itemId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (revisionNumber == null ? IntPtr.Zero : ((global::Java.Lang.Object) revisionNumber).Handle);
				__args [1] = new JniArgumentValue (native_itemId);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromRevisionNumberAndItemId.(Ljava/lang/Long;Ljava/lang/String;)Lcom/lorvinix/sync/SyncMilestone;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Sync.SyncMilestone> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_itemId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='fromString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("fromString", "(Ljava/lang/String;)Lcom/lorvinix/sync/SyncMilestone;", "")]
		public static unsafe global::Com.Lorvinix.Sync.SyncMilestone FromString (string text)
		{
			// Passes text to the Java factory as a temporary Java string, which is released in
			// finally whether or not the Java call throws.
			IntPtr native_text = global::Android.Runtime.JNIEnv.NewString (text);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_text);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("fromString.(Ljava/lang/String;)Lcom/lorvinix/sync/SyncMilestone;", __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Sync.SyncMilestone> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_text);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.sync']/class[@name='SyncMilestone']/method[@name='fromSyncItem' and count(parameter)=1 and parameter[1][@type='com.lorvinix.sync.SyncItem']]"
		[Register ("fromSyncItem", "(Lcom/lorvinix/sync/SyncItem;)Lcom/lorvinix/sync/SyncMilestone;", "")]
		public static unsafe global::Com.Lorvinix.Sync.SyncMilestone FromSyncItem (global::Com.Lorvinix.Sync.SyncItem syncItem)
		{
			// A null syncItem is passed as a null reference; the returned milestone is wrapped
			// with TransferLocalRef, so the local reference is not left behind.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (syncItem == null ? IntPtr.Zero : ((global::Java.Lang.Object) syncItem).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod ("fromSyncItem.(Lcom/lorvinix/sync/SyncItem;)Lcom/lorvinix/sync/SyncMilestone;", __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Sync.SyncMilestone> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Named after the JNI class; every getter, comparison and factory above finds its Java
		/// method through this table.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/sync/SyncMilestone", typeof (SyncMilestone));
	}
}
