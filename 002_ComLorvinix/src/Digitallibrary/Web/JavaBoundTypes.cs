// Java-bound types of com.lorvinix.digitallibrary.web that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Digitallibrary.Web {
	[Register ("com/lorvinix/digitallibrary/web/LanguageSpecificString", DoNotGenerateAcw=true)]
	public sealed class LanguageSpecificString : global::Java.Lang.Object {
		internal LanguageSpecificString (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
