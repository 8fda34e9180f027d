/*
 * Abstract base for resource cores: a ShimCore over Resource that adds a static logger and a
 * protected constructor.
 */
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Logging;
using Sytato.Utility.SQLite;

namespace Sytato.DigitalLibrary.Resources.Core
{
    public abstract class ResourceCore : ShimCore<Resource>
    {
        private static readonly Logger Log = LogManager.GetLogger("ResourceCore");

        protected ResourceCore()
        {
        }
    }
}
