// The Flashcards app's Resource class (Resources/Resource.designer.cs of a Xamarin.Android app), written by hand:
// aapt cannot make R here, as no Android platform (android.jar) is served. Ids are numbered as aapt numbers them
// (0x7f, type, entry) for the resources under Resources/; ids are const, as 013's switch labels need.
[assembly: global::Android.Runtime.ResourceDesignerAttribute("Lorvinix.Flashcards.Resource", IsApplication=true)]

namespace Lorvinix.Flashcards
{
	public partial class Resource
	{
		public partial class Attribute
		{
			public const int maxWidth = 0x7f010000;
		}

		public partial class Drawable
		{
			public const int app_icon = 0x7f020000;
			public const int card_1 = 0x7f020001;
			public const int default_background = 0x7f020002;
			public const int speaker = 0x7f020003;
		}

		public partial class Id
		{
			public const int action_new_stack = 0x7f030000;
			public const int action_settings = 0x7f030001;
			public const int action_sync = 0x7f030002;
			public const int background_imageview = 0x7f030003;
			public const int camera_button = 0x7f030004;
			public const int entriesMemorizedLinearLayout = 0x7f030005;
			public const int flashcardAudio = 0x7f030006;
			public const int flashcardBack = 0x7f030007;
			public const int flashcardBackQuote = 0x7f030008;
			public const int flashcardContainer = 0x7f030009;
			public const int flashcardFront = 0x7f03000a;
			public const int flashcardMeaning = 0x7f03000b;
			public const int flashcardViewBack = 0x7f03000c;
			public const int flashcardViewBackground = 0x7f03000d;
			public const int flashcardViewContainer = 0x7f03000e;
			public const int flashcardViewFront = 0x7f03000f;
			public const int flashcardsEmpty = 0x7f030010;
			public const int nextFlashcardViewBack = 0x7f030011;
			public const int nextFlashcardViewContainer = 0x7f030012;
			public const int nextFlashcardViewFront = 0x7f030013;
			public const int noEntriesMemorizedTextView = 0x7f030014;
			public const int photo_library_button = 0x7f030015;
			public const int photo_linear_layout = 0x7f030016;
			public const int previousFlashcardAudio = 0x7f030017;
			public const int previousFlashcardBack = 0x7f030018;
			public const int previousFlashcardBackQuote = 0x7f030019;
			public const int previousFlashcardContainer = 0x7f03001a;
			public const int previousFlashcardFront = 0x7f03001b;
			public const int previousFlashcardMeaning = 0x7f03001c;
			public const int progressBar = 0x7f03001d;
			public const int resetButton = 0x7f03001e;
			public const int resetLinearLayout = 0x7f03001f;
			public const int rootLayout = 0x7f030020;
			public const int sectionsViewRoot = 0x7f030021;
			public const int settingsRootView = 0x7f030022;
			public const int settings_view_linear_layout = 0x7f030023;
			public const int signed_in_button = 0x7f030024;
			public const int stacksListView = 0x7f030025;
			public const int tutorial_back_top_text = 0x7f030026;
			public const int tutorial_frameLayout = 0x7f030027;
			public const int tutorial_front_top_text = 0x7f030028;
			public const int tutorial_next_back_top_text = 0x7f030029;
			public const int tutorial_next_front_top_text = 0x7f03002a;
			public const int tutorial_overlay_image = 0x7f03002b;
			public const int use_custom_background_button = 0x7f03002c;
			public const int use_srs_button = 0x7f03002d;
			public const int webView1 = 0x7f03002e;
		}

		public partial class Layout
		{
			public const int Flashcard = 0x7f040000;
			public const int FlashcardStatistics = 0x7f040001;
			public const int SectionsView = 0x7f040002;
			public const int SettingsView = 0x7f040003;
			public const int SplashScreen = 0x7f040004;
			public const int StacksView = 0x7f040005;
			public const int TutorialView = 0x7f040006;
		}

		public partial class Menu
		{
			public const int mainmenu = 0x7f050000;
		}

		public partial class String
		{
			public const int app_name = 0x7f060000;
		}

		public partial class Style
		{
			public const int Theme_Splash = 0x7f070000;
		}

		public partial class Styleable
		{
			public static int[] MaxWidthLinearLayout = new int[] { Attribute.maxWidth };
			public const int MaxWidthLinearLayout_maxWidth = 0;
		}
	}
}
