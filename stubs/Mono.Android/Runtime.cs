// Stands in for Android.Runtime and Java.Interop (Xamarin.Android's binding runtime). There is no Java VM
// here, so every call that would reach Java throws NotSupportedException; a null (zero) handle is the only
// Java reference this side ever holds.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector) : this (name) { Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
	}


	public enum JniHandleOwnership
	{
		DoNotTransfer = 0,
		TransferLocalRef = 1,
		TransferGlobalRef = 2,
	}

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public struct JValue
	{
		/// <summary>
		/// Mono.Android's JValue also has constructors for the primitive types and for IJavaObject;
		/// this one holds only a handle.
		/// </summary>
		public JValue (IntPtr value) { Handle = value; }
		public IntPtr Handle { get; }
	}

	/// <summary>The JNI entry points the bindings call. A zero handle is Java's null; anything else needs a VM.</summary>
	public static class JNIEnv
	{
		internal static Exception NoVm () => new NotSupportedException ("There is no Java VM in this stand-in for Mono.Android.");

		public static IntPtr NewString (string text) => text == null ? IntPtr.Zero : throw NoVm ();
		public static string GetString (IntPtr value, JniHandleOwnership transfer) => value == IntPtr.Zero ? null : throw NoVm ();
		/// <summary>
		/// Both release a JNI reference in Mono.Android; no reference is ever made here, so they do
		/// nothing with any handle, zero or not.
		/// </summary>
		public static void DeleteLocalRef (IntPtr handle) { }
		public static void DeleteGlobalRef (IntPtr handle) { }
		public static IntPtr NewGlobalRef (IntPtr handle) => handle == IntPtr.Zero ? IntPtr.Zero : throw NoVm ();
		public static IntPtr GetObjectClass (IntPtr handle) => throw NoVm ();
		public static bool IsInstanceOf (IntPtr handle, IntPtr klass) => throw NoVm ();
		public static string GetClassNameFromInstance (IntPtr handle) => throw NoVm ();
		public static IntPtr GetMethodID (IntPtr klass, string name, string signature) => throw NoVm ();
		public static IntPtr CallObjectMethod (IntPtr handle, IntPtr method, params JValue[] args) => throw NoVm ();
		public static unsafe IntPtr CallObjectMethod (IntPtr handle, IntPtr method, JValue* args) => throw NoVm ();
		public static bool CallBooleanMethod (IntPtr handle, IntPtr method, params JValue[] args) => throw NoVm ();
		public static void CallVoidMethod (IntPtr handle, IntPtr method, params JValue[] args) => throw NoVm ();
		public static Array GetArray (IntPtr handle, JniHandleOwnership transfer, Type elementType) => handle == IntPtr.Zero ? null : throw NoVm ();
		public static IntPtr NewArray<T> (T[] array) => array == null ? IntPtr.Zero : throw NoVm ();
		public static void CopyArray<T> (IntPtr source, T[] destination) { if (source != IntPtr.Zero) throw NoVm (); }
		public static IntPtr ToLocalJniHandle (IJavaObject value) => value == null ? IntPtr.Zero : throw NoVm ();
	}

	public static class JNINativeWrapper
	{
		/// <summary>Real Xamarin wraps the delegate to catch exceptions at the JNI boundary; with no VM it is returned as is.</summary>
		public static Delegate CreateDelegate (Delegate dlg) => dlg ?? throw new ArgumentNullException (nameof (dlg));
	}

	/// <summary>
	/// In Mono.Android JavaList, JavaList&lt;T&gt; and JavaDictionary&lt;TKey, TValue&gt; are
	/// Java-backed collections that implement IList, IList&lt;T&gt; and IDictionary themselves;
	/// here each only holds the two static conversions, which map null to a zero handle and back
	/// and throw for anything else.
	/// </summary>
	public class JavaList
	{
		public static System.Collections.IList FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : throw JNIEnv.NoVm ();
		public static IntPtr ToLocalJniHandle (System.Collections.IList items) => items == null ? IntPtr.Zero : throw JNIEnv.NoVm ();
	}

	public class JavaList<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : throw JNIEnv.NoVm ();
		public static IntPtr ToLocalJniHandle (IList<T> items) => items == null ? IntPtr.Zero : throw JNIEnv.NoVm ();
	}

	public class JavaDictionary<TKey, TValue>
	{
		public static IDictionary<TKey, TValue> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => handle == IntPtr.Zero ? null : throw JNIEnv.NoVm ();
		public static IntPtr ToLocalJniHandle (IDictionary<TKey, TValue> items) => items == null ? IntPtr.Zero : throw JNIEnv.NoVm ();
	}

	public class XAPeerMembers : Java.Interop.JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType) { }
	}

	/// <summary>Names an assembly's Resource class (the app's when IsApplication), as Resource.designer.cs does.</summary>
	[AttributeUsage (AttributeTargets.Assembly)]
	public sealed class ResourceDesignerAttribute : Attribute
	{
		public ResourceDesignerAttribute (string fullName) { FullName = fullName; }
		public string FullName { get; }
		public bool IsApplication { get; set; }
	}

	public static class ResourceIdManager
	{
		/// <summary>Resource ids come from the app's own Resource class; there is no other assembly to merge them from.</summary>
		public static void UpdateIdValues () { }
	}
}

