/*
 * A public class whose only member is an empty parameterless constructor.
 */
namespace Sytato.Utility.Platform
{
    public class LinkerPleaseInclude
    {
        public LinkerPleaseInclude()
        {
        }
    }
}
