/*
 * Binds a Java resource-lookup class so managed code can obtain its singleton, attach an
 * application context, and turn path strings into an integer id or an id array. Each instance
 * method converts the path to a Java string, invokes the Java method virtually, and deletes that
 * local string reference in a finally block. The n_ callbacks run the other way: Java calls them,
 * they unwrap the native arguments and dispatch to the managed GetId or GetIdArray. The handler
 * getters create those callback delegates on first use and cache them in static fields.
 */
using System;

using Android.Runtime;
using Java.Interop;


namespace Com.Lorvinix.Dotnet {
	/// <summary>
	/// DoNotGenerateAcw means this type binds to the existing Java class
	/// com/lorvinix/dotnet/ResourceProxy, so no new Java wrapper class is built for it.
	/// </summary>
	[global::Android.Runtime.Register ("com/lorvinix/dotnet/ResourceProxy", DoNotGenerateAcw=true)]
	public class ResourceProxy : global::Java.Lang.Object {
		/// <summary>
		/// Static calls use this cache directly, while instance calls go through the virtual
		/// JniPeerMembers property instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/dotnet/ResourceProxy", typeof (ResourceProxy));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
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
		/// Wraps an existing Java object; protected so subclasses can be activated with a handle
		/// that already exists.
		/// </summary>
		protected ResourceProxy (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[Register (".ctor", "()V", "")]
		public unsafe ResourceProxy () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skip Java construction when a handle is already set, which happens when Java created
			// the object first.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		public static unsafe global::Com.Lorvinix.Dotnet.ResourceProxy Instance {
			[Register ("getInstance", "()Lcom/lorvinix/dotnet/ResourceProxy;", "GetGetInstanceHandler")]
			get {
				const string __id = "getInstance.()Lcom/lorvinix/dotnet/ResourceProxy;";
				// Static call with no arguments; ownership of the returned local reference passes
				// to GetObject.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Dotnet.ResourceProxy> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("getId", "(Ljava/lang/String;)I", "GetGetId_Ljava_lang_String_Handler")]
		public virtual unsafe int GetId (string? path)
		{
			const string __id = "getId.(Ljava/lang/String;)I";
			// A null path yields a null Java reference; the string is a local reference, so the
			// finally block deletes it even when the Java method throws.
			IntPtr native_path = JNIEnv.NewString (path);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_path);
				// Virtual invocation means a Java-side override of getId runs rather than only the
				// base method.
				return JniPeerMembers.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
			}
		}

		static Delegate? cb_getId_Ljava_lang_String_;
		[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Delegate GetGetId_Ljava_lang_String_Handler ()
		{
			// Builds the delegate once; the JNINativeWrapper wrapper lets a managed exception in
			// the callback be raised in Java rather than crossing the boundary unhandled.
			if (cb_getId_Ljava_lang_String_ == null)
				cb_getId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, int>) n_GetId_Ljava_lang_String_);
			return cb_getId_Ljava_lang_String_;
		}

		[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static  int n_GetId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_path)
		{
			// DoNotTransfer because Java still owns the this and path references it passed in; the
			// trailing ! assumes a managed wrapper is found.
			global::Com.Lorvinix.Dotnet.ResourceProxy? __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Dotnet.ResourceProxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? path = JNIEnv.GetString (native_path, JniHandleOwnership.DoNotTransfer);
			int __ret = __this.GetId (path);
			return __ret;
		}

		[Register ("getIdArray", "(Ljava/lang/String;)[I", "GetGetIdArray_Ljava_lang_String_Handler")]
		public virtual unsafe int[] GetIdArray (string? path)
		{
			const string __id = "getIdArray.(Ljava/lang/String;)[I";
			IntPtr native_path = JNIEnv.NewString (path);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_path);
				// The Java int[] result is converted to a managed int[], with its local reference
				// handed over for release.
				return (int[]) JNIEnv.GetArray (JniPeerMembers.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef, typeof (int))!;
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_path);
			}
		}

		static Delegate? cb_getIdArray_Ljava_lang_String_;
		[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static Delegate GetGetIdArray_Ljava_lang_String_Handler ()
		{
			// Same lazy caching as the getId handler, with an IntPtr return because the result is
			// a Java array reference.
			if (cb_getIdArray_Ljava_lang_String_ == null)
				cb_getIdArray_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetIdArray_Ljava_lang_String_);
			return cb_getIdArray_Ljava_lang_String_;
		}

		[global::System.Runtime.CompilerServices.MethodImpl (global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static  IntPtr n_GetIdArray_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_path)
		{
			global::Com.Lorvinix.Dotnet.ResourceProxy? __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Dotnet.ResourceProxy> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			string? path = JNIEnv.GetString (native_path, JniHandleOwnership.DoNotTransfer);
			int[] __ret = __this.GetIdArray (path);
			// The managed result becomes a new Java int[] whose local reference is the callback's
			// return value.
			return JNIEnv.NewArray (__ret);
		}

		[Register ("attachContext", "(Landroid/content/Context;)V", "")]
		public static unsafe void AttachContext (global::Android.Content.Context? appContext)
		{
			const string __id = "attachContext.(Landroid/content/Context;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null context is sent as a Java null; the method is static, so it needs no proxy
			// instance.
			__args [0] = new JniArgumentValue ((appContext == null) ? IntPtr.Zero : ((global::Java.Lang.Object) appContext).Handle);
			_members.StaticMethods.InvokeVoidMethod (__id, __args);
		}
	}
}
