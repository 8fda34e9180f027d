using System;
using System.IO;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Utility {
    /// <summary>
    /// A stream representing a stream within an <see cref="EfsVolume"/>.  This type is returned
    /// from EFS APIs when a stream is requested.
    /// </summary>
    /// <threadSafety static="true" instance="false"/>
    public sealed class EfsVolumeStream : WrappingStream {
        /// <summary>
        /// Owned by this stream; released in Dispose along with the wrapped stream, so callers need
        /// only close the stream.
        /// </summary>
        EfsVolume m_volume;

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="volume">The volume that the stream was opened from.</param>
        /// <param name="stream">The underlying COM stream that was opened from the EFS volume.</param>
        public EfsVolumeStream(EfsVolume volume, Stream stream) : base(stream, Ownership.Owned) {
            if(null == volume) {
                throw new ArgumentNullException("volume");
            }
            // Only a ComStream is accepted, since the stream must come from an EFS volume; the
            // base constructor has already taken ownership before these checks run.
            if(!(stream is ComStream)) {
                throw new ArgumentException("The stream was not opened from an EfsVolume", "stream");
            }
            m_volume = volume;
        }

        #region Object overrides
        /// <summary>
        /// Cleanup disposable state.
        /// </summary>
        /// <param name="disposing">If true, release disposable state.</param>
        protected override void Dispose(bool disposing) {
            try {
                if(disposing) {
                    // The volume is released before the base disposes the wrapped stream.
                    DisposableUtility.Dispose(ref this.m_volume);
                }
            }
            finally {
                //  Always call the base class to ensure referenced objects
                //  are released.
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
