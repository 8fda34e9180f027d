using System;

namespace Sytato.DigitalLibrary {

    /// <summary>
    /// Represents an element in the bookmark hierarchy.
    /// </summary>
    public abstract class FavoriteElement {

        /// <summary>
        /// All fields are set once in the constructor, except the parent id, which ResetParentId
        /// can clear later, so an element is never moved to a new folder, only back to the root.
        /// </summary>
        readonly Guid m_guidId;
        readonly int m_nPositionIndex;
        readonly long m_rank;
        Guid? m_guidParentId;
        readonly String m_strTitle;

        protected FavoriteElement(Guid guidId, Guid? guidParentId, int nPositionIndex, String strTitle, long rank) {
            // A null or empty title is rejected, so Title never returns null or an empty string.
            // The exception carries the parameter name as its message.
            if(String.IsNullOrEmpty(strTitle))
                throw new ArgumentException("strTitle");

            m_guidId = guidId;
            // A null parent id places the element in the root folder. The id, position and rank
            // are stored as given and are not checked here.
            m_guidParentId = guidParentId;
            m_nPositionIndex = nPositionIndex;
            m_strTitle = strTitle;
            m_rank = rank;
        }

        /// <summary>
        /// Returns the identifier for the FavoriteElement.  This identifier is unique.
        /// </summary>
        public Guid Id {
            get {
                return m_guidId;
            }
        }

        /// <summary>
        /// Returns the identifier for the parent FavoriteElement.
        /// </summary>
        /// <remarks>
        /// If this value returns null, then this FavoriteElement is in the root folder.
        /// </remarks>
        public Guid? ParentId {
            get {
                return m_guidParentId;
            }
        }

        /// <summary>
        /// Returns the index of the FavoriteElement in the folder.
        /// </summary>
        public int PositionIndex {
            get {
                return m_nPositionIndex;
            }
        }

        /// <summary>
        /// Returns the rank of the FavoriteElement in the folder.
        /// </summary>
        public long Rank {
            get {
                return m_rank;
            }
        }

        /// <summary>
        /// Returns the title of the FavoriteElement.
        /// </summary>
        public String Title {
            get {
                return m_strTitle;
            }
        }

        /// <summary>
        /// Resets the ParentId to null, placing the element in the root folder.
        /// </summary>
        public void ResetParentId() {
            // This makes ParentId null, so the element is treated as sitting in the root folder.
            // It leaves PositionIndex and Rank unchanged.
            this.m_guidParentId = null;
        }
    }

    /// <summary>
    /// Represents a folder in the inline bookmark hierarchy.
    /// </summary>
    public sealed class FavoriteFolder : FavoriteElement {

        /// <summary>
        /// The constructor is internal, so folders are created only from within this assembly.
        /// </summary>
        internal FavoriteFolder(Guid guidId, Guid? guidParentId, int nPositionIndex, String strTitle, long rank)
            : base(guidId, guidParentId, nPositionIndex, strTitle, rank) {
        }
    }
}
