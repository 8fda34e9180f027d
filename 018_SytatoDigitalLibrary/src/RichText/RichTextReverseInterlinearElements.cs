using Sytato.RichText;
using Sytato.Utility;

#pragma warning restore 618

namespace Sytato.DigitalLibrary.RichText
{
}
