/*
 * Keeps an ordered list of clippings that is loaded from and saved through the clippings manager.
 * It remembers which saved clippings were deleted since the last save, and keeps the document's
 * reference set equal to the references found in every clipping. Add, insert, move and delete
 * change the list, then pass a new read-only wrapper to SetPropertyField, and only if that reports
 * a change do they refresh references and mark the document modified. Each listed clipping's
 * PropertyChanged is subscribed, so edits also refresh its references. SaveCore sends pending
 * deletes first, then adds, updates or reranks clippings in document order, and commits.
 */
namespace Sytato.DigitalLibrary.Documents.Clippings
{
   using Sytato.DataTypes;
   using Sytato.DataTypes.RichText;
   using Sytato.RichText;
   using Sytato.RichText.Conversions;
   using Sytato.SearchEngine;
   using Sytato.Utility;
   using Sytato.Utility.IfNotNull;
   using Sytato.Utility.Threading;
   using Lorvinix.Sync.Client.Utility;
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.ComponentModel;
   using System.Linq;

   public sealed class ClippingsDocument : Document
   {
      /// <summary>
      /// Revision token returned by the last completed load and handed back to the manager when a
      /// save starts.
      /// </summary>
      SyncRevisionToken m_token;
      /// <summary>
      /// Record id filled by LoadDocument's out parameter and passed to StartSaveDocument.
      /// </summary>
      long m_recordId;
      /// <summary>
      /// Read-only wrapper over m_listClippings exposed as Clippings; a fresh wrapper is built
      /// after each list change.
      /// </summary>
      ReadOnlyCollection<Clipping> m_collClippings;
      List<Clipping> m_listClippings;
      /// <summary>
      /// Clippings that were already saved (not IsNew) and were deleted since the last save;
      /// SaveCore deletes them on the store and clears the list after Commit.
      /// </summary>
      readonly List<Clipping> m_listPendingDeletes;
      /// <summary>
      /// Stays null until UpdateReferences runs in LoadCore; while it is null, the per-clipping
      /// update and remove methods do nothing.
      /// </summary>
      Dictionary<Clipping, ReadOnlyCollection<DataTypeReference>> m_dictClippingReferences;

      public ClippingsDocument( DocumentInfo info )
         : base( info )
      {
         this.m_collClippings = ListUtility.CreateReadOnlyCollection<Clipping>();
         this.m_listClippings = new List<Clipping>();
         this.m_listPendingDeletes = new List<Clipping>();
      }

      /// <summary>
      /// The factory creates the ClippingsManager for a document manager, and the ClippingsManager
      /// property below fetches it again by this kind.
      /// </summary>
      public static readonly DocumentKind DocumentKind = new StandardDocumentKind( "Clippings",
                                                                                   dm => new ClippingsManager( dm ),
                                                                                   true,
                                                                                   true )
                                                              {
                                                              SupportsSearchResultPreviews = true
                                                              };


      public static readonly String ClippingsProperty = "Clippings";

      public ReadOnlyCollection<Clipping> Clippings
      {
         get
         {
            this.VerifyNotDisposed();
            return this.m_collClippings;
         }
      }

      ClippingsManager ClippingsManager
      {
         get
         {
            return (ClippingsManager)this.Info.DocumentManager.GetDocumentKindManager( ClippingsDocument.DocumentKind );
         }
      }

      /// <summary>
      /// Re-adding a saved clipping cancels its queued delete, matched by ClippingId, so deleting
      /// and then re-adding it before a save leaves it in the store.
      /// </summary>
      public void AddClipping( Clipping clip )
      {
         clip.PropertyChanged += this.Clipping_PropertyChanged;
         this.m_listClippings.Add( clip );

         if ( this.SetPropertyField( ClippingsDocument.ClippingsProperty, this.m_listClippings.AsReadOnly(), ref this.m_collClippings ) )
         {
            if ( !clip.IsNew )
            {
               this.m_listPendingDeletes.RemoveWhere( x => x.ClippingId == clip.ClippingId );
            }

            this.UpdateReferencesForClipping( clip );
            this.SetModified();
         }
      }

