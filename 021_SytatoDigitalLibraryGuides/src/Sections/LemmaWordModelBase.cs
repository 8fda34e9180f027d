/*
 * Base model for a lemma shown with glosses, a transliteration and an optional pronunciation. The
 * constructor that takes a transliteration manager computes the transliteration from the lemma's
 * text and language. It then delegates to the constructor that checks and stores every value.
 * PlayPronunciation sets a bindable error message when playback fails and clears it when playback
 * succeeds.
 */
using System;
using System.Collections.ObjectModel;

using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources;
using Sytato.DigitalLibrary.Resources.Pronunciations;
using Sytato.RichText;
using Sytato.Utility;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
   {
   [ObjectiveCVisible]
   public abstract class LemmaWordModelBase : DataModel
      {
      public static readonly string PronunciationErrorMessageProperty = ExpressionUtility.GetPropertyName((LemmaWordModelBase x) => x.PronunciationErrorMessage);

      private readonly LemmaReference m_refLemma;
      private readonly string m_strGlosses;
      private readonly Pronunciation m_pronunciation;
      private readonly ReadOnlyCollection<RichTextElement> m_listTransliteration;
      private readonly ResourceManager m_resourceManager;
      private string m_strPronunciationErrorMessage;

      public LemmaReference Lemma
         {
         get { return m_refLemma; }
         }

      public string LemmaText
         {
         get { return m_refLemma.Text; }
         }

      public string Glosses
         {
         get { return m_strGlosses; }
         }

      public ReadOnlyCollection<RichTextElement> Transliteration
         {
         get { return m_listTransliteration; }
         }

      public Pronunciation Pronunciation
         {
         get { return m_pronunciation; }
         }

      public string PronunciationErrorMessage
         {
         get
            {
            VerifyAccess();
            return m_strPronunciationErrorMessage;
            }

         // The setter is private, so only PlayPronunciation changes the message, and
         // SetPropertyField raises the change notification.
         private set
            {
            SetPropertyField(PronunciationErrorMessageProperty, value, ref m_strPronunciationErrorMessage);
            }
         }

      /// <summary>
      /// A true result from playback sets the message to null and a false result sets the resource
      /// error text, so a later successful play clears an earlier error.
      /// </summary>
      public void PlayPronunciation()
         {
         PronunciationErrorMessage = PronunciationUtility.PlayPronunciation(m_pronunciation, m_resourceManager) ? null : OurResources.PronunciationErrorMessage;
         }

      /// <summary>
      /// Checks only that a pronunciation was supplied; playback can still fail and set the error
      /// message.
      /// </summary>
      public bool CanPlayPronunciation()
         {
         return m_pronunciation != null;
         }

      /// <summary>
      /// The transliteration is computed in the chaining call, before the delegated constructor's
      /// checks run, so refLemma and transliterationManager must be non-null here.
      /// </summary>
      protected LemmaWordModelBase(LemmaReference refLemma, string strGlosses, Pronunciation pronunciation, TransliterationManager transliterationManager, ResourceManager resourceManager)
         : this(refLemma, strGlosses, pronunciation, transliterationManager.Transliterate(refLemma.Text, refLemma.Language), resourceManager)
         {
         }

      protected LemmaWordModelBase(LemmaReference refLemma, string strGlosses, Pronunciation pronunciation, ReadOnlyCollection<RichTextElement> listTransliteration, ResourceManager resourceManager)
         {
         // The lemma, resource manager and transliteration are required. Glosses and pronunciation
         // may be null, and a null pronunciation makes CanPlayPronunciation return false.
         if(refLemma == null)
            throw new ArgumentNullException("refLemma");
         if(resourceManager == null)
            throw new ArgumentNullException("resourceManager");
         if(listTransliteration == null)
            throw new ArgumentNullException("listTransliteration");

         m_refLemma = refLemma;
         m_strGlosses = strGlosses;
         m_listTransliteration = listTransliteration;
         m_resourceManager = resourceManager;
         m_pronunciation = pronunciation;
         }
      }
   }
