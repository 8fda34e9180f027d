/*
 * Exposes a Java object, read from the class's static INSTANCE field, whose one operation is a
 * parameterless start call. A caller gets the object through Instance and then calls Start on it.
 * Both steps go through the shared peer-member table by JNI name and signature.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Notestool
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='NotesToolAnchorUpdateTrigger']"
    [Register ("com/lorvinix/notestool/NotesToolAnchorUpdateTrigger", DoNotGenerateAcw=true)]
    public sealed partial class NotesToolAnchorUpdateTrigger : global::Java.Lang.Object {
        [Register ("INSTANCE")]
        public static global::Com.Lorvinix.Notestool.NotesToolAnchorUpdateTrigger? Instance {
            // Each access reads the static field again and wraps the reference it returns; the
            // wrapper takes over that local reference.
            get { return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Notestool.NotesToolAnchorUpdateTrigger?> (_members.StaticFields.GetObjectValue ("INSTANCE.Lcom/lorvinix/notestool/NotesToolAnchorUpdateTrigger;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// Binds to the Java class by its JNI name; the INSTANCE field lookup and the start method
        /// are resolved through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/notestool/NotesToolAnchorUpdateTrigger", typeof (NotesToolAnchorUpdateTrigger));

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
        /// The only constructor wraps an existing Java reference, so managed code cannot create new
        /// instances.
        /// </summary>
        internal NotesToolAnchorUpdateTrigger (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='NotesToolAnchorUpdateTrigger']/method[@name='start' and count(parameter)=0]"
        [Register ("start", "()V", "")]
        public unsafe void Start ()
        {
            // Runs the Java start method on this instance, with no arguments and no result. What
            // it starts, and what repeated calls do, is decided on the Java side.
            const string __id = "start.()V";
            _members.InstanceMethods.InvokeNonvirtualVoidMethod (__id, this, null);
        }
    }
}
