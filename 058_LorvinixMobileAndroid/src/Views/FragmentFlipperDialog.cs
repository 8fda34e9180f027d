using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;

using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Logging;

using Lorvinix.Mobile.Android.Utility.Java;

namespace Lorvinix.Mobile.Android.Views {
    /// <summary>
    ///     Fragment dialog that can push other fragments onto itself.
    /// </summary>
	public sealed class FragmentFlipperDialog : global::Android.Support.V4.App.DialogFragment, IFragmentFlipperHost {
		public const string FirstFragmentTypeAssemblyQualifiedNameArgument = "FirstFragmentType";

		const string c_fragmentStackKey = "FragmentStack";
		const string c_firstFragmentTag = "FirstFragment";

		/// <summary>
		/// Not cancelable, so the back key is routed through Dialog_KeyPress to the top fragment
		/// instead of closing the dialog.
		/// </summary>
		public FragmentFlipperDialog() {
			Log.Debug( "ctor" );
			Cancelable = false;
		}

		public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState ) {
			Log.Debug( "OnCreateView" );
			base.OnCreateView( inflater, container, savedInstanceState );
			var rootView = inflater.Inflate( Resource.Layout.FragmentFlipperView, null );

			// The stack is rebuilt on every view creation; an existing tagged first fragment means
			// child fragments survived a configuration change.
			m_fragments = new Stack<Tuple<string, global::Android.Support.V4.App.Fragment>>();
			var existingFirstFragment = ChildFragmentManager.FindFragmentByTag( c_firstFragmentTag );
			var isConfigurationChange = existingFirstFragment != null;
			if ( !isConfigurationChange ) {
				var firstFragmentTypeName = Arguments.GetString( FirstFragmentTypeAssemblyQualifiedNameArgument );
				// The first fragment receives the dialog's own arguments; the type name must
				// resolve, or GetType returns null and this throws.
				var fragment = global::Android.Support.V4.App.Fragment.Instantiate( Activity, System.Type.GetType( firstFragmentTypeName ).GetJavaName(), Arguments );
				PushFragment( c_firstFragmentTag, fragment );
			} else {
				var serializedFragments = savedInstanceState.GetStringArrayList( c_fragmentStackKey );
				// The saved list runs oldest first, so pushing in order restores the newest
				// fragment on top.
				foreach ( var key in serializedFragments ) {
					var fragment = ChildFragmentManager.FindFragmentByTag( key );
					if ( fragment != null ) {
						m_fragments.Push( Tuple.Create( key, fragment ) );
					} else {
						Log.Error( "Couldn't find fragment for tag {0}", key );
					}
				}

				if ( m_fragments.Count > 1 ) {
					var transaction = ChildFragmentManager.BeginTransaction();
					// Skip(1) skips the top of the stack, leaving only the newest fragment
					// visible.
					foreach ( var kvp in m_fragments.Skip( 1 ) ) {
						transaction.Hide( kvp.Item2 );
					}

					transaction.Commit();
				}
			}

			return rootView;
		}

		public override void OnSaveInstanceState( Bundle outState ) {
			Log.Debug( "OnSaveInstanceState" );
			base.OnSaveInstanceState( outState );
			// Stack enumeration is newest first, so the keys are reversed to save them oldest
			// first.
			outState.PutStringArrayList( c_fragmentStackKey, m_fragments.Select( x => x.Item1 ).Reverse().ToList() );
		}

		public override Dialog OnCreateDialog( Bundle savedInstanceState ) {
			var dialog = base.OnCreateDialog( savedInstanceState );
			// Applies a title set before the dialog existed.
			dialog.SetTitle( m_title );
			dialog.KeyPress += Dialog_KeyPress;
			return dialog;
		}

		public void SetTitle( string title ) {
			if ( Dialog != null ) {
				Dialog.SetTitle( title );
			}

			m_title = title;
		}

		/// <summary>
		///		Pushes a fragment onto the end of our internal fragment stack, but doesn't start an activity.
		///     This means that fragment interactions are handled internally, as fragments expect an activity
		///     host to handle events relating to starting up new activities.
		/// </summary>
		/// <param name="key">A string identifying the fragment being pushed.</param>
		/// <param name="fragment">The fragment being pushed.</param>
		public void PushFragment( string key, global::Android.Support.V4.App.Fragment fragment ) {
			Log.Debug( "PushFragment {0}", key );

			var transaction = ChildFragmentManager.BeginTransaction();
			// The first fragment is added without animation and nothing to hide.
			if ( m_fragments.Count != 0 ) {
				transaction.SetCustomAnimations( Resource.Animation.slide_in_right, Resource.Animation.slide_out_left );
				transaction.Hide( m_fragments.Peek().Item2 );
			}

			// The key doubles as the fragment tag, which is how the stack is found again after a
			// configuration change; keys should be unique.
			transaction.Add( Resource.Id.FragmentContainer, fragment, key ).Commit();

			m_fragments.Push( Tuple.Create( key, fragment ) );
		}

		/// <summary>
		///		Removes the most recently pushed fragment from our internal fragment stack and number one
		///		on the fragment flipper controller. This means that the immediately preceding stack item becomes
		///		visible to the user.
		/// </summary>
		/// <remarks>
		///		The root fragment is number one on the fragment flipper controller.
		///	</remarks>
		public void PopFragment() {
			Log.Debug( "PopFragment {0}", m_fragments.Count );

			// The root fragment is never popped, so at least one stays shown.
			if ( m_fragments.Count < 2 ) {
				Log.Error( "Got PopFragment request when < 2 fragments." );
				return;
			}

			var transaction = ChildFragmentManager.BeginTransaction();
			transaction.SetCustomAnimations( Resource.Animation.slide_in_left, Resource.Animation.slide_out_right, Resource.Animation.slide_in_left, Resource.Animation.slide_out_right );
			// Pop must run before Peek so Show targets the fragment beneath the removed one.
			transaction.Remove( m_fragments.Pop().Item2 ).Show( m_fragments.Peek().Item2 ).Commit();
		}

		public global::Android.Support.V4.App.Fragment GetFragment( string key ) {
			return m_fragments.FirstOrDefault( x => x.Item1 == key ).IfNotNull( x => x.Item2 );
		}

		void OnBackPressed() {
			// Throws if the stack is empty, which cannot happen once the view has been created.
			var onBackPressedListener = m_fragments.Peek().Item2 as IOnBackPressedListener;
			if ( onBackPressedListener == null ) {
				Log.Error( "Fragment {0} does not implement {1}", m_fragments.Peek(), typeof( IOnBackPressedListener ) );
			} else { 
				onBackPressedListener.OnBackPressed();
			}
		}

		void Dialog_KeyPress( object sender, DialogKeyEventArgs dialogKeyEventArgs ) {
			if ( dialogKeyEventArgs.KeyCode == Keycode.Back ) {
				// Handled on both down and up so the dialog never sees a back key, but the
				// fragment is notified only once, on up.
				if ( dialogKeyEventArgs.Event.Action == KeyEventActions.Up ) {
					OnBackPressed();
				}
				dialogKeyEventArgs.Handled = true;
			} else {
				dialogKeyEventArgs.Handled = false;
			}
		}

		static readonly Logger Log = LogManager.GetLogger( typeof( FragmentFlipperDialog ).Name );
		Stack<Tuple<string, global::Android.Support.V4.App.Fragment>> m_fragments;
		string m_title;
	}
}
