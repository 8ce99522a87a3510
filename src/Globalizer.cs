/*
 * Holds game-wide state in static members: points, lives, the pause flag, bomb and flare counts,
 * the current level number and the match being played. init resets all of these and creates a new
 * Match, so it must run before SaveMatch reads CurrentMatch. Saved matches live in one binary file
 * under the persistent data path. SaveMatch reads that list through GetMatches, appends the
 * current match and writes the list back.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

public static class Globalizer 
{
	public static int Point { get; set; }
	public static int Life { get; set; }
	public static bool IsPause { get; set; }

	public static Match CurrentMatch;

	sealed class MatchBinder : SerializationBinder
	{
		/// <summary>
		/// Resolves any type name from the assembly that defines Match, plus List&lt;Match&gt; and
		/// List&lt;Enemy&gt; by full name. Every other type, or a name not found in that assembly,
		/// throws SerializationException and stops deserialization.
		/// </summary>
		public override Type BindToType (string assemblyName, string typeName)
		{
			if (assemblyName == typeof(Match).Assembly.FullName)
			{
				Type type = typeof(Match).Assembly.GetType (typeName);
				if (type != null)
					return type;
			}
			else if (typeName == typeof(List<Match>).FullName)
			{
				return typeof(List<Match>);
			}
			else if (typeName == typeof(List<Enemy>).FullName)
			{
				return typeof(List<Enemy>);
			}
			throw new SerializationException ("Unexpected type in matches file: " + typeName);
		}
	}

	public static void SaveMatch()
	{
		var matches = Globalizer.GetMatches ();
		matches.Add (CurrentMatch);
		// Keeps at most 10 entries: with 11, the list is sorted by ascending Score and the
		// lowest-scoring match is dropped, which also leaves the saved list in score order.
		if (matches.Count > 10) 
		{
			matches = matches.OrderBy (x => x.Score).ToList ();
			matches.RemoveAt (0);
		}

		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + Constants.MATCH_DATA);
		bf.Serialize (file, matches);
		file.Close ();
	}

	public static List<Match> GetMatches()
	{
		if (File.Exists (Application.persistentDataPath + Constants.MATCH_DATA)) 
		{
			BinaryFormatter bf = new BinaryFormatter ();
			bf.Binder = new MatchBinder ();
			using FileStream file = File.Open (Application.persistentDataPath + Constants.MATCH_DATA, FileMode.Open);
			// Yields null if the file holds something other than a List<Match>.
			var matches = bf.Deserialize (file) as List<Match>;

			return matches;
		}

		return new List<Match> ();
	}

	#region Bomb
	/// <summary>
	/// Bomb and flare counts stay within 0 to 99: a use stops at zero and a load stops at 99.
	/// </summary>
	static int _bombCount;
	public static int BombCount 
	{
		get { return _bombCount; }
	}
	public static void useBomb()
	{
		if(_bombCount > 0)
			_bombCount--;
	}
	public static void loadBomb()
	{
		if(_bombCount < 99)
			_bombCount++;
		else
			_bombCount = 99;
	}
	#endregion

	#region Flare

	static int _flareCount;

	public static int FlareCount
	{
		get { return _flareCount; }
	}
	public static void UseFlare()
	{
		if(_flareCount > 0)
			_flareCount--;
	}
	public static void LoadFlare()
	{
		if(_flareCount < 99)
			_flareCount++;
		else
			_flareCount = 99;
	}
	#endregion

	#region Scene
	public static int[] Scenes = new int[] { 0, 8000, 32000, 95000, 180000 };
	static int _scene;

	/// <summary>
	/// Each read advances the level before returning its name. Past Constants.MAX_SCENE it wraps to
	/// 1, so a read while at MAX_SCENE returns Level-1.
	/// </summary>
	public static string NextScene
	{
		get
		{
			_scene++;
			if (Globalizer.Scene > Constants.MAX_SCENE)
				_scene = 1;
			return "Level-" + _scene;
		}
	}

	public static int Scene
	{
		get { return _scene; }
	}
	#endregion

	public static void init()
	{
		Point = 0;
		Life = 10;
		IsPause = false;
		_bombCount = 5;
		_flareCount = 3;
		_scene = 1;
		CurrentMatch = new Match (DateTime.Now);
	}
}
