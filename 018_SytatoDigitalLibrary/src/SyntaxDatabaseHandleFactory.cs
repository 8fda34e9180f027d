/*
 * A pool factory that opens a new native Emdros database handle from the settings each time the
 * pool needs one, and disposes handles the pool destroys. Activation and deactivation do nothing
 * and validation always succeeds, so the pool never discards a handle as invalid.
 */
using Sytato.Utility;

namespace Sytato.DigitalLibrary
{
    internal class SyntaxDatabaseHandleFactory : IPoolableObjectFactory<SafeEmdrosDatabaseHandle>
    {
        public SyntaxDatabaseHandleFactory( SyntaxDatabaseSettings settings )
        {
            m_settings = settings;
        }

        public SafeEmdrosDatabaseHandle MakeObject( ObjectPool<SafeEmdrosDatabaseHandle> pool )
        {
            return NativeMethods.EmdrosDatabase_New( m_settings.FilePath, m_settings.RasterUnit, m_settings.RasterText,
                    m_settings.PreviewUnit, m_settings.PreviewTextLangs, m_settings.PreviewText );
        }

        public void ActivateObject( SafeEmdrosDatabaseHandle handle )
        {
        }

        public void DeactivateObject( SafeEmdrosDatabaseHandle handle )
        {
        }

        public bool ValidateObject( SafeEmdrosDatabaseHandle handle )
        {
            return true;
        }

        public void DestroyObject( SafeEmdrosDatabaseHandle handle )
        {
            DisposableUtility.Dispose( ref handle );
        }

        private readonly SyntaxDatabaseSettings m_settings;
    }
}
