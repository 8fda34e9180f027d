using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Specifies which targets of a marked element are implicitly used.
	/// </summary>
	[Flags]
	public enum ImplicitUseTargetFlags
	{
		/// <summary>
		/// Default value is same to <see cref="Itself"/>.
		/// </summary>
		Default = 1,

		/// <summary>
		/// The marked element itself.
		/// </summary>
		Itself = 1,

		/// <summary>
		/// The members of the marked element.
		/// </summary>
		Members = 2,

		/// <summary>
		/// The marked element together with its members.
		/// </summary>
		WithMembers = Itself | Members,
	}
}
