/*
 * Lets .NET code call a Java CustomMetadataManager object, and lets Java call back into a managed
 * override of its one method. InitializeSyncClientComponents calls the Java method through JNI and
 * wraps the returned java.util.List as an IList of SyncClientComponents. When Java invokes that
 * method on a managed subclass, the registered handler sends the call to
 * n_InitializeSyncClientComponents, which runs the managed method and hands a list back to Java.
 * The static _members table, named after the Java class, serves every call and the class and type
 * properties.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Lorvinix.Sync.Client;
using Java.Interop;

namespace Com.Lorvinix.Digitallibrary.Custommetadata {
	/// <summary>
	/// <para>Handles the custom metadata functionality.</para>
	/// </summary>
	/// <java-name>
	/// com/lorvinix/digitallibrary/custommetadata/CustomMetadataManager
	/// </java-name>
	[global::Android.Runtime.Register ("com/lorvinix/digitallibrary/custommetadata/CustomMetadataManager", DoNotGenerateAcw=true)]
	public class CustomMetadataManager : global::Java.Lang.Object, global::Com.Lorvinix.Sync.Client.ISyncClientComponentsProvider {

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
		/// Wraps a Java object that already exists; transfer decides whether this peer takes over
		/// the passed reference or leaves it with the caller.
		/// </summary>
		protected CustomMetadataManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static Delegate cb_initializeSyncClientComponents;
#pragma warning disable 0169
		/// <summary>
		/// The first call builds the delegate and stores it in cb_initializeSyncClientComponents;
		/// each later call returns the stored delegate instead of building a new one.
		/// </summary>
		static Delegate GetInitializeSyncClientComponentsHandler ()
		{
			if (cb_initializeSyncClientComponents == null)
				cb_initializeSyncClientComponents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_InitializeSyncClientComponents);
			return cb_initializeSyncClientComponents;
		}

		/// <summary>
		/// Entry point for calls from Java: it finds the peer for native__this without taking
		/// ownership of that reference, runs the possibly overridden managed method, and turns the
		/// list into a new local reference that Java receives as the return value.
		/// </summary>
		static IntPtr n_InitializeSyncClientComponents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lorvinix.Digitallibrary.Custommetadata.CustomMetadataManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.Custommetadata.CustomMetadataManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Lorvinix.Sync.Client.SyncClientComponents>.ToLocalJniHandle (__this.InitializeSyncClientComponents ());
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary.custommetadata']/class[@name='CustomMetadataManager']/method[@name='initializeSyncClientComponents' and count(parameter)=0]"
		[Register ("initializeSyncClientComponents", "()Ljava/util/List;", "GetInitializeSyncClientComponentsHandler")]
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Sync.Client.SyncClientComponents> InitializeSyncClientComponents ()
		{
			const string __id = "initializeSyncClientComponents.()Ljava/util/List;";
			try {
				// Virtual dispatch happens on the Java side, so an override in a Java subclass
				// runs; TransferLocalRef hands the returned local reference over to the list
				// wrapper.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Sync.Client.SyncClientComponents>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/digitallibrary/custommetadata/CustomMetadataManager", typeof (CustomMetadataManager));
		// The following are fields from: com.lorvinix.digitallibrary.custommetadata.CustomMetadataManager

		// Metadata.xml XPath field reference: path="/api/package[@name='com.lorvinix.digitallibrary.custommetadata']/class[@name='CustomMetadataManager']/field[@name='TAGS_DELIMITER']"
		[Register ("TAGS_DELIMITER")]
		public const string TagsDelimiter = ";";

	}
}
