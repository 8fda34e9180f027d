using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Citations
{
    /// <summary>
    /// Passes format lookups straight to CitationFormatManager.
    /// </summary>
    internal sealed class CslCitationFormatProvider : ICitationFormatProvider
    {
        public ICitationRenderer GetFormatOrDefault( string formatName )
        {
            return CitationFormatManager.GetFormatOrDefault( formatName );
        }
    }

    /// <summary>A safe pointer to an instance of a JavaScriptContext, which implements the native interop for JSContext JavaScriptCore objects.</summary>
    internal sealed class SafeJavaScriptContextHandle : SafeHandleZeroIsInvalid
    {
        /// <summary>Initializes a new instance of the <see cref="SafeJavaScriptContextHandle"/> class.</summary>
        public SafeJavaScriptContextHandle() : this( true )
        {
        }

        /// <summary>
        /// Used by the public constructor with ownership set, so the handle is released when
        /// disposed.
        /// </summary>
        private SafeJavaScriptContextHandle( Boolean bOwnsHandle ) : base( bOwnsHandle )
        {
        }

        /// <summary>Creates a new JavaScriptContext.</summary>
        public static SafeJavaScriptContextHandle Create()
        {
            // A zero handle counts as invalid, which lets callers detect a failed native creation.
            return NativeMethods.JavaScriptContext_New();
        }

        /// <summary>Executes the specified JavaScript source code.</summary>
        /// <param name="source">The source code to execute.</param>
        /// <param name="name">Provides a name for debugging purposes.  Usually this is the filename of the JavaScript file.</param>
        /// <param name="error">The returned error for any errors, otherwise <c>null</c>.</param>
        public string ExecuteReturnString( String source, String name, out String error )
        {
            return NativeMethods.JavaScriptContext_ExecuteReturnString( this, source, name, out error );
        }

        protected override Boolean ReleaseHandle()
        {
            // Always reports success, so the runtime never raises a release-failure notification
            // for this handle.
            NativeMethods.JavaScriptContext_Delete( handle );
            return true;
        }
    }
}
