/*
 * Exception whose message names the server that was passed in as invalid.
 */
using System;

namespace Lorvinix.Fogbugz {
    public sealed class InvalidFogbugzVersionException : Exception {
        public InvalidFogbugzVersionException(string server)
            : base(String.Format("Invalid fogbugz server {0}.", server)) {

        }
    }
}
