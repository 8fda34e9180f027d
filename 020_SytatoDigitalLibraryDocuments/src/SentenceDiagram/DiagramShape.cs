using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// The base of the shapes of a sentence diagram. A shape lives in its parent's coordinates: its own origin
	/// is at <see cref="AttachedLocation"/> in the parent, and its parts, attachment points and resize points
	/// are in its own coordinates. The shapes supply their geometry through the *Core template methods.
	/// </summary>
	[ObjectiveCVisible]
	public abstract class DiagramShape
	{
		protected DiagramShape(DiagramShapeCreationOptions options, DiagramShapeStyleData style, SupportedShapeStyles supportedStyles, DiagramShapeDisplaySettingsData settingsDisplay)
		{
			m_id = Guid.NewGuid();
			m_options = options;
			m_style = new DiagramShapeStyle(style, OnStyleChanged);
			m_supportedStyles = supportedStyles;
			m_settingsDisplay = settingsDisplay ?? DiagramShapeDisplaySettingsData.Default;
			m_listChildren = new List<DiagramShape>();
		}

		protected DiagramShape(DiagramShapeSnapshot snapshot)
		{
			if (snapshot == null)
				throw new ArgumentNullException(nameof(snapshot));

			m_id = snapshot.Id;
			m_options = snapshot.CreationOptions;
			m_style = new DiagramShapeStyle(snapshot.Style, OnStyleChanged);
			m_supportedStyles = snapshot.SupportedStyles;
			m_settingsDisplay = new DiagramShapeDisplaySettingsData { TextDisplayMode = snapshot.TextDisplayMode };
			m_ptAttached = snapshot.AttachedLocation;
			m_strMarkupXml = snapshot.MarkupXml;
			m_listChildren = new List<DiagramShape>();
			foreach (DiagramShapeSnapshot snapshotChild in snapshot.Children)
				Adopt(snapshotChild.CreateShape(), snapshotChild.AttachedLocation);
		}

		/// <summary>
		/// Raised when the shape's drawing changes.
		/// </summary>
		public event EventHandler RenderingChanged;

		public Guid Id { get { return m_id; } }

		public DiagramShape Parent { get { return m_parent; } }

		public ReadOnlyCollection<DiagramShape> Children { get { return m_listChildren.AsReadOnly(); } }

		/// <summary>
		/// The shape's origin in its parent's coordinates.
		/// </summary>
		public Point AttachedLocation
		{
			get { return m_ptAttached; }
			set { m_ptAttached = value; }
		}

		public DiagramShapeCreationOptions CreationOptions { get { return m_options; } }

		public bool IsRightToLeft { get { return m_options.HasFlag(DiagramShapeCreationOptions.RightToLeft); } }

		public DiagramShapeStyle Style { get { return m_style; } }

		public SupportedShapeStyles SupportedStyles { get { return m_supportedStyles; } }

		public DiagramShapeDisplaySettingsData DisplaySettings { get { return m_settingsDisplay; } }

		public string MarkupXml { get { return m_strMarkupXml; } }

		/// <summary>
		/// True for a word of a wrapping column (a text shape its column lays out).
		/// </summary>
		public bool IsWrappingColumnTextShape
		{
			get { return this is TextShape && ((TextShape) this).Mode == TextShapeMode.WrappingColumn; }
		}

		public int? ActiveAttachmentPointId { get { return GetActiveAttachmentPointIdCore(); } }

		public int? DefaultAttachmentPointId { get { return GetDefaultAttachmentPointIdCore(); } }

		public void RegenerateId()
		{
			m_id = Guid.NewGuid();
		}

		public void SetMarkupXml(string strMarkupXml)
		{
			m_strMarkupXml = strMarkupXml;
		}

		/// <summary>
		/// Makes the shape a child of this one, with its origin at the given point (in this shape's coordinates).
		/// </summary>
		public void Adopt(DiagramShape shape, Point ptAttachedLocation)
		{
			if (shape == null)
				throw new ArgumentNullException(nameof(shape));
			if (shape.m_parent != null)
				shape.m_parent.m_listChildren.Remove(shape);
			shape.m_parent = this;
			shape.m_ptAttached = ptAttachedLocation;
			m_listChildren.Add(shape);
		}

		/// <summary>
		/// Removes the child from this shape.
		/// </summary>
		public void Abandon(DiagramShape shape)
		{
			if (m_listChildren.Remove(shape))
				shape.m_parent = null;
		}

		public IEnumerable<DiagramShape> SelfAndDescendents()
		{
			yield return this;
			foreach (DiagramShape child in m_listChildren.ToList())
				foreach (DiagramShape shape in child.SelfAndDescendents())
					yield return shape;
		}

		public IEnumerable<AttachmentPoint> GetAttachmentPoints()
		{
			return GetAttachmentPointsCore();
		}

		public AttachmentPoint GetAttachmentPoint(int nAttachmentPointId)
		{
			AttachmentPoint attachment = GetAttachmentPointsCore().FirstOrDefault(x => x.Id == nAttachmentPointId);
			if (attachment == null)
				throw new ArgumentOutOfRangeException(nameof(nAttachmentPointId));
			return attachment;
		}

		public Point GetAttachmentPointLocation(int nAttachmentPointId)
		{
			return GetAttachmentPoint(nAttachmentPointId).Point;
		}

		public void SetActiveAttachmentPoint(int? nAttachmentPointId)
		{
			SetActiveAttachmentPointCore(nAttachmentPointId);
			RaiseRenderingChanged();
		}

		/// <summary>
		/// Where the active attachment point (or the origin, without one) lies in the parent's coordinates.
		/// </summary>
		public Point GetActiveAttachmentPointLocationRelativeToParent()
		{
			int? nId = ActiveAttachmentPointId;
			return nId.HasValue ? m_ptAttached + (Vector) GetAttachmentPointLocation(nId.Value) : m_ptAttached;
		}

		/// <summary>
		/// Converts a point in this shape's coordinates to the diagram's.
		/// </summary>
		public Point GetAbsolutePoint(Point pt)
		{
			for (DiagramShape shape = this; shape != null; shape = shape.m_parent)
				pt += (Vector) shape.m_ptAttached;
			return pt;
		}

		public IEnumerable<DiagramPart> GetParts()
		{
			return GetPartsCore().Where(x => x != null);
		}

		/// <summary>
		/// The bounds of the shape's parts and of its children (in this shape's coordinates); empty when it has none.
		/// </summary>
		public Rect GetBounds()
		{
			Rect rect = Rect.Empty;
			foreach (DiagramPart part in GetParts())
				rect.Union(part.GetBounds());
			foreach (DiagramShape child in m_listChildren)
			{
				Rect rectChild = child.GetBounds();
				if (!rectChild.IsEmpty)
				{
					rectChild.Offset((Vector) child.m_ptAttached);
					rect.Union(rectChild);
				}
			}
			return rect;
		}

		/// <summary>
		/// The parts of this shape (not of its children) with a purpose in <paramref name="set"/> and none in
		/// <paramref name="excludeFilter"/> that the point (in this shape's coordinates) hits.
		/// </summary>
		public IEnumerable<PartHitTestResult> HitTest(Point pt, PartPurpose set, HitTestKind kind, PartPurpose excludeFilter)
		{
			foreach (DiagramPart part in GetParts())
			{
				if (!IsPartIncluded(part, set, excludeFilter))
					continue;
				Point? ptHit = part.HitTest(pt, kind);
				if (ptHit.HasValue)
					yield return new PartHitTestResult(part, ptHit.Value);
			}
		}

		/// <summary>
		/// True when one of the shape's parts with a purpose in <paramref name="set"/> crosses the rectangle.
		/// </summary>
		public bool HitTestIntersectsWith(Rect rect, PartPurpose set, HitTestKind kind)
		{
			return GetParts().Any(part => IsPartIncluded(part, set, PartPurpose.None) && part.IntersectsWith(rect, kind));
		}

		public Point GetResizeHandleLocation(int nResizeHandleId)
		{
			return GetResizeHandleLocationCore(nResizeHandleId);
		}

		/// <summary>
		/// Drags a resize handle by the offset; returns how far it actually moved.
		/// </summary>
		public Vector Resize(int nResizeHandleId, Vector vectOffset)
		{
			return Resize(nResizeHandleId, vectOffset, DiagramKey.None);
		}

		public Vector Resize(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown)
		{
			Vector vect = ResizeCore(nResizeHandleId, vectOffset, keysDown);
			RaiseRenderingChanged();
			return vect;
		}

		public void SetWidth(double fWidth)
		{
			SetWidthCore(fWidth);
		}

		public void SetHeight(double fHeight)
		{
			SetHeightCore(fHeight);
		}

		/// <summary>
		/// Reshapes the shape to follow the points the user drew (in this shape's coordinates).
		/// </summary>
		public Vector ConformToDrawing(ReadOnlyCollection<MathPoint> listPoints)
		{
			Vector vect = ConformToDrawingCore(listPoints);
			RaiseRenderingChanged();
			return vect;
		}

		/// <summary>
		/// Applies the style (its non-null values) to the shape.
		/// </summary>
		public void ApplyStyle(DiagramShapeStyleData style)
		{
			m_style.Apply(style);
		}

		public void SetTextDisplayMode(TextDisplayMode mode)
		{
			m_settingsDisplay = new DiagramShapeDisplaySettingsData { TextDisplayMode = mode };
			OnDisplaySettingsChanged();
		}

		public DiagramShapeSnapshot CreateSnapshot()
		{
			DiagramShapeSnapshot snapshot = CreateSnapshotWithoutChildren();
			snapshot.Children = CreateChildrenSnapshots(m_listChildren, x => x.CreateSnapshot()).ToList().AsReadOnly();
			return snapshot;
		}

		public DiagramShapeSnapshot CreateSnapshotWithoutChildren()
		{
			DiagramShapeSnapshot snapshot = CreateSnapshotCore();
			snapshot.Id = m_id;
			snapshot.CreationOptions = m_options;
			snapshot.Style = m_style.ToData();
			snapshot.SupportedStyles = m_supportedStyles;
			snapshot.TextDisplayMode = m_settingsDisplay.TextDisplayMode;
			snapshot.AttachedLocation = m_ptAttached;
			snapshot.MarkupXml = m_strMarkupXml;
			return snapshot;
		}

		/// <summary>
		/// The snapshots of the given children, each made by the function.
		/// </summary>
		public virtual IEnumerable<DiagramShapeSnapshot> CreateChildrenSnapshots(IEnumerable<DiagramShape> seqChildren, Func<DiagramShape, DiagramShapeSnapshot> fnCreateSnapshot)
		{
			return seqChildren.Select(fnCreateSnapshot);
		}

		protected void RaiseRenderingChanged()
		{
			RenderingChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Moves the children attached on the old line to the same fraction of the new line.
		/// </summary>
		protected void ScaleChildrenOnLine(LinePart partOld, LinePart partNew)
		{
			if (partOld == null || partNew == null)
				return;

			ScaleChildrenOnLine(GetChildrenOnLine(partOld), partOld, partNew);
		}

		/// <summary>
		/// Moves the children attached on the old half ellipse to the same place of the new one.
		/// </summary>
		protected void ScaleChildrenOnHalfEllipse(HalfEllipsePart partOld, HalfEllipsePart partNew)
		{
			if (partOld == null || partNew == null)
				return;

			foreach (DiagramShape child in m_listChildren)
			{
				Point ptAP = child.GetActiveAttachmentPointLocationRelativeToParent();
				if (!partOld.HitTest(ptAP, HitTestKind.Equivalence).HasValue)
					continue;

				double fX = partOld.RadiusX == 0 ? 0 : (ptAP.X - partOld.Center.X) / partOld.RadiusX;
				double fY = partOld.RadiusY == 0 ? 0 : (ptAP.Y - partOld.Center.Y) / partOld.RadiusY;
				Point ptNew = new Point(partNew.Center.X + fX * partNew.RadiusX, partNew.Center.Y + fY * partNew.RadiusY);
				child.AttachedLocation += ptNew - ptAP;
			}
		}

		/// <summary>
		/// Moves the shape's origin by the offset while its children stay where they are on the canvas.
		/// </summary>
		protected void ShiftOrigin(Vector vectOffset)
		{
			m_ptAttached += vectOffset;
			foreach (DiagramShape child in m_listChildren)
				child.m_ptAttached -= vectOffset;
		}

		/// <summary>
		/// The children whose active attachment point lies on the line.
		/// </summary>
		protected IEnumerable<DiagramShape> GetChildrenOnLine(LinePart part)
		{
			return m_listChildren.Where(child => part.HitTest(child.GetActiveAttachmentPointLocationRelativeToParent(), HitTestKind.Equivalence).HasValue).ToList();
		}

		/// <summary>
		/// Moves the children attached on the line by the offset.
		/// </summary>
		protected void MoveChildrenOnLine(LinePart part, Vector vectOffset)
		{
			foreach (DiagramShape child in GetChildrenOnLine(part))
				child.AttachedLocation += vectOffset;
		}

		/// <summary>
		/// Adds a hint text (a grey italic text shape the user replaces) whose bottom middle is at the point.
		/// </summary>
		protected TextShape AddHintText(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, string strText, Point pt)
		{
			return AddHintText(style, settingsDisplay, strText, pt, TextAttachmentPoint.BottomMiddle);
		}

		/// <summary>
		/// Adds a hint text whose given attachment point is at the point.
		/// </summary>
		protected TextShape AddHintText(DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, string strText, Point pt, TextAttachmentPoint attachment)
		{
			TextShape shape = TextShape.Create(style, settingsDisplay);
			// Setting the text clears the hint flag, so the flag goes on after it.
			shape.SetText(strText, TextLineKind.Primary);
			shape.IsHintText = true;
			shape.SetActiveAttachmentPoint(shape.GetAttachmentPointId(attachment));
			Adopt(shape, pt);
			return shape;
		}

		/// <summary>
		/// Moves the given children, attached on the old line, to the same fraction of the new line.
		/// </summary>
		protected void ScaleChildrenOnLine(IEnumerable<DiagramShape> seqChildren, LinePart partOld, LinePart partNew)
		{
			foreach (DiagramShape child in seqChildren.ToList())
			{
				Point ptAP = child.GetActiveAttachmentPointLocationRelativeToParent();
				Vector vectOld = partOld.End - partOld.Start;
				double fRatio = vectOld.LengthSquared == 0 ? 0 : Vector.Multiply(ptAP - partOld.Start, vectOld) / vectOld.LengthSquared;
				Point ptNew = partNew.Start + (partNew.End - partNew.Start) * fRatio;
				child.AttachedLocation += ptNew - ptAP;
			}
		}

		protected virtual void OnStyleChanged()
		{
			RaiseRenderingChanged();
		}

		protected virtual void OnDisplaySettingsChanged()
		{
			RaiseRenderingChanged();
		}

		protected abstract int? GetDefaultAttachmentPointIdCore();

		protected abstract int? GetActiveAttachmentPointIdCore();

		protected abstract IEnumerable<AttachmentPoint> GetAttachmentPointsCore();

		protected abstract IEnumerable<DiagramPart> GetPartsCore();

		protected abstract Point GetResizeHandleLocationCore(int nResizeHandleId);

		protected abstract Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown);

		protected abstract void SetActiveAttachmentPointCore(int? nAttachmentPointId);

		protected abstract void SetWidthCore(double fWidth);

		protected abstract void SetHeightCore(double fHeight);

		/// <summary>
		/// Without an override a drawing changes nothing.
		/// </summary>
		protected virtual Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints)
		{
			return new Vector();
		}

		protected abstract DiagramShapeSnapshot CreateSnapshotCore();

		static bool IsPartIncluded(DiagramPart part, PartPurpose set, PartPurpose excludeFilter)
		{
			return (part.Purpose & set) != 0 && (part.Purpose & excludeFilter) == 0;
		}

		Guid m_id;
		DiagramShape m_parent;
		Point m_ptAttached;
		string m_strMarkupXml;
		DiagramShapeDisplaySettingsData m_settingsDisplay;
		readonly DiagramShapeCreationOptions m_options;
		readonly DiagramShapeStyle m_style;
		readonly SupportedShapeStyles m_supportedStyles;
		readonly List<DiagramShape> m_listChildren;
	}
}
