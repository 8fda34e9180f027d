/*
 * Supplies render cases and a fixed detection score for a five-level reference type, and declares
 * a one-level page variant with linked start and end fields. Neither class overrides parsing or
 * string formatting, so both use the grammar-driven base for those. TriglottaDataType only builds
 * a render-case name from the point's depth and leading values.
 */
using System.Text;
using Sytato.DataTypes.Grammar;
using Sytato.Utility;

namespace Sytato.DataTypes.GrammarDriven
{
    /// <summary>
    /// Represents a grammar driven, numbers with letters type of data type.
    /// </summary>
    public sealed class TriglottaDataType : GrammarDrivenDataTypeBase
    {


        /// <summary>
        /// Returns 80 for every parse result, so the score never depends on what was parsed.
        /// </summary>
        protected override int ScoreDetectResult (GrammarParsingResult result)
        {
          return 80;
        }

        /// <summary>
        /// Builds a name from parts. A first value of 0 returns "preface" at once. Otherwise the
        /// name starts with "level" plus the value count (1 to 5); for two or more values it then
        /// runs the preface checks and may add "pn" plus the first value and "smalcald". Example:
        /// [4, 2, 1] gives "level3pn4smalcald".
        /// </summary>
        protected override string DeterminePointRenderCase(NumericHierarchyReferencePoint point)
        {
          StringBuilder sb = new StringBuilder();

          if (point.Values[0] == 0)
          {
            return "preface";
          }

          if (point.Values.Count == 1)
          {
            sb.Append ("level1");
          }

          if (point.Values.Count > 1)
          {
            if (point.Values.Count == 2)
            {
              sb.Append ("level2");
            }

            if (point.Values.Count == 3)
            {
                sb.Append ("level3");
            }

            if (point.Values.Count == 4)
            {
                sb.Append ("level4");
            }

            if (point.Values.Count == 5)
            {
                sb.Append ("level5");
            }

            // A second value of 0 with a third of 1 or 2 ends the name early, right after the
            // level part. For example, [2, 0, 2, 0] gives "level4shortprefacefirst".
            if (point.Values.Count > 2)
            {
              if (point.Values[1] == 0 && point.Values[2] == 1)
              {
                  sb.Append ("preface");
                  return sb.ToString ();
              }
              else if (point.Values[1] == 0 && point.Values[2] == 2)
              {
                  sb.Append ("shortpreface");
                  if (point.Values.Count > 3)
                  {
                    if (point.Values[3] == 0)
                    {
                       sb.Append ("first");
                    }
                  }

                  return  sb.ToString ();
              }
            }


            // First values of 3 or of 8 and above get no "pn" part, and neither does 5 unless its
            // second value is at least 7. So [5, 3] stays "level2", while [5, 7] gives
            // "level2pn5".
            if (point.Values[0] != 3 && point.Values[0]<8)
            {
              if (point.Values[0] != 5 || point.Values[1]>=7)
              {
                sb.AppendFormat ("pn{0}", point.Values[0]);
              }
            }

            // Applies to every first value of 4 unless the second value is also 4, independently
            // of the "pn" step.
            if (point.Values[0] == 4 && point.Values[1] != 4)
            {
                sb.Append ("smalcald");
            }

          }
          return sb.ToString ();
        }

        public TriglottaDataType(string strName)
          : base(strName)
        {
        }
        
        /// <summary>
        /// Pairs construction with Initialize before returning the instance.
        /// </summary>
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            TriglottaDataType dt = new TriglottaDataType(strName);
            dt.Initialize();
            return dt;
        }

        protected override string[] StartHierarchy
        {
          get { return new string[] { "start-field1", "start-field2", "start-field3", "start-field4", "start-field5" }; }
        }

        protected override string[] EndHierarchy
        {
          get { return new string[] { "end-field1", "end-field2", "end-field3", "end-field4", "end-field5" }; }
        }
    }

    /// <summary>
    /// Represents a variant of the grammar driven, numbers with letters type of data type that has linking are turned on and all other
    /// fields are turned off
    /// </summary>
    public sealed class TriglottaPageDataType : GrammarDrivenDataTypeBase
    {
       public TriglottaPageDataType(string strName)
          : base(strName)
        {
        }
        
        public static DataType Create(DataTypeManager dtm, string strName)
        {
            TriglottaPageDataType dt = new TriglottaPageDataType(strName);
            dt.Initialize();
            return dt;
        }

        /// <summary>
        /// A single level, so a page reference holds one value.
        /// </summary>
        protected override string[] StartHierarchy
        {
          get { return new string[] { "start-field1" }; }
        }

        protected override string[] EndHierarchy
        {
          get { return new string[] { "end-field1" }; }
        }

        /// <summary>
        /// Lists the start and end field of the single level, using the same names as
        /// StartHierarchy and EndHierarchy.
        /// </summary>
        protected override string[] LinkedFields
        {
            get { return new string[] { "start-field1", "end-field1" }; }
        }
    }



}
