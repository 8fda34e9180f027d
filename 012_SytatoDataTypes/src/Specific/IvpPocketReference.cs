using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Text;
using Sytato.Utility;

namespace Sytato.DataTypes.Specific
{
	using Ref = IvpPocketReference;

	/// <summary>
	/// References an item in an IVP Pocket reference.
	/// </summary>
	public class IvpPocketReference : DataTypeReference, IEquatable<IvpPocketReference>, IComparable<IvpPocketReference>
	{
		/// <summary>
		/// Gets the data type associated with this object.
		/// </summary>
		/// <value>The data type associated with this object.</value>
		public IvpPocketDataType DataType { get { return m_dt; } }


		/// <summary>
		/// Gets the resource type associated with the IVP Pocket code.
		/// </summary>
		/// <value>The resource type of the IVP Pocket code.</value>
		public string Resource { get { return m_strResource; } }

		/// <summary>
		/// Gets the term or key within the resource, for this reference.
		/// </summary>
		public string Term { get { return m_strTerm; } }


		/// <summary>
		/// Checks for equality with another reference.
		/// </summary>
		/// <param name="other">The IVP Pocket reference to check.</param>
		/// <returns>True if the two references are equal; otherwise, false.</returns>
		public bool Equals([AllowNull] IvpPocketReference other)
		{
			// References of different data types are never equal.
			if (other == null || DataType != other.DataType)
			{
				return false;
			}

			// Both fields compare ordinally, matching s_comparison, so Equals agrees with a zero
			// result from CompareTo.
			return m_strResource == other.Resource &&
				m_strTerm == other.Term;
		}

		/// <inheritdoc />
		public override bool Equals(DataTypeReference other)
		{
			return Equals(other as IvpPocketReference);
		}

		/// <inheritdoc/>
		public override bool Equals(object obj)
		{
			return Equals(obj as IvpPocketReference);
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// Built from the same two fields as Equals, so equal references hash alike.
			return HashCodeUtility.CombineHashCodes(m_strResource.GetHashCode(), m_strTerm.GetHashCode());
		}


		#region IComparable<IvpPocketReference> Members

		/// <summary>
		/// Determines the sort order between this object and another in the same data type.
		/// </summary>
		/// <param name="other">The other reference to compare to.</param>
		/// <returns>
		/// A number less than zero if this object comes before the other in sort order, zero
		/// if they are tied, and greater than zero if this object comes after the other.
		/// </returns>
		public int CompareTo([AllowNull] IvpPocketReference other)
		{
			if (other == null)
			{
				// A null reference sorts before every non-null one.
				return 1;
			}

			if (this.DataType != other.DataType)
			{
				// Mixed data types have no defined order, so comparing them throws.
				throw new WrongDataTypeException(null, "other");
			}

			// The resource decides first and the term breaks ties, both ordinal.
			return s_comparison(this, other);
		}

		#endregion

		#region IComparable<DataTypeReference> Members

		/// <summary>
		/// Determines the sort order between this object and another in the same data type.
		/// </summary>
		/// <param name="other">The other reference to compare to.</param>
		/// <returns>
		/// A number less than zero if this object comes before the other in sort order, zero
		/// if they are tied, and greater than zero if this object comes after the other.
		/// </returns>
		public override int CompareTo(DataTypeReference other)
		{
			return CompareTo(DataType.CastReference(other, "other"));
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Determines the sort order between this object and another in the same data type.
		/// </summary>
		/// <param name="obj">The other reference to compare to.</param>
		/// <returns>
		/// A number less than zero if this object comes before the other in sort order, zero
		/// if they are tied, and greater than zero if this object comes after the other.
		/// </returns>
		public override int CompareTo(Object obj)
		{
			return CompareTo(obj as DataTypeReference);
		}


		#endregion

		/// <inheritdoc />
		public sealed override RangeCompare CompareToRange(DataTypeReference other)
		{
			return new RangeCompare(CompareTo(other as IvpPocketReference));
		}

		/// <inheritdoc/>
		public override GetBytesResult GetSortKey(byte[] aby, int nOffset)
		{
			// Resource bytes then term bytes, in the same field order as CompareTo.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.ZeroByte, new[]
				{
					GetBytesUtility.CreateHandler(
						System.Text.Encoding.UTF8.GetBytes(m_strResource)),
					GetBytesUtility.CreateHandler(
						System.Text.Encoding.UTF8.GetBytes(m_strTerm))
				});
		}

