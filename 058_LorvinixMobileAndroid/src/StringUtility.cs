/*
 * Builds a styled string from a format string by replacing each brace-enclosed number placeholder
 * with the matching SpannableString. The literal text between placeholders is copied unstyled and
 * in order.
 */
using System;
using System.Globalization;
using System.Linq;

using Android.Graphics;
using Android.Text;
using Android.Text.Style;

namespace Lorvinix.Mobile.Android {
	public static class StringUtility {
		public static SpannableStringBuilder FormatSpans( this string format, params SpannableString[] strings ) {
			if ( format == null ) {
				throw new ArgumentNullException( "format" );
			}

			if ( strings == null ) {
				throw new ArgumentNullException( "strings" );
			}

			if ( strings.Length == 0 ) {
				throw new ArgumentException( "The number of spans cannot be zero." );
			}

			var regex = new System.Text.RegularExpressions.Regex( @"{\d+}" );
			var matches = regex.Matches( format ).OfType<System.Text.RegularExpressions.Match>().Where( x => x.Success ).ToList();
			// Distinct placeholder texts are counted, so "{0} and {0}" needs exactly one span. A
			// format with no placeholders always fails here, because at least one span is
			// required.
			if ( matches.GroupBy( x => x.Value ).Count() != strings.Length ) {
				throw new ArgumentException( "The number of replacement strings does not match the number of string placeholders." );
			}

			var sb = new SpannableStringBuilder();
			int previousEndIndex = 0;
			foreach ( var match in matches ) {
				var index = int.Parse( match.Value.Substring( 1, match.Value.Length - 2 ), CultureInfo.InvariantCulture.NumberFormat );
				// The count check does not bound the indexes: "{0} {2}" with two spans passes it
				// and fails here on 2.
				if ( index > strings.Length - 1 ) {
					throw new ArgumentException( "Invalid placeholder index: " + index );
				}

				if ( previousEndIndex < match.Index ) {
					sb.Append( format, previousEndIndex, match.Index );
				}

				sb.Append( strings[ index ] );
				previousEndIndex = match.Index + match.Length;

				// Text before each match was appended above, so only the tail after the final
				// placeholder is left to add on the last pass.
				if ( match == matches[ matches.Count - 1 ] && previousEndIndex < format.Length ) {
					sb.Append( format, previousEndIndex, format.Length );
				}
			}

			return sb;
		}
	}
}
