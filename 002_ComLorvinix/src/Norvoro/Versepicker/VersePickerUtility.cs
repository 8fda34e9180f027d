/*
 * Exposes a static Java method that opens a verse picker and reports back through a callback. A
 * single static peer-member table finds the Java class and method by name and JNI signature. The
 * managed arguments are turned into JNI values, the Java method is called, and the temporary Java
 * string is released afterwards. Instances can be created, but the one operation is static and
 * needs none.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Norvoro.Versepicker
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.lorvinix.norvoro.versepicker']/class[@name='VersePickerUtility']"
    [Register ("com/lorvinix/norvoro/versepicker/VersePickerUtility", DoNotGenerateAcw=true)]
    public sealed partial class VersePickerUtility : global::Java.Lang.Object {
        /// <summary>
        /// Looks up the Java class by its JNI name and resolves methods by name-plus-signature
        /// strings. Every member below goes through it, so the class name here must match the Java
        /// side exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/norvoro/versepicker/VersePickerUtility", typeof (VersePickerUtility));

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
        /// Hides the inherited member of the same name, so code that uses this type gets this
        /// class's Java handle rather than the base class's.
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
        /// Wraps a Java object that already exists; the ownership flag tells the base whether to
        /// take over the passed reference or leave it with the caller.
        /// </summary>
        internal VersePickerUtility (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.lorvinix.norvoro.versepicker']/class[@name='VersePickerUtility']/constructor[@name='VersePickerUtility' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public unsafe VersePickerUtility () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If base construction has already attached a Java instance, returning here keeps a
            // second Java object from being created.
            if (Handle != IntPtr.Zero)
                return;
            // Allocating the Java object, attaching its handle and then running the Java
            // no-argument constructor must happen in this order. TransferLocalRef makes this
            // wrapper own the reference, so the local one is not leaked.
            var __o = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
            SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.lorvinix.norvoro.versepicker']/class[@name='VersePickerUtility']/method[@name='showVersePickerForResult' and count(parameter)=4 and parameter[1][@type='android.content.Context'] and parameter[2][@type='boolean'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='com.lorvinix.utility.RunnableOfT&lt;java.lang.Integer&gt;']]"
        [Register ("showVersePickerForResult", "(Landroid/content/Context;ZLjava/lang/String;Lcom/lorvinix/utility/RunnableOfT;)V", "")]
        public static unsafe void ShowVersePickerForResult (global::Android.Content.Context? context, bool showTableOfContents, string? resourceId, global::Com.Lorvinix.Utility.IRunnableOfT? onResult)
        {
            // The name and JNI signature together pick the Java overload; if they don't match the
            // Java method, the lookup fails when the call is made.
            const string __id = "showVersePickerForResult.(Landroid/content/Context;ZLjava/lang/String;Lcom/lorvinix/utility/RunnableOfT;)V";
            // The string becomes a JNI local reference that has to be freed, which is why the call
            // sits in try/finally.
            IntPtr native_resourceId = JNIEnv.NewString (resourceId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                // A null context or callback is sent as a zero handle, which Java receives as
                // null.
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue (showTableOfContents);
                __args [2] = new JniArgumentValue (native_resourceId);
                __args [3] = new JniArgumentValue ((onResult == null) ? IntPtr.Zero : ((global::Java.Lang.Object) onResult).Handle);
                _members.StaticMethods.InvokeVoidMethod (__id, __args);
            } finally {
                // Runs even if the Java call throws, so the local string reference never outlives
                // the call. The KeepAlive calls stop the context and callback wrappers from being
                // collected, and their handles released, while Java may still be using them.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_resourceId);
                GC.KeepAlive (context);
                GC.KeepAlive (onResult);
            }
        }
    }
}
