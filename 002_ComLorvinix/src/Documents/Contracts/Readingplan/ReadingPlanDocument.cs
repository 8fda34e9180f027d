/*
 * Wraps an existing Java reading plan document class so managed code can construct one from
 * document info and read the class's static document kind through JNI. Every call resolves its
 * Java method through one shared peer-member table for this type. Construction runs in three
 * steps: start the Java instance, adopt its handle, then finish registering the managed peer.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;


namespace Com.Lorvinix.Documents.Contracts.Readingplan {
	[global::Android.Runtime.Register ("com/lorvinix/documents/contracts/readingplan/ReadingPlanDocument", DoNotGenerateAcw=true)]
	public sealed class ReadingPlanDocument : global::Com.Lorvinix.Norvoro.Documents.DocumentBase, global::Com.Lorvinix.Documents.Contracts.Readingplan.IReadingPlanDocument {
		/// <summary>
		/// Member lookup cache keyed by the Java class name; the constructor and property below
		/// resolve their methods through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/lorvinix/documents/contracts/readingplan/ReadingPlanDocument", typeof (ReadingPlanDocument));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java object already exists and only needs a managed wrapper; transfer says
		/// whether this wrapper takes over the JNI reference.
		/// </summary>
		internal ReadingPlanDocument (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public static unsafe global::Com.Lorvinix.Norvoro.Documents.DocumentKind DocumentKind {
			[Register ("getDocumentKind", "()Lcom/lorvinix/norvoro/documents/DocumentKind;", "GetGetDocumentKindHandler")]
			get {
				const string __id = "getDocumentKind.()Lcom/lorvinix/norvoro/documents/DocumentKind;";
				// Static call with no arguments; ownership of the returned local reference passes
				// to GetObject.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				return global::Java.Lang.Object.GetObject<global::Com.Lorvinix.Norvoro.Documents.DocumentKind> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register (".ctor", "(Lcom/lorvinix/norvoro/documents/IDocumentInfo;)V", "")]
		public unsafe ReadingPlanDocument (global::Com.Lorvinix.Norvoro.Documents.IDocumentInfo? documentInfo) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero handle means a Java peer already exists, so creating another Java instance
			// here would duplicate it.
			if (Handle != IntPtr.Zero)
				return;

			const string __id = "(Lcom/lorvinix/norvoro/documents/IDocumentInfo;)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			// A null documentInfo reaches Java as a null reference instead of failing here.
			__args [0] = new JniArgumentValue ((documentInfo == null) ? IntPtr.Zero : ((global::Java.Lang.Object) documentInfo).Handle);
			var __r = _members.InstanceMethods.StartCreateInstance (__id, GetType (), __args);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
		}
	}
}
