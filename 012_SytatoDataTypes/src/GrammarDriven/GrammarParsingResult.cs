/*
 * Holds the outcome of matching one grammar element: the matched text, named sub-results in
 * Fields, and an optional Next link that chains results into a sequence. Combine and Concatenate
 * join the results of consecutive grammar symbols. AsField and AsNext wrap a result either to name
 * it as a field or to chain it after another. GetResult renders a whole chain as text. Reference
 * offsets and MaxScore are merged as results are joined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sytato.Utility;
using Sytato.Utility.With;

namespace Sytato.DataTypes.GrammarDriven
{
    public sealed class GrammarParsingResult
    {
        public GrammarParsingResult( string strOriginal )
        {
            Original = strOriginal;
            Fields = new Dictionary<string, GrammarParsingResult>();
        }

        /// <summary>
        /// If either input is null, the result is null. Otherwise fields of result1 win over those
        /// of result2, and result2's fields are added to the last element of result1's chain. When
        /// result1 has a Next, that last element is an object shared with result1, so it is changed
        /// in place.
        /// </summary>
        public static GrammarParsingResult Combine( GrammarParsingResult result1, GrammarParsingResult result2 )
        {
            if ( result1 == null || result2 == null )
            {
                return null;
            }

            GrammarParsingResult combinedResult = new GrammarParsingResult( result1.Original );

            // Shallow-copy the original fields
            foreach ( KeyValuePair<string, GrammarParsingResult> kvp in result1.Fields )
            {
                combinedResult.Fields.Add( kvp.Key, kvp.Value );
            }

            // Enumerate to the tail of the result stack
            GrammarParsingResult tailResult = result1.Next ?? combinedResult;
            while ( tailResult.Next != null )
            {
                tailResult = tailResult.Next;
            }

            // Shallow-copy the fields at the top of the result2's stack onto the tail of the result stack
            foreach ( KeyValuePair<string, GrammarParsingResult> kvp in result2.Fields )
            {
                if ( !tailResult.Fields.ContainsKey( kvp.Key ) )
                {
                    tailResult.Fields.Add( kvp.Key, kvp.Value );
                }
            }

            // An AsNext result used as result2 has no fields and carries the following sequence in
            // Next, so that sequence becomes the combined result's next element.
            combinedResult.Next = result1.Next ?? result2.Next;
            // A null MaxScore is treated as no limit: 5 and null gives 5, and 5 and 3 gives 3.
            combinedResult.MaxScore = result1.MaxScore == null ?
                result2.MaxScore :
                result2.MaxScore == null ?
                    result1.MaxScore :
                    Math.Min( result1.MaxScore.Value, result2.MaxScore.Value );

            // An offset in result2 is shifted by result1's text length: if result1's Original is
            // "abc" with no start and result2 starts at 1, the start becomes 4.
            combinedResult.ReferenceStart = result1.ReferenceStart ?? ( result1.Original.Length + result2.ReferenceStart );

            // The reference length gets a bit weird. If result2.ReferenceStart is more than -Length, then the size of the the RefLength isn't as expected because
            // the last part (result2) doesn't really add to the reference.
            combinedResult.ReferenceLength = result2.ReferenceLength == null ? result1.ReferenceLength :
                result1.ReferenceStart == null ? result2.ReferenceLength :
                ( ( result1.Original.Length - result1.ReferenceStart + result2.ReferenceStart + result2.ReferenceLength ) );

            if ( result1.Next != null && result2.Next != null )
            {
                // Except for reference length and the result tail, all data members are maintained as is for combinedResult. If result1 or result2 or combined stacks, we have to do the 
                // combining ourselves
                tailResult.Next = result2.Next;
            }

            // The text is appended where result2's fields would have gone. If result2 only carries
            // a chain, its text extends the tail element; otherwise it extends the head.
            if ( combinedResult.Next != null && result2.Fields.Count == 0 )
            {
                tailResult.Original = tailResult.Original + result2.Original;
            }
            else
            {
                combinedResult.Original = combinedResult.Original + result2.Original;
            }

            return combinedResult;
        }

        public static GrammarParsingResult Combine( IEnumerable<GrammarParsingResult> results )
        {
            // Folds Combine from left to right. An empty sequence throws, and a null anywhere in
            // the sequence makes the whole result null.
            return results.Aggregate( Combine );
        }

        /// <summary>
        /// Returns null if either input is null. Otherwise the returned result holds both texts and
        /// links result2 as its Next.
        /// </summary>
        public static GrammarParsingResult Concatenate( GrammarParsingResult result1, GrammarParsingResult result2 )
        {
            if ( result1 == null || result2 == null )
            {
                return null;
            }

            return result1.With( ( result ) =>
            {
                result.Original += result2.Original;
                result.Fields = new Dictionary<string, GrammarParsingResult>( result1.Fields );
                result.Next = result2;
            } );
        }

        /// <summary>
        /// The wrapper covers its whole text, from start 0 for Original.Length characters, and
        /// keeps the wrapped result's MaxScore.
        /// </summary>
        public static Func<GrammarParsingResult, GrammarParsingResult> AsField( string strName )
        {
            return r => new GrammarParsingResult( r.Original ).With( ( result ) => 
            { 
                result.Fields[ strName ] = r;
                result.ReferenceStart = 0;
                result.ReferenceLength = result.Original.Length;
                result.MaxScore = r.MaxScore; // Assumes that there are no fields that matched with infinite scores
            } );
        }

        public static GrammarParsingResult Empty()
        {
            return new GrammarParsingResult( string.Empty );
        }

        public IEnumerable<GrammarParsingResult> AsSequence()
        {
            for ( GrammarParsingResult result = this; result != null; result = result.Next )
            {
                yield return result;
            }
        }

        /// <summary>
        /// Wraps a result in an empty one with no fields, so that Combine chains it rather than
        /// merging its fields.
        /// </summary>
        public static GrammarParsingResult AsNext( GrammarParsingResult result )
        {
            return Empty().With( ( r ) => 
            {
                r.Next = result;
            } );
        }

        /// <summary>
        /// The output is fields as "{ key: value, ... }", otherwise the number when NumberStyle is
        /// set, otherwise the quoted text.
        /// </summary>
        private string GetSingleResult()
        {
            if ( Fields.Count > 0 )
            {
                return "{ " + Fields.Select( kvp => "{0}: {1}".FormatInvariant( kvp.Key, kvp.Value.GetResult() ) ).Aggregate( ( str1, str2 ) => str1 + ", " + str2 ) + " }";
            }

            if ( NumberStyle != NumberStyle.None )
            {
                return NumericValue.ToString();
            }

            return "\"" + this.Original + "\"";
        }

        /// <summary>
        /// Elements are joined with ", ", and the output is bracketed only when the chain has more
        /// than one element, e.g. "[ 3, 4 ]".
        /// </summary>
        public string GetResult()
        {
            StringBuilder sb = new StringBuilder();
            if ( Next != null )
            {
                sb.Append( "[ " );
            }

            sb.Append( AsSequence().Select( result => result.GetSingleResult() ).Aggregate( ( str1, str2 ) => str1 + ", " + str2 ) );

            if ( Next != null )
            {
                sb.Append( " ]" );
            }

            return sb.ToString();
        }

        public string Original
        {
            get;
            private set;
        }

        public Dictionary<string, GrammarParsingResult> Fields
        {
            get;
            private set;
        }
        
        public GrammarParsingResult Next
        {
            get;
            set;
        }

        /// <summary>
        /// NumberStyle.None marks a result that is not a number, so GetSingleResult prints its text
        /// instead of NumericValue.
        /// </summary>
        public NumberStyle NumberStyle
        {
            get;
            set;
        }

        public int NumericValue
        {
            get;
            set;
        }

        public int? ReferenceLength
        {
            get;
            set;
        }

        /// <summary>
        /// ReferenceStart and ReferenceLength are offsets into Original, and null means no
        /// reference has been set.
        /// </summary>
        public int? ReferenceStart
        {
            get;
            set;
        }

        public int? MaxScore
        {
            get;
            set;
        }
    }
}
