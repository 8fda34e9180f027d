/*
 * Builds indeterminate progress dialogs for "working" states. Unless the caller asks for a
 * cancellable dialog, the dialog is made non-cancellable and its key handler consumes the Search
 * key.
 */
using Android.App;
using Android.Content;
using Android.Views;

namespace Lorvinix.Mobile.Android
{
	public static class DialogUtility
	{
		public static ProgressDialog CreateWorkingDialog(Context context)
		{
			return CreateWorkingDialog(context, false);
		}

		public static ProgressDialog CreateWorkingDialog(Context context, bool cancellable)
		{
			var dialog = new ProgressDialog(context);
			SetIndeterminate(dialog);

			if (!cancellable)
			{
				SetUncancellable(dialog);
			}

			return dialog;
		}

		static void SetIndeterminate(ProgressDialog dialog)
		{
			dialog.Indeterminate = true;
		}

		static void SetUncancellable(Dialog dialog)
		{
			dialog.SetCancelable(false);
			dialog.KeyPress += HandleDialogKeyPress;
		}

		static void HandleDialogKeyPress(object sender, DialogKeyEventArgs args)
		{
			// Only Search is marked as handled. Other keys, such as Back, fall through to the
			// dialog's default handling.
			args.Handled = args.KeyCode == Keycode.Search;
		}
	}
}
