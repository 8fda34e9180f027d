using System;

namespace Sytato.Utility
{
	/// <summary>
	/// Marks a type or member to be exposed to the Objective-C binding generator.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
	public sealed class ObjectiveCVisibleAttribute : Attribute
	{
		public ObjectiveCVisibleAttribute()
			: this(ObjectiveCWrapperKind.Normal)
		{
		}

		public ObjectiveCVisibleAttribute(ObjectiveCWrapperKind wrapperKind)
		{
			WrapperKind = wrapperKind;
		}

		/// <summary>
		/// The kind of wrapper generated for the marked type.
		/// </summary>
		public ObjectiveCWrapperKind WrapperKind { get; private set; }

		/// <summary>
		/// The name of the generated wrapper, when it differs from the name of the marked type.
		/// </summary>
		public string WrapperName { get; set; }
	}
}