		/// <inheritdoc/>
		public override GetBytesResult GetStartSortKey(byte[] aby, int nOffset)
		{
			return GetSortKey(aby, nOffset);
		}

		/// <inheritdoc/>
		public override GetBytesResult SaveToBytes(byte[] aby, int nOffset)
		{
			// Two length-prefixed strings, resource then term;
			// IvpPocketDataType.LoadReferenceFromBytes reads them in this order.
			return
				GetBytesUtility.JoinBytes(aby, nOffset, null, null, null, new[]
					{
						new GetBytesHandler(
							(byte[] a, int n) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strResource, a, n)),
						new GetBytesHandler(
							(byte[] a, int n) => GetBytesUtility.GetLengthPrefixedBytesForString(m_strTerm, a, n))
					}
				);
		}

		/// <inheritdoc/>
		public override bool IsRange { get { return false; } }

		/// <inheritdoc/>
		public override void SplitRange(out DataTypeReference refStart, out DataTypeReference refEnd)
		{
			// A single point splits into itself at both ends.
			refStart = this;
			refEnd = this;
		}

		/// <inheritdoc/>
		public override int ComparePastEndTo(DataTypeReference other)
		{
			return ComparePastEndTo(other as IvpPocketReference);
		}

		/// <inheritdoc cref="DataTypeReference.ComparePastEndTo" path="//param" />
		/// <inheritdoc cref="DataTypeReference.ComparePastEndTo" path="//returns" />
		/// <inheritdoc cref="DataTypeReference.ComparePastEndTo" path="//exception" />
		public int ComparePastEndTo([DisallowNull] IvpPocketReference other)
		{
			// A tie becomes 1 because the past-end point follows the reference itself.
			int n = this.CompareTo(other);

			if (n != 0) return n;

			return 1;
		}

		/// <inheritdoc/>
		public override int ComparePastEndToPastEnd(DataTypeReference other)
		{
			return ComparePastEndToPastEnd(other as IvpPocketReference);
		}

		/// <inheritdoc cref="DataTypeReference.ComparePastEndToPastEnd" path="//param" />
		/// <inheritdoc cref="DataTypeReference.ComparePastEndToPastEnd" path="//returns" />
		/// <inheritdoc cref="DataTypeReference.ComparePastEndToPastEnd" path="//exception" />
		public int ComparePastEndToPastEnd([DisallowNull] IvpPocketReference other)
		{
			// Past-end points order the same way as the references they follow.
			return this.CompareTo(other);
		}

		/// <inheritdoc/>
		public override GetBytesResult GetPastEndSortKey(byte[] aby, int nOffset)
		{
			// Same as GetSortKey except for OneByte in place of the final ZeroByte; keep the two
			// layouts in step.
			return GetBytesUtility.JoinBytes(aby, nOffset, null, DataTypeAlgorithms.ZeroByte, DataTypeAlgorithms.OneByte, new[]
				{
					GetBytesUtility.CreateHandler(
						System.Text.Encoding.UTF8.GetBytes(m_strResource)),
					GetBytesUtility.CreateHandler(
						System.Text.Encoding.UTF8.GetBytes(m_strTerm))
				});
		}


		/// <summary>
		/// Saves this reference to a string.
		/// </summary>
		/// <remarks>
		/// This saves the reference in the format "DataTypeName.R.T" where R is the resource
		/// letter and T is the term.
		/// </remarks>
		/// <returns>A string which can be passed to <see cref="DataType.LoadReference(string)"/>.</returns>
		public override string SaveToString()
		{
			return DataType.SaveReferenceToString(this);
		}

