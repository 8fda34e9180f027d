using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Sytato.Globalization;
using Sytato.Utility;
using TextUtility = Sytato.Utility.StringUtility;

namespace Sytato.DataTypes.Specific
{
	/// <summary>
	/// The <see cref="QumranSectarianManuscriptsDataType"/> class defines a data type for Qumran and Sectarian Manuscripts references.
	/// </summary>
	public sealed class QumranSectarianManuscriptsDataType : StandardDataType<QumranSectarianManuscriptsReference>
	{
		#region Public Methods

		/// <summary>
		/// Creates and initializes a new data type.
		/// </summary>
		/// <param name="dtm">The data type manager.</param>
		/// <param name="strName">The name of the data type.</param>
		/// <returns></returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			// The constructor is private, so this factory is the only way to get an instance, and
			// Initialize must run before the data type is handed out.
			QumranSectarianManuscriptsDataType dt = new QumranSectarianManuscriptsDataType(strName);
			dt.Initialize();
			return dt;
		}
		
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the size of the longest possible uncompressed sort key in bytes, or null if the maximum size is unbounded.
		/// </summary>
		public override int? MaxSortKeyLength { get { return null; } }

		#endregion

		#region Protected Methods
		
		/// <summary>
		/// Calls <see cref="QumranSectarianManuscriptsReference.FromData"/>.
		/// </summary>
		/// <param name="segData"></param>
		/// <returns></returns>
		protected override QumranSectarianManuscriptsReference LoadReferenceFromStringData(StringSegment segData)
		{
			// The stored form is "document.piece.line", with trailing empty fields left out. A
			// malformed string throws a FormatException here instead of returning null.
			return QumranSectarianManuscriptsReference.FromData(this, segData.ToString());
		}

		/// <summary>
		/// Loads a reference from bytes and checks that it is valid according to the data type rules.
		/// </summary>
		/// <param name="aby"></param>
		/// <param name="nOffset"></param>
		/// <param name="nBytesRead"></param>
		/// <returns></returns>
		protected override QumranSectarianManuscriptsReference LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			// The fields are read in the order SaveToBytes writes them: document, piece, line.
			// Each is length-prefixed, so empty fields still take up a slot.
			int nCurrentOffset = nOffset;
			int nCurrentBytesRead;

