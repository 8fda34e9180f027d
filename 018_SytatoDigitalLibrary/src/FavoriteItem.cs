using System;

namespace Sytato.DigitalLibrary {

    /// <summary>
    /// Represents an item in the inline bookmark hierarchy.
    /// </summary>
    public sealed class FavoriteItem : FavoriteElement {

        readonly Utility.ParametersDictionary m_paramsCommand;
        readonly String m_strResourceId;

        internal FavoriteItem(Guid guidId, Guid? guidParentId, int nPositionIndex, String strTitle, Utility.ParametersDictionary paramsCommand, String strResourceId, long rank)
            : base(guidId, guidParentId, nPositionIndex, strTitle, rank) {
            // Only the command parameters are required. A null resource id is accepted and is
            // returned as null by ResourceId.
            if(paramsCommand == null)
                throw new ArgumentNullException("paramsCommand");

            // The dictionary is kept by reference, so later changes made through AppCommand or by
            // the caller show up in this item.
            m_paramsCommand = paramsCommand;
            m_strResourceId = strResourceId;
        }

        /// <summary>
        /// Returns the parameters for the bookmark.
        /// </summary>
        public Utility.ParametersDictionary AppCommand {
            get {
                return m_paramsCommand;
            }
        }

        /// <summary>
        /// Returns the resource id for the bookmark.
        /// </summary>
        public String ResourceId {
            get {
                return m_strResourceId;
            }
        }
    }
}
