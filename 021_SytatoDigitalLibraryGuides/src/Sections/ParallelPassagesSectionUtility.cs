/*
 * Reads a resource's ParallelPassages.xml baggage as a cooperative async sequence and builds a
 * result listing the sections whose parallel groups touch a given reference. The work runs on the
 * thread pool, with cancellation points inside every loop, and switches to the sync context only
 * to construct result objects. Each section keeps only the parallel groups in which at least one
 * passage cross-reference intersects the requested reference. The first books of the Bible
 * references in kept groups are collected, sorted and passed to every kept section for
 * normalization. The result is null when the resource, baggage or XML cannot be loaded or when no
 * section qualifies.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Sytato.DataTypes;
using Sytato.DataTypes.Bible;
using Sytato.Utility;
using Sytato.Utility.Logging;
using Sytato.Utility.Threading;
using Sytato.Globalization;

namespace Sytato.DigitalLibrary.Guides.Sections
{
  public static class ParallelPassagesSectionUtility
  {
    public static IEnumerable<AsyncAction> DoResourceWork(ResourceInfo info, ResourceManager resourceManager, DataTypeReference dtrReference)
    {
      yield return AsyncActions.SwitchToThreadPool;

      ParallelPassageResourceResult result = null;
      XElement xmlDocument = null;

      Resource resource = resourceManager.OpenResource(info.ResourceId);
      if (resource != null)
      {
        using (Stream content = resource.OpenBaggage(c_strBaggageFileName))
        {
          if (content != null)
          {
            try
            {
              using (XmlReader reader = XmlReader.Create(content))
                xmlDocument = XElement.Load(reader);
            }
            catch (XmlException ex)
            {
              // Malformed XML is logged rather than thrown, leaving xmlDocument null so the caller
              // receives a null result.
              Log.Warn("Unable to load ParallelPassages.xml from {0}: {1}", resource.ResourceId, ex.Message);
            }
          }
        }
      }

      if (xmlDocument == null)
      {
        // result is still null here, so a missing resource, missing baggage or unparseable XML is
        // reported as having no parallel passages.
        yield return AsyncActions.Return(result);
      }

      XNamespace vrepNs = "http://www.sytato.com/xmlns/rich-text";
      var allReferences = new HashSet<DataTypeReference>();
      var normalizedSections = new List<ParallelPassageSectionResult>();

      // Only sections with at least one parallel child are considered, and Descendants also finds
      // sections nested anywhere in the tree.
      foreach (XElement section in from x in xmlDocument.Descendants("section")
                                   where x.Elements("parallel").Any()
                                   select x)
      {
        yield return AsyncActions.AllowCancel;

        string pos = (string)section.Attribute("pos") ?? "";
        // The title is chosen from the title elements by matching the current culture.
        string title = (string)XmlMatchLanguageUtility.MatchLanguage(Culture.Current, section.Elements("title"));
        ResourcePosition position = ResourceUtility.TryLoadPosition(resource, pos);
        var specificUrlParallelGroups = new List<ReadOnlyCollection<ParallelPassageResult>>();

        foreach (XElement parallelGroup in section.Elements("parallel"))
        {
          yield return AsyncActions.AllowCancel;

          // The flag and set are scoped to one parallel group, so a single matching passage keeps
          // the whole group, with every passage in it.
          var commonSectionReferences = new HashSet<DataTypeReference>();
          bool includeSectionReferences = false;
          var specificUrlParallels = new List<ParallelPassageResult>();

          foreach (XElement passageElement in parallelGroup.Elements("passage"))
          {
            yield return AsyncActions.AllowCancel;

            string xref = (string)passageElement.Attribute(vrepNs + "xref");
            var currentUrlReferences = new List<DataTypeReference>();

            if (xref != null)
            {
              // xref holds space-separated reference strings; unparseable ones are logged and
              // skipped, so a passage can end up with an empty reference list.
              foreach (string strUrl in xref.Split(' '))
              {
                yield return AsyncActions.AllowCancel;

                DataTypeReference dtr = DataTypeUtility.TryLoadReferenceOrRenderedAttribute(strUrl);
                if (dtr != null)
                {
                  currentUrlReferences.Add(dtr);

                  if (dtr is BibleReference)
                  {
                    // Other data types are converted to the Bible type, and only the first book of
                    // the first conversion is recorded, so the shared list works at book
                    // granularity.
                    var biblical = dtr.DataType == CommonDataTypes.Bible ? dtr : DataTypeUtility.ConvertTo(dtr, CommonDataTypes.Bible).FirstOrDefault();
                    if (biblical != null)
                      commonSectionReferences.Add(((BibleReference)biblical).FirstBook);
                  }

                  // Once true, the flag stays set for the rest of the group, which skips further
                  // intersection checks.
                  if (!includeSectionReferences)
                    includeSectionReferences = DataTypeUtility.IntersectsWithConversion(dtrReference, dtr);
                }
                else
                {
                  Log.Warn("Unable to load reference {0} from ParallelPassages.xml in resource {1}", strUrl, resource.ResourceId);
                }
              }

              // The set accumulates across the group, so books from passages read before the first
              // match are added as well once a later passage matches.
              if (includeSectionReferences)
                allReferences.AddRange(commonSectionReferences);
            }

            specificUrlParallels.Add(new ParallelPassageResult(currentUrlReferences));
          }

          if (includeSectionReferences)
            specificUrlParallelGroups.Add(specificUrlParallels.AsReadOnly());
        }

        if (specificUrlParallelGroups.Count == 0) continue;

        // The section result is constructed on the sync context, and work then returns to the
        // thread pool.
        yield return AsyncActions.SwitchToSyncContext;

        var normalizedSection = new ParallelPassageSectionResult(title, position, specificUrlParallelGroups.AsReadOnly());

        yield return AsyncActions.SwitchToThreadPool;

        normalizedSections.Add(normalizedSection);
      }

      if (normalizedSections.Count != 0)
      {
        yield return AsyncActions.SwitchToSyncContext;

        // Every kept section is normalized against the same sorted list of collected books, which
        // gives them a shared ordering.
        ReadOnlyCollection<DataTypeReference> references = DataTypeUtility.Sort(allReferences);
        foreach (var normalizedSection in normalizedSections)
        {
          normalizedSection.NormalizeParallelSectionResults(references);
        }

        result = new ParallelPassageResourceResult(info.ResourceId, info.Title, normalizedSections.AsReadOnly());
      }

      yield return AsyncActions.Return(result);
    }

    private const string c_strBaggageFileName = "ParallelPassages.xml";
    private static readonly Logger Log = LogManager.GetLogger("ParallelPassages");
  }
}
