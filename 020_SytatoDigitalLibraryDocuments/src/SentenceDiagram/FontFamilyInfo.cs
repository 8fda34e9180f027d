using System;
using System.Windows;
using Sytato.DigitalLibrary.Documents.SentenceDiagram.Parts;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram
{
	/// <summary>
	/// Names a font family by its base URI and family name (the two parts a WPF font family is built from).
	/// Two infos are equal when both parts are.
	/// </summary>
	public sealed class FontFamilyInfo : IEquatable<FontFamilyInfo>
	{
		public FontFamilyInfo(string strBaseUri, string strName)
		{
			BaseUri = strBaseUri;
			Name = strName;
		}

		public string BaseUri { get; }

		public string Name { get; }

		/// <summary>
		/// The WPF font family: from the base URI's embedded fonts, or (without a base URI) the installed one.
		/// </summary>
		public System.Windows.Media.FontFamily FontFamily
		{
			get
			{
				return BaseUri != null ? FontFamilySource.Instance.CreateFromUriAndName(BaseUri, Name) : FontFamilySource.Instance.FindSystemFontOrDefaultByTitle(Name);
			}
		}

		public bool Equals(FontFamilyInfo other)
		{
			return other != null && BaseUri == other.BaseUri && Name == other.Name;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as FontFamilyInfo);
		}

		public override int GetHashCode()
		{
			return (BaseUri ?? "").GetHashCode() ^ (Name ?? "").GetHashCode();
		}
	}

	/// <summary>
	/// The display settings shapes are drawn with (which lines of text show).
	/// </summary>
	public sealed class DiagramShapeDisplaySettingsData
	{
		/// <summary>
		/// The built-in settings: primary text only.
		/// </summary>
		public static DiagramShapeDisplaySettingsData Default
		{
			get { return new DiagramShapeDisplaySettingsData { TextDisplayMode = TextDisplayMode.PrimaryOnly }; }
		}

		public TextDisplayMode TextDisplayMode { get; set; }
	}

	/// <summary>
	/// A kind of shape the user can draw: its name, whether it attaches under a line, and how it is created.
	/// </summary>
	public sealed class DiagramShapeKind
	{
		public DiagramShapeKind(string strName, bool bIsModifier, Func<DiagramShapeCreationOptions, DiagramShapeStyleData, DiagramShapeDisplaySettingsData, DiagramShape> fnCreate)
		{
			Name = strName;
			IsModifier = bIsModifier;
			m_fnCreate = fnCreate;
		}

		public string Name { get; }

		public bool IsModifier { get; }

		public DiagramShape Create(DiagramShapeCreationOptions options, DiagramShapeStyleData style, DiagramShapeDisplaySettingsData settings)
		{
			return m_fnCreate(options, style, settings);
		}

		readonly Func<DiagramShapeCreationOptions, DiagramShapeStyleData, DiagramShapeDisplaySettingsData, DiagramShape> m_fnCreate;
	}

	/// <summary>
	/// A shape composed from the shapes a user drew, with where it is to be attached.
	/// </summary>
	public sealed class ShapeCompositionResult
	{
		public ShapeCompositionResult(DiagramShape shape, Point ptAttached)
		{
			Shape = shape;
			AttachedLocation = ptAttached;
		}

		public DiagramShape Shape { get; }

		public Point AttachedLocation { get; }
	}

	/// <summary>
	/// A part of a shape hit by a point, with the point on the part that was hit.
	/// </summary>
	public sealed class PartHitTestResult
	{
		public PartHitTestResult(DiagramPart part, Point ptHit)
		{
			Part = part;
			HitPoint = ptHit;
		}

		public DiagramPart Part { get; }

		public Point HitPoint { get; }
	}

	/// <summary>
	/// A shape and the part of it a hit test found.
	/// </summary>
	public sealed class ShapeHitTestResult
	{
		public ShapeHitTestResult(DiagramShape shape, PartHitTestResult part)
		{
			Shape = shape;
			PartResult = part;
		}

		public DiagramShape Shape { get; }

		public PartHitTestResult PartResult { get; }
	}
}
