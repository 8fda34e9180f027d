/*
 * Plays audio from a stream without waiting for playback. The stream is copied and loaded into a
 * new VideoPlayer, and that player's update events then drive replay, release of the copy and
 * disposal of the player.
 */
using System.IO;
using System.Threading;
using System.Collections.Generic;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Pronunciations
{
    public class SimpleAudioPlayer
    {
        private static readonly object s_lock = new object();
        /// <summary>
        /// Shared by all calls and guarded by s_lock; a player stays here from a successful load
        /// until its handler sees value 102.
        /// </summary>
        private static readonly HashSet<VideoPlayer> s_playerList = new HashSet<VideoPlayer>();

        public static bool PlayStream(Stream stream, StreamingMediaFormat mediaFormat)
        {
            VideoPlayer player = new VideoPlayer();

            Stream localStream = StreamUtility.CopyToMemoryStream(stream);

            if (!player.LoadVideo(localStream, mediaFormat))
                return false;

            lock (s_lock)
            {
                s_playerList.Add(player);
            }

            player.VideoPlayerUpdate += (sender, e) =>
            {
                if (e.Value == 102)
                {
                    DisposableUtility.Dispose(ref localStream);

                    lock (s_lock)
                    {
                        // Removal must succeed, so a second 102 for the same player fails the
                        // Verify check.
                        Verify.IsTrue(s_playerList.Remove(player));
                    }
                }
                else if (e.Value == 103)
                {
                    // Blocks the thread raising the event for one second before disposing the
                    // player.
                    Thread.Sleep(1000);
                    player.Dispose();
                }
                else if (e.Value == 101)
                {
                    player.Position = 0;
                    player.Play();
                }
            };

            return true;
        }

    }
}
