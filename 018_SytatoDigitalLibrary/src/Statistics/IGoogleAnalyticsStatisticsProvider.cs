using System.Globalization;

namespace Sytato.DigitalLibrary.Statistics
{
	/// <summary>
	/// The facts about the application and system that are reported to Google Analytics at startup.
	/// </summary>
	public interface IGoogleAnalyticsStatisticsProvider
	{
		string ApplicationFamily { get; }

		string ApplicationVersion { get; }

		string OperatingSystemVersion { get; }

		bool Is64BitOperatingSystem { get; }

		CultureInfo UiLanguage { get; }

		int ScreenWidth { get; }

		int ScreenHeight { get; }

		int ScreenColorDepth { get; }

		string StartupLayoutOption { get; }

		string SystemUserAgent { get; }
	}
}
