/*
 * Builds the list of resources to choose from for grammatical relationship lookups in one
 * language, and tracks the choice. The list holds a default entry, a separator, and then one entry
 * per grammatical relationship resource whose languages include the given language, sorted by
 * abbreviated title. The selection starts on the default provider. Changing it to a different
 * provider runs the callback passed to the constructor, and Select assigns only providers that
 * CanSelect accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sytato.DigitalLibrary.Controls;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.GrammaticalRelationships;
using Sytato.DigitalLibrary.Resources.Images;
using Sytato.DigitalLibrary.ViewModels.ResourceList;
using Sytato.Globalization;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.Guides.Sections
   {
   [ObjectiveCVisible]
   public sealed class GrammaticalRelationshipResourceListProviderSelectorViewModel : FilteredResourceListProviderSelectorViewModel
      {
      /// <summary>
      /// Adds location and visibility information to the fields that single-resource providers
      /// already require, so the resources fetched for the list carry them.
      /// </summary>
      public static readonly ResourceFieldSet RequiredResourceFields =
         new ResourceFieldSet(ResourceListSingleProvider.RequiredFields.Fields.Append(ResourceField.Location | ResourceField.VisibilityInfo));
      public static readonly string CurrentSelectedItemProperty = ExpressionUtility.GetPropertyName((GrammaticalRelationshipResourceListProviderSelectorViewModel x) => x.CurrentSelectedItem);

      private readonly ResourceLists m_resourceLists;
      private readonly LanguageName m_language;
      private readonly ResourceListDefaultProvider m_defaultProvider;
      private readonly Action m_currentSelectedItemChangedAction;
      private ResourceListProvider m_currentSelectedItem;

      public GrammaticalRelationshipResourceListProviderSelectorViewModel(ResourceLists resourceLists, LanguageName language, Action currentSelectedItemChangedAction)
         {
         m_resourceLists = resourceLists;
         m_language = language;
         // This single instance is what DefaultProvider returns, what the list shows first, and
         // what GetBestMatching falls back to.
         m_defaultProvider = new ResourceListDefaultProvider(OurResources.DefaultResourceForGrammaticalRelationship);
         m_currentSelectedItemChangedAction = currentSelectedItemChangedAction;
         m_currentSelectedItem = m_defaultProvider;
         }


      public LanguageName Language
         {
         get
            {
            VerifyAccess();
            return m_language;
            }
         }
      public string Label
         {
         get
            {
            return Culture.Current.Format(OurResources.GrammaticalRelationshipsLanguageLabel, Culture.Current.GetLanguageTitle(Language));
            }
         }

      public ResourceListDefaultProvider DefaultProvider
         {
         get
            {
            VerifyAccess();
            return m_defaultProvider;
            }
         }

      public ResourceListProvider CurrentSelectedItem
         {
         get
            {
            VerifyAccess();
            return m_currentSelectedItem;
            }

         set
            {
            if(SetPropertyField(CurrentSelectedItemProperty, value, ref m_currentSelectedItem))
               {
               // Runs only when the stored provider actually changed, so selecting the current
               // item again does not fire the callback.
               m_currentSelectedItemChangedAction();
               }
            }
         }

      /// <summary>
      /// Returns the current selection rather than a fixed default, so it tracks every change to
      /// CurrentSelectedItem.
      /// </summary>
      public override ResourceListProvider InitialSelectedItem
         {
         get
            {
            VerifyAccess();
            return m_currentSelectedItem;
            }
         }

      /// <summary>
      /// Default and single-resource providers are returned as given; any other provider type maps
      /// to this instance's default provider.
      /// </summary>
      public override ResourceListProvider GetBestMatching(ResourceListProvider provider)
         {
         // Choose any special providers
         if(provider is ResourceListDefaultProvider)
            return provider;
         if(provider is ResourceListSingleProvider)
            return provider;
         return m_defaultProvider;
         }

      private bool IsMatching(ResourceInfo x)
         {
         // Keeps only resources that list this instance's language among their languages.
         return x.Languages.Contains(m_language);
         }

      protected override IEnumerable<AsyncAction> GenerateResourceListProvidersCore(ResourceListProviderSelectorViewModel model)
         {
         // Announces the InitialSelectedItem change on the sync context, then moves to the thread
         // pool for the resource query and list building.
         yield return AsyncActions.SwitchToSyncContext;

         RaisePropertyChanged(InitialSelectedItemProperty);
         yield return AsyncActions.SwitchToThreadPool;

         var listProviders = new List<ResourceListProvider>();
         listProviders.Add(m_defaultProvider);
         listProviders.Add(new ResourceListSeparatorProvider(" "));
         // Only the resource entries are sorted, so the default entry and the separator stay on
         // top; resources titled "B" and "A" appear as default, separator, "A", "B".
         listProviders.AddRange(m_resourceLists
            .GetGrammaticalRelationships(RequiredResourceFields)
            .Where(IsMatching)
            .Select(x => (ResourceListProvider)(new ResourceListSingleProvider(x)))
            .OrderBy(x => x.AbbreviatedTitle));
         yield return AsyncActions.Return(listProviders.ToReadOnlyCollection());
         }

      protected override System.Collections.Generic.List<ResourceListProvider> GetPredefinedResourceListProvidersCore()
         {
         // Only the default provider is predefined; the resource entries come from the
         // asynchronous generation above.
         return new List<ResourceListProvider>() { m_defaultProvider };
         }

      protected override void Select(ResourceListProvider provider)
         {
         if(CanSelect(provider))
            {
            CurrentSelectedItem = provider;
            }
         }
      }
   }
