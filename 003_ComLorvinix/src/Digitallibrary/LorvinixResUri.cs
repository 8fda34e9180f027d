/*
 * Gives managed code access to a Java resource URI object. It can be built from an Android Uri, a
 * LorvinixResUriData, a LorvinixUri or a string, and then read back in parts such as resource id,
 * article, headword, position, offset, references and the underlying URIs. Constructors create a
 * new Java object through _members and bind it to this peer. The static TryCreate overloads ask
 * Java for an instance and wrap whatever comes back, and two of them also pass a flexible flag.
 * Each getter calls one Java method by its "name.signature" key and converts the returned local
 * reference to a managed string or peer, releasing the reference as it does so.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Digitallibrary {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']"
	[global::Android.Runtime.Register ("com/lorvinix/digitallibrary/LorvinixResUri", DoNotGenerateAcw=true)]
	public sealed class LorvinixResUri : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/field[@name='SCHEME']"
		[Register ("SCHEME")]
		public const string Scheme = "logosres";

		/// <summary>
		/// Java class handle for this type, read from _members on every access.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Returns the same class handle as class_ref.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists, without running any Java constructor; transfer
		/// decides whether this peer owns the reference.
		/// </summary>
		internal LorvinixResUri (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/constructor[@name='LorvinixResUri' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
		[Register (".ctor", "(Landroid/net/Uri;)V", "")]
		public unsafe LorvinixResUri (global::Android.Net.Uri uri) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call leaves Handle zero, so a non-zero Handle here means this peer is
			// already bound to a Java object and no second object is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null uri is passed to Java as a null reference (IntPtr.Zero) rather than
				// failing on the managed side.
				__args [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
				// Starts creating the Java object for the (Landroid/net/Uri;)V constructor; this
				// signature string must match the Register attribute above.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/net/Uri;)V", ((object) this).GetType (), __args);
				// The handle is bound before FinishCreateInstance, so the peer already refers to
				// the new object when creation completes; TransferLocalRef makes the peer own that
				// local reference.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/net/Uri;)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/constructor[@name='LorvinixResUri' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.LorvinixResUriData']]"
		[Register (".ctor", "(Lcom/lorvinix/digitallibrary/LorvinixResUriData;)V", "")]
		public unsafe LorvinixResUri (global::Com.Lorvinix.Digitallibrary.LorvinixResUriData data) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the Uri constructor: an already bound peer skips creation.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null data argument becomes a Java null; otherwise the wrapper's handle is
				// passed.
				__args [0] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/lorvinix/digitallibrary/LorvinixResUriData;)V", ((object) this).GetType (), __args);
				// Binding happens between the start and finish steps, as in the Uri constructor,
				// with the LorvinixResUriData signature.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/lorvinix/digitallibrary/LorvinixResUriData;)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/constructor[@name='LorvinixResUri' and count(parameter)=1 and parameter[1][@type='com.lorvinix.utility.LorvinixUri']]"
		[Register (".ctor", "(Lcom/lorvinix/utility/LorvinixUri;)V", "")]
		public unsafe LorvinixResUri (global::Com.Lorvinix.Utility.LorvinixUri uri) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard against creating a second Java object for an already bound peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// The LorvinixUri is cast to Java.Lang.Object to read its handle; null becomes a
				// Java null.
				__args [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/lorvinix/utility/LorvinixUri;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/lorvinix/utility/LorvinixUri;)V", this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/constructor[@name='LorvinixResUri' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe LorvinixResUri (string uri) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Same guard as the other constructors.
			if (Handle != IntPtr.Zero)
				return;

			// The string is converted before the try so the finally can release it once the
			// constructor has run or failed.
			var native_uri = JNIEnv.NewString (uri);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_uri);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;)V", ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;)V", this, __args);
			} finally {
				// Only the argument string needs freeing here; the new object's reference now
				// belongs to the peer.
				JNIEnv.DeleteLocalRef (native_uri);
			}
		}

		public unsafe string Article {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getArticle' and count(parameter)=0]"
			[Register ("getArticle", "()Ljava/lang/String;", "GetGetArticleHandler")]
			get {
				const string __id = "getArticle.()Ljava/lang/String;";
				try {
					// GetString turns the returned Java string into a managed string and, with
					// TransferLocalRef, frees the local reference; a Java null comes back as null.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string Headword {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getHeadword' and count(parameter)=0]"
			[Register ("getHeadword", "()Ljava/lang/String;", "GetGetHeadwordHandler")]
			get {
				const string __id = "getHeadword.()Ljava/lang/String;";
				try {
					// Converted the same way as Article, by calling getHeadword.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe global::Com.Lorvinix.Utility.LorvinixUri LorvinixUri {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getLorvinixUri' and count(parameter)=0]"
			[Register ("getLorvinixUri", "()Lcom/lorvinix/utility/LorvinixUri;", "GetGetLorvinixUriHandler")]
			get {
				const string __id = "getLorvinixUri.()Lcom/lorvinix/utility/LorvinixUri;";
				try {
					// GetObject takes over the returned local reference and gives back the managed
					// peer for the LorvinixUri object.
					return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Utility.LorvinixUri> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe global::Java.Lang.Integer Offset {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getOffset' and count(parameter)=0]"
			[Register ("getOffset", "()Ljava/lang/Integer;", "GetGetOffsetHandler")]
			get {
				const string __id = "getOffset.()Ljava/lang/Integer;";
				try {
					// Returned as a boxed java.lang.Integer rather than an int, and that type can
					// hold null, so callers must check it before reading the number.
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe global::Com.Lorvinix.Datatypes.IDataTypeReference OverrideReference {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getOverrideReference' and count(parameter)=0]"
			[Register ("getOverrideReference", "()Lcom/lorvinix/datatypes/IDataTypeReference;", "GetGetOverrideReferenceHandler")]
			get {
				const string __id = "getOverrideReference.()Lcom/lorvinix/datatypes/IDataTypeReference;";
				try {
					// Calls getOverrideReference, a different Java method from getReference, which
					// backs the Reference property below.
					return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IDataTypeReference> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string Position {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getPosition' and count(parameter)=0]"
			[Register ("getPosition", "()Ljava/lang/String;", "GetGetPositionHandler")]
			get {
				const string __id = "getPosition.()Ljava/lang/String;";
				try {
					// Returned as a string, unlike Offset, and passed on without any parsing.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe global::Com.Lorvinix.Datatypes.IDataTypeReference Reference {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getReference' and count(parameter)=0]"
			[Register ("getReference", "()Lcom/lorvinix/datatypes/IDataTypeReference;", "GetGetReferenceHandler")]
			get {
				const string __id = "getReference.()Lcom/lorvinix/datatypes/IDataTypeReference;";
				try {
					// Same conversion as OverrideReference, calling getReference instead.
					return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IDataTypeReference> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe string ResourceId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getResourceId' and count(parameter)=0]"
			[Register ("getResourceId", "()Ljava/lang/String;", "GetGetResourceIdHandler")]
			get {
				const string __id = "getResourceId.()Ljava/lang/String;";
				try {
					// Converted the same way as Article.
					return JNIEnv.GetString (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		public unsafe global::Android.Net.Uri Uri {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='getUri' and count(parameter)=0]"
			[Register ("getUri", "()Landroid/net/Uri;", "GetGetUriHandler")]
			get {
				const string __id = "getUri.()Landroid/net/Uri;";
				try {
					// Wraps the Android Uri returned by getUri, taking over its local reference.
					return global::Java.Lang.Object.GetObject<global::Android.Net.Uri> (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='tryCreate' and count(parameter)=1 and parameter[1][@type='android.net.Uri']]"
		[Register ("tryCreate", "(Landroid/net/Uri;)Lcom/lorvinix/digitallibrary/LorvinixResUri;", "")]
		public static unsafe global::Com.Lorvinix.Digitallibrary.LorvinixResUri TryCreate (global::Android.Net.Uri uri)
		{
			// Unlike the constructors, this static call lets the Java method decide what to
			// return; GetObject wraps the result, so a Java null becomes a managed null.
			const string __id = "tryCreate.(Landroid/net/Uri;)Lcom/lorvinix/digitallibrary/LorvinixResUri;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null uri is passed to Java as a null reference.
				__args [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : ((global::Java.Lang.Object) uri).Handle);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.LorvinixResUri> (_members.StaticMethods.InvokeObjectMethod (__id, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='tryCreate' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.LorvinixResUriData']]"
		[Register ("tryCreate", "(Lcom/lorvinix/digitallibrary/LorvinixResUriData;)Lcom/lorvinix/digitallibrary/LorvinixResUri;", "")]
		public static unsafe global::Com.Lorvinix.Digitallibrary.LorvinixResUri TryCreate (global::Com.Lorvinix.Digitallibrary.LorvinixResUriData data)
		{
			// Same as the Uri overload, but takes a LorvinixResUriData and uses the matching
			// signature key.
			const string __id = "tryCreate.(Lcom/lorvinix/digitallibrary/LorvinixResUriData;)Lcom/lorvinix/digitallibrary/LorvinixResUri;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((data == null) ? IntPtr.Zero : ((global::Java.Lang.Object) data).Handle);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.LorvinixResUri> (_members.StaticMethods.InvokeObjectMethod (__id, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='tryCreate' and count(parameter)=1 and parameter[1][@type='com.lorvinix.utility.LorvinixUri']]"
		[Register ("tryCreate", "(Lcom/lorvinix/utility/LorvinixUri;)Lcom/lorvinix/digitallibrary/LorvinixResUri;", "")]
		public static unsafe global::Com.Lorvinix.Digitallibrary.LorvinixResUri TryCreate (global::Com.Lorvinix.Utility.LorvinixUri uri)
		{
			const string __id = "tryCreate.(Lcom/lorvinix/utility/LorvinixUri;)Lcom/lorvinix/digitallibrary/LorvinixResUri;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Reads the LorvinixUri's Handle directly, without the cast the constructor uses;
				// null still becomes a Java null.
				__args [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : uri.Handle);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.LorvinixResUri> (_members.StaticMethods.InvokeObjectMethod (__id, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='tryCreate' and count(parameter)=2 and parameter[1][@type='com.lorvinix.utility.LorvinixUri'] and parameter[2][@type='boolean']]"
		[Register ("tryCreate", "(Lcom/lorvinix/utility/LorvinixUri;Z)Lcom/lorvinix/digitallibrary/LorvinixResUri;", "")]
		public static unsafe global::Com.Lorvinix.Digitallibrary.LorvinixResUri TryCreate (global::Com.Lorvinix.Utility.LorvinixUri uri, bool flexible)
		{
			const string __id = "tryCreate.(Lcom/lorvinix/utility/LorvinixUri;Z)Lcom/lorvinix/digitallibrary/LorvinixResUri;";
			try {
				// Two slots in signature order: the uri handle, then flexible as the Z (boolean)
				// parameter.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((uri == null) ? IntPtr.Zero : uri.Handle);
				__args [1] = new JniArgumentValue (flexible);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.LorvinixResUri> (_members.StaticMethods.InvokeObjectMethod (__id, __args).Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='tryCreate' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("tryCreate", "(Ljava/lang/String;)Lcom/lorvinix/digitallibrary/LorvinixResUri;", "")]
		public static unsafe global::Com.Lorvinix.Digitallibrary.LorvinixResUri TryCreate (string uri)
		{
			const string __id = "tryCreate.(Ljava/lang/String;)Lcom/lorvinix/digitallibrary/LorvinixResUri;";
			// Converted before the try so the finally below deletes this local reference on every
			// path.
			var native_uri = JNIEnv.NewString (uri);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_uri);
				// The result is held in __rm before wrapping; the returned local reference passes
				// to GetObject.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.LorvinixResUri> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_uri);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.digitallibrary']/class[@name='LorvinixResUri']/method[@name='tryCreate' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='boolean']]"
		[Register ("tryCreate", "(Ljava/lang/String;Z)Lcom/lorvinix/digitallibrary/LorvinixResUri;", "")]
		public static unsafe global::Com.Lorvinix.Digitallibrary.LorvinixResUri TryCreate (string uri, bool flexible)
		{
			const string __id = "tryCreate.(Ljava/lang/String;Z)Lcom/lorvinix/digitallibrary/LorvinixResUri;";
			var native_uri = JNIEnv.NewString (uri);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_uri);
				// flexible fills the second slot to match the Z in the signature; the one-argument
				// string overload calls a separate Java method.
				__args [1] = new JniArgumentValue (flexible);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Digitallibrary.LorvinixResUri> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Frees the argument string once the call has returned or thrown.
				JNIEnv.DeleteLocalRef (native_uri);
			}
		}

		/// <summary>
		/// Declared with new to hide the inherited table. Every constructor signature and method
		/// key above is resolved against the Java class named here, and class_ref and
		/// ThresholdClass read their handle from it.
		/// </summary>
		internal static new readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/digitallibrary/LorvinixResUri", typeof (LorvinixResUri));
	}
}
