using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Digitallibrary
{

	/// <java-name>
	/// com/lorvinix/digitallibrary/LibraryCatalog
	/// </java-name>
	[global::Android.Runtime.Register ("com/lorvinix/digitallibrary/LibraryCatalog", DoNotGenerateAcw=true)]
	#if NET
	public sealed class LibraryCatalog : global::Java.Lang.Object, global::Com.Lorvinix.Digitallibrary.ILibraryCatalog {
	#else
	public sealed class LibraryCatalog : global::Java.Lang.Object, global::Com.Lorvinix.Digitallibrary.ILibraryCatalog {
	#endif

		internal static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/lorvinix/digitallibrary/LibraryCatalog", typeof (LibraryCatalog));

		internal static new IntPtr class_ref {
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

		internal LibraryCatalog (IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <java-name>
		/// &lt;init&gt;
		/// </java-name>
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe LibraryCatalog () : base (IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			
			global::Java.Interop.JniObjectReference o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
			SetHandle (o.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <java-name>
		/// getAllResourceIdsAndMetadataVersions
		/// </java-name>
		public unsafe global::System.Collections.Generic.IDictionary<string, string> AllResourceIdsAndMetadataVersions {
			[global::Android.Runtime.Register ("getAllResourceIdsAndMetadataVersions", "()Ljava/util/Map;", "GetGetAllResourceIdsAndMetadataVersionsHandler")]
			get {
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getAllResourceIdsAndMetadataVersions.()Ljava/util/Map;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getDevotionalResourceInfos
		/// </java-name>
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.ResourceInfo> DevotionalResourceInfos {
			[global::Android.Runtime.Register ("getDevotionalResourceInfos", "()Ljava/util/List;", "GetGetDevotionalResourceInfosHandler")]
			get {
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.ResourceInfo>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getDevotionalResourceInfos.()Ljava/util/List;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getEmbeddedResourceIds
		/// </java-name>
		public unsafe global::System.Collections.Generic.IList<string> EmbeddedResourceIds {
			[global::Android.Runtime.Register ("getEmbeddedResourceIds", "()Ljava/util/List;", "GetGetEmbeddedResourceIdsHandler")]
			get {
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getEmbeddedResourceIds.()Ljava/util/List;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getFirstBible
		/// </java-name>
		public unsafe string FirstBible {
			[global::Android.Runtime.Register ("getFirstBible", "()Ljava/lang/String;", "GetGetFirstBibleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getFirstBible.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getFirstLocalResource
		/// </java-name>
		public unsafe string FirstLocalResource {
			[global::Android.Runtime.Register ("getFirstLocalResource", "()Ljava/lang/String;", "GetGetFirstLocalResourceHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getFirstLocalResource.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getFirstResource
		/// </java-name>
		public unsafe string FirstResource {
			[global::Android.Runtime.Register ("getFirstResource", "()Ljava/lang/String;", "GetGetFirstResourceHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getFirstResource.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// hasCourseWare
		/// </java-name>
		public unsafe bool HasCourseWare {
			[global::Android.Runtime.Register ("hasCourseWare", "()Z", "GetHasCourseWareHandler")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("hasCourseWare.()Z", this, null);
			}
		}

		/// <java-name>
		/// isUpdating
		/// </java-name>
		public unsafe bool IsUpdating {
			[global::Android.Runtime.Register ("isUpdating", "()Z", "GetIsUpdatingHandler")]
			get {
				return _members.InstanceMethods.InvokeAbstractBooleanMethod ("isUpdating.()Z", this, null);
			}
		}

		/// <java-name>
		/// getLectionaryResourceInfos
		/// </java-name>
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.ResourceInfo> LectionaryResourceInfos {
			[global::Android.Runtime.Register ("getLectionaryResourceInfos", "()Ljava/util/List;", "GetGetLectionaryResourceInfosHandler")]
			get {
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.ResourceInfo>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getLectionaryResourceInfos.()Ljava/util/List;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getMostRecentlyUsedCommentary
		/// </java-name>
		public unsafe string MostRecentlyUsedCommentary {
			[global::Android.Runtime.Register ("getMostRecentlyUsedCommentary", "()Ljava/lang/String;", "GetGetMostRecentlyUsedCommentaryHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getMostRecentlyUsedCommentary.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getMostRecentlyUsedStudyBible
		/// </java-name>
		public unsafe string MostRecentlyUsedStudyBible {
			[global::Android.Runtime.Register ("getMostRecentlyUsedStudyBible", "()Ljava/lang/String;", "GetGetMostRecentlyUsedStudyBibleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getMostRecentlyUsedStudyBible.()Ljava/lang/String;", this, null).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <java-name>
		/// getResourceCount
		/// </java-name>
		public unsafe int ResourceCount {
			[global::Android.Runtime.Register ("getResourceCount", "()I", "GetGetResourceCountHandler")]
			get {
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getResourceCount.()I", this, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/field[@name='ACTION_RESOURCE_DOWNLOAD_STATE_CHANGED']"
		[global::Android.Runtime.Register ("ACTION_RESOURCE_DOWNLOAD_STATE_CHANGED")]
		public const string ActionResourceDownloadStateChanged = "LibraryCatalog.ACTION_RESOURCE_DOWNLOAD_STATE_CHANGED";
		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/field[@name='EXTRA_DOWNLOAD_STATE']"
		[global::Android.Runtime.Register ("EXTRA_DOWNLOAD_STATE")]
		public const string ExtraDownloadState = "LibraryCatalog.EXTRA_DOWNLOAD_STATE";
		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/field[@name='EXTRA_RESOURCE_ID']"
		[global::Android.Runtime.Register ("EXTRA_RESOURCE_ID")]
		public const string ExtraResourceId = "LibraryCatalog.EXTRA_RESOURCE_ID";

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='createResourceInfoFromRecord' and count(parameter)=2 and parameter[1][@type='android.database.Cursor'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("createResourceInfoFromRecord", "(Landroid/database/Cursor;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Lcom/lorvinix/digitallibrary/ResourceInfo;", "")]
		public static unsafe global::Com.Lorvinix.Digitallibrary.ResourceInfo CreateResourceInfoFromRecord (global::Android.Database.ICursor cursor, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "createResourceInfoFromRecord.(Landroid/database/Cursor;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Lcom/lorvinix/digitallibrary/ResourceInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (cursor == null ? IntPtr.Zero : ((global::Java.Lang.Object) cursor).Handle);
				__args [1] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.ResourceInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='deleteCustomMetadataItemWithId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("deleteCustomMetadataItemWithId", "(Ljava/lang/String;)V", "")]
		public unsafe void DeleteCustomMetadataItemWithId (string resourceId)
		{
			const string __id = "deleteCustomMetadataItemWithId.(Ljava/lang/String;)V";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='ensureResourceInLibrary' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.lorvinix.utility.WorkState']]"
		[global::Android.Runtime.Register ("ensureResourceInLibrary", "(Ljava/lang/String;Lcom/lorvinix/utility/WorkState;)Ljava/lang/String;", "")]
		public unsafe string EnsureResourceInLibrary (string resourceId, global::Com.Lorvinix.Utility.WorkState state)
		{
			const string __id = "ensureResourceInLibrary.(Ljava/lang/String;Lcom/lorvinix/utility/WorkState;)Ljava/lang/String;";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (state == null ? IntPtr.Zero : ((global::Java.Lang.Object) state).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getAlternateResourceIdForUri' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getAlternateResourceIdForUri", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public unsafe string GetAlternateResourceIdForUri (string resourceId)
		{
			const string __id = "getAlternateResourceIdForUri.(Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getAssociatedMediaResourceInfos' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getAssociatedMediaResourceInfos", "(Ljava/lang/String;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.ResourceInfo> GetAssociatedMediaResourceInfos (string associatedMediaName, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getAssociatedMediaResourceInfos.(Ljava/lang/String;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;";
			IntPtr native_associatedMediaName = JNIEnv.NewString (associatedMediaName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_associatedMediaName);
				__args [1] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.ResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_associatedMediaName);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getAudioInfos' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getAudioInfos", "(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.ResourceInfo> GetAudioInfos (global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getAudioInfos.(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.ResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getAudioSourceResourceIds' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getAudioSourceResourceIds", "(Ljava/lang/String;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<string> GetAudioSourceResourceIds (string targetId)
		{
			const string __id = "getAudioSourceResourceIds.(Ljava/lang/String;)Ljava/util/List;";
			IntPtr native_targetId = JNIEnv.NewString (targetId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_targetId);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_targetId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getDownloadableRecordsCount' and count(parameter)=3 and parameter[1][@type='java.util.EnumSet'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.util.List']]"
		[global::Android.Runtime.Register ("getDownloadableRecordsCount", "(Ljava/util/EnumSet;Ljava/lang/String;Ljava/util/List;)I", "")]
		public unsafe int GetDownloadableRecordsCount (global::Java.Util.EnumSet downloadStates, string filter, global::System.Collections.Generic.IList<string> resourceIdFilter)
		{
			const string __id = "getDownloadableRecordsCount.(Ljava/util/EnumSet;Ljava/lang/String;Ljava/util/List;)I";
			IntPtr native_filter = JNIEnv.NewString (filter);
			IntPtr native_resourceIdFilter = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (resourceIdFilter);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (downloadStates == null ? IntPtr.Zero : ((global::Java.Lang.Object) downloadStates).Handle);
				__args [1] = new JniArgumentValue (native_filter);
				__args [2] = new JniArgumentValue (native_resourceIdFilter);
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_filter);
				JNIEnv.DeleteLocalRef (native_resourceIdFilter);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getDownloadedBibles' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getDownloadedBibles", "(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Landroid/database/Cursor;", "")]
		public unsafe global::Android.Database.ICursor GetDownloadedBibles (global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getDownloadedBibles.(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Landroid/database/Cursor;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Database.ICursor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getDownloadedResources' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getDownloadedResources", "(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Landroid/database/Cursor;", "")]
		public unsafe global::Android.Database.ICursor GetDownloadedResources (global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getDownloadedResources.(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Landroid/database/Cursor;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Database.ICursor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getFirstResourceOfType' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.CommonResourceType']]"
		[global::Android.Runtime.Register ("getFirstResourceOfType", "(Lcom/lorvinix/digitallibrary/CommonResourceType;)Ljava/lang/String;", "")]
		public unsafe string GetFirstResourceOfType (global::Com.Lorvinix.Digitallibrary.CommonResourceType resourceType)
		{
			const string __id = "getFirstResourceOfType.(Lcom/lorvinix/digitallibrary/CommonResourceType;)Ljava/lang/String;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (resourceType == null ? IntPtr.Zero : ((global::Java.Lang.Object) resourceType).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getGroupedSortRecords' and count(parameter)=2 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceField'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getGroupedSortRecords", "(Lcom/lorvinix/digitallibrary/ResourceField;Ljava/lang/String;)Landroid/database/Cursor;", "")]
		public unsafe global::Android.Database.ICursor GetGroupedSortRecords (global::Com.Lorvinix.Digitallibrary.ResourceField field, string filterText)
		{
			const string __id = "getGroupedSortRecords.(Lcom/lorvinix/digitallibrary/ResourceField;Ljava/lang/String;)Landroid/database/Cursor;";
			IntPtr native_filterText = JNIEnv.NewString (filterText);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (field == null ? IntPtr.Zero : ((global::Java.Lang.Object) field).Handle);
				__args [1] = new JniArgumentValue (native_filterText);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Database.ICursor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_filterText);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getHighestPriorityLocalResource' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getHighestPriorityLocalResource", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public unsafe string GetHighestPriorityLocalResource (string dataTypeName)
		{
			const string __id = "getHighestPriorityLocalResource.(Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_dataTypeName = JNIEnv.NewString (dataTypeName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_dataTypeName);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_dataTypeName);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getInfoForResourcesWithType' and count(parameter)=2 and parameter[1][@type='com.lorvinix.digitallibrary.CommonResourceType'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getInfoForResourcesWithType", "(Lcom/lorvinix/digitallibrary/CommonResourceType;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.IResourceInfo> GetInfoForResourcesWithType (global::Com.Lorvinix.Digitallibrary.CommonResourceType resourceType, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getInfoForResourcesWithType.(Lcom/lorvinix/digitallibrary/CommonResourceType;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (resourceType == null ? IntPtr.Zero : ((global::Java.Lang.Object) resourceType).Handle);
				__args [1] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.IResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getLocalResourceInfos' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getLocalResourceInfos", "(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.IResourceInfo> GetLocalResourceInfos (global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getLocalResourceInfos.(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.IResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getMilestoneDataTypes' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getMilestoneDataTypes", "(Ljava/lang/String;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<string> GetMilestoneDataTypes (string resourceId)
		{
			const string __id = "getMilestoneDataTypes.(Ljava/lang/String;)Ljava/util/List;";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getMilestoneIndexInfos' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getMilestoneIndexInfos", "(Ljava/lang/String;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.ResourceMilestoneIndexInfo> GetMilestoneIndexInfos (string resourceId)
		{
			const string __id = "getMilestoneIndexInfos.(Ljava/lang/String;)Ljava/util/List;";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.ResourceMilestoneIndexInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getPreferredBibleCandidates' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getPreferredBibleCandidates", "(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Landroid/database/Cursor;", "")]
		public unsafe global::Android.Database.ICursor GetPreferredBibleCandidates (global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getPreferredBibleCandidates.(Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Landroid/database/Cursor;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Database.ICursor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getPreferredBibleCandidates' and count(parameter)=2 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceFieldSet'] and parameter[2][@type='com.lorvinix.utility.IWorkState']]"
		[global::Android.Runtime.Register ("getPreferredBibleCandidates", "(Lcom/lorvinix/digitallibrary/ResourceFieldSet;Lcom/lorvinix/utility/IWorkState;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.IResourceInfo> GetPreferredBibleCandidates (global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields, global::Com.Lorvinix.Utility.IWorkState workState)
		{
			const string __id = "getPreferredBibleCandidates.(Lcom/lorvinix/digitallibrary/ResourceFieldSet;Lcom/lorvinix/utility/IWorkState;)Ljava/util/List;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				__args [1] = new JniArgumentValue (workState == null ? IntPtr.Zero : ((global::Java.Lang.Object) workState).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.IResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getResourceIdsAndVersions' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[global::Android.Runtime.Register ("getResourceIdsAndVersions", "(Ljava/util/List;)Ljava/util/Map;", "")]
		public unsafe global::System.Collections.Generic.IDictionary<string, string> GetResourceIdsAndVersions (global::System.Collections.Generic.IList<string> resourceIds)
		{
			const string __id = "getResourceIdsAndVersions.(Ljava/util/List;)Ljava/util/Map;";
			IntPtr native_resourceIds = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (resourceIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceIds);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceIds);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getResourceIdsMatchingQuery' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='com.lorvinix.utility.IWorkState']]"
		[global::Android.Runtime.Register ("getResourceIdsMatchingQuery", "(Ljava/lang/String;ILcom/lorvinix/utility/IWorkState;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<string> GetResourceIdsMatchingQuery (string query, int limit, global::Com.Lorvinix.Utility.IWorkState workState)
		{
			const string __id = "getResourceIdsMatchingQuery.(Ljava/lang/String;ILcom/lorvinix/utility/IWorkState;)Ljava/util/List;";
			IntPtr native_query = JNIEnv.NewString (query);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_query);
				__args [1] = new JniArgumentValue (limit);
				__args [2] = new JniArgumentValue (workState == null ? IntPtr.Zero : ((global::Java.Lang.Object) workState).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_query);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getResourceInfo' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getResourceInfo", "(Ljava/lang/String;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Lcom/lorvinix/digitallibrary/ResourceInfo;", "")]
		public unsafe global::Com.Lorvinix.Digitallibrary.IResourceInfo GetResourceInfo (string resourceId, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getResourceInfo.(Ljava/lang/String;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Lcom/lorvinix/digitallibrary/ResourceInfo;";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.IResourceInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getResourceInfo' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getResourceInfo", "(JLcom/lorvinix/digitallibrary/ResourceFieldSet;)Lcom/lorvinix/digitallibrary/ResourceInfo;", "")]
		public unsafe global::Com.Lorvinix.Digitallibrary.IResourceInfo GetResourceInfo (long recordId, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getResourceInfo.(JLcom/lorvinix/digitallibrary/ResourceFieldSet;)Lcom/lorvinix/digitallibrary/ResourceInfo;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (recordId);
				__args [1] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.IResourceInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getResourceInfos' and count(parameter)=5 and parameter[1][@type='java.util.EnumSet'] and parameter[2][@type='boolean'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.util.List'] and parameter[5][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getResourceInfos", "(Ljava/util/EnumSet;ZLjava/lang/String;Ljava/util/List;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.IResourceInfo> GetResourceInfos (global::Java.Util.EnumSet downloadStates, bool downloadableOnly, string filter, global::System.Collections.Generic.IList<string> resourceIdFilter, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getResourceInfos.(Ljava/util/EnumSet;ZLjava/lang/String;Ljava/util/List;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;";
			IntPtr native_filter = JNIEnv.NewString (filter);
			IntPtr native_resourceIdFilter = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (resourceIdFilter);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (downloadStates == null ? IntPtr.Zero : ((global::Java.Lang.Object) downloadStates).Handle);
				__args [1] = new JniArgumentValue (downloadableOnly);
				__args [2] = new JniArgumentValue (native_filter);
				__args [3] = new JniArgumentValue (native_resourceIdFilter);
				__args [4] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.IResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_filter);
				JNIEnv.DeleteLocalRef (native_resourceIdFilter);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getResourceInfos' and count(parameter)=2 and parameter[1][@type='java.util.List'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getResourceInfos", "(Ljava/util/List;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.IResourceInfo> GetResourceInfos (global::System.Collections.Generic.IList<global::Java.Lang.Long> recordIds, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getResourceInfos.(Ljava/util/List;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;";
			IntPtr native_recordIds = global::Android.Runtime.JavaList<global::Java.Lang.Long>.ToLocalJniHandle (recordIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_recordIds);
				__args [1] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.IResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_recordIds);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getResourceInfosForResourceIds' and count(parameter)=2 and parameter[1][@type='java.util.List'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceFieldSet']]"
		[global::Android.Runtime.Register ("getResourceInfosForResourceIds", "(Ljava/util/List;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Digitallibrary.IResourceInfo> GetResourceInfosForResourceIds (global::System.Collections.Generic.IList<string> resourceIds, global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields)
		{
			const string __id = "getResourceInfosForResourceIds.(Ljava/util/List;Lcom/lorvinix/digitallibrary/ResourceFieldSet;)Ljava/util/List;";
			IntPtr native_resourceIds = global::Android.Runtime.JavaList<string>.ToLocalJniHandle (resourceIds);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceIds);
				__args [1] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Digitallibrary.IResourceInfo>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceIds);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='getTypesByPriority' and count(parameter)=2 and parameter[1][@type='com.lorvinix.digitallibrary.ResourceFieldSet'] and parameter[2][@type='com.lorvinix.digitallibrary.CommonResourceType...']]"
		[global::Android.Runtime.Register ("getTypesByPriority", "(Lcom/lorvinix/digitallibrary/ResourceFieldSet;[Lcom/lorvinix/digitallibrary/CommonResourceType;)Landroid/database/Cursor;", "")]
		public unsafe global::Android.Database.ICursor GetTypesByPriority (global::Com.Lorvinix.Digitallibrary.ResourceFieldSet fields, params global::Com.Lorvinix.Digitallibrary.CommonResourceType[] resourceTypes)
		{
			const string __id = "getTypesByPriority.(Lcom/lorvinix/digitallibrary/ResourceFieldSet;[Lcom/lorvinix/digitallibrary/CommonResourceType;)Landroid/database/Cursor;";
			IntPtr native_resourceTypes = JNIEnv.NewArray (resourceTypes);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
				__args [1] = new JniArgumentValue (native_resourceTypes);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Database.ICursor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				if (resourceTypes != null) {
					JNIEnv.CopyArray (native_resourceTypes, resourceTypes);
					JNIEnv.DeleteLocalRef (native_resourceTypes);
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='hasBibleMilestones' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("hasBibleMilestones", "(Ljava/lang/String;)Z", "")]
		public unsafe bool HasBibleMilestones (string resourceId)
		{
			const string __id = "hasBibleMilestones.(Ljava/lang/String;)Z";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='initialize' and count(parameter)=0]"
		[global::Android.Runtime.Register ("initialize", "()V", "")]
		public unsafe void Initialize ()
		{
			const string __id = "initialize.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='isEmbeddedResource' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("isEmbeddedResource", "(Ljava/lang/String;)Z", "")]
		public unsafe bool IsEmbeddedResource (string resourceId)
		{
			const string __id = "isEmbeddedResource.(Ljava/lang/String;)Z";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='isRecognizedResourceId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("isRecognizedResourceId", "(Ljava/lang/String;)Z", "")]
		public unsafe bool IsRecognizedResourceId (string resourceId)
		{
			const string __id = "isRecognizedResourceId.(Ljava/lang/String;)Z";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='isResourceLocal' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("isResourceLocal", "(Ljava/lang/String;)Z", "")]
		public unsafe bool IsResourceLocal (string resourceId)
		{
			const string __id = "isResourceLocal.(Ljava/lang/String;)Z";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='isResourceOfType' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.CommonResourceType']]"
		[global::Android.Runtime.Register ("isResourceOfType", "(Lcom/lorvinix/digitallibrary/CommonResourceType;)Z", "")]
		public unsafe bool IsResourceOfType (global::Com.Lorvinix.Digitallibrary.CommonResourceType resourceType)
		{
			const string __id = "isResourceOfType.(Lcom/lorvinix/digitallibrary/CommonResourceType;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (resourceType == null ? IntPtr.Zero : ((global::Java.Lang.Object) resourceType).Handle);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='manuallyUpdateResourceAndLicense' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.lorvinix.utility.WorkState']]"
		[global::Android.Runtime.Register ("manuallyUpdateResourceAndLicense", "(Ljava/lang/String;Lcom/lorvinix/utility/WorkState;)Z", "")]
		public unsafe bool ManuallyUpdateResourceAndLicense (string unNormalizedResourceId, global::Com.Lorvinix.Utility.WorkState state)
		{
			const string __id = "manuallyUpdateResourceAndLicense.(Ljava/lang/String;Lcom/lorvinix/utility/WorkState;)Z";
			IntPtr native_unNormalizedResourceId = JNIEnv.NewString (unNormalizedResourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_unNormalizedResourceId);
				__args [1] = new JniArgumentValue (state == null ? IntPtr.Zero : ((global::Java.Lang.Object) state).Handle);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_unNormalizedResourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='needsUpgrade' and count(parameter)=0]"
		[global::Android.Runtime.Register ("needsUpgrade", "()Z", "")]
		public unsafe bool NeedsUpgrade ()
		{
			const string __id = "needsUpgrade.()Z";
			return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='normalizeResourceId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("normalizeResourceId", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public unsafe string NormalizeResourceId (string resourceId)
		{
			const string __id = "normalizeResourceId.(Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='normalizeToActualResourceId' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("normalizeToActualResourceId", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public unsafe string NormalizeToActualResourceId (string resourceId)
		{
			const string __id = "normalizeToActualResourceId.(Ljava/lang/String;)Ljava/lang/String;";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='optimizeDatabase' and count(parameter)=0]"
		[global::Android.Runtime.Register ("optimizeDatabase", "()V", "")]
		public unsafe void OptimizeDatabase ()
		{
			const string __id = "optimizeDatabase.()V";
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='parseResourceVersion' and count(parameter)=1 and parameter[1][@type='java.net.URI']]"
		[global::Android.Runtime.Register ("parseResourceVersion", "(Ljava/net/URI;)Ljava/lang/String;", "")]
		public static unsafe string ParseResourceVersion (global::Java.Net.URI resourceFileUri)
		{
			const string __id = "parseResourceVersion.(Ljava/net/URI;)Ljava/lang/String;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (resourceFileUri == null ? IntPtr.Zero : ((global::Java.Lang.Object) resourceFileUri).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='runUpgrades' and count(parameter)=2 and parameter[1][@type='com.lorvinix.utility.RunnableOfT'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("runUpgrades", "(Lcom/lorvinix/utility/RunnableOfT;I)V", "")]
		public unsafe void RunUpgrades (global::Com.Lorvinix.Utility.IRunnableOfT progressPublisher, int maxProgress)
		{
			const string __id = "runUpgrades.(Lcom/lorvinix/utility/RunnableOfT;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (progressPublisher == null ? IntPtr.Zero : ((global::Java.Lang.Object) progressPublisher).Handle);
				__args [1] = new JniArgumentValue (maxProgress);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='setEmbeddedResource' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[global::Android.Runtime.Register ("setEmbeddedResource", "(Ljava/lang/String;Z)V", "")]
		public unsafe void SetEmbeddedResource (string resourceId, bool isEmbedded)
		{
			const string __id = "setEmbeddedResource.(Ljava/lang/String;Z)V";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (isEmbedded);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='setRefreshRecentSortCallback' and count(parameter)=1 and parameter[1][@type='java.lang.Runnable']]"
		[global::Android.Runtime.Register ("setRefreshRecentSortCallback", "(Ljava/lang/Runnable;)V", "")]
		public unsafe void SetRefreshRecentSortCallback (global::Java.Lang.IRunnable refreshRecentSortCallback)
		{
			const string __id = "setRefreshRecentSortCallback.(Ljava/lang/Runnable;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (refreshRecentSortCallback == null ? IntPtr.Zero : ((global::Java.Lang.Object) refreshRecentSortCallback).Handle);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='startUpdatingLibrary' and count(parameter)=0]"
		[global::Android.Runtime.Register ("startUpdatingLibrary", "()Z", "")]
		public unsafe bool StartUpdatingLibrary ()
		{
			const string __id = "startUpdatingLibrary.()Z";
			return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='submitDefaultRecord' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.lorvinix.digitallibrary.web.LanguageSpecificString']]"
		[global::Android.Runtime.Register ("submitDefaultRecord", "(Ljava/lang/String;Lcom/lorvinix/digitallibrary/web/LanguageSpecificString;)Z", "")]
		public unsafe bool SubmitDefaultRecord (string resourceId, global::Com.Lorvinix.Digitallibrary.Web.LanguageSpecificString title)
		{
			const string __id = "submitDefaultRecord.(Ljava/lang/String;Lcom/lorvinix/digitallibrary/web/LanguageSpecificString;)Z";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (title == null ? IntPtr.Zero : ((global::Java.Lang.Object) title).Handle);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LibraryCatalog']/method[@name='tryUninstallResource' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("tryUninstallResource", "(Ljava/lang/String;)Z", "")]
		public unsafe bool TryUninstallResource (string resourceId)
		{
			const string __id = "tryUninstallResource.(Ljava/lang/String;)Z";
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_resourceId);
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

	}
}