      public void InsertClipping( int nIndex, Clipping clip )
      {
         // nIndex may equal Count, which appends; with three clippings, 0 through 3 are accepted.
         if ( nIndex < 0 || nIndex > this.m_collClippings.Count )
            throw new ArgumentOutOfRangeException( nameof( nIndex ) );

         if ( clip == null )
            throw new ArgumentNullException( nameof( clip ) );

         clip.PropertyChanged += this.Clipping_PropertyChanged;
         this.m_listClippings.Insert( nIndex, clip );

         if ( this.SetPropertyField( ClippingsDocument.ClippingsProperty, this.m_listClippings.AsReadOnly(), ref this.m_collClippings ) )
         {
            this.UpdateReferencesForClipping( clip );
            this.SetModified();
         }
      }

      /// <summary>
      /// Both indexes must name existing positions, and the target is the position after removal:
      /// for [A,B,C], moving 0 to 2 removes A to give [B,C], then inserts at 2 to give [B,C,A].
      /// </summary>
      public void MoveClippingToIndex( int nClippingToMove, int nTargetIndex )
      {
         if ( nClippingToMove < 0 || nClippingToMove >= this.m_collClippings.Count )
            throw new ArgumentOutOfRangeException( nameof( nClippingToMove ) );

         if ( nTargetIndex < 0 || nTargetIndex >= this.m_collClippings.Count )
            throw new ArgumentOutOfRangeException( nameof( nTargetIndex ) );

         if ( nClippingToMove == nTargetIndex )
            return;

         // The clipping is read before RemoveAt, because the wrapper views the same list.
         Clipping c = this.m_collClippings[nClippingToMove];
         this.m_listClippings.RemoveAt( nClippingToMove );
         this.m_listClippings.Insert( nTargetIndex, c );

         if ( this.SetPropertyField( ClippingsDocument.ClippingsProperty, this.m_listClippings.AsReadOnly(), ref this.m_collClippings ) )
         {
            this.SetModified();
         }
      }

      public void DeleteClipping( Clipping clip )
      {
         this.VerifyNotDisposed();
         // The flag is set even when the clipping is not in this document.
         clip.IsEdited = true;

         if ( this.m_listClippings.Remove( clip ) &&
              this.SetPropertyField( ClippingsDocument.ClippingsProperty, this.m_listClippings.AsReadOnly(), ref this.m_collClippings ) )
         {
            // Unsubscribing, queueing the delete and dropping references happen only when the
            // clipping was really removed and the property changed.
            clip.PropertyChanged -= this.Clipping_PropertyChanged;
            if ( !clip.IsNew )
            {
               this.m_listPendingDeletes.Add( clip );
            }

            this.RemoveReferencesForClipping( clip );
            this.SetModified();
         }
      }

      /// <summary>
      /// Rebuilds the reference map from scratch and sets the document's references to the distinct
      /// union of every clipping's list.
      /// </summary>
      void UpdateReferences()
      {
         this.m_dictClippingReferences = new Dictionary<Clipping, ReadOnlyCollection<DataTypeReference>>();

         foreach ( Clipping clipping in this.m_listClippings )
         {
            this.m_dictClippingReferences[clipping] = this.GetReferencesForClipping( clipping );
         }

         this.SetReferences( this.m_dictClippingReferences.Values.SelectMany( l => l ).Distinct() );
      }

      void UpdateReferencesForClipping( Clipping clipping )
      {
         if ( this.m_dictClippingReferences == null )
            return;

         // Replaces only this clipping's entry, then recomputes the distinct union of all entries.
         this.m_dictClippingReferences[clipping] = this.GetReferencesForClipping( clipping );
         this.SetReferences( this.m_dictClippingReferences.Values.SelectMany( l => l ).Distinct() );
      }

      void RemoveReferencesForClipping( Clipping clipping )
      {
         if ( this.m_dictClippingReferences == null )
            return;

         // Clippings without an entry leave the document references untouched.
         if ( this.m_dictClippingReferences.Remove( clipping ) )
         {
            this.SetReferences( this.m_dictClippingReferences.Values.SelectMany( l => l ).Distinct() );
         }
      }

