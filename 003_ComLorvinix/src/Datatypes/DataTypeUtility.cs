/*
 * Exposes the static methods of the Java class com/lorvinix/datatypes/DataTypeUtility to managed
 * code. Each wrapper turns its arguments into JNI values, invokes the Java static method through
 * the shared _members table by a name-and-signature key, and wraps the returned local reference as
 * a managed object, string, list or dictionary. Managed lists and strings are first turned into
 * new local references, which the wrapper deletes in a finally block. Arguments that already are
 * Java peers are passed by their existing Handle and need no cleanup. No state is kept beyond the
 * static member table, so calls need no particular order.
 */
using System;
using Java.Interop;
using Android.Runtime;

namespace Com.Lorvinix.Datatypes {

	// Metadata.xml XPath class reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']"
	[global::Android.Runtime.Register ("com/lorvinix/datatypes/DataTypeUtility", DoNotGenerateAcw=true)]
	public sealed class DataTypeUtility : global::Java.Lang.Object {

		/// <summary>
		/// Shared lookup for the Java class and its static methods. Every wrapper below and every
		/// handle property goes through it, passing the same key strings that appear in the
		/// Register attributes.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/datatypes/DataTypeUtility", typeof (DataTypeUtility));

		/// <summary>
		/// Raw JNI handle of the Java class, resolved through _members.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Hands the runtime the same member table the static wrappers use, so instance and static
		/// lookups share one class resolution.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Both threshold members report the Java class and managed type that this peer type is
		/// registered for, taken from _members rather than from any instance.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance handle, and transfer decides whether this peer takes
		/// over that reference. No public constructor is declared, so callers reach the class only
		/// through its static members.
		/// </summary>
		internal DataTypeUtility (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public static unsafe global::Com.Lorvinix.Datatypes.IDataTypeManager DataTypeManagerInstance {
			[Register ("getDataTypeManagerInstance", "()Lcom/lorvinix/datatypes/IDataTypeManager;", "GetGetDataTypeManagerInstanceHandler")]
			get {
				// The key is the Java method name, a dot, then its JNI signature. Here
				// "()Lcom/lorvinix/datatypes/IDataTypeManager;" means no parameters and an
				// IDataTypeManager result. The key must match the Java method exactly or the
				// lookup fails at run time.
				const string __id = "getDataTypeManagerInstance.()Lcom/lorvinix/datatypes/IDataTypeManager;";
				try {
					// The method takes no arguments, so a null argument pointer is passed instead
					// of a stackalloc buffer.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// TransferLocalRef hands the returned local reference to the wrapper, which
					// releases it, so nothing is deleted here.
					return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IDataTypeManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='bestAttachmentReferenceFromReferences' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("bestAttachmentReferenceFromReferences", "(Ljava/util/List;)Lcom/lorvinix/datatypes/IDataTypeReference;", "")]
		public static unsafe global::Com.Lorvinix.Datatypes.IDataTypeReference BestAttachmentReferenceFromReferences (global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference> references)
		{
			const string __id = "bestAttachmentReferenceFromReferences.(Ljava/util/List;)Lcom/lorvinix/datatypes/IDataTypeReference;";
			// The managed list becomes a new local reference to a Java list. The finally block
			// deletes it after the call, even when the Java method throws, so repeated calls do
			// not fill the JNI local reference table.
			IntPtr native_references = global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IDataTypeReference>.ToLocalJniHandle (references);
			try {
				// The argument buffer lives on the stack only for this call. Its slot count must
				// equal the parameter count in the signature, one here.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_references);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result arrives as a local reference and is wrapped as IDataTypeReference
				// with ownership transferred, so it is not deleted in finally. Only the argument
				// list is deleted there.
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IDataTypeReference> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_references);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='findBestConvertableReference' and count(parameter)=2 and parameter[1][@type='java.util.List'] and parameter[2][@type='com.lorvinix.datatypes.IBibleReference']]"
		[Register ("findBestConvertableReference", "(Ljava/util/List;Lcom/lorvinix/datatypes/IBibleReference;)Lcom/lorvinix/datatypes/IBibleReference;", "")]
		public static unsafe global::Com.Lorvinix.Datatypes.IBibleReference FindBestConvertableReference (global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IBibleReference> references, global::Com.Lorvinix.Datatypes.IBibleReference reference)
		{
			const string __id = "findBestConvertableReference.(Ljava/util/List;Lcom/lorvinix/datatypes/IBibleReference;)Lcom/lorvinix/datatypes/IBibleReference;";
			IntPtr native_references = global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IBibleReference>.ToLocalJniHandle (references);
			try {
				// Two slots in signature order: the list first, then the single reference.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_references);
				// A null reference is sent as a zero handle, which is Java null. Otherwise the
				// peer's own Handle is passed without creating a new local reference, which is why
				// only native_references is deleted in finally.
				__args [1] = new JniArgumentValue ((object) reference == null ? IntPtr.Zero : ((global::Java.Lang.Object) reference).Handle);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IBibleReference> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_references);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='findConvertableReference' and count(parameter)=3 and parameter[1][@type='java.util.List'] and parameter[2][@type='com.lorvinix.datatypes.IBibleReference'] and parameter[3][@type='boolean']]"
		[Register ("findConvertableReference", "(Ljava/util/List;Lcom/lorvinix/datatypes/IBibleReference;Z)Lcom/lorvinix/datatypes/IBibleReference;", "")]
		public static unsafe global::Com.Lorvinix.Datatypes.IBibleReference FindConvertableReference (global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IBibleReference> references, global::Com.Lorvinix.Datatypes.IBibleReference reference, bool matchStartPointsOnly)
		{
			// Same pattern as FindBestConvertableReference with a third, boolean parameter, the
			// trailing Z in the signature.
			const string __id = "findConvertableReference.(Ljava/util/List;Lcom/lorvinix/datatypes/IBibleReference;Z)Lcom/lorvinix/datatypes/IBibleReference;";
			IntPtr native_references = global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IBibleReference>.ToLocalJniHandle (references);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_references);
				__args [1] = new JniArgumentValue ((object) reference == null ? IntPtr.Zero : ((global::Java.Lang.Object) reference).Handle);
				// The bool is passed as a JNI boolean to match Z. For example, with
				// matchStartPointsOnly true the slot carries true, and slots 0 and 1 stay as
				// above.
				__args [2] = new JniArgumentValue (matchStartPointsOnly);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IBibleReference> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_references);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='getStartPoint' and count(parameter)=1 and parameter[1][@type='com.lorvinix.datatypes.IDataTypeReference']]"
		[Register ("getStartPoint", "(Lcom/lorvinix/datatypes/IDataTypeReference;)Lcom/lorvinix/datatypes/IDataTypeReference;", "")]
		[global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.lorvinix.datatypes.IDataTypeReference"})]
		public static unsafe global::Java.Lang.Object GetStartPoint (global::Java.Lang.Object reference)
		{
			// The Java method is generic, T extends IDataTypeReference, so the managed side takes
			// and returns plain Java.Lang.Object. The signature uses the erased bound
			// IDataTypeReference.
			const string __id = "getStartPoint.(Lcom/lorvinix/datatypes/IDataTypeReference;)Lcom/lorvinix/datatypes/IDataTypeReference;";
			// Unlike the interface-typed parameters elsewhere, this argument goes through
			// JNIEnv.ToLocalJniHandle, which yields a new local reference. That reference is the
			// one the finally block deletes.
			IntPtr native_reference = JNIEnv.ToLocalJniHandle (reference);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_reference);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The result is typed only as Java.Lang.Object. Callers must convert it themselves
				// to reach IDataTypeReference members.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_reference);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='getTodayReference' and count(parameter)=1 and parameter[1][@type='com.lorvinix.digitallibrary.CommonResourceType']]"
		[Register ("getTodayReference", "(Lcom/lorvinix/digitallibrary/CommonResourceType;)Lcom/lorvinix/datatypes/IDataTypeReference;", "")]
		public static unsafe global::Com.Lorvinix.Datatypes.IDataTypeReference GetTodayReference (global::Com.Lorvinix.Digitallibrary.CommonResourceType resourceType)
		{
			// No new local references are created here, because resourceType is passed by its
			// existing Handle, so there is no try/finally.
			const string __id = "getTodayReference.(Lcom/lorvinix/digitallibrary/CommonResourceType;)Lcom/lorvinix/datatypes/IDataTypeReference;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (resourceType == null ? IntPtr.Zero : ((global::Java.Lang.Object) resourceType).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IDataTypeReference> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='renderForUri' and count(parameter)=1 and parameter[1][@type='com.lorvinix.datatypes.IDataTypeReference']]"
		[Register ("renderForUri", "(Lcom/lorvinix/datatypes/IDataTypeReference;)Ljava/lang/String;", "")]
		public static unsafe string RenderForUri (global::Com.Lorvinix.Datatypes.IDataTypeReference dtr)
		{
			// Takes a reference and gets back a Java string; the signature ends in
			// Ljava/lang/String;.
			const string __id = "renderForUri.(Lcom/lorvinix/datatypes/IDataTypeReference;)Ljava/lang/String;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dtr == null ? IntPtr.Zero : ((global::Java.Lang.Object) dtr).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// JNIEnv.GetString reads the returned Java string into a managed string and, with
			// TransferLocalRef, releases the local reference.
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='saveForUri' and count(parameter)=1 and parameter[1][@type='com.lorvinix.datatypes.IDataTypeReference']]"
		[Register ("saveForUri", "(Lcom/lorvinix/datatypes/IDataTypeReference;)Ljava/lang/String;", "")]
		public static unsafe string SaveForUri (global::Com.Lorvinix.Datatypes.IDataTypeReference reference)
		{
			// Same marshalling as RenderForUri; only the Java method named in the key differs.
			const string __id = "saveForUri.(Lcom/lorvinix/datatypes/IDataTypeReference;)Ljava/lang/String;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (reference == null ? IntPtr.Zero : ((global::Java.Lang.Object) reference).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='saveToStringArrayList' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("saveToStringArrayList", "(Ljava/util/List;)Ljava/util/ArrayList;", "")]
		public static unsafe global::System.Collections.Generic.IList<string> SaveToStringArrayList (global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference> references)
		{
			// The Java method declares an ArrayList result, the signature's Ljava/util/ArrayList;,
			// but the managed return type is the wider IList<string>.
			const string __id = "saveToStringArrayList.(Ljava/util/List;)Ljava/util/ArrayList;";
			IntPtr native_references = global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IDataTypeReference>.ToLocalJniHandle (references);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_references);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned Java list is wrapped as an IList<string> that owns the local
				// reference, so it is not deleted in finally. Only the argument list is.
				return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_references);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='toBibleReferences' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("toBibleReferences", "(Ljava/util/List;)Ljava/util/List;", "")]
		public static unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IBibleReference> ToBibleReferences (global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference> references)
		{
			// Converts a list of IDataTypeReference into a list of IBibleReference in Java. Both
			// lists cross JNI: the argument as a new local reference, the result as a wrapped
			// JavaList.
			const string __id = "toBibleReferences.(Ljava/util/List;)Ljava/util/List;";
			IntPtr native_references = global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IDataTypeReference>.ToLocalJniHandle (references);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_references);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Elements of the wrapped result are exposed as IBibleReference through
				// JavaList<IBibleReference>.
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IBibleReference>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_references);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='toDataTypeDebugStrings' and count(parameter)=1 and parameter[1][@type='java.lang.Iterable']]"
		[Register ("toDataTypeDebugStrings", "(Ljava/lang/Iterable;)Ljava/lang/String;", "")]
		public static unsafe string ToDataTypeDebugStrings (global::Java.Lang.IIterable dataTypes)
		{
			// Takes a Java Iterable peer rather than a managed list, so it passes the existing
			// Handle, creates no local reference and needs no finally.
			const string __id = "toDataTypeDebugStrings.(Ljava/lang/Iterable;)Ljava/lang/String;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dataTypes == null ? IntPtr.Zero : ((global::Java.Lang.Object) dataTypes).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='toDebugString' and count(parameter)=1 and parameter[1][@type='com.lorvinix.datatypes.IDataType']]"
		[Register ("toDebugString", "(Lcom/lorvinix/datatypes/IDataType;)Ljava/lang/String;", "")]
		public static unsafe string ToDebugString (global::Com.Lorvinix.Datatypes.IDataType dataType)
		{
			// The two ToDebugString overloads share the Java name toDebugString. The signature
			// part of each key, (Lcom/lorvinix/datatypes/IDataType;) here and
			// (Lcom/lorvinix/datatypes/IDataTypeReference;) below, selects which Java overload
			// runs.
			const string __id = "toDebugString.(Lcom/lorvinix/datatypes/IDataType;)Ljava/lang/String;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (dataType == null ? IntPtr.Zero : ((global::Java.Lang.Object) dataType).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='toDebugString' and count(parameter)=1 and parameter[1][@type='com.lorvinix.datatypes.IDataTypeReference']]"
		[Register ("toDebugString", "(Lcom/lorvinix/datatypes/IDataTypeReference;)Ljava/lang/String;", "")]
		public static unsafe string ToDebugString (global::Com.Lorvinix.Datatypes.IDataTypeReference reference)
		{
			// C# overload resolution picks this wrapper for IDataTypeReference arguments, and its
			// key picks the matching Java overload.
			const string __id = "toDebugString.(Lcom/lorvinix/datatypes/IDataTypeReference;)Ljava/lang/String;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (reference == null ? IntPtr.Zero : ((global::Java.Lang.Object) reference).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='toReferenceDebugStrings' and count(parameter)=1 and parameter[1][@type='java.lang.Iterable']]"
		[Register ("toReferenceDebugStrings", "(Ljava/lang/Iterable;)Ljava/lang/String;", "")]
		public static unsafe string ToReferenceDebugStrings (global::Java.Lang.IIterable references)
		{
			// Same marshalling as ToDataTypeDebugStrings, with a different Java method in the key.
			const string __id = "toReferenceDebugStrings.(Ljava/lang/Iterable;)Ljava/lang/String;";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (references == null ? IntPtr.Zero : ((global::Java.Lang.Object) references).Handle);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='tryCreateApproximatedBibleReferenceRangeWithConversion' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("tryCreateApproximatedBibleReferenceRangeWithConversion", "(Ljava/util/List;)Lcom/lorvinix/datatypes/IBibleReference;", "")]
		public static unsafe global::Com.Lorvinix.Datatypes.IBibleReference TryCreateApproximatedBibleReferenceRangeWithConversion (global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference> values)
		{
			// The values list is marshalled like the other list parameters, and the single
			// IBibleReference result is wrapped with ownership transferred.
			const string __id = "tryCreateApproximatedBibleReferenceRangeWithConversion.(Ljava/util/List;)Lcom/lorvinix/datatypes/IBibleReference;";
			IntPtr native_values = global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IDataTypeReference>.ToLocalJniHandle (values);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_values);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IBibleReference> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_values);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='tryCreateApproximatedNumericReferenceRange' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
		[Register ("tryCreateApproximatedNumericReferenceRange", "(Ljava/util/List;)Ljava/util/Map;", "")]
		public static unsafe global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference>> TryCreateApproximatedNumericReferenceRange (global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference> values)
		{
			// The result is a Java Map, declared in the signature as Ljava/util/Map;.
			const string __id = "tryCreateApproximatedNumericReferenceRange.(Ljava/util/List;)Ljava/util/Map;";
			IntPtr native_values = global::Android.Runtime.JavaList<global::Com.Lorvinix.Datatypes.IDataTypeReference>.ToLocalJniHandle (values);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_values);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// JavaDictionary wraps the map as a managed dictionary from string keys to lists
				// of references, taking ownership of the returned local reference.
				return global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<global::Com.Lorvinix.Datatypes.IDataTypeReference>>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_values);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.lorvinix.datatypes']/class[@name='DataTypeUtility']/method[@name='tryLoadReferenceFromUri' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("tryLoadReferenceFromUri", "(Ljava/lang/String;)Lcom/lorvinix/datatypes/IDataTypeReference;", "")]
		public static unsafe global::Com.Lorvinix.Datatypes.IDataTypeReference TryLoadReferenceFromUri (string strReference)
		{
			// The only wrapper with a string parameter.
			const string __id = "tryLoadReferenceFromUri.(Ljava/lang/String;)Lcom/lorvinix/datatypes/IDataTypeReference;";
			// JNIEnv.NewString builds a new Java string local reference from strReference, and the
			// finally block deletes it after the call.
			IntPtr native_strReference = JNIEnv.NewString (strReference);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_strReference);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Datatypes.IDataTypeReference> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_strReference);
			}
		}
	}
}
