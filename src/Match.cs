/*
 * Record of one match: an id built from its start time, its level, start and end times, and lists
 * of destroyed and skipped enemies. Score and Experience are recomputed from Destroyed on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class Match
{
    private string _matchId;

    public Match(DateTime start)
    {
        StartMatch = start;
        // The id has a resolution of one second, so two matches started within the same second
        // share an id.
        _matchId = String.Format("M-{0:yyyyMMddHHmmss}", start);
        Destroyed = new List<Enemy>();
        Skipped = new List<Enemy>();
    }

    public string MatchId { get { return _matchId;} }
    public int Level { get; set; }
    public int Score { get { return this.Destroyed.Sum(x => x.Point); } }
    /// <summary>
    /// Integer division: a score of 2500 gives 2 experience, and any score under 1000 gives 0.
    /// </summary>
    public int Experience { get { return this.Score / 1000; } }
	public DateTime StartMatch { get; set;}
    public DateTime EndMatch { get; set; }
    public List<Enemy> Destroyed { get; set; }
    public List<Enemy> Skipped { get; set; }
}
