using System;
using System.Collections.Generic;

namespace Sytato.DataTypes.Bible
{
	/// <summary>Serves as a culture-sensitive context for rendering Bible reference instances.</summary>
	public sealed class BibleRenderContext
	{
		/// <summary>
		/// The caller's own context, carried through unchanged and possibly null.
		/// </summary>
		private readonly object m_context;
		private readonly ICollection<BibleDataType> m_collPreferredDataTypes;

		/// <summary>Initializes a new instance of the <see cref="BibleRenderContext" /> class.</summary>
		/// <param name="context">An object that represents caller-defined context information; may be <see langword="null" />.</param>
		/// <param name="collPreferredDataTypes">The collection of preferred data types this reference should render verses for in <see cref="BibleDataType.Render(BibleReference,BibleDataTypeCultureInfo,DataTypeRenderStyle,object)">BibleDataType.Render</see>; must not be <see langword="null" />.</param>
		public BibleRenderContext(object context, ICollection<BibleDataType> collPreferredDataTypes)
		{
			// Every instance holds a non-empty collection of preferred data types, so readers
			// never need to handle null or empty.
			if (collPreferredDataTypes == null)
				throw new ArgumentNullException("collPreferredDataTypes");
			if (collPreferredDataTypes.Count == 0)
				throw new ArgumentException("The collection must not be empty.", "collPreferredDataTypes");

			m_context = context;
			// The collection is stored as given, not copied. Later changes by the caller are
			// visible here, and the emptiness check is not repeated.
			m_collPreferredDataTypes = collPreferredDataTypes;
		}

		/// <summary>Gets an object that represents caller-defined context information.</summary>
		/// <value>An object that represents caller-defined context information.</value>
		public object Context
		{
			get { return m_context; }
		}

		/// <summary>Gets the collection of preferred data types this reference should render verses for in <see cref="BibleDataType.Render(BibleReference,BibleDataTypeCultureInfo,DataTypeRenderStyle,object)">BibleDataType.Render</see>.</summary>
		/// <value>The collection of preferred data types.</value>
		public ICollection<BibleDataType> PreferredDataTypes
		{
			get { return m_collPreferredDataTypes; }
		}

		/// <summary>Gets or sets whether to force rendering of equivalent verses with the title of a verse map that includes them.</summary>
		/// <value>A value indicating whether to force rendering of equivalent verses with the title of a verse map that includes them.</value>
		/// <remarks>A value of <see langword="true" /> implies <see cref="CanRenderVerseMapTitle" />.</remarks>
		/// <seealso cref="CanRenderVerseMapTitle" />
		public bool ForceRenderVerseMapTitle
		{
			// Setting this does not set CanRenderVerseMapTitle. RenderReferencesCore checks this
			// flag before CanRenderVerseMapTitle.
			get;
			set;
		}

		/// <summary>Gets or sets whether it is possible to render equivalent verses with the title of a verse map that includes them.</summary>
		/// <value>A value indicating whether it is possible to render equivalent verses with the title of a verse map that includes them.</value>
		/// <seealso cref="ForceRenderVerseMapTitle" />
		public bool CanRenderVerseMapTitle
		{
			get;
			set;
		}

		/// <summary>Gets or sets whether it supports the rendering of equivalent verses.</summary>
		/// <value>A value indicating whether the caller supports the rendering of verses local to a chapter that are equivalent to one being rendered.</value>
		public bool CanRenderEquivalentVerses
		{
			// When true in the context passed to each later reference, the Context property holds
			// the previous reference.
			get;
			set;
		}
	}
}
