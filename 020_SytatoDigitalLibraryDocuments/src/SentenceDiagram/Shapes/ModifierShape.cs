/*
 * Defines a sentence-diagram modifier shape: a slanted line from the shape's origin to a corner,
 * then a horizontal baseline from that corner to an end point. In modifier-and-object mode it also
 * has a short vertical separator on the baseline. The slant angle comes from the kind and the
 * reading direction, and GetCorner turns that angle plus the current height into the corner's x
 * offset. Handle moves change the ResizePoint objects, after which UpdateParts rebuilds the cached
 * line parts from them. CreateComposedShape recognizes hand-drawn lines, or an existing modifier
 * plus a line, and builds a sized shape; snapshots store the angle, and the kind is recovered from
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;
using Sytato.Utility;
using Sytato.Utility.IfNotNull;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes {

	/// <summary>
	/// Local coordinates put the slant's top and the single attachment point at the origin; the
	/// baseline lies at the y of m_resizePoint, which is the shape's height.
	/// </summary>
	public sealed class ModifierShape : DiagramShape {

		// We use the following MathLib coordinate system (x = right, y = up), where zero angle is up along the positive y-axis.
		// Include here, the dictionaries for the angles for each of the different modifier shapes.	
		private static readonly ReadOnlyDictionary<ModifierShapeKind, double> s_dictKindAngles =
			new Dictionary<ModifierShapeKind, double> {
				{ ModifierShapeKind.Simple, 236 },
				{ ModifierShapeKind.Partial, 270 },
				{ ModifierShapeKind.Predicate, 304 },
			}.AsReadOnly();
		// Angles are the mirror image reflection along the y-axis for right to left reading languages (i.e. Hebrew or Arabic)
		private static readonly ReadOnlyDictionary<ModifierShapeKind, double> s_dictKindAnglesRightToLeft =
			new Dictionary<ModifierShapeKind, double> {
				{ ModifierShapeKind.Simple, 304 },
				{ ModifierShapeKind.Partial, 270 },
				{ ModifierShapeKind.Predicate, 236 },
			}.AsReadOnly();
		/// <summary>
		/// Serves as the minimum height, as the minimum gap kept between the corner, the separator
		/// and the baseline end, and as the length of the separator tick.
		/// </summary>
		private const double c_fSeparatorHeight = 20;

		/// <summary>
		/// Initial height and baseline length of a new modifier-only shape; modifier-and-object
		/// shapes start with a 200-long baseline instead.
		/// </summary>
		private const double c_fDefaultHeight = 40;
		private const double c_fDefaultLength = 100;

		private readonly ModifierShapeKind m_kind;
		private readonly ModifierShapeMode m_mode;
		/// <summary>
		/// Slant angle taken from the kind's table entry for the reading direction; only this
		/// angle, not the kind, is written to snapshots.
		/// </summary>
		private readonly double m_fAngle;
		/// <summary>
		/// m_resizePoint is the baseline's far end and m_resizePointCorner is the slant/baseline
		/// corner; m_resizePointSeparator is null in modifier-only mode.
		/// </summary>
		private readonly ResizePoint m_resizePoint;
		private readonly ResizePoint m_resizePointSeparator;
		private readonly ResizePoint m_resizePointCorner;
		private readonly AttachmentPoint m_attachment;
		/// <summary>
		/// Cached copies rebuilt by UpdateParts after every point move; m_partSeparator is only
		/// assigned in modifier-and-object mode.
		/// </summary>
		private LinePart m_partToCorner;
		private LinePart m_partBaseline;
		private LinePart m_partSeparator;

		/// <summary>
		/// One registration for each pairing of the three kinds with the two modes, each calling
		/// the private constructor with that kind and mode.
		/// </summary>
		public static readonly DiagramShapeKind SimpleModifierShapeKind =
			new DiagramShapeKind("SimpleModifier", true, (options, style, settings) => new ModifierShape(options, style, settings, ModifierShapeKind.Simple, ModifierShapeMode.ModifierOnly));

		public static readonly DiagramShapeKind SimpleModifierWithObjectShapeKind = new DiagramShapeKind("SimpleModifierWithObject", true,
				(options, style, settings) => new ModifierShape(options, style, settings, ModifierShapeKind.Simple, ModifierShapeMode.ModifierAndObject));

		public static readonly DiagramShapeKind PartialModifierShapeKind = new DiagramShapeKind("PartialModifier", true,
				(options, style, settings) => new ModifierShape(options, style, settings, ModifierShapeKind.Partial, ModifierShapeMode.ModifierOnly));

		public static readonly DiagramShapeKind PartialModifierWithObjectShapeKind = new DiagramShapeKind("PartialModifierWithObject", true,
			(options, style, settings) => new ModifierShape(options, style, settings, ModifierShapeKind.Partial, ModifierShapeMode.ModifierAndObject));

		public static readonly DiagramShapeKind PredicateModifierShapeKind = new DiagramShapeKind("PredicateModifier", true, (options, style, settings) =>
			new ModifierShape(options, style, settings, ModifierShapeKind.Predicate, ModifierShapeMode.ModifierOnly));

		public static readonly DiagramShapeKind PredicateModifierWithObjectShapeKind = new DiagramShapeKind("PredicateModifierWithObject", true,
			(options, style, settings) => new ModifierShape(options, style, settings, ModifierShapeKind.Predicate, ModifierShapeMode.ModifierAndObject));

		//if given a drawing of a modifier and, optionally, a line that modifies can compose a modifier shape.
		public static ShapeCompositionResult CreateComposedShape(ReadOnlyDictionary<DiagramShape, ReadOnlyCollection<DiagramPart>> dictAbsoluteParts, bool bRightToLeft, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay) {
			ShapeCompositionResult result = null;
			bool fHit = false;

			ModifierShapeKind kind = ModifierShapeKind.Simple;
			ModifierShapeMode mode = ModifierShapeMode.ModifierOnly;
			Point ptTop = new Point();
			Point ptBottom = new Point();
			Point ptLeft = new Point();
			// A further drawn line that meets the corner; when present and at a valid angle, it
			// turns the result into modifier-and-object mode.
			LinePart partContainingLineAngle = null;
			//scenario 1: drawing an modifier and the line that modifies.
			if (dictAbsoluteParts.Keys.All(shape => shape is LineShape)) {
				if (dictAbsoluteParts.Count == 2 || dictAbsoluteParts.Count == 3) { // allows bottom of modifier to not necessarily touch line
					// Takes the first line part of each drawn shape; the horizontal one is treated
					// as the baseline, and the rest are candidates for the slant or the object
					// line.
					var listLineParts = dictAbsoluteParts.Select(pair => pair.Value.OfType<LinePart>().First()).ToList();
					LinePart horzLine = listLineParts.FirstOrDefault(line => line.IsHorizontal);
					if (horzLine != null) {
						listLineParts.Remove(horzLine);
						// The corner is the baseline end at the reading start: the left end for
						// left-to-right, the right end otherwise; ptLeft receives the opposite,
						// far end.
						if (!bRightToLeft) {
							ptBottom = horzLine.Left;
							ptLeft = horzLine.Right;
						}
						else {
							ptBottom = horzLine.Right;
							ptLeft = horzLine.Left;
						}
						foreach (LinePart part in listLineParts) {
							double? fAngleToModifier = null;
							// Only a line with an endpoint at the corner can be the slant; any
							// other line yields no angle and is passed over.
							if (ShapeCompositionUtility.AreEquivalent(part.Start, ptBottom) || ShapeCompositionUtility.AreEquivalent(part.End, ptBottom)) {
								fAngleToModifier = ShapeCompositionUtility.ComputeVerticallyAttachedEndpointsAngle(part, ptBottom.Y);
							}
							if (fAngleToModifier.HasValue) {
								double fAngle = fAngleToModifier.Value;
								ptTop = part.Top;
								ReadOnlyDictionary<ModifierShapeKind, double> dictKind = !bRightToLeft ? s_dictKindAngles : s_dictKindAnglesRightToLeft;
								// For left-to-right the mirrored angles are simple 56, partial 90
								// and predicate 124, giving boundaries 73 and 107, so 60 is
								// simple, 90 partial and 120 predicate. For right-to-left, simple
								// and predicate swap, making fBoundaryPartial 107 and
								// fBoundaryPredicate 73, hence the separate branch below.
								double fPartial = Mirror(dictKind[ModifierShapeKind.Partial]);
								double fSimple = Mirror(dictKind[ModifierShapeKind.Simple]);
								double fPredicate = Mirror(dictKind[ModifierShapeKind.Predicate]);
								double fBoundaryPartial = 90 - (fPartial - fSimple) / 2;
								double fBoundaryPredicate = 90 + (fPredicate -fPartial) / 2;
								ModifierShapeKind? kindFound = null;

								if (!bRightToLeft) {
									// Check for Partial
									if (fAngle >= fBoundaryPartial && fAngle <= fBoundaryPredicate) {
										kindFound = ModifierShapeKind.Partial;
									}
									// Check for Simple
									else if (fAngle < fBoundaryPartial && fAngle > 0) {
										kindFound = ModifierShapeKind.Simple;
									}
									// Check for Predicate
									else if (fAngle > fBoundaryPredicate && fAngle < 180) {
										kindFound = ModifierShapeKind.Predicate;
									}
								}
								else {
									// Check for Partial
									if (fAngle >= fBoundaryPredicate && fAngle <= fBoundaryPartial) {
										kindFound = ModifierShapeKind.Partial;
									}
									// Check for Predicate
									else if (fAngle < fBoundaryPredicate && fAngle > 0) {
										kindFound = ModifierShapeKind.Predicate;
									}
									// Check for Simple
									else if (fAngle > fBoundaryPartial && fAngle < 180) {
										kindFound = ModifierShapeKind.Simple;
									}
								}
								// Removing the matched slant leaves at most one line, and only
								// when three shapes were drawn; that line becomes the candidate
								// object line.
								if (kindFound.HasValue) {
									kind = kindFound.Value;
									listLineParts.Remove(part);
									partContainingLineAngle = listLineParts.FirstOrDefault();
									fHit = true;
									break; // Already found intersecting part.
								}

							}
						}
					}
				}
			}
			//scenario #2, the new shape is a modifier on top of a modifier object that allows you to insert a modifier object.
			else if (dictAbsoluteParts.Keys.All(shape => shape is ModifierShape || shape is LineShape) &&
				dictAbsoluteParts.Keys.OfType<ModifierShape>().Count() == 1 &&
				dictAbsoluteParts.Keys.OfType<ModifierShape>().First().m_mode == ModifierShapeMode.ModifierOnly &&
				dictAbsoluteParts.Keys.OfType<ModifierShape>().First().IsRightToLeft == bRightToLeft) {
				// Accepts the modifier alone or together with one drawn line; the modifier's
				// cached local parts are mapped to absolute coordinates so they can be compared
				// with drawn parts.
				if (dictAbsoluteParts.Count == 1 || dictAbsoluteParts.Count == 2) {
					var modifierShape = dictAbsoluteParts.Keys.OfType<ModifierShape>().First();
					LinePart lineBaseline = (LinePart)modifierShape.m_partBaseline.ToAbsoluteCoordinates(modifierShape.GetAbsolutePoint);
					LinePart lineToCorner = (LinePart)modifierShape.m_partToCorner.ToAbsoluteCoordinates(modifierShape.GetAbsolutePoint);
					kind = modifierShape.m_kind;
					ptTop = lineToCorner.Top;
					ptBottom = lineToCorner.Bottom;
					if (!bRightToLeft) {
						ptLeft = lineBaseline.Right;
					}
					else {
						ptLeft = lineBaseline.Left;
					}
					//if the other part is connected to the modifier the user can insert another modifier to the right.
					partContainingLineAngle = dictAbsoluteParts.FirstOrDefault(pair => pair.Key is LineShape).Value.EmptyIfNull().OfType<LinePart>().FirstOrDefault();
					fHit = true;
				}
			}
			//hit test for #2
			if (fHit) {
				mode = ModifierShapeMode.ModifierOnly;
				//check if we're dealing with a modifier line coming off at an angle to detect if we have to insert an object.
				if (partContainingLineAngle != null) {
					// The object line must also meet the corner. The test below accepts angles
					// strictly between 0 and 180, such as 45 or 135; an angle of 0 or 180, or no
					// angle at all, cancels the whole composition.
					double? fAngle = ShapeCompositionUtility.ComputeVerticallyAttachedEndpointsAngle(partContainingLineAngle, ptBottom.Y);
					fHit = fAngle.HasValue;
					if (fHit) {
						fHit = Math.Abs(fAngle.Value - 90) < 90;//must be an upper bound of 90 degrees or it would be considered a user error to try and do this
						if (fHit) {
							mode = ModifierShapeMode.ModifierAndObject;
						}
					}
				}
			}
			//if we have hit the creation of a modifier create it.
			if (fHit) {
				// Right-to-left adds that flag; HintText is always requested, so the constructor
				// adds the hint labels.
				var drawing = new ModifierShape(bRightToLeft ? DiagramShapeCreationOptions.HintText | DiagramShapeCreationOptions.RightToLeft : DiagramShapeCreationOptions.HintText,
					style, settingsDisplay, kind, mode);
				// Height must be set before width: changing the height moves the corner to keep
				// the slant angle, and SetWidthCore measures the width from the corner's current
				// x. The width spans from the slant's leftmost point to the baseline's far end and
				// is negative for right-to-left.
				drawing.SetHeight(ptLeft.Y - ptTop.Y);
				if (!bRightToLeft) {
					drawing.SetWidth(ptLeft.X - Math.Min(ptBottom.X, ptTop.X));
				}
				else {
					drawing.SetWidth(ptLeft.X - Math.Max(ptBottom.X, ptTop.X));
				}
				// The shape's local origin is the slant's top, which is why ptTop accompanies it.
				result = new ShapeCompositionResult(drawing, ptTop);
			}
			return result;
		}

		/// <summary>
		/// The only attachment point, whose handle sits at the origin (see GetPartsCore), serves as
		/// both the default and the active point.
		/// </summary>
		protected override int? GetDefaultAttachmentPointIdCore() { return m_attachment.Id; }
		protected override int? GetActiveAttachmentPointIdCore() { return m_attachment.Id; }

		protected override IEnumerable<AttachmentPoint> GetAttachmentPointsCore() {
			yield return m_attachment;
		}

		/// <summary>
		/// Handle parts are created anew on each enumeration from the current point locations,
		/// while the line parts come from UpdateParts' cache.
		/// </summary>
		protected override IEnumerable<DiagramPart> GetPartsCore() {
			yield return m_partToCorner;
			yield return m_partBaseline;
			if (m_mode == ModifierShapeMode.ModifierAndObject) {
				yield return m_partSeparator;
				yield return new ResizeHandlePart(m_resizePointSeparator.Id, m_resizePointSeparator.CurrentLocation);
			}
			yield return new ResizeHandlePart(m_resizePoint.Id, m_resizePoint.CurrentLocation);
			yield return new ResizeHandlePart(m_resizePointCorner.Id, m_resizePointCorner.CurrentLocation);
			yield return new AttachmentHandlePart(m_attachment.Id, new Point());
		}

		protected override Point GetResizeHandleLocationCore(int nResizeHandleId) {
			if (nResizeHandleId == m_resizePoint.Id) { return m_resizePoint.CurrentLocation; }
			else if (nResizeHandleId == m_resizePointCorner.Id) { return m_resizePointCorner.CurrentLocation; }
			else if (nResizeHandleId == m_resizePointSeparator.Id) { return m_resizePointSeparator.CurrentLocation; }
			else throw new InvalidOperationException();
		}

		/// <summary>
		/// The corner handle ignores offset.X: the corner's x always follows from the angle, and
		/// the end shifts with it so the baseline keeps its length. The end handle moves freely in
		/// x. Both handles change the height.
		/// </summary>
		protected override Vector ResizeCore(int nResizeHandleId, Vector vectOffset, DiagramKey keysDown) {
			Vector result = new Vector();
			// The previous parts are kept because UpdateParts replaces them, and children placed
			// on them must then be shifted or scaled.
			LinePart partBaselinePrev = m_partBaseline;
			LinePart partSeparatorPrev = m_partSeparator;
			if (nResizeHandleId == m_resizePointCorner.Id) {
				result = ResizeBaseline(vectOffset, false);
			} else if (nResizeHandleId == m_resizePoint.Id) {
				result = ResizeBaseline(vectOffset, true);
			} else if (m_resizePointSeparator != null && nResizeHandleId == m_resizePointSeparator.Id) {
				// The separator is clamped so it stays at least c_fSeparatorHeight from both the
				// corner and the baseline end, in either reading direction.
				double fCorner = GetCorner(m_resizePoint.CurrentLocation.Y);
				var resizePointSeparatorLocation = m_resizePointSeparator.CurrentLocation;
				// Example, left-to-right simple at height 40: the corner is at about -27 and the
				// end at 73, so the separator's x is clamped to roughly -7 through 53.
				double x = resizePointSeparatorLocation.X + vectOffset.X;
				if (!IsRightToLeft) {
					x = Math.Max(x, fCorner + c_fSeparatorHeight);
					x = Math.Min(x, m_resizePoint.CurrentLocation.X - c_fSeparatorHeight);
				}
				else {
					x = Math.Min(x, fCorner - c_fSeparatorHeight);
					x = Math.Max(x, m_resizePoint.CurrentLocation.X + c_fSeparatorHeight);
				}
				result = m_resizePointSeparator.MoveTo(new Point(x, m_resizePoint.CurrentLocation.Y));
			}

			// Rebuilding the parts first makes m_partBaseline.Start reflect the corner's new
			// position.
			UpdateParts();

			// This is how far the corner moved (zero after a separator drag); shifting the
			// separator by the same amount keeps its distance from the corner, and the parts are
			// then rebuilt again.
			Vector vectOffsetBaseline = m_partBaseline.Start - partBaselinePrev.Start;
			if (m_resizePointSeparator != null) {
				m_resizePointSeparator.Move(vectOffsetBaseline);
				UpdateParts();
			}
			// Children on the old baseline move by the corner's offset, and children on the old
			// separator are handed both the old and the new separator lines.
			MoveChildrenOnLine(partBaselinePrev, vectOffsetBaseline);
			if (m_resizePointSeparator != null) { ScaleChildrenOnLine(partSeparatorPrev, m_partSeparator); }
			return result;
		}

		protected override void SetActiveAttachmentPointCore(int? nAttachmentPointId) { } // No attachment point state to keep track of.

		/// <summary>
		/// Width is measured from the leftmost of origin and corner (the rightmost for
		/// right-to-left) to the end. Example: with the corner at -27 and a width of 150, the end
		/// moves to x 123. For right-to-left, fWidth is negative and the end lands at that start
		/// plus fWidth.
		/// </summary>
		protected override void SetWidthCore(double fWidth) {
			double fMinX = !IsRightToLeft ? Math.Min(m_resizePointCorner.CurrentLocation.X, 0) : Math.Max(m_resizePointCorner.CurrentLocation.X, 0);
			Resize(m_resizePoint.Id, new Vector(fMinX + fWidth - m_resizePoint.CurrentLocation.X, 0));
		}

		/// <summary>
		/// Resizes through the end handle so that its y becomes fHeight, with x offset zero.
		/// </summary>
		protected override void SetHeightCore(double fHeight) {
			Resize(m_resizePoint.Id, new Vector(0, fHeight - m_resizePoint.CurrentLocation.Y));
		}

		/// <summary>
		/// Only the stroke's first and last points count, so the list must not be empty. The end
		/// handle is placed at end minus start relative to the origin; for example, a stroke from
		/// (10,10) to (110,50) targets (100,40).
		/// </summary>
		protected override Vector ConformToDrawingCore(ReadOnlyCollection<MathPoint> listPoints) {
			Point ptStart = listPoints[0].ToPoint(), ptEnd = listPoints[listPoints.Count - 1].ToPoint();
			Resize(m_resizePoint.Id, ptEnd - ptStart - (Vector)m_resizePoint.CurrentLocation);
			return new Vector();
		}

		/// <summary>
		/// The kind is not stored; the snapshot constructor looks it up again from the angle.
		/// </summary>
		protected override DiagramShapeSnapshot CreateSnapshotCore() {
			return new ModifierShapeSnapshot() {
				Angle = m_fAngle,
				Attachment = m_attachment.CreateSnapshot(),
				Mode = m_mode,
				ResizePoint = m_resizePoint.IfNotNull(x => x.CreateSnapshot()),
				ResizePointCorner = m_resizePointCorner.IfNotNull(x => x.CreateSnapshot()),
				ResizePointSeparator = m_resizePointSeparator.IfNotNull(x => x.CreateSnapshot())
			};
		}

		internal ModifierShape(ModifierShapeSnapshot snapshot) : base(snapshot) {
			m_attachment = snapshot.Attachment.CreateAttachment();
			m_fAngle = snapshot.Angle;
			// Matches the stored angle exactly against the table for this shape's direction;
			// IsRightToLeft is read after base(snapshot) has run.
			m_kind = (IsRightToLeft ? s_dictKindAnglesRightToLeft : s_dictKindAngles).FirstOrDefault(pair => pair.Value == m_fAngle).Key;
			m_mode = snapshot.Mode;
			m_resizePoint = snapshot.ResizePoint.IfNotNull(x => x.CreateResizePoint());
			m_resizePointCorner = snapshot.ResizePointCorner.IfNotNull(x => x.CreateResizePoint());
			m_resizePointSeparator = snapshot.ResizePointSeparator.IfNotNull(x => x.CreateResizePoint());
			// Line parts are not part of the snapshot, so they are rebuilt from the restored
			// points.
			UpdateParts();
		}

		private ModifierShape(DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settingsDisplay, ModifierShapeKind kind, ModifierShapeMode mode) : base(options, style, SupportedShapeStyles.StandardLines, settingsDisplay) {
			m_kind = kind;
			m_mode = mode;
			m_fAngle = IsRightToLeft ? s_dictKindAnglesRightToLeft[kind] : s_dictKindAngles[kind];
			// Despite its name, y holds the corner's x offset at the default height: about -27 for
			// a left-to-right simple modifier, 0 for partial and about +27 for predicate.
			double y = GetCorner(c_fDefaultHeight);
			double width, center;
			// With an object, the baseline is 200 long and the separator sits at its midpoint;
			// without one, center spans the whole 100-long baseline so the hint below lands
			// halfway along it.
			if (m_mode == ModifierShapeMode.ModifierAndObject) {
				width = 200;
				center = width / 2;
				double fCenter = IsRightToLeft ? y - center : y + center;
				m_resizePointSeparator = new ResizePoint(new Point(fCenter, c_fDefaultHeight));
			}
			else {
				width = c_fDefaultLength;
				center = width;
				m_resizePointSeparator = null;
			}
			m_resizePointCorner = new ResizePoint(new Point(y, c_fDefaultHeight));
			double x = IsRightToLeft ? y - width : y + width;
			m_resizePoint = new ResizePoint(new Point(x, c_fDefaultHeight));

			m_attachment = new AttachmentPoint();

			// Each hint is centered on its segment: the modifier hint at the corner plus half of
			// center, and the object hint at the separator plus the same offset, about 23 and 123
			// for a left-to-right simple modifier with object.
			if (options.HasFlag(DiagramShapeCreationOptions.HintText)) {
				double fHintTextOffset = center / 2;
				double fHintTextX = IsRightToLeft ? y - fHintTextOffset : y + fHintTextOffset;
				AddHintText(style, settingsDisplay, OurResources.SentenceDiagramModifierHintText, new Point(fHintTextX, c_fDefaultHeight));
				if (m_mode == ModifierShapeMode.ModifierAndObject) {
					double fObjectHintTextX = !IsRightToLeft ? m_resizePointSeparator.CurrentLocation.X + fHintTextOffset : m_resizePointSeparator.CurrentLocation.X - fHintTextOffset;
					AddHintText(style, settingsDisplay, OurResources.SentenceDiagramObjectHintText, new Point(fObjectHintTextX, c_fDefaultHeight));
				}
			}
			UpdateParts();
		} // constructor

		/// <summary>
		/// The slant runs from the origin to the corner and the baseline from the corner to the
		/// end; the separator is a 20-long tick rising from the baseline toward the origin's y.
		/// </summary>
		private void UpdateParts() {
			var ptResizePoint = m_resizePoint.CurrentLocation;
			var y = ptResizePoint.Y;
			var ptCorner = m_resizePointCorner.CurrentLocation;
			m_partToCorner = new LinePart(PartPurpose.Content, new Point(), ptCorner);
			m_partBaseline = new LinePart(PartPurpose.Content, ptCorner, m_resizePoint.CurrentLocation);
			if (m_mode == ModifierShapeMode.ModifierAndObject) {
				var x = m_resizePointSeparator.CurrentLocation.X;
				m_partSeparator = new LinePart(PartPurpose.Content, new Point(x, y), new Point(x, y - c_fSeparatorHeight));
			}
		} // UpdateParts

		/// <summary>
		/// The new y is floored at c_fSeparatorHeight and the corner moves to GetCorner of that y.
		/// The end follows offset.X or shifts with the corner, and is then kept at least
		/// c_fSeparatorHeight beyond the corner. Example, left-to-right simple at height 40 dragged
		/// up by 30: y floors to 20 and the corner goes from about -27 to -13.5. Returns the MoveTo
		/// result of whichever point the caller dragged.
		/// </summary>
		private Vector ResizeBaseline(Vector offset, bool bResizeX) {
			var y = Math.Max(c_fSeparatorHeight, m_resizePoint.CurrentLocation.Y + offset.Y);

			var fCornerNow = GetCorner(m_resizePoint.CurrentLocation.Y);
			var fCornerNext = GetCorner(y);
			var fCornerDelta = fCornerNext - fCornerNow;

			var x = m_resizePoint.CurrentLocation.X;
			double fNextX = bResizeX ? x + offset.X : x + fCornerDelta;
			if (IsRightToLeft) {
				fNextX = Math.Min(fCornerNext - c_fSeparatorHeight, fNextX);
			}
			else {
				fNextX = Math.Max(fCornerNext + c_fSeparatorHeight, fNextX);
			}
			Vector vectResult = m_resizePointCorner.MoveTo(new Point(fCornerNext, y)),
				vectResultBaseline = m_resizePoint.MoveTo(new Point(fNextX, y));

			return bResizeX ? vectResultBaseline : vectResult;
		} // ResizeBaseline

		/// <summary>
		/// Returns the corner's signed x at depth |fY| along the slant, solved as a right triangle
		/// with |fY| as the vertical leg. 236 gives -|fY|·tan 34, 270 gives 0, and 304 gives
		/// +|fY|·tan 34, about ±27 at a depth of 40.
		/// </summary>
		private double GetCorner(double fY) {
			Verify.IsTrue(m_fAngle >= 0 && m_fAngle < 360);
			if (m_fAngle < 90) {
				return ComputeAngleSideAngle(90 - m_fAngle, Math.Abs(fY), 90);
			}
			if (m_fAngle < 180) {
				return -ComputeAngleSideAngle(m_fAngle - 90, Math.Abs(fY), 90);
			}
			if (m_fAngle < 270) {
				return -ComputeAngleSideAngle(90 - (m_fAngle - 180), Math.Abs(fY), 90);
			}
			return ComputeAngleSideAngle(m_fAngle - 270, Math.Abs(fY), 90);
		}

		/// <summary>
		/// Maps the stored angles 236, 270 and 304 to 56, 90 and 124, the range that
		/// CreateComposedShape compares drawn angles against.
		/// </summary>
		private static double Mirror(double fAngle) {
			return fAngle - 180;
		}

		/// <summary>
		/// Law of sines: returns the side opposite fAngleB from fSideA, which lies opposite the
		/// third angle 180 - fAngleB - fAngleC. With fAngleC at 90 this is fSideA·tan(fAngleB),
		/// e.g. 40·tan 34 ≈ 27.
		/// </summary>
		private static double ComputeAngleSideAngle(double fAngleB, double fSideA, double fAngleC) { return fSideA * Math.Sin(MathUtility.DegreesToRadians(fAngleB)) / Math.Sin(MathUtility.DegreesToRadians(180 - (fAngleC + fAngleB))); }

	} // ModifierShape
} // namespace
