/*
 * Lays out text shapes as a column that wraps words onto new lines inside an adjustable width. The
 * words are grouped into chains kept in order in a linked list, and each chain has its own column
 * offset. LayoutColumn walks the chains front to back and places each word. In right-to-left mode,
 * positions are mirrored from the right edge. It wraps a word when it would cross the edge and
 * pushes later chains down so they don't overlap. It then rebuilds the bounds, the resize point
 * and the drawing parts. Dragging words can split or join chains. A word rendering change, a move
 * or a resize reruns the layout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.Utility;

using Parts = Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    public sealed class WrappingColumnShape : DiagramShape
    {
        /// <summary>
        /// The height starts at 0 and is set by layout. Every chain word is adopted as a child and
        /// watched for rendering changes.
        /// </summary>
        public WrappingColumnShape(DiagramShapeCreationOptions options, DiagramShapeStyleData data, DiagramShapeDisplaySettingsData settingsDisplay, double fWidth, IEnumerable<WrappingColumnChain> listWrappingColumnChains)
            : base(options, data, SupportedShapeStyles.None, settingsDisplay)
        {
            m_listChains = new LinkedList<WrappingColumnChain>(listWrappingColumnChains);

            m_rectBounds = new Rect(new Point(0, 0), new Size(fWidth, 0));
            m_resizePoint = new ResizePoint(m_rectBounds.TopRight);

            AdoptChildren();

            foreach (var word in Children)
            {
                word.RenderingChanged += TextShape_RenderingChanged;
            }

            // The initial layout merges any chain that starts within the previous chain's last
            // line.
            LayoutColumn(true);
        }

        public WrappingColumnShape(WrappingColumnShapeSnapshot snapshot)
            : base(snapshot)
        {
            {
                // ToDictionary throws on duplicate ids, and the lookup below throws for a chain
                // word id that has no matching child.
                var dictWords = Children.OfType<TextShape>().ToDictionary(x => x.Id);
                m_listChains = new LinkedList<WrappingColumnChain>(snapshot.Chains.Select(x => x.CreateChain(id => dictWords[id])));
            }

            m_rectBounds = new Rect(new Point(0, 0), new Size(snapshot.Width, 0));
            m_resizePoint = new ResizePoint(m_rectBounds.TopRight);

            foreach (var word in Children)
            {
                word.RenderingChanged += TextShape_RenderingChanged;
            }

            // No join pass here, so the chain split stored in the snapshot is kept.
            LayoutColumn(false);
        }

        /// <summary>
        /// Only the first word in seqWords can split or join chains. After it, vectOffset becomes
        /// the change actually applied, so later head words move by that same delta. If the first
        /// word is not a head word of its chain, the offset is zeroed and later words don't move.
        /// </summary>
        public void MoveWords(Vector vectOffset, IEnumerable<TextShape> seqWords, DiagramKey keysDown)
        {
            var bFirstWord = true;

            foreach (var wordMoved in seqWords)
            {
                // Throws if the word's chain doesn't belong to this column.
                var chainOldNode = m_listChains.Find(wordMoved.Chain);

                if (chainOldNode == null)
                {
                    throw new InvalidOperationException();
                }

                // Read before SplitOrJoinWord, because a join removes this node.
                var fLineHeight = chainOldNode.Value.LastLineHeight;
                var bMovingHeadWord = chainOldNode.Value.IsHeadWord(wordMoved);

                if (bFirstWord)
                {
                    // A null result means the chain was joined into the previous one, and it skips
                    // the repositioning below.
                    chainOldNode = SplitOrJoinWord(wordMoved, vectOffset, fLineHeight, bMovingHeadWord);
                }

                if (bMovingHeadWord && chainOldNode != null)
                {
                    var point = wordMoved.AttachedLocation;

                    var fNewY = point.Y + vectOffset.Y;
                    if (!keysDown.HasFlag(DiagramKey.Shift))
                    {
                        // Snapped to the line height unless Shift is held.
                        fNewY = DiagramShapeUtility.SnapValue(fNewY, fLineHeight);
                    }

                    var chainData = chainOldNode.Value;
                    // In right-to-left mode offsets are measured from the right edge, so the sign
                    // of the horizontal drag is flipped.
                    var fX = chainData.ColumnOffset.X + (IsRightToLeft ? -vectOffset.X : vectOffset.X);
                    if (!keysDown.HasFlag(DiagramKey.Shift))
                    {
                        fX = DiagramShapeUtility.SnapValue(fX, c_fHorizontalGridWidth);
                    }

                    //  Constrain the head word of each column to be inside the viewable range.
                    fX = Math.Max(c_fHorizontalPadding, fX);
                    // Example: width 200, MinWidth 60 and padding 5 clamp fX into the range 5 to
                    // 135.
                    fX = Math.Min(m_rectBounds.Width - (chainData.MinWidth + c_fHorizontalPadding), fX);

                    //  Never move the word above the previous column.
                    if (bFirstWord)
                    {
                        var chainDataPrev = chainOldNode.Previous != null ? chainOldNode.Previous.Value : null;
                        var fPreviousBottom = chainDataPrev != null ? chainDataPrev.Bottom : 0;
                        // Past the end of the previous chain's last line, the head word may sit
                        // beside that line, so the floor rises by one line height.
                        if (chainDataPrev != null && fX >= chainDataPrev.LastLineEnd + c_fHorizontalPadding)
                        {
                            fPreviousBottom -= chainDataPrev.LastLineHeight;
                        }
                        fNewY = Math.Max(fPreviousBottom, fNewY);
                    }

                    if (bFirstWord)
                    {
                        vectOffset = new Vector(fX, fNewY) - (Vector)chainData.ColumnOffset;
                    }

                    chainData.ColumnOffset = new Point(fX, fNewY);
                }
                else if (bFirstWord && chainOldNode != null && !chainOldNode.Value.IsHeadWord(wordMoved))
                {
                    vectOffset = new Vector(0, 0);
                }

                bFirstWord = false;
            }

            // Relays out once, after all words have moved.
            LayoutColumn(false);
        }

        public IEnumerable<TextShape> GetWords()
        {
            // Words in chain order, and in each chain's own order.
            return m_listChains.SelectMany(x => x.Words);
        }

        protected override int? GetDefaultAttachmentPointIdCore()
        {
            return null;
        }

        protected override int? GetActiveAttachmentPointIdCore()
        {
            return null;
        }

        /// <summary>
        /// This shape offers no attachment points.
        /// </summary>
        protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
        {
            yield break;
        }

        protected override IEnumerable<DiagramPart> GetPartsCore()
        {
            return m_listDiagramParts;
        }

        protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
        {
            if (nResizeHandleId != m_resizePoint.Id)
            {
                // Only the single resize point is a valid handle.
                throw new ArgumentException();
            }

            return m_resizePoint.CurrentLocation;
        }

        protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
        {
            if (nResizeHandleId != m_resizePoint.Id)
            {
                throw new ArgumentException();
            }

            //  We clamp the resize point to be past the minimum width
            //  of the column; for each chain in the column, sum the
            //  column offset it was given and the minimum width needed to fill
            //  and accept the largest of those as our minimum width in the X-axis.
            var fNewX = m_resizePoint.CurrentLocation.X + vectOffset.X;
            // Example: chains at X 10 with MinWidth 80 and at X 0 with MinWidth 120 give 120, so
            // the edge can't go left of 125. Max throws if there are no chains.
            var fMinXDistance = m_listChains.Select(x => x.ColumnOffset.X + x.MinWidth).Max();
            fNewX = Math.Max(fMinXDistance + c_fHorizontalPadding, fNewX);

            Vector vectChange = m_resizePoint.MoveTo(new Point(fNewX, m_rectBounds.Top));

            LayoutColumn(false);

            // The vector MoveTo reports, which may differ from vectOffset after clamping.
            return vectChange;
        }

        protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
        {
            throw new InvalidOperationException();
        }

        protected override void SetWidthCore(double fWidth)
        {
            // Moves only the resize point. The new width shows at the next layout, which reads
            // this point's X.
            m_resizePoint.MoveTo(new Point(m_rectBounds.Left + fWidth, m_rectBounds.Top));
        }

        protected override void SetHeightCore(double fHeight)
        {
            throw new InvalidOperationException();
        }

        protected override DiagramShapeSnapshot CreateSnapshotCore()
        {
            return new WrappingColumnShapeSnapshot() {
                Width = m_rectBounds.Width,
                Chains = m_listChains.Select(x => x.CreateSnapshot()).ToList().AsReadOnly()
            };
        }

        private void TextShape_RenderingChanged(object sender, EventArgs e)
        {
            LayoutColumn(false);
        }

        private void AdoptChildren()
        {
            foreach (var wordShape in m_listChains.SelectMany(x => x.Words))
            {
                // Placed at the origin; LayoutColumn sets the real positions.
                Adopt(wordShape, new Point());
            }
        }

        private LinkedListNode<WrappingColumnChain> SplitOrJoinWord(TextShape columnWord, Vector vectOffset, double fLineHeight, bool bMovingHeadWord)
        {
            var chainOldNode = m_listChains.Find(columnWord.Chain);

            if (!bMovingHeadWord)
            {
                // Splits when the word is dragged down more than one line, or sideways past the
                // padding in reading direction. Example: with line height 20, a drag of Y 25
                // splits, but Y 15 with X 3 doesn't.
                if (vectOffset.Y > fLineHeight || IsStartingHorizontalResize(vectOffset.X))
                {
                    //  We're moving a non-head word, so we now break up
                    //  this chain into this word and the ones following.
                    var chainDataNew = chainOldNode.Value.Split(columnWord);
                    foreach (var word in chainDataNew.Words)
                    {
                        word.Chain = chainDataNew;
                    }

                    //  Move the new chain.
                    var pnt = columnWord.AttachedLocation;
                    if (IsRightToLeft)
                    {
                        // Stored as the distance from the right edge, matching how LayoutColumn
                        // mirrors offsets.
                        chainDataNew.ColumnOffset = new Point(m_rectBounds.Width - pnt.X - vectOffset.X, pnt.Y + vectOffset.Y);
                    }
                    else
                    {
                        chainDataNew.ColumnOffset = pnt + vectOffset;
                    }

                    chainOldNode = m_listChains.AddAfter(chainOldNode, chainDataNew);
                }
            }
            else if (bMovingHeadWord && chainOldNode.Previous != null)
            {
                var chainDataPrev = chainOldNode.Previous.Value;
                var pntOffset = chainOldNode.Value.ColumnOffset;

                var fNewX = pntOffset.X + (IsRightToLeft ? -vectOffset.X : vectOffset.X);
                var fNewY = chainOldNode.Value.ColumnOffset.Y + vectOffset.Y;
                var fMergeHeight = fLineHeight * 1.5;
                // Joins when the head word lands near the previous chain's last line. Example:
                // previous Bottom 100, last line height 20 and fLineHeight 20 give a limit of 100
                // + 20 − 30 = 90, so a new Y of 90 or less joins.
                if (fNewX <= chainDataPrev.LastLineEnd + c_fHorizontalPadding && fNewY <= chainDataPrev.Bottom + chainDataPrev.LastLineHeight - fMergeHeight)
                {
                    chainDataPrev.Join(chainOldNode.Value);
                    m_listChains.Remove(chainOldNode);
                    // Null tells the caller that the moved chain no longer exists.
                    chainOldNode = null;
                }
            }

            return chainOldNode;
        }

        private void LayoutColumn(bool bInitialLayout)
        {
            // fBounds tracks the top of the lowest line so far. fOffsetX holds the tallest word
            // height on the current line.
            var fBounds = 0.0;
            double fOffsetX = 0;
            var fOffsetY = 0.0;

            // Every rect built here has Top 0, so this is the resize point's X, which is the
            // column's right edge.
            var fChainMaxX = m_resizePoint.CurrentLocation.X - m_rectBounds.Top;

            var chainNode = m_listChains.First;
            var bNewLine = false;
            var bResetWithJoin = false;

            while (chainNode != null)
            {
                var chainData = chainNode.Value;
                var pntLayoutNewColumn = IsRightToLeft ? new Point(fChainMaxX - chainData.ColumnOffset.X, chainData.ColumnOffset.Y) : chainData.ColumnOffset;

                var fX = pntLayoutNewColumn.X;
                if (chainNode.Previous != null)
                {
                    // A chain starting past the previous chain's last line end may share that
                    // line, so the carried line height is dropped and the chain isn't pushed below
                    // it.
                    if (chainNode.Previous.Value.LastLineEnd + c_fHorizontalPadding < chainData.ColumnOffset.X)
                    {
                        fOffsetX = 0;
                    }
                }

                // Otherwise the chain starts no higher than the line below the previous chain's
                // last line.
                var fChainY = Math.Max(fBounds + fOffsetX, pntLayoutNewColumn.Y);
                fBounds = Math.Max(fBounds, fChainY);

                foreach (var word in chainData.Words)
                {
                    var fWidth = word.GetBounds().Width;
                    if (IsRightToLeft && fX - fWidth - c_fHorizontalPadding < 0)
                    {
                        fX = pntLayoutNewColumn.X;
                        bNewLine = true;
                    }
                    else if (!IsRightToLeft && fX + fWidth + c_fHorizontalPadding > fChainMaxX)
                    {
                        fX = pntLayoutNewColumn.X;
                        bNewLine = true;
                    }

                    if (bNewLine)
                    {
                        // Drops by the tallest word on the finished line.
                        fChainY += fOffsetX;
                        fBounds = Math.Max(fBounds, fChainY);
                        fOffsetX = 0;
                        bNewLine = false;
                    }

                    // In right-to-left mode fX is the word's right edge, so its left edge is fX −
                    // fWidth.
                    word.AttachedLocation = new Point(IsRightToLeft ? fX - fWidth : fX, fChainY);

                    fOffsetX = Math.Max(fOffsetX, word.GetBounds().Height);

                    if (IsRightToLeft)
                    {
                        fX -= fWidth + c_fHorizontalPadding;
                    }
                    else
                    {
                        fX += fWidth + c_fHorizontalPadding;
                    }
                }

                // End X is stored in the same terms as ColumnOffset: from the left, or from the
                // right in right-to-left mode. The return value says whether the next chain must
                // be pushed down.
                var bJoinRequired = chainData.SetEndData(IsRightToLeft ? fChainMaxX - fX : fX, fChainY, fOffsetX);

                //  If our chain is too short in this column,
                //  the simplest is to join the current chain with
                //  the one following it, re-work the layout,
                //  and try again
                if (bInitialLayout && chainNode.Next != null)
                {
                    var wrappingColumnFollower = chainNode.Next.Value;
                    var pnt = wrappingColumnFollower.ColumnOffset;
                    // Only on initial layout: a follower that starts within this chain's last line
                    // is merged, and the whole layout restarts. Each join removes a chain, so the
                    // recursion ends.
                    if (pnt.X <= chainData.LastLineEnd + c_fHorizontalPadding && pnt.Y <= chainData.Bottom + fOffsetX)
                    {
                        chainData.Join(wrappingColumnFollower);
                        chainData.SetEndData(0, 0, 0);
                        m_listChains.Remove(wrappingColumnFollower);
                        bResetWithJoin = true;
                        break;
                    }
                }

                if (bJoinRequired && chainNode.Next != null)
                {
                    var wrappingColumnFollower = chainNode.Next.Value;
                    var pnt = wrappingColumnFollower.ColumnOffset;
                    // A follower overlapping the last line horizontally and starting above Bottom
                    // moves below it. Otherwise it is only lowered to this chain's last line.
                    if (pnt.X <= chainData.LastLineEnd + c_fHorizontalPadding && pnt.Y < chainData.Bottom)
                    {
                        wrappingColumnFollower.ColumnOffset = new Point(pnt.X, Math.Max(pnt.Y, chainData.Bottom + fOffsetX));
                    }
                    else if (pnt.Y < fChainY)
                    {
                        wrappingColumnFollower.ColumnOffset = new Point(pnt.X, Math.Max(pnt.Y, fChainY));
                    }
                }

                chainNode = chainNode.Next;
            }

            if (bResetWithJoin)
            {
                LayoutColumn(true);
                return;
            }

            // The height is the last line's top plus its tallest word.
            m_rectBounds = new Rect(new Point(), new Point(fChainMaxX, fBounds + fOffsetX));
            m_resizePoint.MoveTo(m_rectBounds.TopRight);

            // Parts are rebuilt on every layout: a right edge line tied to the resize point, a
            // left edge line, a handle at mid height, and a structural rectangle that is not
            // rendered.
            var partMovementHandle = new Parts.WrappingColumnResizeLinePart(m_resizePoint.Id, m_rectBounds.TopRight, m_rectBounds.BottomRight);
            var partResizeHandle = new Parts.WrappingColumnMovementHandleLinePart(m_rectBounds.TopLeft, m_rectBounds.BottomLeft);
            var partResizePointMover = new Parts.ResizeHandlePart(m_resizePoint.Id, new Point(m_resizePoint.CurrentLocation.X, (m_rectBounds.Bottom - m_rectBounds.Top) / 2));
            var partRectangleStructure = new Parts.RectanglePart(Parts.PartPurpose.Structure | Parts.PartPurpose.NotAttachable | Parts.PartPurpose.NotRenderable, m_rectBounds);

            m_listDiagramParts = ListUtility.CreateReadOnlyCollection<DiagramPart>(partMovementHandle, partResizeHandle, partResizePointMover, partRectangleStructure);

            // Lets listeners redraw with the new positions and parts.
            RaiseRenderingChanged();
        }

        /// <summary>
        /// True when the drag passes the padding in reading direction. Example: in right-to-left
        /// mode, −6 gives true and −5 gives false.
        /// </summary>
        private bool IsStartingHorizontalResize(double fShiftX)
        {
            if (IsRightToLeft)
            {
                return fShiftX < -c_fHorizontalPadding;
            }

            return fShiftX > c_fHorizontalPadding;
        }

        private const double c_fHorizontalPadding = 5;
        private const double c_fHorizontalGridWidth = 10;
        private readonly LinkedList<WrappingColumnChain> m_listChains;
        private readonly ResizePoint m_resizePoint;

        private Rect m_rectBounds;

        /// <summary>
        /// Set by LayoutColumn, which both constructors call.
        /// </summary>
        private ReadOnlyCollection<DiagramPart> m_listDiagramParts;
    }
}
