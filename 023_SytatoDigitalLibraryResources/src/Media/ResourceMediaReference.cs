/*
 * Points at a span of a library resource (offset and length) together with a media path inside it.
 * It can be saved to and loaded from a ParametersDictionary, or written to and read back from a
 * comma-separated LorvinixUri parameter. The two paths differ in how they fail: Load throws
 * FormatException, while the URI reader returns null. Equality and hashing use all four fields.
 */
using System;
using System.Globalization;
using System.Linq;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.Media
{
	[ObjectiveCVisible]
	public sealed class ResourceMediaReference : MediaReference
	{
		public ResourceMediaReference(string strResourceId, int nOffset, int nLength, string strMediaPath)
		{
			if (strResourceId == null)
				throw new ArgumentNullException("strResourceId");
			// Empty strings are rejected as well as null, but offset and length are not
			// range-checked here.
			if (strResourceId == "")
				throw new ArgumentException("strResourceId");
			if (strMediaPath == null)
				throw new ArgumentNullException("strMediaPath");
			if (strMediaPath == "")
				throw new ArgumentException("strMediaPath");

			m_strResourceId = strResourceId;
			m_nOffset = nOffset;
			m_nLength = nLength;
			m_strMediaPath = strMediaPath;
		}

		public string ResourceId
		{
			get { return m_strResourceId; }
		}

		public int Offset
		{
			get { return m_nOffset; }
		}

		public int Length
		{
			get { return m_nLength; }
		}

		public string MediaPath
		{
			get { return m_strMediaPath; }
		}

		public override string Name
		{
			get { return ReferenceName; }
		}

		protected override void SaveCore(ParametersDictionaryBuilder builder)
		{
			builder.Add("ResourceId", m_strResourceId);
			// The numbers are written with the current culture, and Load parses them back with
			// int.TryParse's current-culture default.
			builder.Add("Offset", m_nOffset.ToString());
			builder.Add("Length", m_nLength.ToString());
			builder.Add("MediaPath", m_strMediaPath);
		}

		public static ResourceMediaReference Load(ParametersDictionary paramsSaved)
		{
			if (paramsSaved == null)
				throw new ArgumentNullException("paramsSaved");

			string strResourceId = paramsSaved.GetValueOrDefault("ResourceId");
			// A missing key and an empty value are both treated as malformed.
			if (strResourceId == null || strResourceId == "")
				throw new FormatException();

			int nOffset;
			if (!int.TryParse(paramsSaved.GetValueOrDefault("Offset"), out nOffset))
				throw new FormatException();

			int nLength;
			if (!int.TryParse(paramsSaved.GetValueOrDefault("Length"), out nLength))
				throw new FormatException();

			string strMediaPath = paramsSaved.GetValueOrDefault("MediaPath");
			if (strMediaPath == null || strMediaPath == "")
				throw new FormatException();

			return new ResourceMediaReference(strResourceId, nOffset, nLength, strMediaPath);
		}

		public static MediaReference TryLoadFromLorvinixUriEncodedParameter(string str, LibraryCatalog libraryCatalog)
		{
			// The string is split on raw commas and each part is then decoded; for example,
			// "id,10,20,img.png" gives four parts, and any other part count returns null.
			var aSplit = str.Split(',');
			var aDecoded = aSplit.Select(x => LorvinixUri.Decode(x)).ToArray();

			if (aDecoded.Length != 4)
				return null;
			// The catalog normalizes the incoming id, and a null or empty result rejects the whole
			// parameter.
			var strResourceId = libraryCatalog.NormalizeResourceId(aDecoded[0]);
			if (strResourceId == null || strResourceId == "")
				return null;
			int offset;
			// Unlike the constructor, this URI path rejects negative offsets and lengths and
			// parses with the invariant culture.
			if (!int.TryParse(aDecoded[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out offset) || offset < 0)
				return null;
			int length;
			if (!int.TryParse(aDecoded[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out length) || length < 0)
				return null;
			string strMediaPath = aDecoded[3];
			if (strMediaPath == null || strMediaPath == "")
				return null;

			return new ResourceMediaReference(strResourceId, offset, length, strMediaPath);
		}

		public override string SaveToLorvinixUriEncodedParameter(LibraryCatalog libraryCatalog)
		{
			// The order of values here must match the indices 0 to 3 that
			// TryLoadFromLorvinixUriEncodedParameter reads. The catalog's alternate id is written
			// in place of the stored one.
			var aEncodedValues = EnumerableUtility.Enumerate(
				libraryCatalog.GetAlternateResourceIdForUri(m_strResourceId),
				m_nOffset.ToString(CultureInfo.InvariantCulture),
				m_nLength.ToString(CultureInfo.InvariantCulture),
				m_strMediaPath);

			return StringUtility.Join(aEncodedValues.Select(x => LorvinixUri.Encode(x, ',')), ",");
		}

		/// <summary>
		/// This is also the Name value and the key that MediaReferenceUtility.Load matches to pick
		/// this type.
		/// </summary>
		public static readonly string ReferenceName = "ResourceMedia";

		public override bool Equals(MediaReference other)
		{
			ResourceMediaReference refOther = other as ResourceMediaReference;
			if (refOther == null)
				return false;
			// The other reference must be a ResourceMediaReference, and the strings are compared
			// with ordinal ==.
			return refOther.ResourceId == m_strResourceId &&
				refOther.m_nOffset == m_nOffset &&
				refOther.m_nLength == m_nLength &&
				refOther.MediaPath == m_strMediaPath;
		}

		public override int GetHashCode()
		{
			// The hash combines the same four fields that Equals compares, so equal references
			// hash alike.
			return HashCodeUtility.CombineHashCodes(m_strResourceId.GetHashCode(), m_nOffset.GetHashCode(), m_nLength.GetHashCode(), m_strMediaPath.GetHashCode());
		}

		private readonly string m_strResourceId;
		private readonly int m_nOffset;
		private readonly int m_nLength;
		private readonly string m_strMediaPath;
	}
}
