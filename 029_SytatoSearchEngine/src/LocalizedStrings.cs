/*
 * Supplies localized UI and query-syntax strings for one culture, such as operator words,
 * proximity units and pattern labels. Each property fetches a resource whose key is the property's
 * own name, using a resource manager shared by all instances. Instances come only from Create,
 * which stores the culture used for every lookup.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using Sytato.Globalization;

namespace Sytato.SearchEngine
{
	internal sealed class LocalizedStrings
	{
		#region Construction

		/// <summary>
		/// Only way to get an instance, since the constructor is private; it just binds the given
		/// culture.
		/// </summary>
		public static LocalizedStrings Create(Culture culture)
		{
			return new LocalizedStrings(culture);
		}

		#endregion

		/// <summary>
		/// Every property below passes no argument to GetString, so the resource key is the
		/// property name itself. Renaming a property changes the key it reads.
		/// </summary>
		public string LabelPatternAnd
		{
			get { return this.GetString(); }
		}

		public string LabelPatternFalse
		{
			get { return this.GetString(); }
		}

		public string LabelPatternNo
		{
			get { return this.GetString(); }
		}

		public string LabelPatternNot
		{
			get { return this.GetString(); }
		}

		public string LabelPatternTrue
		{
			get { return this.GetString(); }
		}

		public string LabelPatternWhere
		{
			get { return this.GetString(); }
		}

		public string LabelPatternYes
		{
			get { return this.GetString(); }
		}

		public string QueryExpressionLemma
		{
			get { return this.GetString(); }
		}

		public string QueryExpressionRoot
		{
			get { return this.GetString(); }
		}

		public string QueryExtensionLabel
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorAfter
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorAnd
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorAndEqual
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorAndEquals
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorAndNot
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorBefore
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorEqual
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorEquals
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorIntersect
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorIntersects
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorNear
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorNot
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorNotEqual
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorNotEquals
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorOr
		{
			get { return this.GetString(); }
		}

		public string QueryTokenOperatorWithin
		{
			get { return this.GetString(); }
		}

		public string QueryTokenProximityUnitCharacters
		{
			get { return this.GetString(); }
		}

		public string QueryTokenProximityUnitWords
		{
			get { return this.GetString(); }
		}

		#region Implementation

		/// <summary>
		/// CallerMemberName fills name with the calling property's name, so LabelPatternAnd looks
		/// up the key "LabelPatternAnd" under the culture's ResourceCultureInfo. Standard
		/// ResourceManager fallback applies, and a missing key yields null.
		/// </summary>
		private string GetString([CallerMemberName] string name = "")
		{
			return s_lazyResourceManager.Value.GetString(name, this.m_culture.ResourceCultureInfo);
		}

		#endregion

		#region Construction

		private LocalizedStrings(Culture culture)
		{
			this.m_culture = culture;
		}

		/// <summary>
		/// Built on first use and shared by all instances. With PublicationOnly, threads racing on
		/// first access may each build a manager, but only one is stored and returned to everyone.
		/// </summary>
		private static readonly Lazy<ResourceManager> s_lazyResourceManager = new Lazy<ResourceManager>(
			() => new ResourceManager("Sytato.SearchEngine.LocalizedResources.OurResources", typeof(LocalizedStrings).Assembly),
			LazyThreadSafetyMode.PublicationOnly);
		#endregion

		#region Member Variables

		/// <summary>
		/// Chooses which culture's resource set each lookup reads.
		/// </summary>
		private readonly Culture m_culture;
		#endregion
	}
}
