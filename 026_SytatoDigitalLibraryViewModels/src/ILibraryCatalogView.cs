/*
 * Lists what a library catalog view model asks of its list view: column refresh, opening and
 * focusing selected records, scrolling, and reading or setting the selection.
 */
using Sytato.Utility;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sytato.DigitalLibrary.ViewModels
{
    public interface ILibraryCatalogView
    {
        void UpdateGridViewColumns();
        void OpenSelectedRecords();
        void ScrollToTop();
        void ScrollBestItemIntoView(Int32 nIndex);
        Boolean IsKeyboardFocusWithinListView();
        void SetFocusToListView(List<ResourceInfoModel> listSelected);

        Object ListViewSelectedItem { get; set; }
        IList ListViewSelectedItems { get; }
    }
}
