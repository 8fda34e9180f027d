/*
 * Sets out the checks behind a template's requirements. These are an asynchronous command check
 * that returns string and bool pairs, a split of resource ids into two read-only lists, and a test
 * for a language and a reference superset. It also offers ResetCache and GetInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Sytato.DataTypes;
using Sytato.Utility;
using Sytato.Utility.Threading;

namespace Sytato.DigitalLibrary.GuidedLearning
{
	public interface IGuidedLearningTemplateRequirementChecker
	{
		Task<ReadOnlyCollection<Tuple<string, bool>>> CanExecuteCommands(
			AsyncMethodContext context,
			IEnumerable<string> commandUrls);

		Tuple<ReadOnlyCollection<string>, ReadOnlyCollection<string>> GetAvailableAndUnavailableResourceIds(
			IEnumerable<string> resourceIds,
			IWorkState state);

		/// <summary>
		/// Because language is a nullable LanguageName, callers may pass null here.
		/// </summary>
		bool HasResourceForLanguageAndReferenceSuperset(
			LanguageName? language,
			DataTypeReference referenceSuperset,
			IWorkState state);

		void ResetCache();

		GuidedLearningTemplateRequirementCheckerInfo GetInfo();
	}
}
