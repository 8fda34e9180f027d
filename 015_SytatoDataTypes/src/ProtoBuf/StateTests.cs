using ProtoBuf;
using System.Collections.Generic;

namespace Sytato.DataTypes.ProtoBuf
{
	/// <summary>
	/// The ProtoEnum values must match the C# values; serialized data stores these numbers, so
	/// existing values must never be changed or reused.
	/// </summary>
	[ProtoContract(Name = "RenderStyle")]
	public enum RenderStyle
	{
		/// <summary>
		/// Bit values mirror DataTypeRenderStyle: 0, 1, 2, 4, 8.
		/// </summary>
		[ProtoEnum(Name = "None", Value = 0)]
		None 	= 0,
		[ProtoEnum(Name = "Long", Value = 1 << 0)]
		Long 	= 1 << 0,
		[ProtoEnum(Name = "Medium", Value = 1 << 1)]
		Medium 	= 1 << 1,
		[ProtoEnum(Name = "Short", Value = 1 << 2)]
		Short	= 1 << 2,
		[ProtoEnum(Name = "Display", Value = 1 << 3)]
		Display	= 1 << 3,
	}

	/// <summary>
	/// Stored as numbers on the wire, so new kinds need new values, and values 0 to 10 must keep
	/// their meaning for already-serialized data.
	/// </summary>
	[ProtoContract(Name = "BibleKnowledgebaseKind")]
	public enum BibleKnowledgebaseKind
	{
		/// <summary>
		/// Zero is the proto default, so an unset field reads back as None.
		/// </summary>
		[ProtoEnum(Name = "None", Value = 0)]
		None					= 0,

		/// <summary>
		/// A person.
		/// </summary>
		[ProtoEnum(Name = "Person", Value = 1)]
		Person					= 1,
		/// <summary>
		/// A place.
		/// </summary>
		[ProtoEnum(Name = "Place", Value = 2)]
		Place					= 2,
		/// <summary>
		/// A generic thing (object).
		/// </summary>
		[ProtoEnum(Name = "Thing", Value = 3)]
		Thing					= 3,
		/// <summary>
		/// A religious concept.
		/// </summary>
		[ProtoEnum(Name = "Concept", Value = 4)]
		Concept					= 4,
		/// <summary>
		/// An event that is dated to a specific timeline.
		/// </summary>
		[ProtoEnum(Name = "Event", Value = 5)]
		Event					= 5,
		/// <summary>
		/// An event that is dated to the universal timeline.
		/// </summary>
		[ProtoEnum(Name = "UniversalTimelineEvent", Value = 6)]
		UniversalTimelineEvent	= 6,
		/// <summary>
		/// A preaching theme.
		/// </summary>
		[ProtoEnum(Name = "PreachingTheme", Value = 7)]
		PreachingTheme			= 7,
		/// <summary>
		/// A thematic outline.
		/// </summary>
		[ProtoEnum(Name = "ThematicOutline", Value = 8)]
		ThematicOutline			= 8,
		/// <summary>
		/// (NOTE: ***THIS IS A LEGACY ENUM VALUE; AVOID USE IF POSSIBLE*** 
		/// A generic list)
		/// </summary>
		[ProtoEnum(Name = "List", Value = 9)]
		List					= 9,
		/// <summary>
		/// Similar to TimelineEvent, but with an associated Stat of type BibleEra.
		/// </summary>
		[ProtoEnum(Name = "Era", Value = 10)]
		Era						= 10,
	};
}
