using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Policy;
using Microsoft.Win32.SafeHandles;

namespace Sytato.Utility
{
    /// <summary>
    /// Wraps an unmanaged activation context created from the manifest embedded in an assembly,
    /// so that code can run in a scope that is isolated from the main process context.
    /// </summary>
    public sealed class WindowsActivationContext : IDisposable
    {
        /// <summary>
        /// handle to the unmanaged context
        /// </summary>
        private readonly SafeActCtxHandle m_hActCtx;

        public WindowsActivationContext(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException("assembly");

            var actCtx = new Win32.ACTCTX
                         {
                             // sizeof(ACTCTX)
                             cbSize = Marshal.SizeOf(typeof(Win32.ACTCTX)),

                             // ACTCTX_FLAG_RESOURCE_NAME_VALID
                             dwFlags = Win32.ACTCTX_FLAG_RESOURCE_NAME_VALID,

                             // full path of the assembly (which becomes the activation context)
                             lpSource = assembly.Location,

                             // 2 = CREATEPROCESS_MANIFEST_RESOURCE_ID
                             lpResourceName = (IntPtr)Win32.CREATEPROCESS_MANIFEST_RESOURCE_ID
                         };

            // Creating the context fails if the assembly at that path has no embedded manifest
            // resource with this ID, or if Location is empty, as it is for assemblies loaded from
            // bytes.
            m_hActCtx = NativeMethods.CreateActCtx(ref actCtx);

            if (m_hActCtx.IsInvalid)
                throw new ArgumentException(OurMessages.Argument_NoAssemblyManifest, "assembly");
        }

        /// <summary>
        /// Activates this context
        /// </summary>
        public Scope Activate()
        {
            // The cookie identifies this activation and must be handed back to deactivate it.
            UIntPtr cookie;

            //
            // Activate the created context.
            //
            var bSuccess = NativeMethods.ActivateActCtx(m_hActCtx, out cookie);

            // The scope deactivates on disposal; when activation failed it does nothing, so
            // disposing is always allowed.
            return Scope.Create(() => Deactivate(bSuccess, cookie));
        }

        public void Dispose()
        {
            // Scopes still active should be disposed before this, since deactivation uses their
            // cookies.
            m_hActCtx.Dispose();
        }

        private static void Deactivate(bool bWasActivated, UIntPtr cookie)
        {
            if (bWasActivated)
            {
                NativeMethods.DeactivateActCtx(0, cookie);
            }
        }
    }
}
