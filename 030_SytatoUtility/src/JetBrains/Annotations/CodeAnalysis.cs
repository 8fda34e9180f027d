using System;
using System.CodeDom.Compiler;

#pragma warning disable 1591

namespace JetBrains.Annotations
{
	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	[GeneratedCode("SuppressCodeAnalysis", "1.0")] // why: prevents this attribute from being scanned by ReSharper
	public sealed class LocalizationRequiredAttribute : Attribute
	{
		/// <summary>
		/// Initializes new instance of LocalizationRequiredAttribute
		/// </summary>
		/// <param name="required"><c>true</c> if the element should be localized.</param>
		public LocalizationRequiredAttribute (bool required)
		{
			Required = required;
		}
		/// <summary>
		/// Indicates whether the decorated element should be localized.
		/// </summary>
		public bool Required { get; set; }

		public override bool Equals (object obj)
		{
			LocalizationRequiredAttribute attribute = obj as LocalizationRequiredAttribute;
			return attribute != null && attribute.Required == Required;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}
	}

	/// <summary>
	/// CodeAnalysis
	/// </summary>
	/// <remarks>
	/// Used internally by ReSharper code analysis, which we run to detect problems before checkin.
	/// These attributes are also useful to improve tool tips.
	/// </remarks>
	[AttributeUsage (AttributeTargets.Parameter, Inherited = true, AllowMultiple = false)]
	sealed public class InvokerParameterNameAttribute : Attribute
	{
	}

	/// <summary>
	/// This attribute is intended to mark publicly available API which should not be removed and so is treated as used.
	/// </summary>
	[AttributeUsage ( AttributeTargets.All )]
	[GeneratedCode ( "SuppressCodeAnalysis", "1.0" )] // why: prevents this attribute from being scanned by ReSharper
	public sealed class UsedImplicitlyAttribute : Attribute
	{
		[UsedImplicitly]
		public UsedImplicitlyAttribute ()
			: this ( ImplicitUseKindFlags.Default, ImplicitUseTargetFlags.Default ) { }
		[UsedImplicitly]
		public UsedImplicitlyAttribute ( ImplicitUseKindFlags useKindFlags, ImplicitUseTargetFlags targetFlags )
		{
			UseKindFlags = useKindFlags;
			TargetFlags = targetFlags;
		}

		[UsedImplicitly]
		public UsedImplicitlyAttribute( ImplicitUseKindFlags useKindFlags )
			: this( useKindFlags, ImplicitUseTargetFlags.Default ) { }
		[UsedImplicitly]
		public UsedImplicitlyAttribute( ImplicitUseTargetFlags targetFlags )
			: this( ImplicitUseKindFlags.Default, targetFlags ) { }

		[UsedImplicitly]
		public ImplicitUseKindFlags UseKindFlags { get; private set; }
		[UsedImplicitly]
		public ImplicitUseTargetFlags TargetFlags { get; private set; }
	}

	/// <summary>
	/// Indicates that the equality operator should not be applied to values of the marked type.
	/// </summary>
	[AttributeUsage ( AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface )]
	public sealed class CannotApplyEqualityOperatorAttribute : Attribute
	{
	}

	/// <summary>
	/// Indicates that the method terminates a program. The program will never return control.
	/// </summary>
	[AttributeUsage ( AttributeTargets.Method )]
	public sealed class TerminatesProgramAttribute : Attribute
	{
	}
}
