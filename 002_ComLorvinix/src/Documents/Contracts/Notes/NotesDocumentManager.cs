/*
 * Exposes a Java notes-document manager class to C# through JNI. Each property or method packs its
 * arguments into JNI values, calls the Java method named by its "name.signature" string, and turns
 * the returned local reference into a managed object, string, list or primitive. Each virtual
 * member also has three helpers: a static delegate field, a connector that builds that delegate on
 * first use, and an n_ callback. Java invokes the callback to reach a managed override; it unwraps
 * the Java arguments and wraps the result back into a local reference. All calls go through the
 * static _members table, and strings or lists created for an outgoing call are local references
 * released in finally blocks.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;


namespace Com.Lorvinix.Documents.Contracts.Notes
{

	// Metadata.xml XPath class reference: path="/api/package[@name='com.lorvinix.documents.contracts.notes']/class[@name='NotesDocumentManager']"
	[global::Android.Runtime.Register ("com/lorvinix/documents/contracts/notes/NotesDocumentManager", DoNotGenerateAcw=true)]
	public class NotesDocumentManager : global::Java.Lang.Object, global::Com.Lorvinix.Documents.Contracts.Notes.INotesDocumentManager, global::Com.Lorvinix.Sync.Client.ISyncClientComponentsProvider {
		/// <summary>
		/// Member table for every call below. JniPeerType resolves this Java class, and
		/// InstanceMethods or StaticMethods look up method IDs from the "name.signature" keys, so
		/// the class name here must match the Java class exactly.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/documents/contracts/notes/NotesDocumentManager", typeof (NotesDocumentManager));

		/// <summary>
		/// Raw jclass handle for this Java class. The new modifier hides the inherited
		/// Java.Lang.Object member, so code in this type gets this class rather than
		/// java.lang.Object.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this type's own table makes inherited Java.Lang.Object machinery resolve
		/// members against this Java class instead of the base one.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell Java.Interop which class declares these methods.
		/// When an instance's runtime type is a managed subclass, the Invoke calls go non-virtually
		/// to this class's Java code, so a managed override that calls base does not loop back into
		/// itself through Java dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Paired with ThresholdClass above; both must describe the same class for the
		/// virtual-versus-non-virtual choice to be correct.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists. transfer says whether the
		/// wrapper takes over the given reference or only borrows it. No public constructor is
		/// declared here, so managed code gets instances from Instance or from values Java returns.
		/// </summary>
		protected NotesDocumentManager (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached callback delegate; it stays null until the connector below first runs, and is
		/// then reused for every later registration.
		/// </summary>
		static Delegate cb_getActiveNotesDocumentInfo;
		/// <summary>
		/// Connector named in the Register attribute. The runtime calls it when registering native
		/// methods for a managed subclass, and JNINativeWrapper.CreateDelegate wraps
		/// n_GetActiveNotesDocumentInfo with the runtime's exception handling for JNI transitions.
		/// </summary>
		static Delegate GetGetActiveNotesDocumentInfoHandler ()
		{
			if (cb_getActiveNotesDocumentInfo == null)
				cb_getActiveNotesDocumentInfo = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetActiveNotesDocumentInfo);
			return cb_getActiveNotesDocumentInfo;
		}

		/// <summary>
		/// Entry point when Java calls getActiveNotesDocumentInfo on a managed subclass. It finds
		/// the managed peer for native__this without taking ownership of the borrowed reference,
		/// then reads the virtual property so an override supplies the value.
		/// </summary>
		static IntPtr n_GetActiveNotesDocumentInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle creates a fresh local reference, which Java receives as the
			// method's return value.
			return JNIEnv.ToLocalJniHandle (__this.ActiveNotesDocumentInfo);
		}

		/// <summary>
		/// Calls Java getActiveNotesDocumentInfo and wraps the returned object as IDocumentInfo.
		/// </summary>
		public unsafe virtual global::Com.Lorvinix.Norvoro.Documents.IDocumentInfo ActiveNotesDocumentInfo {
			[Register ("getActiveNotesDocumentInfo", "()Lcom/lorvinix/norvoro/documents/IDocumentInfo;", "GetGetActiveNotesDocumentInfoHandler")]
			get {
				const string __id = "getActiveNotesDocumentInfo.()Lcom/lorvinix/norvoro/documents/IDocumentInfo;";
				// The method takes no parameters, so a null argument pointer is passed.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef gives the returned local reference to the wrapper, which
				// disposes of it, so no DeleteLocalRef is needed here.
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Norvoro.Documents.IDocumentInfo> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for getDocumentKindManager, filled on first request the same way as the
		/// active-document pair above.
		/// </summary>
		static Delegate cb_getDocumentKindManager;
		static Delegate GetGetDocumentKindManagerHandler ()
		{
			if (cb_getDocumentKindManager == null)
				cb_getDocumentKindManager = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDocumentKindManager);
			return cb_getDocumentKindManager;
		}

		/// <summary>
		/// Routes Java's getDocumentKindManager call to the managed DocumentKindManager property,
		/// which a subclass may override.
		/// </summary>
		static IntPtr n_GetDocumentKindManager (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DocumentKindManager);
		}

		/// <summary>
		/// Reads the kind manager from Java through a virtual call with no arguments and wraps the
		/// result as IDocumentKindManager.
		/// </summary>
		public unsafe virtual global::Com.Lorvinix.Norvoro.Documents.IDocumentKindManager DocumentKindManager {
			[Register ("getDocumentKindManager", "()Lcom/lorvinix/norvoro/documents/DocumentKindManager;", "GetGetDocumentKindManagerHandler")]
			get {
				const string __id = "getDocumentKindManager.()Lcom/lorvinix/norvoro/documents/DocumentKindManager;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Norvoro.Documents.IDocumentKindManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}


		/// <summary>
		/// Static, so it goes through StaticMethods with no instance and cannot be overridden. Each
		/// read calls Java getInstance again instead of caching a value here, and GetObject wraps
		/// whatever reference comes back.
		/// </summary>
		public static unsafe global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager Instance {
			[Register ("getInstance", "()Lcom/lorvinix/documents/contracts/notes/NotesDocumentManager;", "GetGetInstanceHandler")]
			get {
				const string __id = "getInstance.()Lcom/lorvinix/documents/contracts/notes/NotesDocumentManager;";
				// The null argument pointer matches the empty parameter list "()" in the
				// signature.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for getResourceIdsWithHighlightCounts; its Func shape (env, this) to
		/// IntPtr matches a no-argument method that returns an object.
		/// </summary>
		static Delegate cb_getResourceIdsWithHighlightCounts;
		static Delegate GetGetResourceIdsWithHighlightCountsHandler ()
		{
			if (cb_getResourceIdsWithHighlightCounts == null)
				cb_getResourceIdsWithHighlightCounts = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetResourceIdsWithHighlightCounts);
			return cb_getResourceIdsWithHighlightCounts;
		}

		/// <summary>
		/// Converts the managed list result back into a java.util.List local reference before
		/// returning it to Java.
		/// </summary>
		static IntPtr n_GetResourceIdsWithHighlightCounts (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Android.Util.Pair>.ToLocalJniHandle (__this.ResourceIdsWithHighlightCounts);
		}

		/// <summary>
		/// The JNI signature only says java.util.List, so Java does not check the Pair element
		/// type. Each Pair exposes First and Second as Java objects that callers must cast
		/// themselves.
		/// </summary>
		public unsafe virtual global::System.Collections.Generic.IList<global::Android.Util.Pair> ResourceIdsWithHighlightCounts {
			[Register ("getResourceIdsWithHighlightCounts", "()Ljava/util/List;", "GetGetResourceIdsWithHighlightCountsHandler")]
			get {
				const string __id = "getResourceIdsWithHighlightCounts.()Ljava/util/List;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// FromJniHandle wraps the returned Java list as a managed IList of Pair and takes
				// over the local reference.
				return global::Android.Runtime.JavaList<global::Android.Util.Pair>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Delegate cache for addNote. In the signature, Note, J (a Java long) and String go in,
		/// and a String comes out.
		/// </summary>
		static Delegate cb_addNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_;
		static Delegate GetAddNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_Handler ()
		{
			if (cb_addNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ == null)
				cb_addNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, IntPtr, IntPtr>) n_AddNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_);
			return cb_addNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_;
		}

		/// <summary>
		/// Unwraps the note and document id borrowed from the Java caller, runs the managed
		/// AddNote, and returns its string as a new Java string local reference.
		/// </summary>
		static IntPtr n_AddNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_note, long notesDocumentId, IntPtr native_documentId)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lorvinix.Documents.Contracts.Notes.Note note = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (native_note, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.AddNote (note, notesDocumentId, documentId));
		}

		[Register ("addNote", "(Lcom/lorvinix/documents/contracts/notes/Note;JLjava/lang/String;)Ljava/lang/String;", "GetAddNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_Handler")]
		public unsafe virtual string AddNote (global::Com.Lorvinix.Documents.Contracts.Notes.Note note, long notesDocumentId, string documentId)
		{
			// The document id must become a Java string before it can go into a JniArgumentValue.
			// The note already has a handle, and notesDocumentId is a primitive long passed by
			// value, so neither needs a new reference.
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			try {
				// stackalloc puts the three arguments on this method's stack. JNI reads them by
				// position, so their order must match (Note, long, String) in the signature.
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// A null note is sent as a zero handle, which Java sees as null.
				__args [0] = new JniArgumentValue (note == null ? IntPtr.Zero : ((global::Java.Lang.Object) note).Handle);
				__args [1] = new JniArgumentValue (notesDocumentId);
				__args [2] = new JniArgumentValue (native_documentId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("addNote.(Lcom/lorvinix/documents/contracts/notes/Note;JLjava/lang/String;)Ljava/lang/String;", this, __args);
				// GetString copies the returned Java string into a managed string, and
				// TransferLocalRef lets it release that reference.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs whether the Java call returns or throws, so the string reference does not
				// stay in the thread's limited local reference table.
				JNIEnv.DeleteLocalRef (native_documentId);
			}
		}

		/// <summary>
		/// Delegate cache for deleteNote. Its last type argument is bool because the signature ends
		/// in Z, a Java boolean.
		/// </summary>
		static Delegate cb_deleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_;
		static Delegate GetDeleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_Handler ()
		{
			if (cb_deleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ == null)
				cb_deleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, IntPtr, bool>) n_DeleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_);
			return cb_deleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_;
		}

		/// <summary>
		/// Unwraps the arguments the same way as the addNote callback. The boolean result goes back
		/// to Java directly because a jboolean is not a reference.
		/// </summary>
		static bool n_DeleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_note, long notesDocumentId, IntPtr native_documentId)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lorvinix.Documents.Contracts.Notes.Note note = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (native_note, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			return __this.DeleteNote (note, notesDocumentId, documentId);
		}

		/// <summary>
		/// Same argument layout as AddNote. The boolean return leaves no result handle to wrap or
		/// free.
		/// </summary>
		[Register ("deleteNote", "(Lcom/lorvinix/documents/contracts/notes/Note;JLjava/lang/String;)Z", "GetDeleteNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_Handler")]
		public unsafe virtual bool DeleteNote (global::Com.Lorvinix.Documents.Contracts.Notes.Note note, long notesDocumentId, string documentId)
		{
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (note == null ? IntPtr.Zero : ((global::Java.Lang.Object) note).Handle);
				__args [1] = new JniArgumentValue (notesDocumentId);
				__args [2] = new JniArgumentValue (native_documentId);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("deleteNote.(Lcom/lorvinix/documents/contracts/notes/Note;JLjava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_documentId);
			}
		}

		/// <summary>
		/// Delegate cache for getDocumentId, which takes one String and returns a String.
		/// </summary>
		static Delegate cb_getDocumentId_Ljava_lang_String_;
		static Delegate GetGetDocumentId_Ljava_lang_String_Handler ()
		{
			if (cb_getDocumentId_Ljava_lang_String_ == null)
				cb_getDocumentId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetDocumentId_Ljava_lang_String_);
			return cb_getDocumentId_Ljava_lang_String_;
		}

		/// <summary>
		/// Passes a note id string from Java to the managed GetDocumentId and returns the answer as
		/// a new Java string.
		/// </summary>
		static IntPtr n_GetDocumentId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_noteId)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string noteId = JNIEnv.GetString (native_noteId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetDocumentId (noteId));
		}

		/// <summary>
		/// Looks up a document id by note id. The only reference created here is the note id
		/// string, which the finally block frees.
		/// </summary>
		[Register ("getDocumentId", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetDocumentId_Ljava_lang_String_Handler")]
		public unsafe virtual string GetDocumentId (string noteId)
		{
			IntPtr native_noteId = JNIEnv.NewString (noteId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_noteId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getDocumentId.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_noteId);
			}
		}

		/// <summary>
		/// Delegate cache for getHighlightsForResource, which takes two object arguments: a String
		/// and a WorkState.
		/// </summary>
		static Delegate cb_getHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_;
		static Delegate GetGetHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_Handler ()
		{
			if (cb_getHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_ == null)
				cb_getHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_);
			return cb_getHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_;
		}

		/// <summary>
		/// Unwraps the borrowed resource id string and WorkState peer, then returns the managed
		/// list converted to a java.util.List.
		/// </summary>
		static IntPtr n_GetHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_ (IntPtr jnienv, IntPtr native__this, IntPtr native_resourceId, IntPtr native_state)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string resourceId = JNIEnv.GetString (native_resourceId, JniHandleOwnership.DoNotTransfer);
			global::Com.Lorvinix.Utility.WorkState state = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Utility.WorkState> (native_state, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Lorvinix.Documents.Contracts.Notes.Note>.ToLocalJniHandle (__this.GetHighlightsForResource (resourceId, state));
		}

		/// <summary>
		/// Asks Java for the Note items tied to a resource id and passes the given WorkState along
		/// unchanged.
		/// </summary>
		[Register ("getHighlightsForResource", "(Ljava/lang/String;Lcom/lorvinix/utility/WorkState;)Ljava/util/List;", "GetGetHighlightsForResource_Ljava_lang_String_Lcom_lorvinix_utility_WorkState_Handler")]
		public unsafe virtual global::System.Collections.Generic.IList<global::Com.Lorvinix.Documents.Contracts.Notes.Note> GetHighlightsForResource (string resourceId, global::Com.Lorvinix.Utility.WorkState state)
		{
			IntPtr native_resourceId = JNIEnv.NewString (resourceId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_resourceId);
				// state is passed by its existing handle, and a null state becomes a Java null.
				// Unlike the resource id, no reference is created for it, so the finally has
				// nothing extra to release.
				__args [1] = new JniArgumentValue (state == null ? IntPtr.Zero : ((global::Java.Lang.Object) state).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getHighlightsForResource.(Ljava/lang/String;Lcom/lorvinix/utility/WorkState;)Ljava/util/List;", this, __args);
				// The result is wrapped as a list of Note, and the wrapper takes ownership of the
				// returned reference.
				return global::Android.Runtime.JavaList<global::Com.Lorvinix.Documents.Contracts.Notes.Note>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_resourceId);
			}
		}

		/// <summary>
		/// Delegate cache for the IDocumentInfo overload of getOrCreateNoteDocumentId. The two
		/// overloads need separate fields because each Register attribute names its own connector.
		/// </summary>
		static Delegate cb_getOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_;
		static Delegate GetGetOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_Handler ()
		{
			if (cb_getOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_ == null)
				cb_getOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long>) n_GetOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_);
			return cb_getOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_;
		}

		/// <summary>
		/// Returns the managed method's long straight to Java, since J is a primitive.
		/// </summary>
		static long n_GetOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_ (IntPtr jnienv, IntPtr native__this, IntPtr native_documentInfo)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lorvinix.Norvoro.Documents.IDocumentInfo documentInfo = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Norvoro.Documents.IDocumentInfo> (native_documentInfo, JniHandleOwnership.DoNotTransfer);
			return __this.GetOrCreateNoteDocumentId (documentInfo);
		}

		/// <summary>
		/// Overload keyed by an IDocumentInfo object. Unlike the string overload, it creates no
		/// local references, so it has no try/finally.
		/// </summary>
		[Register ("getOrCreateNoteDocumentId", "(Lcom/lorvinix/norvoro/documents/IDocumentInfo;)J", "GetGetOrCreateNoteDocumentId_Lcom_lorvinix_norvoro_documents_IDocumentInfo_Handler")]
		public unsafe virtual long GetOrCreateNoteDocumentId (global::Com.Lorvinix.Norvoro.Documents.IDocumentInfo documentInfo)
		{
			const string __id = "getOrCreateNoteDocumentId.(Lcom/lorvinix/norvoro/documents/IDocumentInfo;)J";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (documentInfo == null ? IntPtr.Zero : ((global::Java.Lang.Object) documentInfo).Handle);
			// J in the signature is a Java long, read back through the Int64 invoker.
			return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
		}

		/// <summary>
		/// Delegate cache for the (String, String) overload of getOrCreateNoteDocumentId.
		/// </summary>
		static Delegate cb_getOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetGetOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, long>) n_GetOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_);
			return cb_getOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Both Java strings are copied into managed strings before the managed overload runs.
		/// </summary>
		static long n_GetOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_documentId, IntPtr native_title)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			string title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			return __this.GetOrCreateNoteDocumentId (documentId, title);
		}

		/// <summary>
		/// Overload keyed by document id and title. It returns the same long id type as the
		/// IDocumentInfo overload.
		/// </summary>
		[Register ("getOrCreateNoteDocumentId", "(Ljava/lang/String;Ljava/lang/String;)J", "GetGetOrCreateNoteDocumentId_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual long GetOrCreateNoteDocumentId (string documentId, string title)
		{
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			// Both string references are created before the try, and the finally releases both.
			IntPtr native_title = JNIEnv.NewString (title);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_documentId);
				__args [1] = new JniArgumentValue (native_title);
				return _members.InstanceMethods.InvokeVirtualInt64Method ("getOrCreateNoteDocumentId.(Ljava/lang/String;Ljava/lang/String;)J", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_documentId);
				JNIEnv.DeleteLocalRef (native_title);
			}
		}

		/// <summary>
		/// Delegate cache for getTitleForNoteDocument, which takes one String and returns one
		/// String.
		/// </summary>
		static Delegate cb_getTitleForNoteDocument_Ljava_lang_String_;
		static Delegate GetGetTitleForNoteDocument_Ljava_lang_String_Handler ()
		{
			if (cb_getTitleForNoteDocument_Ljava_lang_String_ == null)
				cb_getTitleForNoteDocument_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetTitleForNoteDocument_Ljava_lang_String_);
			return cb_getTitleForNoteDocument_Ljava_lang_String_;
		}

		static IntPtr n_GetTitleForNoteDocument_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_documentId)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetTitleForNoteDocument (documentId));
		}

		/// <summary>
		/// Asks Java for the title it holds for a document id and copies the result into a managed
		/// string.
		/// </summary>
		[Register ("getTitleForNoteDocument", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetTitleForNoteDocument_Ljava_lang_String_Handler")]
		public unsafe virtual string GetTitleForNoteDocument (string documentId)
		{
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_documentId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("getTitleForNoteDocument.(Ljava/lang/String;)Ljava/lang/String;", this, __args);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_documentId);
			}
		}

		/// <summary>
		/// Delegate cache for initializeSyncClientComponents, which takes no arguments and returns
		/// a list.
		/// </summary>
		static Delegate cb_initializeSyncClientComponents;
		static Delegate GetInitializeSyncClientComponentsHandler ()
		{
			if (cb_initializeSyncClientComponents == null)
				cb_initializeSyncClientComponents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_InitializeSyncClientComponents);
			return cb_initializeSyncClientComponents;
		}

		/// <summary>
		/// Runs the managed InitializeSyncClientComponents, which a subclass may override, and
		/// converts the returned list to a Java list reference.
		/// </summary>
		static IntPtr n_InitializeSyncClientComponents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JavaList<global::Com.Lorvinix.Sync.Client.SyncClientComponents>.ToLocalJniHandle (__this.InitializeSyncClientComponents ());
		}

		/// <summary>
		/// Takes no arguments, so it creates no local references and needs no finally. The returned
		/// Java list is wrapped as a list of SyncClientComponents.
		/// </summary>
		[Register ("initializeSyncClientComponents", "()Ljava/util/List;", "GetInitializeSyncClientComponentsHandler")]
		public unsafe virtual global::System.Collections.Generic.IList<global::Com.Lorvinix.Sync.Client.SyncClientComponents> InitializeSyncClientComponents ()
		{
			const string __id = "initializeSyncClientComponents.()Ljava/util/List;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
			return global::Android.Runtime.JavaList<global::Com.Lorvinix.Sync.Client.SyncClientComponents>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Delegate cache for loadNotesDocument, which takes two Strings and returns an
		/// android.util.Pair.
		/// </summary>
		static Delegate cb_loadNotesDocument_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetLoadNotesDocument_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_loadNotesDocument_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_loadNotesDocument_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_LoadNotesDocument_Ljava_lang_String_Ljava_lang_String_);
			return cb_loadNotesDocument_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// The result is a single Pair object, so ToLocalJniHandle is used rather than a list
		/// conversion.
		/// </summary>
		static IntPtr n_LoadNotesDocument_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_documentId, IntPtr native_title)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			string title = JNIEnv.GetString (native_title, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LoadNotesDocument (documentId, title));
		}

		/// <summary>
		/// Loads a notes document by id and title and returns a Pair. The signature does not fix
		/// what its two halves hold, so callers cast First and Second.
		/// </summary>
		[Register ("loadNotesDocument", "(Ljava/lang/String;Ljava/lang/String;)Landroid/util/Pair;", "GetLoadNotesDocument_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual global::Android.Util.Pair LoadNotesDocument (string documentId, string title)
		{
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			IntPtr native_title = JNIEnv.NewString (title);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_documentId);
				__args [1] = new JniArgumentValue (native_title);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("loadNotesDocument.(Ljava/lang/String;Ljava/lang/String;)Landroid/util/Pair;", this, __args);
				return global::Java.Lang.Object.GetObject<global::Android.Util.Pair> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_documentId);
				JNIEnv.DeleteLocalRef (native_title);
			}
		}

		/// <summary>
		/// Delegate cache for reorderNotes. Its Func takes two list handles and a string handle and
		/// returns bool.
		/// </summary>
		static Delegate cb_reorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_;
		static Delegate GetReorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_Handler ()
		{
			if (cb_reorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_ == null)
				cb_reorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr, bool>) n_ReorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_);
			return cb_reorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_;
		}

		/// <summary>
		/// Both incoming lists are wrapped without taking ownership because the Java caller owns
		/// those references. The managed method sees them as IList wrappers around the Java lists.
		/// </summary>
		static bool n_ReorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_noteIndexes, IntPtr native_notesList, IntPtr native_documentId)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Indexes arrive as boxed Java.Lang.Integer elements, not int, because a
			// java.util.List holds only objects.
			global::System.Collections.Generic.IList<global::Java.Lang.Integer> noteIndexes = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (native_noteIndexes, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Com.Lorvinix.Documents.Contracts.Notes.Note> notesList = global::Android.Runtime.JavaList<global::Com.Lorvinix.Documents.Contracts.Notes.Note>.FromJniHandle (native_notesList, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			return __this.ReorderNotes (noteIndexes, notesList, documentId);
		}

		/// <summary>
		/// Sends an index list, a note list and a document id to Java. Java decides how the two
		/// lists relate; the code here does not check them.
		/// </summary>
		[Register ("reorderNotes", "(Ljava/util/List;Ljava/util/List;Ljava/lang/String;)Z", "GetReorderNotes_Ljava_util_List_Ljava_util_List_Ljava_lang_String_Handler")]
		public unsafe virtual bool ReorderNotes (global::System.Collections.Generic.IList<global::Java.Lang.Integer> noteIndexes, global::System.Collections.Generic.IList<global::Com.Lorvinix.Documents.Contracts.Notes.Note> notesList, string documentId)
		{
			// ToLocalJniHandle turns each managed list into a java.util.List local reference so it
			// can be passed as a JNI object argument.
			IntPtr native_noteIndexes = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (noteIndexes);
			IntPtr native_notesList = global::Android.Runtime.JavaList<global::Com.Lorvinix.Documents.Contracts.Notes.Note>.ToLocalJniHandle (notesList);
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_noteIndexes);
				__args [1] = new JniArgumentValue (native_notesList);
				__args [2] = new JniArgumentValue (native_documentId);
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("reorderNotes.(Ljava/util/List;Ljava/util/List;Ljava/lang/String;)Z", this, __args);
			} finally {
				// All three references created above are released here, whether or not
				// reorderNotes returned normally.
				JNIEnv.DeleteLocalRef (native_noteIndexes);
				JNIEnv.DeleteLocalRef (native_notesList);
				JNIEnv.DeleteLocalRef (native_documentId);
			}
		}

		/// <summary>
		/// Delegate cache for the one-string touchDocument. It is an Action rather than a Func
		/// because the signature returns V (void).
		/// </summary>
		static Delegate cb_touchDocument_Ljava_lang_String_;
		static Delegate GetTouchDocument_Ljava_lang_String_Handler ()
		{
			if (cb_touchDocument_Ljava_lang_String_ == null)
				cb_touchDocument_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_TouchDocument_Ljava_lang_String_);
			return cb_touchDocument_Ljava_lang_String_;
		}

		/// <summary>
		/// Void callback: once the managed TouchDocument runs, nothing is handed back to Java.
		/// </summary>
		static void n_TouchDocument_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_documentId)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			__this.TouchDocument (documentId);
		}

		/// <summary>
		/// One-argument overload. It uses InvokeVirtualVoidMethod and returns nothing.
		/// </summary>
		[Register ("touchDocument", "(Ljava/lang/String;)V", "GetTouchDocument_Ljava_lang_String_Handler")]
		public unsafe virtual void TouchDocument (string documentId)
		{
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_documentId);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("touchDocument.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_documentId);
			}
		}

		/// <summary>
		/// Separate cache for the two-string touchDocument, since each overload's Register
		/// attribute names its own connector.
		/// </summary>
		static Delegate cb_touchDocument_Ljava_lang_String_Ljava_lang_String_;
		static Delegate GetTouchDocument_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_touchDocument_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_touchDocument_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_TouchDocument_Ljava_lang_String_Ljava_lang_String_);
			return cb_touchDocument_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Callback for the (id, title) overload. It copies both strings before dispatching to the
		/// managed override.
		/// </summary>
		static void n_TouchDocument_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_documentId, IntPtr native_documentTitle)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			string documentTitle = JNIEnv.GetString (native_documentTitle, JniHandleOwnership.DoNotTransfer);
			__this.TouchDocument (documentId, documentTitle);
		}

		/// <summary>
		/// Passes the id, then the title, in the order the signature expects.
		/// </summary>
		[Register ("touchDocument", "(Ljava/lang/String;Ljava/lang/String;)V", "GetTouchDocument_Ljava_lang_String_Ljava_lang_String_Handler")]
		public unsafe virtual void TouchDocument (string documentId, string documentTitle)
		{
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			IntPtr native_documentTitle = JNIEnv.NewString (documentTitle);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_documentId);
				__args [1] = new JniArgumentValue (native_documentTitle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("touchDocument.(Ljava/lang/String;Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_documentId);
				JNIEnv.DeleteLocalRef (native_documentTitle);
			}
		}

		/// <summary>
		/// Delegate cache for updateOrResurrectNote, which has the same (Note, long, String) to
		/// boolean shape as deleteNote.
		/// </summary>
		static Delegate cb_updateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_;
		static Delegate GetUpdateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_Handler ()
		{
			if (cb_updateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ == null)
				cb_updateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, long, IntPtr, bool>) n_UpdateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_);
			return cb_updateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_;
		}

		/// <summary>
		/// Unwraps the arguments the same way as the addNote and deleteNote callbacks and returns
		/// the managed boolean result.
		/// </summary>
		static bool n_UpdateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_note, long notesDocumentId, IntPtr native_documentId)
		{
			global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager __this = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.NotesDocumentManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Lorvinix.Documents.Contracts.Notes.Note note = global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Documents.Contracts.Notes.Note> (native_note, JniHandleOwnership.DoNotTransfer);
			string documentId = JNIEnv.GetString (native_documentId, JniHandleOwnership.DoNotTransfer);
			return __this.UpdateOrResurrectNote (note, notesDocumentId, documentId);
		}

		/// <summary>
		/// Calls Java updateOrResurrectNote with the same (Note, long, String) layout as AddNote
		/// and DeleteNote and returns its boolean unchanged.
		/// </summary>
		[Register ("updateOrResurrectNote", "(Lcom/lorvinix/documents/contracts/notes/Note;JLjava/lang/String;)Z", "GetUpdateOrResurrectNote_Lcom_lorvinix_documents_contracts_notes_Note_JLjava_lang_String_Handler")]
		public unsafe virtual bool UpdateOrResurrectNote (global::Com.Lorvinix.Documents.Contracts.Notes.Note note, long notesDocumentId, string documentId)
		{
			IntPtr native_documentId = JNIEnv.NewString (documentId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (note == null ? IntPtr.Zero : ((global::Java.Lang.Object) note).Handle);
				__args [1] = new JniArgumentValue (notesDocumentId);
				__args [2] = new JniArgumentValue (native_documentId);
				// Only the document id needed a new reference; the finally below frees it after
				// the boolean call.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("updateOrResurrectNote.(Lcom/lorvinix/documents/contracts/notes/Note;JLjava/lang/String;)Z", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_documentId);
			}
		}

	}
}
