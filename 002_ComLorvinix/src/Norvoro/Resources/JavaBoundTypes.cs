// Java-bound types of com.lorvinix.norvoro.resources that the bindings name and that are not in the tree: their Java
// classes are absent, so each is only the managed peer (a Java.Lang.Object subclass with the handle constructor, or
// an interface over IJavaObject) with the members the bindings' invokers call.
using System;
using Android.Runtime;

namespace Com.Lorvinix.Norvoro.Resources {
	[Register ("com/lorvinix/norvoro/resources/IResource", DoNotGenerateAcw=true)]
	public interface IResource : IJavaObject {
	}
}
