// Stands in for the Android host, which starts apps on a device (not served here). It does the host's part for the
// Flashcards app and no more: creates the application ([Application] class) and starts the launcher activity
// (MainLauncher), taking them through start-up on the Mono.Android stand-in's Instrumentation; then it prints the
// screen in front and passes on the user's input, read one line at a time:
//   menu <id>     the options-menu item of that Resource.Id (e.g. action_new_stack, action_sync, action_settings)
//   tap <name>    a tap on the view of that Resource.Id name or text (e.g. Study), on the screen or its dialog
//   type <hint> <text>  the text typed into the field with that hint (e.g. Password)
//   row <n>       a tap on row n (from 0) of the screen's list
//   back          the back button
// and ends at "quit", the end of the input, or when no screen of the app is left in front (as Android goes back to its
// home screen, e.g. after back on the first screen).
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
	static class Program
	{
		static void Main(string[] args)
		{
			Assembly app = Assembly.Load(args.Length == 0 ? "Lorvinix.Flashcards" : args[0]);
			s_ids = app.GetTypes().Single(x => x.Name == "Resource").GetNestedType("Id");
			var host = new Instrumentation();
			host.CallApplicationOnCreate(host.NewApplication(app.GetTypes().Single(x => x.IsDefined(typeof(ApplicationAttribute)))));
			Type launcher = app.GetTypes().Single(x => x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			host.ExecStartActivity(new Intent(Java.Lang.Class.FromType(launcher).Name));

			for (string line = ""; line != null && line.Trim() != "quit"; line = Console.ReadLine())
			{
				Activity activity = host.ResumedActivity;
				string[] words = line.Trim().Split(new[] { ' ' }, 2);
				string argument = words.Length == 2 ? words[1].Trim() : "";
				var views = Views(Content(activity)).Concat(Dialogs(activity).SelectMany(x => Views(x.Window.DecorView))).ToList();
				if (words[0] == "menu")
					activity.OnOptionsItemSelected(new MenuItem(Id(argument)));
				else if (words[0] == "tap")
					views.LastOrDefault(x => x.Id == Id(argument) || (x as TextView)?.Text == argument)?.PerformClick();
				else if (words[0] == "type")
					views.OfType<EditText>().Where(x => x.Hint != null && argument.StartsWith(x.Hint + " ")).ToList().ForEach(x => x.Text = argument.Substring(x.Hint.Length + 1));
				else if (words[0] == "row")
					views.OfType<AdapterView>().FirstOrDefault()?.PerformItemClick(null, int.Parse(argument), int.Parse(argument));
				else if (words[0] == "back")
					activity.OnBackPressed();
				else if (line.Length != 0)
					Console.WriteLine("? menu <id> | tap <name> | type <hint> <text> | row <n> | back | quit");
				Print(host.ResumedActivity);
				if (host.ResumedActivity == null)
					break;
			}
		}

		/// <summary>The screen, after a moment for the app's background work: its activity, then each view with its id and what it shows.</summary>
		static void Print(Activity activity)
		{
			System.Threading.Thread.Sleep(500);
			Console.WriteLine("== " + activity?.GetType().Name);
			if (activity == null)
				return;
			Print(Content(activity), "  ");
			foreach (Dialog dialog in Dialogs(activity))
			{
				Console.WriteLine("  -- dialog");
				Print(dialog.Window.DecorView, "    ");
			}
		}

		/// <summary>The dialogs shown on the activity (by its dialog fragments).</summary>
		static System.Collections.Generic.IEnumerable<Dialog> Dialogs(Activity activity)
			=> ((activity as Android.Support.V4.App.FragmentActivity)?.SupportFragmentManager.Fragments ?? new Android.Support.V4.App.Fragment[0])
				.OfType<Android.Support.V4.App.DialogFragment>().Select(x => x.Dialog).Where(x => x != null && x.IsShowing);

		static void Print(View view, string indent)
		{
			if (view == null)
				return;
			string id = s_ids.GetFields().FirstOrDefault(x => (int) x.GetRawConstantValue() == view.Id)?.Name;
			Console.WriteLine("{0}{1}{2} {3}{4}{5}", indent, view.GetType().Name, id == null ? "" : " #" + id, view.Visibility, (view as TextView)?.Text == null ? "" : " \"" + ((TextView) view).Text + "\"", (view as TextView)?.Hint == null ? "" : " (" + ((TextView) view).Hint + ")");
			var items = view.GetType().GetProperty("ItemsSource")?.GetValue(view) as IEnumerable;
			int row = 0;
			foreach (object item in items ?? new object[0])
				Console.WriteLine("{0}  row {1}: {2}", indent, row++, item.GetType().GetProperty("Title")?.GetValue(item) ?? item);
			for (int i = 0; i < ((view as ViewGroup)?.ChildCount ?? 0); i++)
				Print(((ViewGroup) view).GetChildAt(i), indent + "  ");
		}

		static View Content(Activity activity) => activity.Window.DecorView;

		static System.Collections.Generic.IEnumerable<View> Views(View view)
		{
			var group = view as ViewGroup;
			return view == null ? Enumerable.Empty<View>() : new[] { view }.Concat(Enumerable.Range(0, group?.ChildCount ?? 0).SelectMany(i => Views(group.GetChildAt(i))));
		}

		static int Id(string name) => (int?) s_ids.GetField(name)?.GetRawConstantValue() ?? -1;

		sealed class MenuItem : Java.Lang.Object, IMenuItem
		{
			public MenuItem(int itemId) { ItemId = itemId; }
			public int ItemId { get; }
			public IContextMenuContextMenuInfo MenuInfo => null;
		}

		static Type s_ids;
	}
}
