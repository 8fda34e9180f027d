/*
 * Models a freehand path that is drawn point by point. AddPoint appends the user's raw points, and
 * UpdateParts smooths all of them into a spline-approximated PathPart. UpdateParts also builds
 * arrow end caps and moves the start and end attachment points onto the smoothed path's ends. The
 * raw points are kept unsmoothed, so every rebuild starts from the original input. Resizing and
 * setting width or height are not supported and throw. PathShapeSnapshot carries the raw points,
 * both attachments and the active attachment id through XML and back into a PathShape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    public sealed class PathShape : DiagramShape
    {
        /// <summary>
        /// This sets how far in from each end the arrow direction point is taken. With 10 smoothed
        /// points the points passed are indices 0 and 2, and 7 and 9.
        /// </summary>
        private const int c_nProjectionLength = 3;
        private readonly AttachmentPoint m_attachmentStart;
        private readonly AttachmentPoint m_attachmentEnd;
        /// <summary>
        /// These are the user's input points in order, kept raw so that re-smoothing never
        /// compounds.
        /// </summary>
        private readonly List<Point> m_listRawPoints;

        /// <summary>
        /// This is null when no attachment is active. Otherwise it refers to one of the two
        /// attachment fields, and GetPartsCore compares it by reference.
        /// </summary>
        private AttachmentPoint m_attachmentActive;
        private PathPart m_partPath;
        /// <summary>
        /// This stays null until a rebuild produces at least two smoothed points.
        /// </summary>
        private ArrowEndCapParts m_partsArrows;

        public PathShape(DiagramShapeStyleData dataStyle, DiagramShapeDisplaySettingsData settingsDisplay, Point ptStart)
            : base(DiagramShapeCreationOptions.None, dataStyle, SupportedShapeStyles.StandardLines | SupportedShapeStyles.LineEndCap, settingsDisplay)
        {
            m_attachmentStart = new AttachmentPoint();
            m_attachmentEnd = new AttachmentPoint();

            // A new path starts with the single point where drawing began.
            m_listRawPoints = new List<Point>{ ptStart };

            // This must run before the shape is used: it creates m_partPath and places both
            // attachment points.
            UpdateParts();
        }

        public PathShape(PathShapeSnapshot snapshot)
            : base(snapshot)
        {
            // Both attachments are rebuilt from the snapshot before the active id is resolved
            // below.
            m_attachmentEnd = snapshot.AttachmentEnd.CreateAttachment();
            m_attachmentStart = snapshot.AttachmentStart.CreateAttachment();
            // The points are copied into a new list, so later AddPoint calls leave the snapshot's
            // collection untouched.
            m_listRawPoints = snapshot.RawPoints.ToList();

            if (snapshot.ActiveAttachmentId != null)
            {
                m_attachmentActive = GetAttachmentPoint(snapshot.ActiveAttachmentId.Value);
            }

            UpdateParts();
        }

        /// <summary>
        /// Each call re-smooths the whole path from every raw point and then notifies that the
        /// rendering changed. The cost of a call therefore grows with the number of points.
        /// </summary>
        public void AddPoint(Point pt)
        {
            m_listRawPoints.Add(pt);
            UpdateParts();
            RaiseRenderingChanged();
        }
        
        protected override int? GetDefaultAttachmentPointIdCore()
        {
            return null;
        }

        protected override int? GetActiveAttachmentPointIdCore()
        {
            // This yields null when no attachment is active, otherwise the active attachment's id.
            return m_attachmentActive.IfNotNull(x => (int?) x.Id);
        }

        protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore()
        {
            yield return m_attachmentStart;
            yield return m_attachmentEnd;
        }

        /// <summary>
        /// Parts come in a fixed order: path, then any arrows, then a handle for the active
        /// attachment only. Since only one attachment can be active, at most one handle is yielded.
        /// </summary>
        protected override IEnumerable<DiagramPart> GetPartsCore()
        {
            yield return m_partPath;

            if (m_partsArrows != null)
            {
                foreach (var x in m_partsArrows.YieldParts())
                {
                    yield return x;
                }
            }

            // When nothing is active the field is null and matches neither attachment, so no
            // handle is produced.
            if (m_attachmentActive == m_attachmentStart)
            {
                yield return new AttachmentHandlePart(m_attachmentStart.Id, m_attachmentStart.Point);
            }

            if (m_attachmentActive == m_attachmentEnd)
            {
                yield return new AttachmentHandlePart(m_attachmentEnd.Id, m_attachmentEnd.Point);
            }
        }

        /// <summary>
        /// A path has no resize handles, so any request for one fails.
        /// </summary>
        protected override Point GetResizeHandleLocationCore(int nResizeHandleId)
        {
            throw new InvalidOperationException();
        }

        protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// The id must be null or match one of the two attachments. Any other id throws.
        /// </summary>
        protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId)
        {
            if (nAttachmentPointId == null)
            {
                m_attachmentActive = null;
            }
            else if (nAttachmentPointId.Value == m_attachmentStart.Id)
            {
                m_attachmentActive = m_attachmentStart;
            }
            else if (nAttachmentPointId.Value == m_attachmentEnd.Id)
            {
                m_attachmentActive = m_attachmentEnd;
            }
            else
            {
                throw new InvalidOperationException();
            }
        }

        protected override void SetWidthCore(double fWidth)
        {
            throw new InvalidOperationException();
        }

        protected override void SetHeightCore(double fHeight)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// The style carries the LineEndCap, so the arrows are rebuilt and a redraw is requested.
        /// </summary>
        protected override void OnStyleChanged()
        {
            UpdateParts();
            RaiseRenderingChanged();
        }

        protected override DiagramShapeSnapshot CreateSnapshotCore()
        {
            return new PathShapeSnapshot
            {
                ActiveAttachmentId = m_attachmentActive.IfNotNull(x => (int?) x.Id),
                AttachmentEnd = m_attachmentEnd.CreateSnapshot(),
                AttachmentStart = m_attachmentStart.CreateSnapshot(),
                RawPoints = m_listRawPoints.ToList().AsReadOnly()
            };
        }

        private void UpdateParts()
        {
            // first, take the raw points.  then convert them into spline curve points
            var listPoints = m_listRawPoints.Select(x => x.ToMathPoint()).ToList().CreateSplineCurveApproximation(0.5, 3).Select(x => x.ToPoint()).ToList();
            // The path part holds the smoothed points, not the raw ones.
            m_partPath = new PathPart(PartPurpose.Content, listPoints.AsReadOnly());

            // A single smoothed point cannot give a direction, so arrows are only built for two or
            // more points.
            if (listPoints.Count > 1)
            {
                // The arguments are the first point, the point at index min(3, count) - 1, the
                // point at count - min(3, count), and the last point. With only 2 points this
                // gives indices 0, 1, 0 and 1.
                m_partsArrows = ArrowEndCapParts.CreateForLine(
                    Style.LineEndCap,
                    listPoints[0],
                    listPoints[Math.Min(c_nProjectionLength, listPoints.Count) - 1],
                    listPoints[listPoints.Count - Math.Min(c_nProjectionLength, listPoints.Count)],
                    listPoints[listPoints.Count - 1]);
            }

            // First and Last need at least one smoothed point. The attachments then follow the
            // path's ends as it grows.
            m_attachmentStart.SetPoint(listPoints.First());
            m_attachmentEnd.SetPoint(listPoints.Last());
        }
    }
    
    public sealed class PathShapeSnapshot : DiagramShapeSnapshot
    {
        public static string SnapshotName = "PathShapeSnapshot";
        public PathShapeSnapshot() : base(SnapshotName)
        {
        }

        /// <summary>
        /// This is null when the shape had no active attachment.
        /// </summary>
        public int? ActiveAttachmentId { get; set; }
        public AttachmentPointSnapshot AttachmentEnd { get; set; }
        public AttachmentPointSnapshot AttachmentStart { get; set; }
        public System.Collections.ObjectModel.ReadOnlyCollection<Point> RawPoints { get; set; }

        protected override void SaveAttributesCore(System.Xml.XmlWriter writer)
        {
            base.SaveAttributesCore(writer);
            // The attribute is written through the optional writer, so a null id has its own
            // handling there.
            DiagramShapeSerializerUtility.WriteOptionalAttribute(writer, "ActiveAttachmentId", ActiveAttachmentId);
        }

        protected override void SaveElementsCore(System.Xml.XmlWriter writer)
        {
            base.SaveElementsCore(writer);
            DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentEnd", AttachmentEnd);
            DiagramShapeSerializerUtility.WriteElement(writer, "AttachmentStart", AttachmentStart);
            // RawPoints must be non-null here. The points are written as Point children of one
            // RawPoints element, in list order.
            using (writer.WriteScopedElement("RawPoints"))
            {
                foreach (var x in RawPoints)
                {
                    DiagramShapeSerializerUtility.WriteElement(writer, "Point", x);
                }
            }
        }

        protected override void LoadAttributesCore(System.Xml.XmlReader reader)
        {
            base.LoadAttributesCore(reader);
            ActiveAttachmentId = DiagramShapeSerializerUtility.ReadOptionalAttributeInt32(reader, "ActiveAttachmentId");
        }

        protected override void LoadElementCore(System.Xml.XmlReader reader)
        {
            base.LoadElementCore(reader);
            if (reader.LocalName == "AttachmentEnd")
            {
                AttachmentEnd = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
            }
            else if (reader.LocalName == "AttachmentStart")
            {
                AttachmentStart = DiagramShapeSerializerUtility.ReadElementAttachmentPointSnapshot(reader);
            }
            else if (reader.LocalName == "RawPoints")
            {
                var listPoints = new List<Point>();
                // Only Point children are collected, in document order. Any other child node is
                // skipped.
                foreach (var x in reader.ReadChildNodes())
                {
                    if (x.LocalName == "Point")
                    {
                        listPoints.Add(DiagramShapeSerializerUtility.ReadElementPoint(reader));
                    }
                }

                // If the RawPoints element is absent, this property stays null.
                // PathShape(snapshot) calls ToList on it, so the element is required for that
                // constructor.
                RawPoints = listPoints.AsReadOnly();
            }
        }

        protected override DiagramShape CreateShapeCore()
        {
            return new PathShape(this);
        }
    }
}
