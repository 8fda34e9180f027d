#if NETFX_CORE

using System;

namespace System.ComponentModel
{
    sealed class BrowsableAttribute : Attribute
    {
        public BrowsableAttribute(bool browsable)
        {
        }
    }
}
#endif
