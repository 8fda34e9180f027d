using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Sytato.Utility;
using Sytato.Utility.ViewModels;
using Sytato.Utility.Windows.Controls;
using Sytato.Utility.Windows;

namespace Sytato.DigitalLibrary.Guides.Sections
{
	/// <summary>
	/// Represents the displayed results and interactions for performing a search.
	/// </summary>
	[ObjectiveCVisible]
	public class TranslationSectionConcordanceResultContainer : NotifyPropertyChangedBase
	{
		///<summary>Gets the property name.</summary>
		public static readonly string ReferenceHitsProperty = ExpressionUtility.GetPropertyName((TranslationSectionConcordanceResultContainer x) => x.ReferenceHits);
		///<summary>Gets the property name.</summary>
		public static readonly string CanContinueProperty = ExpressionUtility.GetPropertyName((TranslationSectionConcordanceResultContainer x) => x.CanContinue);

		/// <summary>
		/// Constructs an instance of the <see cref="TranslationSectionConcordanceResultContainer"/> class with the specified parameters.
		/// </summary>
		/// <param name="concordance">Indicates the concordance generated from user input</param>
		/// <param name="nMaxResults">Indicates the total number of concordance results to generate.</param>
		public TranslationSectionConcordanceResultContainer(TranslationSectionConcordanceResultBase concordance, int nMaxResults)
		{
			m_concordance = concordance;
			m_nMaxResults = nMaxResults;
			// Only the first page is copied here; FindMoreBehavior appends later pages, so
			// nMaxResults acts as the page size. With 120 hits and nMaxResults of 50, this holds
			// 50.
			m_listHits = new List<ReferenceHit>(concordance.ReferenceHits.Take(nMaxResults));
			// Strictly greater, so exactly nMaxResults hits shows no continue control. The field
			// is set directly, so no change notification is raised during construction.
			m_bCanContinue = concordance.ReferenceHits.Count > nMaxResults;
		}

		/// <summary>
		/// Gets the concordance generated from user input.
		/// </summary>
		public TranslationSectionConcordanceResultBase Concordance
		{
			get
			{
				return m_concordance;
			}
		}

		/// <summary>
		/// Gets a read-only list of references from the active concordance.
		/// </summary>
		public ReadOnlyCollection<ReferenceHit> ReferenceHits
		{
			get
			{
				return m_listHits.AsReadOnly();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the control to continue search results should be visible.
		/// </summary>
		public bool CanContinue
		{
			get
			{
				return m_bCanContinue;
			}
			set
			{
				SetPropertyField(CanContinueProperty, value, ref m_bCanContinue);
			}
		}

		/// <summary>
		/// Gets the behavior used to find more results from the active concordance.
		/// </summary>
		public IBehavior FindMoreBehavior
		{
			get
			{
				// A new behavior is built on each read, and each one shares this instance's hit
				// list.
				return new Behavior(
					() =>
					{
						// Skipping the count already held resumes right after the last shown hit.
						// With 120 hits and pages of 50, calls yield 100, then 120.
						m_listHits.AddRange(m_concordance.ReferenceHits.Skip(m_listHits.Count).Take(m_nMaxResults));
						// The list is mutated in place and the getter returns a new read-only
						// wrapper, so listeners must be told explicitly.
						RaisePropertyChanged(ReferenceHitsProperty);
						// Set after the hits are raised so that listeners see the new list first.
						// Once every hit is shown this becomes false; another call then adds
						// nothing.
						CanContinue = m_listHits.Count != m_concordance.ReferenceHits.Count;
					});
			}
		}

		private readonly int m_nMaxResults;
		private readonly List<ReferenceHit> m_listHits;
		private readonly TranslationSectionConcordanceResultBase m_concordance;
		private bool m_bCanContinue;
	}
}
