namespace ClrUtil
{
    using System;

    /// <summary>
    /// Owns a native <see cref="SinaiEditor"/>; disposing frees it with the engine's delete.
    /// </summary>
    internal sealed class SinaiEditorHandle : IDisposable
    {
        private unsafe SinaiEditor* _ptr;

        public unsafe void Dispose()
        {
            if (_ptr != null)
            {
                Module1.delete(_ptr);
                _ptr = null;
            }
        }
    }
}