			string strDocument = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nCurrentOffset, out nCurrentBytesRead);
			nCurrentOffset += nCurrentBytesRead;
			string strPiece = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nCurrentOffset, out nCurrentBytesRead);
			nCurrentOffset += nCurrentBytesRead;
			string strLine = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nCurrentOffset, out nCurrentBytesRead);
			nCurrentOffset += nCurrentBytesRead;

			// The consumed byte count is fixed before validation, so it covers all three strings
			// whether or not they form a valid reference.
			nBytesRead = nCurrentOffset - nOffset;

			// Bytes are checked against the same regexes as text input, so a decoded value that
			// fails them throws instead of producing an unchecked reference.
			QumranSectarianManuscriptsReference reference = TryCreateReference(strDocument, strPiece, strLine);
			if (reference == null)
				throw new FormatException();

			return reference;
		}

		/// <summary>
		/// Calls <see cref="QumranSectarianManuscriptsReference.Parse"/>.
		/// </summary>
		/// <param name="strText"></param>
		/// <param name="infoCulture"></param>
		/// <param name="context"></param>
		/// <param name="settings"></param>
		/// <param name="nScore"></param>
		/// <returns></returns>
		protected override QumranSectarianManuscriptsReference ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, object context, StandardDataTypeParseSettings settings, out int nScore)
		{
			QumranSectarianManuscriptsReference reference = QumranSectarianManuscriptsReference.Parse(this, strText);
			// Parsing has no partial matches: a reference scores 100 and a failure scores 0.
			nScore = (reference != null) ? 100 : 0;
			return reference;
		}

		/// <summary>
		/// Renders the reference into a string.
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="infoCulture"></param>
		/// <param name="style"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		protected override string RenderStandardReferenceCore(QumranSectarianManuscriptsReference reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, object context)
		{
			var sb = new StringBuilder();
			sb.Append(reference.Document);

			// The line is shown only after a non-empty piece, as in "1QS 5:3". A reference with no
			// piece renders as the document alone, even if it has a line.
			if (reference.Piece != "")
			{
				sb.Append(" ");
				sb.Append(reference.Piece);

				if (reference.Line != "")
				{
					sb.Append(":");
				}
				
				sb.Append(reference.Line);
			}

			// Parse turns dashes into "_" and the piece regex stores them that way, so every "_"
			// is shown as an en dash. "5_6" renders as "5–6".
			return s_reRenderDash.Replace(sb.ToString(), "–");
		}

		/// <summary>
		/// This data type does not support rendering or parsing via format strings and it will throw an exception if this method is called.
		/// </summary>
		/// <param name="reference">The reference.</param>
		/// <returns>The format input parameter values of a reference.</returns>
		/// <exception cref="InvalidOperationException">Always thrown by this implementation.</exception>
		protected override object[] GetRenderValuesForReference(QumranSectarianManuscriptsReference reference)
		{
			// Parsing and rendering are overridden directly, so the format-string path is never
			// meant to be reached for this type.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// This data type does not support rendering or parsing via format strings and it will throw an exception if this method is called.
		/// </summary>
		/// <param name="infoCulture"></param>
		/// <param name="style"></param>
		/// <returns>A format provider for the given culture and render style.</returns>
		/// <exception cref="InvalidOperationException">Always thrown by this implementation.</exception>
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// This data type does not support rendering or parsing via format strings and it will throw an exception if this method is called.
		/// </summary>
		/// <param name="listFields">A list of field names and values.</param>
		/// <param name="culture"></param>
		/// <param name="strContextType"></param>
		/// <param name="context"></param>
		/// <param name="settings"></param>
		/// <param name="nScore"></param>
		/// <returns>A reference built from the field list.</returns>
		/// <exception cref="InvalidOperationException">Always thrown by this implementation.</exception>
		protected override QumranSectarianManuscriptsReference BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			throw new InvalidOperationException();
		}
		
		#endregion

		#region Internal Implementation

		private QumranSectarianManuscriptsDataType(string strName)
			: base(strName)
		{
		}

		internal string SaveReferenceToString(QumranSectarianManuscriptsReference reference)
		{
			// The data type name is joined to the data with the same '.' that separates the
			// fields, as in name + ".1QS.5.3".
			return this.Name + "." + reference.ToData();
		}

		internal QumranSectarianManuscriptsReference TryCreateReference(string strDocument, string strPiece, string strLine)
		{
			// The document is required. An empty one, which includes empty or unparsable input
			// from TryFromString, gives null rather than an exception.
			if (strDocument.Length == 0)
				return null;
			else if (!s_reDocument.IsMatch(strDocument))
				return null;

			// Piece and line are optional. They are checked only when present, and a line is
			// accepted even when the piece is empty.
			if ((strPiece != String.Empty) && !s_rePiece.IsMatch(strPiece))
				return null;

			if ((strLine != String.Empty) && !s_reLine.IsMatch(strLine))
				return null;

			return new QumranSectarianManuscriptsReference(this, strDocument, strPiece, strLine);
		}

		/// <summary>
		/// The match is case-sensitive. Only "Kh" and lowercase suffixes such as "bis" or "a" are
		/// accepted, which is why Parse must restore lowercase after it uppercases the input.
		/// </summary>
		private static readonly Regex s_reDocument = new Regex(@"^(?:(?:[1-9]|1[01]|X|Kh)Q(?:[0-9]+(?:bis|[a-z]{1,2}|FB|_224)?|[a-zA-Z]+)?|PAM4[0-9]{4}|CD)$");
		private static readonly Regex s_rePiece = new Regex(@"^(?:[af]?(?:[0-9]+|[A-Za-z]{1,2}[0-9]*|[a-z])[xvi]*4?(?:[a-z],[a-z]|[a-z])?[ARV]?(?:upside_down|sideways|title|marg|lftmarg|lftmg|lwrmg|rt|lft|bot)?[xvi]*(?:[_+]f?[0-9]*[RV]?(?:\(\?\))?[a-z]?[xvi]*)*)$");
		/// <summary>
		/// A line is digits with an optional "a" or "b", for example "12" or "12b".
		/// </summary>
		private static readonly Regex s_reLine = new Regex(@"^(?:[0-9]+[ab]?)$");
		private static readonly Regex s_reRenderDash = new Regex(@"_");

		#endregion
	}
}
