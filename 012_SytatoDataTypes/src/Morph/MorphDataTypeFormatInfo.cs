/*
 * Formats and parses morph references for one culture, on top of the standard data-type format
 * info. Each label and title comes from passing a field kind, field value or name to
 * MorphDataType's static render helpers with this object's CultureInfo in Display style. Greedy
 * parsing reuses the base parser, then rewrites the parsed field values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Antlr.Runtime;
using Sytato.Globalization;
using Sytato.RichText;
using Sytato.Utility;

namespace Sytato.DataTypes.Morph {
public class MorphDataTypeFormatInfo : StandardDataTypeFormatInfo<MorphReference>, IMorphFieldFormatInfo
{
	public MorphDataTypeFormatInfo( MorphDataType dt, Culture culture, StandardDataTypeCultureInfo infoCulture )
		: base( dt, culture, infoCulture )
	{
	}

	public string PartOfSpeechLabel
	{
		get { return RenderMorphValue( "part-of-speech" ); }
	}
	public string GetPartOfSpeechTitle( MorphPartOfSpeech partOfSpeech )
	{
		return MorphDataType.RenderPartOfSpeech( partOfSpeech, CultureInfo, DataTypeRenderStyle.Display );
	}

	public string GetMorphFieldKindLabel( MorphFieldKind fieldKind )
	{
		return RenderMorphValue( MorphDataType.MakeRenderTableName( fieldKind ) );
	}
	public string GetMorphFieldValueTitle( MorphFieldValue fieldValue )
	{
		// A value with an empty name has no title, so no render table is consulted and an empty
		// string is returned.
		return ( fieldValue.Name == "" ) ? "" : RenderMorphValue( MorphDataType.MakeRenderTableName( fieldValue ) );
	}

	public string RenderMorphValue( MorphFieldValue fieldValue )
	{
		return MorphDataType.RenderFieldValue( fieldValue, CultureInfo, DataTypeRenderStyle.Display );
	}
	public string RenderMorphValue( string strMorphValueName )
	{
		return MorphDataType.RenderMorphValue( strMorphValueName, CultureInfo, DataTypeRenderStyle.Display );
	}
	public string RenderMorphField( string strMorphFieldName )
	{
		return MorphDataType.RenderMorphValue( strMorphFieldName, CultureInfo, DataTypeRenderStyle.Display );
	}

	/// <summary>
	/// Swaps a value whose code is "%", the code a field kind uses for InsertedNone, for a
	/// case-sensitive "?" value of the same kind, the code used by WildcardAny; every other value
	/// passes through unchanged.
	/// </summary>
	static readonly Func<MorphFieldValue, MorphFieldValue> s_fnReplaceInsertedNone = val => ( val.Code == "%" ) ? new MorphFieldValue( val.FieldKind, "?", true, null ) : val;

	public DataTypeReference ParseReferenceGreedy( string strText )
	{
		var refThis = (MorphReference)ParseReference( strText );
		// A failed base parse gives null; otherwise the data type and part of speech are kept and
		// only the field values are replaced.
		return ( refThis == null ) ? null : new MorphReference( refThis.DataType, refThis.PartOfSpeech, refThis.FieldValues.Select( s_fnReplaceInsertedNone ).ToList().AsReadOnly() );
	}
}

} // namespace Sytato.DataTypes.Morph
