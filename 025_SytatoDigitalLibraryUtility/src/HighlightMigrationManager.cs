/*
 * Moves a user's highlight markup into notes documents: one notes document per markup palette that
 * has highlights, plus one more document for the orphaned highlights. The static entry point
 * checks its arguments and builds an instance that holds the user, the notes manager taken from
 * the document manager, and the markup manager. Each palette, and then the orphaned set, is
 * handled inside its own pair of nested migrators, a notes one and a markup one. Each pair commits
 * notes first, then markup. A shared flag requests a database backup only from the first pair of
 * migrators opened.
 */
using System;
using System.Linq;
using Sytato.DigitalLibrary.Documents;
using Sytato.DigitalLibrary.Documents.Notes;
using Sytato.DigitalLibrary.VisualMarkup;
using Sytato.Globalization;
using Sytato.Utility;
using Lorvinix.Documents.Contracts.NotesDocs.V1;

namespace Sytato.DigitalLibrary.Utility
{
    /// <summary>
    /// Manages the user migration from legacy annotation markup to highlight notes.
    /// </summary>
    internal sealed class HighlightMigrationManager
    {
        /// <summary>
        /// Any existing highlights in the user's account are migrated to highlight notes with one migration per markup style. 
        /// </summary>
        public static void MigrateHighlights(User user, DocumentManager documentManager, VisualMarkupManager visualMarkupManager)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }
            if (documentManager == null)
            {
                throw new ArgumentNullException("documentManager");
            }
            if (visualMarkupManager == null)
            {
                throw new ArgumentNullException("visualMarkupManager");
            }

            // The constructor is private, so instances exist only here, after all three arguments
            // have been checked.
            var migrationManager = new HighlightMigrationManager(user, documentManager, visualMarkupManager);
            migrationManager.MigrateHighlights();
        }

        private void MigrateHighlights()
        {
            // Migrate markup that has been applied to resources.

            var palettes = m_visualMarkupManager.GetMarkupPalettes();
            foreach (var palette in palettes)
            {
                MigrateHighlightsForPalette(palette);
            }

            // We also need to migrate orphaned highlights that are recorded in the markup database but which no longer have a pointer in the annotationd.dat file.

            MigrateOrphanedHighlights();
        }

        private void MigrateHighlightsForPalette(IVisualMarkupPalette palette)
        {
            // The notes migrator is opened first and disposed last. When the inner block returns
            // early, both migrators are disposed without Commit having been called.
            using (var notesHighlightMigrator = m_notesManager.BeginHighlightMigration(m_shouldBackupDatabase))
            {
                using (var markupHighlightMigrator = m_visualMarkupManager.BeginHighlightMigration(m_shouldBackupDatabase))
                {
                    // The flag is cleared as soon as the first pair has started, even if that
                    // palette then finds nothing to migrate. With palettes A and B, only A's pair
                    // is asked to back up; B's pair and the orphan pair are not.
                    m_shouldBackupDatabase = false;

                    // Migration infos from every style of the palette are flattened into one
                    // collection, so they can be counted and then handed to the notes side in one
                    // call.
                    var markupMigrationInfos = EnumerableUtility.ToReadOnlyCollection(
                        palette.Styles.SelectMany(style => markupHighlightMigrator.GetMarkupMigrationInfosForStyle(style)));

                    // A palette with no highlights in any of its styles gets no notes document and
                    // nothing is marked as migrated.
                    if (markupMigrationInfos.Count == 0)
                    {
                        return;
                    }

                    var documentTitle = palette.PaletteName;
                    // User palettes keep their own name as the title. Every other category uses
                    // its display name in en-US. The palette name is still passed as the
                    // document's palette identifier.
                    if (palette.Category != VisualMarkupNamedStyleCategory.User)
                    {
                        // For palettes other than user palettes, use the palette category name for the document title.
                        documentTitle = VisualMarkupSystemStyle.GetVisualMarkupDisplayCategory(
                            palette.Category, Culture.EnglishUS.ResourceCultureInfo);
                    }

                    notesHighlightMigrator.CreateDocumentForPalette(m_user.LorvinixId, palette.PaletteName, documentTitle, markupMigrationInfos);
                    // All of the palette's styles are marked as migrated, including any that
                    // contributed no infos.
                    markupHighlightMigrator.SetHighlightsMigratedForStyles(palette.Styles);

                    // Both commits happen only after the document is created and the styles are
                    // marked.
                    notesHighlightMigrator.Commit();
                    markupHighlightMigrator.Commit();
                }
            }
        }

        private void MigrateOrphanedHighlights()
        {
            using (var notesHighlightMigrator = m_notesManager.BeginHighlightMigration(m_shouldBackupDatabase))
            {
                using (var markupHighlightMigrator = m_visualMarkupManager.BeginHighlightMigration(m_shouldBackupDatabase))
                {
                    m_shouldBackupDatabase = false;

                    // Orphaned highlights all go into a single document, whose identifier and
                    // title come from NotesMigrationUtility rather than from a palette.
                    var markupMigrationInfos = markupHighlightMigrator.GetMarkupMigrationInfosForOrphanedHighlights();

                    if (markupMigrationInfos.Count == 0)
                    {
                        return;
                    }

                    notesHighlightMigrator.CreateDocumentForPalette(
                        m_user.LorvinixId, NotesMigrationUtility.MissingStylePaletteId, NotesMigrationUtility.MissingStylePaletteTitle, markupMigrationInfos);
                    markupHighlightMigrator.SetHighlightsMigratedForOrphanedHighlights();

                    notesHighlightMigrator.Commit();
                    markupHighlightMigrator.Commit();
                }
            }
        }

        private HighlightMigrationManager(User user, DocumentManager documentManager, VisualMarkupManager visualMarkupManager)
        {
            m_user = user;
            m_documentManager = documentManager;
            // The explicit cast throws InvalidCastException if the kind manager for notes
            // documents is some other type.
            m_notesManager = (NotesManager)m_documentManager.GetDocumentKindManager(NotesDocument.DocumentKind);
            m_visualMarkupManager = visualMarkupManager;

            m_shouldBackupDatabase = true;
        }

        private readonly User m_user;
        private readonly DocumentManager m_documentManager;
        private readonly NotesManager m_notesManager;
        private readonly VisualMarkupManager m_visualMarkupManager;

        /// <summary>
        /// True only until the first pair of migrators has been opened; read and cleared by both
        /// migration methods.
        /// </summary>
        private bool m_shouldBackupDatabase;
    }
}
