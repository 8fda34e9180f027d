using System;

namespace JetBrains.Annotations
{
	/// <summary>
	/// Specifies the kind of implicit use of a marked element.
	/// </summary>
	[Flags]
	public enum ImplicitUseKindFlags
	{
		/// <summary>
		/// Same as <see cref="Access"/>, <see cref="Assign"/> and <see cref="InstantiatedWithFixedConstructorSignature"/> together.
		/// </summary>
		Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

		/// <summary>
		/// Element is accessed from the code, either for read or write.
		/// </summary>
		Access = 1,

		/// <summary>
		/// Element is assigned, directly or indirectly, from the code.
		/// </summary>
		Assign = 2,

		/// <summary>
		/// Element is instantiated with a fixed constructor signature.
		/// </summary>
		InstantiatedWithFixedConstructorSignature = 4,

		/// <summary>
		/// Element is instantiated without a fixed constructor signature.
		/// </summary>
		InstantiatedNoFixedConstructorSignature = 8,
	}
}
