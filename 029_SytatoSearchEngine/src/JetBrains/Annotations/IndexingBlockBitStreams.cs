namespace JetBrains.Annotations
{
    using System;

    /// <summary>
    /// Indicates the condition parameter of an assertion method.
    /// </summary>
    internal enum AssertionConditionType
    {
        /// <summary>
        /// Indicates that the marked parameter should be evaluated to <see langword="true"/>.
        /// </summary>
        IS_TRUE,
        /// <summary>
        /// Indicates that the marked parameter should be evaluated to <see langword="false"/>.
        /// </summary>
        IS_FALSE,
        /// <summary>
        /// Indicates that the marked parameter should be evaluated to <see langword="null"/> value.
        /// </summary>
        IS_NULL,
        /// <summary>
        /// Indicates that the marked parameter should be evaluated to not null value.
        /// </summary>
        IS_NOT_NULL,
    }

    /// <summary>
    /// Specifies which targets of a marked element are implicitly used.
    /// </summary>
    [Flags]
    internal enum ImplicitUseTargetFlags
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

    /// <summary>
    /// Specifies the kind of implicit use of a marked element.
    /// </summary>
    [Flags]
    internal enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default. Same as <see cref="Access"/>, <see cref="Assign"/> and <see cref="InstantiatedWithFixedConstructorSignature"/> together.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        
        /// <summary>
        /// Element is effectively accessed from the code, either for read or write.
        /// </summary>
        Access = 1,

        /// <summary>
        /// Element is assigned, directly or indirectly to something, from the code.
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
