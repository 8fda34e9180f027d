/*
 * Read-only record of a backlog case with its id, title, category, estimated hours and backlog
 * position, all set by the constructor.
 */
using Lorvinix.Fogbugz;

namespace Lorvinix.Fogbugz
{
	public class FogbugzBacklogCase
	{
	    /// <summary>
	    /// Watch the argument order: backlogPosition comes before estimated, while the body assigns
	    /// them the other way round.
	    /// </summary>
	    public FogbugzBacklogCase(int id, string title, FogbugzCategory category, int backlogPosition,
	        double estimated)
	    {
	        Id = id;
	        Title = title;
	        Category = category;
	        EstimatedHours = estimated;
	        BacklogPosition = backlogPosition;
	    }

	    public int Id { get; private set; }
	    public string Title { get; private set; }
	    public FogbugzCategory Category { get; private set; }
	    public double EstimatedHours { get; private set; }
	    public double ElapsedHours { get; private set; }
	    public int BacklogPosition { get; private set; }
	}
}
