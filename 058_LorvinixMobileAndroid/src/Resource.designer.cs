#pragma warning disable 1591

namespace Lorvinix.Mobile.Android
{
	/// <summary>
	///  Wrapper for Resource
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		public Resource()
		{
		}

		public partial class Animation
		{
			static Animation()
			{
				slide_in_left = 2130968576;
				slide_in_right = 2130968577;
				slide_out_left = 2130968578;
				slide_out_right = 2130968579;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Animation()
			{
			}

			public static int slide_in_left;
			public static int slide_in_right;
			public static int slide_out_left;
			public static int slide_out_right;
		}

		public partial class Attribute
		{
			static Attribute()
			{
				buttonSize = 2130771971;
				circleCrop = 2130771970;
				colorScheme = 2130771972;
				imageAspectRatio = 2130771969;
				imageAspectRatioAdjust = 2130771968;
				scopeUris = 2130771973;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Attribute()
			{
			}

			public static int buttonSize;
			public static int circleCrop;
			public static int colorScheme;
			public static int imageAspectRatio;
			public static int imageAspectRatioAdjust;
			public static int scopeUris;
		}

		public partial class Color
		{
			static Color()
			{
				common_google_signin_btn_text_dark = 2131165192;
				common_google_signin_btn_text_dark_default = 2131165184;
				common_google_signin_btn_text_dark_disabled = 2131165185;
				common_google_signin_btn_text_dark_focused = 2131165186;
				common_google_signin_btn_text_dark_pressed = 2131165187;
				common_google_signin_btn_text_light = 2131165193;
				common_google_signin_btn_text_light_default = 2131165188;
				common_google_signin_btn_text_light_disabled = 2131165189;
				common_google_signin_btn_text_light_focused = 2131165190;
				common_google_signin_btn_text_light_pressed = 2131165191;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Color()
			{
			}

			public static int common_google_signin_btn_text_dark;
			public static int common_google_signin_btn_text_dark_default;
			public static int common_google_signin_btn_text_dark_disabled;
			public static int common_google_signin_btn_text_dark_focused;
			public static int common_google_signin_btn_text_dark_pressed;
			public static int common_google_signin_btn_text_light;
			public static int common_google_signin_btn_text_light_default;
			public static int common_google_signin_btn_text_light_disabled;
			public static int common_google_signin_btn_text_light_focused;
			public static int common_google_signin_btn_text_light_pressed;
		}

		public partial class Drawable
		{
			static Drawable()
			{
				common_full_open_on_phone = 2130837504;
				common_google_signin_btn_icon_dark = 2130837505;
				common_google_signin_btn_icon_dark_disabled = 2130837506;
				common_google_signin_btn_icon_dark_focused = 2130837507;
				common_google_signin_btn_icon_dark_normal = 2130837508;
				common_google_signin_btn_icon_dark_pressed = 2130837509;
				common_google_signin_btn_icon_light = 2130837510;
				common_google_signin_btn_icon_light_disabled = 2130837511;
				common_google_signin_btn_icon_light_focused = 2130837512;
				common_google_signin_btn_icon_light_normal = 2130837513;
				common_google_signin_btn_icon_light_pressed = 2130837514;
				common_google_signin_btn_text_dark = 2130837515;
				common_google_signin_btn_text_dark_disabled = 2130837516;
				common_google_signin_btn_text_dark_focused = 2130837517;
				common_google_signin_btn_text_dark_normal = 2130837518;
				common_google_signin_btn_text_dark_pressed = 2130837519;
				common_google_signin_btn_text_light = 2130837520;
				common_google_signin_btn_text_light_disabled = 2130837521;
				common_google_signin_btn_text_light_focused = 2130837522;
				common_google_signin_btn_text_light_normal = 2130837523;
				common_google_signin_btn_text_light_pressed = 2130837524;
				common_ic_googleplayservices = 2130837525;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Drawable()
			{
			}

			public static int common_full_open_on_phone;
			public static int common_google_signin_btn_icon_dark;
			public static int common_google_signin_btn_icon_dark_disabled;
			public static int common_google_signin_btn_icon_dark_focused;
			public static int common_google_signin_btn_icon_dark_normal;
			public static int common_google_signin_btn_icon_dark_pressed;
			public static int common_google_signin_btn_icon_light;
			public static int common_google_signin_btn_icon_light_disabled;
			public static int common_google_signin_btn_icon_light_focused;
			public static int common_google_signin_btn_icon_light_normal;
			public static int common_google_signin_btn_icon_light_pressed;
			public static int common_google_signin_btn_text_dark;
			public static int common_google_signin_btn_text_dark_disabled;
			public static int common_google_signin_btn_text_dark_focused;
			public static int common_google_signin_btn_text_dark_normal;
			public static int common_google_signin_btn_text_dark_pressed;
			public static int common_google_signin_btn_text_light;
			public static int common_google_signin_btn_text_light_disabled;
			public static int common_google_signin_btn_text_light_focused;
			public static int common_google_signin_btn_text_light_normal;
			public static int common_google_signin_btn_text_light_pressed;
			public static int common_ic_googleplayservices;
		}

