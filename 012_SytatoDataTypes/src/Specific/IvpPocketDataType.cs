using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Permissions;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	using Context = Object;

	using DT = IvpPocketDataType;
	using Ref = IvpPocketReference;

	/// <summary>
	/// A data type for IVP Pocket resource locators.  Reference format:
	/// </summary>
	/// <remarks>
	/// [Resource-letter].[Term]
	/// </remarks>
	public sealed class IvpPocketDataType : StandardDataType<Ref>
	{
		/// <summary>
		/// Implements <see cref="DataType.CreateDataType"/>.
		/// </summary>
		/// <param name="dtm">The <see cref="DataTypeManager"/> to associate this data type with.</param>
		/// <param name="strName">The canonical name of this data type.</param>
		/// <returns>The newly created data type.</returns>
		public static DataType Create(DataTypeManager dtm, string strName)
		{
			var dt = new DT(strName);

			dt.Initialize();
			return dt;
		}


		/// <summary>
		/// Creates a <see cref="Ref"/> from the resource and term codes.
		/// </summary>
		/// <param name="strResource">The resource code; must be (case sensitive) one of "a", "b", "g", or "t".</param>
		/// <param name="strTerm">The term code (i.e., the resource specific key or term to be defined).</param>
		/// <returns>The created <see cref="Ref"/>.</returns>
		public Ref CreateReference(string strResource, string strTerm)
		{
			// Only emptiness is checked here; TryCreateReference also requires one of the four
			// resource letters.
			if (strResource.IsNullOrEmpty())
			{
				throw new ArgumentException("Resource must be non-empty.", "strResource");
			}

			if (strTerm.IsNullOrEmpty())
			{
				throw new ArgumentException("Term must be non-empty.", "strTerm");
			}

			return new Ref(this, strResource, strTerm);
		}

		/// <summary>
		/// Gets the maximum sort key length.
		/// </summary>
		/// <value>The maximum sort key length, or null if the length is variable.</value>
		public override int? MaxSortKeyLength { get { return null; } }

		/// <inheritdoc/>
		protected override Ref LoadReferenceFromStringData(StringSegment segData)
		{
			return Ref.FromData(this, segData.ToString());
		}


		/// <inheritdoc/>
		protected override Ref LoadReferenceFromBytes(byte[] aby, int nOffset, out int nBytesRead)
		{
			// Reads the resource, then the term, the order IvpPocketReference.SaveToBytes writes
			// them.
			int nCurrent = nOffset;

			int nBytes;
			string strResource = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nCurrent, out nBytes);
             nCurrent += nBytes;

			string strTerm = GetBytesUtility.GetStringFromLengthPrefixedBytes(aby, nCurrent, out nBytes);
            nCurrent += nBytes;

			nBytesRead = nCurrent - nOffset;

			var paRef = TryCreateReference(strResource, strTerm);

			if (paRef == null)
			{
				// An unknown resource letter throws FormatException rather than returning null.
				throw new FormatException();
			}

			return paRef;
		}


		/// <inheritdoc/>
		/// <remarks>
		/// Accepts text of the form "term (resource)", where the resource is either a resource letter
		/// or the name of the resource.  A recognized reference is given the parse score 100.
		/// </remarks>
		protected override Ref ParseStandardReferenceCore(string strText, StandardDataTypeCultureInfo infoCulture, Context context, StandardDataTypeParseSettings settings, out int nScore)
		{
			var dr = Ref.Parse(this, strText);
			// Any recognized reference scores 100 and anything else 0; there are no partial
			// scores.
			nScore = dr != null ? 100 : 0;
			return dr;
		}

		/// <inheritdoc/>
		protected override string RenderStandardReferenceCore(Ref reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Context context)
		{
			var bld = new StringBuilder();

			bld.Append(reference.Term);
			// Only the four letters accepted by s_reResource can be rendered; any other letter
			// throws.
			switch (reference.Resource)
			{
				case "a":
					bld.Append(" (Apologetics & Philosophy of Religion)");
					break;

				case "b":
					bld.Append(" (Biblical Studies)");
					break;

				case "g":
					bld.Append(" (New Testament Greek)");
					break;

				case "t":
					bld.Append(" (Theological Terms)");
					break;

				default:
					throw new ArgumentException("Invalid resource letter (accepted letters are a, b, g, and t).", "reference");
			}

			string str = bld.ToString();

			// Turn the "_" into spaces and then do the title case.
			str = s_reRenderSpace.Replace(str, " ");
			return TitleCaseUtility.ToTitleCase(str, CultureInfo.InvariantCulture);
		}

		/// <inheritdoc/>
		protected override IEnumerable<Sytato.RichText.RichTextElement> RenderRichTextStandardReferenceCore(Ref reference, StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style, Context context)
		{
			var list = new List<Sytato.RichText.RichTextElement>();
			// The text run sits inside a linking reference element, so the rendered text links to
			// the reference.
			using (list.AddScopedElement(new RichText.RichTextReference()
				{
					Language = infoCulture.Culture.LanguageName,
					Reference = reference,
					IsLink = true
				}))
			{
				// Get the string as usual and create a run from it.
				list.Add(new Sytato.RichText.RichTextRun()
				{
					Text = RenderStandardReferenceCore(reference, infoCulture, style, context),
				});
			}

			return list;
		}

		/// <inheritdoc/>
		protected override object[] GetRenderValuesForReference(Ref reference)
		{
			throw new InvalidOperationException();
		}

		/// <inheritdoc/>
		protected override IFormatProvider GetFormatProvider(StandardDataTypeCultureInfo infoCulture, DataTypeRenderStyle style)
		{
			throw new InvalidOperationException();
		}

		/// <inheritdoc/>
		protected override Ref BuildParsedReferenceCore(SortedList<string, object> listFields, Culture culture, string strContextType, object context, StandardDataTypeParseSettings settings, ref int nScore)
		{
			throw new InvalidOperationException();
		}

		internal string SaveReferenceToString(Ref reference)
		{
			// The result is the data type name, a '.', then ToData, so the whole string has the
			// form "Name.R.T".
			return Name + "." + reference.ToData();
		}


		internal Ref TryCreateReference(string strResource, string strTerm)
		{
			if (strResource.Length == 0)
			{
				return null;
			}

			// The resource must be exactly one of a, b, g or t, case sensitive. The term is not
			// checked here.
			if (!s_reResource.IsMatch(strResource))
			{
				return null;
			}

			return new Ref(this, strResource, strTerm);
		}


		/// <summary>
		/// Performs initialization of this data type which doesn't depend on a running
		/// <see cref="DataTypeManager.Instance"/>.
		/// </summary>
		/// <param name="strName">The <see cref="DataType.Name"/> of the new instance.</param>
		private IvpPocketDataType(string strName)
			: base(strName)
		{
		}

		/// <summary>
		/// Anchored, so only a single letter matches.
		/// </summary>
		private static readonly Regex s_reResource = new Regex("^[abgt]$");

		// For rendering.
		private static readonly Regex s_reRenderSpace = new Regex("_");
	}
}
