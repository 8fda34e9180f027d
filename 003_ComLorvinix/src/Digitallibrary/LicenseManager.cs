/*
 * Exposes a Java license manager object to managed code: a shared instance from the static
 * Instance property, and members that ask whether features are unlocked, list expiring resource
 * ids, and start or check license updates. Every member forwards to one Java method named by a
 * "name.signature" key through the static _members table, then converts the JNI result into a
 * managed bool, string list or peer object. The constructor is internal, so callers get instances
 * from Instance or from wrapping an existing handle rather than creating Java objects themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Digitallibrary {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']"
	[global::Android.Runtime.Register ("com/lorvinix/digitallibrary/LicenseManager", DoNotGenerateAcw=true)]
	public sealed class LicenseManager : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/field[@name='ACTION_LICENSE_FILE_CHANGED']"
		[Register ("ACTION_LICENSE_FILE_CHANGED")]
		public const string ActionLicenseFileChanged = (string) "LicenseManager.ACTION_LICENSE_FILE_CHANGED";

		/// <summary>
		/// Handle of the Java class, read from _members on each access; ThresholdClass returns the
		/// same handle.
		/// </summary>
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
		/// Only wraps an existing Java object; transfer decides whether this peer takes ownership
		/// of the given reference.
		/// </summary>
		internal LicenseManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public unsafe global::System.Collections.Generic.IList<string> ExpiringResourceIds {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/method[@name='getExpiringResourceIds' and count(parameter)=0]"
			[Register ("getExpiringResourceIds", "()Ljava/util/List;", "GetGetExpiringResourceIdsHandler")]
			get {
				const string __id = "getExpiringResourceIds.()Ljava/util/List;";
				// The returned java.util.List handle is turned into an IList<string>;
				// TransferLocalRef gives the local reference to that result instead of leaving it
				// for the caller to free.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public static unsafe global::Com.Lorvinix.Digitallibrary.LicenseManager Instance {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/method[@name='getInstance' and count(parameter)=0]"
			[Register ("getInstance", "()Lcom/lorvinix/digitallibrary/LicenseManager;", "GetGetInstanceHandler")]
			get {
				const string __id = "getInstance.()Lcom/lorvinix/digitallibrary/LicenseManager;";
				try {
					// Static call with no arguments; GetObject takes over the returned local
					// reference and yields the managed peer for that Java object.
					return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.LicenseManager> (_members.StaticMethods.InvokeObjectMethod (__id, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe bool IsNotesFeatureUnlocked {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/method[@name='isNotesFeatureUnlocked' and count(parameter)=0]"
			[Register ("isNotesFeatureUnlocked", "()Z", "GetIsNotesFeatureUnlockedHandler")]
			get {
				const string __id = "isNotesFeatureUnlocked.()Z";
				try {
					// A null argument pointer matches the empty parameter list in the ()Z
					// signature.
					return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/method[@name='ensureLicensesDownloadedBeforeContinuing' and count(parameter)=0]"
		[Register ("ensureLicensesDownloadedBeforeContinuing", "()V", "")]
		public unsafe void EnsureLicensesDownloadedBeforeContinuing ()
		{
			const string __id = "ensureLicensesDownloadedBeforeContinuing.()V";
			try {
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/method[@name='isFeatureUnlocked' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("isFeatureUnlocked", "(Ljava/lang/String;)Z", "")]
		public unsafe bool IsFeatureUnlocked (string commerceId)
		{
			const string __id = "isFeatureUnlocked.(Ljava/lang/String;)Z";
			// The id is converted to a Java string before the try, so the finally can delete that
			// local reference whether the call returns or throws.
			var native_commerceId = JNIEnv.NewString (commerceId);
			try {
				// The argument block lives on the stack only for this call; its single slot
				// matches the one String parameter in the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_commerceId);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_commerceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/method[@name='licensesUpdatedSinceInstall' and count(parameter)=0]"
		[Register ("licensesUpdatedSinceInstall", "()Z", "")]
		public unsafe bool LicensesUpdatedSinceInstall ()
		{
			const string __id = "licensesUpdatedSinceInstall.()Z";
			try {
				// Returns the boolean the Java method reports; no managed state is read or changed
				// here.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LicenseManager']/method[@name='updateLicensesData' and count(parameter)=0]"
		[Register ("updateLicensesData", "()Z", "")]
		public unsafe bool UpdateLicensesData ()
		{
			const string __id = "updateLicensesData.()Z";
			try {
				// Same pattern as LicensesUpdatedSinceInstall: no arguments, and the Java boolean
				// is returned unchanged.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Declared with new to hide the inherited member table. Every key used above is resolved
		/// against the Java class named here.
		/// </summary>
		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/digitallibrary/LicenseManager", typeof (LicenseManager));
	}
}
