/*
 * Groups the three values that requirement checks depend on, with value equality so a caller can
 * compare a stored info with a fresh one. Equality and hashing use all three fields.
 */
using System;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	/// <summary>
	/// What the requirement checks depend on: the application version, the licenses version and the resource
	/// manager's revision. Two infos are equal when all three are; a change means the requirements must be checked again.
	/// </summary>
	public sealed class GuidedLearningTemplateRequirementCheckerInfo : IEquatable<GuidedLearningTemplateRequirementCheckerInfo>
	{
		private readonly string m_appVersion;
		private readonly string m_licenseManagerLicensesVersion;
		private readonly long? m_resourceManagerRevisionNumber;

		public GuidedLearningTemplateRequirementCheckerInfo(string appVersion, string licenseManagerLicensesVersion, long? resourceManagerRevisionNumber)
		{
			m_appVersion = appVersion;
			m_licenseManagerLicensesVersion = licenseManagerLicensesVersion;
			m_resourceManagerRevisionNumber = resourceManagerRevisionNumber;
		}

		public string AppVersion => m_appVersion;

		public string LicenseManagerLicensesVersion => m_licenseManagerLicensesVersion;

		public long? ResourceManagerRevisionNumber => m_resourceManagerRevisionNumber;

		/// <summary>
		/// Strings compare by value and the nullable revision by value, so two infos with null in
		/// the same places are equal.
		/// </summary>
		public bool Equals(GuidedLearningTemplateRequirementCheckerInfo other) =>
			other != null && other.m_appVersion == m_appVersion && other.m_licenseManagerLicensesVersion == m_licenseManagerLicensesVersion && other.m_resourceManagerRevisionNumber == m_resourceManagerRevisionNumber;

		public override bool Equals(object obj) => Equals(obj as GuidedLearningTemplateRequirementCheckerInfo);

		/// <summary>
		/// Null strings hash as the empty string. Equal infos always have equal fields, so they
		/// always get equal hashes.
		/// </summary>
		public override int GetHashCode() => (m_appVersion ?? "").GetHashCode() ^ (m_licenseManagerLicensesVersion ?? "").GetHashCode() ^ m_resourceManagerRevisionNumber.GetHashCode();

		/// <summary>
		/// ReferenceEquals covers the case where both are null. A null left with a non-null right
		/// gives false without calling Equals on null.
		/// </summary>
		public static bool operator ==(GuidedLearningTemplateRequirementCheckerInfo left, GuidedLearningTemplateRequirementCheckerInfo right) => ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));

		public static bool operator !=(GuidedLearningTemplateRequirementCheckerInfo left, GuidedLearningTemplateRequirementCheckerInfo right) => !(left == right);
	}
}
