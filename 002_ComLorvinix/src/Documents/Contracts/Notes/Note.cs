/*
 * Wraps a Java note object for managed code. Each property or method forwards to the Java method
 * with the same name and JNI signature through the shared _members table, and turns the returned
 * strings, lists, dates and objects into managed values. Calls also run the other way: when a
 * managed subclass overrides a virtual member, the runtime asks the connector named in that
 * member's Register attribute for a cached delegate, and Java then calls the matching n_ method,
 * which finds the managed peer and runs the override. Instances come from the public constructor,
 * the static Create factories, or the protected handle constructor when a Java object already
 * exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Documents.Contracts.Notes {
    /// <summary>
    /// Ties this managed type to the Java class at the given path. DoNotGenerateAcw is true because
    /// that Java class already exists, so no Java callable wrapper is emitted for Note itself. A
    /// managed subclass still gets its own wrapper, and that wrapper is what calls back into the n_
    /// methods below.
    /// </summary>
    [global::Android.Runtime.RegisterAttribute("com/lorvinix/documents/contracts/notes/Note", DoNotGenerateAcw=true)]
    public class Note
        : global::Java.Lang.Object, global::Com.Lorvinix.Norvoro.Documents.INote {

        /// <summary>
        /// Each cb_ field caches the delegate for one Java-to-managed callback. Its Get…Handler
        /// connector creates the delegate on first request and stores it here. Because the static
        /// field keeps it referenced for the life of the process, the garbage collector cannot
        /// reclaim a delegate that native code still calls.
        /// </summary>
        static System.Delegate cb_getAttachments;
        static System.Delegate cb_getColor;
        static System.Delegate cb_getCreated;
        static System.Delegate cb_getEffectiveReference;
        static System.Delegate cb_getExtra;
        static System.Delegate cb_hasUnsupportedRichText;
        static System.Delegate cb_getImportId;
        static System.Delegate cb_getIndicatorKind;
        /// <summary>
        /// When a Java method takes parameters, the field name adds its JNI parameter types with
        /// slashes and semicolons mangled into underscores. This keeps the setter's field apart
        /// from the getter's, which has no parameters.
        /// </summary>
        static System.Delegate cb_setIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_;
        static System.Delegate cb_isEdited;
        static System.Delegate cb_setIsEdited_Z;
        static System.Delegate cb_isNew;
        static System.Delegate cb_getLabels;
        static System.Delegate cb_getLevel;
        static System.Delegate cb_getMarkupKind;
        static System.Delegate cb_setMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_;
        static System.Delegate cb_getMarkupStylePath;
        static System.Delegate cb_setMarkupStylePath_Ljava_lang_String_;
        static System.Delegate cb_getModified;
        static System.Delegate cb_getNoteId;
        static System.Delegate cb_setNoteId_Ljava_lang_String_;
        static System.Delegate cb_getNoteKind;
        static System.Delegate cb_getPlainContent;
        static System.Delegate cb_setPlainContent_Ljava_lang_String_;
        static System.Delegate cb_getPlainUserTitle;
        static System.Delegate cb_setPlainUserTitle_Ljava_lang_String_;
        static System.Delegate cb_getPosition;
        static System.Delegate cb_setPosition_I;
        static System.Delegate cb_getProperties;
        static System.Delegate cb_getRichTextContent;
        static System.Delegate cb_setRichTextContent_Ljava_lang_String_;
        static System.Delegate cb_getRichTextUserTitle;
        static System.Delegate cb_setRichTextUserTitle_Ljava_lang_String_;
        static System.Delegate cb_getSyncId;
        static System.Delegate cb_getTags;
        static System.Delegate cb_addNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_;
        static System.Delegate cb_copyAsNew;
        /// <summary>
        /// This field belongs to the getAttachments overload that takes a Class. The suffix keeps
        /// it separate from cb_getAttachments, the no-argument getter, even though both share the
        /// same Java method name.
        /// </summary>
        static System.Delegate cb_getAttachments_Ljava_lang_Class_;
        static System.Delegate cb_getFirstAttachment_Ljava_lang_Class_;
        static System.Delegate cb_removeNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_;
        static System.Delegate cb_setColor_Ljava_lang_Integer_;
        static System.Delegate cb_shouldUpdateDataValue;

        /// <summary>
        /// Mirrors the Java static field DEFAULT_COLOR under a managed name.
        /// </summary>
        [global::Android.Runtime.RegisterAttribute ("DEFAULT_COLOR")]
        public static int DefaultColor {
            get {
                return _members.StaticFields.GetInt32Value ("DEFAULT_COLOR.I");
            }
        }

        /// <summary>
        /// Hides the base member of the same name. It returns the JNI class handle that _members
        /// holds for the Java Note class, so other code in this assembly can pass the class to raw
        /// JNIEnv calls without looking it up again.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Points the Java.Lang.Object base at this class's member table. The base uses it to find
        /// method and field IDs when it works with this instance.
        /// </summary>
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Gives the base the Java class handle of Note. With ThresholdType below, it tells the
        /// runtime which Java class and managed type mark where this binding's methods are
        /// declared.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// The managed type matching ThresholdClass, taken from the same _members table so the two
        /// always refer to the same class pair.
        /// </summary>
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when a Java Note reaches managed code without an existing peer. It also serves as
        /// the activation constructor for managed subclasses. The transfer argument says whether
        /// the new wrapper takes ownership of the passed reference, and so whether it deletes that
        /// reference later.
        /// </summary>
        protected Note (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        /// <summary>
        /// The JNI signature lists a String and a NoteProperties parameter and a void return. That
        /// is why the argument buffer below has exactly two slots, filled in that order.
        /// </summary>
        [Register (".ctor", "(Ljava/lang/String;Lcom/lorvinix/documents/contracts/notes/NoteProperties;)V", "")]
        public unsafe Note (string? noteId, global::Com.Lorvinix.Documents.Contracts.Notes.NoteProperties? properties) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // The handle is already set when Java created the object first and then activated this
            // managed peer. Returning here prevents a second Java object from being constructed
            // for the same managed instance.
            if (Handle != IntPtr.Zero)
                return;

            // The managed id is turned into a new local Java string. This reference has to be
            // released after the constructor call, which the finally block does.
            IntPtr native_noteId = JNIEnv.NewString (noteId);
            try {
                // The arguments live on the stack only for this call, so nothing needs to be
                // freed. Slot 0 is the id string and slot 1 is the properties handle, or a JNI
                // null when properties is null.
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_noteId);
                __args [1] = new JniArgumentValue ((properties == null) ? IntPtr.Zero : ((global::Java.Lang.Object) properties).Handle);
                // Passing GetType() rather than typeof(Note) means a managed subclass gets an
                // instance of its own Java wrapper class instead of a plain Note.
                // StartCreateInstance allocates the Java object but does not run its constructor
                // yet.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/String;Lcom/lorvinix/documents/contracts/notes/NoteProperties;)V", GetType (), __args);
                // The handle must be bound before the Java constructor runs. If that constructor
                // calls an overridden method, the n_ callback then finds this managed object
                // instead of creating a second peer. TransferLocalRef hands the local reference
                // over to this wrapper.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                // Runs the Java constructor on the object allocated above with the same two
                // arguments. Its signature string has to match the one passed to
                // StartCreateInstance.
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/String;Lcom/lorvinix/documents/contracts/notes/NoteProperties;)V", this, __args);
            } finally {
                // Runs even if the Java constructor throws, so the temporary string reference
                // never outlives this call. JNI allows only a limited number of local references
                // per frame.
                JNIEnv.DeleteLocalRef (native_noteId);
            }
        }

        /// <summary>
        /// This is the connector the runtime looks up by name from the Register attribute on the
        /// Attachments getter. It runs only when a managed subclass overrides that getter, and
        /// returns the same cached delegate on every later request.
        /// </summary>
        static Delegate GetGetAttachmentsHandler ()
        {
            if (cb_getAttachments == null)
                cb_getAttachments = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAttachments);
            return cb_getAttachments;
        }

        /// <summary>
        /// Java calls this when an overriding subclass's getAttachments runs. Both references
        /// belong to the JNI frame of the call, so GetObject uses DoNotTransfer and leaves them for
        /// JNI to release when the method returns.
        /// </summary>
        static IntPtr n_GetAttachments (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reading __this.Attachments dispatches virtually to the managed override. The
            // resulting list is handed back to Java as a local reference to a Java list, which JNI
            // releases when the callback returns.
            return global::Android.Runtime.JavaList<global::Com.Lorvinix.Documents.Contracts.Notes.NoteAttachment>.ToLocalJniHandle (__this.Attachments);
        }

        /// <summary>
        /// The typed view of the no-argument getAttachments. A Class-filtered overload,
        /// GetAttachments, appears further down.
        /// </summary>
        public virtual unsafe global::System.Collections.Generic.IList<global::Com.Lorvinix.Documents.Contracts.Notes.NoteAttachment> Attachments {
            [Register ("getAttachments", "()Ljava/util/List;", "GetGetAttachmentsHandler")]
            get {
                // The Java call returns a new local reference. TransferLocalRef lets the JavaList
                // wrapper take ownership of it, so the caller does not delete anything.
                return global::Android.Runtime.JavaList<Com.Lorvinix.Documents.Contracts.Notes.NoteAttachment>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAttachments.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetColorHandler ()
        {
            if (cb_getColor == null)
                cb_getColor = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetColor);
            return cb_getColor;
        }

        /// <summary>
        /// Primitive int results cross JNI by value, so unlike the object callbacks nothing needs
        /// to be turned into a handle.
        /// </summary>
        static int n_GetColor (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads the Color property through the override. Java receives the plain int, which is
            // never null, unlike the Integer that SetColor accepts.
            return __this.Color;
        }

        /// <summary>
        /// Read-only here because Java's setter takes a boxed Integer, not an int. The two cannot
        /// form one property, so setting is done through SetColor.
        /// </summary>
        public virtual unsafe int Color {
            [Register ("getColor", "()I", "GetGetColorHandler")]
            get {
                // The key "getColor.()I" is the method name, a dot, then its signature: no
                // parameters, int result.
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getColor.()I", this, null);
            }
        }

        static Delegate GetGetCreatedHandler ()
        {
            if (cb_getCreated == null)
                cb_getCreated = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetCreated);
            return cb_getCreated;
        }

        static IntPtr n_GetCreated (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // ToLocalJniHandle returns a fresh local reference to the Date's Java object. Java
            // owns it after the return, and JNI frees it when the native frame ends.
            return JNIEnv.ToLocalJniHandle (__this.Created);
        }

        public virtual unsafe global::Java.Util.Date Created {
            [Register ("getCreated", "()Ljava/util/Date;", "GetGetCreatedHandler")]
            get {
                // The trailing ! only silences the compiler's nullable warning. If Java returns
                // null, this property still yields null despite its non-nullable type.
                return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getCreated.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        static Delegate GetGetEffectiveReferenceHandler ()
        {
            if (cb_getEffectiveReference == null)
                cb_getEffectiveReference = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetEffectiveReference);
            return cb_getEffectiveReference;
        }

        /// <summary>
        /// The returned object is typed only by the IDataTypeReference interface. Turning it into a
        /// handle works for any implementation backed by a Java object.
        /// </summary>
        static IntPtr n_GetEffectiveReference (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.EffectiveReference);
        }

        public virtual unsafe global::Com.Lorvinix.Datatypes.IDataTypeReference EffectiveReference {
            [Register ("getEffectiveReference", "()Lcom/lorvinix/datatypes/IDataTypeReference;", "GetGetEffectiveReferenceHandler")]
            get {
                // Asking GetObject for an interface type returns either the existing managed peer
                // or a wrapper that implements the interface on top of the Java object.
                return global::Java.Lang.Object.GetObject<Com.Lorvinix.Datatypes.IDataTypeReference> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getEffectiveReference.()Lcom/lorvinix/datatypes/IDataTypeReference;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        static Delegate GetGetExtraHandler ()
        {
            if (cb_getExtra == null)
                cb_getExtra = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetExtra);
            return cb_getExtra;
        }

        static IntPtr n_GetExtra (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // A new Java string is made on every call, and the callback's caller takes it over.
            // The managed property may return null here because Extra is declared nullable.
            return JNIEnv.NewString (__this.Extra);
        }

        public virtual unsafe string? Extra {
            [Register ("getExtra", "()Ljava/lang/String;", "GetGetExtraHandler")]
            get {
                // GetString copies the Java characters into a managed string and, because of
                // TransferLocalRef, releases the local reference. No ! is applied, so a Java null
                // stays null.
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getExtra.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetHasUnsupportedRichTextHandler ()
        {
            if (cb_hasUnsupportedRichText == null)
                cb_hasUnsupportedRichText = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_HasUnsupportedRichText);
            return cb_hasUnsupportedRichText;
        }

        /// <summary>
        /// JNI booleans map to bool in both directions, so no handle work or cleanup is needed for
        /// this callback.
        /// </summary>
        static bool n_HasUnsupportedRichText (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.HasUnsupportedRichText;
        }

        public virtual unsafe bool HasUnsupportedRichText {
            [Register ("hasUnsupportedRichText", "()Z", "GetHasUnsupportedRichTextHandler")]
            get {
                // The signature code Z stands for a JNI boolean, which is why the boolean variant
                // of the invoke call is used.
                return _members.InstanceMethods.InvokeVirtualBooleanMethod ("hasUnsupportedRichText.()Z", this, null);
            }
        }

        static Delegate GetGetImportIdHandler ()
        {
            if (cb_getImportId == null)
                cb_getImportId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetImportId);
            return cb_getImportId;
        }

        static IntPtr n_GetImportId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Returns a new Java string built from whatever the override produces, including null,
            // since ImportId is declared nullable.
            return JNIEnv.NewString (__this.ImportId);
        }

        public virtual unsafe string? ImportId {
            [Register ("getImportId", "()Ljava/lang/String;", "GetGetImportIdHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getImportId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetIndicatorKindHandler ()
        {
            if (cb_getIndicatorKind == null)
                cb_getIndicatorKind = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetIndicatorKind);
            return cb_getIndicatorKind;
        }

        static IntPtr n_GetIndicatorKind (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the override's enum-like object in a local handle for Java. Null cannot be
            // ruled out here because the managed getter may hand back a suppressed null.
            return JNIEnv.ToLocalJniHandle (__this.IndicatorKind);
        }

        /// <summary>
        /// The setter gets its own connector and cache field, separate from the getter's, so a
        /// subclass may override either accessor on its own.
        /// </summary>
        static Delegate GetSetIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_Handler ()
        {
            if (cb_setIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_ == null)
                cb_setIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_);
            return cb_setIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_;
        }

        /// <summary>
        /// Java calls this with a reference to the new indicator kind. Like the instance handle, it
        /// is borrowed from the JNI frame and must not be deleted here.
        /// </summary>
        static void n_SetIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_ (IntPtr jnienv, IntPtr native__this, IntPtr native_indicatorKind)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The result may be null when Java passed null. The ! below only quiets the compiler
            // and forwards that null to the setter unchanged.
            global::Com.Lorvinix.Documents.Contracts.Notes.NoteIndicatorKind? indicatorKind = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NoteIndicatorKind> (native_indicatorKind, JniHandleOwnership.DoNotTransfer);
            __this.IndicatorKind = indicatorKind!;
        }

        public virtual unsafe global::Com.Lorvinix.Documents.Contracts.Notes.NoteIndicatorKind IndicatorKind {
            [Register ("getIndicatorKind", "()Lcom/lorvinix/documents/contracts/notes/NoteIndicatorKind;", "GetGetIndicatorKindHandler")]
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NoteIndicatorKind> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getIndicatorKind.()Lcom/lorvinix/documents/contracts/notes/NoteIndicatorKind;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            // The setter's Register attribute names its own connector, so overriding only the
            // setter still routes Java calls to managed code.
            [Register ("setIndicatorKind", "(Lcom/lorvinix/documents/contracts/notes/NoteIndicatorKind;)V", "GetSetIndicatorKind_Lcom_lorvinix_documents_contracts_notes_NoteIndicatorKind_Handler")]
            set {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null value goes to Java as a JNI null rather than failing here. A non-null
                // value has its existing Java handle passed, and no new reference is created.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                // The call is virtual, so a Java subclass override of setIndicatorKind runs if one
                // exists.
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setIndicatorKind.(Lcom/lorvinix/documents/contracts/notes/NoteIndicatorKind;)V", this, __args);
            }
        }

        static Delegate GetIsEditedHandler ()
        {
            if (cb_isEdited == null)
                cb_isEdited = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsEdited);
            return cb_isEdited;
        }

        static bool n_IsEdited (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.IsEdited;
        }

        static Delegate GetSetIsEdited_ZHandler ()
        {
            if (cb_setIsEdited_Z == null)
                cb_setIsEdited_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetIsEdited_Z);
            return cb_setIsEdited_Z;
        }

        /// <summary>
        /// The boolean argument arrives already converted from a JNI boolean, so the setter
        /// receives it directly.
        /// </summary>
        static void n_SetIsEdited_Z (IntPtr jnienv, IntPtr native__this, bool isEdited)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.IsEdited = isEdited;
        }

        public virtual unsafe bool IsEdited {
            [Register ("isEdited", "()Z", "GetIsEditedHandler")]
            get {
                return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isEdited.()Z", this, null);
            }
            [Register ("setIsEdited", "(Z)V", "GetSetIsEdited_ZHandler")]
            set {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A bool goes straight into the argument slot as a JNI boolean, with no local
                // reference to clean up, unlike the string setters.
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setIsEdited.(Z)V", this, __args);
            }
        }

        static Delegate GetIsNewHandler ()
        {
            if (cb_isNew == null)
                cb_isNew = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsNew);
            return cb_isNew;
        }

        static bool n_IsNew (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.IsNew;
        }

        /// <summary>
        /// Read-only in managed code: Java exposes isNew with no matching setter, so whatever marks
        /// a note as new happens on the Java side.
        /// </summary>
        public virtual unsafe bool IsNew {
            [Register ("isNew", "()Z", "GetIsNewHandler")]
            get {
                return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isNew.()Z", this, null);
            }
        }

        static Delegate GetGetLabelsHandler ()
        {
            if (cb_getLabels == null)
                cb_getLabels = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLabels);
            return cb_getLabels;
        }

        static IntPtr n_GetLabels (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Labels is nullable, so a null from the override becomes a Java null string rather
            // than an error.
            return JNIEnv.NewString (__this.Labels);
        }

        public virtual unsafe string? Labels {
            [Register ("getLabels", "()Ljava/lang/String;", "GetGetLabelsHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getLabels.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetLevelHandler ()
        {
            if (cb_getLevel == null)
                cb_getLevel = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetLevel);
            return cb_getLevel;
        }

        /// <summary>
        /// Level is an int computed on the Java side or by an override. Nothing here limits its
        /// range.
        /// </summary>
        static int n_GetLevel (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.Level;
        }

        public virtual unsafe int Level {
            [Register ("getLevel", "()I", "GetGetLevelHandler")]
            get {
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getLevel.()I", this, null);
            }
        }

        static Delegate GetGetMarkupKindHandler ()
        {
            if (cb_getMarkupKind == null)
                cb_getMarkupKind = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMarkupKind);
            return cb_getMarkupKind;
        }

        static IntPtr n_GetMarkupKind (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The markup kind is handed back as a new local reference, like the other object-typed
            // getters.
            return JNIEnv.ToLocalJniHandle (__this.MarkupKind);
        }

        static Delegate GetSetMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_Handler ()
        {
            if (cb_setMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_ == null)
                cb_setMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_);
            return cb_setMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_;
        }

        static void n_SetMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_ (IntPtr jnienv, IntPtr native__this, IntPtr native_markupKind)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Same pattern as the indicator-kind setter callback: the borrowed reference is
            // wrapped without taking ownership, and a Java null passes straight through.
            global::Com.Lorvinix.Documents.Contracts.Notes.NoteMarkupKind? markupKind = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NoteMarkupKind> (native_markupKind, JniHandleOwnership.DoNotTransfer);
            __this.MarkupKind = markupKind!;
        }

        public virtual unsafe global::Com.Lorvinix.Documents.Contracts.Notes.NoteMarkupKind MarkupKind {
            [Register ("getMarkupKind", "()Lcom/lorvinix/documents/contracts/notes/NoteMarkupKind;", "GetGetMarkupKindHandler")]
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NoteMarkupKind> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMarkupKind.()Lcom/lorvinix/documents/contracts/notes/NoteMarkupKind;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            // The setter has its own connector, separate from the getter's.
            [Register ("setMarkupKind", "(Lcom/lorvinix/documents/contracts/notes/NoteMarkupKind;)V", "GetSetMarkupKind_Lcom_lorvinix_documents_contracts_notes_NoteMarkupKind_Handler")]
            set {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null markup kind is sent as a JNI null.
                __args [0] = new JniArgumentValue ((value == null) ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setMarkupKind.(Lcom/lorvinix/documents/contracts/notes/NoteMarkupKind;)V", this, __args);
            }
        }

        static Delegate GetGetMarkupStylePathHandler ()
        {
            if (cb_getMarkupStylePath == null)
                cb_getMarkupStylePath = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMarkupStylePath);
            return cb_getMarkupStylePath;
        }

        static IntPtr n_GetMarkupStylePath (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewString (__this.MarkupStylePath);
        }

        static Delegate GetSetMarkupStylePath_Ljava_lang_String_Handler ()
        {
            if (cb_setMarkupStylePath_Ljava_lang_String_ == null)
                cb_setMarkupStylePath_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMarkupStylePath_Ljava_lang_String_);
            return cb_setMarkupStylePath_Ljava_lang_String_;
        }

        static void n_SetMarkupStylePath_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_markupStylePath)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Unlike the non-nullable string setters, no ! is applied here, because
            // MarkupStylePath is declared nullable and null is a valid value.
            string? markupStylePath = JNIEnv.GetString (native_markupStylePath, JniHandleOwnership.DoNotTransfer);
            __this.MarkupStylePath = markupStylePath;
        }

        public virtual unsafe string? MarkupStylePath {
            [Register ("getMarkupStylePath", "()Ljava/lang/String;", "GetGetMarkupStylePathHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getMarkupStylePath.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
            [Register ("setMarkupStylePath", "(Ljava/lang/String;)V", "GetSetMarkupStylePath_Ljava_lang_String_Handler")]
            set {
                // The managed string is copied into a new local Java string for the duration of
                // the call.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setMarkupStylePath.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        static Delegate GetGetModifiedHandler ()
        {
            if (cb_getModified == null)
                cb_getModified = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetModified);
            return cb_getModified;
        }

        static IntPtr n_GetModified (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Modified is a java.util.Date like Created, and is passed back as a new local
            // reference.
            return JNIEnv.ToLocalJniHandle (__this.Modified);
        }

        public virtual unsafe global::Java.Util.Date Modified {
            [Register ("getModified", "()Ljava/util/Date;", "GetGetModifiedHandler")]
            get {
                // As with Created, the ! does not stop a null: a Java null date arrives as null.
                return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getModified.()Ljava/util/Date;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        static Delegate GetGetNoteIdHandler ()
        {
            if (cb_getNoteId == null)
                cb_getNoteId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNoteId);
            return cb_getNoteId;
        }

        static IntPtr n_GetNoteId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.NewString (__this.NoteId);
        }

        static Delegate GetSetNoteId_Ljava_lang_String_Handler ()
        {
            if (cb_setNoteId_Ljava_lang_String_ == null)
                cb_setNoteId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetNoteId_Ljava_lang_String_);
            return cb_setNoteId_Ljava_lang_String_;
        }

        static void n_SetNoteId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_noteId)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The Java id string is only borrowed, so GetString reads it with DoNotTransfer and
            // leaves the reference for JNI to free.
            string? noteId = JNIEnv.GetString (native_noteId, JniHandleOwnership.DoNotTransfer);
            __this.NoteId = noteId!;
        }

        /// <summary>
        /// NoteId is declared non-nullable, but both accessors only suppress nullability. A null
        /// from Java or from the caller passes through unchanged.
        /// </summary>
        public virtual unsafe string NoteId {
            [Register ("getNoteId", "()Ljava/lang/String;", "GetGetNoteIdHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getNoteId.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            [Register ("setNoteId", "(Ljava/lang/String;)V", "GetSetNoteId_Ljava_lang_String_Handler")]
            set {
                // The same id conversion as in the constructor: a temporary local string passed as
                // the only argument and released in the finally block.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setNoteId.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        static Delegate GetGetNoteKindHandler ()
        {
            if (cb_getNoteKind == null)
                cb_getNoteKind = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetNoteKind);
            return cb_getNoteKind;
        }

        static IntPtr n_GetNoteKind (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // NoteKind is typed as NoteAttachmentKind in both the Java signature and the managed
            // type, so callers compare it against that type's values.
            return JNIEnv.ToLocalJniHandle (__this.NoteKind);
        }

        /// <summary>
        /// Read-only: Java exposes only getNoteKind.
        /// </summary>
        public virtual unsafe global::Com.Lorvinix.Documents.Contracts.Notes.NoteAttachmentKind NoteKind {
            [Register ("getNoteKind", "()Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;", "GetGetNoteKindHandler")]
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NoteAttachmentKind> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getNoteKind.()Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        static Delegate GetGetPlainContentHandler ()
        {
            if (cb_getPlainContent == null)
                cb_getPlainContent = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPlainContent);
            return cb_getPlainContent;
        }

        static IntPtr n_GetPlainContent (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Plain content is declared non-nullable, yet a null returned by an override still
            // goes to Java as a null string.
            return JNIEnv.NewString (__this.PlainContent);
        }

        static Delegate GetSetPlainContent_Ljava_lang_String_Handler ()
        {
            if (cb_setPlainContent_Ljava_lang_String_ == null)
                cb_setPlainContent_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPlainContent_Ljava_lang_String_);
            return cb_setPlainContent_Ljava_lang_String_;
        }

        static void n_SetPlainContent_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the borrowed Java string before calling the override. The local is named
            // value because the Java parameter name is used as it stands.
            string? value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
            __this.PlainContent = value!;
        }

        public virtual unsafe string PlainContent {
            [Register ("getPlainContent", "()Ljava/lang/String;", "GetGetPlainContentHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPlainContent.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            [Register ("setPlainContent", "(Ljava/lang/String;)V", "GetSetPlainContent_Ljava_lang_String_Handler")]
            set {
                // The plain content may be long, but it is still copied into exactly one temporary
                // Java string per call.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setPlainContent.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        static Delegate GetGetPlainUserTitleHandler ()
        {
            if (cb_getPlainUserTitle == null)
                cb_getPlainUserTitle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetPlainUserTitle);
            return cb_getPlainUserTitle;
        }

        static IntPtr n_GetPlainUserTitle (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Plain and rich-text titles are separate properties, so an override of this getter
            // does not affect RichTextUserTitle.
            return JNIEnv.NewString (__this.PlainUserTitle);
        }

        static Delegate GetSetPlainUserTitle_Ljava_lang_String_Handler ()
        {
            if (cb_setPlainUserTitle_Ljava_lang_String_ == null)
                cb_setPlainUserTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetPlainUserTitle_Ljava_lang_String_);
            return cb_setPlainUserTitle_Ljava_lang_String_;
        }

        static void n_SetPlainUserTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads the borrowed title string without taking ownership, then hands it to the
            // managed setter.
            string? value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
            __this.PlainUserTitle = value!;
        }

        public virtual unsafe string PlainUserTitle {
            [Register ("getPlainUserTitle", "()Ljava/lang/String;", "GetGetPlainUserTitleHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getPlainUserTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            [Register ("setPlainUserTitle", "(Ljava/lang/String;)V", "GetSetPlainUserTitle_Ljava_lang_String_Handler")]
            set {
                // The title is copied into a temporary Java string that the finally block always
                // deletes.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setPlainUserTitle.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        static Delegate GetGetPositionHandler ()
        {
            if (cb_getPosition == null)
                cb_getPosition = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetPosition);
            return cb_getPosition;
        }

        static int n_GetPosition (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Returns the override's int as is. The Java caller sees the same value, including
            // negatives.
            return __this.Position;
        }

        static Delegate GetSetPosition_IHandler ()
        {
            if (cb_setPosition_I == null)
                cb_setPosition_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetPosition_I);
            return cb_setPosition_I;
        }

        static void n_SetPosition_I (IntPtr jnienv, IntPtr native__this, int position)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // No range check happens in managed code: any int Java passes, including negatives,
            // reaches the setter.
            __this.Position = position;
        }

        public virtual unsafe int Position {
            [Register ("getPosition", "()I", "GetGetPositionHandler")]
            get {
                return _members.InstanceMethods.InvokeVirtualInt32Method ("getPosition.()I", this, null);
            }
            [Register ("setPosition", "(I)V", "GetSetPosition_IHandler")]
            set {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The int goes into the single argument slot by value. Signature "(I)V" means one
                // int parameter and no result.
                __args [0] = new JniArgumentValue (value);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("setPosition.(I)V", this, __args);
            }
        }

        static Delegate GetGetPropertiesHandler ()
        {
            if (cb_getProperties == null)
                cb_getProperties = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetProperties);
            return cb_getProperties;
        }

        static IntPtr n_GetProperties (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The properties object given to the constructor is of this same type, so a subclass
            // override here decides what Java code sees as the note's properties.
            return JNIEnv.ToLocalJniHandle (__this.Properties);
        }

        public virtual unsafe global::Com.Lorvinix.Documents.Contracts.Notes.NoteProperties Properties {
            [Register ("getProperties", "()Lcom/lorvinix/documents/contracts/notes/NoteProperties;", "GetGetPropertiesHandler")]
            get {
                // Wraps the Java properties object, reusing an existing managed peer when one is
                // registered for that handle.
                return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NoteProperties> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getProperties.()Lcom/lorvinix/documents/contracts/notes/NoteProperties;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        static Delegate GetGetRichTextContentHandler ()
        {
            if (cb_getRichTextContent == null)
                cb_getRichTextContent = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRichTextContent);
            return cb_getRichTextContent;
        }

        static IntPtr n_GetRichTextContent (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Rich-text content crosses as a plain Java string. Any parsing happens elsewhere.
            return JNIEnv.NewString (__this.RichTextContent);
        }

        static Delegate GetSetRichTextContent_Ljava_lang_String_Handler ()
        {
            if (cb_setRichTextContent_Ljava_lang_String_ == null)
                cb_setRichTextContent_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRichTextContent_Ljava_lang_String_);
            return cb_setRichTextContent_Ljava_lang_String_;
        }

        static void n_SetRichTextContent_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Reads the borrowed Java string and passes it on to the override.
            string? value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
            __this.RichTextContent = value!;
        }

        public virtual unsafe string RichTextContent {
            [Register ("getRichTextContent", "()Ljava/lang/String;", "GetGetRichTextContentHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getRichTextContent.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            [Register ("setRichTextContent", "(Ljava/lang/String;)V", "GetSetRichTextContent_Ljava_lang_String_Handler")]
            set {
                // Copies the rich-text content into a local Java string for the call, which is
                // always released in the finally block.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setRichTextContent.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        static Delegate GetGetRichTextUserTitleHandler ()
        {
            if (cb_getRichTextUserTitle == null)
                cb_getRichTextUserTitle = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRichTextUserTitle);
            return cb_getRichTextUserTitle;
        }

        static IntPtr n_GetRichTextUserTitle (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Makes a new Java string from the override's rich-text title.
            return JNIEnv.NewString (__this.RichTextUserTitle);
        }

        static Delegate GetSetRichTextUserTitle_Ljava_lang_String_Handler ()
        {
            if (cb_setRichTextUserTitle_Ljava_lang_String_ == null)
                cb_setRichTextUserTitle_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRichTextUserTitle_Ljava_lang_String_);
            return cb_setRichTextUserTitle_Ljava_lang_String_;
        }

        static void n_SetRichTextUserTitle_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_value)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Converts the borrowed title reference without taking ownership.
            string? value = JNIEnv.GetString (native_value, JniHandleOwnership.DoNotTransfer);
            __this.RichTextUserTitle = value!;
        }

        public virtual unsafe string RichTextUserTitle {
            [Register ("getRichTextUserTitle", "()Ljava/lang/String;", "GetGetRichTextUserTitleHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getRichTextUserTitle.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            [Register ("setRichTextUserTitle", "(Ljava/lang/String;)V", "GetSetRichTextUserTitle_Ljava_lang_String_Handler")]
            set {
                // Same release-in-finally pattern as the other string setters.
                IntPtr native_value = JNIEnv.NewString (value);
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    __args [0] = new JniArgumentValue (native_value);
                    _members.InstanceMethods.InvokeVirtualVoidMethod ("setRichTextUserTitle.(Ljava/lang/String;)V", this, __args);
                } finally {
                    JNIEnv.DeleteLocalRef (native_value);
                }
            }
        }

        static Delegate GetGetSyncIdHandler ()
        {
            if (cb_getSyncId == null)
                cb_getSyncId = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetSyncId);
            return cb_getSyncId;
        }

        static IntPtr n_GetSyncId (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Wraps the managed UUID's handle for Java. A null sync id becomes a JNI null.
            return JNIEnv.ToLocalJniHandle (__this.SyncId);
        }

        public virtual unsafe global::Java.Util.UUID? SyncId {
            [Register ("getSyncId", "()Ljava/util/UUID;", "GetGetSyncIdHandler")]
            get {
                // No ! here: SyncId is declared nullable, so a note without a sync id yields null.
                return global::Java.Lang.Object.GetObject<global::Java.Util.UUID> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getSyncId.()Ljava/util/UUID;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetGetTagsHandler ()
        {
            if (cb_getTags == null)
                cb_getTags = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetTags);
            return cb_getTags;
        }

        static IntPtr n_GetTags (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Tags is nullable and read-only here, and is returned to Java as a new string.
            return JNIEnv.NewString (__this.Tags);
        }

        public virtual unsafe string? Tags {
            [Register ("getTags", "()Ljava/lang/String;", "GetGetTagsHandler")]
            get {
                return JNIEnv.GetString (_members.InstanceMethods.InvokeVirtualObjectMethod ("getTags.()Ljava/lang/String;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        static Delegate GetAddNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_Handler ()
        {
            if (cb_addNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_ == null)
                cb_addNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_AddNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_);
            return cb_addNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_;
        }

        static void n_AddNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_noteChangedRunnable)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The runnable is looked up through its interface type. A Java null comes through as
            // null and is passed on.
            global::Com.Lorvinix.Utility.IRunnableOfT? noteChangedRunnable = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Utility.IRunnableOfT> (native_noteChangedRunnable, JniHandleOwnership.DoNotTransfer);
            __this.AddNoteChangedRunnable (noteChangedRunnable!);
        }

        /// <summary>
        /// Registers a change callback on the Java note. Java code decides when it fires and
        /// whether duplicates are kept.
        /// </summary>
        [Register ("addNoteChangedRunnable", "(Lcom/lorvinix/utility/RunnableOfT;)V", "GetAddNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_Handler")]
        public virtual unsafe void AddNoteChangedRunnable (global::Com.Lorvinix.Utility.IRunnableOfT? noteChangedRunnable)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // The interface value is cast to Java.Lang.Object to get its handle. An implementation
            // that does not derive from Java.Lang.Object makes this cast throw
            // InvalidCastException before any Java call is made.
            __args [0] = new JniArgumentValue ((noteChangedRunnable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) noteChangedRunnable).Handle);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("addNoteChangedRunnable.(Lcom/lorvinix/utility/RunnableOfT;)V", this, __args);
        }

        static Delegate GetCopyAsNewHandler ()
        {
            if (cb_copyAsNew == null)
                cb_copyAsNew = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_CopyAsNew);
            return cb_copyAsNew;
        }

        static IntPtr n_CopyAsNew (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // CopyAsNew may be overridden. Whatever note it returns goes back to Java as a local
            // reference.
            return JNIEnv.ToLocalJniHandle (__this.CopyAsNew ());
        }

        [Register ("copyAsNew", "()Lcom/lorvinix/documents/contracts/notes/Note;", "GetCopyAsNewHandler")]
        public virtual unsafe global::Com.Lorvinix.Documents.Contracts.Notes.Note CopyAsNew ()
        {
            // The copy is a separate Java object whose wrapper owns the returned reference.
            // Nothing in this method changes the original note.
            return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (_members.InstanceMethods.InvokeVirtualObjectMethod ("copyAsNew.()Lcom/lorvinix/documents/contracts/notes/Note;", this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
        }

        /// <summary>
        /// Static factories call Java statics directly on the class, with no instance or virtual
        /// dispatch, so a managed subclass cannot override them.
        /// </summary>
        [Register ("create", "()Lcom/lorvinix/documents/contracts/notes/Note;", "")]
        public static unsafe global::Com.Lorvinix.Documents.Contracts.Notes.Note? Create ()
        {
            // The result is nullable because GetObject passes a Java null straight through, and no
            // ! is applied.
            return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (_members.StaticMethods.InvokeObjectMethod ("create.()Lcom/lorvinix/documents/contracts/notes/Note;", null).Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register ("create", "(Lcom/lorvinix/datatypes/IDataTypeReference;)Lcom/lorvinix/documents/contracts/notes/Note;", "")]
        public static unsafe global::Com.Lorvinix.Documents.Contracts.Notes.Note? Create (global::Com.Lorvinix.Datatypes.IDataTypeReference? reference)
        {
            // A null reference argument is sent as a JNI null, and the Java factory decides what
            // that means.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // The explicit cast of the interface value throws InvalidCastException if its
            // implementation is not a Java.Lang.Object subclass.
            __args [0] = new JniArgumentValue ((reference == null) ? IntPtr.Zero : ((global::Java.Lang.Object) reference).Handle);
            return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (_members.StaticMethods.InvokeObjectMethod ("create.(Lcom/lorvinix/datatypes/IDataTypeReference;)Lcom/lorvinix/documents/contracts/notes/Note;", __args).Handle, JniHandleOwnership.TransferLocalRef);
        }

        [Register ("create", "(Lcom/lorvinix/digitallibrary/ResourceTextRange;)Lcom/lorvinix/documents/contracts/notes/Note;", "")]
        public static unsafe global::Com.Lorvinix.Documents.Contracts.Notes.Note? Create (global::Com.Lorvinix.Digitallibrary.ResourceTextRange? textRange)
        {
            // Builds a note from a text range. The single argument slot matches the one-parameter
            // signature below.
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue ((textRange == null) ? IntPtr.Zero : ((global::Java.Lang.Object) textRange).Handle);
            // Which Java create overload runs is chosen by the signature string, not by the
            // managed argument's type. This string must name ResourceTextRange exactly.
            return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (_members.StaticMethods.InvokeObjectMethod ("create.(Lcom/lorvinix/digitallibrary/ResourceTextRange;)Lcom/lorvinix/documents/contracts/notes/Note;", __args).Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate GetGetAttachments_Ljava_lang_Class_Handler ()
        {
            if (cb_getAttachments_Ljava_lang_Class_ == null)
                cb_getAttachments_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetAttachments_Ljava_lang_Class_);
            return cb_getAttachments_Ljava_lang_Class_;
        }

        /// <summary>
        /// Serves Java calls to the Class-filtered getAttachments. It has its own connector,
        /// separate from the no-argument Attachments getter, because the signatures differ.
        /// </summary>
        static IntPtr n_GetAttachments_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_klass)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The requested class arrives as a borrowed reference and may be null. It is passed on
            // unchanged.
            global::Java.Lang.Class? klass = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_klass, JniHandleOwnership.DoNotTransfer);
            // Uses the non-generic JavaList, matching the untyped IList the overload returns, to
            // give Java a local list reference.
            return global::Android.Runtime.JavaList.ToLocalJniHandle (__this.GetAttachments (klass!));
        }

        /// <summary>
        /// The attribute records the Java type parameter and its bound. The managed signature loses
        /// T, so elements come back as untyped objects.
        /// </summary>
        [Register ("getAttachments", "(Ljava/lang/Class;)Ljava/util/List;", "GetGetAttachments_Ljava_lang_Class_Handler")]
        [global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.lorvinix.documents.contracts.notes.NoteAttachment"})]
        public virtual unsafe global::System.Collections.IList? GetAttachments (global::Java.Lang.Class? klass)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue ((klass == null) ? IntPtr.Zero : ((global::Java.Lang.Object) klass).Handle);
            // Result elements are untyped. Callers cast each one to the attachment subtype they
            // asked for by class.
            return global::Android.Runtime.JavaList.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod ("getAttachments.(Ljava/lang/Class;)Ljava/util/List;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate GetGetFirstAttachment_Ljava_lang_Class_Handler ()
        {
            if (cb_getFirstAttachment_Ljava_lang_Class_ == null)
                cb_getFirstAttachment_Ljava_lang_Class_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetFirstAttachment_Ljava_lang_Class_);
            return cb_getFirstAttachment_Ljava_lang_Class_;
        }

        static IntPtr n_GetFirstAttachment_Ljava_lang_Class_ (IntPtr jnienv, IntPtr native__this, IntPtr native_klass)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Java.Lang.Class? klass = global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (native_klass, JniHandleOwnership.DoNotTransfer);
            // Returns the override's chosen attachment as a local handle, or a JNI null when it
            // found none.
            return JNIEnv.ToLocalJniHandle (__this.GetFirstAttachment (klass!));
        }

        [Register ("getFirstAttachment", "(Ljava/lang/Class;)Lcom/lorvinix/documents/contracts/notes/NoteAttachment;", "GetGetFirstAttachment_Ljava_lang_Class_Handler")]
        [global::Java.Interop.JavaTypeParameters (new string [] {"T extends com.lorvinix.documents.contracts.notes.NoteAttachment"})]
        public virtual unsafe global::Java.Lang.Object? GetFirstAttachment (global::Java.Lang.Class? klass)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue ((klass == null) ? IntPtr.Zero : ((global::Java.Lang.Object) klass).Handle);
            // A null return from Java means no attachment of that class, and it comes back as
            // null.
            return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod ("getFirstAttachment.(Ljava/lang/Class;)Lcom/lorvinix/documents/contracts/notes/NoteAttachment;", this, __args).Handle, JniHandleOwnership.TransferLocalRef);
        }

        /// <summary>
        /// A static helper on the Java class that takes the note to title as an argument, so it is
        /// not affected by overrides of the title properties on a managed subclass.
        /// </summary>
        [Register ("getTitleForNote", "(Lcom/lorvinix/documents/contracts/notes/Note;)Ljava/lang/String;", "")]
        public static unsafe string? GetTitleForNote (global::Com.Lorvinix.Documents.Contracts.Notes.Note? note)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null note goes to Java as a JNI null.
            __args [0] = new JniArgumentValue ((note == null) ? IntPtr.Zero : ((global::Java.Lang.Object) note).Handle);
            // Converts the Java result into a managed string and releases its local reference. A
            // null result stays null.
            return JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getTitleForNote.(Lcom/lorvinix/documents/contracts/notes/Note;)Ljava/lang/String;", __args).Handle, JniHandleOwnership.TransferLocalRef);
        }

        static Delegate GetRemoveNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_Handler ()
        {
            if (cb_removeNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_ == null)
                cb_removeNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_RemoveNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_);
            return cb_removeNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_;
        }

        static void n_RemoveNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_ (IntPtr jnienv, IntPtr native__this, IntPtr native_noteChangedRunnable)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The runnable to remove is resolved to its managed peer, or to an interface wrapper,
            // from a borrowed reference.
            global::Com.Lorvinix.Utility.IRunnableOfT? noteChangedRunnable = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Utility.IRunnableOfT> (native_noteChangedRunnable, JniHandleOwnership.DoNotTransfer);
            __this.RemoveNoteChangedRunnable (noteChangedRunnable!);
        }

        /// <summary>
        /// The counterpart to AddNoteChangedRunnable. Whether removal matches by identity is
        /// decided in Java.
        /// </summary>
        [Register ("removeNoteChangedRunnable", "(Lcom/lorvinix/utility/RunnableOfT;)V", "GetRemoveNoteChangedRunnable_Lcom_lorvinix_utility_RunnableOfT_Handler")]
        public virtual unsafe void RemoveNoteChangedRunnable (global::Com.Lorvinix.Utility.IRunnableOfT? noteChangedRunnable)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // Same cast rule as adding: the runnable must derive from Java.Lang.Object, or the
            // cast throws.
            __args [0] = new JniArgumentValue ((noteChangedRunnable == null) ? IntPtr.Zero : ((global::Java.Lang.Object) noteChangedRunnable).Handle);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("removeNoteChangedRunnable.(Lcom/lorvinix/utility/RunnableOfT;)V", this, __args);
        }

        static Delegate GetSetColor_Ljava_lang_Integer_Handler ()
        {
            if (cb_setColor_Ljava_lang_Integer_ == null)
                cb_setColor_Ljava_lang_Integer_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetColor_Ljava_lang_Integer_);
            return cb_setColor_Ljava_lang_Integer_;
        }

        static void n_SetColor_Ljava_lang_Integer_ (IntPtr jnienv, IntPtr native__this, IntPtr native_color)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The colour arrives as a boxed Java Integer and may be null, which the ! does not
            // stop.
            global::Java.Lang.Integer? color = global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (native_color, JniHandleOwnership.DoNotTransfer);
            __this.SetColor (color!);
        }

        /// <summary>
        /// Takes a boxed Integer rather than an int, so callers can pass null to the Java setter.
        /// The Color getter always returns a primitive int.
        /// </summary>
        [Register ("setColor", "(Ljava/lang/Integer;)V", "GetSetColor_Ljava_lang_Integer_Handler")]
        public virtual unsafe void SetColor (global::Java.Lang.Integer? color)
        {
            JniArgumentValue* __args = stackalloc JniArgumentValue [1];
            // A null colour is sent as a JNI null. Otherwise the Integer's own handle is passed.
            __args [0] = new JniArgumentValue ((color == null) ? IntPtr.Zero : ((global::Java.Lang.Object) color).Handle);
            _members.InstanceMethods.InvokeVirtualVoidMethod ("setColor.(Ljava/lang/Integer;)V", this, __args);
        }

        static Delegate GetShouldUpdateDataValueHandler ()
        {
            if (cb_shouldUpdateDataValue == null)
                cb_shouldUpdateDataValue = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldUpdateDataValue);
            return cb_shouldUpdateDataValue;
        }

        static bool n_ShouldUpdateDataValue (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Lorvinix.Documents.Contracts.Notes.Note __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // Calls the virtual method so that a managed override decides the answer Java
            // receives.
            return __this.ShouldUpdateDataValue ();
        }

        [Register ("shouldUpdateDataValue", "()Z", "GetShouldUpdateDataValueHandler")]
        public virtual unsafe bool ShouldUpdateDataValue ()
        {
            // The signature "()Z" means no parameters and a boolean result.
            return _members.InstanceMethods.InvokeVirtualBooleanMethod ("shouldUpdateDataValue.()Z", this, null);
        }

        /// <summary>
        /// Holds every method and field lookup for this class. Each key is a Java name and a JNI
        /// signature, looked up on first use, so a name or signature the Java class lacks fails
        /// only when that member is first called. As a static initializer, it runs before any
        /// static member of Note is used.
        /// </summary>
        internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/documents/contracts/notes/Note", typeof (Note));
    }
}
