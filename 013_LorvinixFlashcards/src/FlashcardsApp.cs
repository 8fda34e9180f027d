/*
 * Application class that the Android runtime creates before any activity; its constructor sets up
 * Raygun crash reporting and logging for the whole process. The (IntPtr, JniHandleOwnership)
 * signature is the one Xamarin.Android uses to wrap the Java-side object.
 */
using System;
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.DownloadCache.Droid;
using Lorvinix.Flashcards.Core;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Sytato.Utility.Logging;
using Lorvinix.Mobile;
using Lorvinix.Mobile.Android;
using MvvmCross.Binding.Droid.Views;
using Mindscape.Raygun4Net;
using Mindscape.Raygun4Net.Messages;
using MvvmCross.Platform;

namespace Lorvinix.Flashcards
{
    [Application(Icon = "@drawable/app_icon", Label = "@string/app_name")]
    public sealed class FlashcardsApp : Application
    {
        public FlashcardsApp(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            RaygunClient.Attach("YOUR_RAYGUN_API_KEY");

            // Must run before the GetLogger call below; each logger it creates is an AndroidLogger
            // set to the Trace level.
            LogManager.Initialize(logger => new AndroidLogger(logger, Lorvinix.Mobile.SimpleLoggerCore.LogLevel.Trace));
            LogManager.GetLogger("FlashcardsApp").Info("ctor");
        }
    }
}
