/*
 * Wraps a Java object that implements the morph data type interface so .NET code can call its
 * getters and methods through JNI, and supplies the native callbacks that let Java call into a
 * .NET implementation. The constructor first checks the handle against the interface class, then
 * keeps a global reference to the object's own runtime class. Each outbound member looks up its
 * Java method ID against that class on first use and caches it per instance. For inbound calls,
 * handler getters build and cache a marshalling delegate around each static n_ callback. Each
 * callback finds the managed object behind the Java this reference and converts the result back to
 * a JNI value. Dispose releases the class reference that all outbound lookups depend on.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Com.Lorvinix.Datatypes {

	/// <summary>
	/// Binds a Java object that implements com.lorvinix.datatypes.IMorphDataType to the .NET
	/// interface, and routes Java calls on .NET implementations back through the static n_
	/// callbacks.
	/// </summary>
	[Register ("com/lorvinix/datatypes/IMorphDataType", DoNotGenerateAcw=true)]
	internal class IMorphDataTypeInvoker : global::Java.Lang.Object, IMorphDataType {

		/// <summary>
		/// Peer metadata keyed by the Java interface name. java_class_ref resolves to the interface
		/// class through it, and JniPeerMembers and ThresholdType expose it to the runtime.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/datatypes/IMorphDataType", typeof (IMorphDataTypeInvoker));

		/// <summary>
		/// Global reference to the wrapped object's own runtime class, not the interface. It is set
		/// in the constructor, used for every GetMethodID lookup, returned as ThresholdClass, and
		/// zero after Dispose.
		/// </summary>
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

		/// <summary>
		/// Returns the managed wrapper for a raw handle. transfer says whether this call takes over
		/// the JNI reference (for example TransferLocalRef) or leaves it with the caller
		/// (DoNotTransfer).
		/// </summary>
		public static global::Com.Lorvinix.Datatypes.IMorphDataType? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IMorphDataType> (handle, transfer);
		}

		/// <summary>
		/// Runs as the base constructor argument, before any peer state is set up. A handle whose
		/// object does not implement the interface is rejected with InvalidCastException naming its
		/// actual Java class.
		/// </summary>
		static  IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lorvinix.datatypes.IMorphDataType"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and zeroes the field, so a repeated Dispose skips the
		/// delete. The base dispose runs only after the reference is gone.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	/// <summary>
	/// GetObjectClass yields a local reference that ends with the current JNI frame. It is promoted
	/// to a global reference first, and only then is the local one deleted, so local references do
	/// not pile up.
	/// </summary>
	public IMorphDataTypeInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
	}

		/// <summary>
		/// Cached marshalling delegate for Java's getCurrentLocaleFormatInfo callback. It stays
		/// null until the handler getter is first asked for it.
		/// </summary>
		static Delegate cb_getCurrentLocaleFormatInfo;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate on first request and returns the same instance afterwards.
		/// _JniMarshal_PP_L takes the JNI environment and this pointers and returns an object
		/// reference.
		/// </summary>
		static Delegate GetGetCurrentLocaleFormatInfoHandler ()
		{
			if (cb_getCurrentLocaleFormatInfo == null)
				cb_getCurrentLocaleFormatInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCurrentLocaleFormatInfo);
			return cb_getCurrentLocaleFormatInfo;
		}

		/// <summary>
		/// Entry point when Java calls getCurrentLocaleFormatInfo on a .NET implementation.
		/// DoNotTransfer leaves native__this owned by the caller, and the property value goes back
		/// as a new local reference.
		/// </summary>
		static IntPtr n_GetCurrentLocaleFormatInfo (IntPtr jnienv, IntPtr native__this)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CurrentLocaleFormatInfo);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance and found by name and JNI signature against class_ref on
		/// first read; zero means not yet looked up. Every id_ field below follows this pattern.
		/// </summary>
		IntPtr id_getCurrentLocaleFormatInfo;
		public unsafe global::Com.Lorvinix.Datatypes.IDataTypeFormatInfo CurrentLocaleFormatInfo {
			get {
				if (id_getCurrentLocaleFormatInfo == IntPtr.Zero)
					id_getCurrentLocaleFormatInfo = JNIEnv.GetMethodID (class_ref, "getCurrentLocaleFormatInfo", "()Lcom/lorvinix/datatypes/IDataTypeFormatInfo;");
			// CallObjectMethod returns a local reference, and TransferLocalRef hands it to the
			// wrapper to release. The null-forgiving operator asserts a non-null result to
			// callers.
			return global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IDataTypeFormatInfo> (JNIEnv.CallObjectMethod (Handle, id_getCurrentLocaleFormatInfo), JniHandleOwnership.TransferLocalRef)!;
			}
		}
#pragma warning restore 0649

		static Delegate cb_isGeneric;
#pragma warning disable 0169
		/// <summary>
		/// Same lazy cache as above, but _JniMarshal_PP_Z marks a callback returning a JNI boolean.
		/// isHidden, isVersified and canParse use the same delegate type.
		/// </summary>
		static Delegate GetIsGenericHandler ()
		{
			if (cb_isGeneric == null)
				cb_isGeneric = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsGeneric);
			return cb_isGeneric;
		}

		/// <summary>
		/// The boolean goes back unchanged; primitives need no reference conversion.
		/// </summary>
		static bool n_IsGeneric (IntPtr jnienv, IntPtr native__this)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsGeneric;
		}
#pragma warning restore 0169

		IntPtr id_isGeneric;
		public unsafe bool IsGeneric {
			get {
				// Signature ()Z means no arguments and a boolean result, which is why
				// CallBooleanMethod is the matching call.
				if (id_isGeneric == IntPtr.Zero)
					id_isGeneric = JNIEnv.GetMethodID (class_ref, "isGeneric", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isGeneric);
			}
		}
#pragma warning restore 0649

		static Delegate cb_isHidden;
#pragma warning disable 0169
		static Delegate GetIsHiddenHandler ()
		{
			if (cb_isHidden == null)
				cb_isHidden = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsHidden);
			return cb_isHidden;
		}

		static bool n_IsHidden (IntPtr jnienv, IntPtr native__this)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsHidden;
		}
#pragma warning restore 0169

		IntPtr id_isHidden;
		public unsafe bool IsHidden {
			get {
				if (id_isHidden == IntPtr.Zero)
					id_isHidden = JNIEnv.GetMethodID (class_ref, "isHidden", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isHidden);
			}
		}
#pragma warning restore 0649

		static Delegate cb_isVersified;
#pragma warning disable 0169
		static Delegate GetIsVersifiedHandler ()
		{
			if (cb_isVersified == null)
				cb_isVersified = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsVersified);
			return cb_isVersified;
		}

		static bool n_IsVersified (IntPtr jnienv, IntPtr native__this)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.IsVersified;
		}
#pragma warning restore 0169

		IntPtr id_isVersified;
		public unsafe bool IsVersified {
			get {
				if (id_isVersified == IntPtr.Zero)
					id_isVersified = JNIEnv.GetMethodID (class_ref, "isVersified", "()Z");
				return JNIEnv.CallBooleanMethod (Handle, id_isVersified);
			}
		}
#pragma warning restore 0649

		static Delegate cb_getName;
#pragma warning disable 0169
		static Delegate GetGetNameHandler ()
		{
			if (cb_getName == null)
				cb_getName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetName);
			return cb_getName;
		}

		static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
		{
			// Name, Title and UriAlias callbacks all return their string through NewString,
			// creating a Java string as a local reference for the caller.
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Name);
		}
#pragma warning restore 0169

		IntPtr id_getName;
		public unsafe string Name {
			get {
				if (id_getName == IntPtr.Zero)
					id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");
			// GetString converts the returned java.lang.String, and TransferLocalRef makes it free
			// that local reference afterwards.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getName), JniHandleOwnership.TransferLocalRef)!;
			}
		}
#pragma warning restore 0649

		static Delegate cb_getTitle;
#pragma warning disable 0169
		static Delegate GetGetTitleHandler ()
		{
			if (cb_getTitle == null)
				cb_getTitle = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetTitle);
			return cb_getTitle;
		}

		static IntPtr n_GetTitle (IntPtr jnienv, IntPtr native__this)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.Title);
		}
#pragma warning restore 0169

		IntPtr id_getTitle;
		public unsafe string Title {
			get {
				if (id_getTitle == IntPtr.Zero)
					id_getTitle = JNIEnv.GetMethodID (class_ref, "getTitle", "()Ljava/lang/String;");
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getTitle), JniHandleOwnership.TransferLocalRef)!;
			}
		}
#pragma warning restore 0649

		static Delegate cb_getUriAlias;
#pragma warning disable 0169
		static Delegate GetGetUriAliasHandler ()
		{
			if (cb_getUriAlias == null)
				cb_getUriAlias = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetUriAlias);
			return cb_getUriAlias;
		}

		static IntPtr n_GetUriAlias (IntPtr jnienv, IntPtr native__this)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.UriAlias);
		}
#pragma warning restore 0169

		IntPtr id_getUriAlias;
		public unsafe string UriAlias {
			get {
				if (id_getUriAlias == IntPtr.Zero)
					id_getUriAlias = JNIEnv.GetMethodID (class_ref, "getUriAlias", "()Ljava/lang/String;");
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_getUriAlias), JniHandleOwnership.TransferLocalRef)!;
			}
		}
#pragma warning restore 0649

		static Delegate cb_canParse;
#pragma warning disable 0169
		static Delegate GetCanParseHandler ()
		{
			if (cb_canParse == null)
				cb_canParse = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_CanParse);
			return cb_canParse;
		}

		/// <summary>
		/// canParse is a Java method rather than a getter, so the callback invokes CanParse()
		/// instead of reading a property.
		/// </summary>
		static bool n_CanParse (IntPtr jnienv, IntPtr native__this)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.CanParse ();
		}
#pragma warning restore 0169

		IntPtr id_canParse;
		public unsafe bool CanParse ()
		{
			if (id_canParse == IntPtr.Zero)
				id_canParse = JNIEnv.GetMethodID (class_ref, "canParse", "()Z");
			return JNIEnv.CallBooleanMethod (Handle, id_canParse);
		}
#pragma warning restore 0649

		static Delegate cb_getFormatInfo_Ljava_util_Locale_;
#pragma warning disable 0169
		static Delegate GetGetFormatInfo_Ljava_util_Locale_Handler ()
		{
			if (cb_getFormatInfo_Ljava_util_Locale_ == null)
				cb_getFormatInfo_Ljava_util_Locale_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetFormatInfo_Ljava_util_Locale_);
			return cb_getFormatInfo_Ljava_util_Locale_;
		}

		static IntPtr n_GetFormatInfo_Ljava_util_Locale_ (IntPtr jnienv, IntPtr native__this, IntPtr native_locale)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The locale arrives with DoNotTransfer because Java still owns it. It is declared
			// nullable and passed on to GetFormatInfo as found.
			global::Java.Util.Locale? locale = global::Java.Lang.Object.GetObject<global::Java.Util.Locale> (native_locale, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetFormatInfo (locale));
		}
#pragma warning restore 0169

		IntPtr id_getFormatInfo_Ljava_util_Locale_;
		public unsafe global::Com.Lorvinix.Datatypes.IDataTypeFormatInfo? GetFormatInfo (global::Java.Util.Locale? locale)
		{
			if (id_getFormatInfo_Ljava_util_Locale_ == IntPtr.Zero)
				id_getFormatInfo_Ljava_util_Locale_ = JNIEnv.GetMethodID (class_ref, "getFormatInfo", "(Ljava/util/Locale;)Lcom/lorvinix/datatypes/IDataTypeFormatInfo;");
			// One stack-allocated JValue holds the single argument, and a null locale is sent as a
			// zero handle, which Java sees as null.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (locale == null ? IntPtr.Zero : ((global::Java.Lang.Object) locale).Handle);
			// Unlike the getters, the result is nullable, so no non-null assertion is made.
			return global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IDataTypeFormatInfo> (JNIEnv.CallObjectMethod (Handle, id_getFormatInfo_Ljava_util_Locale_, __args), JniHandleOwnership.TransferLocalRef);
		}
#pragma warning restore 0649

		static Delegate cb_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_;
#pragma warning disable 0169
		static Delegate GetRenderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_Handler ()
		{
			if (cb_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_ == null)
				cb_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_RenderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_);
			return cb_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_;
		}

		static IntPtr n_RenderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reference)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The reference argument is looked up without taking ownership and may be null,
			// matching the nullable parameter of RenderReferenceForUri.
			Com.Lorvinix.Datatypes.IDataTypeReference? reference = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IDataTypeReference> (native_reference, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.RenderReferenceForUri (reference));
		}
#pragma warning restore 0169

		IntPtr id_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_;
		public unsafe string? RenderReferenceForUri (global::Com.Lorvinix.Datatypes.IDataTypeReference? reference)
		{
			if (id_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_ == IntPtr.Zero)
				id_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_ = JNIEnv.GetMethodID (class_ref, "renderReferenceForUri", "(Lcom/lorvinix/datatypes/IDataTypeReference;)Ljava/lang/String;");
			JValue* __args = stackalloc JValue [1];
			// Same packing as GetFormatInfo: a null reference becomes a zero handle.
			__args [0] = new JValue (reference == null ? IntPtr.Zero : ((global::Java.Lang.Object) reference).Handle);
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (Handle, id_renderReferenceForUri_Lcom_lorvinix_datatypes_IDataTypeReference_, __args), JniHandleOwnership.TransferLocalRef);
		}
#pragma warning restore 0649

		static Delegate cb_tryLoadReference_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetTryLoadReference_Ljava_lang_String_Handler ()
		{
			if (cb_tryLoadReference_Ljava_lang_String_ == null)
				cb_tryLoadReference_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_TryLoadReference_Ljava_lang_String_);
			return cb_tryLoadReference_Ljava_lang_String_;
		}

		static IntPtr n_TryLoadReference_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reference)
		{
			Com.Lorvinix.Datatypes.IMorphDataType __this = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IMorphDataType> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetString copies the Java argument with DoNotTransfer, leaving its reference with
			// the caller.
			string? reference = JNIEnv.GetString (native_reference, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.TryLoadReference (reference));
		}
#pragma warning restore 0169

		IntPtr id_tryLoadReference_Ljava_lang_String_;
		public unsafe global::Com.Lorvinix.Datatypes.IDataTypeReference? TryLoadReference (string? reference)
		{
			if (id_tryLoadReference_Ljava_lang_String_ == IntPtr.Zero)
				id_tryLoadReference_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "tryLoadReference", "(Ljava/lang/String;)Lcom/lorvinix/datatypes/IDataTypeReference;");
			// The managed string is copied into a new Java string, a local reference this method
			// owns.
			IntPtr native_reference = JNIEnv.NewString (reference);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_reference);
			var __rm = global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IDataTypeReference> (JNIEnv.CallObjectMethod (Handle, id_tryLoadReference_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			// The argument string is deleted only after the call has returned its result, because
			// Java reads it during the call. Deleting it keeps repeated calls from accumulating
			// local references.
			JNIEnv.DeleteLocalRef (native_reference);
			return __rm;
		}
#pragma warning restore 0649
	}
}
