/*
 * Wraps a native Diesel parser instance in a SafeHandle so that the native object is released when
 * the handle is disposed or finalized. Create obtains the handle from the native constructor
 * together with a macro callback. Each instance method passes this handle and its arguments to the
 * matching native call, and ReleaseHandle hands the raw handle to the native delete.
 */
namespace Sytato.DigitalLibrary
{
    using Sytato.Utility;

    internal sealed class SafeDieselParserHandle : SafeHandleZeroIsInvalid
    {
        /// <summary>
        /// The public parameterless constructor always owns the handle, which lets the marshaler
        /// build instances returned from native calls such as DieselParser_New.
        /// </summary>
        public SafeDieselParserHandle()
            : this(true)
        {
        }

        private SafeDieselParserHandle(bool bOwnsHandle)
            : base(bOwnsHandle)
        {
        }

        #region Public Methods

        public static SafeDieselParserHandle Create(ExecuteDieselMacro fnExecuteMacro)
        {
            return NativeMethods.DieselParser_New(fnExecuteMacro);
        }

        public void AddMacro(string strName)
        {
            NativeMethods.DieselParser_AddMacro(this, strName);
        }

        public bool IsMacroDefined(string strMacro)
        {
            return NativeMethods.DieselParser_IsMacroDefined(this, strMacro);
        }

        public string GetVariable(string strName)
        {
            return NativeMethods.DieselParser_GetVariable(this, strName);
        }

        public void SetVariable(string strName, string strValue)
        {
            NativeMethods.DieselParser_SetVariable(this, strName, strValue);
        }

        public bool ExistsVariable(string strName)
        {
            return NativeMethods.DieselParser_ExistsVariable(this, strName);
        }

        public void DeleteVariable(string strName)
        {
            NativeMethods.DieselParser_DeleteVariable(this, strName);
        }

        public string Parse(string strName)
        {
            return NativeMethods.DieselParser_Parse(this, strName);
        }

        #endregion

        #region SafeHandle Members

        protected override bool ReleaseHandle()
        {
            NativeMethods.DieselParser_Delete(handle);
            // Reports success to the SafeHandle machinery regardless of what the delete call did.
            return true;
        }

        #endregion
    };
}
