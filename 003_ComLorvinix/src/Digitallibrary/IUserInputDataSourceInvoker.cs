/*
 * Wraps a Java object that implements the UserInputDataSource interface so managed code can read
 * and write its input values by id. It also supplies static callbacks that route Java calls back
 * into a managed IUserInputDataSource. The constructor first checks the handle's type, then keeps
 * a global reference to the object's runtime class. Both public methods resolve their Java method
 * IDs against that class on first use and cache them per instance. The n_ callbacks go the other
 * way: they turn JNI handles into managed objects and strings, call the managed implementation,
 * and convert any result back to a Java string.
 */
using System;
using Android.Runtime;

namespace Com.Lorvinix.Digitallibrary {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.lorvinix.digitallibrary']/interface[@abstract='true' and @name='UserInputDataSource']"
	[global::Android.Runtime.Register ("com/lorvinix/digitallibrary/UserInputDataSource", DoNotGenerateAcw=true)]
	internal class IUserInputDataSourceInvoker : global::Java.Lang.Object, IUserInputDataSource {

		/// <summary>
		/// Keyed by the Java interface name; JniPeerMembers returns it and java_class_ref reads its
		/// class handle, which is the class Validate tests handles against.
		/// </summary>
		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Java.Interop.JniPeerMembers ("com/lorvinix/digitallibrary/UserInputDataSource", typeof (IUserInputDataSourceInvoker));

		/// <summary>
		/// Global reference to the concrete Java class of the wrapped object, set in the
		/// constructor and released in Dispose; method IDs are looked up on this class, not on the
		/// interface.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static IUserInputDataSource GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IUserInputDataSource> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor call, before the handle is taken over, so an object
		/// that does not implement the interface is refused with an InvalidCastException naming
		/// both types instead of being wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lorvinix.digitallibrary.UserInputDataSource"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after the delete means a second Dispose skips DeleteGlobalRef
			// instead of releasing the same reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IUserInputDataSourceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass yields a local reference, which would not outlive this call, so it is
			// promoted to a global reference and the local one is freed at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getInputValue_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Builds the JNI-callable delegate on the first request and keeps it in the static field,
		/// so every later request returns the same delegate.
		/// </summary>
		static Delegate GetGetInputValue_Ljava_lang_String_Handler ()
		{
			if (cb_getInputValue_Ljava_lang_String_ == null)
				cb_getInputValue_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetInputValue_Ljava_lang_String_);
			return cb_getInputValue_Ljava_lang_String_;
		}
#pragma warning restore 0169

		static IntPtr n_GetInputValue_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_id)
		{
			// DoNotTransfer leaves ownership of the incoming references with the JNI caller, so
			// nothing in this callback frees them.
			IUserInputDataSource __this = global::Java.Lang.Object.GetObject<IUserInputDataSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string id = JNIEnv.GetString (native_id, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetInputValue (id));
		}

		IntPtr id_getInputValue_Ljava_lang_String_;
		public unsafe string GetInputValue (string id)
		{
			// Resolved once per instance; a zero field means the lookup has not happened yet.
			if (id_getInputValue_Ljava_lang_String_ == IntPtr.Zero)
				id_getInputValue_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "getInputValue", "(Ljava/lang/String;)Ljava/lang/String;");
			IntPtr native_id = JNIEnv.NewString (id);
			IntPtr __ret = JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getInputValue_Ljava_lang_String_, new JValue (native_id));
			// TransferLocalRef lets GetString free the returned local reference once the managed
			// string is built; the argument's local reference is deleted separately on the next
			// line.
			var __rsval = JNIEnv.GetString (__ret, JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_id);
			return __rsval;
		}

		static Delegate cb_setInputValue_Ljava_lang_String_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetInputValue_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_setInputValue_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_setInputValue_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetInputValue_Ljava_lang_String_Ljava_lang_String_);
			return cb_setInputValue_Ljava_lang_String_Ljava_lang_String_;
		}
#pragma warning restore 0169

		static void n_SetInputValue_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_id, IntPtr native_value)
		{
			IUserInputDataSource __this = global::Java.Lang.Object.GetObject<IUserInputDataSource> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string id = JNIEnv.GetString (native_id, JniHandleOwnership.DoNotTransfer);
			string value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
			__this.SetInputValue (id, value);
		}

		IntPtr id_setInputValue_Ljava_lang_String_Ljava_lang_String_;
		public unsafe void SetInputValue (string id, string value)
		{
			if (id_setInputValue_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
				id_setInputValue_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setInputValue", "(Ljava/lang/String;Ljava/lang/String;)V");
			// Each argument becomes its own Java string local reference, and both are deleted
			// after the call.
			IntPtr native_id = JNIEnv.NewString (id);
			IntPtr native_value = JNIEnv.NewString (value);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_setInputValue_Ljava_lang_String_Ljava_lang_String_, new JValue (native_id), new JValue (native_value));
			JNIEnv.DeleteLocalRef (native_id);
			JNIEnv.DeleteLocalRef (native_value);
		}
	}
}
