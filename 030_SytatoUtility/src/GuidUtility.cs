using System;
using System.Security.Cryptography;
using System.Text;

namespace Sytato.Utility
{
	/// <summary>
	/// Helpers for <see cref="Guid"/>: the lowercase 32-digit ("N") text form and name-based GUIDs.
	/// </summary>
	public static class GuidUtility
	{
		/// <summary>
		/// Renders the GUID as 32 lowercase hex digits with no dashes.
		/// </summary>
		public static string ToLowerNoDashString(this Guid guid)
		{
			return guid.ToString("N");
		}

		/// <summary>
		/// Parses 32 hex digits with no dashes.
		/// </summary>
		/// <exception cref="FormatException">The text is not in that form.</exception>
		public static Guid FromLowerNoDashString(this string value)
		{
			Guid? guid = TryFromLowerNoDashString(value);
			if (!guid.HasValue)
				throw new FormatException("Invalid lowercase no-dash GUID: " + value);
			return guid.Value;
		}

		/// <summary>
		/// Parses 32 hex digits with no dashes, or returns null.
		/// </summary>
		public static Guid? TryFromLowerNoDashString(this string value)
		{
			Guid guid;
			return value != null && Guid.TryParseExact(value, "N", out guid) ? guid : default(Guid?);
		}

		/// <summary>
		/// Parses a GUID in any of the standard forms.
		/// </summary>
		public static bool TryParse(string value, out Guid guid)
		{
			if (value != null)
				return Guid.TryParse(value, out guid);
			guid = Guid.Empty;
			return false;
		}

		/// <summary>
		/// Creates a name-based (version 5, SHA-1) GUID from a namespace and a name encoded as UTF-8 (RFC 4122 §4.3).
		/// </summary>
		public static Guid Create(Guid namespaceId, string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			return Create(namespaceId, Encoding.UTF8.GetBytes(name));
		}

		/// <summary>
		/// Creates a name-based (version 5, SHA-1) GUID from a namespace and the bytes of a name (RFC 4122 §4.3).
		/// </summary>
		public static Guid Create(Guid namespaceId, byte[] nameBytes)
		{
			if (nameBytes == null)
				throw new ArgumentNullException("nameBytes");

			// the namespace goes first, in network byte order
			byte[] namespaceBytes = namespaceId.ToByteArray();
			SwapByteOrder(namespaceBytes);

			byte[] hash;
			using (SHA1 algorithm = SHA1.Create())
			{
				algorithm.TransformBlock(namespaceBytes, 0, namespaceBytes.Length, null, 0);
				algorithm.TransformFinalBlock(nameBytes, 0, nameBytes.Length);
				hash = algorithm.Hash;
			}

			byte[] newGuid = new byte[16];
			Array.Copy(hash, 0, newGuid, 0, 16);
			newGuid[6] = (byte) ((newGuid[6] & 0x0F) | (5 << 4));
			newGuid[8] = (byte) ((newGuid[8] & 0x3F) | 0x80);

			SwapByteOrder(newGuid);
			return new Guid(newGuid);
		}

		private static void SwapByteOrder(byte[] guid)
		{
			SwapBytes(guid, 0, 3);
			SwapBytes(guid, 1, 2);
			SwapBytes(guid, 4, 5);
			SwapBytes(guid, 6, 7);
		}

		private static void SwapBytes(byte[] guid, int left, int right)
		{
			byte temp = guid[left];
			guid[left] = guid[right];
			guid[right] = temp;
		}
	}
}
