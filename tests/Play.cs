using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the Player as a fresh program: the game's statics as at load, a PlayerPrefs file of the
/// test's own, a seeded Random, and the Player's own scenes.
/// </summary>
public class Play
{
	static Dictionary<FieldInfo, object> initial;

	public readonly Player.Session session;
	public readonly StringWriter output = new StringWriter();
	public readonly string prefsFile;

	public Play(string prefsFile = null, int seed = 1)
	{
		RestoreStatics();
		this.prefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		PlayerPrefs.FilePath = this.prefsFile;
		session = new Player.Session(seed) { output = output };
	}

	static void RestoreStatics()
	{
		IEnumerable<FieldInfo> fields = typeof(MainControl).Assembly.GetTypes()
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (initial == null)
		{
			initial = fields.ToDictionary(f => f, f => Copy(f.GetValue(null)));
			return;
		}
		foreach (var kv in initial) kv.Key.SetValue(null, Copy(kv.Value));
	}

	static object Copy(object value) { return value is Array a ? a.Clone() : value; }

	/// <summary>Runs each line as a typed command.</summary>
	public Play Do(params string[] lines)
	{
		foreach (string line in lines) session.Run(line);
		return this;
	}

	/// <summary>What the screen shows now.</summary>
	public string Screen()
	{
		int start = output.GetStringBuilder().Length;
		session.PrintScreen();
		return output.ToString().Substring(start);
	}

	public static T Get<T>(string name) where T : Component { return Player.Session.Find(name).GetComponent<T>(); }

	public static bool Shown(string name) { return Player.Session.Find(name).activeInHierarchy; }

	public static string Text(string name) { return Get<tk2dTextMesh>(name).text; }

	/// <summary>Logos skipped, start menu up.</summary>
	public Play ToMenu() { return Do("press Space", "wait 3"); }

	/// <summary>A new profile in slot 1 and its new game, loaded into world 1.</summary>
	public Play NewGame(string name = "Ana")
	{
		return ToMenu().Do("click Profile01_Button", "type Profile01_Input " + name, "press Return", "click OK", "wait 5");
	}

	/// <summary>A new game with the tutorial skipped: the hero on Island03.</summary>
	public Play InWorld() { return NewGame().Do("click Btn_SkipTutorial", "wait 3"); }

	/// <summary>A new game with the airplane unlocked and boarded from its hangar on Island03.</summary>
	public Play Boarded(AirplaneControl.AirplaneType type = AirplaneControl.AirplaneType.Jabiru)
	{
		InWorld();
		Main.UnlockAirplane(type);
		Main.currentIsland.ConfigureGates();
		return Do("enter Island03_Hangar0" + (int)type, "click Btn_Fly", "wait 3");
	}

	public static MainControl Main { get { return Get<MainControl>("MainControl"); } }

	public static AirplaneControl Plane(string name) { return Get<AirplaneControl>(name); }

	/// <summary>Puts the airplane over an island and lands it there.</summary>
	public Play LandAt(string plane, IslandManager.IslandRegistered island)
	{
		Player.WorldScenes.IslandData d = Player.WorldScenes.Islands.SelectMany(w => w).First(i => i.island == island);
		return Do("move " + plane + " " + d.x + " 200 " + d.z, "enter " + island + "_Area with " + plane, "press L", "wait 4");
	}

	public static void NoErrors() { Assert.Empty(UnityEngine.Debug.errors); }
}
