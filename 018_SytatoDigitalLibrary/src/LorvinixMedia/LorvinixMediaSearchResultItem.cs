/*
 * Pairs a collection of matched media items with a Total count. Items is a public field, and Total
 * has a public setter.
 */
using System.Collections.ObjectModel;
using Sytato.SearchEngine;
using Sytato.Utility;
using Sytato.Utility.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lorvinix.MediaServices;

namespace Sytato.DigitalLibrary.LorvinixMedia
    {
    public class LorvinixMediaSearchResultItem
        {
        public ReadOnlyCollection<MediaItemInfo> Items;
        public int Total { get; set; }
        }
    }
