
namespace Sytato.DataTypes.GrammarDriven
{
    public sealed partial class WittgensteinDataType : GrammarDrivenDataTypeBase
    {
        /// <summary>
        /// This constructor does not call Initialize. Use Create to get an initialized instance.
        /// </summary>
        public WittgensteinDataType(string strName)
            : base(strName)
        {
            
        }

        protected override string[] StartHierarchy
        {


            // Each read builds a new array, so a caller that changes the returned array cannot
            // affect later reads.
            get { return new string[]{"start-field1"
                                    ,"start-field2"
                                    ,"start-field3"
                                    ,"start-field4"
                                    ,"start-field5"
                                    ,"start-field6"
                                    ,"start-field7"};}
        }

        protected override string[] EndHierarchy
        {

            // Each read returns a fresh array, like StartHierarchy.
            get { return new string[]{"end-field1"
                                    ,"end-field2"
                                    ,"end-field3"
                                    ,"end-field4"
                                    ,"end-field5"
                                    ,"end-field6"
                                    ,"end-field7"};}
        }

        #region Static


        /// <summary>
        /// Creates an instance of this data type. 
        /// </summary>
        /// <param name="dtm"></param>
        /// <param name="strName">The name for this data type instance. It is important that the name be unique within the DataTypeManager that this object is put into.</param>
        /// <returns></returns>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            WittgensteinDataType sp = new WittgensteinDataType(strName);
            // Runs after construction has finished, so an instance is never returned from here
            // without being initialized.
            sp.Initialize();
            return sp;
        }

        #endregion
    }
}
