/*
 * Static pass-through to ProfileOptimization for multicore JIT; StartProfile has no effect unless
 * SetProfileRoot was called first.
 */
using System.Runtime;

namespace Sytato.Utility.Runtime
{
    public static class ProfileOptimizationUtility
    {
        public static void SetProfileRoot(string directoryPath)
        {
            ProfileOptimization.SetProfileRoot(directoryPath);
        }


        public static void StartProfile(string profile)
        {
            ProfileOptimization.StartProfile(profile);
        }
    }
}
