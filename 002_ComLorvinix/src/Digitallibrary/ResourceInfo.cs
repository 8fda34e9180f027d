/*
 * Wraps a Java ResourceInfo object that is built from a numeric record id and a map of
 * ResourceField keys to values. The public constructor turns the .NET dictionary into a Java map,
 * creates the Java object through JNI and binds this peer to it. Each property then calls one Java
 * getter and converts the result into a .NET string, list, dictionary, boxed number or peer
 * object. EnsureGetFieldString, Fields and NeedsRefresh pass straight through to Java. Every call
 * goes through the _members table, which resolves the Java class and looks up method IDs from the
 * name-and-signature strings.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Lorvinix.Datatypes;
using Com.Lorvinix.Digitallibrary;
using Java.Interop;

namespace Com.Lorvinix.Digitallibrary {
	/// <summary>
	/// <para>Information about a resource.</para>
	/// </summary>
	/// <java-name>
	/// com/lorvinix/digitallibrary/ResourceInfo
	/// </java-name>
	[global::Android.Runtime.Register ("com/lorvinix/digitallibrary/ResourceInfo", DoNotGenerateAcw=true)]
	public sealed class ResourceInfo : global::Java.Lang.Object, global::Com.Lorvinix.Digitallibrary.IResourceInfo {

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
		/// The runtime uses this to wrap a Java object that already exists; the class is sealed and
		/// this constructor is internal, so outside code either uses the public constructor or
		/// receives instances from Java.
		/// </summary>
		internal ResourceInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/constructor[@name='ResourceInfo' and count(parameter)=2 and parameter[1][@type='long'] and parameter[2][@type='java.util.Map&lt;com.lorvinix.digitallibrary.ResourceField, com.lorvinix.utility.object.Any&gt;']"
		[Register (".ctor", "(JLjava/util/Map;)V", "")]
		public unsafe ResourceInfo (long nRecordId, global::System.Collections.Generic.IDictionary<global::Com.Lorvinix.Digitallibrary.ResourceField, global::Java.Lang.Object> dictValues) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If this peer already holds a Java handle, the body returns here, so a second Java
			// object is not created and bound.
			if (Handle != IntPtr.Zero)
				return;

			// The dictionary becomes a temporary Java map reference that lives only for the
			// duration of the construction call.
			IntPtr native_dictValues = global::Android.Runtime.JavaDictionary<global::Com.Lorvinix.Digitallibrary.ResourceField, global::Java.Lang.Object>.ToLocalJniHandle (dictValues);
			try {
				// The two arguments follow the order of the JNI signature: a long (J) first, then
				// a java.util.Map.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (nRecordId);
				__args [1] = new JniArgumentValue (native_dictValues);
				// StartCreateInstance returns the new Java object's local reference, SetHandle
				// binds this peer to it and takes over that reference, and FinishCreateInstance
				// completes construction; FinishCreateInstance receives this peer, so the handle
				// has to be set before it runs.
				var __r = _members.InstanceMethods.StartCreateInstance ("(JLjava/util/Map;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(JLjava/util/Map;)V", this, __args);
			} finally {
				// Runs on every path, including a throwing constructor, so the temporary map
				// reference is always released.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_dictValues);
			}
		}

		public unsafe string AbbreviatedTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getAbbreviatedTitle']"
			[Register ("getAbbreviatedTitle", "()Ljava/lang/String;", "GetGetAbbreviatedTitleHandler")]
			get {
				// Calls getAbbreviatedTitle and copies the Java string into a .NET string; with
				// TransferLocalRef, GetString also releases the local reference, and a null Java
				// result becomes null.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getAbbreviatedTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::System.Collections.Generic.IList<string> Authors {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getAuthors']"
			[Register ("getAuthors", "()Ljava/util/List;", "GetGetAuthorsHandler")]
			get {
				const string __id = "getAuthors.()Ljava/util/List;";
				// The returned java.util.List is wrapped rather than copied, so reads and changes
				// made through the JavaList act on the list that Java returned.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string BestSeriesTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getBestSeriesTitle']"
			[Register ("getBestSeriesTitle", "()Ljava/lang/String;", "GetGetBestSeriesTitleHandler")]
			get {
				// Every read is a fresh JNI call; no value is kept on the .NET side between reads.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getBestSeriesTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Copyright {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getCopyright']"
			[Register ("getCopyright", "()Ljava/lang/String;", "GetGetCopyrightHandler")]
			get {
				// The method string pairs the Java name with its JNI signature, here no arguments
				// and a java.lang.String result, and _members uses it to find the method ID.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getCopyright.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string CustomAbbreviatedTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getCustomAbbreviatedTitle']"
			[Register ("getCustomAbbreviatedTitle", "()Ljava/lang/String;", "GetGetCustomAbbreviatedTitleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getCustomAbbreviatedTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string CustomTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getCustomTitle']"
			[Register ("getCustomTitle", "()Ljava/lang/String;", "GetGetCustomTitleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getCustomTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Description {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getDescription']"
			[Register ("getDescription", "()Ljava/lang/String;", "GetGetDescriptionHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getDescription.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::System.Collections.Generic.IDictionary<global::Com.Lorvinix.Digitallibrary.ResourceField, global::Java.Lang.Object> DictValues {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getDictValues']"
			[Register ("getDictValues", "()Ljava/util/Map;", "GetGetDictValuesHandler")]
			get {
				// Wraps the returned java.util.Map as a JavaDictionary keyed by ResourceField
				// peers; values arrive as plain Java.Lang.Object, so callers have to cast or
				// convert each one themselves.
				return global::Android.Runtime.JavaDictionary<global::Com.Lorvinix.Digitallibrary.ResourceField, global::Java.Lang.Object>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getDictValues.()Ljava/util/Map;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Com.Lorvinix.Digitallibrary.DownloadState DownloadState {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getDownloadState']"
			[Register ("getDownloadState", "()Lcom/lorvinix/digitallibrary/DownloadState;", "GetGetDownloadStateHandler")]
			get {
				// GetObject returns the managed peer for the returned Java object, creating one if
				// none exists yet, and returns null when Java returns null.
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.DownloadState> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getDownloadState.()Lcom/lorvinix/digitallibrary/DownloadState;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Languages {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getLanguages']"
			[Register ("getLanguages", "()Ljava/lang/String;", "GetGetLanguagesHandler")]
			get {
				// Languages comes back as one string, not as a list; this code does not split it.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getLanguages.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Java.Lang.Double Rating {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getRating']"
			[Register ("getRating", "()Ljava/lang/Double;", "GetGetRatingHandler")]
			get {
				// The Java return type is a boxed java.lang.Double, so the property can be null
				// where a primitive double could not.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Double> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getRating.()Ljava/lang/Double;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe long RecordId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getRecordId']"
			[Register ("getRecordId", "()J", "GetGetRecordIdHandler")]
			get {
				// Signature ()J returns a primitive long, so the value comes back directly with no
				// reference to convert or release.
				return _members.InstanceMethods.InvokeAbstractInt64Method ("getRecordId.()J", this, null);
			}
		}

		public unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference> ReferenceSupersets {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getReferenceSupersets']"
			[Register ("getReferenceSupersets", "()Ljava/util/List;", "GetGetReferenceSupersetsHandler")]
			get {
				// Elements are typed as the IDataTypeReference interface; the list wrapper turns
				// each Java element into a peer as it is read.
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IDataTypeReference>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getReferenceSupersets.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::Java.Net.URI ResourceFileUri {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getResourceFileUri']"
			[Register ("getResourceFileUri", "()Ljava/net/URI;", "GetGetResourceFileUriHandler")]
			get {
				// Returns a Java URI peer, not a System.Uri; ResourceFileUrl is a separate Java
				// getter that returns a string, and this code derives neither value from the
				// other.
				return global::Java.Lang.Object.GetObject<global::Java.Net.URI> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getResourceFileUri.()Ljava/net/URI;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string ResourceFileUrl {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getResourceFileUrl']"
			[Register ("getResourceFileUrl", "()Ljava/lang/String;", "GetGetResourceFileUrlHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getResourceFileUrl.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string ResourceId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getResourceId']"
			[Register ("getResourceId", "()Ljava/lang/String;", "GetGetResourceIdHandler")]
			get {
				// A string identifier that is separate from the numeric RecordId passed to the
				// constructor.
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getResourceId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Series {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getSeries']"
			[Register ("getSeries", "()Ljava/lang/String;", "GetGetSeriesHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getSeries.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string SortTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getSortTitle']"
			[Register ("getSortTitle", "()Ljava/lang/String;", "GetGetSortTitleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getSortTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::System.Collections.Generic.IList<string> SupportedPlatforms {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getSupportedPlatforms']"
			[Register ("getSupportedPlatforms", "()Ljava/util/List;", "GetGetSupportedPlatformsHandler")]
			get {
				const string __id = "getSupportedPlatforms.()Ljava/util/List;";
				// Each element is converted from a Java string only when it is read from the
				// wrapper.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Title {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getTitle']"
			[Register ("getTitle", "()Ljava/lang/String;", "GetGetTitleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::System.Collections.Generic.IList<string> Traits {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getTraits']"
			[Register ("getTraits", "()Ljava/util/List;", "GetGetTraitsHandler")]
			get {
				const string __id = "getTraits.()Ljava/util/List;";
				// As with Authors and SupportedPlatforms, the __id constant only holds the method
				// name and signature used to find the method.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Type {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getType']"
			[Register ("getType", "()Ljava/lang/String;", "GetGetTypeHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getType.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string UserSeriesSortTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getUserSeriesSortTitle']"
			[Register ("getUserSeriesSortTitle", "()Ljava/lang/String;", "GetGetUserSeriesSortTitleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getUserSeriesSortTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string UserSeriesTitle {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getUserSeriesTitle']"
			[Register ("getUserSeriesTitle", "()Ljava/lang/String;", "GetGetUserSeriesTitleHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getUserSeriesTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe global::System.Collections.Generic.IList<string> UserTags {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getUserTags']"
			[Register ("getUserTags", "()Ljava/util/List;", "GetGetUserTagsHandler")]
			get {
				const string __id = "getUserTags.()Ljava/util/List;";
				// A null Java list gives null here rather than an empty list, so callers should
				// check before they enumerate it.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public unsafe string Version {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='getVersion']"
			[Register ("getVersion", "()Ljava/lang/String;", "GetGetVersionHandler")]
			get {
				return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod ("getVersion.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='ensureGetFieldString' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.lorvinix.digitallibrary.ResourceField'] and parameter[3][@type='boolean']]"
		[Register ("ensureGetFieldString", "(Ljava/lang/String;Lcom/lorvinix/digitallibrary/ResourceField;Z)Ljava/lang/String;", "")]
		public static unsafe string EnsureGetFieldString (string resourceId, global::Com.Lorvinix.Digitallibrary.ResourceField stringField, bool shouldThrow)
		{
			// Static Java call: resourceId becomes a new Java string, a null stringField is passed
			// as a null reference, and shouldThrow goes across as a JNI boolean.
			IntPtr native_resourceId = global::Android.Runtime.JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_resourceId);
				__args [1] = new JniArgumentValue (stringField == null ? IntPtr.Zero : ((global::Java.Lang.Object) stringField).Handle);
				__args [2] = new JniArgumentValue (shouldThrow);
				var __rm = _members.StaticMethods.InvokeObjectMethod ("ensureGetFieldString.(Ljava/lang/String;Lcom/lorvinix/digitallibrary/ResourceField;Z)Ljava/lang/String;", __args);
				// GetString releases the result's local reference; the temporary resourceId string
				// is released in the finally block even if the Java call throws.
				return JNIEnv.GetString (__rm.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='fields' and count(parameter)=0]"
		[Register ("fields", "()Lcom/lorvinix/digitallibrary/ResourceFieldSet;", "")]
		public unsafe global::Com.Lorvinix.Digitallibrary.ResourceFieldSet Fields ()
		{
			// Returns the peer for the ResourceFieldSet that the Java fields() method gives back,
			// or null if Java returns null.
			return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.ResourceFieldSet> (_members.InstanceMethods.InvokeAbstractObjectMethod ("fields.()Lcom/lorvinix/digitallibrary/ResourceFieldSet;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='ResourceInfo']/method[@name='needsRefresh' and count(parameter)=0]"
		[Register ("needsRefresh", "()Z", "")]
		public unsafe bool NeedsRefresh ()
		{
			// Signature ()Z yields a primitive boolean that is returned as is, with no conversion
			// step.
			return _members.InstanceMethods.InvokeAbstractBooleanMethod ("needsRefresh.()Z", this, null);
		}

		/// <summary>
		/// Named after the JNI class; every member above finds its Java method through this table,
		/// so the name has to match the Java class exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/digitallibrary/ResourceInfo", typeof (ResourceInfo));
	}
}
