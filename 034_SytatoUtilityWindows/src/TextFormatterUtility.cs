/*
 * Hands out a TextFormatter for the calling thread, and keeps one formatter per Dispatcher in a
 * static dictionary guarded by a lock. On a thread without a dispatcher it creates a new formatter
 * and returns a Scope wrapping it. For cached formatters it returns Scope.Empty. The caller
 * disposes the returned scope, never the formatter, since cached ones are shared and disposed by
 * OnDispatcherShutdown when their dispatcher starts shutting down.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;

namespace Sytato.Utility.Windows
{
    public static class TextFormatterUtility
    {
        public static Scope GetOrCreateTextFormatterForDispatcher(out TextFormatter textFormatter)
        {
            var scope = Scope.Empty;

            // FromThread does not create a dispatcher, so a worker thread without one gets null
            // here instead of a new dispatcher.
            var currentDispatcher = Dispatcher.FromThread(Thread.CurrentThread);
            if (currentDispatcher == null)
            {
                textFormatter = TextFormatter.Create();
                scope = Scope.Create(textFormatter);
            }
            else
            {
                lock (s_objLock)
                {
                    TextFormatter textFormatterForDispatcher;
                    if (s_dictFormattedText.TryGetValue(currentDispatcher, out textFormatterForDispatcher) == false)
                    {
                        // The shutdown handler is subscribed only when a dispatcher's first
                        // formatter is created, so each dispatcher is subscribed once.
                        currentDispatcher.ShutdownStarted += OnDispatcherShutdown;
                        textFormatterForDispatcher = TextFormatter.Create();
                        s_dictFormattedText[currentDispatcher] = textFormatterForDispatcher;
                    }

                    textFormatter = textFormatterForDispatcher;
                }
            }

            return scope;
        }

        private static void OnDispatcherShutdown(object sender, EventArgs e)
        {
            // The sender is the dispatcher that is shutting down, and it is the key used when the
            // formatter was cached.
            var dispatcher = (Dispatcher)sender;

            lock (s_objLock)
            {
                TextFormatter textFormatterForDispatcher;
                if (s_dictFormattedText.TryGetValue(dispatcher, out textFormatterForDispatcher))
                {
                    // The entry is removed before disposal so that no other thread can get a
                    // formatter that has already been disposed.
                    s_dictFormattedText.Remove(dispatcher);
                    textFormatterForDispatcher.Dispose();
                }

                dispatcher.ShutdownStarted -= OnDispatcherShutdown;
            }
        }

        private static readonly object s_objLock = new object();
        private static readonly Dictionary<Dispatcher, TextFormatter> s_dictFormattedText = new Dictionary<Dispatcher, TextFormatter>();
    }
}
