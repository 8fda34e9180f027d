using System;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// The modifier keys held down while a shape is resized.
	/// </summary>
	[Flags]
	public enum DiagramKey
	{
		None = 0,
		Shift = 1
	}

	/// <summary>
	/// What a hit test is used for; each kind has its own tolerance (<see cref="HitTestUtility.GetEpsilon"/>).
	/// </summary>
	public enum HitTestKind
	{
		Equivalence,
		Attachment,
		Drawing,
		Import,
		Nearby,
		Selection
	}

	/// <summary>
	/// The two lines of text a text shape holds.
	/// </summary>
	public enum TextLineKind
	{
		Primary,
		Alternate
	}

	/// <summary>
	/// Options a shape is created with.
	/// </summary>
	[Flags]
	public enum DiagramShapeCreationOptions
	{
		None = 0,
		HintText = 1,
		RightToLeft = 2,
		ResizeOnCreate = 4
	}

	/// <summary>
	/// The styles a shape lets the user change.
	/// </summary>
	[Flags]
	public enum SupportedShapeStyles
	{
		None = 0,
		StandardLines = 1,
		LineEndCap = 2,
		Text = 4
	}

	/// <summary>
	/// The side of a shape.
	/// </summary>
	public enum DiagramSideKind
	{
		None,
		Left,
		Top,
		Right,
		Bottom
	}

	/// <summary>
	/// Contains methods for working with <see cref="DiagramSideKind"/> values.
	/// </summary>
	public static class SideKindUtility
	{
		public static bool IsHorizontal(DiagramSideKind kind)
		{
			return kind == DiagramSideKind.Top || kind == DiagramSideKind.Bottom;
		}

		public static bool IsVertical(DiagramSideKind kind)
		{
			return kind == DiagramSideKind.Left || kind == DiagramSideKind.Right;
		}
	}

	/// <summary>
	/// The end caps of a line.
	/// </summary>
	public enum LineEndCapKind
	{
		Line,
		Arrow,
		DoubleArrow
	}

	/// <summary>
	/// The dash style of a line.
	/// </summary>
	public enum LineStyleKind
	{
		Solid,
		Dash,
		Dot
	}

	/// <summary>
	/// The direction a shape opens toward.
	/// </summary>
	public enum ShapeDirection
	{
		Left,
		Up,
		Right,
		Down
	}

	/// <summary>
	/// Where a text attachment point sits on the text's bounds.
	/// </summary>
	public enum TextAttachmentPoint
	{
		TopLeft,
		TopMiddle,
		TopRight,
		CenterLeft,
		CenterMiddle,
		CenterRight,
		BottomLeft,
		BottomMiddle,
		BottomRight
	}
}

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
	/// <summary>
	/// The kinds of arc shapes.
	/// </summary>
	public enum ArcShapeMode
	{
		Ellipse,
		Top,
		Bottom,
		Left,
		Right
	}

	/// <summary>
	/// The separators a line-and-separator shape draws.
	/// </summary>
	public enum LineAndSeparatorKind
	{
		SubjectPredicate,
		DirectObject,
		IndirectObject,
		PredicateNominative,
		PredicateAdjective,
		Infinitive
	}

	/// <summary>
	/// The slant kinds of a modifier.
	/// </summary>
	public enum ModifierShapeKind
	{
		Simple,
		Partial,
		Predicate
	}

	/// <summary>
	/// Whether a modifier carries an object line.
	/// </summary>
	public enum ModifierShapeMode
	{
		ModifierOnly,
		ModifierAndObject
	}

	/// <summary>
	/// The outlines a rectangle shape draws.
	/// </summary>
	public enum RectangleShapeMode
	{
		Box,
		LeftBracket,
		RightBracket,
		LeftGoalpost,
		RightGoalpost,
		TopGoalpost
	}

	/// <summary>
	/// Whether a text shape stands alone or belongs to a wrapping column.
	/// </summary>
	public enum TextShapeMode
	{
		Normal,
		WrappingColumn
	}
}

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts
{
	/// <summary>
	/// What a diagram part is for: drawn content, the shape's structure, selection outlines and handles.
	/// </summary>
	[Flags]
	public enum PartPurpose
	{
		None = 0,
		Content = 1,
		Structure = 2,
		Selection = 4,
		ResizeHandle = 8,
		AttachmentHandle = 16,
		HorizontalAlignmentCenter = 32,
		NotAttachable = 64,
		NotRenderable = 128
	}
}
