/*
 * Wraps a Java object that holds three integers, given at construction and read back through
 * getters, positional accessors and a copy method. Each member resolves its Java method through
 * the shared peer-member table by name and JNI signature, then calls it on the underlying Java
 * instance. Nothing is cached on the managed side, so every read crosses JNI to the Java object.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Notestool
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='BookChapVerses']"
    [Register ("com/lorvinix/notestool/BookChapVerses", DoNotGenerateAcw=true)]
    public sealed partial class BookChapVerses : global::Java.Lang.Object {
        /// <summary>
        /// Binds to the Java class by its JNI name; the signature strings used below are resolved
        /// against this class.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/notestool/BookChapVerses", typeof (BookChapVerses));

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Hides the inherited class handle, so this type reports its own Java class.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        [EditorBrowsable (EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Wraps an existing Java reference; the ownership flag says whether this wrapper takes
        /// that reference over.
        /// </summary>
        internal BookChapVerses (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='BookChapVerses']/constructor[@name='BookChapVerses' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
        [Register (".ctor", "(III)V", "")]
        public unsafe BookChapVerses (int book, int chapters, int maxVerse) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when base construction has already attached a Java instance.
            if (Handle != IntPtr.Zero)
                return;

            // The values go in the order the (III) signature expects: book, chapters, maxVerse.
            // For example, new BookChapVerses(1, 50, 33) sends 1, 50 and 33 as arguments 0 to 2.
            // No range check is made here, so any int reaches the Java constructor.
            JniArgumentValue* __args = stackalloc JniArgumentValue [3];
            __args [0] = new JniArgumentValue (book);
            __args [1] = new JniArgumentValue (chapters);
            __args [2] = new JniArgumentValue (maxVerse);
            // Creation happens in two steps: the Java object is allocated and its local reference
            // is handed to this wrapper to own, and only then does the Java constructor run with
            // the same arguments.
            var __o = _members.InstanceMethods.StartCreateInstance ("(III)V", this.GetType (), __args);
            SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("(III)V", this, __args);
        }

        /// <summary>
        /// Every read is a fresh JNI call. A nonvirtual call runs this Java class's own getter, not
        /// an override.
        /// </summary>
        public unsafe int Book {
            [Register ("getBook", "()I", "")]
            get {
                const string __id = "getBook.()I";
                return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
            }
        }

        public unsafe int Chapters {
            [Register ("getChapters", "()I", "")]
            get {
                const string __id = "getChapters.()I";
                return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
            }
        }

        public unsafe int MaxVerse {
            [Register ("getMaxVerse", "()I", "")]
            get {
                const string __id = "getMaxVerse.()I";
                return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='BookChapVerses']/method[@name='component1' and count(parameter)=0]"
        [Register ("component1", "()I", "")]
        public unsafe int Component1 ()
        {
            // A positional accessor defined by the Java class; which of the three values it
            // returns is decided there, not here.
            const string __id = "component1.()I";
            return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='BookChapVerses']/method[@name='component2' and count(parameter)=0]"
        [Register ("component2", "()I", "")]
        public unsafe int Component2 ()
        {
            const string __id = "component2.()I";
            return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='BookChapVerses']/method[@name='component3' and count(parameter)=0]"
        [Register ("component3", "()I", "")]
        public unsafe int Component3 ()
        {
            const string __id = "component3.()I";
            return _members.InstanceMethods.InvokeNonvirtualInt32Method (__id, this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='BookChapVerses']/method[@name='copy' and count(parameter)=3 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
        [Register ("copy", "(III)Lcom/lorvinix/notestool/BookChapVerses;", "")]
        public unsafe global::Com.Lorvinix.Notestool.BookChapVerses? Copy (int book, int chapters, int maxVerse)
        {
            // Asks Java for a new object built from the given values; this instance is left
            // unchanged. All three values must be passed, because there are no defaults on this
            // side.
            const string __id = "copy.(III)Lcom/lorvinix/notestool/BookChapVerses;";

            JniArgumentValue* __args = stackalloc JniArgumentValue [3];
            __args [0] = new JniArgumentValue (book);
            __args [1] = new JniArgumentValue (chapters);
            __args [2] = new JniArgumentValue (maxVerse);
            // The returned local reference is handed to the wrapper, and a null Java result comes
            // back as null.
            var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
            return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Notestool.BookChapVerses> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }
    }
}