		public partial class Id
		{
			static Id()
			{
				FragmentContainer = 2131230729;
				adjust_height = 2131230720;
				adjust_width = 2131230721;
				auto = 2131230726;
				dark = 2131230727;
				icon_only = 2131230723;
				light = 2131230728;
				none = 2131230722;
				standard = 2131230724;
				wide = 2131230725;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Id()
			{
			}

			public static int FragmentContainer;
			public static int adjust_height;
			public static int adjust_width;
			public static int auto;
			public static int dark;
			public static int icon_only;
			public static int light;
			public static int none;
			public static int standard;
			public static int wide;
		}

		public partial class Integer
		{
			static Integer()
			{
				google_play_services_version = 2131034112;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Integer()
			{
			}

			public static int google_play_services_version;
		}

		public partial class Layout
		{
			static Layout()
			{
				FragmentFlipperView = 2130903040;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}

			public static int FragmentFlipperView;
		}

		public partial class String
		{
			static String()
			{
				common_google_play_services_enable_button = 2131099649;
				common_google_play_services_enable_text = 2131099650;
				common_google_play_services_enable_title = 2131099651;
				common_google_play_services_install_button = 2131099652;
				common_google_play_services_install_text_phone = 2131099653;
				common_google_play_services_install_text_tablet = 2131099654;
				common_google_play_services_install_title = 2131099655;
				common_google_play_services_notification_ticker = 2131099656;
				common_google_play_services_unknown_issue = 2131099648;
				common_google_play_services_unsupported_text = 2131099657;
				common_google_play_services_unsupported_title = 2131099658;
				common_google_play_services_update_button = 2131099659;
				common_google_play_services_update_text = 2131099660;
				common_google_play_services_update_title = 2131099661;
				common_google_play_services_updating_text = 2131099662;
				common_google_play_services_updating_title = 2131099663;
				common_google_play_services_wear_update_text = 2131099664;
				common_open_on_phone = 2131099665;
				common_signin_button_text = 2131099666;
				common_signin_button_text_long = 2131099667;
				library_name = 2131099668;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}

			public static int common_google_play_services_enable_button;
			public static int common_google_play_services_enable_text;
			public static int common_google_play_services_enable_title;
			public static int common_google_play_services_install_button;
			public static int common_google_play_services_install_text_phone;
			public static int common_google_play_services_install_text_tablet;
			public static int common_google_play_services_install_title;
			public static int common_google_play_services_notification_ticker;
			public static int common_google_play_services_unknown_issue;
			public static int common_google_play_services_unsupported_text;
			public static int common_google_play_services_unsupported_title;
			public static int common_google_play_services_update_button;
			public static int common_google_play_services_update_text;
			public static int common_google_play_services_update_title;
			public static int common_google_play_services_updating_text;
			public static int common_google_play_services_updating_title;
			public static int common_google_play_services_wear_update_text;
			public static int common_open_on_phone;
			public static int common_signin_button_text;
			public static int common_signin_button_text_long;
			public static int library_name;
		}

		public partial class Styleable
		{
			static Styleable()
			{
				LoadingImageView = new int[]{
					2130771968,
					2130771969,
					2130771970};
				LoadingImageView_circleCrop = 2;
				LoadingImageView_imageAspectRatio = 1;
				LoadingImageView_imageAspectRatioAdjust = 0;
				SignInButton = new int[]{
					2130771971,
					2130771972,
					2130771973};
				SignInButton_buttonSize = 0;
				SignInButton_colorScheme = 1;
				SignInButton_scopeUris = 2;
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Styleable()
			{
			}

			public static int[] LoadingImageView;
			public static int LoadingImageView_circleCrop;
			public static int LoadingImageView_imageAspectRatio;
			public static int LoadingImageView_imageAspectRatioAdjust;
			public static int[] SignInButton;
			public static int SignInButton_buttonSize;
			public static int SignInButton_colorScheme;
			public static int SignInButton_scopeUris;
		}
	}
}
#pragma warning restore 1591
