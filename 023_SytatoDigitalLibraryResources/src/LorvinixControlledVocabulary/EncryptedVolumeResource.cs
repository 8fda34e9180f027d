/*
 * ConceptQuery carries settable search options, where a null Language or MaxResults means no value
 * given. ConceptQueryResult pairs a concept id with its Concept.
 */
using System;
using Sytato.DataTypes;
using Sytato.DigitalLibrary.Resources.Core;
using Sytato.Utility;
using Sytato.SearchEngine;

namespace Sytato.DigitalLibrary.Resources.LorvinixControlledVocabulary
{
	public sealed class ConceptQuery
	{
		public String Text { get; set; }
		public LanguageName? Language { get; set; }
		public DataTypeReference Reference { get; set; }
		public int? MaxResults { get; set; }
		public bool ExactTextMatchesOnly { get; set; }
	}

	public struct ConceptQueryResult
	{
		public String ConceptId { get; set; }
		public Concept Concept { get; set; }
	}
}
