/*
 * Converts named label property values between three forms: a compact prefixed storage string, a
 * quoted human-readable string, and typed values. The base class supplies static helper pairs that
 * mirror each other. SaveValue and LoadValue handle storage, where "$" marks text, "#" marks a
 * reference, numbers use invariant "R" format and booleans are "t" or "f". RenderValue and
 * ParseValue handle the readable form: double-quoted text, backtick-wrapped references, numbers
 * and true/false. ParseAndSaveValue chains ParseValue into SaveValue. LabelProperty<T> keeps its
 * values sorted, renders them joined by ", ", and serializes one name/value pair per value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
    public abstract class LabelProperty
    {
        /// <summary>
        /// A name beginning with this is marked hidden, and the prefix stays part of Name.
        /// </summary>
        private const string c_hiddenPrefix = "!";

        /// <summary>
        /// A null name fails at the StartsWith call, since Name is then null.
        /// </summary>
        protected LabelProperty( string name )
        {
            Name = name;
            if ( Name.StartsWith( c_hiddenPrefix ) )
            {
                IsHidden = true;
            }
        }

        public abstract IEnumerable<KeyValuePair<string, string>> GetDataForSerialization();

        public abstract string GetRenderedForm( Culture culture );

        public string Name { get; private set; }

        public bool IsHidden { get; private set; }

        protected static string SaveValue( bool value )
        {
            // LoadValue accepts exactly these two lowercase letters back.
            return value ? "t" : "f";
        }

        protected static string SaveValue( double value )
        {
            // The "R" round-trip format in the invariant culture lets LoadValue's invariant
            // double.TryParse recover the same value, e.g. 0.1 saves as "0.1" regardless of the
            // current culture.
            return value.ToString( "R", CultureInfo.InvariantCulture );
        }

        protected static string SaveValue( DataTypeReference value )
        {
            // The "#" prefix tells LoadValue to load a reference from the rest of the string.
            return "#" + value.SaveToString();
        }

        protected static string SaveValue( string value )
        {
            // The "$" prefix keeps text such as "12" or "t" from being read back as a number or
            // boolean. No escaping is needed because LoadValue takes everything after the first
            // character.
            return "$" + value;
        }

        protected static string RenderValue( bool value )
        {
            return value ? "true" : "false";
        }

        protected static string RenderValue( double value )
        {
            // Uses the same invariant round-trip format, so ParseValue reads the rendered number
            // back unchanged.
            return value.ToString( "R", CultureInfo.InvariantCulture );
        }

        protected static string RenderValue( DataTypeReference value, Culture culture )
        {
            DataTypeFormatInfo fi = value.DataType.GetFormatInfo( culture );
            // Produces alias, colon, then the short rendering. Backticks inside are doubled before
            // wrapping, e.g. a`b becomes `a``b`, which ParseValue undoes.
            string str = fi.PrimaryAlias + ":" + fi.RenderReference( value, DataTypeRenderStyle.Short );
            str = str.Replace( "`", "``" );
            return "`" + str + "`";
        }

        protected static string RenderValue( string value )
        {
            // Embedded quotes are doubled, e.g. say "hi" renders as "say ""hi""".
            value = value.Replace( "\"", "\"\"" );
            return "\"" + value + "\"";
        }

        // this isn't just the not-so-friendly version of RenderValue because it still parses the string into a value
        protected static object ParseValue( string value, Culture culture )
        {
            // check for quoted string
            string parsedText;
            // Quoted forms are tested before numbers, so a quoted "12" stays text. The length
            // check stops a lone quote character from counting as both opening and closing quote.
            if ( value.Length >= 2 && value.StartsWith( "\"" ) && value.EndsWith( "\"" ) )
            {
                parsedText = value.Substring( 1, value.Length - 2 );
                parsedText = parsedText.Replace( "\"\"", "\"" );
                return parsedText;
            }
            if ( value.Length >= 2 && value.StartsWith( "'" ) && value.EndsWith( "'" ) )
            {
                // some older data used single quotes for text...
                parsedText = value.Substring( 1, value.Length - 2 );
                parsedText = parsedText.Replace( "''", "'" );
                return parsedText;
            }

            // check for data type
            if ( value.Length >= 2 && value.StartsWith( "`" ) && value.EndsWith( "`" ) )
            {
                // Strips the backticks and undoes the doubling done by RenderValue before
                // resolving the reference.
                string strValue = value.Substring( 1, value.Length - 2 );
                strValue = strValue.Replace( "``", "`" );
                return DataTypeUtility.TryLoadReferenceOrRenderedAttribute( strValue, culture );
            }

            // finally check for just a number
            double doubleValue;
            // Only unquoted input reaches this point. NumberStyles.Float allows a sign, a decimal
            // point, an exponent and surrounding whitespace.
            if ( double.TryParse( value, NumberStyles.Float, CultureInfo.InvariantCulture, out doubleValue ) )
            {
                return doubleValue;
            }

            // The comparison is case-insensitive, so "TRUE" parses here, unlike LoadValue which
            // needs exactly "t".
            if ( value.Equals( "true", StringComparison.OrdinalIgnoreCase ) )
            {
                return true;
            }

            if ( value.Equals( "false", StringComparison.OrdinalIgnoreCase ) )
            {
                return false;
            }

            // if this is reached, there was a generic label property that didn't look entirely like what we expected
            return null;
        }

        internal static object LoadValue( string value )
        {
            // Prefixes are checked before numbers. Unlike ParseValue, anything unrecognized ends
            // in a FormatException rather than null.
            if ( value.StartsWith( "$" ) )
            {
                return value.Substring( 1 );
            }
            if ( value.StartsWith( "#" ) )
            {
                // A "#" value whose reference cannot be loaded throws instead of returning null.
                DataTypeReference loadedValue = DataTypeUtility.TryLoadReference( value.Substring( 1 ) );
                if ( loadedValue == null )
                {
                    throw new FormatException( "Failed to load reference from property: " + value );
                }
                return loadedValue;
            }
            double num;
            if ( double.TryParse( value, NumberStyles.Float, CultureInfo.InvariantCulture, out num ) )
            {
                return num;
            }
            if ( value == "t" )
            {
                return true;
            }
            if ( value == "f" )
            {
                return false;
            }
            throw new FormatException( "Unknown property value type: " + value );
        }

        internal static string ParseAndSaveValue( string value, Culture culture )
        {
            // Dispatches on the runtime type of the parsed value. Unrecognized input, for which
            // ParseValue returns null, and any other object type both give null.
            object val = ParseValue( value, culture );
            var valAsString = val as string;
            if ( valAsString != null )
            {
                return SaveValue( valAsString );
            }
            if ( val is double )
            {
                return SaveValue( (double) val );
            }
            if ( val is bool )
            {
                return SaveValue( (bool) val );
            }
            var dataTypeReference = val as DataTypeReference;
            if ( dataTypeReference != null )
            {
                return SaveValue( dataTypeReference );
            }
            return null;
        }
    }

    public abstract class LabelProperty<T> : LabelProperty
    {
        /// <summary>
        /// Sorted once in the constructor and exposed read-only.
        /// </summary>
        readonly ReadOnlyCollection<T> m_value;

        protected LabelProperty( string name, IEnumerable<T> value )
            : base( name )
        {
            // OrderValues is virtual and is called from this constructor, so an override runs
            // before the derived constructor body and must not depend on the derived class's
            // fields.
            m_value = OrderValues( value ).ToReadOnlyCollection();
        }

        public ReadOnlyCollection<T> Value
        {
            get { return m_value; }
        }

        public override string GetRenderedForm( Culture culture )
        {
            // Values are rendered in their sorted order, e.g. [false, true] renders as "false,
            // true".
            return m_value.Select( x => GetRenderedValue( x, culture ) ).Join( ", " );
        }

        public override IEnumerable<KeyValuePair<string, string>> GetDataForSerialization()
        {
            // Every pair uses the same key, Name, so a property with three values yields three
            // pairs and an empty one yields none. The sequence is lazy and is rebuilt on each
            // enumeration.
            return m_value.Select( value => new KeyValuePair<string, string>( Name, GetSerializedValue( value ) ) );
        }

        protected abstract string GetRenderedValue( T value, Culture culture );

        protected abstract string GetSerializedValue( T value );

        protected virtual IEnumerable<T> OrderValues( IEnumerable<T> values )
        {
            // Default ordering comes from the Order extension; subclasses can override this to
            // change the stored and rendered order.
            return values.Order();
        }
    }

    /// <summary>
    /// Boolean values render as true/false and serialize as t/f through the base helpers.
    /// </summary>
    public sealed class LabelBooleanProperty : LabelProperty<bool>
    {
        public LabelBooleanProperty( string name, IEnumerable<bool> value )
            : base( name, value )
        { }

        protected override string GetRenderedValue( bool value, Culture culture )
        {
            return RenderValue( value );
        }

        protected override string GetSerializedValue( bool value )
        {
            return SaveValue( value );
        }
    }
}
