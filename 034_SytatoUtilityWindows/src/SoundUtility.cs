using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using NAudio;
using NAudio.Wave;
using Sytato.Utility.Logging;

namespace Sytato.Utility.Windows
{
    /// <summary>
    /// Plays wave audio through PlaySound; one asynchronous sound at a time, guarded by a shared
    /// lock and a native buffer.
    /// </summary>
    public static class SoundUtility
    {
        private static readonly Logger Log = LogManager.GetLogger("SoundUtility");

        private static readonly Object s_objAsyncWaveLock = new Object();
        private static Int32 s_nSoundsWaiting;

        private static IntPtr s_ipAsyncWaveBuffer;

        
        /// <summary>
        /// Converts mp3 data to wav data so it can be played with PlaySound.
        /// </summary>
        /// <param name="stream">Stream containing mp3 data.</param>
        /// <returns>WAV data on success, null on failure.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Sytato.Utility.Logging.Logger.Info(System.String)", Justification = "The message is only logged if there is an error and shouldn't be user visible, so localization isn't an issue.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "MpegLayer3WaveReader always disposes its underlying stream.")]
        public static Byte[] ConvertMp3ToWav(Stream stream)
        {
            Log.Info("Converting mp3 to wav.");

            try
            {
                using (var memWav = new MemoryStream())
                {
                    // The Mp3 reader is handed to the converter, whose disposal releases it and
                    // the caller's stream.
                    using (var wavePcmStream = WaveFormatConversionStream.CreatePcmStream(new Mp3FileReader(stream)))
                    using (var conv = new WaveFileWriter(memWav, wavePcmStream.WaveFormat))
                    {
                        var aby = StreamUtility.ReadAllBytes(wavePcmStream);
                        conv.Write(aby, 0, aby.Length);
                        conv.Flush();
                    }

                    // Taken after the writer is disposed so the wave header sizes are written into
                    // the buffer.
                    return memWav.ToArray();
                }
            }
            catch (MmException ex)
            {
                // Only MmException is turned into null; other failures still propagate to the
                // caller.
                Log.Error("Unable to read mp3: " + ex);
                return null;
            }
        }

        /// <summary>
        /// Plays wav data synchronously.
        /// </summary>
        /// <param name="aby">Bytes representing the wav data.</param>
        /// <returns><c>true</c> on success, <c>false</c> on error.</returns>
        public static Boolean PlayWaveSync(Byte[] aby)
        {
            if (aby == null)
                throw new ArgumentNullException("aby");

            Boolean fSuccess = false;
            // The counter is always decremented below, whether the sound played or was skipped; a
            // skipped request returns false.
            if (Interlocked.Increment(ref s_nSoundsWaiting) <= 2)                // If no more than 2 threads are waiting, then play this sound; otherwise, ignore this sound request. This prevents us from building up a huge number of threads just waiting to play a sound.
            {
                fSuccess = UnsafeNativeMethods.PlaySound(aby, IntPtr.Zero, NativeConstants.SND_MEMORY | NativeConstants.SND_NODEFAULT);
                if (!fSuccess)
                    Log.Error("Error playing sound.");
            }
            Interlocked.Decrement(ref s_nSoundsWaiting);

            return fSuccess;
        }

        /// <summary>
        /// Starts playing wav data asynchronously.
        /// </summary>
        /// <param name="aby">Bytes representing the wav data.</param>
        /// <returns><c>true</c> on success, <c>false</c> on error.</returns>
        public static Boolean PlayWaveAsync(Byte[] aby)
        {
            if (aby == null)
                throw new ArgumentNullException("aby");

            return DoPlayWaveAsync(aby);
        }

        /// <summary>
        /// Stop asynchronous playing.
        /// </summary>
        public static void StopWaveAsync()
        {
            DoPlayWaveAsync(null);
        }

        /// <summary>
        /// Starts (or stops) playing wav data asynchronously.
        /// </summary>
        /// <returns><c>true</c> if playing (otherwise stopped); <c>false</c> on error.</returns>
        private static Boolean DoPlayWaveAsync(Byte[] aby)
        {
            // The native buffer must outlive an asynchronous PlaySound, so it is kept in a static
            // and replaced under the lock.
            lock (s_objAsyncWaveLock)
            {
                UnsafeNativeMethods.PlaySoundIntPtr(IntPtr.Zero, IntPtr.Zero, 0);     // Stop the current sound before its buffer is freed.
                Marshal.FreeHGlobal(s_ipAsyncWaveBuffer);
                s_ipAsyncWaveBuffer = IntPtr.Zero;

                // A null array means stop only; the previous sound is already stopped and its
                // buffer freed.
                if (aby == null)
                    return true;

                // Copied to unmanaged memory because the garbage collector could move a managed
                // array while the sound still plays.
                s_ipAsyncWaveBuffer = Marshal.AllocHGlobal(aby.Length);
                Marshal.Copy(aby, 0, s_ipAsyncWaveBuffer, aby.Length);
                var fSuccess = UnsafeNativeMethods.PlaySoundIntPtr(s_ipAsyncWaveBuffer, IntPtr.Zero, NativeConstants.SND_ASYNC | NativeConstants.SND_MEMORY | NativeConstants.SND_NODEFAULT);
                if (!fSuccess)
                    Log.Error("Error playing sound.");

                return fSuccess;
            }
        }
    }
}
