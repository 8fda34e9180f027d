/*
 * Forwards native log output to the managed logger: enabling registers one static callback with
 * both native logging channels, disabling unregisters both, and the callback picks a logger by
 * category and a level by numeric severity.
 */
using Sytato.Utility.Logging;

namespace Sytato.DigitalLibrary
{
    public static class DigitalLibraryUtility
    {
        private const int c_errorSeverity = 1;
        private const int c_warningSeverity = 2;
        private const int c_infoSeverity = 4;
        private const int c_debugSeverity = 8;

        /// <summary>
        /// Held in a static field so native code never calls a delegate that has been
        /// garbage-collected.
        /// </summary>
        private static readonly LogMessageCallback s_logMessageCallback = LogMessage;

        public static void EnableNativeLogging()
        {
            NativeMethods.EnableLogging(s_logMessageCallback);
            NativeMethods.EnableMessageLogging(s_logMessageCallback);
        }

        public static void DisableNativeLogging()
        {
            NativeMethods.DisableLogging();
            NativeMethods.DisableMessageLogging();
        }

        //  Logs messages received from native code through a callback.
        private static void LogMessage(int severity, string category, string message)
        {
            Logger logger = LogManager.GetLogger(category);
            // A severity matching none of the four constants, such as 0 or 3, hits no case, so the
            // message is silently dropped.
            switch (severity)
            {
                case c_debugSeverity:
                    logger.Debug(message);
                    break;
                case c_errorSeverity:
                    logger.Error(message);
                    break;
                case c_infoSeverity:
                    logger.Info(message);
                    break;
                case c_warningSeverity:
                    logger.Warn(message);
                    break;
            }
        }
    }
}
