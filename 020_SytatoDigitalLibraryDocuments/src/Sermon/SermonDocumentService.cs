/*
 * Looks up sermon documents and builds the data shown with them: Bible-book facet terms counted
 * across documents, and a status derived from occasion dates. The public lookup wraps
 * DoGetSermonDocuments in a timed debug log scope. The managers, preferred Bible data type and
 * field services are taken in the constructor and kept for the service's lifetime.
 * CumulativeTimedDebug lets a caller add up the time of several separate stretches and log the
 * total once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.DigitalLibrary.Documents.Sermon.Dtos;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Lorvinix.SermonWriterApi;
using TitleUtility = Sytato.Globalization.UserTitleUtility;

namespace Sytato.DigitalLibrary.Documents.Sermon
{
    public sealed partial class SermonDocumentService
    {
        public SermonDocumentService(DocumentManager documentManager, SermonManager sermonManager, BibleDataType preferredBibleDataType, SermonDocumentFieldServices fieldServices)
        {
            m_documentManager = documentManager;
            m_sermonManager = sermonManager;
            m_preferredBibleDataType = preferredBibleDataType;
            m_fieldServices = fieldServices;
        }

        public async Task<GetSermonDocumentsResponseDto> GetSermonDocuments(GetSermonDocumentsRequestDto request, CancellationToken cancellationToken)
        {
            // The scope is disposed only after the awaited work finishes, so the logged time
            // covers the whole async lookup.
            using (LogUtility.TimedDebug(Log, "Finding sermon documents."))
                return await DoGetSermonDocuments(request, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Counts, for each Bible book, how many documents reference it, then lists the books with
        /// a nonzero count in the preferred Bible's book order.
        /// </summary>
        private IReadOnlyList<SermonDocumentFacetTerm> GetKeyPassagesFacetTerms(IEnumerable<Lorvinix.SermonWriterApi.Client.Dtos.SermonDocumentDto> documents, string normalizedFacetFindText)
        {
            // Indexed directly by canonical book number, so numbers 0 through 87 fit; both loops
            // skip any book numbered above 87.
            int[] counts = new int[88];

            foreach (var referenceTags in documents.Select(x => x.Content.Info.TagsInfo?.ReferenceTags).WhereNotNull())
            {
                // Distinct makes each document count at most once per book, so a document tagged
                // with Gen 1 and Gen 3–Exod 2 adds one to Genesis and one to Exodus.
                foreach (var bookIndex in referenceTags.Select(x => DataTypeUtility.TryLoadReference(x.Raw)).WhereNotNull().Cast<BibleReference>().SelectMany(x => BibleReferenceUtility.EnumerateBooks(x.StartPoint, x.EndPoint)).Select(x => x.StartPoint.Book.CanonicalNumber).Where(x => x <= 87).Distinct())
                    counts[bookIndex]++;
            }

            var terms = new List<SermonDocumentFacetTerm>();
            var dataTypeFormatInfo = m_preferredBibleDataType.CurrentCultureFormatInfo;

            foreach (BibleReference bibleReference in BibleReferenceUtility.EnumerateBooks(m_preferredBibleDataType.FirstBook, m_preferredBibleDataType.LastBook))
            {
                int bookIndex = bibleReference.StartPoint.Book.CanonicalNumber;
                if (bookIndex <= 87)
                {
                    int count = counts[bookIndex];
                    if (count != 0)
                    {
                        string localizedLabel = dataTypeFormatInfo.RenderReference(bibleReference, DataTypeRenderStyle.NonLocalized);
                        // A null find text disables filtering; otherwise the normalized label is
                        // matched against the already-normalized filter text using the current
                        // culture.
                        if (normalizedFacetFindText is null || TitleUtility.TitleMatchesFilter(TitleUtility.NormalizeTitle(localizedLabel), normalizedFacetFindText, CultureInfo.CurrentCulture))
                            terms.Add(new SermonDocumentFacetTerm { Count = count, Label = localizedLabel, Value = bibleReference.SaveToString() });
                    }
                }
            }

            return terms;
        }

        /// <summary>
        /// Occasions without a date are ignored when looking for the next one, so a list with only
        /// undated occasions yields Delivered.
        /// </summary>
        private static SermonDocumentStatus GetDocumentStatus(IReadOnlyList<Lorvinix.SermonWriterApi.Client.Sync.Dtos.OccasionInfoDto> occasions)
        {
            if (occasions is null || !occasions.Any())
                return SermonDocumentStatus.Idea;

            var today = DateTime.Today;

            var nextOccasion = occasions.Where(x => x.Date is { } date && date >= today).OrderBy(x => x.Date).FirstOrDefault();
            if (nextOccasion is null)
                return SermonDocumentStatus.Delivered;

            // For example, an occasion today or in 7 days gives InProgress, one in 10 days gives
            // Upcoming, and one in 45 days gives Planned.
            if (nextOccasion.Date - today <= TimeSpan.FromDays(7))
                return SermonDocumentStatus.InProgress;
            if (nextOccasion.Date - today <= TimeSpan.FromDays(30))
                return SermonDocumentStatus.Upcoming;

            return SermonDocumentStatus.Planned;
        }

        /// <summary>
        /// The returned outer scope logs the summed time when disposed; each scope from
        /// getTimedScope times one stretch and adds it to the shared total, so inner scopes must be
        /// disposed before the outer one to be counted.
        /// </summary>
        private static Scope CumulativeTimedDebug(string message, out Func<Scope> getTimedScope)
        {
            if (Log.IsDebugEnabled)
            {
                long cumulativeMilliseconds = 0;
                getTimedScope = delegate
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    return Scope.Create(delegate
                    {
                        sw.Stop();
                        // The total is captured by both closures, which is how the outer scope
                        // sees every inner measurement.
                        cumulativeMilliseconds += sw.ElapsedMilliseconds;
                    });
                };
                Log.Debug($"(Timed) {message}");
                return Scope.Create(delegate
                {
                    Log.Debug($"({TimeSpanUtility.FormatForLogging(TimeSpan.FromMilliseconds(cumulativeMilliseconds))}) {message}");
                });
            }
            else
            {
                // With debug logging off, no stopwatches run and both scopes do nothing.
                getTimedScope = delegate
                {
                    return Scope.Empty;
                };
                return Scope.Empty;
            }
        }

        private static readonly Logger Log = LogManager.GetLogger("SermonDocumentService");
        private readonly DocumentManager m_documentManager;
        private readonly SermonManager m_sermonManager;
        private readonly SermonDocumentFieldServices m_fieldServices;
        private readonly BibleDataType m_preferredBibleDataType;
    }
}
