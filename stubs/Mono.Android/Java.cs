// Stands in for the Java class library as Mono.Android binds it (java.lang, java.util, java.net, java.io):
// only the types and members the mobile parts use. Objects made here are plain managed peers with no
// Java object behind them (Handle is zero).
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	public class Object : IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers s_members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		public Object () { }
		/// <summary>
		/// The transfer argument is ignored and the handle is only stored; Mono.Android uses it to
		/// take over or release the JNI reference it is given.
		/// </summary>
		public Object (IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }

		public IntPtr Handle { get; private set; }
		public virtual JniPeerMembers JniPeerMembers => s_members;
		protected virtual IntPtr ThresholdClass => IntPtr.Zero;
		protected virtual Type ThresholdType => typeof (Object);

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer) => Handle = value;

		/// <summary>A zero handle is Java's null; any other handle would need a Java VM to find or make its peer.</summary>
		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> handle == IntPtr.Zero ? null : throw JNIEnv.NoVm ();

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> GetObject<T> (handle, transfer);

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// Only clears the handle; in Mono.Android disposing a peer also releases its Java
		/// reference.
		/// </summary>
		protected virtual void Dispose (bool disposing) => Handle = IntPtr.Zero;
	}

	public abstract class Enum : Object
	{
		protected Enum (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
		public IntPtr Handle => IntPtr.Zero;
		public void Dispose () { }
	}

	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException () { }
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class SecurityException : RuntimeException
	{
		public SecurityException () { }
		public SecurityException (string message) : base (message) { }
	}

	public sealed class Integer : Object
	{
		public Integer (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public sealed class Long : Object
	{
		public Long (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public sealed class Double : Object
	{
		public Double (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public sealed class Class : Object
	{
		public Class (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
		Class (Type type) { Type = type; }

		internal Type Type { get; }

		/// <summary>
		/// The Java class name of a managed type: its [Register] name, else its namespace in lower case and its name
		/// (the package naming of Xamarin's Android callable wrappers).
		/// </summary>
		public string Name {
			get {
				var register = (RegisterAttribute) Attribute.GetCustomAttribute (Type, typeof (RegisterAttribute), false);
				// Mono.Android's Class.Name asks the Java VM; here the name comes from the managed
				// type alone, e.g. [Register ("java/lang/Object")] gives java.lang.Object, and an
				// unregistered type Baz in namespace Foo.Bar gives foo.bar.Baz.
				return register != null ? register.Name.Replace ('/', '.') : (Type.Namespace ?? "").ToLowerInvariant () + "." + Type.Name;
			}
		}

		public static Class FromType (Type type) => new Class (type ?? throw new ArgumentNullException (nameof (type)));

		/// <summary>The loaded managed type whose Java class name is the one given, or ClassNotFoundException.</summary>
		public static Class ForName (string className)
		{
			// Unlike Class.forName, which asks the Java class loader, this scans only the managed
			// IJavaObject types loaded in the app domain and returns the first whose name matches.
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type[] types;
				try { types = assembly.GetTypes (); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var type in types)
					if (type != null && typeof (IJavaObject).IsAssignableFrom (type) && FromType (type).Name == className)
						return new Class (type);
			}
			throw new ClassNotFoundException (className);
		}
	}

	public class ClassNotFoundException : Exception
	{
		public ClassNotFoundException (string message) : base (message) { }
	}

	public interface IRunnable : IJavaObject
	{
		void Run ();
	}

	public interface IIterable : IJavaObject { }

	public interface ICloneable : IJavaObject { }

	public interface IComparable : IJavaObject
	{
		int CompareTo (Object o);
	}

	public interface ICharSequence : IJavaObject { }

	public static class JavaSystem
	{
		public static long CurrentTimeMillis () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds ();

		/// <summary>Ends the process, as System.exit does on the device.</summary>
		public static void Exit (int status) => Environment.Exit (status);
	}
}

namespace Java.Util
{
	public sealed class Date : Java.Lang.Object
	{
		public Date (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public sealed class Locale : Java.Lang.Object
	{
		public Locale (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	public abstract class EnumSet : Java.Lang.Object
	{
		protected EnumSet (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}

	/// <summary>java.util.UUID, held as a Guid.</summary>
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid m_value;

		UUID (Guid value) { m_value = value; }

		/// <summary>Parses the hyphenated 8-4-4-4-12 form; anything else throws IllegalArgumentException, as Java does.</summary>
		public static UUID FromString (string name)
		{
			if (name == null)
				throw new NullReferenceException ();
			if (!Guid.TryParseExact (name, "D", out Guid value))
				throw new Java.Lang.IllegalArgumentException ("Invalid UUID string: " + name);
			return new UUID (value);
		}

		public override string ToString () => m_value.ToString ("D");
		public override bool Equals (object obj) => obj is UUID other && other.m_value == m_value;
		public override int GetHashCode () => m_value.GetHashCode ();
	}

	public static class Objects
	{
		public static new bool Equals (object a, object b) => a == b || (a != null && a.Equals (b));
	}
}

namespace Java.Net
{
	public sealed class URI : Java.Lang.Object
	{
		public URI (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}

namespace Java.IO
{
	/// <summary>java.io.File over a local path.</summary>
	public class File : Java.Lang.Object
	{
		public File (string path) { Path = path; }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath (Path);

		public static File CreateTempFile (string prefix, string suffix, File directory)
		{
			string folder = directory?.Path ?? System.IO.Path.GetTempPath ();
			// Java rejects a prefix shorter than three characters with IllegalArgumentException;
			// this stub takes any prefix.
			string path = System.IO.Path.Combine (folder, prefix + Guid.NewGuid ().ToString ("N") + (suffix ?? ".tmp"));
			System.IO.File.WriteAllBytes (path, new byte[0]);
			return new File (path);
		}

		public void DeleteOnExit () => AppDomain.CurrentDomain.ProcessExit += (s, e) => System.IO.File.Delete (Path);
	}

	public sealed class FileDescriptor : Java.Lang.Object
	{
		internal FileDescriptor (System.IO.FileStream stream) { Stream = stream; }
		internal System.IO.FileStream Stream { get; }
	}

	public class FileOutputStream : Java.Lang.Object
	{
		readonly System.IO.FileStream m_stream;
		public FileOutputStream (File file) { m_stream = new System.IO.FileStream (file.Path, System.IO.FileMode.Create, System.IO.FileAccess.Write); }
		public void Write (byte[] buffer) => m_stream.Write (buffer, 0, buffer.Length);
		public void Close () => m_stream.Dispose ();
	}

	public class FileInputStream : Java.Lang.Object
	{
		readonly System.IO.FileStream m_stream;
		public FileInputStream (File file) { m_stream = new System.IO.FileStream (file.Path, System.IO.FileMode.Open, System.IO.FileAccess.Read); FD = new FileDescriptor (m_stream); }
		public FileDescriptor FD { get; }
		public void Close () => m_stream.Dispose ();
	}
}
