using System;

namespace Lorvinix.Mobile.Android.Utility.Java {
	public static class JavaUtility {
		/// <summary>
		/// The Java class name of a managed Java type, as Android APIs that take a class name (such as
		/// Fragment.Instantiate) expect it.
		/// </summary>
		public static string GetJavaName<T>() where T : global::Java.Lang.Object {
			return typeof( T ).GetJavaName();
		}

		public static string GetJavaName( this Type type ) {
			return global::Java.Lang.Class.FromType( type ).Name;
		}
	}
}
