/*
 * Declares the managed side of the Java interface IBibleBookFormatInfo with two string properties,
 * plus an invoker class that implements it over a Java object handle. Managed reads of LongTitle
 * or ShortTitle go through the invoker, which looks up the Java getter on the instance's class and
 * converts the returned Java string. The static n_ callbacks work the other way: when Java calls a
 * getter on a managed implementation, they find the managed object and return its value as a new
 * Java string. The invoker holds a global reference to the instance's class from construction
 * until Dispose.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Lorvinix.Datatypes {
	// Metadata.xml XPath interface reference: path="/package[@name='com.lorvinix.datatypes']/interface[@name='IBibleBookFormatInfo']"
	[Register ("com/lorvinix/datatypes/IBibleBookFormatInfo", "", "Com.Lorvinix.Datatypes.IBibleBookFormatInfoInvoker")]
	public partial interface IBibleBookFormatInfo : IJavaObject {

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/interface[@name='IBibleBookFormatInfo']/method[@name='getLongTitle' and count(parameter)=0]"
		[Register ("getLongTitle", "()Ljava/lang/String;", "GetGetLongTitleHandler:Com.Lorvinix.Datatypes.IBibleBookFormatInfoInvoker, Bindings.SharedResourceDisplay")]
		string LongTitle { get; }

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/interface[@name='IBibleBookFormatInfo']/method[@name='getShortTitle' and count(parameter)=0]"
		[Register ("getShortTitle", "()Ljava/lang/String;", "GetGetShortTitleHandler:Com.Lorvinix.Datatypes.IBibleBookFormatInfoInvoker, Bindings.SharedResourceDisplay")]
		string ShortTitle { get; }

	}

	[global::Android.Runtime.Register ("com/lorvinix/datatypes/IBibleBookFormatInfo", DoNotGenerateAcw=true)]
	internal class IBibleBookFormatInfoInvoker : global::Java.Lang.Object, IBibleBookFormatInfo {

		internal static readonly JniPeerMembers _members = new JniPeerMembers ("com/lorvinix/datatypes/IBibleBookFormatInfo", typeof (IBibleBookFormatInfoInvoker));

		/// <summary>
		/// Global reference to the Java class of the wrapped instance, not of the interface. Method
		/// IDs are looked up on it and it is released in Dispose.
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

		public static IBibleBookFormatInfo GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IBibleBookFormatInfo> (handle, transfer);
		}

		/// <summary>
		/// Called before the base constructor stores the handle, so an object of the wrong Java
		/// type throws InvalidCastException instead of becoming a peer.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.lorvinix.datatypes.IBibleBookFormatInfo"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing class_ref after deleting it keeps a second Dispose from deleting the same
			// global reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IBibleBookFormatInfoInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference. Promoting it to a global reference keeps
			// it valid across later calls, and the local one is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getLongTitle;
		IntPtr id_getLongTitle;

		static Delegate GetGetLongTitleHandler ()
		{
			// The delegate is created on first request and kept in a static field, so every later
			// request returns the same instance.
			if (cb_getLongTitle == null)
				cb_getLongTitle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLongTitle);
			return cb_getLongTitle;
		}

		static IntPtr n_GetLongTitle (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because native__this belongs to the Java caller. The returned value is
			// a new Java string handed back to Java.
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IBibleBookFormatInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LongTitle);
		}

		public string LongTitle {
			get {
				// The method ID is looked up on first read and then cached per instance in
				// id_getLongTitle.
				if (id_getLongTitle == IntPtr.Zero)
					id_getLongTitle = JNIEnv.GetMethodID (class_ref, "getLongTitle", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getLongTitle), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_getShortTitle;
		IntPtr id_getShortTitle;

		static Delegate GetGetShortTitleHandler ()
		{
			if (cb_getShortTitle == null)
				cb_getShortTitle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetShortTitle);
			return cb_getShortTitle;
		}

		static IntPtr n_GetShortTitle (IntPtr jnienv, IntPtr native__this)
		{
			return JNIEnv.NewString (global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IBibleBookFormatInfo> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ShortTitle);
		}

		public string ShortTitle {
			get {
				// Same lazy lookup as LongTitle, cached in id_getShortTitle.
				if (id_getShortTitle == IntPtr.Zero)
					id_getShortTitle = JNIEnv.GetMethodID (class_ref, "getShortTitle", "()Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getShortTitle), JniHandleOwnership.TransferLocalRef);
			}
		}

	}
}
