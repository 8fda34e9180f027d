/*
 * Builds the rich text for one graph text node in the clause visualizer, wrapping each lemma
 * reference in the word number references that the display's current selection links to it. The
 * region always reports itself as non-empty, visible and not a user selection. It passes clipboard
 * checks and copying to the owning display's CopyBehavior and has no position, milestones or start
 * point. GetRichTextContentCore runs a lazy walk over the content, which asks
 * FindWordNumbersForLemma for each lemma's word numbers.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Sytato.DataTypes.RichText;
using Sytato.DataTypes.Specific;
using Sytato.RichText;
using Sytato.Utility;
using System.Collections;
using System.Windows;

namespace Sytato.DigitalLibrary.Resources.ClauseVisualizer
{
   public sealed class ClauseVisualizerResourceDisplayRegion : ResourceDisplayRegion
   {
      /// <summary>
      /// May be null, in which case the region yields an empty collection; when it is a GraphNode,
      /// its TargetId links it to selected graph text.
      /// </summary>
      private readonly GraphText m_content;

      public ClauseVisualizerResourceDisplayRegion( ClauseVisualizerResourceDisplay display,
                                                    GraphText content ) : base( display )
      {
         m_content = content;
      }

      public override Boolean IsEmpty
      {
         get { return false; }
      }

      public override Boolean IsVisible
      {
         get { return true; }
      }

      public override Boolean IsUserSelection
      {
         get { return false; }
      }

      public override Boolean CanCopyToClipboard
      {
         get { return ((ClauseVisualizerResourceDisplay) Display).CopyBehavior.CanExecute(); }
      }
      
      protected override void CopyToClipboardCore( Citations.CitationFormat format,
                                                   IDictionary<String, String> dictCitationFields,
                                                   Boolean bCopyFootnotes,
                                                   String linkUri )
      {
         ((ClauseVisualizerResourceDisplay) Display).CopyBehavior.Execute();
      }
      
      protected override ReadOnlyCollection<RichTextElement> GetRichTextContentCore( ResourceRichTextSettings settings )
      {
         if( m_content == null ) {
            return ListUtility.CreateReadOnlyCollection<RichTextElement>();
         }
         
         // ToList runs the lazy walk here, so a nested lemma throws from this call.
         var richText = WrapLemmaReferencesWithWordNumbers().ToList().AsReadOnly();

         // Null or default settings leave the text unfiltered; otherwise the filter also sees the
         // inserted word number references.
         if( settings is not null && !settings.IsDefault ) {
            richText = settings.CreateRichTextFilter().Execute( richText ).ToList().AsReadOnly();
         }

         return richText;
      }

      protected override ResourcePosition GetPositionCore()
      {
         return null;
      }

      protected override ReadOnlyCollection<ResourceMilestoneRange> GetMilestonesCore( ResourceMilestoneIndex index )
      {
         return null;
      }
      
      protected override Point? GetStartPointCore()
      {
         return null;
      }

      /// <summary>
      /// Walks the content once while counting open elements. At a lemma reference it records the
      /// lemma's depth, emits one word number reference per match and then the lemma. The end
      /// element seen at that same depth emits the lemma's end followed by one end element per
      /// inserted reference, so the references enclose the lemma. For example, with P holding lemma
      /// L and two matches: P is at depth 1 and L at depth 2, giving P, W1, W2, L, text, end L, two
      /// ends, end P.
      /// </summary>
      private IEnumerable<RichTextElement> WrapLemmaReferencesWithWordNumbers()
      {
         Int32 nDepth = 0;
         Int32 nLemmaDepth = 0;
         Int32 nWordNumberCount = 0;

         using( var content = m_content.Data.GetEnumerator() ) {
            while( content.MoveNext() ) {
               var node = content.Current;

               if( node.IsStart ) {
                  nDepth++;
               }

               if( node.IsEnd ) {
                  yield return node;

                  // close the word number references around the lemma
                  if( nLemmaDepth == nDepth ) {
                     for( ; nWordNumberCount > 0; nWordNumberCount-- ) {
                        yield return new RichTextEndElement();
                     }

                     // readjust lemma depth
                     nLemmaDepth = 0;
                  }

                  // readjust depth
                  nDepth--;
                  continue;
               }

               var richTextReference = node as RichTextReference;

               if( richTextReference is null ) {
                  yield return node;
                  continue;
               }               

               var lemmaReference = richTextReference.Reference as LemmaReference;

               if( lemmaReference == null ) {
                  yield return node;
                  continue;
               }

               // Only one lemma may be open at a time, because a single depth and counter track
               // its wrapping references.
               if( nLemmaDepth > 0 ) {
                  throw new InvalidOperationException( "Lemmas cannot be nested." );
               }

               nLemmaDepth = nDepth;

               // A null result becomes an empty sequence, so the lemma is emitted without
               // wrapping.
               var wordNumbers = FindWordNumbersForLemma( lemmaReference ).EmptyIfNull();

               foreach( var wordNumber in wordNumbers ) {
                  nWordNumberCount++;

                  yield return new RichTextReference { Reference = wordNumber };
               }

               yield return node;
            }
         }
      }

      /// <summary>
      /// Returns null unless the content is a GraphNode whose TargetId matches a selected graph
      /// text's Id. It then finds the first ancestry list whose first entry is a reference equal by
      /// == to this lemma, and returns the word number references within that list.
      /// </summary>
      private IEnumerable<WordNumberReference> FindWordNumbersForLemma( LemmaReference lemmaReference )
      {
         var contentNode = m_content as GraphNode;

         if( contentNode is null ) {
            return null;
         }

         var graphText = ((ClauseVisualizerResourceDisplay) Display).SelectionManager.SelectedText.FirstOrDefault( node => node.Id == contentNode.TargetId );

         if( graphText is null ) {
            return null;
         }

         foreach( var ancestryList in graphText.Data.EnumerateWithAncestry() ) {
            var lemma = ancestryList.First() as RichTextReference;

            if( lemma is not null && lemma.Reference == lemmaReference ) {
               return ancestryList.OfType<RichTextReference>().Select( r => r.Reference as WordNumberReference ).WhereNotNull();
            }
         }

         return null;
      }
   }
}