		/// <inheritdoc/>
		[SecurityPermission(SecurityAction.LinkDemand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}

			info.AddValue("dt", m_dt.Name);

			throw new InvalidOperationException();
		}

		/// <inheritdoc />
		protected sealed override DataType DataTypeCore { get { return DataType; } }

		internal IvpPocketReference(IvpPocketDataType dt, string strDocument, string strPiece)
		{
			m_dt = dt;
			m_strResource = strDocument;
			m_strTerm = strPiece;
		}


		internal static IvpPocketReference FromData(IvpPocketDataType dt, string strData)
		{
			Ref pa;
			// The data must have the form "R.T", with exactly one '.'.
			if (!TryFromString(dt, strData, '.', out pa))
			{
				throw new FormatException(StringUtility.FormatInvariant("The string '{0}' has an invalid format.", strData));
			}

			return pa;
		}


		internal static IvpPocketReference Parse(IvpPocketDataType dt, string strData)
		{
			// Handle the case of Term_(Resource).

			string strNormalizedInput = strData.ToLowerInvariant();
			// Input was lowercased, so matching ignores case and the parsed term is kept in lower
			// case. Whitespace runs become '_', so "grace (b)" becomes "grace_(b)".
			strNormalizedInput = s_reParseSpace.Replace(strNormalizedInput, "_");
			// Group 1 is the shortest text before "_(" and group 2 is the text inside the final
			// parentheses; "grace_(b)" gives "grace" and "b".
			var primaryMatch = s_reParseFields.Match(strNormalizedInput);
			var grps = primaryMatch.Groups;
			if (grps[1].Success && grps[2].Success)
			{
				var strDoc = grps[1].Value;
				var strPiece = grps[2].Value;

				// Full resource names map to their letters. Any other text is kept as is and then
				// fails the single-letter check, which gives null.
				if (strPiece == "apologetics_&_philosophy_of_religion")
				{
					strPiece = "a";
				}
				else if (strPiece == "biblical_studies")
				{
					strPiece = "b";
				}
				else if (strPiece == "new_testament_greek")
				{
					strPiece = "g";
				}
				else if (strPiece == "theological_terms")
				{
					strPiece = "t";
				}

				// Rebuilt as "resource.term", for example "b.grace", and checked the same way as
				// saved data.
				strNormalizedInput = strPiece + '.' + strDoc;
				Ref proper;
				if (!TryFromString(dt, strNormalizedInput, '.', out proper))
				{
					// A term containing '.' splits into more than two parts and is rejected here.
					return null;
				}
				return proper;
			}

			// Didn't recognize the format.
			return null;
		}


		// Produces the data that can later be passed to FromData
		internal string ToData()
		{
			return m_strResource + '.' + m_strTerm;
		}


		private static bool TryFromString(IvpPocketDataType dt, string strData, char chSplit, out Ref reference)
		{
			reference = null;

			var parts = strData.Split(new[] { chSplit });
			var len = parts.Length;

			// More than one '.' is rejected; with no '.' the reference stays null.
			if (len > 2)
			{
				return false;
			}

			if (len == 2)
			{
				string strResource = parts[0];
				string strTerm = parts[1];

				reference = dt.TryCreateReference(strResource, strTerm);
			}

			return reference != null;
		}

		/// <summary>
		/// The resource decides first; the term only breaks ties.
		/// </summary>
		private static readonly Func<Ref, Ref, int> s_comparison = ComparisonUtility.CreateChainedComparison<Ref>(
			(left, right) => string.CompareOrdinal(left.Resource, right.Resource),
			(left, right) => string.CompareOrdinal(left.Term, right.Term));

		// For parsing.
		private static readonly Regex s_reParseSpace = new Regex(@"\s+");
		private static readonly Regex s_reParseFields = new Regex(@"^(.+?)_\((.+)\)$");

		private readonly IvpPocketDataType m_dt;
		private readonly string m_strResource;
		private readonly string m_strTerm;
	}
}
