/*
 * Abstract base for knowledgebase entries that are backed by a row in Bk. Before the base
 * SemanticDataObject constructor runs, it looks up that row's SemanticDataId and passes it on.
 * After that it loads, in order, the description in the best-matching language, the see-also keys
 * and the possibly-same keys. Subclasses only have to supply PreferredName.
 */
using System;
using System.Collections.ObjectModel;

using Sytato.DataTypes;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.RichText;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Data;

namespace Sytato.DigitalLibrary.Resources.SemanticDataResources
{
	// NOTE: This class has no dependency on SearchEngine.

	public abstract class BkObject : SemanticDataObject
	{
		private const string c_strSqlGetSemanticId =
			@"select SemanticDataId from Bk where Id = @RecordId limit 1;";

		private const string c_strSqlGetDescription =
			@"select RichText from Descriptions where bkId = @RecordId and Language = @Language limit 1;";

		private const string c_strSqlGetSeeAlsos =
			@"select BkKey from SeeAlsos where bkId = @RecordId;";

		private const string c_strSqlGetPossiblySames =
			@"select BkKey from PossiblySames where bkId = @RecordId;";

		private readonly ReadOnlyCollection<RichTextElement> m_listDescription;
		private readonly ReadOnlyCollection<string> m_listSeeAlso;
		private readonly ReadOnlyCollection<string> m_listPossiblySame;

		/// <summary>
		/// The base class gets the semantic data id read from Bk, not nRecordId, so Id on this
		/// object is that semantic id.
		/// </summary>
		protected BkObject(IConnector conn, long nRecordId, SemanticDataResourceMetadata metadata)
			: base(
				conn,
				conn.ExecuteScalar<long>(
					c_strSqlGetSemanticId,
					"RecordId", nRecordId
				),
				metadata
			)
		{
			if (conn == null)
				throw new ArgumentNullException("conn");

			if (metadata == null)
				throw new ArgumentNullException("metadata");

			{
				// DisposeAfter disposes the command once the lambda returns its value. Only
				// RecordId is bound here; "Language" and the metadata go to
				// GetBestMatchingForCurrentLanguage, which returns the chosen text or null.
				var strDescription =
					conn.CreateCommand(c_strSqlGetDescription).DisposeAfter(
						cmd =>
						{
							var parm = cmd.AddNamedParameter("RecordId");
							parm.Value = nRecordId;
							return cmd.GetBestMatchingForCurrentLanguage<string>("Language", metadata);
						}
					);

				// When no description row is found, the result is an empty collection rather than
				// an XML parse of null. Otherwise the stored XML is read into rich text elements.
				this.m_listDescription =
					(strDescription == null) ?
					ListUtility.CreateReadOnlyCollection<RichTextElement>() :
					DigitalLibraryRichText.Serializer.ReadRichTextFromXml(strDescription);
			}

			using (var reader = conn.ExecuteReader(
				c_strSqlGetSeeAlsos,
				"RecordId", nRecordId
			))
			{
				// Each row yields one key string; the keys are kept as plain text and not resolved
				// to objects.
				this.m_listSeeAlso =
					reader.ReadToEnd(r =>
						r.GetString(0)
					);
			}

			using (var reader = conn.ExecuteReader(
				c_strSqlGetPossiblySames,
				"RecordId", nRecordId
			))
			{
				this.m_listPossiblySame =
					reader.ReadToEnd(r =>
						r.GetString(0)
					);
			}
		}

		/// <summary>
		/// Supplied by each subclass; this base loads no name.
		/// </summary>
		public abstract string PreferredName { get; }

		public ReadOnlyCollection<RichTextElement> Description { get { return this.m_listDescription; } }

		public ReadOnlyCollection<string> SeeAlso { get { return this.m_listSeeAlso; } }

		public ReadOnlyCollection<string> PossiblySame { get { return this.m_listPossiblySame; } }

		public BibleKnowledgebaseReference BkReference
		{
			// A new reference is built from the inherited Id on every read.
			get { return CommonDataTypes.BibleKnowledgebase.CreateReference(this.Id); }
		}
	}
}
