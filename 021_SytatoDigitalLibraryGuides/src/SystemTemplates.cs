/*
 * Supplies the built-in guide templates, each read as text from a resource embedded in this
 * assembly. A static constructor builds the five-name list and loads one GuideTemplateData per
 * name, marked as system, into Templates when the class is first used. The title and description
 * lookups map the same five names to resource strings. The app-specific helpers work on the
 * passage, topic and sermon starter templates: one removes them from a GuideLibrary, and the
 * others load them fresh, either plainly or with a "-Verbum" suffix on the name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Guides
{
	[ObjectiveCVisible]
	public static class SystemTemplates
	{
		public const string PassageGuideTemplateName = "PassageGuide";
		public const string ExegeticalGuideTemplateName = "ExegeticalGuide";
		public const string BibleWordStudyGuideTemplateName = "BibleWordStudy";
		public const string SermonStartGuideTemplateName = "SermonStarterGuide";
		public const string TopicGuideTemplateName = "TopicGuide";

		/// <summary>
		/// The placeholder takes the template name, so "PassageGuide" resolves to the resource
		/// "Sytato.DigitalLibrary.Guides.Templates.PassageGuide.lbxguide".
		/// </summary>
		private const string c_systemTemplatePath = "Sytato.DigitalLibrary.Guides.Templates.{0}.lbxguide";
		/// <summary>
		/// The fixed set of five names that IsSystemTemplateName checks and the static constructor
		/// loads; the "-Verbum" names are not in it.
		/// </summary>
		private static readonly ReadOnlyCollection<string> s_systemGuideTemplateNames;

		/// <summary>
		/// Filled once by the static constructor in the order of the name list, so every caller
		/// shares the same template objects.
		/// </summary>
		public static readonly ReadOnlyCollection<GuideTemplateData> Templates;

		public static bool IsSystemTemplateName(string name)
		{
			// This is an ordinal, case-sensitive match against the five names, so null or a
			// suffixed name such as "PassageGuide-Verbum" gives false.
			return s_systemGuideTemplateNames.Contains(name);
		}

		/// <summary>
		/// Returns null for any name outside the five, including the "-Verbum" names, which
		/// GetVerbumGuideTemplates still loads as system templates.
		/// </summary>
		public static string GetTitle(string name)
		{
            if (name == PassageGuideTemplateName)
                return OurResources.PassageGuideTitle;
            if (name == ExegeticalGuideTemplateName)
                return OurResources.ExegeticalGuideTitle;
            if (name == BibleWordStudyGuideTemplateName)
                return OurResources.BibleWordStudyTitle;
            if (name == TopicGuideTemplateName)
				return OurResources.TopicGuideTitle;
			if (name == SermonStartGuideTemplateName)
				return OurResources.SermonStarterGuideTitle;
			return null;
		}

		public static string GetDescription(string name)
		{
			if (name == PassageGuideTemplateName)
				return OurResources.PassageGuideDescription;
            if (name == ExegeticalGuideTemplateName)
                return OurResources.ExegeticalGuideDescription;
            if (name == BibleWordStudyGuideTemplateName)
				return OurResources.BibleWordStudyDescription;
            if (name == TopicGuideTemplateName)
				return OurResources.TopicGuideDescription;
			if (name == SermonStartGuideTemplateName)
				return OurResources.SermonStarterGuideDescription;
			return null;
		}

        /// <summary>
        /// Removes the same three templates that GetLorvinixGuideTemplates yields; the exegetical
        /// and word study templates stay in the library.
        /// </summary>
        public static void RemoveAppSpecificTemplates(GuideLibrary guideLibrary)
		{
			guideLibrary.RemoveTemplate (guideLibrary.PassageGuideTemplate);
			guideLibrary.RemoveTemplate (guideLibrary.TopicGuideTemplate);
			guideLibrary.RemoveTemplate (guideLibrary.SermonStarterGuideTemplate);
		}

		/// <summary>
		/// This is an iterator, so nothing is read until enumeration, and each enumeration reads
		/// the resources again and yields new objects rather than the ones held in Templates.
		/// </summary>
		public static IEnumerable<GuideTemplateData> GetLorvinixGuideTemplates()
		{
			yield return GetSystemGuideTemplate(PassageGuideTemplateName);
			yield return GetSystemGuideTemplate(TopicGuideTemplateName);
			yield return GetSystemGuideTemplate(SermonStartGuideTemplateName);
		}

		public static IEnumerable<GuideTemplateData> GetVerbumGuideTemplates()
		{
			// The suffix becomes part of the resource name, so "TopicGuide-Verbum" resolves to
			// "Sytato.DigitalLibrary.Guides.Templates.TopicGuide-Verbum.lbxguide".
			yield return GetSystemGuideTemplate("PassageGuide" + "-Verbum");
			yield return GetSystemGuideTemplate("TopicGuide" + "-Verbum");
			yield return GetSystemGuideTemplate("SermonStarterGuide" + "-Verbum");
		}

		private static GuideTemplateData GetSystemGuideTemplate(string name)
		{
			return new GuideTemplateData(name, true, GetEmbeddedFileString(name));
		}

		private static string GetEmbeddedFileString(string name)
		{
            // GetManifestResourceStream returns null when no embedded resource has the formatted
            // name.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringUtility.FormatInvariant(c_systemTemplatePath, name));
            return stream.DisposeAfter(guidXmlStream => new StreamReader(guidXmlStream).DisposeAfter(guidXmlReader => guidXmlReader.ReadToEnd()));
		}

		static SystemTemplates()
		{
			s_systemGuideTemplateNames = new List<string> { PassageGuideTemplateName,
                                                            ExegeticalGuideTemplateName,
                                                            BibleWordStudyGuideTemplateName,
                                                            SermonStartGuideTemplateName,
                                                            TopicGuideTemplateName }.AsReadOnly();
			// The name list has to be assigned first, because the loop below reads it.
			List<GuideTemplateData> templates = new List<GuideTemplateData>();
			foreach (string guideTemplateName in s_systemGuideTemplateNames)
				templates.Add(GetSystemGuideTemplate(guideTemplateName));
			Templates = templates.ToReadOnlyCollection();
		}
	}
}
