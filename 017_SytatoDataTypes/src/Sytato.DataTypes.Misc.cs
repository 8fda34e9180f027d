using Sytato.DataTypes.Date;
using Sytato.DataTypes.GrammarDriven;
using Sytato.DataTypes.Specific;

namespace Sytato.DataTypes
{
	/// <summary>
	/// Includes references to certain implementations of DataType - this mechanism is handy to avoid
	/// class library dependencies through other means.
	/// </summary>
	public static class CommonMiscDataTypes
	{
		#region Grammar-Driven DataType Implementations

		/// <summary>
		/// The Apostolic Fathers reference datatype.
		/// </summary>
		public static ApostolicFathersDataType ApostolicFathers
		{
			// Each accessor looks up a registered datatype by its string key, so this class needs
			// no other reference to the implementing assemblies. A key that was never registered
			// fails at lookup, and a type registered under a key that differs from the cast type
			// fails at the cast.
			get { return (ApostolicFathersDataType)DataTypeManager.Instance.DataTypes["af"]; }
		}


        /// <summary>
        /// The Josephus Loeb reference datatype.  
        /// </summary>
        public static JosephusLoebDataType JosephusLoeb
        {
            // The key "josl" must match the key JosephusLoebDataType registers under; renaming
            // either side breaks this accessor at runtime, not at compile time.
            get { return (JosephusLoebDataType)DataTypeManager.Instance.DataTypes["josl"]; }
        }

		/// <summary>
		/// The New Testament Apocrypha reference datatype.
		/// </summary>
		public static NTApocryphaDataType NewTestamentApocrypha
		{
			get { return (NTApocryphaDataType)DataTypeManager.Instance.DataTypes["ntapoc"]; }
		}

		/// <summary>
        /// The Philo reference datatype.
		/// </summary>
		public static PhiloDataType Philo
		{
			get { return (PhiloDataType)DataTypeManager.Instance.DataTypes["phil"]; }
		}

		/// <summary>
        /// The Pseudepigrapha reference datatype.
		/// </summary>
		public static PseudepigraphaDataType Pseudepigrapha
		{
			get { return (PseudepigraphaDataType)DataTypeManager.Instance.DataTypes["pseud"]; }
		}

		#endregion

		#region Miscellaneous Implementations

		/// <summary>
		/// The Bible Knowledgebase reference datatype.
		/// </summary>
		public static BibleKnowledgebaseDataType BibleKnowledgebase
		{
			get { return (BibleKnowledgebaseDataType)DataTypeManager.Instance.DataTypes["bk"]; }
		}


		/// <summary>
		/// The date reference datatype.
		/// </summary>
		public static DateDataType Date
		{
			get { return (DateDataType)DataTypeManager.Instance.DataTypes["date"]; }
		}


		/// <summary>
		/// The Freebase reference datatype.
		/// </summary>
		public static FreebaseDataType Freebase
		{
			get { return (FreebaseDataType)DataTypeManager.Instance.DataTypes["freebase"]; }
		}


		/// <summary>
		/// The Greek Strongs reference datatype.
		/// </summary>
		public static StrongsDataType StrongsGreek
		{
			// Greek and Hebrew Strongs share the StrongsDataType class and differ only by key, so
			// "strongs+g" and "strongs+h" must stay distinct registrations.
			get { return (StrongsDataType)DataTypeManager.Instance.DataTypes["strongs+g"]; }
		}


		/// <summary>
		/// The Hebrew Strongs reference datatype.
		/// </summary>
		public static StrongsDataType StrongsHebrew
		{
			// Swapping this key with the one above would compile and cast without error but return
			// the Greek datatype.
			get { return (StrongsDataType)DataTypeManager.Instance.DataTypes["strongs+h"]; }
		}

		#endregion
	}
}
