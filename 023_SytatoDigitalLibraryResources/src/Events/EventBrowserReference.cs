using System;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Events
{
    /// <summary>
    /// Represents a weak reference to an event in the event browser.
    /// </summary>
    public class EventBrowserReference:MediaReference
    {
        /// <inheritdoc />
        public override string Name
        {
            // A fixed name, since this reference saves no parameters of its own.
            get { return "EventBrowser"; }
        }


        /// <inheritdoc />
        protected override void SaveCore(ParametersDictionaryBuilder builder)
        {
            // noop
        }

        /// <inheritdoc />
        public override string SaveToLorvinixUriEncodedParameter(LibraryCatalog libraryCatalog)
        {
            return String.Empty;
        }

        /// <inheritdoc />
        public override bool Equals(MediaReference other)
        {
            // Always false, even when compared with itself, and the hash is a constant; two
            // instances never compare equal, so a set of references can hold any number of them.
            return false;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return -1;
        }
    }
}
