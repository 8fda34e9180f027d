/*
 * Holds a fixed arrangement of rectangular tiles on a grid sized by TiledFrameLayoutSettings,
 * where each tile lists panel ids and a tile without any acts as a hole. Every public operation
 * builds and returns a new layout instead of changing this one. Boundary operations first gather
 * the tiles on both sides of a vertical or horizontal edge with GetTilesAtVerticalBoundary or
 * GetTilesAtHorizontalBoundary. They then resize those tiles together so the edge moves, splits
 * off a new tile or is centred. DoMoveVerticalBoundary and DoMoveHorizontalBoundary clamp each
 * move to the settings' minimum spans and recursively push neighbouring edges when a tile would
 * get too small, and DoMergeOrCloseHoles joins or removes holes, itself moving boundaries to
 * squeeze a hole out.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using Wintellect.PowerCollections;

namespace Sytato.Utility.ViewModels
{
	/// <summary>
	/// Instances are never modified after construction. Edit methods rebuild changed tiles, passing
	/// the old tile as the last constructor argument when a tile stays in place, and hand back a
	/// new layout that shares this one's settings.
	/// </summary>
	[global::Sytato.Interop.ObjectiveCVisibleAttribute]
	public sealed class TiledFrameLayout : IEquatable<TiledFrameLayout>
	{
		// Public Constructors

		public TiledFrameLayout( TiledFrameLayoutSettings settings )
			: this( settings, EnumerableUtility.Enumerate( new TiledFrameLayoutTile( new Guid[] { }, 0, 0, settings.Columns, settings.Rows ) ) )
		{
		}

		/// <summary>
		/// Copies the tiles into a new list wrapped read-only, so later changes to the caller's
		/// sequence do not reach this layout; no overlap or coverage check runs here, those rules
		/// live in ValidateTiles. The single-argument constructor feeds it one hole covering the
		/// whole grid.
		/// </summary>
		public TiledFrameLayout( TiledFrameLayoutSettings settings, IEnumerable<TiledFrameLayoutTile> tiles )
		{
			this.m_settings = settings;
			this.m_collTiles = tiles.ToList().AsReadOnly();
		}

		// Public Properties

		public TiledFrameLayoutSettings Settings { get { return this.m_settings; } }
		public ReadOnlyCollection<TiledFrameLayoutTile> Tiles { get { return this.m_collTiles; } }

		/// <summary>
		/// True only for the shape the single-argument constructor creates: exactly one tile, and
		/// that tile empty; a layout with several tiles that are all empty does not count as empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return this.m_collTiles.Count == 1 && this.m_collTiles[0].IsEmpty;
			}
		}

		/// <summary>
		/// True when at least one tile is empty, which is what MergeHoles and CloseHoles work on.
		/// </summary>
		public bool HasHoles
		{
			get
			{
				return this.m_collTiles.Any( tile => tile.IsEmpty );
			}
		}

		// Public Methods

		public TiledFrameLayoutTile FindOriginalTileMatch( TiledFrameLayoutTile tile )
		{
			// Looks up by TileId rather than by object or equality, so a tile taken from another
			// layout finds the tile here sharing its id; the first match wins and null comes back
			// when none shares it.
			Guid tileId = tile.TileId;

			foreach( TiledFrameLayoutTile tileInThis in this.m_collTiles )
			{
				if( tileInThis.TileId == tileId )
					return tileInThis;
			}

			return null;
		}

		/// <summary>
		/// Keeps every tile's position and span and only filters its panel list, so a tile that
		/// loses its last panel stays behind as a hole; getting rid of the hole takes a separate
		/// MergeHoles or CloseHoles call.
		/// </summary>
		public TiledFrameLayout RemovePanel( Guid guidPanelId )
		{
			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();

			foreach( TiledFrameLayoutTile tile in this.m_collTiles )
			{
				tiles.Add( new TiledFrameLayoutTile(
					tile.PanelIds.Where( guid => guid != guidPanelId ),
					tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan, tile ) );
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Works like RemovePanel for a set of ids, but LINQ Except returns distinct elements, so a
		/// tile whose list repeats a kept id ends up holding it once, which the Where filter in
		/// RemovePanel does not do.
		/// </summary>
		public TiledFrameLayout RemovePanels( IEnumerable<Guid> seqPanelIds )
		{
			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();

			foreach( TiledFrameLayoutTile tile in this.m_collTiles )
			{
				tiles.Add( new TiledFrameLayoutTile(
					tile.PanelIds.Except( seqPanelIds ),
					tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan, tile ) );
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Requires tile to be in this layout and to hold the old id, else
		/// ArgumentOutOfRangeException; the tile is then found again by reference, and
		/// PowerCollections' Algorithms.Replace swaps every occurrence of the old id for the new
		/// one while keeping the order.
		/// </summary>
		public TiledFrameLayout ReplacePanel( TiledFrameLayoutTile tile, Guid guidPanelIdOld, Guid guidPanelIdNew )
		{
			if( !this.m_collTiles.Contains( tile ) )
				throw new ArgumentOutOfRangeException( "tile" );

			if( !tile.PanelIds.Contains( guidPanelIdOld ) )
				throw new ArgumentOutOfRangeException( "guidPanelIdOld" );

			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();

			foreach( TiledFrameLayoutTile tileThis in this.m_collTiles )
			{
				if( (object) tileThis == (object) tile )
				{
					tiles.Add( new TiledFrameLayoutTile(
						Algorithms.Replace( tile.PanelIds, guidPanelIdOld, guidPanelIdNew ),
						tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan, tileThis ) );
				}
				else
				{
					tiles.Add( tileThis );
				}
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Only joins neighbouring holes that line up exactly; the holes stay holes.
		/// </summary>
		public TiledFrameLayout MergeHoles()
		{
			return DoMergeOrCloseHoles( false );
		}

		/// <summary>
		/// Joins holes first, then hands their area to neighbouring tiles where the settings allow.
		/// </summary>
		public TiledFrameLayout CloseHoles()
		{
			return DoMergeOrCloseHoles( true );
		}

		/// <summary>
		/// Positive steps move the edge right and negative steps left, clamped so no non-empty tile
		/// falls below MinColumnSpan; bLongBoundary also gathers tiles that only touch the edge's
		/// ends, so the whole straight line moves. If the move leaves any hole narrower or shorter
		/// than the minimum spans, CloseHoles removes it. The number of steps actually moved is not
		/// returned.
		/// </summary>
		public TiledFrameLayout MoveVerticalBoundary( TiledFrameVerticalBoundary bound, bool bLongBoundary, int nStepsToMove )
		{
			int nStepsMoved;
			TiledFrameLayout layoutModified = DoMoveVerticalBoundary( bound,
				bLongBoundary ? MoveBoundaryFlags.LongBoundary : MoveBoundaryFlags.None, nStepsToMove, out nStepsMoved );

			if( layoutModified.m_collTiles.Any(
					tile => tile.IsEmpty && ( tile.ColumnSpan < this.m_settings.MinColumnSpan || tile.RowSpan < this.m_settings.MinRowSpan ) ) )
			{
				layoutModified = layoutModified.CloseHoles();
			}

			return layoutModified;
		}

		/// <summary>
		/// nIndex may equal the panel count, which appends. Ids being inserted are removed from
		/// their old place in this tile, so inserting a panel the tile already holds moves it: with
		/// [A,B,C], inserting [C] at 1 gives [A,C,B]. nIndex counts positions in the old list,
		/// before those removals.
		/// </summary>
		public TiledFrameLayout InsertPanels( TiledFrameLayoutTile tileInsert, int nIndex, IEnumerable<Guid> seqPanelIdsToInsert )
		{
			if( !this.m_collTiles.Contains( tileInsert ) )
				throw new ArgumentOutOfRangeException( "tileInsert" );

			int cPanels = tileInsert.PanelIds.Count;
			if( nIndex < 0 || nIndex > cPanels )
				throw new ArgumentOutOfRangeException( "nIndex" );

			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();
			foreach( TiledFrameLayoutTile tileThis in this.m_collTiles )
			{
				if( (object) tileThis == (object) tileInsert )
				{
					// Materialised once so Contains and AddRange see the same items.
					List<Guid> listPanelIdsToInsert = new List<Guid>( seqPanelIdsToInsert );
					List<Guid> listPanelIds = new List<Guid>( cPanels + listPanelIdsToInsert.Count );
					for( int i = 0; i < cPanels; i++ )
					{
						if( i == nIndex )
							listPanelIds.AddRange( listPanelIdsToInsert );

						Guid guidPanelId = tileInsert.PanelIds[ i ];
						if( !listPanelIdsToInsert.Contains( guidPanelId ) )
							listPanelIds.Add( guidPanelId );
					}

					// The loop only inserts before an existing position, so appending at the end
					// happens here; an empty tile with nIndex 0 also lands here.
					if( cPanels == nIndex )
						listPanelIds.AddRange( listPanelIdsToInsert );

					tiles.Add( new TiledFrameLayoutTile( listPanelIds, tileThis.ColumnIndex, tileThis.RowIndex, tileThis.ColumnSpan, tileThis.RowSpan, tileThis ) );
				}
				else
				{
					tiles.Add( tileThis );
				}
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Carves a new tile for listPanelIds out of the tiles on both sides of the edge, taking
		/// columns from each side. Returns null with a null tileCreated when that cannot be done,
		/// including when any tile touching the edge is empty.
		/// </summary>
		public TiledFrameLayout InsertTileAtVerticalBoundary( TiledFrameVerticalBoundary boundV, ReadOnlyCollection<Guid> listPanelIds, out TiledFrameLayoutTile tileCreated )
		{
			List<TiledFrameLayoutTile> listInsideBoundary = new List<TiledFrameLayoutTile>();
			List<TiledFrameLayoutTile> listOutsideBoundary = new List<TiledFrameLayoutTile>();
			// The boundary comes back stretched to cover every tile it touches, and the new tile
			// spans that full row range.
			boundV = GetTilesAtVerticalBoundary( boundV, MoveBoundaryFlags.None, listInsideBoundary, listOutsideBoundary );

			if( listInsideBoundary.Any( tile => tile.IsEmpty ) || listOutsideBoundary.Any( tile => tile.IsEmpty ) )
			{
				tileCreated = null;
				return null;
			}

			int cInsideSmallestSpan = GetSmallestColumnSpan( listInsideBoundary );
			int cOutsideSmallestSpan = GetSmallestColumnSpan( listOutsideBoundary );

			// At a grid edge one side has no tiles, so the other side gives up half of its
			// smallest span; otherwise each side gives up a third, since the new tile takes a
			// share from two neighbours.
			int cSplits = listInsideBoundary.Count == 0 || listOutsideBoundary.Count == 0 ? 2 : 3;

			// Example with MinColumnSpan 2: an inside smallest span of 6 gives (6+1)/3 = 2
			// columns, leaving 4; an outside smallest of 9 gives 10/3 = 3, leaving 6; the new tile
			// is 5 wide and starts 2 columns left of the edge. A side that would drop below the
			// minimum gives nothing, and an empty side has smallest span 0 and so gives (0+1)/2 =
			// 0.
			int cColumnsInsideToTake = ( cInsideSmallestSpan + 1 ) / cSplits;
			if( cInsideSmallestSpan - cColumnsInsideToTake < this.m_settings.MinColumnSpan )
				cColumnsInsideToTake = 0;

			int cColumnsOutsideToTake = ( cOutsideSmallestSpan + 1 ) / cSplits;
			if( cOutsideSmallestSpan - cColumnsOutsideToTake < this.m_settings.MinColumnSpan )
				cColumnsOutsideToTake = 0;

			// Both sides together must still make a tile at least MinColumnSpan wide, else nothing
			// changes.
			if( cColumnsOutsideToTake + cColumnsInsideToTake < this.m_settings.MinColumnSpan )
			{
				tileCreated = null;
				return null;
			}

			tileCreated = new TiledFrameLayoutTile( listPanelIds, boundV.ColumnIndex - cColumnsInsideToTake, boundV.RowIndex, cColumnsInsideToTake + cColumnsOutsideToTake, boundV.RowSpan );

			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();
			foreach( TiledFrameLayoutTile tileThis in this.m_collTiles )
			{
				if( listInsideBoundary.Contains( tileThis ) )
				{
					// Inside tiles lose columns from their right edge; outside tiles shift right
					// and lose the same count from their left.
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex, tileThis.RowIndex, tileThis.ColumnSpan - cColumnsInsideToTake, tileThis.RowSpan, tileThis ) );
				}
				else if( listOutsideBoundary.Contains( tileThis ) )
				{
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex + cColumnsOutsideToTake, tileThis.RowIndex, tileThis.ColumnSpan - cColumnsOutsideToTake, tileThis.RowSpan, tileThis ) );
				}
				else
				{
					tiles.Add( tileThis );
				}
			}

			// The new tile is appended last, after all existing tiles in Tiles order.
			tiles.Add( tileCreated );

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Row counterpart of MoveVerticalBoundary: positive steps move the edge down, negative
		/// steps up, with the same hole cleanup afterwards.
		/// </summary>
		public TiledFrameLayout MoveHorizontalBoundary( TiledFrameHorizontalBoundary bound, bool bLongBoundary, int nStepsToMove )
		{
			int nStepsMoved;
			TiledFrameLayout layoutModified = DoMoveHorizontalBoundary( bound,
				bLongBoundary ? MoveBoundaryFlags.LongBoundary : MoveBoundaryFlags.None, nStepsToMove, out nStepsMoved );

			if( layoutModified.m_collTiles.Any(
					tile => tile.IsEmpty && ( tile.ColumnSpan < this.m_settings.MinColumnSpan || tile.RowSpan < this.m_settings.MinRowSpan ) ) )
			{
				layoutModified = layoutModified.CloseHoles();
			}

			return layoutModified;
		}

		/// <summary>
		/// Row counterpart of InsertTileAtVerticalBoundary: rows are taken from tiles above
		/// (inside) and below (outside) the edge, with the same thirds-or-halves split, MinRowSpan
		/// checks and null on refusal.
		/// </summary>
		public TiledFrameLayout InsertTileAtHorizontalBoundary( TiledFrameHorizontalBoundary boundH, ReadOnlyCollection<Guid> listPanelIds, out TiledFrameLayoutTile tileCreated )
		{
			List<TiledFrameLayoutTile> listInsideBoundary = new List<TiledFrameLayoutTile>();
			List<TiledFrameLayoutTile> listOutsideBoundary = new List<TiledFrameLayoutTile>();
			boundH = GetTilesAtHorizontalBoundary( boundH, MoveBoundaryFlags.None, listInsideBoundary, listOutsideBoundary );

			if( listInsideBoundary.Any( tile => tile.IsEmpty ) || listOutsideBoundary.Any( tile => tile.IsEmpty ) )
			{
				tileCreated = null;
				return null;
			}

			int cInsideSmallestSpan = GetSmallestRowSpan( listInsideBoundary );
			int cOutsideSmallestSpan = GetSmallestRowSpan( listOutsideBoundary );

			int cSplits = listInsideBoundary.Count == 0 || listOutsideBoundary.Count == 0 ? 2 : 3;

			int cRowsInsideToTake = ( cInsideSmallestSpan + 1 ) / cSplits;
			if( cInsideSmallestSpan - cRowsInsideToTake < this.m_settings.MinRowSpan )
				cRowsInsideToTake = 0;

			int cRowsOutsideToTake = ( cOutsideSmallestSpan + 1 ) / cSplits;
			if( cOutsideSmallestSpan - cRowsOutsideToTake < this.m_settings.MinRowSpan )
				cRowsOutsideToTake = 0;

			if( cRowsInsideToTake + cRowsOutsideToTake < this.m_settings.MinRowSpan )
			{
				tileCreated = null;
				return null;
			}

			// The new tile starts cRowsInsideToTake rows above the edge and covers the stretched
			// boundary's columns.
			tileCreated = new TiledFrameLayoutTile( listPanelIds, boundH.ColumnIndex, boundH.RowIndex - cRowsInsideToTake, boundH.ColumnSpan, cRowsInsideToTake + cRowsOutsideToTake );

			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();
			foreach( TiledFrameLayoutTile tileThis in this.m_collTiles )
			{
				if( listInsideBoundary.Contains( tileThis ) )
				{
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex, tileThis.RowIndex, tileThis.ColumnSpan, tileThis.RowSpan - cRowsInsideToTake, tileThis ) );
				}
				else if( listOutsideBoundary.Contains( tileThis ) )
				{
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex, tileThis.RowIndex + cRowsOutsideToTake, tileThis.ColumnSpan, tileThis.RowSpan - cRowsOutsideToTake, tileThis ) );
				}
				else
				{
					tiles.Add( tileThis );
				}
			}

			tiles.Add( tileCreated );

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Either boundary may be null to skip it; the vertical edge is centred on the layout
		/// already changed by the horizontal one, and with both null this same instance comes back.
		/// </summary>
		public TiledFrameLayout CenterBoundaries( TiledFrameHorizontalBoundary boundH, TiledFrameVerticalBoundary boundV )
		{
			TiledFrameLayout layoutCentered = this;

			if( boundH != null )
				layoutCentered = CenterHorizontalBoundary( boundH );

			if( boundV != null )
				layoutCentered = layoutCentered.CenterVerticalBoundary( boundV );

			return layoutCentered;
		}

		#region IEquatable<TiledFrameLayout> Members

		/// <summary>
		/// Compares Settings and Tiles by reference. Each constructor call makes its own Tiles
		/// collection, so two separately built layouts never compare equal even with identical
		/// tiles; in effect only an instance equals itself.
		/// </summary>
		public bool Equals( TiledFrameLayout other )
		{
			return
				other != null &&
				(object) this.Settings == (object) other.Settings &&
				(object) this.Tiles == (object) other.Tiles;
		}

		#endregion

		#region Object Overrides

		public override bool Equals( object obj )
		{
			return this.Equals( obj as TiledFrameLayout );
		}

		public override int GetHashCode()
		{
			// ReadOnlyCollection does not override GetHashCode, so this hash follows the
			// collection's identity, matching the reference comparison in Equals.
			return HashCodeUtility.CombineHashCodes(
				this.Settings.GetHashCode(),
				this.Tiles.GetHashCode() );
		}

		public static bool operator ==( TiledFrameLayout left, TiledFrameLayout right )
		{
			return ObjectImpl.OperatorEquality( left, right );
		}

		public static bool operator !=( TiledFrameLayout left, TiledFrameLayout right )
		{
			return ObjectImpl.OperatorInequality( left, right );
		}

		public override string ToString()
		{
			// The panel count sums each tile's list length, so an id listed in two tiles is
			// counted twice.
			return StringUtility.FormatInvariant( "TiledFrameLayout ({0} tiles, {1} panels)",
				this.m_collTiles.Count, this.m_collTiles.SelectMany( x => x.PanelIds ).Count() );
		}

		#endregion

		// Private Methods

		[Conditional( "DEBUG" )]
		private void ValidateTiles()
		{
			// Checks the invariants the other methods rely on: every tile lies within Columns by
			// Rows, no grid cell is covered twice, and every cell is covered. Because the method
			// is Conditional on DEBUG, calls to it vanish from other builds.
			foreach( TiledFrameLayoutTile tile in this.m_collTiles )
			{
				if( tile.ColumnIndex + tile.ColumnSpan > this.m_settings.Columns || tile.RowIndex + tile.RowSpan > this.m_settings.Rows )
					throw new ArgumentException( "tiles" );
			}

			// One flag per cell; a second visit throws, and any cell never visited throws at the
			// end.
			bool[,] array = new bool[ this.m_settings.Columns, this.m_settings.Rows ];
			foreach( TiledFrameLayoutTile tile in this.m_collTiles )
			{
				for( int nColumn = tile.ColumnIndex; nColumn < tile.ColumnIndex + tile.ColumnSpan; nColumn++ )
				{
					for( int nRow = tile.RowIndex; nRow < tile.RowIndex + tile.RowSpan; nRow++ )
					{
						if( array[ nColumn, nRow ] )
							throw new ArgumentException( "tiles" );

						array[ nColumn, nRow ] = true;
					}
				}
			}

			foreach( bool tile in array )
			{
				if( !tile )
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Checks that along every row of the boundary some tile ends at its column on the left and
		/// some tile starts there on the right, so the edge has tiles on both sides; DEBUG builds
		/// only.
		/// </summary>
		[Conditional( "DEBUG" )]
		private void ValidateVerticalBoundary( TiledFrameVerticalBoundary bound )
		{
			for( int nRow = bound.RowIndex; nRow < bound.RowIndex + bound.RowSpan; nRow++ )
			{
				bool bSideItem = false;
				bool bSideOverall = false;

				foreach( TiledFrameLayoutTile tile in this.m_collTiles )
				{
					if( tile.ColumnIndex + tile.ColumnSpan == bound.ColumnIndex &&
						nRow >= tile.RowIndex && nRow < tile.RowIndex + tile.RowSpan )
					{
						bSideItem = true;
					}

					if( tile.ColumnIndex == bound.ColumnIndex &&
						nRow >= tile.RowIndex && nRow < tile.RowIndex + tile.RowSpan )
					{
						bSideOverall = true;
					}
				}

				if( !bSideItem || !bSideOverall )
					throw new ArgumentException( "bound" );
			}
		}

		/// <summary>
		/// Column-by-column counterpart: every column of the edge needs a tile ending above it and
		/// one starting below it.
		/// </summary>
		[Conditional( "DEBUG" )]
		private void ValidateHorizontalBoundary( TiledFrameHorizontalBoundary bound )
		{
			for( int nColumn = bound.ColumnIndex; nColumn < bound.ColumnIndex + bound.ColumnSpan; nColumn++ )
			{
				bool bSideItem = false;
				bool bSideOverall = false;

				foreach( TiledFrameLayoutTile tile in this.m_collTiles )
				{
					if( tile.RowIndex + tile.RowSpan == bound.RowIndex &&
						nColumn >= tile.ColumnIndex && nColumn < tile.ColumnIndex + tile.ColumnSpan )
					{
						bSideItem = true;
					}

					if( tile.RowIndex == bound.RowIndex &&
						nColumn >= tile.ColumnIndex && nColumn < tile.ColumnIndex + tile.ColumnSpan )
					{
						bSideOverall = true;
					}
				}

				if( !bSideItem || !bSideOverall )
					throw new ArgumentException( "bound" );
			}
		}

		/// <summary>
		/// Moves the edge by nStepsToMove columns and reports the columns actually moved in
		/// nStepsMoved. Tiles left of the edge (inside) grow by the moved amount, and tiles right
		/// of it (outside) shift and shrink by it. A non-empty tile may not drop under
		/// MinColumnSpan, while an empty tile may shrink to zero and disappear.
		/// </summary>
		private TiledFrameLayout DoMoveVerticalBoundary( TiledFrameVerticalBoundary bound, MoveBoundaryFlags flags, int nStepsToMove, out int nStepsMoved )
		{
			if( nStepsToMove == 0 )
			{
				nStepsMoved = 0;
				return this;
			}

			bool bKeepNoAreaTiles = ( flags & MoveBoundaryFlags.KeepNoAreaTiles ) == MoveBoundaryFlags.KeepNoAreaTiles;
			List<TiledFrameLayoutTile> listInsideBoundary = new List<TiledFrameLayoutTile>();
			List<TiledFrameLayoutTile> listOutsideBoundary = new List<TiledFrameLayoutTile>();
			// Tiles are gathered once from this layout; pushes below rebuild tile objects, so
			// later lookups compare TileId instead of object identity.
			bound = GetTilesAtVerticalBoundary( bound, flags, listInsideBoundary, listOutsideBoundary );

			TiledFrameLayout layoutModified = this;
			bool bRestart;
			// Clamping pass: start from the full request and cut it to what every touched tile
			// allows. When a tile lacks room, first try moving its far edge the same way by the
			// shortfall; if that gains ground, the pass restarts on the pushed layout, where that
			// tile is now wider.
			do
			{
				bRestart = false;
				nStepsMoved = nStepsToMove;

				foreach( TiledFrameLayoutTile tile in layoutModified.Tiles )
				{
					// Zero-area tiles, which nested pushes can leave behind, are ignored when
					// clamping.
					if( tile.ColumnSpan == 0 || tile.RowSpan == 0 )
						continue;

					if( listInsideBoundary.Any( tileInside => tileInside.TileId == tile.TileId ) )
					{
						int cMinSpan = tile.IsEmpty ? 0 : this.m_settings.MinColumnSpan;
						// Example with MinColumnSpan 2: a 5-wide inside tile allows at most -3. A
						// request of -6 first pushes the tile's left edge by -6 + 3 = -3, and if
						// that works the tile is 8 wide and the restart accepts -6.
						if( nStepsMoved < -( tile.ColumnSpan - cMinSpan ) )
						{
							// At column 0 there is nothing to push, so only the clamp applies.
							if( tile.ColumnIndex > 0 )
							{
								TiledFrameVerticalBoundary boundPush = new TiledFrameVerticalBoundary( tile.ColumnIndex, tile.RowIndex, tile.RowSpan );
								int nPushStepsMoved;
								// KeepNoAreaTiles keeps tiles the push squeezes to zero span, so
								// they remain in the list for this call and outer calls; only a
								// move without that flag drops them in its rebuild.
								TiledFrameLayout layoutPushed = layoutModified.DoMoveVerticalBoundary( boundPush, MoveBoundaryFlags.KeepNoAreaTiles,
									nStepsMoved + ( tile.ColumnSpan - cMinSpan ), out nPushStepsMoved );
								if( nPushStepsMoved < 0 )
								{
									layoutModified = layoutPushed;
									bRestart = true;
									break;
								}
							}

							// With no push, or a push that gained nothing, the request is cut to
							// this tile's limit; later tiles can cut it further, so the result is
							// the smallest move every touched tile allows.
							nStepsMoved = -( tile.ColumnSpan - cMinSpan );
						}
					}
					else if( listOutsideBoundary.Any( tileOutside => tileOutside.TileId == tile.TileId ) )
					{
						int cMinSpan = tile.IsEmpty ? 0 : this.m_settings.MinColumnSpan;
						if( nStepsMoved > tile.ColumnSpan - cMinSpan )
						{
							// Outside tiles can only push if they do not already reach the grid's
							// right side.
							if( tile.ColumnIndex + tile.ColumnSpan < this.m_settings.Columns )
							{
								TiledFrameVerticalBoundary boundPush = new TiledFrameVerticalBoundary( tile.ColumnIndex + tile.ColumnSpan, tile.RowIndex, tile.RowSpan );
								int nPushStepsMoved;
								TiledFrameLayout layoutPushed = layoutModified.DoMoveVerticalBoundary( boundPush, MoveBoundaryFlags.KeepNoAreaTiles,
									nStepsMoved - ( tile.ColumnSpan - cMinSpan ), out nPushStepsMoved );
								if( nPushStepsMoved > 0 )
								{
									layoutModified = layoutPushed;
									bRestart = true;
									break;
								}
							}

							nStepsMoved = tile.ColumnSpan - cMinSpan;
						}
					}
				}
			}
			while( bRestart );

			// Nothing can move: the layout is returned as is, including any pushes already applied
			// while clamping.
			if( nStepsMoved == 0 )
				return layoutModified;

			// Rebuild: inside tiles widen by nStepsMoved (a negative value narrows them); outside
			// tiles move by it and narrow by it, keeping their right edge. Tiles reaching zero
			// span are dropped unless KeepNoAreaTiles is set, and untouched zero-area tiles are
			// dropped the same way.
			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();
			foreach( TiledFrameLayoutTile tile in layoutModified.Tiles )
			{
				if( listInsideBoundary.Any( tileInside => tileInside.TileId == tile.TileId ) )
				{
					int cColumnSpan = tile.ColumnSpan + nStepsMoved;
					if( bKeepNoAreaTiles || cColumnSpan > 0 )
						tiles.Add( new TiledFrameLayoutTile( tile.PanelIds, tile.ColumnIndex, tile.RowIndex, cColumnSpan, tile.RowSpan, tile ) );
				}
				else if( listOutsideBoundary.Any( tileOutside => tileOutside.TileId == tile.TileId ) )
				{
					int cColumnSpan = tile.ColumnSpan - nStepsMoved;
					if( bKeepNoAreaTiles || cColumnSpan > 0 )
						tiles.Add( new TiledFrameLayoutTile( tile.PanelIds, tile.ColumnIndex + nStepsMoved, tile.RowIndex, cColumnSpan, tile.RowSpan, tile ) );
				}
				else if( bKeepNoAreaTiles || ( tile.RowSpan != 0 && tile.ColumnSpan != 0 ) )
				{
					tiles.Add( tile );
				}
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Row counterpart of DoMoveVerticalBoundary: inside tiles sit above the edge and grow
		/// downward, outside tiles sit below and shrink from the top, limits use MinRowSpan, and
		/// pushes move the far top or bottom edges of tiles that lack room.
		/// </summary>
		private TiledFrameLayout DoMoveHorizontalBoundary( TiledFrameHorizontalBoundary bound, MoveBoundaryFlags flags, int nStepsToMove, out int nStepsMoved )
		{
			if( nStepsToMove == 0 )
			{
				nStepsMoved = 0;
				return this;
			}

			List<TiledFrameLayoutTile> listInsideBoundary = new List<TiledFrameLayoutTile>();
			List<TiledFrameLayoutTile> listOutsideBoundary = new List<TiledFrameLayoutTile>();
			bool bKeepNoAreaTiles = ( flags & MoveBoundaryFlags.KeepNoAreaTiles ) == MoveBoundaryFlags.KeepNoAreaTiles;
			bound = GetTilesAtHorizontalBoundary( bound, flags, listInsideBoundary, listOutsideBoundary );

			TiledFrameLayout layoutModified = this;
			bool bRestart;
			do
			{
				bRestart = false;
				nStepsMoved = nStepsToMove;

				foreach( TiledFrameLayoutTile tile in layoutModified.Tiles )
				{
					if( tile.RowSpan == 0 || tile.ColumnSpan == 0 )
						continue;

					if( listInsideBoundary.Any( tileInside => tileInside.TileId == tile.TileId ) )
					{
						int cMinSpan = tile.IsEmpty ? 0 : this.m_settings.MinRowSpan;
						if( nStepsMoved < -( tile.RowSpan - cMinSpan ) )
						{
							if( tile.RowIndex > 0 )
							{
								TiledFrameHorizontalBoundary boundPush = new TiledFrameHorizontalBoundary( tile.RowIndex, tile.ColumnIndex, tile.ColumnSpan );
								int nPushStepsMoved;
								TiledFrameLayout layoutPushed = layoutModified.DoMoveHorizontalBoundary( boundPush, MoveBoundaryFlags.KeepNoAreaTiles,
									nStepsMoved + ( tile.RowSpan - cMinSpan ), out nPushStepsMoved );
								if( nPushStepsMoved < 0 )
								{
									layoutModified = layoutPushed;
									bRestart = true;
									break;
								}
							}

							nStepsMoved = -( tile.RowSpan - cMinSpan );
						}
					}
					else if( listOutsideBoundary.Any( tileOutside => tileOutside.TileId == tile.TileId ) )
					{
						int cMinSpan = tile.IsEmpty ? 0 : this.m_settings.MinRowSpan;
						if( nStepsMoved > tile.RowSpan - cMinSpan )
						{
							// Pushing stops at the grid's bottom row.
							if( tile.RowIndex + tile.RowSpan < this.m_settings.Rows )
							{
								TiledFrameHorizontalBoundary boundPush = new TiledFrameHorizontalBoundary( tile.RowIndex + tile.RowSpan, tile.ColumnIndex, tile.ColumnSpan );
								int nPushStepsMoved;
								TiledFrameLayout layoutPushed = layoutModified.DoMoveHorizontalBoundary( boundPush, MoveBoundaryFlags.KeepNoAreaTiles,
									nStepsMoved - ( tile.RowSpan - cMinSpan ), out nPushStepsMoved );
								if( nPushStepsMoved > 0 )
								{
									layoutModified = layoutPushed;
									bRestart = true;
									break;
								}
							}

							nStepsMoved = tile.RowSpan - cMinSpan;
						}
					}
				}
			}
			while( bRestart );

			if( nStepsMoved == 0 )
				return layoutModified;

			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();
			foreach( TiledFrameLayoutTile tile in layoutModified.Tiles )
			{
				if( listInsideBoundary.Any( tileInside => tileInside.TileId == tile.TileId ) )
				{
					int cRowSpan = tile.RowSpan + nStepsMoved;
					if( bKeepNoAreaTiles || cRowSpan > 0 )
						tiles.Add( new TiledFrameLayoutTile( tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, cRowSpan, tile ) );
				}
				else if( listOutsideBoundary.Any( tileOutside => tileOutside.TileId == tile.TileId ) )
				{
					int cRowSpan = tile.RowSpan - nStepsMoved;
					if( bKeepNoAreaTiles || cRowSpan > 0 )
						tiles.Add( new TiledFrameLayoutTile( tile.PanelIds, tile.ColumnIndex, tile.RowIndex + nStepsMoved, tile.ColumnSpan, cRowSpan, tile ) );
				}
				else if( bKeepNoAreaTiles || ( tile.ColumnSpan != 0 && tile.RowSpan != 0 ) )
				{
					tiles.Add( tile );
				}
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Moves the whole long edge so that the smallest tile above and the smallest tile below
		/// end with equal row spans, the upper one taking the odd row. Example: smallest spans of 3
		/// above and 7 below total 10; above gains 5 - 3 = 2 and below gains 5 - 7 = -2, moving
		/// down 2 rows and shrinking by 2. The two amounts always cancel, so the edge shifts
		/// without changing total area; no MinRowSpan check runs.
		/// </summary>
		private TiledFrameLayout CenterHorizontalBoundary( TiledFrameHorizontalBoundary boundH )
		{
			List<TiledFrameLayoutTile> listInsideBoundary = new List<TiledFrameLayoutTile>();
			List<TiledFrameLayoutTile> listOutsideBoundary = new List<TiledFrameLayoutTile>();
			boundH = GetTilesAtHorizontalBoundary( boundH, MoveBoundaryFlags.LongBoundary, listInsideBoundary, listOutsideBoundary );

			int cInsideSmallestSpan = GetSmallestRowSpan( listInsideBoundary );
			int cOutsideSmallestSpan = GetSmallestRowSpan( listOutsideBoundary );
			int cTotalSpan = cInsideSmallestSpan + cOutsideSmallestSpan;

			// Rounds half up: a total of 9 rows gives (int)(4.5 + 0.5) = 5 to the upper side and 9
			// / 2 = 4 to the lower.
			int cInsideRowsToAdd = (int)( cTotalSpan / 2.0f + 0.5 ) - cInsideSmallestSpan;
			int cOutsideRowsToAdd = cTotalSpan / 2 - cOutsideSmallestSpan;

			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();
			foreach( TiledFrameLayoutTile tileThis in this.m_collTiles )
			{
				if( listInsideBoundary.Contains( tileThis ) )
				{
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex, tileThis.RowIndex, tileThis.ColumnSpan, tileThis.RowSpan + cInsideRowsToAdd, tileThis ) );
				}
				else if( listOutsideBoundary.Contains( tileThis ) )
				{
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex, tileThis.RowIndex - cOutsideRowsToAdd, tileThis.ColumnSpan, tileThis.RowSpan + cOutsideRowsToAdd, tileThis ) );
				}
				else
				{
					tiles.Add( tileThis );
				}
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Column counterpart of CenterHorizontalBoundary, with the left side taking the odd
		/// column.
		/// </summary>
		private TiledFrameLayout CenterVerticalBoundary( TiledFrameVerticalBoundary boundV )
		{
			List<TiledFrameLayoutTile> listInsideBoundary = new List<TiledFrameLayoutTile>();
			List<TiledFrameLayoutTile> listOutsideBoundary = new List<TiledFrameLayoutTile>();
			boundV = GetTilesAtVerticalBoundary( boundV, MoveBoundaryFlags.LongBoundary, listInsideBoundary, listOutsideBoundary );

			int cInsideSmallestSpan = GetSmallestColumnSpan( listInsideBoundary );
			int cOutsideSmallestSpan = GetSmallestColumnSpan( listOutsideBoundary );
			int cTotalSpan = cInsideSmallestSpan + cOutsideSmallestSpan;

			// t / 2 + t % 2 gives the same rounded-up half in integer arithmetic: a total of 9
			// gives 5 to the left and 4 to the right.
			int cInsideColumnsToAdd = cTotalSpan / 2 + cTotalSpan % 2 - cInsideSmallestSpan;
			int cOutsideColumnsToAdd = cTotalSpan / 2 - cOutsideSmallestSpan;

			List<TiledFrameLayoutTile> tiles = new List<TiledFrameLayoutTile>();
			foreach( TiledFrameLayoutTile tileThis in this.m_collTiles )
			{
				if( listInsideBoundary.Contains( tileThis ) )
				{
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex, tileThis.RowIndex, tileThis.ColumnSpan + cInsideColumnsToAdd, tileThis.RowSpan, tileThis ) );
				}
				else if( listOutsideBoundary.Contains( tileThis ) )
				{
					tiles.Add( new TiledFrameLayoutTile( tileThis.PanelIds, tileThis.ColumnIndex - cOutsideColumnsToAdd, tileThis.RowIndex, tileThis.ColumnSpan + cOutsideColumnsToAdd, tileThis.RowSpan, tileThis ) );
				}
				else
				{
					tiles.Add( tileThis );
				}
			}

			return new TiledFrameLayout( this.m_settings, tiles );
		}

		/// <summary>
		/// Returns the minimum ColumnSpan in the sequence, or 0 when the sequence is empty, which
		/// is the value callers see for a grid edge with no tiles on one side.
		/// </summary>
		private static int GetSmallestColumnSpan( IEnumerable<TiledFrameLayoutTile> seqTiles )
		{
			int? cSmallest = null;
			foreach( TiledFrameLayoutTile tile in seqTiles )
			{
				if( cSmallest.HasValue && tile.ColumnSpan >= cSmallest )
					continue;

				cSmallest = tile.ColumnSpan;
			}

			return cSmallest.HasValue ? cSmallest.Value : 0;
		}

		/// <summary>
		/// Row counterpart of GetSmallestColumnSpan, also 0 for an empty sequence.
		/// </summary>
		private static int GetSmallestRowSpan( IEnumerable<TiledFrameLayoutTile> seqTiles )
		{
			int? cSmallest = null;
			foreach( TiledFrameLayoutTile tile in seqTiles )
			{
				if( cSmallest.HasValue && tile.RowSpan >= cSmallest )
					continue;

				cSmallest = tile.RowSpan;
			}

			return cSmallest.HasValue ? cSmallest.Value : 0;
		}

		/// <summary>
		/// Fills the two lists with the tiles that end at the edge's column (inside, on its left)
		/// or start there (outside, on its right) and whose rows overlap the edge, and stretches
		/// the edge's row range over each tile found. A stretched edge can overlap further tiles,
		/// so the scan repeats until a full pass adds nothing, and the stretched edge is returned.
		/// Example: an edge at column 2 on row 0 only, beside a left tile on rows 0-2, grows to
		/// rows 0-2, then picks up a right tile on rows 2-3 and grows to rows 0-3.
		/// </summary>
		private TiledFrameVerticalBoundary GetTilesAtVerticalBoundary( TiledFrameVerticalBoundary bound, MoveBoundaryFlags flags, List<TiledFrameLayoutTile> listInsideBoundary, List<TiledFrameLayoutTile> listOutsideBoundary )
		{
			bool bChanged;
			do
			{
				bChanged = false;

				foreach( TiledFrameLayoutTile tile in this.m_collTiles )
				{
					// Zero-area tiles are never gathered.
					if( tile.RowSpan == 0 || tile.ColumnSpan == 0 )
						continue;

					bool bCountTile = false;
					// Without LongBoundary the row ranges must truly overlap; with it, a tile that
					// only meets the edge at its top or bottom end also counts, so the edge runs
					// on past corners along the same straight line.
					if( ( ( flags & MoveBoundaryFlags.LongBoundary ) == MoveBoundaryFlags.LongBoundary ) ?
						( bound.RowIndex + bound.RowSpan >= tile.RowIndex && bound.RowIndex <= tile.RowIndex + tile.RowSpan ) :
						( bound.RowIndex + bound.RowSpan > tile.RowIndex && bound.RowIndex < tile.RowIndex + tile.RowSpan ) )
					{
						if( tile.ColumnIndex + tile.ColumnSpan == bound.ColumnIndex )
						{
							// Contains keeps each tile in a list once across repeated passes, and
							// only a newly added tile triggers another pass.
							if( !listInsideBoundary.Contains( tile ) )
							{
								listInsideBoundary.Add( tile );
								bCountTile = true;
							}
						}
						else if( tile.ColumnIndex == bound.ColumnIndex )
						{
							if( !listOutsideBoundary.Contains( tile ) )
							{
								listOutsideBoundary.Add( tile );
								bCountTile = true;
							}
						}
					}

					if( bCountTile )
					{
						if( tile.RowIndex < bound.RowIndex )
						{
							bound = new TiledFrameVerticalBoundary( bound.ColumnIndex, tile.RowIndex, bound.RowSpan + ( bound.RowIndex - tile.RowIndex ) );
						}

						if( tile.RowIndex + tile.RowSpan > bound.RowIndex + bound.RowSpan )
						{
							bound = new TiledFrameVerticalBoundary( bound.ColumnIndex, bound.RowIndex, bound.RowSpan + ( tile.RowIndex + tile.RowSpan - ( bound.RowIndex + bound.RowSpan ) ) );
						}

						bChanged = true;
					}
				}
			}
			while( bChanged );

			return bound;
		}

		/// <summary>
		/// Row counterpart of GetTilesAtVerticalBoundary: inside tiles end at the edge's row from
		/// above, outside tiles start there below, and the edge's column range stretches until
		/// stable.
		/// </summary>
		private TiledFrameHorizontalBoundary GetTilesAtHorizontalBoundary( TiledFrameHorizontalBoundary bound, MoveBoundaryFlags flags, List<TiledFrameLayoutTile> listInsideBoundary, List<TiledFrameLayoutTile> listOutsideBoundary )
		{
			bool bChanged;
			do
			{
				bChanged = false;

				foreach( TiledFrameLayoutTile tile in this.m_collTiles )
				{
					if( tile.ColumnSpan == 0 || tile.RowSpan == 0 )
						continue;

					bool bCountTile = false;
					if( ( ( flags & MoveBoundaryFlags.LongBoundary ) == MoveBoundaryFlags.LongBoundary ) ?
						( bound.ColumnIndex + bound.ColumnSpan >= tile.ColumnIndex && bound.ColumnIndex <= tile.ColumnIndex + tile.ColumnSpan ) :
						( bound.ColumnIndex + bound.ColumnSpan > tile.ColumnIndex && bound.ColumnIndex < tile.ColumnIndex + tile.ColumnSpan ) )
					{
						if( tile.RowIndex + tile.RowSpan == bound.RowIndex )
						{
							if( !listInsideBoundary.Contains( tile ) )
							{
								listInsideBoundary.Add( tile );
								bCountTile = true;
							}
						}
						else if( tile.RowIndex == bound.RowIndex )
						{
							if( !listOutsideBoundary.Contains( tile ) )
							{
								listOutsideBoundary.Add( tile );
								bCountTile = true;
							}
						}
					}

					if( bCountTile )
					{
						bChanged = true;

						if( tile.ColumnIndex < bound.ColumnIndex )
						{
							bound = new TiledFrameHorizontalBoundary( bound.RowIndex, tile.ColumnIndex, bound.ColumnSpan + ( bound.ColumnIndex - tile.ColumnIndex ) );
						}

						if( tile.ColumnIndex + tile.ColumnSpan > bound.ColumnIndex + bound.ColumnSpan )
						{
							bound = new TiledFrameHorizontalBoundary( bound.RowIndex, bound.ColumnIndex, bound.ColumnSpan + ( tile.ColumnIndex + tile.ColumnSpan - ( bound.ColumnIndex + bound.ColumnSpan ) ) );
						}
					}
				}
			}
			while( bChanged );

			return bound;
		}

		/// <summary>
		/// Repeats passes until one changes nothing, rebuilding the layout after every single
		/// change; a hole here is a tile with no panel ids. Each pass first joins one pair of
		/// holes, and only when no pair can join, and bCloseHoles is set, removes or shrinks one
		/// hole. Returns this same instance when nothing changed.
		/// </summary>
		private TiledFrameLayout DoMergeOrCloseHoles( bool bCloseHoles )
		{
			bool bModified = false;
			TiledFrameLayout layoutModified = this;
			List<TiledFrameLayoutTile> tiles;

			while( true )
			{
				bool bMerged = false;

				// Working copy of the current layout's tiles; when the loop ends without a change,
				// it matches layoutModified's tiles and becomes the result.
				tiles = new List<TiledFrameLayoutTile>( layoutModified.m_collTiles );
				// Join step: two holes merge only when they share column index and span and are
				// stacked with no gap, or share row index and span and sit side by side; the
				// result keeps the first hole's list slot and drops the second.
				for( int nHoleTile1 = 0; nHoleTile1 < tiles.Count; nHoleTile1++ )
				{
					TiledFrameLayoutTile tileHole1 = tiles[ nHoleTile1 ];
					if( tileHole1.PanelIds.Count == 0 )
					{
						for( int nHoleTile2 = nHoleTile1 + 1; nHoleTile2 < tiles.Count; nHoleTile2++ )
						{
							TiledFrameLayoutTile tileHole2 = tiles[ nHoleTile2 ];
							if( tileHole2.PanelIds.Count == 0 )
							{
								if( tileHole1.ColumnIndex == tileHole2.ColumnIndex &&
									tileHole1.ColumnSpan == tileHole2.ColumnSpan )
								{
									if( tileHole1.RowIndex + tileHole1.RowSpan == tileHole2.RowIndex )
									{
										tiles[ nHoleTile1 ] = new TiledFrameLayoutTile( tileHole1.PanelIds,
											tileHole1.ColumnIndex, tileHole1.RowIndex, tileHole1.ColumnSpan, tileHole1.RowSpan + tileHole2.RowSpan );
										tiles.RemoveAt( nHoleTile2 );
										bMerged = true;
									}
									else if( tileHole2.RowIndex + tileHole2.RowSpan == tileHole1.RowIndex )
									{
										tiles[ nHoleTile1 ] = new TiledFrameLayoutTile( tileHole1.PanelIds,
											tileHole1.ColumnIndex, tileHole2.RowIndex, tileHole1.ColumnSpan, tileHole1.RowSpan + tileHole2.RowSpan );
										tiles.RemoveAt( nHoleTile2 );
										bMerged = true;
									}
								}
								else if( tileHole1.RowIndex == tileHole2.RowIndex &&
									tileHole1.RowSpan == tileHole2.RowSpan )
								{
									if( tileHole1.ColumnIndex + tileHole1.ColumnSpan == tileHole2.ColumnIndex )
									{
										tiles[ nHoleTile1 ] = new TiledFrameLayoutTile( tileHole1.PanelIds,
											tileHole1.ColumnIndex, tileHole1.RowIndex, tileHole1.ColumnSpan + tileHole2.ColumnSpan, tileHole1.RowSpan );
										tiles.RemoveAt( nHoleTile2 );
										bMerged = true;
									}
									else if( tileHole2.ColumnIndex + tileHole2.ColumnSpan == tileHole1.ColumnIndex )
									{
										tiles[ nHoleTile1 ] = new TiledFrameLayoutTile( tileHole1.PanelIds,
											tileHole2.ColumnIndex, tileHole1.RowIndex, tileHole1.ColumnSpan + tileHole2.ColumnSpan, tileHole1.RowSpan );
										tiles.RemoveAt( nHoleTile2 );
										bMerged = true;
									}
								}

								// After any merge the indices are stale, so both loops stop and
								// the outer loop restarts from the new layout.
								if( bMerged )
									break;
							}
						}

						if( bMerged )
							break;
					}
				}

				if( bMerged )
				{
					layoutModified = new TiledFrameLayout( this.m_settings, tiles );
					bModified = true;
					continue;
				}

				if( !bCloseHoles )
					break;

				// Close step: considers holes in list order and acts on the first one it can
				// shrink.
				for( int nHoleTile = 0; nHoleTile < tiles.Count; nHoleTile++ )
				{
					TiledFrameLayoutTile tileHole = tiles[ nHoleTile ];
					if( tileHole.PanelIds.Count == 0 )
					{
						// A hole qualifies when CloseFullHeightHoles is set, or it is at most a
						// third of the grid wide, or it leaves at least MinRowSpan rows of the
						// grid outside its height. Example with 9 columns, 12 rows and MinRowSpan
						// 2: a 3-wide hole always qualifies, and a wider one qualifies up to 10
						// rows tall.
						if( this.m_settings.CloseFullHeightHoles ||
							tileHole.ColumnSpan <= this.m_settings.Columns / 3 ||
							tileHole.RowSpan <= this.m_settings.Rows - this.m_settings.MinRowSpan )
						{
							// First choice: a tile directly above, whose columns lie within the
							// hole's columns, grows down over the hole's rows. The hole is
							// removed, and any part of it left or right of that tile goes back as
							// a new hole at the same list slot. Example: a hole at columns 2-7
							// under a tile at columns 4-5 leaves holes at columns 2-3 and 6-7,
							// which later passes merge or close.
							for( int nTile = 0; nTile < tiles.Count; nTile++ )
							{
								TiledFrameLayoutTile tile = tiles[ nTile ];
								if( tile.RowIndex + tile.RowSpan == tileHole.RowIndex && tile.ColumnIndex >= tileHole.ColumnIndex && tile.ColumnIndex + tile.ColumnSpan <= tileHole.ColumnIndex + tileHole.ColumnSpan )
								{
									tiles[ nTile ] = new TiledFrameLayoutTile( tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan, tile.RowSpan + tileHole.RowSpan, tile );
									tiles.RemoveAt( nHoleTile );
									if( tile.ColumnIndex + tile.ColumnSpan < tileHole.ColumnIndex + tileHole.ColumnSpan )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tile.ColumnIndex + tile.ColumnSpan, tileHole.RowIndex, tileHole.ColumnIndex + tileHole.ColumnSpan - ( tile.ColumnIndex + tile.ColumnSpan ), tileHole.RowSpan ) );
									}
									// Inserted after the right part at the same index, so the left
									// part comes first in the list.
									if( tile.ColumnIndex > tileHole.ColumnIndex )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tileHole.ColumnIndex, tileHole.RowIndex, tile.ColumnIndex - tileHole.ColumnIndex, tileHole.RowSpan ) );
									}

									bMerged = true;
									bModified = true;
									layoutModified = new TiledFrameLayout( this.m_settings, tiles );
									break;
								}
							}
							if( bMerged )
								break;

							// Second choice: a tile directly below grows up and takes the hole's
							// top row index; remnants are handled the same way.
							for( int nTile = 0; nTile < tiles.Count; nTile++ )
							{
								TiledFrameLayoutTile tile = tiles[ nTile ];
								if( tile.RowIndex == tileHole.RowIndex + tileHole.RowSpan && tile.ColumnIndex >= tileHole.ColumnIndex && tile.ColumnIndex + tile.ColumnSpan <= tileHole.ColumnIndex + tileHole.ColumnSpan )
								{
									tiles[ nTile ] = new TiledFrameLayoutTile( tile.PanelIds, tile.ColumnIndex, tileHole.RowIndex, tile.ColumnSpan, tile.RowSpan + tileHole.RowSpan, tile );
									tiles.RemoveAt( nHoleTile );
									if( tile.ColumnIndex + tile.ColumnSpan < tileHole.ColumnIndex + tileHole.ColumnSpan )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tile.ColumnIndex + tile.ColumnSpan, tileHole.RowIndex, tileHole.ColumnIndex + tileHole.ColumnSpan - ( tile.ColumnIndex + tile.ColumnSpan ), tileHole.RowSpan ) );
									}
									if( tile.ColumnIndex > tileHole.ColumnIndex )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tileHole.ColumnIndex, tileHole.RowIndex, tile.ColumnIndex - tileHole.ColumnIndex, tileHole.RowSpan ) );
									}

									bMerged = true;
									bModified = true;
									layoutModified = new TiledFrameLayout( this.m_settings, tiles );
									break;
								}
							}
							if( bMerged )
								break;

							// Third and fourth choices: a tile on the left grows right, then a
							// tile on the right grows left, both within the hole's rows; parts of
							// the hole above and below that tile become new holes.
							for( int nTile = 0; nTile < tiles.Count; nTile++ )
							{
								TiledFrameLayoutTile tile = tiles[ nTile ];
								if( tile.ColumnIndex + tile.ColumnSpan == tileHole.ColumnIndex && tile.RowIndex >= tileHole.RowIndex && tile.RowIndex + tile.RowSpan <= tileHole.RowIndex + tileHole.RowSpan )
								{
									tiles[ nTile ] = new TiledFrameLayoutTile( tile.PanelIds, tile.ColumnIndex, tile.RowIndex, tile.ColumnSpan + tileHole.ColumnSpan, tile.RowSpan, tile );
									tiles.RemoveAt( nHoleTile );
									if( tile.RowIndex + tile.RowSpan < tileHole.RowIndex + tileHole.RowSpan )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tileHole.ColumnIndex, tile.RowIndex + tile.RowSpan, tileHole.ColumnSpan, tileHole.RowIndex + tileHole.RowSpan - ( tile.RowIndex + tile.RowSpan ) ) );
									}
									if( tile.RowIndex > tileHole.RowIndex )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tileHole.ColumnIndex, tileHole.RowIndex, tileHole.ColumnSpan, tile.RowIndex - tileHole.RowIndex ) );
									}

									bMerged = true;
									bModified = true;
									layoutModified = new TiledFrameLayout( this.m_settings, tiles );
									break;
								}
							}
							if( bMerged )
								break;

							// The right-hand tile also takes the hole's column index, since it
							// extends leftward.
							for( int nTile = 0; nTile < tiles.Count; nTile++ )
							{
								TiledFrameLayoutTile tile = tiles[ nTile ];
								if( tile.ColumnIndex == tileHole.ColumnIndex + tileHole.ColumnSpan && tile.RowIndex >= tileHole.RowIndex && tile.RowIndex + tile.RowSpan <= tileHole.RowIndex + tileHole.RowSpan )
								{
									tiles[ nTile ] = new TiledFrameLayoutTile( tile.PanelIds, tileHole.ColumnIndex, tile.RowIndex, tile.ColumnSpan + tileHole.ColumnSpan, tile.RowSpan, tile );
									tiles.RemoveAt( nHoleTile );
									if( tile.RowIndex + tile.RowSpan < tileHole.RowIndex + tileHole.RowSpan )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tileHole.ColumnIndex, tile.RowIndex + tile.RowSpan, tileHole.ColumnSpan, tileHole.RowIndex + tileHole.RowSpan - ( tile.RowIndex + tile.RowSpan ) ) );
									}
									if( tile.RowIndex > tileHole.RowIndex )
									{
										tiles.Insert( nHoleTile, new TiledFrameLayoutTile( new Guid[] { }, tileHole.ColumnIndex, tileHole.RowIndex, tileHole.ColumnSpan, tile.RowIndex - tileHole.RowIndex ) );
									}

									bMerged = true;
									bModified = true;
									layoutModified = new TiledFrameLayout( this.m_settings, tiles );
									break;
								}
							}
							if( bMerged )
								break;

							// Fallback when no single neighbour fits; skipped when the hole is the
							// only tile, since nothing could grow into it.
							if( tiles.Count > 1 )
							{
								// Close the hole by moving its top and bottom boundaries toward each other
								TiledFrameHorizontalBoundary boundH1 = new TiledFrameHorizontalBoundary( tileHole.RowIndex, tileHole.ColumnIndex, tileHole.ColumnSpan );
								List<TiledFrameLayoutTile> listInsideBoundary1 = new List<TiledFrameLayoutTile>();
								List<TiledFrameLayoutTile> listOutsideBoundary1 = new List<TiledFrameLayoutTile>();
								layoutModified.GetTilesAtHorizontalBoundary( boundH1, MoveBoundaryFlags.None, listInsideBoundary1, listOutsideBoundary1 );

								TiledFrameHorizontalBoundary boundH2 = new TiledFrameHorizontalBoundary( tileHole.RowIndex + tileHole.RowSpan, tileHole.ColumnIndex, tileHole.ColumnSpan );
								List<TiledFrameLayoutTile> listInsideBoundary2 = new List<TiledFrameLayoutTile>();
								List<TiledFrameLayoutTile> listOutsideBoundary2 = new List<TiledFrameLayoutTile>();
								layoutModified.GetTilesAtHorizontalBoundary( boundH2, MoveBoundaryFlags.None, listInsideBoundary2, listOutsideBoundary2 );

								// The top edge moves down by half the hole's height rounded up,
								// growing the tiles above. The bottom edge then moves up by what
								// is left, growing the tiles below, and the hole, which as an
								// empty tile may reach zero, is dropped. Example: for 5 rows the
								// top moves 3 and the bottom moves -(5 - 3) = -2.
								int cStepsToRoundTo = (int)( tileHole.RowSpan / 2.0f + 0.5 );
								int nStepsMoved1;
								layoutModified = layoutModified.DoMoveHorizontalBoundary( boundH1, MoveBoundaryFlags.None, cStepsToRoundTo, out nStepsMoved1 );
								int cStepsRemaining2 = -( tileHole.RowSpan - nStepsMoved1 );
								int nStepsMoved2;
								layoutModified = layoutModified.DoMoveHorizontalBoundary( boundH2, MoveBoundaryFlags.None, cStepsRemaining2, out nStepsMoved2 );

								// Counts as progress if either edge moved at all, even if the hole
								// is not fully gone; later passes continue on it.
								if( nStepsMoved1 > 0 || nStepsMoved2 < 0 )
									bMerged = true;

								// If the bottom edge fell short but the top moved its full share,
								// the top edge, now at its new row, moves further by the
								// shortfall. Example: with -2 remaining but only -1 moved, the top
								// edge moves down one more row.
								if( cStepsRemaining2 != nStepsMoved2 && cStepsToRoundTo == nStepsMoved1 )
								{
									boundH1 = new TiledFrameHorizontalBoundary( boundH1.RowIndex + nStepsMoved1, boundH1.ColumnIndex, boundH1.ColumnSpan );
									layoutModified = layoutModified.DoMoveHorizontalBoundary( boundH1, MoveBoundaryFlags.None, -( cStepsRemaining2 - nStepsMoved2 ), out nStepsMoved1 );
								}
							}

							if( bMerged )
								break;

							// Same fallback across columns, reached only when the row version
							// moved neither edge.
							if( tiles.Count > 1 )
							{
								// Close the hole by moving its left and right boundaries toward each other
								TiledFrameVerticalBoundary boundV1 = new TiledFrameVerticalBoundary( tileHole.ColumnIndex, tileHole.RowIndex, tileHole.RowSpan );
								List<TiledFrameLayoutTile> listInsideBoundary1 = new List<TiledFrameLayoutTile>();
								List<TiledFrameLayoutTile> listOutsideBoundary1 = new List<TiledFrameLayoutTile>();
								layoutModified.GetTilesAtVerticalBoundary( boundV1, MoveBoundaryFlags.None, listInsideBoundary1, listOutsideBoundary1 );

								TiledFrameVerticalBoundary boundV2 = new TiledFrameVerticalBoundary( tileHole.ColumnIndex + tileHole.ColumnSpan, tileHole.RowIndex, tileHole.RowSpan );
								List<TiledFrameLayoutTile> listInsideBoundary2 = new List<TiledFrameLayoutTile>();
								List<TiledFrameLayoutTile> listOutsideBoundary2 = new List<TiledFrameLayoutTile>();
								layoutModified.GetTilesAtVerticalBoundary( boundV2, MoveBoundaryFlags.None, listInsideBoundary2, listOutsideBoundary2 );

								// The left edge moves right by half the width rounded up, then the
								// right edge moves left by the rest, with the same catch-up move
								// for a shortfall.
								int cStepsToRoundTo = (int)( tileHole.ColumnSpan / 2.0f + 0.5 );
								int nStepsMoved1;
								layoutModified = layoutModified.DoMoveVerticalBoundary( boundV1, MoveBoundaryFlags.None, cStepsToRoundTo, out nStepsMoved1 );
								int cStepsRemaining2 = -( tileHole.ColumnSpan - nStepsMoved1 );
								int nStepsMoved2;
								layoutModified = layoutModified.DoMoveVerticalBoundary( boundV2, MoveBoundaryFlags.None, cStepsRemaining2, out nStepsMoved2 );

								if( nStepsMoved1 > 0 || nStepsMoved2 < 0 )
									bMerged = true;

								if( cStepsRemaining2 != nStepsMoved2 && cStepsToRoundTo == nStepsMoved1 )
								{
									boundV1 = new TiledFrameVerticalBoundary( boundV1.ColumnIndex + nStepsMoved1, boundV1.RowIndex, boundV1.RowSpan );
									layoutModified = layoutModified.DoMoveVerticalBoundary( boundV1, MoveBoundaryFlags.None, -( cStepsRemaining2 - nStepsMoved2 ), out nStepsMoved1 );
								}
							}

							if( bMerged )
								break;
						}
					}
				}

				// A pass that neither joined nor closed anything ends the loop.
				if( !bMerged )
					break;

				bModified = true;
			}

			if( !bModified )
				return this;

			// Built from the final working copy, which matches layoutModified because the last
			// pass changed nothing.
			return new TiledFrameLayout( this.m_settings, tiles );
		}

		// Private Nested Types

		[Flags]
		private enum MoveBoundaryFlags
		{
			None = 0,
			/// <summary>
			/// Also gathers tiles that only touch the edge's ends, so the edge is followed along
			/// its full straight line.
			/// </summary>
			LongBoundary = 1,
			/// <summary>
			/// Keeps tiles shrunk to zero span in a move's result; set only for nested pushes.
			/// </summary>
			KeepNoAreaTiles = 2,
		}

		// Private Fields

		private readonly TiledFrameLayoutSettings m_settings;
		/// <summary>
		/// Read-only view over this layout's own list; Equals and GetHashCode rely on its identity.
		/// </summary>
		private readonly ReadOnlyCollection<TiledFrameLayoutTile> m_collTiles;
	}
}
