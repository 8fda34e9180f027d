/*
 * Calls a Java object, read from the class's static INSTANCE field, with lists of note anchor
 * objects. Each method turns the managed list into a Java list reference and calls the Java method
 * by name and signature. It then releases that reference in a finally block, even when the call
 * throws. One method returns the Java boolean result. The other wraps the Java list it gets back
 * as a managed list. Which anchors the Java side accepts or removes is decided entirely there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Notestool
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='NoteAnchorUtility']"
    [Register ("com/lorvinix/notestool/NoteAnchorUtility", DoNotGenerateAcw=true)]
    public sealed partial class NoteAnchorUtility : global::Java.Lang.Object {
        [Register ("INSTANCE")]
        public static global::Com.Lorvinix.Notestool.NoteAnchorUtility? Instance {
            // Reads the static field again on every access and wraps the result; the wrapper takes
            // over the local reference it is given.
            get { return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Notestool.NoteAnchorUtility?> (_members.StaticFields.GetObjectValue ("INSTANCE.Lcom/lorvinix/notestool/NoteAnchorUtility;").Handle, JniHandleOwnership.TransferLocalRef); }
        }

        /// <summary>
        /// Binds to the Java class by its JNI name. The static field and both methods are resolved
        /// through it.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/notestool/NoteAnchorUtility", typeof (NoteAnchorUtility));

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
        /// The only constructor wraps an existing Java reference, so instances come from wrapping,
        /// such as through Instance, not from new.
        /// </summary>
        internal NoteAnchorUtility (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='NoteAnchorUtility']/method[@name='containsSupported' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
        [Register ("containsSupported", "(Ljava/util/List;)Z", "")]
        public unsafe bool ContainsSupported (global::System.Collections.Generic.IList<global::Com.Torbevex.Notesapi.V1.Models.NoteAnchorDto>? anchors)
        {
            const string __id = "containsSupported.(Ljava/util/List;)Z";
            // Converts the managed list into a Java list held as a local reference, which the
            // finally block must release.
            IntPtr native_anchors = global::Android.Runtime.JavaList<global::Com.Torbevex.Notesapi.V1.Models.NoteAnchorDto>.ToLocalJniHandle (anchors);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_anchors);
                // Called nonvirtually on this instance, so this Java class's own method runs.
                var __rm = _members.InstanceMethods.InvokeNonvirtualBooleanMethod (__id, this, __args);
                return __rm;
            } finally {
                // Frees the temporary Java list even if the call throws. KeepAlive holds the
                // managed list until Java has finished with the reference built from it.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_anchors);
                GC.KeepAlive (anchors);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.notestool']/class[@name='NoteAnchorUtility']/method[@name='filterOutUnsupportedAnchors' and count(parameter)=1 and parameter[1][@type='java.util.List']]"
        [Register ("filterOutUnsupportedAnchors", "(Ljava/util/List;)Ljava/util/List;", "")]
        public unsafe global::System.Collections.Generic.IList<global::Com.Torbevex.Notesapi.V1.Models.NoteAnchorDto>? FilterOutUnsupportedAnchors (global::System.Collections.Generic.IList<global::Com.Torbevex.Notesapi.V1.Models.NoteAnchorDto>? anchors)
        {
            const string __id = "filterOutUnsupportedAnchors.(Ljava/util/List;)Ljava/util/List;";
            // The argument is converted the same way as in ContainsSupported and needs the same
            // release in finally.
            IntPtr native_anchors = global::Android.Runtime.JavaList<global::Com.Torbevex.Notesapi.V1.Models.NoteAnchorDto>.ToLocalJniHandle (anchors);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_anchors);
                var __rm = _members.InstanceMethods.InvokeNonvirtualObjectMethod (__id, this, __args);
                // The Java result is wrapped as a JavaList that takes ownership of the returned
                // local reference.
                return global::Android.Runtime.JavaList<global::Com.Torbevex.Notesapi.V1.Models.NoteAnchorDto>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Only the argument's reference is released here; the result's reference now
                // belongs to the returned list.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_anchors);
                GC.KeepAlive (anchors);
            }
        }
    }
}
