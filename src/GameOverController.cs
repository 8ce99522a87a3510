using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ends the current match: saves it, adds its experience to the player and sends it to GameSparks.
/// </summary>
public class GameOverController : MonoBehaviour
{
    public Text ScoreText;

    void Start()
    {
        Match match = Globalizer.CurrentMatch;
        match.EndMatch = DateTime.Now;
        match.Level = Globalizer.Scene;
        Globalizer.SaveMatch();
        UserManager.instance.AddExp(match.Experience);
        ScoreText.text = string.Format("{0:#,##0}", match.Score);

        if (GS.Authenticated)
        {
            new LogEventRequest_MATCH()
                .Set_lvl(match.Level)
                .Set_score(match.Score)
                .Set_start(match.StartMatch.ToString("s"))
                .Set_end(match.EndMatch.ToString("s"))
                .Set_destroyed(CountByName(match.Destroyed))
                .Set_skipped(CountByName(match.Skipped))
                .Send((response) => {
                    if (response.HasErrors)
                    {
                        Debug.LogError(response.JSONString);
                    }
                });
        }
    }

    /// <summary>
    /// Enemy name to how many of them are in the list.
    /// </summary>
    GSData CountByName(List<Enemy> enemies)
    {
        var data = new GSRequestData();
        foreach (var group in enemies.GroupBy(x => x.Name))
        {
            data.AddNumber(group.Key, group.Count());
        }
        return data;
    }
}
