using Sytato.Utility;
using System.Windows.Interop;

namespace Sytato.DigitalLibrary.Resources.Media.Display {
    public static class D3DImageExtensionMethods {
        /// <summary>
        /// Returns a <see cref="Scope"/> with a lambda expression that performs the necessary <see cref="D3DImage.Unlock"/>
        /// </summary>
        public static Scope ScopedLock(this D3DImage image) {
            // The lock is taken at once; disposing the returned Scope unlocks, so wrap the call in
            // a using block.
            image.Lock();
            return Scope.Create(() => {
                image.Unlock();
            });
        }
    }
}
