// Java-bound types of com.lorvinix.digitallibrary that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Digitallibrary {
	/// <summary>
	/// Register binds this managed type to the Java class named in its first argument.
	/// DoNotGenerateAcw=true stops the build from generating an Android callable wrapper for it.
	/// </summary>
	[Register ("com/lorvinix/digitallibrary/CommonResourceType", DoNotGenerateAcw=true)]
	public sealed class CommonResourceType : global::Java.Lang.Enum {
		/// <summary>
		/// The handle constructor wraps an existing Java reference; JniHandleOwnership tells the
		/// base class how to take over that reference. Being internal, it cannot be called from
		/// outside this assembly.
		/// </summary>
		internal CommonResourceType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	/// <summary>
	/// A peer of a Java enum, like the one above, with no constants exposed.
	/// </summary>
	[Register ("com/lorvinix/digitallibrary/DownloadState", DoNotGenerateAcw=true)]
	public sealed class DownloadState : global::Java.Lang.Enum {
		internal DownloadState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/digitallibrary/ResourceField", DoNotGenerateAcw=true)]
	public sealed class ResourceField : global::Java.Lang.Enum {
		internal ResourceField (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	/// <summary>
	/// Unlike the enum peers above, this type and the next three extend Java.Lang.Object, so they
	/// stand for ordinary Java classes.
	/// </summary>
	[Register ("com/lorvinix/digitallibrary/ResourceFieldSet", DoNotGenerateAcw=true)]
	public sealed class ResourceFieldSet : global::Java.Lang.Object {
		internal ResourceFieldSet (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/digitallibrary/ResourceMilestoneIndexInfo", DoNotGenerateAcw=true)]
	public sealed class ResourceMilestoneIndexInfo : global::Java.Lang.Object {
		internal ResourceMilestoneIndexInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/digitallibrary/ResourceTextRange", DoNotGenerateAcw=true)]
	public sealed class ResourceTextRange : global::Java.Lang.Object {
		internal ResourceTextRange (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/digitallibrary/LorvinixResUriData", DoNotGenerateAcw=true)]
	public sealed class LorvinixResUriData : global::Java.Lang.Object {
		internal LorvinixResUriData (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	/// <summary>
	/// This interface and the next declare no members: IJavaObject supplies a Handle, but no Java
	/// methods are bound.
	/// </summary>
	[Register ("com/lorvinix/digitallibrary/IResourceInfo", DoNotGenerateAcw=true)]
	public interface IResourceInfo : IJavaObject {
	}

	[Register ("com/lorvinix/digitallibrary/ILibraryCatalog", DoNotGenerateAcw=true)]
	public interface ILibraryCatalog : IJavaObject {
	}

	/// <summary>
	/// The empty second argument is the signature slot, and the third names the invoker class that
	/// the binding uses to call a Java implementation of this interface.
	/// </summary>
	[Register ("com/lorvinix/digitallibrary/UserInputDataSource", "", "Com.Lorvinix.Digitallibrary.IUserInputDataSourceInvoker")]
	public interface IUserInputDataSource : IJavaObject {
		/// <summary>
		/// Both members key each input by a string id and carry its value as a string.
		/// </summary>
		string GetInputValue (string id);
		void SetInputValue (string id, string value);
	}
}
