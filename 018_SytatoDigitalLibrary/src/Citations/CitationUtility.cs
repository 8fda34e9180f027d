using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DataTypes.Specific;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Citations
{
	/// <summary>Utility class for creating citations.</summary>
	[ ObjectiveCVisible ]
	public static class CitationUtility
	{
		/// <summary>Gets the active citation fields for the specified resource and the one of its milestone indexes that supports citation fields.  Citation fields are zero or more of: type, physical-unit, and reference.</summary>
		/// <param name="citationFields">The generic citation fields (from CreateGenericCitationFields).  Guaranteed to be valid.</param>
		/// <param name="resource">The resource to get citation fields for.</param>
		/// <param name="positionStart">The starting position of the range (e.g. highlight).</param>
		/// <param name="positionEnd">The ending position (inclusive) of the range (e.g. highlight).</param>
		/// <returns>A representation of the citation fields as dictionary maps from field name to field value containing zero or more items of: { type: [type], physical-unit: [physical-unit], reference: [reference] }.</returns>
		public static IDictionary<string, string> GetActiveCitationFields( IDictionary<string, string> citationFields, Resource resource, ResourcePosition positionStart = null, ResourcePosition positionEnd = null )
		{
			return GetActiveCitationFields( citationFields, resource, MilestoneLoader, positionStart, positionEnd );
		}

		/// <summary>Gets the active citation fields for the specified resource and the one of its milestone indexes that supports citation fields.  Citation fields are zero or more of: type, physical-unit, and reference.</summary>
		/// <param name="citationFields">The generic citation fields (from CreateGenericCitationFields).  Guaranteed to be valid.</param>
		/// <param name="resource">The resource to get citation fields for.</param>
		/// <param name="fnLoadMilestonesFromIndex">Override for loading milestone ranges from a milestone index.</param>
		/// <param name="positionStart">The starting position of the range (e.g. highlight).</param>
		/// <param name="positionEnd">The ending position (inclusive) of the range (e.g. highlight).</param>
		/// <returns>A representation of the citation fields as dictionary maps from field name to field value containing zero or more items of: { type: [type], physical-unit: [physical-unit], reference: [reference] }.</returns>
		public static IDictionary<string, string> GetActiveCitationFields( IDictionary<string, string> citationFields, Resource resource, Func<ResourceMilestoneIndex, Resource, ResourcePosition, ResourcePosition, ReadOnlyCollection<ResourceMilestoneRange>> fnLoadMilestonesFromIndex, ResourcePosition positionStart = null, ResourcePosition positionEnd = null )
		{
			// Give precedence to the bibliographic citation fields for the resource, if available
			ResourceMilestoneIndex biblioIndex;
			// Biblio fields are applied first so that page or Bible fields found later overwrite
			// the same keys.
			if ( resource.MilestoneIndexes.TryFirst( x => x.DataTypeName == "biblio", out biblioIndex ) )
			{
				var biblioRanges = fnLoadMilestonesFromIndex( biblioIndex, resource, positionStart, positionEnd );
				if ( biblioRanges != null )
				{
					// Only get the first reference and only use the first biblio citation (work), even though it can have more than one (work, serial, article, etc)
					var references = biblioRanges.WhereNotNull().SelectMany( x => x.References.EmptyIfNull() ).ToReadOnlyCollection();
					if ( references.Count != 0 )
					{
						var reference = references[ 0 ];
						var citationFieldsBiblio = biblioIndex.DataType.CurrentCultureFormatInfo.ConvertReferenceToCitationFields( reference );
						citationFields = UpdateCitationFields( citationFields, citationFieldsBiblio );
					}
				}
			}

			var range = default( ReadOnlyCollection<ResourceMilestoneRange> );
			var dataTypeFormatInfo = default( DataTypeFormatInfo );
			string currentCitationType;
			// The Bible index is tried only when the type, possibly just set from biblio, is the
			// Bible monograph type.
			if ( citationFields.TryGetValue( "type", out currentCitationType ) && currentCitationType == "text.monograph.bible" )
			{
				ResourceMilestoneIndex index;
				if ( resource.MilestoneIndexes.TryFirst( x => x.DataType is BibleDataType, out index ) )
				{
					range = fnLoadMilestonesFromIndex( index, resource, positionStart, positionEnd );
					// The format info is recorded only when ranges loaded, keeping range and
					// format info set together.
					if ( range != null ) dataTypeFormatInfo = index.DataType.CurrentCultureFormatInfo;
				}
			}

			// Choose a default index based on what index types are more likely to include citation fields, even if the data type itself doesn't support citation fields
			if ( range == null )
			{
				ResourceMilestoneIndex index;
				// Preferred page data types are tried before any other page index; Verify enforces
				// that these types support citation fields.
				if ( resource.MilestoneIndexes.TryFirst( x => ( x.Kind == ResourceMilestoneIndexKind.Page && ( x.DataType is VolumeNumberPageDataType || x.DataType is VolumePageDataType || x.DataType is PageDataType ) ), out index ) )
				{
					Verify.IsTrue( index.DataType.SupportsCitationFields );
					range = fnLoadMilestonesFromIndex( index, resource, positionStart, positionEnd );
					// Unlike the other branches, format info is set even when loading returns
					// null; the next step then overwrites both.
					dataTypeFormatInfo = index.DataType.CurrentCultureFormatInfo;
				}
			}

			// Choose any page milestone that supports citation fields
			if ( range == null )
			{
				// Fallback: the first page index that supports citation fields and yields a range
				// wins.
				foreach ( var index in resource.MilestoneIndexes )
				{
					if ( index.Kind == ResourceMilestoneIndexKind.Page && index.DataType.SupportsCitationFields )
					{
						range = fnLoadMilestonesFromIndex( index, resource, positionStart, positionEnd );
						if ( range != null )
						{
							dataTypeFormatInfo = index.DataType.CurrentCultureFormatInfo;
							break;
						}
					}
				}
			}

			if ( range != null )
			{
				Verify.IsTrue( dataTypeFormatInfo != null && dataTypeFormatInfo.DataType.SupportsCitationFields );
				// The first and last references span the selection, e.g. pages 10 through 14
				// become one range when the data type supports ranges.
				var references = range.WhereNotNull().SelectMany( item => item.References ).ToReadOnlyCollection();
				if ( references.Count != 0 )
				{
					var reference = references[ 0 ];
					var referenceRange = reference.DataType as IRangedDataType;
					DataTypeReference referenceTo;
					// A single reference, or a type without range support, keeps just the first
					// reference.
					if ( references.Count > 1 && referenceRange != null && referenceRange.TryCreateReferenceRange( reference, references.Last(), out referenceTo ) )
						reference = referenceTo;

					var citationFieldsPageRange = dataTypeFormatInfo.ConvertReferenceToCitationFields( reference );
					citationFields = UpdateCitationFields( citationFields, citationFieldsPageRange );
				}
			}

			// The input dictionary is never modified; UpdateCitationFields returns a new copy
			// whenever fields change.
			return citationFields;
		}

		/// <summary>Gets the citation fields for the specified info, if any.</summary>
		/// <param name="info">The metadata of the resource to get citation fields for.</param>
		/// <returns>A representation of the citation fields as dictionary maps from field name to field value containing zero or more items of: { type: [type], physical-unit: [physical-unit], reference: [reference] }.</returns>
		public static ReadOnlyDictionary<string, string> CitationFieldsFromResourceInfo( ResourceInfo info )
		{
			var fields = new Dictionary<string, string>( info.CitationFields );
			// Add throws if the info's citation fields already contain a "type" key.
			if ( info.Type != null ) fields.Add( "type", info.Type );
			return fields.AsReadOnly();
		}

		private static ReadOnlyCollection<ResourceMilestoneRange> MilestoneLoader( ResourceMilestoneIndex index, Resource resource, ResourcePosition start, ResourcePosition end )
		{
			var milestone = ResourceUtility.LoadMilestonesFromIndex( index, resource, start, end );
			// Wraps the single loaded milestone so it matches the loader delegate shape; null
			// means nothing was found.
			return ( milestone != null ) ? ListUtility.CreateReadOnlyCollection( new[] { milestone } ) : null;
		}

		private static IDictionary<string, string> UpdateCitationFields( IDictionary<string, string> baseCitationFields, IDictionary<string, string> newCitationFields )
		{
			var citationFields = new Dictionary<string, string>( baseCitationFields );
			// Later values overwrite earlier ones for the same key.
			foreach ( var field in newCitationFields ) citationFields[ field.Key ] = field.Value;
			return citationFields;
		}
	}
}
