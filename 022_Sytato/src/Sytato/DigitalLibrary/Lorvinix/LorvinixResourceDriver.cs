using System;
using System.IO;

namespace Sytato.DigitalLibrary.Lorvinix
{
    /// <summary>
    /// The driver of Lorvinix resources (the native resource engine's books).
    /// </summary>
    public sealed class LorvinixResourceDriver
    {
        /// <summary>
        /// Sets the home folder of the native resource engine: the folder this assembly was loaded from. Only the first
        /// call sets it; later calls do nothing.
        /// </summary>
        public static void Initialize()
        {
            lock (s_lock)
            {
                if (s_strHomeFolder == null)
                    s_strHomeFolder = Path.GetDirectoryName(typeof(LorvinixResourceDriver).Assembly.Location);
            }
        }

        private static readonly object s_lock = new object();
        private static string s_strHomeFolder;
    }
}
