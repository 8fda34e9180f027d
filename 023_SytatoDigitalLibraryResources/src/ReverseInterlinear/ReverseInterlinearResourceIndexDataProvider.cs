using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Data;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Resources.ReverseInterlinear
{
	/// <summary>
	/// Encapsulates the metadata access for one <see cref="ReverseInterlinearResource"/> and exposes those metadata as <see cref="ReverseInterlinearTranslationWordData"/>.
	/// </summary>
	/// <remarks>
	/// <para>This class exists because a number of methods were needed to read the index of a given <see cref="ReverseInterlinearResource"/> and this class encapsulates the several details of getting that work
	/// done without exposing SQLite database implementation details to the <see cref="ReverseInterlinearResource"/> class.</para>
	/// </remarks>
	public class ReverseInterlinearResourceIndexDataProvider : IDisposable
	{
		/// <summary>
		/// Both connections are opened in the constructor and stay open until Dispose, so the
		/// prepared commands can be reused across calls.
		/// </summary>
		private Connector m_connTextAlign;
		private Connector m_connWordNumber;

		private Scope m_scopeOpenTextAlign;
		private Scope m_scopeOpenWordNumber;

		private IDbCommand m_cmdGetVerseByReference;
		private IDbDataParameter m_paramReference;

		private IDbCommand m_cmdGetTranslationWordsInVerse;
		private IDbDataParameter m_paramVerseReferenceEntityId;

		private readonly DataType m_dataType;

		/// <summary>
		/// Maps each property ID to a loader for its data. For properties that are not kept, the
		/// loader returns null, so every ID read from the database has an entry.
		/// </summary>
		private readonly Dictionary<long, Func<byte[], DataTypeReference>> m_dictLoadData;

		/// <summary>
		/// Gets the <see cref="DataType"/> object passed to the constructor of this <see cref="ReverseInterlinearResourceIndexDataProvider"/> instance.
		/// </summary>
		public DataType DataType
		{
			get { return m_dataType; }
		}

		/// <summary>
		/// Gets the metadata used to create the data for the interlinear index.
		/// </summary>
		/// <param name="state">A <see cref="IWorkState"/> object for cancellation.</param>
		/// <param name="reference">The reference of the verse you need the metadata for.</param>
		/// <returns>The metadata for the words in a given verse range.</returns>
		public ReadOnlyCollection<ReverseInterlinearTranslationWordData> GetWords(IWorkState state, DataTypeReference reference)
		{
			// The verse is looked up by the serialized bytes of the reference, so the same
			// serialization must have been used when the index was built.
			m_paramReference.Value = reference.SaveToBytes();
			var vrdEntityId = (long?) m_cmdGetVerseByReference.ExecuteScalar();
			// A verse that is not in the index gives an empty list rather than an error.
			if (!vrdEntityId.HasValue)
			{
				return ListUtility.CreateReadOnlyCollection<ReverseInterlinearTranslationWordData>();
			}

			var listMappingEntityIds = new List<long>();

			var listTranslationWords = new List<ReverseInterlinearTranslationWordData>();

			// Key is mappingEntityId
			var dictTranslationWords = new Dictionary<long, ReverseInterlinearTranslationWordData>();

			m_paramVerseReferenceEntityId.Value = vrdEntityId.Value;
			using (var reader = m_cmdGetTranslationWordsInVerse.ExecuteReader())
			{
				string strWordKey;
				bool bIsPrimary;
				long nMappingEntityId;
				// Every translation word is returned in document order. Only primary words, each
				// with a distinct mapping ID, are linked to original words; if a later word shares
				// a mapping ID, it keeps an empty original-word list.
				while (reader.Read())
				{
					reader.GetValues(out strWordKey, out bIsPrimary, out nMappingEntityId);
					var tempTransWord = new ReverseInterlinearTranslationWordData(strWordKey);
					listTranslationWords.Add(tempTransWord);
					if (bIsPrimary && !dictTranslationWords.ContainsKey(nMappingEntityId))
					{
						{
							listMappingEntityIds.Add(nMappingEntityId);
							dictTranslationWords.Add(nMappingEntityId, tempTransWord);
						}
					}
				}
			}

			var listWordNumberKeys = new List<string>(listMappingEntityIds.Count);
			var dictOriginalWords = new Dictionary<string, ReverseInterlinearOriginalWordData>();

			// The IDs are invariant-culture numbers joined into an IN list, so the text of the
			// query does not depend on the current culture. Rows come back in mapping order, so
			// each word's original words are added in that order.
			string strSql = @"
				select ow.MappingEntityId, hex(ow.WordNumberKey), owd.FormKey
				from OriginalWord ow join OriginalWordData owd on ow.OriginalWordDataEntityId = owd.Id
				where ow.MappingEntityId in (" + StringUtility.Join(listMappingEntityIds.Select(id => id.ToString(CultureInfo.InvariantCulture)), ",") + @")
					and ow.WordNumberKey is not null
				order by ow.MappingOrder;";

			using (var reader = m_connTextAlign.ExecuteReader(strSql))
			{
				while (reader.Read())
				{
					long nMappingEntityId;
					string strWordNumberKey, strFormKey;

					reader.GetValues(out nMappingEntityId, out strWordNumberKey, out strFormKey);

					// Will contain a mapping to an existing instance if the current word number
					// doesn't start a new word (because a previous one with the same number did).
					ReverseInterlinearOriginalWordData tempOrigWord;
					if (!dictOriginalWords.TryGetValue(strWordNumberKey, out tempOrigWord))
					{
						listWordNumberKeys.Add(strWordNumberKey);
						tempOrigWord = new ReverseInterlinearOriginalWordData(strFormKey);
						dictOriginalWords.Add(strWordNumberKey, tempOrigWord);
					}
					// Each mapping ID in this result came from the list of primary words built
					// above, so the lookup finds an entry.
					dictTranslationWords[nMappingEntityId].AddOriginalWord(tempOrigWord);
				}
			}

			// Properties are read once for every distinct word-number key collected.
			// Data goes to the original-word object stored under each key.
			ReverseInterlinearUtility.ReadWordNumberProperties(m_connWordNumber, listWordNumberKeys, (strWordNumber, nPropertyId, abyData) =>
			{
				// Properties whose loader returns null are skipped, so only Morph, Lemma, Strongs
				// and LouwNida data is attached.
				var dataReference = m_dictLoadData[nPropertyId].Invoke(abyData);
				if (dataReference != null)
				{
					dictOriginalWords[strWordNumber].AddData(dataReference);
				}
			});

			return listTranslationWords.AsReadOnly();
		}

		/// <inheritdoc />
		public void Dispose()
		{
			// The parameters belong to the commands, so they are simply dropped. The commands are
			// disposed before the scopes and connections they use.
			m_paramReference = null;
			m_paramVerseReferenceEntityId = null;
			DisposableUtility.Dispose(ref m_cmdGetVerseByReference);
			DisposableUtility.Dispose(ref m_cmdGetTranslationWordsInVerse);
			DisposableUtility.Dispose(ref m_scopeOpenTextAlign);
			DisposableUtility.Dispose(ref m_scopeOpenWordNumber);
			DisposableUtility.Dispose(ref m_connTextAlign);
			DisposableUtility.Dispose(ref m_connWordNumber);
		}

        internal ReverseInterlinearResourceIndexDataProvider(DataType dataType, string strTextAlignConnectionString, string strWordNumberConnectionString)
		{
			m_dataType = dataType;

			// Two separate databases are used: text alignment for verses and mappings, and word
			// numbers for word properties.
			var connTa = new SQLiteConnection(strTextAlignConnectionString);
			m_connTextAlign = new Connector(connTa);
			m_scopeOpenTextAlign = m_connTextAlign.OpenConnection();

			var connWn = new SQLiteConnection(strWordNumberConnectionString);
			m_connWordNumber = new Connector(connWn);
			m_scopeOpenWordNumber = m_connWordNumber.OpenConnection();

			// The commands are prepared once here and reused by GetWords; only their parameter
			// values change between calls.
			m_cmdGetVerseByReference = m_connTextAlign.CreateCommand(@"select Id from VerseReference where Reference = @Reference;");
			m_paramReference = m_cmdGetVerseByReference.AddNamedParameter("Reference");

			m_cmdGetTranslationWordsInVerse = m_connTextAlign.CreateCommand(@"
				select tw.WordKey, tw.IsPrimary, tw.MappingEntityId
				from TranslationWord tw
				where tw.VerseReferenceEntityId = @VerseReferenceEntityId and IsExcuse = 0 and MappingEntityId is not null
				order by tw.DocumentPosition");
			m_paramVerseReferenceEntityId = m_cmdGetTranslationWordsInVerse.AddNamedParameter("VerseReferenceEntityId");

			// Cache the factories for the data types.
			m_dictLoadData = new Dictionary<long, Func<byte[], DataTypeReference>>();
			// Each property is matched by its name or by a dotted prefix. For example, "Lemma" and
			// "Lemma.x" match, but "LemmaX" does not.
			ReverseInterlinearUtility.ReadPropertyInfo(m_connWordNumber, (nId, strName, strDataTypeName) =>
			{
				if (StartsWith(strName, "Morph") ||
					StartsWith(strName, "Lemma") ||
					StartsWith(strName, "Strongs") ||
					StartsWith(strName, "LouwNida"))
				{
					// The indexer is used, so a data type name that is not registered stops
					// construction here instead of failing later.
					var dt = DataTypeManager.Instance.DataTypes[strDataTypeName];
					m_dictLoadData.Add(nId, dt.LoadReference);
				}
				else
				{
					m_dictLoadData.Add(nId, _ => null);
				}
			});
		}

		private static bool StartsWith(string strValue, string strPrefix)
		{
			// An ordinal comparison is used, so the current culture cannot change which property
			// names match.
			return strValue == strPrefix || strValue.StartsWith(strPrefix + ".", StringComparison.Ordinal);
		}
	}
}
