using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game with its own data folder and GameSparks stand-in file, driven by the host's commands;
/// what the game prints is kept for the assertions.
/// </summary>
public sealed class Play : IDisposable
{
    public const string AnnId = "a00000000000000000000001";
    public const string Ann = "{\"id\":\"" + AnnId + "\",\"displayName\":\"Ann\",\"userName\":\"ann@example.com\",\"password\":\"pw\"";

    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    public readonly string Data = Directory.CreateTempSubdirectory("game").FullName;

    /// <summary>players: the JSON array of the stand-in's players; country: the JSON value of the country
    /// that the stand-in gives players without one.</summary>
    public Play(string players = "[" + Ann + "}]", string version = "1.0", string country = "\"US\"")
    {
        Environment.SetEnvironmentVariable("GAME_DATA", Data);
        Environment.SetEnvironmentVariable("GAMESPARKS_DATA", Server);
        File.WriteAllText(Server, "{\"version\":\"" + version + "\",\"country\":" + country + ",\"players\":" + players + "}");
        Console.SetOut(output);
        Host.Start();
    }

    public string Server { get { return Path.Combine(Data, "gamesparks.json"); } }
    public string Output { get { return output.ToString(); } }

    public Play Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Run(command);
        return this;
    }

    /// <summary>Starts the game again on the same files.</summary>
    public Play Restart()
    {
        Host.Start();
        return this;
    }

    public Play SignIn(string email = "ann@example.com", string password = "pw")
    {
        return Do("load Auth", "type AuthController.Email " + email, "type AuthController.Password " + password,
            "click AuthController.Login", "wait 0.1");
    }

    /// <summary>What the show command prints.</summary>
    public string Show()
    {
        int start = output.GetStringBuilder().Length;
        Host.Show();
        return Output.Substring(start);
    }

    /// <summary>What the objects ending in that path show, one entry for each.</summary>
    public string[] Lines(string path)
    {
        return Show().Split('\n').Where(x => x.Contains(path + ": ")).Select(x => x.Substring(x.IndexOf(path + ": ") + path.Length + 2).Trim()).ToArray();
    }

    public string Line(string path) { return Lines(path).Single(); }

    /// <summary>Puts one of the portal's enemies (0 air, 1 ground) where the level's own weapons meet it.</summary>
    public GameObject Spawn(int prefab, float x, float y)
    {
        var portal = GameObject.Find("Portal").GetComponent<PortalController>();
        var enemy = UnityEngine.Object.Instantiate(prefab < 2 ? portal.Prefabs[prefab] : portal.SpellUnits[prefab - 2]);
        enemy.transform.position = new Vector3(x, y, 0);
        return enemy;
    }

    public void Dispose()
    {
        Console.SetOut(console);
        GS.Disconnect();
        Directory.Delete(Data, true);
    }
}
