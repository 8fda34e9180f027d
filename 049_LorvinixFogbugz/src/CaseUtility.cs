namespace Lorvinix.Fogbugz
{
	public static class CaseUtility
	{
		/// <summary>
		/// Gets a link the Fogbugz website to show all active cases for <paramref name="fogbugzCase"/>.
		/// </summary>
		/// <param name="session">The Fogbugz session.</param>
		/// <param name="fogbugzCase">The case to calculate the URL for.</param>
		public static string GetActiveOutline(FogbugzSession session, FogbugzCase fogbugzCase)
		{
		    // The server URI is used as the prefix with nothing added, so it must already end in a
		    // slash. The case id becomes the outline search term, so the link lists that case's
		    // subcases.
		    return string.Format("{0}default.asp?search=2&searchFor=outline:{1}%20status:active",
		        session.CurrentServer.AbsoluteUri, fogbugzCase.BugId);
		}

        /// <summary>
        /// Finds a topmost parent of <paramref name="fogbugzCase"/>, if one exists.
        /// </summary>
        /// <remarks>
        /// As in <paramref name="fogbugzCase"/> is a not null parent to some case that
        /// has no parent.
        /// </remarks>
        /// <param name="fogbugzCase">The case find parents for.</param>
        /// <param name="session">The Fogbugz session.</param>
        /// <returns>A parent, or null if none exists.</returns>
        public static FogbugzCase GetTopMostParent(FogbugzCase fogbugzCase, FogbugzSession session)
		{
			// A case with no parent returns null rather than itself, so a caller can tell a root
			// from a case that has a parent.
			if(fogbugzCase.ParentId == 0)
				return null;

			var mostRecent = fogbugzCase;
			// This loop stops at the first case whose ParentId is 0. It does one session fetch per
			// level of nesting.
			while((fogbugzCase = GetParent(fogbugzCase, session)) != null)
				mostRecent = fogbugzCase;

			return mostRecent;
		}

		private static FogbugzCase GetParent(FogbugzCase fogbugzCase, FogbugzSession session)
		{
			if(fogbugzCase.ParentId == 0)
				return null;

			// ParentId 0 is the only value treated as "no parent"; any other id is fetched from
			// the session.
			return session.GetCase(fogbugzCase.ParentId);
		}
	}
}
