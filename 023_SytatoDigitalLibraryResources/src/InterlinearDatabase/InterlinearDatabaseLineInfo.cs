using System;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Interlinear;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.InterlinearDatabase
{
    /// <summary>
    /// Contains all information about an interlinear database line.
    /// </summary>
    public sealed class InterlinearDatabaseLineInfo : InterlinearLineInfoBase
    {
        private readonly string m_name;
        private readonly LanguageName? m_language;
        private readonly DataType m_dataType;
        private readonly int m_databaseLineId;

        private readonly InterlinearDatabaseLineId m_id;

        #region Constructors
        /// <summary>
        /// Constructs a <see cref="InterlinearDatabaseLineInfo"/> from the specified name, language, data type, and database line Id.
        /// </summary>
        /// <param name="name">The name of the line.</param>
        /// <param name="language">The language of the line.</param>
        /// <param name="dataType">The data type of the line.</param>
        /// <param name="databaseLineId">The database line Id of the line.</param>
        public InterlinearDatabaseLineInfo(string name, LanguageName? language, DataType dataType, int databaseLineId)
        {
            // Null and empty names are both rejected, so Name is never empty.
            if (name == null)
                throw new ArgumentNullException("name");
            if (name.Length == 0)
                throw new ArgumentException("Must not be empty.", "name");

            m_name = name;
            m_language = language;
            m_dataType = dataType;
            m_databaseLineId = databaseLineId;

            // The Id is created once from the same value as DatabaseLineId, so the two never
            // disagree.
            m_id = new InterlinearDatabaseLineId(databaseLineId);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The name of the line.
        /// </summary>
        public override string Name { get { return m_name; } }

        /// <summary>
        /// The language of the line if it is language-specific; otherwise, null.
        /// </summary>
        public override LanguageName? Language { get { return m_language; } }

        /// <summary>
        /// The data type of the line.
        /// </summary>
        public override DataType DataType { get { return m_dataType; } }

        /// <summary>
        /// The database line Id of the line.
        /// </summary>
        public override InterlinearLineId Id { get { return m_id; } }

        /// <summary>
        /// Whether this corresponding interlinear line is editable.
        /// </summary>
        public override bool IsEditable { get { return false; } }

        /// <summary>
        /// The database line Id of the line.
        /// </summary>
        public int DatabaseLineId { get { return m_databaseLineId; } }
        #endregion

        /// <summary>
        /// Line identity depends only on the database line Id, so two line infos with the same Id
        /// but different names compare equal.
        /// </summary>
        private class InterlinearDatabaseLineId : InterlinearLineId
        {
            private readonly int m_databaseLineId;

            public InterlinearDatabaseLineId(int databaseLineId)
            {
                m_databaseLineId = databaseLineId;
            }

            /// <summary>
            /// Any Id of another InterlinearLineId subclass becomes null here and therefore
            /// compares unequal.
            /// </summary>
            public override bool Equals(InterlinearLineId other) { return Equals(other as InterlinearDatabaseLineId); }

            public bool Equals(InterlinearDatabaseLineId other) { return other != null && m_databaseLineId == other.m_databaseLineId; }

            /// <summary>
            /// The constant 1 is mixed into the hash alongside the Id; keep it unchanged so hashes
            /// stay consistent with existing keys.
            /// </summary>
            public override int GetHashCode() { return HashCodeUtility.CombineHashCodes(m_databaseLineId, 1); }
        }
    }
}
