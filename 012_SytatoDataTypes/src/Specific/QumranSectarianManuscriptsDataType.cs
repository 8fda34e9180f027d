using System;
using System.Text.RegularExpressions;
using Sytato.Utility;
using System.Collections.Generic;

using Sytato.Globalization;
using Sytato.RichText;
using Sytato.DataTypes.RichText;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// A data type where references are expressed as three strings.
	/// </summary>
	public sealed class QumranSectarianManuscriptsDataType : StandardDataType<QumranSectarianManuscriptsReference>
	{
		#region Public constructors

		public static new DataType Create(DataTypeManager dtm, string strName)
		{
			QumranSectarianManuscriptsDataType dt = new QumranSectarianManuscriptsDataType(strName);
			dt.Initialize();
			return dt;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Create a reference with three strings (Document, Piece, Line).
		/// </summary>
		/// <remarks>
		/// This method throws an exception if document parameter is an
		/// empty string.
		/// </remarks>
		/// <returns>The string data type reference.</returns>
		public QumranSectarianManuscriptsReference CreateReference(String strDocument, String strPiece, String strLine)
		{
			// Only emptiness is checked here; the document, piece and line patterns are applied
			// only by TryCreateReference.
			if (StringUtility.IsNullOrEmpty(strDocument))
				throw new ArgumentException("Document must be non-empty.", "strDocument");

			return new QumranSectarianManuscriptsReference(this, strDocument, strPiece, strLine);
		}
		#endregion

		#region DataType members
		/// <summary>
		/// Gets the maximum length of sort keys created by this data type.
		/// </summary>
		public override int? MaxSortKeyLength
		{
			get { return null; }
		}
		#endregion

		#region StandardDataType<QumranSectarianManuscriptsReference> members

		protected override QumranSectarianManuscriptsReference LoadReferenceFromStringData(StringSegment segData)
		{
			return QumranSectarianManuscriptsReference.FromData(this, segData.ToString());
		}

		/// <summary>
		/// Loads a <see cref="QumranSectarianManuscriptsReference"/> from a portion of a byte array.
		/// </summary>
		/// <exception cref="FormatException">the byte array doesn't refer to a <see cref="QumranSectarianManuscriptsReference"/>.</exception>
		protected override QumranSectarianManuscriptsReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			// The bytes hold three length-prefixed strings in the order document, piece, line;
			// nBytesRead covers all three.
			int index = nOffset;
			int localByteRead;

			var document = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, index, out localByteRead);
			index += localByteRead;
			var piece = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, index, out localByteRead);
			index += localByteRead;
			var line = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, index, out localByteRead);
			index += localByteRead;

			nBytesRead = index - nOffset;

			// Decoded strings still go through the pattern checks; a mismatch throws
			// FormatException rather than returning null.
			var result = TryCreateReference(document, piece, line);
			if (result == null)
				throw new FormatException();

			return result;
		}
		#endregion


		protected override QumranSectarianManuscriptsReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			// By some fortune at the moment all the text for this type is in one language - ie English.
			// so we don't even process the culture info.
			var result = QumranSectarianManuscriptsReference.Parse(this, strText);
			// Culture is ignored; any successful parse scores 100 and a failure scores 0.
			nScore = result != null ? 100 : 0;
			return result;
		}

		protected override string RenderStandardReferenceCore(QumranSectarianManuscriptsReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			var result = new System.Text.StringBuilder();

			// Output is the document, then " piece", then ":line" when both are present; e.g.
			// "4Q174", "1", "5" gives "4Q174 1:5". A line with an empty piece is not rendered.
			result.Append(reference.Document);
			if (reference.Piece != "")
			{
				result.Append(" ");
				result.Append(reference.Piece);
				if (reference.Line != "")
				{
					result.Append(":");
				}
				result.Append(reference.Line);
			}

			// Underscores become en dashes, so piece "1_2" shows as "1–2".
			return s_reRenderDash.Replace(result.ToString(), @"–");
		}

		protected override System.Collections.Generic.IEnumerable<RichTextElement> RenderRichTextStandardReferenceCore(QumranSectarianManuscriptsReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			var result = new List<RichTextElement>();
			// The rich text is the plain rendering wrapped in a linked reference element tagged
			// with the culture's language.
			using (var scope = result.AddScopedElement(new RichTextReference
				                                           {
					                                           Language = infoCulture.Culture.LanguageName,
															Reference = reference,
					                                           IsLink = true
				                                           }))
			{
				result.Add(new RichTextRun
				{
					Text =
						RenderStandardReferenceCore(reference, infoCulture, style, context)
				});
			}
			return result;
		}

		#region StandardDataType<QumranSectarianManuscriptsReference> members

		/// <exception cref="InvalidOperationException">this function should never be called.</exception>
		protected override object[] GetRenderValuesForReference(QumranSectarianManuscriptsReference reference)
		{
			// The Core overrides in this class parse and render without render values, a format
			// provider or parsed fields, so these hooks throw.
			throw new InvalidOperationException();
		}

		/// <exception cref="InvalidOperationException">this function should never be called.</exception>
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			throw new InvalidOperationException();
		}
		#endregion

		/// <exception cref="InvalidOperationException">this function should never be called.</exception>
		protected override QumranSectarianManuscriptsReference BuildParsedReferenceCore(System.Collections.Generic.SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Saves a <see cref="QumranSectarianManuscriptsReference"/> to its data representation.
		/// </summary>
		/// <param name="reference">the reference to save.</param>
		/// <returns>the reference's data representation.</returns>
		internal String SaveReferenceToString(QumranSectarianManuscriptsReference reference)
		{
			return this.Name + "." + reference.ToData();
		}

		#region Internal methods
		/// <summary>
		/// Tries to create a reference with the three strings (Document, Piece, Line).
		/// </summary>
		/// <returns>The string data type reference, on success; null, on erros.</returns>
		internal QumranSectarianManuscriptsReference TryCreateReference(String strDocument, String strPiece, String strLine)
		{
			// The document is required; an empty piece or line means absent and skips its pattern
			// check.
			if (strDocument.Length == 0)
				return null;
			else if (!s_reDocument.IsMatch(strDocument))
				return null;

			if (strPiece != String.Empty && !s_rePiece.IsMatch(strPiece))
				return null;

			if (strLine != String.Empty && !s_reLine.IsMatch(strLine))
				return null;
			// Everything is fine.
			return new QumranSectarianManuscriptsReference(this, strDocument, strPiece, strLine);
		}
		#endregion

		/// <summary>
		/// Accepts a 1–11, X or Kh prefix before Q with an optional number and suffix or letters,
		/// PAM4 plus four digits, or CD; e.g. "4Q174", "1QS", "11Q19", "PAM41234".
		/// </summary>
		private static readonly Regex s_reDocument = new Regex(@"^(?:(?:[1-9]|1[01]|X|Kh)Q(?:[0-9]+(?:bis|[a-z]{1,2}|FB|_224)?|[a-zA-Z]+)?|PAM4[0-9]{4}|CD)$");
		private static readonly Regex s_rePiece = new Regex(@"^(?:[af]?(?:[0-9]+|[A-Za-z]{1,2}[0-9]*|[a-z])[xvi]*4?(?:[a-z],[a-z]|[a-z])?[ARV]?(?:upside_down|sideways|title|marg|lftmarg|lftmg|lwrmg|rt|lft|bot)?[xvi]*(?:[_+]f?[0-9]*[RV]?(?:\(\?\))?[a-z]?[xvi]*)*)$");
		/// <summary>
		/// A line is digits with an optional a or b, e.g. "12" or "12a".
		/// </summary>
		private static readonly Regex s_reLine = new Regex(@"^(?:[0-9]+[ab]?)$");
		private static readonly Regex s_reRenderDash = new Regex("_");

		private QumranSectarianManuscriptsDataType(String strName)
			: base(strName) { }
	}
}