namespace Java.Interop
{
	using Android.Runtime;

	public struct JniObjectReference
	{
		public JniObjectReference (IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; }
	}

	public struct JniArgumentValue
	{
		readonly long m_value;
		public JniArgumentValue (bool value) { m_value = value ? 1 : 0; }
		public JniArgumentValue (int value) { m_value = value; }
		public JniArgumentValue (long value) { m_value = value; }
		public JniArgumentValue (IntPtr value) { m_value = value.ToInt64 (); }
	}

	public sealed class JniType
	{
		internal JniType (string name) { Name = name; }
		public string Name { get; }
		/// <summary>The Java class would be looked up here; without a VM it is never found.</summary>
		public JniObjectReference PeerReference => throw JNIEnv.NoVm ();
	}

	/// <summary>A Java class's members as the bindings reach them: by "name.signature" id, through JNI.</summary>
	public class JniPeerMembers
	{
		public JniPeerMembers (string jniPeerTypeName, Type managedPeerType)
		{
			JniPeerTypeName = jniPeerTypeName;
			ManagedPeerType = managedPeerType;
			JniPeerType = new JniType (jniPeerTypeName);
			InstanceMethods = new JniInstanceMethods ();
			StaticMethods = new JniStaticMethods ();
			StaticFields = new JniStaticFields ();
		}

		public string JniPeerTypeName { get; }
		public Type ManagedPeerType { get; }
		public JniType JniPeerType { get; }
		public JniInstanceMethods InstanceMethods { get; }
		public JniStaticMethods StaticMethods { get; }
		public JniStaticFields StaticFields { get; }

		public sealed unsafe class JniInstanceMethods
		{
			public JniObjectReference StartCreateInstance (string constructorSignature, Type declaringType, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public void FinishCreateInstance (string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public bool InvokeAbstractBooleanMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public int InvokeAbstractInt32Method (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public long InvokeAbstractInt64Method (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public JniObjectReference InvokeAbstractObjectMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public void InvokeAbstractVoidMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public bool InvokeNonvirtualBooleanMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public int InvokeNonvirtualInt32Method (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public JniObjectReference InvokeNonvirtualObjectMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public void InvokeNonvirtualVoidMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public bool InvokeVirtualBooleanMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public int InvokeVirtualInt32Method (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public long InvokeVirtualInt64Method (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public JniObjectReference InvokeVirtualObjectMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public void InvokeVirtualVoidMethod (string id, IJavaPeerable self, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
		}

		public sealed unsafe class JniStaticMethods
		{
			public JniObjectReference InvokeObjectMethod (string id, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
			public void InvokeVoidMethod (string id, JniArgumentValue* parameters) => throw JNIEnv.NoVm ();
		}

		public sealed class JniStaticFields
		{
			public int GetInt32Value (string id) => throw JNIEnv.NoVm ();
			public JniObjectReference GetObjectValue (string id) => throw JNIEnv.NoVm ();
		}
	}

	public interface IJavaPeerable : IDisposable
	{
		JniPeerMembers JniPeerMembers { get; }
	}

	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
	public sealed class JavaTypeParametersAttribute : Attribute
	{
		public JavaTypeParametersAttribute (string[] typeParameters) { TypeParameters = typeParameters; }
		public string[] TypeParameters { get; }
	}

	public static class JavaObjectExtensions
	{
		/// <summary>Without a VM there is no Java-side cast to check: a peer already of type T is returned, anything else fails.</summary>
		public static T JavaCast<T> (this IJavaObject instance) where T : class, IJavaObject
			=> instance == null ? null : instance as T ?? throw new InvalidCastException ($"Unable to convert instance of type '{instance.GetType ()}' to type '{typeof (T)}'.");
	}
}
