// Test helpers: a fresh player session on in-memory PlayerPrefs, run by the player's own commands.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>Starts at the Splash scene; prefs set in between are what the game finds on disk.</summary>
	public static Session Begin(System.Action prefs = null)
	{
		MainMenu.IsStop = false;
		MainMenu.conscore = 0;
		MainMenu.concoins = 10;
		MainMenu.playmode = 0;
		UnityEngine.Purchasing.Store.paysForTest = false;
		UnityEngine.Random.InitState(7);
		var session = new Session(null);
		if (prefs != null) prefs();
		session.Begin();
		return session;
	}

	public static Session Menu(System.Action prefs = null)
	{
		Session s = Begin(prefs);
		s.Do("wait 1");
		Assert.Equal("Menu", Engine.SceneName);
		return s;
	}

	public static List<string> Do(this Session s, params string[] commands)
	{
		var output = new List<string>();
		foreach (string c in commands) output.AddRange(s.Execute(c));
		Assert.Empty(Engine.Errors);
		return output;
	}

	public static T Live<T>() where T : Component
	{
		return Engine.Objects.SelectMany(g => g.GetComponents<T>()).First(c => c.gameObject.activeInHierarchy);
	}

	public static GameObject Find(string name) { return Engine.Objects.First(g => g.name == name); }
	public static string Text(string name) { return Find(name).GetComponent<Text>().text; }
}
