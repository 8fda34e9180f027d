/*
 * Exposes a Java enum of note attachment kinds to managed code as a Java.Lang.Enum subclass whose
 * constants and methods all live on the Java side. Each constant property and static method goes
 * through the shared _members table. That table names the Java field or method by a key made of
 * its name plus JNI signature. GetObject then wraps the returned local reference and takes
 * ownership of it.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Lorvinix.Documents.Contracts.Notes
{
	[Register ("com/lorvinix/documents/contracts/notes/NoteAttachmentKind", DoNotGenerateAcw = true)]
	public sealed class NoteAttachmentKind : Java.Lang.Enum
	{
		/// <summary>
		/// Every read fetches the static field again through JNI; the key pairs the field name with
		/// its type descriptor. TransferLocalRef hands the local reference to the wrapper so it is
		/// released there.
		/// </summary>
		[Register ("Headword")]
		public static NoteAttachmentKind Headword {
			get {
				const string __id = "Headword.Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("None")]
		public static NoteAttachmentKind None {
			get {
				const string __id = "None.Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("Reference")]
		public static NoteAttachmentKind Reference {
			get {
				const string __id = "Reference.Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("TextRange")]
		public static NoteAttachmentKind TextRange {
			get {
				const string __id = "TextRange.Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("Unattached")]
		public static NoteAttachmentKind Unattached {
			get {
				const string __id = "Unattached.Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("Wikipedia")]
		public static NoteAttachmentKind Wikipedia {
			get {
				const string __id = "Wikipedia.Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
				var __v = _members.StaticFields.GetObjectValue (__id);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Binds the Java class name to this managed type; every field read and method call below
		/// resolves its JNI member through this instance.
		/// </summary>
		internal static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/documents/contracts/notes/NoteAttachmentKind", typeof (NoteAttachmentKind));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// The threshold class is the static class reference from _members, so instances hold no
		/// class reference of their own and there is nothing to release on dispose.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// transfer goes straight to the base constructor, which decides what happens to
		/// javaReference.
		/// </summary>
		internal NoteAttachmentKind (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public unsafe int Value {
			[Register ("getValue", "()I", "GetGetValueHandler")]
			get {
				// Calls getValue on this constant through JNI, so the integer comes from the Java
				// side; ForValue maps such an integer back to a constant.
				const string __id = "getValue.()I";
				return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
			}
		}

		[Register ("forValue", "(I)Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;", "")]
		public static unsafe NoteAttachmentKind ForValue (int value)
		{
			const string __id = "forValue.(I)Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
			// The single int argument sits in a stack-allocated JNI argument array that lives only
			// for this call.
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (value);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return Java.Lang.Object.GetObject<NoteAttachmentKind> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		[Register ("fromJson", "(Ljava/lang/String;)Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;", "")]
		public static unsafe NoteAttachmentKind FromJson (string value)
		{
			const string __id = "fromJson.(Ljava/lang/String;)Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
			// The managed string is turned into a new Java string local reference. The finally
			// block deletes it even if the Java call throws, so repeated calls do not fill the
			// local reference table.
			IntPtr native_value = JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_value);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_value);
			}
		}

		[Register ("valueOf", "(Ljava/lang/String;)Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;", "")]
		public static unsafe NoteAttachmentKind ValueOf (string name)
		{
			const string __id = "valueOf.(Ljava/lang/String;)Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
			// Same string handling as FromJson: a temporary Java string is created for the call
			// and deleted in finally.
			IntPtr native_name = JNIEnv.NewString (name);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_name);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return Java.Lang.Object.GetObject<NoteAttachmentKind> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
			}
		}

		[Register ("values", "()[Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;", "")]
		public static unsafe NoteAttachmentKind[] Values ()
		{
			const string __id = "values.()[Lcom/lorvinix/documents/contracts/notes/NoteAttachmentKind;";
			// values takes no arguments, so null stands in for the argument array. GetArray
			// converts the returned Java array into a managed array of wrappers and takes
			// ownership of the array's local reference.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
			return (NoteAttachmentKind[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (NoteAttachmentKind));
		}
	}
}
