/*
 * Looks up names, relatives, roles and lifespans of people in a Bible knowledgebase by handing
 * each request to the core object this resource wraps. Each lookup by person reference first
 * rejects null arguments and passes the reference's kind to ValidateKind, then calls Core inside a
 * KeepAliveScope opened on this resource. Public overloads supply Culture.Current and defer to
 * internal overloads that accept an explicit culture. Lifespan takes no culture, and role lookup
 * takes only a role number.
 */
using System;
using System.Collections.ObjectModel;

using JetBrains.Annotations;

using Sytato.DataTypes.Specific;
using Sytato.DigitalLibrary.Resources.BibleKnowledgebase;
using Sytato.Globalization;
using Sytato.Utility;

namespace Sytato.DigitalLibrary.Resources.People
{
	/// <summary>
	/// A Bible-based knowledgebase consisting of people in the Bible, and roles they played within their biblical narratives.
	/// </summary>
	public sealed class PeopleResource : BibleKnowledgebaseResource
	{
		#region Properties

		/// <summary>
		/// Gets the biblical entity kind identified by this resource.
		/// </summary>
		protected override BibleKnowledgebaseKind Kind
		{
			get { return BibleKnowledgebaseKind.Person; }
		}

		#endregion

		internal PeopleResource([NotNull] BibleKnowledgebaseResourceCore core)
			: base(core)
		{
		}

		#region Methods

		[CanBeNull]
		public String GetPreferredName([NotNull] BibleKnowledgebaseReference personId)
		{
			// Delegates with the current culture, so the null and kind checks run in one place,
			// the internal overload.
			return GetPreferredName(personId, Culture.Current);
		}

		[CanBeNull]
		internal String GetPreferredName
		(
			[NotNull] BibleKnowledgebaseReference personId, 
			[NotNull] Culture culture
		)
		{
			if (personId == null) throw new ArgumentNullException("personId");
			if (culture == null) throw new ArgumentNullException("culture");

			// The kind is checked before the core is touched, so a mismatched reference is handled
			// here and never reaches Core.
			ValidateKind(personId.Kind);

			String ret;
			// The using block disposes the scope even when the core call throws, and the result is
			// returned only after the scope has closed.
			using (new KeepAliveScope(this))
			{
				ret = Core.GetPreferredName(personId, culture);
			}

			return ret;
		}

		[NotNull]
		public ReadOnlyCollection<BiblicalEntityRelative> GetRelatives
		(
			[NotNull] BibleKnowledgebaseReference personId
		)
		{
			// Same delegation as GetPreferredName: the current culture is supplied and the checks
			// happen in the overload below.
			return GetRelatives(personId, Culture.Current);
		}

		[NotNull]
		internal ReadOnlyCollection<BiblicalEntityRelative> GetRelatives
		(
			[NotNull] BibleKnowledgebaseReference personId, 
			[NotNull] Culture culture
		)
		{
			if (personId == null) throw new ArgumentNullException("personId");
			if (culture == null) throw new ArgumentNullException("culture");
			
			ValidateKind(personId.Kind);

			ReadOnlyCollection<BiblicalEntityRelative> ret;
			using (new KeepAliveScope(this))
			{
				ret = Core.GetRelatives(personId, culture);
			}

			return ret;
		}

		[NotNull]
		public ReadOnlyCollection<BiblicalEntityRole> GetRoles
		(
			[NotNull] BibleKnowledgebaseReference personId
		)
		{
			// Forwards with Culture.Current; the internal overload does the null and kind checks.
			return GetRoles(personId, Culture.Current);
		}

		[NotNull]
		internal ReadOnlyCollection<BiblicalEntityRole> GetRoles
		(
			[NotNull] BibleKnowledgebaseReference personId, 
			[NotNull] Culture culture
		)
		{
			if (personId == null) throw new ArgumentNullException("personId");
			if (culture == null) throw new ArgumentNullException("culture");

			ValidateKind(personId.Kind);

			ReadOnlyCollection<BiblicalEntityRole> ret;
			using (new KeepAliveScope(this))
			{
				ret = Core.GetRoles(personId, culture);
			}

			return ret;
		}

		/// <summary>
		/// Unlike the person lookups, this takes a plain role number with no null check, kind check
		/// or culture, and passes it straight to the core.
		/// </summary>
		public ReadOnlyCollection<BibleKnowledgebaseReference> GetEntitiesByRoleId(int roleId)
		{
			ReadOnlyCollection<BibleKnowledgebaseReference> ret;
			using (new KeepAliveScope(this))
			{
				ret = Core.GetEntitiesByRoleId(roleId);
			}

			return ret;
		}

		/// <summary>
		/// Gets the lifespan of the person.
		/// </summary>
		[CanBeNull]
		internal BiblicalEntityLifespan GetLifespan
		(
			[NotNull] BibleKnowledgebaseReference personId
		)
		{
			// Do not call the API overload with Culture, since culture doesn't affect the lifespan.
			if (personId == null) throw new ArgumentNullException("personId");
			// The kind check still applies even though no culture is needed.
			ValidateKind(personId.Kind);

			BiblicalEntityLifespan ret;
			using (new KeepAliveScope(this))
			{
				ret = Core.GetLifespan(personId);
			}

			return ret;
		}

		#endregion
	}
}
