/*
 * Builds a Gravatar PNG address from an email's MD5 hash, with the requested size and a retro
 * fallback image.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Sytato.Utility;

namespace Lorvinix.Fogbugz {
    public static class GravatarUtility {
        public static Uri GetUri(string email, int size = 256) {
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider()) {
                // The email is lowercased first so that differently cased addresses give one hash;
                // a null email throws here.
                byte[] bytes = Encoding.ASCII.GetBytes(email.ToLowerInvariant());
                var hash = ByteUtility.ToString(md5.ComputeHash(bytes)).ToLowerInvariant();
                return new Uri("http://www.gravatar.com/avatar/" + hash + ".png?s=" + size + "&d=retro");
            }
        }
    }
}
