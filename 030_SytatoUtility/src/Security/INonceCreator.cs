/*
 * Contract for producing a nonce, returned as a string.
 */
namespace Sytato.Utility.Security
{
    public interface INonceCreator
    {
        string CreateNonce();
    }
}
