/*
 * Holds the data a syntax resource core builds once during construction: database settings, query
 * options, template filenames and the associated resource id. The constructor starts TermLists as
 * an empty dictionary, so it is non-null unless reassigned through its public setter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.DigitalLibrary.Syntax;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.SyntaxDatabase
{
    /// <summary>
    /// Caches commonly used data gathered during the creation of a syntax resource.
    /// </summary>
    internal sealed class SyntaxDatabaseResourceInfo
    {
        public SyntaxDatabaseResourceInfo()
        {
            TermLists = new Dictionary<string, ReadOnlyCollection<string>>();
        }
        public SyntaxDatabaseSettings Settings { get; set; }
        public SyntaxQueryOptions QueryOptions { get; set; }
        public ReadOnlyCollection<string> Templates { get; set; }
        public Dictionary<string, ReadOnlyCollection<string>> TermLists { get; set; }
        public string AssociatedResourceId { get; set; }
    }
}