      /// <summary>
      /// Collects the references in the title, content, tags and notes, in that order. Title,
      /// content and notes give their RichTextReference runs, and each tag is parsed as a Bible
      /// reference in the current culture, skipping tags that give null. Duplicates stay here and
      /// are removed when the lists are combined.
      /// </summary>
      ReadOnlyCollection<DataTypeReference> GetReferencesForClipping( Clipping clipping )
      {
         List<DataTypeReference> listReferences = new List<DataTypeReference>();

         listReferences.AddRange( clipping.Title.EmptyIfNull().OfType<RichTextReference>().Select( r => r.Reference ) );
         listReferences.AddRange( clipping.Content.EmptyIfNull().OfType<RichTextReference>().Select( r => r.Reference ) );
         EnumerableUtility.ForEach( clipping.Tags,
                                    t => CommonBibleDataTypes.Bible.CurrentCultureFormatInfo.ParseReference( t ).IfNotNull( listReferences.Add ) );
         listReferences.AddRange( clipping.Notes.EmptyIfNull().OfType<RichTextReference>().Select( r => r.Reference ) );

         // Drops null references carried by rich-text runs.
         return listReferences.WhereNotNull().ToReadOnlyCollection();
      }

      protected override void LoadCore( IWorkState state )
      {
         // The old clippings are detached before the list is replaced, so they no longer mark this
         // document modified.
         foreach ( Clipping c in this.m_listClippings )
         {
            c.PropertyChanged -= this.Clipping_PropertyChanged;
         }

         this.m_listPendingDeletes.Clear();

         SyncRevisionToken token = this.ClippingsManager.LoadDocument( this.Info.DocumentId, this.Title, this.References, out this.m_recordId, out this.m_listClippings );
         // After a cancel, the token, the published Clippings view and the references keep their
         // earlier values.
         if ( state.Canceled )
            return;

         this.m_token = token;

         foreach ( Clipping c in this.m_listClippings )
         {
            c.PropertyChanged += this.Clipping_PropertyChanged;
         }

         // Clippings that come back already flagged as edited mark the document modified without
         // going through the change path.
         if ( this.m_listClippings.Any( n => n.IsEdited ) )
         {
            this.SetModifiedWhileLoading();
         }

         this.m_collClippings = this.m_listClippings.AsReadOnly();
         this.UpdateReferences();
         this.RaisePropertyChanged( ClippingsDocument.ClippingsProperty );
      }

      protected override void SaveCore()
      {
         using ( ClippingsManager.DocumentSaver saver = this.ClippingsManager.StartSaveDocument( this.m_token, this.m_recordId, this.Title, this.References ) )
         {
            foreach ( Clipping pendingDelete in this.m_listPendingDeletes )
            {
               saver.DeleteClipping( pendingDelete );
            }

            // ranks[i] is the rank to store for the clipping at position i of the current order.
            IList<long> ranks = RankingUtility.FixRanks( this.m_collClippings,
                                                         c => c.Rank,
                                                         ClippingsManager.DefaultRankGap );
            for ( int i = 0; i < this.m_collClippings.Count; ++i )
            {
               Clipping clipping = this.m_collClippings[i];
               long newRank = ranks[i];
               // A new clipping is added and takes the id the saver assigns.
               if ( clipping.IsNew )
               {
                  clipping.ClippingId = saver.AddClipping( clipping, newRank );
                  clipping.Rank = newRank;
               }
               else if ( clipping.IsEdited )
               {
                  // The saver may return a different id, for example when the stored row must be
                  // resurrected; the clipping then adopts that id.
                  long newClippingId = saver.UpdateOrResurrectClipping( clipping, newRank );
                  if ( newClippingId != clipping.ClippingId )
                  {
                     clipping.UpdateClippingId( newClippingId );
                  }
                  clipping.Rank = newRank;
                  clipping.IsEdited = false;
               }
               else if ( clipping.Rank != newRank )
               {
                  saver.UpdateClippingRankOrResurrectClipping( clipping, newRank );
                  clipping.Rank = newRank;
               }
            }

            saver.Commit();
            // Pending deletes are cleared only after Commit returns, so a save that throws keeps
            // them for the next attempt.
            this.m_listPendingDeletes.Clear();
         }
      }

      protected override void Dispose( Boolean disposing )
      {
         // The try/finally makes base.Dispose run even if unsubscribing throws.
         try
         {
            if ( disposing )
            {
               foreach ( Clipping clipping in this.m_listClippings )
               {
                  clipping.PropertyChanged -= this.Clipping_PropertyChanged;
               }
            }
         }
         finally
         {
            base.Dispose( disposing );
         }
      }

