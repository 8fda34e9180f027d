using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.Utility.Data;
using System.Text;

namespace Sytato.DigitalLibrary.Resources.Pronunciations
{
	/// <summary>
	/// Represents a resource object for a pronunciation resource.
	/// </summary>
	internal sealed class PronunciationsResourceCore : EncryptedVolumeResourceCore
	{
		/// <summary>
		/// The optional "about" document inside the volume. GetAboutStream returns null when it is
		/// absent.
		/// </summary>
		private const string c_strAboutFileName = "about.xml";

		private const string c_strSqlGetPronunciations = "select Lemma, FileName from LemmaPronunciations";
		/// <summary>
		/// This query matches on the stored normalized column, so the lemma passed in must be
		/// normalized the same way (see below) or nothing matches.
		/// </summary>
		private const string c_strSqlGetPronunciationsMatchingLemma = "select Lemma, FileName from LemmaPronunciations where LemmaNormalized = @LemmaNormalized";

		protected override Resource CreateShim()
        {
            return new PronunciationsResource(this);
        }

		/// <summary>
		/// Gets all the pronunciations in the resource.
		/// </summary>
		/// <param name="strResourceId">The resource ID of the <see cref="PronunciationsResource"/> instance that we're reading from.</param>
		/// <returns>All the <see cref="Pronunciation"/> objects in the resource.</returns>
		internal ReadOnlyCollection<Pronunciation> GetPronunciations(string strResourceId)
		{
			// The connection scope must stay open while the reader runs. ReadToEnd finishes
			// reading before the using blocks close the reader and connection.
			using (var connector = CreateConnector())
			using (var scDb = connector.OpenConnection())
			using (var reader = connector.ExecuteReader(c_strSqlGetPronunciations))
			{
				return reader.ReadToEnd(r => new Pronunciation(r.GetString(0), r.GetString(1), strResourceId));
			}
		}

		/// <summary>
		/// Gets the pronunciations for a <see cref="LemmaReference"/>.
		/// </summary>
		/// <param name="dtrLemma">The <see cref="LemmaReference"/> object to match the <see cref="Pronunciation"/> objects against.</param>
		/// <param name="strResourceId">The resource ID of the <see cref="PronunciationsResource"/> instance that we're reading from.</param>
		/// <returns>The corresponding <see cref="Pronunciation"/> objects to <paramref name="dtrLemma"/>.</returns>
		internal ReadOnlyCollection<Pronunciation> GetPronunciations(LemmaReference dtrLemma, string strResourceId)
		{
			// The lemma is composed to Unicode form C, then case-folded, so composed and
			// decomposed spellings, or spellings that differ only in case, find the same rows. The
			// order of these steps matters: normalizing first keeps combining marks intact before
			// folding.
			var strNormalizedLemma = StringUtility.FoldCase(dtrLemma.Text.Normalize(NormalizationForm.FormC));
			using (var connector = CreateConnector())
			using (var scDb = connector.OpenConnection())
			using (var reader = connector.ExecuteReader(c_strSqlGetPronunciationsMatchingLemma, "LemmaNormalized", strNormalizedLemma))
			{
				return reader.ReadToEnd(r => new Pronunciation(r.GetString(0), r.GetString(1), strResourceId));
			}
		}

		/// <summary>
		/// Gets a <see cref="Stream"/> for a given pronunciation.
		/// </summary>
		/// <param name="pronunciation">The pronunciation being requested.</param>
		/// <returns>A <see cref="Stream"/> for the given pronunciation's audio.</returns>
		internal Stream GetPronunciationStream(Pronunciation pronunciation)
		{
			// The file name from the database is opened as-is inside the encrypted volume.
			return Volume.OpenStream(pronunciation.FileName);
		}

		/// <summary>
		/// Gets the "about this resource" stream.
		/// </summary>
		/// <returns>The "about this resource" stream.</returns>
		internal Stream GetAboutStream()
		{
			Stream s;
			// TryOpenStream is used so that a missing file gives null instead of an exception. The
			// result of the try call is not checked; the null stream is what signals absence.
			Volume.TryOpenStream(c_strAboutFileName, out s);
			return s;
		}

		/// <summary>
		/// Initializes a <see cref="PronunciationsResourceCore"/> object.
		/// </summary>
		/// <param name="volume">An <see cref="EncryptedVolume"/> object.</param>
		internal PronunciationsResourceCore(EncryptedVolume volume)
			: base(volume)
		{
			// The database name must be set in the constructor, before any query opens a
			// connection.
			SetDatabaseName("pronunciations.db");
		}
	}
}
