/*
 * Wraps a Java part-of-speech object so .NET can read its code and name strings through JNI, and
 * exposes callbacks that let Java read the same strings from a .NET implementation. The
 * constructor checks the handle and keeps a global reference to the object's runtime class. Each
 * getter looks up and caches its method ID against that class on first read, and Dispose deletes
 * the reference. Handler getters create and cache one marshalling delegate per static n_ callback.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Com.Lorvinix.Datatypes {


	/// <summary>
	/// Binds a Java object that implements com.lorvinix.datatypes.IMorphPartOfSpeech, with the same
	/// handle validation and class-ref ownership as the IMorphDataType invoker.
	/// </summary>
	[Register ("com/lorvinix/datatypes/IMorphPartOfSpeech", DoNotGenerateAcw=true)]
	internal class IMorphPartOfSpeechInvoker : Java.Lang.Object, IMorphPartOfSpeech {

		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/datatypes/IMorphPartOfSpeech", typeof (IMorphPartOfSpeechInvoker));

		IntPtr class_ref;

		static IntPtr java_class_ref => _members.JniPeerType.PeerReference.Handle;

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		[EditorBrowsable (EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		public static global::Com.Lorvinix.Datatypes.IMorphPartOfSpeech? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IMorphPartOfSpeech> (handle, transfer);
		}

		/// <summary>
		/// Called from the base constructor argument, so an object of the wrong Java type fails
		/// with InvalidCastException before the wrapper is initialized.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lorvinix.datatypes.IMorphPartOfSpeech"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// The local class reference is promoted to a global one before it is deleted, so class_ref
		/// outlives the current JNI frame.
		/// </summary>
		public IMorphPartOfSpeechInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Declared nullable; the handler getter fills it on first call and reuses it afterwards.
		/// </summary>
		static Delegate? cb_getCode;
#pragma warning disable 0169
		static Delegate GetGetCodeHandler ()
		{
			if (cb_getCode == null)
				cb_getCode = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCode);
			return cb_getCode;
		}

		/// <summary>
		/// DoNotTransfer leaves native__this with Java, and the Code value goes back as a new Java
		/// string.
		/// </summary>
		static IntPtr n_GetCode (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lorvinix.Datatypes.IMorphPartOfSpeech __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IMorphPartOfSpeech> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Code);
		}
#pragma warning restore 0169

		IntPtr id_getCode;
		public unsafe string? Code {
			get {
				if (id_getCode == IntPtr.Zero)
					id_getCode = JNIEnv.GetMethodID (class_ref, "getCode", "()Ljava/lang/String;");
				// The result is nullable, so a Java null return gives null, and TransferLocalRef
				// releases the returned local reference.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getCode), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 0649

		static Delegate? cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lorvinix.Datatypes.IMorphPartOfSpeech __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IMorphPartOfSpeech> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		IntPtr id_getName;
		public unsafe string? Name {
			get {
				if (id_getName == IntPtr.Zero)
					id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");
				// This lookup uses this invoker's own class_ref and id_getName, kept apart from
				// the IMorphDataType invoker's cache.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getName), JniHandleOwnership.TransferLocalRef);
			}
		}
#pragma warning restore 0649

	}
}
