// Test helpers for the Game scene: start a mode from the menu and shoot at the lowest stick.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public static class GamePlay
{
	/// <summary>From the menu into the game in that mode, tutorial done and every mode unlocked.</summary>
	public static Session Start(int mode, System.Action prefs = null)
	{
		Session s = Play.Menu(() =>
		{
			PlayerPrefs.SetInt("Tutorial", 1);
			foreach (string k in new[] { "MirrorLock", "SurLock", "ShotLock", "PianoLock" }) PlayerPrefs.SetInt(k, 0);
			if (prefs != null) prefs();
		});
		for (int i = 0; i < mode; i++) s.Do("click MainMenu.btnnextmode", "wait 0.2");
		Assert.Contains("scene: Game", s.Do("click MainMenu.BtnPlay"));
		s.Do(mode == 3 ? "wait 4" : "wait 1.1");
		Assert.True(UIManager.Me.iscantap);
		return s;
	}

	public static GameObject Lowest()
	{
		return GameManager.Instance.StickList.Where(g => g.activeInHierarchy).OrderBy(g => g.transform.position.y).First();
	}

	/// <summary>Fires one shot and runs until it has met a stick; right is yellow (or white).</summary>
	public static List<string> Shoot(this Session s, bool right, string command = null)
	{
		var output = s.Do(command ?? (right ? "key RightShift" : "key LeftShift"));
		for (int i = 0; i < 30 && UIManager.Me.BulletsList.Any(b => b.activeInHierarchy); i++) output.AddRange(s.Do("wait 0.05"));
		return output;
	}

	/// <summary>Fires the colour of the lowest stick, or the other one.</summary>
	public static List<string> Hit(this Session s, bool wrong = false)
	{
		bool right = Lowest().tag == "Yellow";
		return s.Shoot(wrong ? !right : right);
	}

	public static void MakePower(GameObject stick, string tag)
	{
		stick.tag = tag;
		stick.GetComponent<StickScript>().SetMusicNote(false, false);
	}

	/// <summary>Lets the game run for that long, shooting the lowest stick right whenever it comes low.</summary>
	public static void KeepAlive(this Session s, float seconds, System.Action each = null)
	{
		for (float t = 0; t < seconds; t += 0.1f)
		{
			if (Lowest().transform.position.y < 0) s.Hit();
			else s.Do("wait 0.1");
			if (each != null) each();
		}
	}
}
