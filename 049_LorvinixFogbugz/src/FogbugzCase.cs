/*
 * Holds one immutable snapshot of a case: each value is passed to the constructor, stored in a
 * readonly field and exposed through a getter, with no setters. Identity rests on the bug id
 * alone, so equality, hashing and ordering ignore title, status, estimates and the other fields.
 * People, milestone, project, category and status are held as object references, while parent and
 * children are held only as integer case ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sytato.Utility;

namespace Lorvinix.Fogbugz
{
	public sealed class FogbugzCase : IEquatable<FogbugzCase>, IComparable<FogbugzCase>
	{
		public FogbugzCase(
			int nBugId, 
			Uri uri, 
			Uri uriResolve,
			Uri uriOutline,
			string strTitle,
			FogbugzPerson personResolvedBy, 
			DateTime? dtResolved,
			FogbugzPerson personAssignedTo,
			double fOriginalEstimate, 
			double fEstimatedHours, 
			double fElapsedHours, 
			DateTime dtOpened,
			FogbugzMilestone milestone,
			FogbugzProject project,
			int parentId,
			IEnumerable<int> children,
			FogbugzCategory category,
			FogbugzStatus status,
			int priority,
			int? backlog,
			bool isOpen,
			Uri uriSpec,
			int root
			)
		{
			m_nBugId = nBugId;
			m_uri = uri;
			m_uriResolve = uriResolve;
			m_strTitle = strTitle;
			m_personResolvedBy = personResolvedBy;
			m_personAssignedTo = personAssignedTo;
			m_fOriginalEstimate = fOriginalEstimate;
			m_fEstimatedHours = fEstimatedHours;
			m_fElapsedHours = fElapsedHours;
			m_dtOpened = dtOpened;
			m_milestone = milestone;
			m_project = project;
			m_parentId = parentId;
			m_category = category;
			m_status = status;
			m_priority = priority;
			m_backlog = backlog;
			m_isOpen = isOpen;
			m_dtResolved = dtResolved;
			m_uriOutline = uriOutline;
			m_uriSpec = uriSpec;
			m_root = root;

			// A null children sequence stays null rather than becoming empty, so Children can
			// return null and callers must check for it.
			m_children = children != null ? children.ToReadOnlyCollection() : null;
		}

		#region Members
		readonly int m_nBugId;
		readonly Uri m_uri;
		readonly Uri m_uriResolve;
		readonly string m_strTitle;
		readonly FogbugzPerson m_personResolvedBy;
		readonly FogbugzPerson m_personAssignedTo;
		readonly double m_fOriginalEstimate;
		readonly double m_fEstimatedHours;
		readonly double m_fElapsedHours;
		readonly DateTime m_dtOpened;
		readonly FogbugzMilestone m_milestone;
		readonly FogbugzProject m_project;
		readonly int m_parentId;
		readonly FogbugzCategory m_category;
		readonly FogbugzStatus m_status;
		readonly int m_priority;
		readonly int? m_backlog;
		readonly bool m_isOpen;
		readonly DateTime? m_dtResolved;
		readonly ReadOnlyCollection<int> m_children;
		readonly Uri m_uriOutline;
		readonly Uri m_uriSpec;
		readonly int m_root;
		#endregion


		public int Root
		{
			get { return m_root; }
		}

		public int? Backlog
		{
			get { return m_backlog; }
		}

		public int Priority
		{
			get { return m_priority; }
		}

		public FogbugzProject Project
		{
			get { return m_project; }
		}

		public FogbugzMilestone Milestone
		{
			get { return m_milestone; }
		}

		public string Title
		{
			get { return m_strTitle; }
		}

		public Uri Uri
		{
			get { return m_uri; }
		}

		public Uri ResolveUri
		{
			get { return m_uriResolve; }
		}

		public Uri OutlineUri
		{
			get { return m_uriOutline; }
		}

		public Uri Spec
		{
			get { return m_uriSpec; }
		}

		public FogbugzCategory Category
		{
			get { return m_category; }
		}

		public double OriginalEstimate
		{
			get { return m_fOriginalEstimate; }
		}

		public double EstimatedHours
		{
			get { return m_fEstimatedHours; }
		}

		public double ElapsedHours
		{
			get { return m_fElapsedHours; }
		}

		public FogbugzPerson PersonAssignedTo
		{
			get { return m_personAssignedTo; }
		}

		public FogbugzPerson PersonResolvedBy
		{
			get { return m_personResolvedBy; }
		}

		public bool IsResolved
		{
			// Derived from the status object rather than from Resolved or IsOpen. Reading it when
			// the case was built with a null status throws a NullReferenceException.
			get { { return m_status.IsResolved; } }
		}

		public bool IsOpen
		{
			get { return m_isOpen; }
		}

		public int BugId
		{
			get { return m_nBugId; }
		}

		public DateTime Opened
		{
			get { return m_dtOpened; }
		}

		public DateTime? Resolved
		{
			get{ return m_dtResolved; }
		}

		public int ParentId
		{
			get { return m_parentId; }
		}

		public ReadOnlyCollection<int> Children
		{
			get { return m_children; }
		}

		public FogbugzStatus Status
		{
			get { return m_status; }
		}

		#region Operators
		/// <summary>
		/// Both operators defer to the shared ObjectImpl helpers. Equals below tests its argument
		/// with !=, which routes through these operators.
		/// </summary>
		public static bool operator==(FogbugzCase left, FogbugzCase right)
		{
			return ObjectImpl.OperatorEquality(left, right);
		}

		public static bool operator!=(FogbugzCase left, FogbugzCase right)
		{
			return ObjectImpl.OperatorInequality(left, right);
		}
		#endregion

		#region IEquatable<FogbugzCase> Members
		public bool Equals(FogbugzCase other)
		{
			// Two cases are equal when their bug ids match, even if every other field differs.
			// This keeps Equals consistent with GetHashCode, which returns the bug id.
			return other != null && other.m_nBugId == m_nBugId;
		}
		#endregion

		#region IComparable<FogbugzCase> Members
		public int CompareTo(FogbugzCase other)
		{
			// Orders by descending bug id. With this id 5 and other id 9, the result is 4, which
			// is positive, so this case sorts after the other. A null other yields -1, placing
			// this case ahead of null.
			return other != null ? other.m_nBugId - m_nBugId : -1;
		}
		#endregion

		#region object overrides
		public override bool Equals(object other)
		{
			// Null, and any object that is not a case, become null through the as cast and so
			// compare unequal.
			return Equals(other as FogbugzCase);
		}

		public override int GetHashCode()
		{
			return m_nBugId;
		}
		#endregion
	}
}
