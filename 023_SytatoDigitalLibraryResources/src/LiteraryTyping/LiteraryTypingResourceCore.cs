/*
 * Reads literary typing rows from the volume's database and turns them into LiteraryType objects.
 * CreateShim wraps this core in the public LiteraryTypingResource, which forwards its queries
 * here. Each query creates its own connector, opens a connection and disposes both before
 * returning.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.LiteraryTyping
{
	internal sealed class LiteraryTypingResourceCore : EncryptedVolumeResourceCore
	{
		internal LiteraryTypingResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			SetDatabaseName("literarytyping.db");
		}

		protected override Resource CreateShim()
		{
			return new LiteraryTypingResource(this);
		}

		public ReadOnlyCollection<string> GetDataTypeNames(DataTypeReference reference)
		{
			using (var factory = CreateConnector())
			using (factory.OpenConnection())
			{
				// Reads column 0 of each row as a string. The query has no order by clause, so
				// names come back in whatever order the database yields them.
				using (var reader = factory.ExecuteReader(c_sqlDataTypeListQuery))
					return reader.ReadToEnd(r => r.GetValue<string>(0));
			}
		}

		public ReadOnlyCollection<LiteraryType> GetLiteraryTypes(DataTypeReference reference)
		{
			using (var factory = CreateConnector())
			using (factory.OpenConnection())
			{
				// The keys form half-open ranges, and a row matches when it overlaps the
				// reference. For a reference spanning 10 to 20, a row spanning 5 to 10 is excluded
				// because 10 < 10 fails. A row spanning 19 to 25 is included.
				using (var reader = factory.ExecuteReader(c_sqlSelect,
					"@PassageDataType", reference.DataType.Name,
					"@PastEndSortKey", reference.GetPastEndSortKey(),
					"@StartSortKey", reference.GetStartSortKey()))
				{
					string strPassageDataType;
					byte[] passageReferenceData;
					string strGenreDataType;
					byte[] genreReferenceData;
					int nLevel;

					List<LiteraryType> literaryTypes = new List<LiteraryType>();
					while (reader.Read())
					{
						reader.GetValues(out strPassageDataType, out passageReferenceData,
							out strGenreDataType, out genreReferenceData, out nLevel);

						// Each row's data type name is looked up in the shared DataTypeManager,
						// whose data type then loads the stored bytes. The genre can use a
						// different data type than the passage.
						DataTypeReference refPassage = DataTypeManager.Instance.DataTypes[strPassageDataType].LoadReference(passageReferenceData);
						DataTypeReference refGenre = DataTypeManager.Instance.DataTypes[strGenreDataType].LoadReference(genreReferenceData);

						literaryTypes.Add(new LiteraryType(refPassage, refGenre, nLevel));
					}

					// Sorts by start; at equal starts, lower (outer) levels come first, and equal
					// levels are ordered by end.
					literaryTypes.Sort(LiteraryType.HierarchyComparer);
					return literaryTypes.AsReadOnly();
				}
			}
		}

		private const string c_sqlDataTypeListQuery = @"select distinct PassageDataType from LiteraryTyping";
		/// <summary>
		/// Only rows whose passage data type matches the reference's data type can match.
		/// </summary>
		private const string c_sqlSelect =
			@"
					select PassageDataType, PassageReference, GenreDataType, GenreReference, Level
					from LiteraryTyping
					where PassageDataType = @PassageDataType and PassageStartSortKey < @PastEndSortKey and PassagePastEndSortKey > @StartSortKey";
	}
}
