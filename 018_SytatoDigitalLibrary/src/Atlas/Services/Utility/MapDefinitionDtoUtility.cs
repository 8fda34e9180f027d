/*
 * Converts a service map definition DTO to AtlasMapInfo, loading its search references and
 * validating kind and language before building the result.
 */
using Lorvinix.AtlasServices;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Lorvinix.AtlasServices.Client.Dtos;

namespace Sytato.DigitalLibrary.Atlas.Services.Utility
{
	static class MapDefinitionDtoUtility
	{
		public static AtlasMapInfo ToAtlasMapInfo(this MapDefinitionDto dto)
		{
			var searchReferences = new System.Collections.Generic.List<AtlasSearchReference>();
			var referencesSet = new System.Collections.Generic.List<DataTypeReference>();
			// Null entries, entries without a reference, and references that throw FormatException
			// while loading or converting are skipped rather than failing the map.
			foreach (var searchReferenceDto in dto.SearchReferences)
			{
				try
				{
					if (searchReferenceDto != null && searchReferenceDto.Reference != null)
					{
						var reference = DataTypeManager.Instance.LoadReference(searchReferenceDto.Reference);
						// Duplicates are detected on the loaded reference, before any Bible
						// conversion, so the first occurrence and its priority win.
						if (!referencesSet.Contains(reference))
						{
							referencesSet.Add(reference);
							// Bible references are converted to the common Bible type when a
							// conversion exists; otherwise the loaded reference is kept.
							if (reference is BibleReference)
							{
								var converted =
									DataTypeUtility.ConvertIfNeeded(CommonDataTypes.Bible, new[] { reference }).FirstOrDefault();
								if (converted != null)
								{
									reference = converted;
								}
							}
							searchReferences.Add(new AtlasSearchReference(reference, searchReferenceDto.Priority));
						}
					}
				}
				catch (System.FormatException)
				{
					// Ignore
				}
			}
			var mapKind = MapKindDtoUtility.ToMapKind(dto.Kind);
			var language = LanguageName.TryCreate(dto.Language);
			// Only story maps need a valid language; a background map may carry a null language.
			if (language == null && mapKind == MapKind.StoryMap)
			{
				throw new AtlasException(AtlasExceptionReason.BadData,
					"Language: {0} is not valid".FormatInvariant(dto.Language));
			}
			return new AtlasMapInfo(dto.Identifier.ToMapIdentifier(), dto.BaseMapId, language, mapKind,
				dto.Title,
				dto.RichTextTitle,
				dto.Categories, dto.StyleKinds.ToReadOnlyCollection(), dto.DefaultStyle,
				dto.Bounds.ToGeoEnvelope(), dto.MinZoom, dto.MaxZoom,
				dto.DefaultCenter.ToGeoCoordinate(),
				dto.DefaultZoom, dto.Importance, searchReferences.ToReadOnlyCollection());
		}
	}
}