      /// <summary>
      /// The clippings (in document order) with a reference in their title, content, tags or notes
      /// that intersects the reference (converted between data types when needed).
      /// </summary>
      public ReadOnlyCollection<Clipping> GetClippingsWithReference( DataTypeReference reference )
      {
         if ( reference == null )
            throw new ArgumentNullException( nameof( reference ) );

         this.VerifyNotDisposed();
         // References are recomputed for each clipping, so the result does not depend on the
         // reference map having been built by a load.
         return this.m_collClippings.Where( clipping => this.GetReferencesForClipping( clipping ).Any( r => r.IntersectsWithConversion( reference ) ) ).ToReadOnlyCollection();
      }

      /// <summary>
      /// The clippings (in document order) whose title, content, notes or tags hold every word of the
      /// text, ignoring case; none for an empty text.
      /// </summary>
      public ReadOnlyCollection<Clipping> GetClippingsMatchingText( String strText )
      {
         this.VerifyNotDisposed();
         // A null separator array splits on whitespace: " grace  faith " gives ["grace", "faith"],
         // and text that is only whitespace gives no words.
         string[] astrWords = ( strText ?? "" ).Split( (char[]) null, StringSplitOptions.RemoveEmptyEntries );
         if ( astrWords.Length == 0 )
            return ListUtility.CreateReadOnlyCollection<Clipping>();

         return this.m_collClippings.Where( clipping =>
         {
            string strClippingText = GetClippingText( clipping );
            // Each word is matched as a substring, so "race" matches a clipping containing
            // "grace"; the words may appear in any order and in different fields.
            return astrWords.All( strWord => strClippingText.IndexOf( strWord, StringComparison.CurrentCultureIgnoreCase ) >= 0 );
         } ).ToReadOnlyCollection();
      }

      /// <summary>
      /// Indexes the document's title, then each clipping's title, content, notes, tags and references, so the
      /// document manager's text search finds the document by them.
      /// </summary>
      protected override void IndexCore( Indexer indexer, IWorkState state )
      {
         // Both offsets are passed by ref through every call, so positions keep counting across
         // the title, each clipping's fields and its references.
         int nCharacterOffset = 0, nWordOffset = 1;
         var language = Sytato.Globalization.Culture.Current.LanguageName;

         using ( IDocumentIndexer documentIndexer = indexer.BeginDocument( this.Info.DocumentId ) )
         {
            DocumentIndexerUtility.IndexWords( documentIndexer, this.Title ?? "", language, "title", ref nCharacterOffset, ref nWordOffset );

            // Clippings are indexed in document order, each field under its own field name;
            // clipping titles share the "title" field with the document title.
            foreach ( Clipping clipping in this.m_collClippings.UntilCanceled( state ) )
            {
               DocumentIndexerUtility.IndexWords( documentIndexer, RichTextToPlainText.Convert( clipping.Title.EmptyIfNull() ), language, "title", ref nCharacterOffset, ref nWordOffset );
               DocumentIndexerUtility.IndexWords( documentIndexer, RichTextToPlainText.Convert( clipping.Content.EmptyIfNull() ), language, "content", ref nCharacterOffset, ref nWordOffset );
               DocumentIndexerUtility.IndexWords( documentIndexer, RichTextToPlainText.Convert( clipping.Notes.EmptyIfNull() ), language, "notes", ref nCharacterOffset, ref nWordOffset );
               DocumentIndexerUtility.IndexWords( documentIndexer, String.Join( " ", clipping.Tags.EmptyIfNull() ), language, "tags", ref nCharacterOffset, ref nWordOffset );
               foreach ( DataTypeReference reference in this.GetReferencesForClipping( clipping ) )
                  DocumentIndexerUtility.IndexReference( documentIndexer, reference, "references", ref nCharacterOffset, ref nWordOffset );
            }
         }
      }

      /// <summary>
      /// Fields are joined with newlines and tags with spaces, so words from neighbouring fields or
      /// tags are not run together.
      /// </summary>
      static string GetClippingText( Clipping clipping )
      {
         return String.Join( "\n", RichTextToPlainText.Convert( clipping.Title.EmptyIfNull() ), RichTextToPlainText.Convert( clipping.Content.EmptyIfNull() ),
            RichTextToPlainText.Convert( clipping.Notes.EmptyIfNull() ), String.Join( " ", clipping.Tags.EmptyIfNull() ) );
      }

      void Clipping_PropertyChanged( Object sender, PropertyChangedEventArgs e )
      {
         // The sender is cast to Clipping, since only clippings subscribe this handler; any
         // property change recomputes that clipping's references and marks the document modified.
         this.UpdateReferencesForClipping( (Clipping)sender );
         this.SetModified();
      }
   }
}
