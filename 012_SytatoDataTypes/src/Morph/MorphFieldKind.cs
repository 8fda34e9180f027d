/*
 * Describes one kind of morph field inside a MorphDataType: its name, its ordered list of allowed
 * values and a code-to-name map, both filled once by the internal constructor from FieldValueInfo
 * records. Lookups search the value list by name or code. Special values, such as the
 * any-wildcard, the general none and include or exclude sets, are built on demand as new
 * MorphFieldValue objects carrying a marker code. Identity rests on the owning data type instance
 * and the name, so equality, hashing and ordering agree with one another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Xml.Serialization;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph {
[ObjectiveCVisible]
public sealed class MorphFieldKind : IEquatable<MorphFieldKind>, IComparable<MorphFieldKind>, IComparable
{
	public MorphDataType DataType { get { return m_dt; } }
	public string Name { get { return m_strName; } }
	/// <summary>
	/// Falls back to Name when the constructor was given no override, so a null override means the
	/// column shares the field's name.
	/// </summary>
	public string AnalysisColumnName { get { return m_analysisColumnNameOverride ?? m_strName; } }

	public MorphFieldReference Reference
	{
		get { return CommonDataTypes.MorphField.CreateFieldKindReference( this ); }
	}

	public string CurrentCultureLabel
	{
		get { return ( (MorphDataTypeFormatInfo)DataType.CurrentCultureFormatInfo ).GetMorphFieldKindLabel( this ); }
	}

	public ReadOnlyCollection<MorphFieldValue> Values { get { return m_listValues; } }
	/// <summary>
	/// Both lookups return the first match in value order, or null when nothing matches; strings
	/// are compared ordinally.
	/// </summary>
	public MorphFieldValue FindValueByName( string strName ) { return m_listValues.FirstOrDefault( x => x.Name == strName ); }
	public MorphFieldValue FindValueByCode( string strCode ) { return m_listValues.FirstOrDefault( x => x.Code == strCode ); }

	/// <summary>
	///     Return a field value that represents the wildcard that matches any field values
	///     of this field kind.
	/// </summary>
	public MorphFieldValue WildcardAny { get { return new MorphFieldValue( this, "?", true, null ); } }

	/// <summary>
	///     Return a field value that represents no value for this field kind.
	/// </summary>
	public MorphFieldValue GeneralNone { get { return new MorphFieldValue( this, "-", true, null ); } }

	/// <summary>
	///     <para>Return a special field value that represents the insertion of "no values assigned"
	///     for this field kind.</para>
	///     
	///     <para>This special value is used internally by the morph data type and should not
	///     be exposed to the user.</para>
	/// </summary>
	internal MorphFieldValue InsertedNone { get { return new MorphFieldValue( this, "%", true, null ); } }

	public MorphFieldValue CreateWildcardIncludes( IEnumerable<MorphFieldValue> seqValues ) { return CreateWildcard( true, seqValues ); }
	public MorphFieldValue CreateWildcardExcludes( IEnumerable<MorphFieldValue> seqValues ) { return CreateWildcard( false, seqValues ); }

	public override bool Equals( object obj ) { return Equals( obj as MorphFieldKind ); }
	/// <summary>
	/// Data types are compared by reference, so two kinds with the same name from different
	/// MorphDataType instances are unequal.
	/// </summary>
	public bool Equals( MorphFieldKind other ) { return ( other != null ) && ReferenceEquals( m_dt, other.m_dt ) && ( m_strName == other.m_strName ); }
	public override int GetHashCode() { return HashCodeUtility.CombineHashCodes( m_dt.GetHashCode(), m_strName.GetHashCode() ); }
	/// <summary>
	/// The same instance gives 0 and null sorts before any kind. Kinds of different data types
	/// cannot be ordered and throw. Otherwise names compare ordinally, so "Case" sorts before
	/// "case".
	/// </summary>
	public int CompareTo( MorphFieldKind other ) { return ( other == this ) ? 0 : ( other == null ) ? 1 : ( DataType != other.DataType ) ? throw new WrongDataTypeException( null, nameof( other ) ) : string.CompareOrdinal( m_strName, other.m_strName ); }
	public int CompareTo( object obj ) { return ComparableImpl.CompareToObject( this, obj ); }
	public static bool operator == ( MorphFieldKind left, MorphFieldKind right ) { return ObjectImpl.OperatorEquality( left, right ); }
	public static bool operator != ( MorphFieldKind left, MorphFieldKind right ) { return ObjectImpl.OperatorInequality( left, right ); }

	/// <summary>
	/// Value order follows seqValues, and that is the order Values and the lookups see.
	/// </summary>
	internal MorphFieldKind( MorphDataType dt, string strName, string analysisColumnNameOverride, IEnumerable<MorphDataType.FieldValueInfo> seqValues, bool bIsSecondary )
	{
		m_dt = dt;
		m_strName = strName;
		m_analysisColumnNameOverride = analysisColumnNameOverride;
		m_bIsSecondary = bIsSecondary;

		List<MorphFieldValue> listValues = new List<MorphFieldValue>();
		Dictionary<string, string> dictFieldValueNames = new Dictionary<string, string>();
		foreach ( MorphDataType.FieldValueInfo info in seqValues )
		{
			listValues.Add( new MorphFieldValue( this, info.Code, info.IsCodeCaseSensitive, info.SimilarValues ) );
			// Indexer assignment means a repeated code keeps the last name seen, while the value
			// list still holds one entry per record.
			dictFieldValueNames[info.Code] = info.Name;
		}

		m_listValues = listValues.AsReadOnly();
		m_dictFieldValueNames = dictFieldValueNames;
	}

	internal bool IsSecondary { get { return m_bIsSecondary; } }
	/// <summary>
	/// Throws KeyNotFoundException for any code that no FieldValueInfo supplied to the constructor.
	/// </summary>
	internal string GetFieldValueName( string strCode ) { return m_dictFieldValueNames[strCode]; }

	#region Private Helper Methods

	/// <summary>
	///     <para>Create a wildcard MorphFieldValue that specifies that the field
	///     values for this field kind must match (or, for excludes, must not match)
	///     one of the values specified.</para>
	/// </summary>
	private MorphFieldValue CreateWildcard( bool bIncludes, IEnumerable<MorphFieldValue> seqValues )
	{
		// The list is built only to count the values; an empty set is rejected, so every include
		// or exclude wildcard names at least one value.
		List<MorphFieldValue> listValues = seqValues.ToList();
		if ( listValues.Count < 1 ) { throw new ArgumentException( ( bIncludes ) ? "Include wildcards should have at least one value." : "Exclude wildcards should have at least one value; use 'any' to exclude nothing." ); }

		// For example, includes with codes "a" and "b" yield the code "[ab]", and excludes with
		// the same values yield "[^ab]".
		StringBuilder sb = new StringBuilder();
		sb.Append( '[' );
		if ( !bIncludes ) { sb.Append( '^' ); }

		foreach ( MorphFieldValue val in seqValues )
		{
			// Each value must belong to this exact kind and be a plain value, so wildcards cannot
			// be nested inside another wildcard's brackets.
			if ( val.FieldKind != this ) { throw new ArgumentException( "Field value does not match this field kind.", nameof( seqValues ) ); }
			if ( val.WildcardKind != MorphFieldWildcardKind.Normal ) { throw new ArgumentException( "All specified field values must be non-wildcard values.", nameof( seqValues ) ); }
			sb.Append( val.Code );
		}

		sb.Append( ']' );
		return new MorphFieldValue( this, sb.ToString(), true, null );
	}

	#endregion

	private readonly MorphDataType m_dt;
	private readonly string m_strName;
	private readonly string m_analysisColumnNameOverride;
	private readonly bool m_bIsSecondary;

	private readonly ReadOnlyCollection<MorphFieldValue> m_listValues;

	private readonly Dictionary<string, string> m_dictFieldValueNames;
}

} // namespace Sytato.DataTypes.Morph
