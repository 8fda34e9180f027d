// Java-bound types of com.lorvinix.utility that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Utility {
	[Register ("com/lorvinix/utility/IRunnableOfT", DoNotGenerateAcw=true)]
	public interface IRunnableOfT : IJavaObject {
	}

	[Register ("com/lorvinix/utility/IWorkState", DoNotGenerateAcw=true)]
	public interface IWorkState : IJavaObject {
	}

	[Register ("com/lorvinix/utility/WorkState", DoNotGenerateAcw=true)]
	public sealed class WorkState : global::Java.Lang.Object {
		internal WorkState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}

	[Register ("com/lorvinix/utility/LorvinixUri", DoNotGenerateAcw=true)]
	public sealed class LorvinixUri : global::Java.Lang.Object {
		internal LorvinixUri (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
